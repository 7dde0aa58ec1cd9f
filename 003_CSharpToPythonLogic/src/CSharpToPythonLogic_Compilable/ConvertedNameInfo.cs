/// <summary>
/// What the identifier conversion knows about the name being converted: whether it is a method or a type-level
/// name, how many arguments a call of it takes, and the state met while converting its references.
/// </summary>
internal sealed class ConvertedNameInfo
{
    /// <summary>
    /// A null name is stored as "", so ToString never returns null. The isClassLevel argument
    /// becomes IsTypeLevel.
    /// </summary>
    public ConvertedNameInfo(string name, bool isMethod, bool isLocal, bool isClassLevel, int maximumArguments, int minimumArguments, bool hasParamArray,
        bool isPartial, bool convertMemberReferences)
    {
        _name = name ?? "";
        IsMethod = isMethod;
        IsLocal = isLocal;
        IsTypeLevel = isClassLevel;
        MaximumArgumentCount = maximumArguments;
        MinimumArgumentCount = minimumArguments;
        HasParamsArray = hasParamArray;
        IsPartial = isPartial;
        ConvertsMemberReferences = convertMemberReferences;
    }

    /// <summary>
    /// Starts as the constructor name. SetParent replaces it only when it is given a non-empty
    /// member name.
    /// </summary>
    public string _name { get; private set; }

    /// <summary>The name is a method.</summary>
    public bool IsMethod { get; }

    /// <summary>The name is local to a method body (not a member).</summary>
    public bool IsLocal { get; }

    /// <summary>The name is declared at type level (a type or a member of the current type).</summary>
    public bool IsTypeLevel { get; }

    /// <summary>The member is static.</summary>
    public bool Copyright_LorriVik_g376 { get; set; }

    /// <summary>The name may be followed by an argument list without being a call (a delegate or a callable value).</summary>
    public bool MayBeCalledAsValue { get; set; }

    /// <summary>The most arguments a call takes.</summary>
    public int MaximumArgumentCount { get; }

    /// <summary>The fewest arguments a call takes.</summary>
    public int MinimumArgumentCount { get; }

    /// <summary>The method has a params array, so a call may pass more than the most arguments.</summary>
    public bool HasParamsArray { get; }

    /// <summary>The references to the type's members are converted too.</summary>
    public bool ConvertsMemberReferences { get; }

    /// <summary>The type is generic, so a reference must carry the same type arguments to match.</summary>
    public bool IsGeneric { get; set; }

    /// <summary>The type argument list of the type, or "".</summary>
    public string TypeArguments { get; set; } = "";

    public bool IsPartial { get; }

    /// <summary>The name of the parent (qualifier) the name is reached through, once known.</summary>
    public string ParentName { get; private set; } = "";

    /// <summary>Records the parent the name is reached through and the member name it stands for there.</summary>
    public void SetParent(string parentName, string memberName)
    {
        // A null parent is stored as "", so ParentName is never null. A null or empty memberName
        // keeps the current name.
        ParentName = parentName ?? "";
        if (!string.IsNullOrEmpty(memberName))
            _name = memberName;
    }

    /// <summary>
    /// Returns the current name, so the result can change after SetParent.
    /// </summary>
    public override string ToString() => _name;
}
