namespace CSharpToPythonLogic;

/// <summary>The primitive kind of a type name for the general converter.</summary>
internal static class PrimitiveTypeHelper
{
    public static PrimitiveType GetPrimitiveType(string typeName) => (PrimitiveType)global::DataType.FromTypeName(typeName);

    public static bool IsNullableType(string typeName) => global::TypeUtility.IsNullableType(typeName);

    public static bool IsNumericType(PrimitiveType type) => global::TypeUtility.IsNumericType((global::DataType)type);
}
