/// <summary>The comments that the conversion adds to its output (the notes of <see cref="ConversionNotes"/>).</summary>
internal static class CommentTracker
{
    /// <summary>Ends a conversion: notes recorded for a line that was never written are dropped, so that they do not reach the next conversion.</summary>
    public static void EndConversion() => ConversionNotes.Clear();
}
