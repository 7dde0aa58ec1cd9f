internal static class ConversionMarkers
{
    /// <summary>
    /// Qualifies a collection member name (e.g. "Add") so that it is converted as a member of the .NET collection, not of a user type.
    /// </summary>
    public const string CollectionMemberPrefix = "DorbevoCollectionMember";
}
