/// <summary>A field, property or event of a type that comments state is kept for: its name, type and owner.</summary>
internal sealed class Structure
{
    public Structure(string name, string className, string typeText, bool isStatic, bool isEvent)
    {
        Name = name ?? "";
        ClassName = className ?? "";
        TypeText = typeText ?? "";
        IsStatic = isStatic;
        IsEvent = isEvent;
    }

    public string Name { get; }
    public string ClassName { get; }
    public string TypeText { get; }
    public bool IsStatic { get; }
    public bool IsEvent { get; }

    /// <summary>Splits the type into name, type arguments and array suffix; notNullable is true for a value type without '?'.</summary>
    public void GetTypeParts(out string typeName, out string typeArguments, out string arraySuffix, out bool notNullable)
    {
        ExpressionHelpers.SplitTypeExpression(TypeText, out typeName, out typeArguments, out arraySuffix);
        notNullable = arraySuffix.Length == 0 && BuiltInTypes.IsValueType(typeName);
    }
}
