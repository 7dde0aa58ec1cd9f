/// <summary>
/// A declared type or member whose references a TypeReferenceContext converts: its name, its parent, what it
/// contains, its scope information and the constraints of its type parameters.
/// </summary>
internal sealed class DeclaredElement
{
    /// <summary>
    /// Null strings become "" so that callers can test Length directly. typeParameterConstraints is
    /// kept as given and may be null.
    /// </summary>
    public DeclaredElement(string name, string parentName, bool isPartial, bool nestedGlobalSearch, bool hasClassMembers, bool hasStructMembers,
        ConvertedNameInfo scopeInfo, List<Parameter> typeParameterConstraints, string baseTypeName, bool skipBaseMembers)
    {
        Name = name ?? "";
        _g274 = parentName ?? "";
        IsPartial = isPartial;
        SearchesNestedTypes = nestedGlobalSearch;
        HasClassInstanceMembers = hasClassMembers;
        HasStructMembers = hasStructMembers;
        _g279 = scopeInfo;
        _g280 = typeParameterConstraints;
        BaseTypeName = baseTypeName ?? "";
        SkipBaseMembers = skipBaseMembers;
    }

    /// <summary>The name of the type or member.</summary>
    public string Name { get; }

    /// <summary>The type is partial.</summary>
    public bool IsPartial { get; }

    /// <summary>The name of the parent (containing type) it is reached through.</summary>
    public string _g274 { get; }

    /// <summary>References are searched in nested types too, in global mode.</summary>
    public bool SearchesNestedTypes { get; }

    /// <summary>The scope information of the name.</summary>
    public ConvertedNameInfo _g279 { get; }

    /// <summary>The constraints of its type parameters, or null when it has none.</summary>
    public List<Parameter> _g280 { get; }

    /// <summary>The type has instance members of a class.</summary>
    public bool HasClassInstanceMembers { get; }

    /// <summary>The type has members of a struct.</summary>
    public bool HasStructMembers { get; }

    /// <summary>The base type as written (name, type arguments, array suffix), or "".</summary>
    public string BaseTypeName { get; }

    /// <summary>The base type's members aren't searched (its members aren't known to the conversion).</summary>
    public bool SkipBaseMembers { get; }

    /// <summary>Splits the base type into its name, type argument list and array suffix.</summary>
    public void SplitBaseType(out string baseName, out string baseTypeArguments, out string baseArraySuffix, out bool skipBaseMembers)
    {
        ExpressionHelpers.SplitTypeExpression(BaseTypeName, out baseName, out baseTypeArguments, out baseArraySuffix);
        // When the split yields no base name, base members are skipped as well. This keeps
        // FromClass and FromMember from including members of a missing base.
        skipBaseMembers = SkipBaseMembers || baseName.Length == 0;
    }

    public override string ToString() => Name;
}
