namespace CSharpToPython;
/// <summary>
/// The engine's final pass (FinalPass.Execute), under the name the desktop's converters call it by. It limits and marks
/// the output of the Free Edition, for a code fragment as for a whole file: the limit is never skipped.
/// </summary>
internal static class OutputFormatter {
    public static string Process(string code, string fileName, bool isCodeFragment) => LorriVik.FinalPass.Execute(code, fileName);
}
