namespace Options;

/// <summary>The statement options of the main pass (kept in <see cref="ConverterOptions"/>).</summary>
internal static class StatementOptions
{
    private const string MatchStatementsKey = "switch_to_match_statements";

    /// <summary>Convert a switch statement to a Python match statement (Python 3.10) instead of an if/elif chain.</summary>
    public static bool _g1244
    {
        // This is off by default, so a switch becomes an if/elif chain unless it is turned on.
        get => ConverterOptions.GetOption(MatchStatementsKey, false);
        set => ConverterOptions.PutOption(MatchStatementsKey, value);
    }

    /// <summary>Write Python type hints (<see cref="Current.AddTypeHints"/>).</summary>
    public static bool Copyright_LorriVik_g1246
    {
        // No key is stored here; this reads and writes Current.AddTypeHints directly.
        get => Current.AddTypeHints;
        set => Current.AddTypeHints = value;
    }
}
