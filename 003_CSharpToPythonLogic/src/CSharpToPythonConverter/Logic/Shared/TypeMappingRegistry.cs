namespace CSharpToPythonLogic;

/// <summary>The mappings of .NET library types to Python types that the statement converters use.</summary>
internal static class TypeMappingRegistry
{
    public static PythonTypeMappings Instance => PythonTypeMappings.Instance;
}
