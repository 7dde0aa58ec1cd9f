namespace CSharpToPython;
/// <summary>The engine's analysis passes (SourceInfoAcquirer), under the names the desktop's converters call them by.</summary>
internal static class CodeAnalyzer {
    /// <summary>True when the code is statements without a type or method around them (no #define, attribute or declaration first).</summary>
    public static bool TransformPreprocessorStatements(string code) => SourceInfoAcquirer.IsStatementSnippet(code);
    public static void Process(string code, PassKind pass, bool startsInMethodBody, string fileName) => SourceInfoAcquirer.AcquireSourceInfoPass(code, pass, startsInMethodBody, fileName);
}
