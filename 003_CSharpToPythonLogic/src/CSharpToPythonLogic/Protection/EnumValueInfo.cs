/// <summary>
/// A member of an enum, which Python code must always reach through its enum type: "Red" becomes "Color.Red" and,
/// where the converter needs the short form again, back.
/// </summary>
internal sealed class EnumValueInfo
{
    private static readonly HashSet<string> ValueContexts = new HashSet<string> { "case", "return", "=", "==", "!=", "(", ",", ":", "?", "[", "{" };

    public EnumValueInfo(string name)
    {
        Name = name ?? "";
    }

    public string Name { get; }

    /// <summary>
    /// Qualifies the unqualified uses of the member with its enum type. Without force only the uses in a value
    /// position (after case, return, an assignment or comparison, an opening bracket or a comma) are qualified.
    /// </summary>
    public void Qualify(ref string code, string typeName, string typeSuffix, bool force)
    {
        // The '?' of a nullable suffix is dropped, so typeName "Color" with suffix "?" gives
        // "Color.Red".
        string qualified = typeName + typeSuffix.TrimEnd('?') + "." + Name;
        int index = -1;
        while ((index = LineScanner.IndexOfWord(code, Name, index + 1, true)) > -1)
        {
            // A use followed by a call is left unqualified.
            if (SymbolReferences.IsCallAt(code, index + Name.Length))
                continue;
            if (!force && !IsValuePosition(code, index))
                continue;
            code = code.Substring(0, index) + qualified + code.Substring(index + Name.Length);
            // Steps past the inserted text so the Name inside "Color.Red" is not found and
            // qualified again. The loop condition adds the remaining 1.
            index += qualified.Length - 1;
        }
    }

    /// <summary>Removes the enum type from the qualified uses of the member.</summary>
    public void Unqualify(ref string code, string typeName, string typeSuffix)
    {
        string qualified = typeName + typeSuffix.TrimEnd('?') + "." + Name;
        int index = -1;
        // Searching resumes just after each replacement, and the inserted Name is shorter than the
        // qualified form, so it is never matched again.
        while ((index = LineScanner.IndexOfWord(code, qualified, index + 1, true)) > -1)
            code = code.Substring(0, index) + Name + code.Substring(index + qualified.Length);
    }

    private static bool IsValuePosition(string code, int index)
    {
        int before = index - 1;
        while (before >= 0 && char.IsWhiteSpace(code[before]))
            before--;
        // Nothing precedes the use, so it is not treated as a value position.
        if (before < 0)
            return false;
        // A preceding word counts only if it is a whole keyword from ValueContexts, such as "case"
        // or "return". Any other identifier means the use is not a value.
        if (char.IsLetter(code[before]))
        {
            int wordStart = before;
            while (wordStart > 0 && char.IsLetter(code[wordStart - 1]))
                wordStart--;
            return ValueContexts.Contains(code.Substring(wordStart, before - wordStart + 1));
        }
        // Covers "==" and "!=", whose last character alone is '='.
        if (code[before] == '=' && before > 0 && (code[before - 1] == '=' || code[before - 1] == '!'))
            return true;
        return ValueContexts.Contains(code[before].ToString());
    }

    public override string ToString() => Name;
}
