/// <summary>
/// Which of the two languages, C# or Python, a conversion targets.
/// </summary>
public enum ConversionTarget
{
    CSharpCode,
    PythonCode
}
