using System.Collections.Generic;

/// <summary>The main pass's converter is the conversion context of the file it converts.</summary>
internal sealed partial class LineConverter : ConversionContext
{
    /// <summary>
    /// EndMethod clears these lists when a method's closing brace is reached. The ref and out
    /// parameter names seen through this context therefore belong only to the method being
    /// converted.
    /// </summary>
    public override List<string> RefParameterNames => _g2344;

    public override List<string> OutParameterNames => _g2345;

    public override IReadOnlyCollection<object> Scopes => Blocks;

    public override PythonImports Imports => RequiredImports;

    public override IReadOnlyDictionary<string, string> UsingAliases => usingAliases;

    /// <summary>
    /// The converter's state at the line it converts, as the helpers that indent and split its lines read it, with the
    /// TypeVars that its type hints need.
    /// </summary>
    public static implicit operator LocalMethodInfo(LineConverter converter)
    {
        LocalMethodInfo info = LocalMethodInfo.FromBlocks(converter.Blocks);
        info.TypeVars.AddRange(converter.TypeVarNames);
        return info;
    }
}
