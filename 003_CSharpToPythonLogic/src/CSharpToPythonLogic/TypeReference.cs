/// <summary>
/// A reference to a type from code (a base type, an implemented interface, a parameter type): its short name,
/// its name as written, its resolved full name and its type argument list.
/// </summary>
internal sealed class TypeReference
{
    /// <summary>The name without namespace and type arguments ("List").</summary>
    public string Name { get; }

    /// <summary>The name as written in the code, without type arguments ("Collections.Generic.List").</summary>
    public string QualifiedName { get; }

    /// <summary>The resolved full name ("System.Collections.Generic.List").</summary>
    public string FullTypeName { get; }

    /// <summary>The type argument list with its angle brackets ("&lt;int&gt;"), or "".</summary>
    public string TypeArguments { get; }

    /// <summary>The name of the derived type through which the referenced type's members are looked up.</summary>
    public string derivedName { get; set; } = "";

    /// <summary>The alias name (using X = ...) under which the type was referenced, or "".</summary>
    public string Alias { get; set; } = "";

    public TypeReference()
        : this("", "", "", "")
    {
    }

    public TypeReference(string typeName, string typeArguments)
        : this(typeName.Substring(typeName.LastIndexOf('.') + 1), typeName, typeName, typeArguments)
    {
    }

    public TypeReference(string name, string qualifiedName, string fullTypeName, string typeArguments)
    {
        Name = name ?? "";
        QualifiedName = qualifiedName ?? "";
        FullTypeName = string.IsNullOrEmpty(fullTypeName) ? QualifiedName : fullTypeName;
        TypeArguments = typeArguments ?? "";
        TypeArgumentCount = CountTypeArguments(TypeArguments);
    }

    public string TypeName => QualifiedName;

    public string GenericSuffix => TypeArguments;

    public string BaseName => ExpressionHelpers.RemoveTypeArguments(QualifiedName);

    public int TypeArgumentCount { get; }

    public int Arity => TypeArgumentCount;

    public int TypeParameterCount => TypeArgumentCount;

    /// <summary>The number of top-level arguments in a type argument list ("&lt;int, List&lt;T&gt;&gt;" gives 2).</summary>
    internal static int CountTypeArguments(string typeArguments)
    {
        string inner = typeArguments.Trim();
        if (!inner.StartsWith('<') || !inner.EndsWith('>'))
            return 0;
        inner = inner.Substring(1, inner.Length - 2);
        if (inner.Trim().Length == 0)
            return 0;
        int count = 1;
        int depth = 0;
        foreach (char c in inner)
        {
            if (c == '<' || c == '(' || c == '[')
                depth++;
            else if (c == '>' || c == ')' || c == ']')
                depth--;
            else if (c == ',' && depth == 0)
                count++;
        }
        return count;
    }

    public override bool Equals(object obj)
        => obj is TypeReference other && other.FullTypeName == FullTypeName && other.TypeArguments == TypeArguments;

    public override int GetHashCode()
        => HashCode.Combine(FullTypeName, TypeArguments);

    public override string ToString()
        => QualifiedName + TypeArguments;
}
