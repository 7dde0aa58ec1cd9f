namespace CSharpToPythonLogic;

/// <summary>Full names of the .NET types the reflected type provider treats specially.</summary>
internal static class Name
{
    public const string SystemString = "System.String";
    public const string SystemConvert = "System.Convert";
}
