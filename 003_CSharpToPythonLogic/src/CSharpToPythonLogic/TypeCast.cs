/// <summary>
/// The conversion that a value needs to fit a declared type in Python, where char and the integral types don't mix:
/// a char literal given for an integral parameter or return type becomes ord('c'), an integer literal given for a
/// char becomes chr(n).
/// </summary>
internal sealed class TypeCast
{
    public string TypeName { get; }
    public string TypeArguments { get; }
    public string TypeSuffix { get; }

    public TypeCast(string typeName, string typeArguments, string typeSuffix)
    {
        TypeName = typeName ?? "";
        TypeArguments = typeArguments ?? "";
        TypeSuffix = typeSuffix ?? "";
    }

    /// <summary>
    /// Converts the value when it doesn't fit the type; returns true when it was changed. A type that is a single
    /// type parameter takes the one type argument given for the call.
    /// </summary>
    /// <param name="isArgument">The value is a call argument, so one passed by ref, out or in is left alone.</param>
    /// <param name="isExplicit">The value already carries an explicit conversion of its own and is left alone.</param>
    public bool ApplyTo(ref string value, string callTypeArguments, bool isArgument, bool isExplicit)
    {
        string text = value.Trim();
        if (isExplicit || text.Length == 0 || TypeSuffix.Length > 0)
            return false;
        if (isArgument && (text.StartsWith("ref ", StringComparison.Ordinal) || text.StartsWith("out ", StringComparison.Ordinal) || text.StartsWith("in ", StringComparison.Ordinal)))
            return false;

        string typeName = TypeName;
        if (TypeArguments.Length == 0 && callTypeArguments.Length > 0 && TypeReference.CountTypeArguments(callTypeArguments) == 1 &&
            typeName.Length > 0 && char.IsUpper(typeName[0]) && typeName.IndexOf('.') < 0 && DataType.FromTypeName(typeName) == DataType.None)
            typeName = callTypeArguments.Trim().TrimStart('<').TrimEnd('>').Trim();

        DataType target = DataType.FromTypeName(typeName);
        bool integral = target == DataType.Int || target == DataType.Long || target == DataType.UnsignedInt || target == DataType.UnsignedLong ||
            target == DataType.UnsignedShort || typeName is "byte" or "sbyte" or "short" or "Byte" or "SByte" or "Int16" or "System.Byte" or "System.SByte" or "System.Int16";

        if (integral && Conditional.IsCharacterLiteral(text))
        {
            value = "ord(" + text + ")";
            return true;
        }
        if (target == DataType.Char && Conditional.IsIntegerLiteral(text))
        {
            value = "chr(" + text + ")";
            return true;
        }
        return false;
    }

    public bool TryApply(ref string value, string callTypeArguments, bool isArgument, bool isExplicit)
        => ApplyTo(ref value, callTypeArguments, isArgument, isExplicit);

    public bool _g2465(ref string value, string callTypeArguments, bool isArgument, bool isExplicit)
        => ApplyTo(ref value, callTypeArguments, isArgument, isExplicit);
}
