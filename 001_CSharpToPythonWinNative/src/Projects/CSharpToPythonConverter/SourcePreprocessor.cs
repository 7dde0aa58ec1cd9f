namespace CSharpToPython;
/// <summary>The engine's first pass (ConvertCSharp), under the names the desktop's converters call it by.</summary>
internal static class SourcePreprocessor {
    public static string Prepare(string code, out int codeLineCount, bool isSnippet, bool isCodeFragment, string fileName, bool skipReservedWords) => ConvertCSharp.ConvertCode(code, out codeLineCount, isSnippet, isCodeFragment, fileName, skipReservedWords);
    /// <summary>The step after the first pass (block lambdas into local functions), as the console's pipelines run it.</summary>
    public static string Normalize(string code) => ConvertCSharp.ConvertBlockLambdas(code);
}
