/// <summary>
/// Words put before a declaration line to mark the default value its left-hand side still needs (see CodeModificationHelpers).
/// </summary>
internal static class DefaultMarkers
{
    public const string StringDefault = "DorbevoStringDefault";

    public const string GeneralDefault = "DorbevoGeneralDefault";
}
