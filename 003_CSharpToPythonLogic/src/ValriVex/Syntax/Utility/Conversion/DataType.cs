/// <summary>
/// The built-in data types that the conversion treats apart from other types (value types with a Python
/// equivalent, string, object and DateTime). None: not one of them; Empty: the type of an expression is unknown.
/// </summary>
internal enum DataType
{
    None,
    Boolean,
    Char,
    String,
    Int,
    UnsignedShort,
    UnsignedInt,
    Long,
    UnsignedLong,
    Float,
    Double,
    Decimal,
    Object,
    IntPtr,
    UIntPtr,
    Date,
    Empty = None
}
