/// <summary>Settings of the first (C# normalisation) pass.</summary>
internal static class ConversionSettings
{
    /// <summary>True when the source code is Visual Basic (generic arguments are written "(Of T)").</summary>
    public static bool IsVisualBasic => ProductFileType.SourceIsVB;

    /// <summary>The active string replacements that apply to the source lines before the conversion.</summary>
    public static IReadOnlyList<StringReplacement> LineNormalizers
    {
        get
        {
            List<StringReplacement> replacements = new List<StringReplacement>();

            foreach (StringReplacement replacement in ConverterOptions.StringReplacements)
            {
                if (replacement._active && !replacement._postConversion && replacement._find.Length > 0)
                    replacements.Add(replacement);
            }

            return replacements;
        }
    }
}
