/// <summary>Type names in declarations: comparing them, splitting qualified names, and finding their full names.</summary>
internal static class TypeNameParsing
{
    public static bool IsSameType(string first, string second) => TypeNameParser.IsSameType(first, second);

    /// <summary>
    /// Splits a (qualified) type name such as <c>System.Collections.Generic.List&lt;int&gt;[]</c> into its name, type arguments and
    /// array suffix. False when the text is not a type name, or has an array suffix (or a nullable mark) that is not allowed.
    /// </summary>
    public static bool TrySplitQualifiedName(string text, out string name, out string typeArguments, out string arraySuffix, bool allowArraySuffix, bool allowNullable)
    {
        TypeNameParser.SplitTypeName(text, out name, out typeArguments, out arraySuffix);
        if (!TypeNameParser.IsTypeName(text) || name.StartsWith('('))
            return false;
        if (arraySuffix.IndexOf('[') > -1 && !allowArraySuffix)
            return false;
        if (arraySuffix.IndexOf('?') > -1 && !allowNullable)
            return false;
        return true;
    }

    /// <summary>The full .NET name of a type (<c>System.Collections.Generic.List`1</c>), resolved through the known types where possible.</summary>
    public static string GetFullTypeName(string typeName, int typeArgumentCount)
    {
        TypeNameParser.SplitGenericType(typeName, out string name, out _);
        string resolved = CSharpToPythonConvert.LogicHeaders.GetResolvedTypeName(name);
        if (resolved.Length > 0)
            TypeNameParser.SplitGenericType(resolved, out name, out _);
        return TypeNameParser.MakeGenericName(name, typeArgumentCount);
    }
}
