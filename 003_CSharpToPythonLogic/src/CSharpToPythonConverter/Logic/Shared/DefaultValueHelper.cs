namespace CSharpToPythonLogic;

/// <summary>The Python values that C#'s <c>default</c> gives the primitive types.</summary>
internal static class DefaultValueHelper
{
    /// <summary>
    /// The Python default value of the primitive type ("0" for the numeric types, "False" for bool, None for string and
    /// object...); "" for <see cref="PrimitiveType.None"/>, a type whose default the primitive kind does not tell.
    /// </summary>
    public static string GetDefaultValue(PrimitiveType type)
        => type == PrimitiveType.None ? "" : global::PythonTypeLookup.DefaultValueFor((global::DataType)(int)type);
}
