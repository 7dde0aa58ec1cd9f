/// <summary>What the declaration converters read about the type being converted and how static classes are handled.</summary>
internal sealed class ConverterState
{
    private const string ConvertStaticClassesKey = "convert_static_classes";

    public static ConverterState Instance { get; } = new ConverterState();

    private ConverterState()
    {
    }

    /// <summary>A static class keeps its static marker through the declaration conversion (Python has no static classes).</summary>
    public bool ConvertStaticClasses => ConverterOptions.GetOption(ConvertStaticClassesKey, true);

    /// <summary>The number of type declarations open around the code being converted.</summary>
    public int ClassLevel => TypeContext.Instance.NestingLevel;

    public string CurrentClassName => TypeContext.Instance.GetClassName();

    /// <summary>The type that a type parameter of the base type (by its index) stands for in the current type.</summary>
    public string GetTypeName(int typeParameterIndex) => TypeContext.Instance.GetBaseTypeArgument(typeParameterIndex);
}
