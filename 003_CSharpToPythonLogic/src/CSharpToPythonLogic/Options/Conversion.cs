using System.Text;

namespace Options;

/// <summary>The options of the final (Python) pass (kept in <see cref="ConverterOptions"/>).</summary>
internal static class Conversion
{
    private const string SimplifiedTypeHintsKey = "simplified_type_hints";
    private const string FileHeaderKey = "file_header";

    /// <summary>Write "List[T]" for an array type argument and no "Optional[...]" around type arguments.</summary>
    public static bool SimplifiedTypeHints
    {
        get => ConverterOptions.GetOption(SimplifiedTypeHintsKey, false);
        set => ConverterOptions.PutOption(SimplifiedTypeHintsKey, value);
    }

    /// <summary>The text written at the top of each converted file, each line as a Python comment; "" for none.</summary>
    public static string FileHeader
    {
        get
        {
            string text = ConverterOptions.GetOption(FileHeaderKey, "");

            if (text.Trim().Length == 0)
                return "";

            StringBuilder header = new StringBuilder();

            foreach (string textLine in text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n'))
            {
                string headerLine = textLine.TrimEnd();
                header.Append(headerLine.TrimStart().StartsWith('#') ? headerLine : "# " + headerLine);
                header.Append("\r\n");
            }

            return header.ToString();
        }
        set => ConverterOptions.PutOption(FileHeaderKey, value);
    }

    /// <summary>Applies the active single-line string replacements marked "post conversion" to a converted code line.</summary>
    public static void PostProcessLine(ref string line, List<string> lines, int lineIndex)
    {
        foreach (StringReplacement replacement in ConverterOptions.StringReplacements)
        {
            if (replacement._active && replacement._postConversion && replacement._find.Length > 0 && replacement._find.IndexOf('\n') == -1)
                line = replacement.ApplyTo(line, true);
        }
    }
}
