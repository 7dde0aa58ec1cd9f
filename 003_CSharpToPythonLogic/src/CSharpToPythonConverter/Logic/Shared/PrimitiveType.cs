namespace CSharpToPythonLogic;

/// <summary>
/// The primitive kind of a type name, as the general converter tracks it. It is the list of <see cref="DataType"/>
/// under the name its callers use in this namespace; each member has the value of the DataType member of the same name.
/// </summary>
internal enum PrimitiveType
{
    None = (int)global::DataType.None,
    Boolean = (int)global::DataType.Boolean,
    Char = (int)global::DataType.Char,
    String = (int)global::DataType.String,
    Int = (int)global::DataType.Int,
    UnsignedShort = (int)global::DataType.UnsignedShort,
    UnsignedInt = (int)global::DataType.UnsignedInt,
    Long = (int)global::DataType.Long,
    UnsignedLong = (int)global::DataType.UnsignedLong,
    Float = (int)global::DataType.Float,
    Double = (int)global::DataType.Double,
    Decimal = (int)global::DataType.Decimal,
    Object = (int)global::DataType.Object,
    IntPtr = (int)global::DataType.IntPtr,
    UIntPtr = (int)global::DataType.UIntPtr,
    Date = (int)global::DataType.Date
}
