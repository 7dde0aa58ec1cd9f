using System.Collections.Generic;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

/// <summary>The members of <see cref="TypeReferenceContext"/> under the ids the symbol tables use (_g2537).</summary>
internal sealed partial class TypeReferenceContext
{
    public string _g274 => ParentName;
    public int _g275 => ParentLevel;

    /// <summary>The declaration is nested in another type.</summary>
    public bool _g278 => _isNested;

    public _g372 _g279 => TypeInfo;
    public IReadOnlyList<_g2475> _g280 => TypeParameterConstraints;
    public bool _g283 => SearchCompleted;

    /// <summary>The declaration is private (its declaration line has the private modifier).</summary>
    public bool _g518 => _g1960._g2002(Modifiers, AstConversionResources.Private, 0, true) > -1;

    public bool _g2399 => GlobalSearch;
    public List<string> _g2404 => ParentNames;
    public bool Copyright_LorriVik_g2541 => HasClassMembers;
    public bool _g2543 => MemberSearchAllowed;
    public _g2413 _g2544 => BaseType;
    public string _g2547 => Replacement;
    public bool _g2548 => HasBaseType;

    public static TypeReferenceContext _g2550(TypeReferenceContext original, string parentNamespace, int parentLevel, string parentName, string addedParentName)
        => CopyWith(original, parentNamespace, parentLevel, parentName, addedParentName);

    public void Copyright_LorriVik_g2556() => ResetConstraints();
    public void _g2557() => RefreshBaseType();
}
