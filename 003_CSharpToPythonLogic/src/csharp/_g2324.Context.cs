using System.Collections.Generic;

/// <summary>The main pass's converter is the conversion context of the file it converts.</summary>
internal sealed partial class _g2324 : ConversionContext
{
    public override List<string> RefParameterNames => _g2344;

    public override List<string> OutParameterNames => _g2345;

    public override IReadOnlyCollection<object> Scopes => _g2337;

    public override PythonImports Imports => _g2338;

    public override IReadOnlyDictionary<string, string> UsingAliases => usingAliases;
}
