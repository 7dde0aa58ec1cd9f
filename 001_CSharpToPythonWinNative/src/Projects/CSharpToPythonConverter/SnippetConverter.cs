/*
 * Converts one piece of C# text to Python through the same chain of stages as a file set: prepare,
 * normalize, transform preprocessor statements, four analysis passes, generate and format. It
 * checks for cancellation after each stage, and ConvertedCode is set only when every stage
 * completes. The flag from the preprocessor transform is passed on to every later stage.
 */
using System;
using global::System.Threading.Tasks;
namespace CSharpToPython;
internal sealed class SnippetConverter {
    private readonly bool isCodeFragment;
    private readonly string fileName;
    public string SourceCode {
        get;
        private set;
    } = "";
    public string ConvertedCode {
        get;
        private set;
    } = "";
    public SnippetConverter(string sourceCode, bool isCodeFragment, string fileName) {
        SourceCode = sourceCode;
        this.isCodeFragment = isCodeFragment;
        this.fileName = fileName;
    }
    public void Convert() {
        StatusInfo.IsConverting = true;
        try {
            // The line count is discarded, and isCodeFragment tells preparation whether the text
            // is a fragment rather than a whole file.
            string code = SourcePreprocessor.Prepare(SourceCode, out var _, true, isCodeFragment, fileName, false);
            // Empty prepared text ends the conversion and leaves ConvertedCode unchanged.
            if (AppCore.IsCancelled || code.Length == 0) {
                return;
            }
            code = SourcePreprocessor.Normalize(code);
            bool preprocessor_statements_were_transformed = CodeAnalyzer.TransformPreprocessorStatements(code);
            CodeAnalyzer.Process(code, AnalysisPass.First, preprocessor_statements_were_transformed, fileName);
            if (AppCore.IsCancelled) {
                return;
            }
            CodeAnalyzer.Process(code, AnalysisPass.Second, preprocessor_statements_were_transformed, fileName);
            if (AppCore.IsCancelled) {
                return;
            }
            CodeAnalyzer.Process(code, AnalysisPass.Third, preprocessor_statements_were_transformed, fileName);
            if (AppCore.IsCancelled) {
                return;
            }
            CodeAnalyzer.Process(code, AnalysisPass.Fourth, preprocessor_statements_were_transformed, fileName);
            if (AppCore.IsCancelled) {
                return;
            }
            code = PythonGenerator.Process(code, false, false, preprocessor_statements_were_transformed, fileName);
            if (AppCore.IsCancelled) {
                return;
            }
            string output = OutputFormatter.Process(code, fileName, isCodeFragment);
            if (!AppCore.IsCancelled) {
                // FinishOutput can rewrite the text by ref before it is stored.
                ConversionState.FinishOutput(ref output);
                ConvertedCode = output;
            }
        } finally {
            // Only IsConverting is reset, because this class never sets CurrentFile.
            StatusInfo.IsConverting = false;
        }
    }
}
