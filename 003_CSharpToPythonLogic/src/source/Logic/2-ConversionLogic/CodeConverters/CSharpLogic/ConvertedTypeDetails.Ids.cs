using System.Collections.Generic;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

/// <summary>The members of <see cref="ConvertedTypeDetails"/> under the ids the converter passes use (_g2558).</summary>
internal sealed partial class ConvertedTypeDetails
{
    public string _g297 => Name;
    public int _g2562 => ReferenceCount;
    public void _g2564(List<string> lines, ref int lineIndex, string indent) => InsertConstructorInstanceFields(lines, ref lineIndex, indent);
    public bool _g2568 => HasInstanceFields;
}
