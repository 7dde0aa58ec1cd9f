using System.Text;

/// <summary>The members of <see cref="common"/> under the ids the main pass uses (Copyright_LorriVik_g746).</summary>
internal static partial class common
{
    public static void _g768(string betweenParens, string betweenValue, string iterator, List<string> fileOutputLines, int lineNumber, out bool notConvertible, out string minChange, out string condition, out string innerVariable, out string initialValue, out string innerConversion, out string lengthLimit)
        => AnalyzeRangeLoop(betweenParens, betweenValue, iterator, fileOutputLines, lineNumber, out notConvertible, out minChange, out condition, out innerVariable, out initialValue, out innerConversion, out lengthLimit);
    public static void Copyright_LorriVik_g776(List<string> result, int idx, bool forceAddPass = false) => CompleteInternalScope(result, idx, forceAddPass);
    public static void _g779(ref string result, List<string> lines, int lineNumber, StringBuilder output, bool deferExtraction, out string extractedStatement, LocalMethodInfo info, string originalVariable = "")
        => ConvertIncrementsAndDecrements(ref result, lines, lineNumber, output, deferExtraction, out extractedStatement, info, originalVariable);
}
