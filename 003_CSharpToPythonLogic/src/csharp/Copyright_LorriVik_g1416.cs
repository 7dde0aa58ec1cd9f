using System;
using System.Text;

/// <summary>
/// The main pass's names for <see cref="ConversionNotes"/>.
/// </summary>
internal static class Copyright_LorriVik_g1416
{
    public static bool _g1425(string line) => ConversionNotes.IsNoteLine(line);

    public static void _g1430() => ConversionNotes.Clear();

    public static void Copyright_LorriVik_g1431(StringBuilder output) => ConversionNotes.AppendTo(output);

    public static void _g1438(IssueID issue) => ConversionNotes.Add(issue);

    public static void _g1438(IssueID issue, string detail) => ConversionNotes.Add(issue, detail);

    public static void _g1447(StringBuilder output, bool isNested, Exception exception) => ConversionNotes.AppendException(output, isNested, exception);
}
