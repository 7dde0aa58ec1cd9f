namespace Dorbevo
{
    /// <summary>The code pane a find searches.</summary>
    internal enum FindResultsTarget
    {
        OriginalCode,
        ConvertedCode
    }
}
