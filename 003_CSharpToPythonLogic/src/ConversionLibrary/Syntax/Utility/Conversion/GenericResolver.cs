/// <summary>The names under which a member's owner may be looked up when the name written is a using alias.</summary>
internal static class GenericResolver
{
    /// <summary>
    /// The type that the identifier stands for when it is a using alias of a type ("Names" for
    /// "using Names = List&lt;string&gt;;" gives "List&lt;string&gt;"); an empty list when it is no alias.
    /// </summary>
    public static IReadOnlyList<string> GetCandidateIdentifiers(string identifier, string typeArguments)
    {
        var candidates = new List<string>();
        if (TypeAliases.TryResolve(identifier, typeArguments, out string aliasName, out string aliasTypeArguments) && aliasName != identifier)
        {
            candidates.Add(aliasName + aliasTypeArguments);
        }
        return candidates;
    }
}
