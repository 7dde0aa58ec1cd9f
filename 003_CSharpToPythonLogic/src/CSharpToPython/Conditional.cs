/// <summary>
/// Tests on single tokens and literals in C# expressions.
/// </summary>
internal static class Conditional
{
    /// <summary>
    /// Reads the expression as one token: a (dotted) name or a literal, the argument list that directly follows it
    /// (when it is a call) and the text after that. Returns false when the expression doesn't start with a token.
    /// </summary>
    /// <param name="allowSign">A leading '-' or '+' belongs to a numeric literal token.</param>
    /// <param name="allowTypeArguments">A type argument list after the name belongs to the token.</param>
    public static bool IsSingleToken(string expression, out string value, out string call, out string after, bool allowSign, bool allowTypeArguments)
    {
        value = "";
        call = "";
        after = "";
        string text = expression.Trim();
        if (text.Length == 0)
            return false;

        int i = 0;
        // A sign counts only directly before a digit or '.'. So "-x" and "- 1" are not tokens.
        if (allowSign && (text[0] == '-' || text[0] == '+') && text.Length > 1 && (char.IsDigit(text[1]) || text[1] == '.'))
            i++;

        char first = text[i];
        // String and char literals run to their closing delimiter. An unclosed literal means the
        // expression is not a token.
        if (LineScanner.IsLiteralStart(text, i))
        {
            int close = LineScanner.ClosingDelimiterIndex(text, i);
            if (close < 0)
                return false;
            i = close + 1;
        }
        else if (char.IsDigit(first) || (first == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
        {
            i++;
            // Letters are accepted for suffixes and hex digits. A '.' continues the number only
            // before a digit, so "1.5" is one token while "1.ToString()" stops after the 1.
            while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || (text[i] == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1]))))
                i++;
        }
        else if (char.IsLetter(first) || first == '_' || first == '@')
        {
            i++;
            // A dot joins names only when a letter or '_' follows it. So "a.b.c" is one token, but
            // "a." ends before the dot.
            while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || (text[i] == '.' && i + 1 < text.Length && (char.IsLetter(text[i + 1]) || text[i + 1] == '_'))))
                i++;
            if (allowTypeArguments && i < text.Length && text[i] == '<')
            {
                int close = LogicalOperands.FindClosing(text, i, '<', '>');
                // The '<' is taken as type arguments only when the text through the '>' reads as a
                // type. Otherwise it is left in after.
                if (close > -1 && CSharpDeclarationAnalysis.IsTypeText(text.Substring(0, close + 1)))
                    i = close + 1;
            }
        }
        else
            return false;

        value = text.Substring(0, i);
        // Only an argument list right after the token, with no space between, is taken as the
        // call. An unclosed '(' stays in after.
        if (i < text.Length && text[i] == '(')
        {
            int close = LogicalOperands.FindClosing(text, i, '(', ')');
            if (close > -1)
            {
                call = text.Substring(i, close - i + 1);
                i = close + 1;
            }
        }
        after = text.Substring(i).Trim();
        return true;
    }

    /// <summary>True for a char literal and for the char type names.</summary>
    public static bool IsCharType(string text)
    {
        string trimmed = text.Trim();
        return IsCharacterLiteral(trimmed) || DataType.FromTypeName(trimmed) == DataType.Char;
    }

    /// <summary>True for a decimal, hexadecimal or binary integer literal, with digit separators and u/l suffixes.</summary>
    public static bool IsIntegerLiteral(string text)
    {
        string s = text.Trim();
        if (s.Length == 0)
            return false;
        int i = 0;
        bool hex = false, binary = false;
        // The length check keeps a lone "0x" out of the hex branch. It then fails as a decimal 0
        // with the suffix "x".
        if (s.Length > 2 && s[0] == '0' && (s[1] == 'x' || s[1] == 'X'))
        {
            hex = true;
            i = 2;
        }
        else if (s.Length > 2 && s[0] == '0' && (s[1] == 'b' || s[1] == 'B'))
        {
            binary = true;
            i = 2;
        }
        int digits = 0;
        for (; i < s.Length; i++)
        {
            char c = s[i];
            // Separators aren't counted as digits, so "1_000" has four digits and "_" alone has
            // none.
            if (c == '_')
                continue;
            if (binary ? (c == '0' || c == '1') : hex ? Uri.IsHexDigit(c) : char.IsDigit(c))
                digits++;
            else
                break;
        }
        if (digits == 0)
            return false;
        // Suffixes are compared in lower case, so "10UL" and "10Lu" pass. "1.5" fails on its
        // suffix ".5".
        string literalSuffix = s.Substring(i).ToLowerInvariant();
        return literalSuffix.Length == 0 || literalSuffix == "u" || literalSuffix == "l" || literalSuffix == "ul" || literalSuffix == "lu";
    }

    /// <summary>True for a character literal such as 'a', '\n' or '\u0041'.</summary>
    public static bool IsCharacterLiteral(string text)
    {
        string s = text.Trim();
        if (s.Length < 3 || s[0] != '\'' || s[^1] != '\'')
            return false;
        string inner = s.Substring(1, s.Length - 2);
        // A single character must not be a quote or a backslash, so "'''" and "'\'" are rejected.
        if (inner.Length == 1)
            return inner[0] != '\'' && inner[0] != '\\';
        return inner[0] == '\\' && LineScanner.ClosingDelimiterIndex(s, 0) == s.Length - 1;
    }

    /// <summary>True for a C# numeric literal, as <see cref="CSNumber.IsNumericLiteral"/> reads it.</summary>
    public static bool IsNumericLiteral(string text) => CSNumber.IsNumericLiteral(text);
}
