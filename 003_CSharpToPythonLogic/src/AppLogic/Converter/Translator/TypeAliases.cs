/// <summary>The types that using aliases ("using Names = System.Collections.Generic.List&lt;string&gt;;") stand for.</summary>
internal static class TypeAliases
{
    /// <summary>
    /// When the name (without type arguments of its own) is a using alias of a type, the aliased type's name and type
    /// arguments; false when it is no alias.
    /// </summary>
    public static bool TryResolve(string name, string typeArguments, out string aliasName, out string aliasTypeArguments)
    {
        aliasName = "";
        aliasTypeArguments = "";
        if (string.IsNullOrEmpty(name) || !string.IsNullOrEmpty(typeArguments))
        {
            return false;
        }
        string target = ConversionContext.Instance.GetAliasTarget(name);
        if (target.Length == 0)
        {
            return false;
        }
        TypeNameParser.SplitGenericType(target, out aliasName, out aliasTypeArguments);
        if (aliasName.StartsWith("global::", StringComparison.Ordinal))
        {
            aliasName = aliasName.Substring("global::".Length);
        }
        return aliasName.Length > 0;
    }
}
