using System.Text;

/// <summary>The members of <see cref="common"/> under the ids the main pass uses (Copyright_LorriVik_g746).</summary>
internal static partial class common
{
    public static void Copyright_LorriVik_g751(HashSet<string> localMethods) => AddTypeHintsFromLocalMethods(localMethods);
    public static void _g752(HashSet<string> localMethods, List<string> next) => AddTypeHintsFromList(localMethods, next);
    public static void _g754(ref string result) => ConvertMatchStatement(ref result);
    public static string _g755(string line, LocalMethodInfo info) => GetIndentationLevel(line, info);
    public static void Copyright_LorriVik_g756(ref string result) => FixAngledBrackets(ref result);
    public static void _g758(ref string result, bool noSetUp) => ConvertEmbeddedAssignments(ref result, noSetUp);
    public static void _g760(ref string result) => ConvertCastsAndParentheses(ref result);
    public static void Copyright_LorriVik_g761(ref string result) => ConvertIdentityComparisons(ref result);
    public static void _g765(ref string result) => FloatingPointIntegerDivisionConversions(ref result);
    public static void _g767(ref string result) => ConvertModulusOperatorToPython(ref result);
    public static void _g768(string betweenParens, string betweenValue, string iterator, List<string> fileOutputLines, int lineNumber, out bool notConvertible, out string minChange, out string condition, out string innerVariable, out string initialValue, out string innerConversion, out string lengthLimit)
        => AnalyzeRangeLoop(betweenParens, betweenValue, iterator, fileOutputLines, lineNumber, out notConvertible, out minChange, out condition, out innerVariable, out initialValue, out innerConversion, out lengthLimit);
    public static void _g774(ref string result) => RemoveExtraParen(ref result);
    public static void _g775(ref string result) => TernaryCorrection(ref result);
    public static void Copyright_LorriVik_g776(List<string> result, int idx, bool forceAddPass = false) => CompleteInternalScope(result, idx, forceAddPass);
    public static string _g777(string line, string rightType) => BuildArrayInitializer(line, rightType);
    public static void _g779(ref string result, List<string> lines, int lineNumber, StringBuilder output, bool deferExtraction, out string extractedStatement, LocalMethodInfo info, string originalVariable = "")
        => ConvertIncrementsAndDecrements(ref result, lines, lineNumber, output, deferExtraction, out extractedStatement, info, originalVariable);
    public static void _g782(ref string result, StringBuilder output, int lineNumber, out string iterators) => ConvertForToWhile(ref result, output, lineNumber, out iterators);
}
