namespace CSharpToPythonLogic;

/// <summary>
/// The type of a cached declaration that is only known by index until the current frame can resolve it (see
/// <see cref="FrameManager.GetTypeText"/>), and the classification of type names by their built-in data type.
/// </summary>
internal sealed class TypeLookup
{
    public TypeLookup(int typeIndex)
    {
        _typeIndex = typeIndex;
    }

    /// <summary>The index of the base-type type parameter the type stands for; -1 once it is resolved.</summary>
    public int _typeIndex { get; private set; }

    public TypeLookup Copy => (TypeLookup)MemberwiseClone();

    public void ClearTypeIndex()
    {
        _typeIndex = -1;
    }

    /// <summary>The built-in data type of a type name (None for other types).</summary>
    public static ObjectType GetObjectType(string typeName) => DataType.FromTypeName(typeName ?? "");

    /// <summary>True for System.Nullable types and "T?" value types.</summary>
    public static bool IsNullableType(string typeName)
    {
        string name = (typeName ?? "").Trim();
        if (name.EndsWith('?'))
            return true;
        string plain = ExpressionHelpers.RemoveTypeArguments(name);
        return plain == "Nullable" || plain == "System.Nullable";
    }

    public static bool IsIntegerType(ObjectType objectType)
        => objectType is DataType.Int or DataType.Long or DataType.UnsignedInt or DataType.UnsignedLong or DataType.UnsignedShort;
}
