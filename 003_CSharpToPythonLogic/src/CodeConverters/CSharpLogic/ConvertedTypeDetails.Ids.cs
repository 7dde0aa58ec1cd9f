using System.Collections.Generic;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

/// <summary>The members of <see cref="ConvertedTypeDetails"/> under the ids the converter passes use (ConvertedTypeDetails).</summary>
internal sealed partial class ConvertedTypeDetails
{
    /// <summary>
    /// Same value as Name.
    /// </summary>
    public string _g297 => Name;
}
