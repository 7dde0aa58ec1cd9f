/// <summary>Whether the symbol lookups run: they stop once the conversion is cancelled.</summary>
internal static class SymbolLookup
{
    public static bool IsSuspended => AppCore.CancelRequested;
}
