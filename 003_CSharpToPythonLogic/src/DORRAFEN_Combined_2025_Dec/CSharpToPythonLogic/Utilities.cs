internal static class Utilities
{
    /// <summary>The identifier that starts at index (after any white space); "" if none.</summary>
    public static string GetFirstIdentifierToken(string text, int index) => _g1269._g1278(text, index);

    /// <summary>Resets the engine-wide structures set up by earlier runs: registries, name mappers, imports, output and settings.</summary>
    public static void ClearAllSetupStructures() => GlobalState.Reset();

    /// <summary>Forgets the symbol tables and registries that earlier conversions filled.</summary>
    public static void ClearSymbolTables() => ConversionState.SafeClearLists();

    /// <summary>Starts a conversion with no file, type or line current.</summary>
    public static void ClearConversionState() => ConversionState.Reset();
}
