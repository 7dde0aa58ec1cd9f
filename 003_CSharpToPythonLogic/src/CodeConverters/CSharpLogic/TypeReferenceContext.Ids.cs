using System.Collections.Generic;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

/// <summary>The members of <see cref="TypeReferenceContext"/> under the ids the symbol tables use (TypeReferenceContext).</summary>
internal sealed partial class TypeReferenceContext
{
    public string _g274 => ParentName;

    /// <summary>The declaration is nested in another type.</summary>
    public bool _g278 => _isNested;

    public ConvertedNameInfo _g279 => TypeInfo;
    public IReadOnlyList<Parameter> _g280 => TypeParameterConstraints;

    /// <summary>The declaration is private (its declaration line has the private modifier).</summary>
    public bool _g518 => LineScanner.IndexOfWord(Modifiers, AstConversionResources.Private, 0, true) > -1;

    public bool _g2399 => GlobalSearch;

    /// <summary>
    /// Dereferences BaseType, so call only when HasBaseType is true.
    /// </summary>
    public void _g2557() => RefreshBaseType();
}
