/// <summary>The main pass's layout unit and its handling of conditional compilation (#if ... #else ... #endif).</summary>
internal static class ConversionCore
{
    /// <summary>One level of Python indentation.</summary>
    public static string NumberOfIndentSpaces => Options.Formatting.INDENT;

    /// <summary>
    /// Keeps the converter's state across the branches of a conditional-compilation block. At "#if" the state is saved
    /// (when the block holds code); each "#elif" and "#else" branch starts again from that state, so that the blocks
    /// opened in one branch do not carry into the next; "#endif" forgets it.
    /// </summary>
    public static void StoreIf(string directive, List<string> lines, int lineIndex, Stack<Converter> branchStarts, ref Converter converter,
        Stack<ConversionMetrics> branchMetrics)
    {
        // Leading blanks and '#' are dropped and the identifier after them is read, so "#  elif X"
        // gives "elif".
        string keyword = IdentifierScanning.IdentifierAt(directive.TrimStart().TrimStart('#'), 0);
        switch (keyword)
        {
            case "if":
                // A push happens for every #if, null when the block holds no code, so each #endif
                // pops the entry of its own #if.
                branchStarts.Push(CodeAnalysis.HasCodeInBlock(lines, lineIndex + 1) ? converter.SharedConverter : null);
                break;

            case "elif":
            case "else":
                if (branchStarts.Count > 0 && branchStarts.Peek() != null)
                    converter = branchStarts.Peek().SharedConverter;
                break;

            case "endif":
                // An #endif with no open #if is ignored.
                if (branchStarts.Count > 0)
                    branchStarts.Pop();
                break;
        }
    }
}
