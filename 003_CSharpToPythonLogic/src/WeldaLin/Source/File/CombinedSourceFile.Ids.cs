using System.Collections.Generic;

/// <summary>The members of <see cref="CombinedSourceFile"/> under the ids the using directives use (_g702).</summary>
public sealed partial class CombinedSourceFile
{
    internal void _g715(string typeHeader, string typeName, string typeSuffix, List<string> importLines, List<string> innerImportLines, string baseTypes, List<string> members)
        => Merge(typeHeader, typeName, typeSuffix, importLines, innerImportLines, baseTypes, members);
}
