namespace CSharpToPythonLogic;

/// <summary>NestedPatternMatch as the converter passes use it under the names _g732 and TypeOptions.</summary>
internal sealed partial class NestedPatternMatch
{
    /// <summary>No match: every index is -1.</summary>
    public static NestedPatternMatch None => new NestedPatternMatch();
}
