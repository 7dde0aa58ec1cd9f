namespace Options;

/// <summary>The Python output options that several passes read (kept in <see cref="ConverterOptions"/>).</summary>
internal static class Current
{
    private const string TypeHintsKey = "type_hints";
    private const string BlockTrackerKey = "use_block_tracker";

    /// <summary>Write Python type hints (parameter and return annotations, TypeVar and typing imports).</summary>
    public static bool AddTypeHints
    {
        get => ConverterOptions.GetOption(TypeHintsKey, true);
        set => ConverterOptions.PutOption(TypeHintsKey, value);
    }

    public static bool IncludeTypeHints
    {
        get => AddTypeHints;
        set => AddTypeHints = value;
    }

    /// <summary>Indent the Python lines from the tracked open blocks (loops, try blocks), not from the brace depth alone.</summary>
    public static bool UseBlockTracker
    {
        get => ConverterOptions.GetOption(BlockTrackerKey, true);
        set => ConverterOptions.PutOption(BlockTrackerKey, value);
    }
}
