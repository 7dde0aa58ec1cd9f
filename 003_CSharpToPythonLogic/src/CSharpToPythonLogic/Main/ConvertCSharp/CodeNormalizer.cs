/// <summary>Normalizes the source before the first pass.</summary>
internal static class CodeNormalizer
{
    /// <summary>Removes a byte order mark, writes every line break as "\r\n" and non-breaking spaces as spaces.</summary>
    public static void Normalize(ref string code)
    {
        if (code.Length > 0 && code[0] == '\uFEFF')
            code = code.Substring(1);
        code = code.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", "\r\n").Replace('\u00A0', ' ');
    }

    /// <summary>Applies the active string replacements of the options that run before the conversion; true if the line changed.</summary>
    public static bool NormalizeLine(ref string line)
    {
        string original = line;
        foreach (StringReplacement replacement in ConversionSettings.LineNormalizers)
            line = replacement.ApplyTo(line, false);
        return line != original;
    }
}
