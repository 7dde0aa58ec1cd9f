/// <summary>Type argument lists: counting and splitting them, and passing the type arguments of a derived type on to its base type.</summary>
internal static class TypeArgumentLists
{
    /// <summary>The type parameter list <c>&lt;T, U&gt;</c> for the given type parameter names; "" for none.</summary>
    public static string TypeParameterList(System.Collections.Generic.IReadOnlyList<string> typeParameters)
    {
        // Both null and an empty list give "", so callers can append the result without checking.
        return typeParameters == null || typeParameters.Count == 0 ? "" : "<" + string.Join(", ", typeParameters) + ">";
    }

    /// <summary>
    /// The type argument list written after the type name that starts at <paramref name="index"/> in the code (<c>&lt;int&gt;</c> in
    /// <c>Derived&lt;int&gt;.Create()</c>); "" when there is none or its number of arguments differs from the type's type parameters.
    /// </summary>
    public static string TypeArgumentsAfter(string code, int index, int endIndex, System.Collections.Generic.IReadOnlyList<Parameter> typeParameterConstraints)
    {
        string name = IdentifierScanning.IdentifierAt(code, index);
        if (name.Length == 0)
            return "";
        int afterName = code.IndexOf(name, index, StringComparison.Ordinal) + name.Length;
        // Spaces between the name and "<" are allowed.
        if (LineScanner.NextNonSpaceChar(code, afterName) != '<')
            return "";
        int open = code.IndexOf('<', afterName);
        int close = BracketMatcher.FindTypeArgumentsClose(code, open);
        if (close == -1)
            return "";
        string typeArguments = code.Substring(open, 1 + close - open);
        // The count check applies only when constraints are given. With none, any argument list
        // found is returned.
        if (typeParameterConstraints != null && typeParameterConstraints.Count > 0 && TypeNameParser.CountTypeArguments(typeArguments) != typeParameterConstraints.Count)
            return "";
        return typeArguments;
    }

    /// <summary>
    /// Passes the type arguments of the referencing type (<paramref name="parent"/>, e.g. <c>&lt;int&gt;</c>) on to its base type when the base
    /// type takes the derived type's type parameters in the same order (<c>class Derived&lt;T&gt; : Base&lt;T&gt;</c>): the base type's type
    /// arguments become the parent's. With <paramref name="replaceConcreteArguments"/> concrete type arguments are replaced too.
    /// True if the base type changed.
    /// </summary>
    public static bool PassTypeArgumentsToBase(string parent, TypeOptions options, string qualifier, ref string typeName, ref string typeArguments, ref string arraySuffix, bool replaceConcreteArguments)
    {
        System.Collections.Generic.List<string> parentArguments = TypeNameParser.SplitTypeArguments(parent);
        System.Collections.Generic.List<string> baseArguments = TypeNameParser.SplitTypeArguments(typeArguments);
        // A parent without arguments, or one with a different count from the base, leaves the base
        // unchanged. For example, "<int>" against "<K, V>" returns false.
        if (parentArguments.Count == 0 || parentArguments.Count != baseArguments.Count)
            return false;
        if (!replaceConcreteArguments)
        {
            // Without replaceConcreteArguments, every base argument must be a plain identifier
            // such as T, so "Base<int>" keeps its arguments.
            foreach (string argument in baseArguments)
            {
                if (!DeclarationParser.IsSimpleIdentifier(argument))
                    return false;
            }
        }
        // Example: parent "<int>" and base arguments "<T>" give typeArguments "<int>".
        string newArguments = "<" + string.Join(", ", parentArguments) + ">";
        // False when the result equals the current arguments, so true always means typeArguments
        // changed.
        if (newArguments == typeArguments)
            return false;
        typeArguments = newArguments;
        return true;
    }

    public static int Count(string typeArguments) => TypeNameParser.CountTypeArguments(typeArguments);

    /// <summary>The type arguments without their angle brackets: <c>int, string</c> for <c>&lt;int, string&gt;</c>.</summary>
    public static string WithoutBrackets(string typeArguments) => TypeNameParser.RemoveArgumentListBrackets(typeArguments);

    public static System.Collections.Generic.List<string> Split(string typeArguments) => TypeNameParser.SplitTypeArguments(typeArguments);
}
