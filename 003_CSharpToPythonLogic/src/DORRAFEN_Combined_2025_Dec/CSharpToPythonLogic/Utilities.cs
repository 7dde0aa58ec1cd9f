/// <summary>
/// These are the entry points that reset the main pass's state between units and read identifiers.
/// </summary>
internal static class Utilities
{
    /// <summary>The identifier that starts at index (after any white space); "" if none.</summary>
    public static string GetFirstIdentifierToken(string text, int index) => IdentifierScanning.IdentifierAt(text, index);

    /// <summary>
    /// Resets what the main pass sets up for the file it converts (run flags, name mappers, import answers, helper
    /// code and notes, settings); the type and member registries that the analysis passes filled are kept.
    /// </summary>
    public static void ClearAllSetupStructures()
    {
        // None of these calls touches the symbol table's types and members; ClearSymbolTables
        // clears only its per-conversion parts.
        AppCore.Reset();
        TypeNameMapper.Reset();
        KeywordMapper.Reset();
        TypeEntry.Reset();
        ImportTracker.Reset();
        OutputWriter.Reset();
        Settings.Reset();
    }

    /// <summary>
    /// Forgets what the main pass records in the symbol tables as it converts (local variables and cached lookups);
    /// the types and members that the analysis passes recorded are kept.
    /// </summary>
    public static void ClearSymbolTables()
    {
        // Locals go first, then the field/method caches, then the lookup caches; the calls here
        // clear nothing else.
        CSharpToPythonLogic.UserSymbolTable.Instance.ClearLocalVariables();
        CSharpToPythonLogic.UserSymbolTable.Instance.ClearFieldAndMethodCaches();
        CSharpToPythonLogic.UserSymbolTable.Instance.ClearLookupCaches();
    }

    /// <summary>Starts a conversion with no file, type or line current.</summary>
    public static void ClearConversionState() => ConversionState.Reset();
}
