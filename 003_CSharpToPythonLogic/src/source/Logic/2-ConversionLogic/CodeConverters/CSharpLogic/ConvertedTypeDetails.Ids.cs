using System.Collections.Generic;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

/// <summary>The members of <see cref="ConvertedTypeDetails"/> under the ids the converter passes use (_g2558).</summary>
internal sealed partial class ConvertedTypeDetails
{
    public string _g297 => Name;
}
