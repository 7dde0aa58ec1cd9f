/// <summary>
/// Clears every recorded conversion note through ConversionNotes.
/// </summary>
internal static class ErrorLog
{
    public static void ClearAll() => ConversionNotes.Clear();
}
