/// <summary>
/// Reads C# type names: splits them into name, type arguments and array (or nullable/pointer) suffix,
/// splits type argument lists, finds the type at a position or at the end of a text, and compares type names.
/// </summary>
internal static class TypeNameParser
{
    /// <summary>
    /// NormalizeName uses this map so that "int", "Int32" and "System.Int32" compare as the same
    /// type.
    /// </summary>
    private static readonly Dictionary<string, string> FrameworkNamesByKeyword = new Dictionary<string, string>
    {
        { "bool", "System.Boolean" }, { "byte", "System.Byte" }, { "sbyte", "System.SByte" }, { "char", "System.Char" },
        { "decimal", "System.Decimal" }, { "double", "System.Double" }, { "float", "System.Single" }, { "int", "System.Int32" },
        { "uint", "System.UInt32" }, { "nint", "System.IntPtr" }, { "nuint", "System.UIntPtr" }, { "long", "System.Int64" },
        { "ulong", "System.UInt64" }, { "short", "System.Int16" }, { "ushort", "System.UInt16" }, { "object", "System.Object" },
        { "string", "System.String" }, { "void", "System.Void" }
    };

    /// <summary>
    /// The built-in type keywords are absent here, so IsTypeName accepts "int" but rejects "class"
    /// or "new".
    /// </summary>
    private static readonly HashSet<string> ReservedWords = new HashSet<string>
    {
        "abstract", "as", "base", "break", "case", "catch", "checked", "class", "const", "continue", "default", "delegate", "do",
        "else", "enum", "event", "explicit", "extern", "false", "finally", "fixed", "for", "foreach", "goto", "if", "implicit", "in",
        "interface", "internal", "is", "lock", "namespace", "new", "null", "operator", "out", "override", "params", "private",
        "protected", "public", "readonly", "ref", "return", "sealed", "sizeof", "stackalloc", "static", "struct", "switch", "this",
        "throw", "true", "try", "typeof", "unchecked", "unsafe", "using", "virtual", "volatile", "while", "await", "yield"
    };

    /// <summary>
    /// Splits <c>List&lt;int&gt;[]</c> into <c>List</c>, <c>&lt;int&gt;</c> and <c>[]</c>. The suffix holds the array ranks,
    /// a nullable <c>?</c> and pointer <c>*</c> marks that follow the type arguments.
    /// </summary>
    public static void SplitTypeName(string text, out string typeName, out string typeArguments, out string arraySuffix) => Extract.SplitType(text, out typeName, out typeArguments, out arraySuffix);

    /// <summary>Splits <c>IList&lt;T&gt;</c> into <c>IList</c> and <c>&lt;T&gt;</c> (the type arguments keep their angle brackets).</summary>
    public static void SplitGenericType(string text, out string name, out string typeArguments)
    {
        string type = text.Trim();
        if (type.EndsWith('>'))
        {
            // The check requires open > 0 because a '<' at index 0 has no name before it; such
            // text stays whole as the name. For "IList<T>", open is 5, giving "IList" and "<T>".
            int open = MatchBackward(type, type.Length - 1);
            if (open > 0)
            {
                name = type.Substring(0, open).TrimEnd();
                typeArguments = type.Substring(open);
                return;
            }
        }
        name = type;
        typeArguments = "";
    }

    /// <summary>The number of type arguments in <c>&lt;A, B&gt;</c> (or ranks in <c>[,]</c>, or type arguments of a generic type name); 0 for none.</summary>
    public static int CountTypeArguments(string text)
    {
        return SplitTypeArguments(text).Count;
    }

    /// <summary>The type arguments of <c>&lt;A, Dictionary&lt;B, C&gt;&gt;</c> (or of a generic type name), trimmed.</summary>
    public static List<string> SplitTypeArguments(string text)
    {
        List<string> arguments = new List<string>();
        string inner = GetArgumentListContents(text, out bool isList);
        if (!isList)
            return arguments;
        // Splitting only at top-level commas keeps a nested "Dictionary<B, C>" as a single
        // argument.
        foreach (string argument in BracketMatcher.SplitTopLevel(inner, ','))
            arguments.Add(argument.Trim());
        return arguments;
    }

    /// <summary>The names in a type argument list such as <c>&lt;TKey, TValue&gt;</c>.</summary>
    public static List<string> GetGenericArgumentNames(string genericArguments)
    {
        return SplitTypeArguments(genericArguments);
    }

    /// <summary>The element type of a type argument list (its first argument) or of an array type; "" when there is none.</summary>
    public static string GetElementTypeName(string typeText)
    {
        SplitTypeName(typeText, out string name, out string typeArguments, out string arraySuffix);
        // An array type's element is the type without its suffix. "List<int>[]" gives "List<int>",
        // not "int".
        if (name.Length > 0 && arraySuffix.StartsWith('['))
            return name + typeArguments;
        List<string> arguments = SplitTypeArguments(typeText);
        if (arguments.Count > 0)
            return arguments[0];
        return arraySuffix.StartsWith('[') ? name + typeArguments : "";
    }

    /// <summary><c>&lt;int&gt;</c> without its angle brackets; other text unchanged.</summary>
    public static string RemoveArgumentListBrackets(string text)
    {
        string trimmed = text.Trim();
        // Brackets are removed only when the first '<' closes at the last character; "<int>[]" is
        // returned unchanged.
        if (trimmed.Length >= 2 && trimmed[0] == '<' && MatchForward(trimmed, 0) == trimmed.Length - 1)
            return trimmed.Substring(1, trimmed.Length - 2).Trim();
        return text;
    }

    /// <summary>The name without namespace qualifiers and type arguments: <c>List</c> for <c>System.Collections.Generic.List&lt;int&gt;</c>.</summary>
    public static string GetNonGenericName(string text)
    {
        SplitGenericType(text, out string name, out _);
        return GetUnqualifiedName(name);
    }

    /// <summary>The last part of a qualified name, with its type arguments: <c>List&lt;int&gt;</c> for <c>System.Collections.Generic.List&lt;int&gt;</c>.</summary>
    public static string GetUnqualifiedName(string text)
    {
        string name = text.Trim();
        int separator = LastQualifierSeparator(name, out int separatorLength);
        return separator == -1 ? name : name.Substring(separator + separatorLength);
    }

    /// <summary>The qualifier of a qualified name: <c>System.Text</c> for <c>System.Text.StringBuilder</c>; "" for an unqualified name.</summary>
    public static string GetQualifier(string text)
    {
        string name = text.Trim();
        int separator = LastQualifierSeparator(name, out _);
        return separator == -1 ? "" : name.Substring(0, separator);
    }

    /// <summary>The type that the text ends with: <c>Dictionary&lt;string, int&gt;[]</c> in <c>public static Dictionary&lt;string, int&gt;[]</c>.</summary>
    public static string GetTrailingTypeName(string text)
    {
        string trimmed = text.TrimEnd();
        int end = trimmed.Length;
        int i = end - 1;
        // Walks back over trailing '?', '*' and balanced "[...]" suffixes, with white space
        // allowed between them.
        while (i >= 0)
        {
            char c = trimmed[i];
            if (c == '?' || c == '*')
                i--;
            else if (c == ']')
            {
                int open = MatchBackward(trimmed, i);
                if (open == -1)
                    return "";
                i = open - 1;
            }
            else
                break;
            while (i >= 0 && char.IsWhiteSpace(trimmed[i]))
                i--;
        }
        if (i < 0)
            return "";
        int start;
        // A tuple type such as "(int, string)" ends with ')' and is taken whole.
        if (trimmed[i] == ')')
        {
            start = MatchBackward(trimmed, i);
            if (start == -1)
                return "";
        }
        else
        {
            start = -1;
            // Each round reads one segment right to left: optional type arguments, the identifier,
            // an optional '@', then a '.' or "::" before it. start marks the leftmost complete
            // segment. For "public static Dictionary<string, int>[]" the walk skips "[]", matches
            // the '<', reads "Dictionary" and stops at the space.
            while (i >= 0)
            {
                if (trimmed[i] == '>')
                {
                    int open = MatchBackward(trimmed, i);
                    if (open == -1)
                        return "";
                    i = open - 1;
                    while (i >= 0 && char.IsWhiteSpace(trimmed[i]))
                        i--;
                }
                int identifierEnd = i;
                while (i >= 0 && (char.IsLetterOrDigit(trimmed[i]) || trimmed[i] == '_'))
                    i--;
                if (i >= 0 && trimmed[i] == '@')
                    i--;
                // When no identifier characters are read (e.g. after a dangling '.'), the walk
                // stops and start keeps the last full segment.
                if (i == identifierEnd)
                    break;
                start = i + 1;
                if (i >= 0 && trimmed[i] == '.')
                    i--;
                else if (i >= 1 && trimmed[i] == ':' && trimmed[i - 1] == ':')
                    i -= 2;
                else
                    break;
            }
            if (start == -1)
                return "";
        }
        return trimmed.Substring(start, end - start);
    }

    /// <summary>The type that starts at <paramref name="startIndex"/> (white space skipped; -1: the start of the text), or "".</summary>
    public static string GetTypeAt(string text, int startIndex)
    {
        // A negative index means the start of the text.
        int start = startIndex < 0 ? 0 : startIndex;
        while (start < text.Length && char.IsWhiteSpace(text[start]))
            start++;
        int end = ReadType(text, start);
        return text.Substring(start, end - start).TrimEnd();
    }

    /// <summary>Whether the whole text is a type name (a keyword other than a built-in type is not).</summary>
    public static bool IsTypeName(string text)
    {
        string type = text.Trim();
        // A leading digit rules out numeric literals.
        if (type.Length == 0 || char.IsDigit(type[0]))
            return false;
        // ReadType must consume the whole text, so "List<int> x" is not a type name.
        if (ReadType(type, 0) != type.Length)
            return false;
        SplitTypeName(type, out string name, out _, out _);
        return !ReservedWords.Contains(name);
    }

    /// <summary>
    /// Whether two type names mean the same type: qualified and unqualified forms (<c>System.Int32</c>, <c>Int32</c>, <c>int</c>),
    /// white space and <c>global::</c> do not matter.
    /// </summary>
    public static bool IsSameType(string first, string second)
    {
        SplitTypeName(first, out string firstName, out string firstArguments, out string firstSuffix);
        SplitTypeName(second, out string secondName, out string secondArguments, out string secondSuffix);
        // Suffixes must match exactly, so "int[]" differs from "int" and "int?" differs from
        // "int".
        if (firstSuffix != secondSuffix)
            return false;
        firstName = NormalizeName(firstName);
        secondName = NormalizeName(secondName);
        // Qualified and unqualified forms match only at a '.' boundary. "System.Int32" matches
        // "Int32", but "MyInt32" does not.
        if (firstName != secondName && !firstName.EndsWith("." + secondName, StringComparison.Ordinal) && !secondName.EndsWith("." + firstName, StringComparison.Ordinal))
            return false;
        List<string> firstList = SplitTypeArguments(firstArguments);
        List<string> secondList = SplitTypeArguments(secondArguments);
        if (firstList.Count != secondList.Count)
            return false;
        for (int i = 0; i < firstList.Count; i++)
        {
            // An empty argument, as in an unbound "Dictionary<,>", matches any argument.
            if (firstList[i].Length > 0 && secondList[i].Length > 0 && !IsSameType(firstList[i], secondList[i]))
                return false;
        }
        return true;
    }

    /// <summary>The .NET name of a generic type: <c>Dictionary`2</c> for two type parameters; the name itself for none.</summary>
    public static string MakeGenericName(string name, int typeParameterCount)
    {
        return typeParameterCount > 0 ? name + "`" + typeParameterCount.ToString() : name;
    }

    /// <summary>The index after the type that starts at <paramref name="start"/>; <paramref name="start"/> when none starts there.</summary>
    internal static int ReadType(string text, int start)
    {
        int i = start;
        if (i >= text.Length)
            return start;
        // A tuple type is read as one bracket group.
        if (text[i] == '(')
        {
            int close = MatchForward(text, i);
            if (close == -1)
                return start;
            i = close + 1;
        }
        else
        {
            bool readName = false;
            while (true)
            {
                int nameStart = i;
                if (i < text.Length && text[i] == '@')
                    i++;
                // A name must start with a letter or '_' (after an optional '@'). Otherwise i goes
                // back so that a trailing '.' or "::" is not consumed.
                if (i >= text.Length || !(char.IsLetter(text[i]) || text[i] == '_'))
                {
                    i = nameStart;
                    break;
                }
                while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                    i++;
                readName = true;
                int afterName = SkipSpaces(text, i);
                // Spaces are allowed before '<', as in "List <int>".
                if (afterName < text.Length && text[afterName] == '<')
                {
                    int close = MatchForward(text, afterName);
                    // If the brackets hold characters that no type argument has, the '<' is taken
                    // as a less-than comparison and the type ends at the name.
                    if (close == -1 || !LooksLikeTypeArguments(text.Substring(afterName + 1, close - afterName - 1)))
                        break;
                    i = close + 1;
                }
                // ".." is the range operator, not a qualifier.
                if (i < text.Length && text[i] == '.' && i + 1 < text.Length && text[i + 1] != '.')
                    i++;
                else if (i + 1 < text.Length && text[i] == ':' && text[i + 1] == ':')
                    i += 2;
                else
                    break;
            }
            if (!readName)
                return start;
        }
        while (i < text.Length)
        {
            if (text[i] == '?' || text[i] == '*')
            {
                int next = SkipSpaces(text, i + 1);
                // A '?' followed by '.', '?' or a non-empty '[' is a null-conditional or
                // null-coalescing operator ("a?.b", "a ?? b", "a?[0]"), not a nullable mark.
                if (text[i] == '?' && next < text.Length && (text[next] == '.' || text[next] == '?' || (text[next] == '[' && !IsEmptyRankSpecifier(text, next))))
                    break;
                i++;
            }
            else if (text[i] == '[')
            {
                int close = MatchForward(text, i);
                // Only empty or comma-only rank specifiers ("[]", "[,]") belong to the type; "[0]"
                // is an indexer.
                if (close == -1 || text.Substring(i + 1, close - i - 1).Trim(',', ' ').Length > 0)
                    break;
                i = close + 1;
            }
            else
                break;
        }
        return i;
    }

    private static bool LooksLikeTypeArguments(string contents)
    {
        foreach (char c in contents)
        {
            if (!(char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '.' || c == ',' || c == ' ' || c == '<' || c == '>' || c == '[' || c == ']' || c == '?' || c == '*' || c == '(' || c == ')' || c == ':'))
                return false;
        }
        return true;
    }

    private static string GetArgumentListContents(string text, out bool isList)
    {
        string trimmed = text.Trim();
        isList = false;
        if (trimmed.Length == 0)
            return "";
        // Text that starts with '<' or '[' is the list itself. If it is never closed, the rest of
        // the text is taken as its contents.
        if (trimmed[0] == '<' || trimmed[0] == '[')
        {
            int close = MatchForward(trimmed, 0);
            isList = true;
            return close == -1 ? trimmed.Substring(1) : trimmed.Substring(1, close - 1);
        }
        SplitTypeName(trimmed, out _, out string typeArguments, out _);
        if (typeArguments.Length == 0)
            return "";
        isList = true;
        // The type arguments from SplitTypeName still carry their angle brackets.
        return typeArguments.Substring(1, typeArguments.Length - 2);
    }

    private static string NormalizeName(string name)
    {
        // Removes all spaces and a "global::" prefix, then maps keywords, so
        // "global::System.Int32" and "int" both end as "System.Int32".
        string normalized = name.Replace(" ", "");
        if (normalized.StartsWith("global::", StringComparison.Ordinal))
            normalized = normalized.Substring("global::".Length);
        if (FrameworkNamesByKeyword.TryGetValue(normalized, out string frameworkName))
            return frameworkName;
        return normalized;
    }

    private static int LastQualifierSeparator(string name, out int separatorLength)
    {
        int depth = 0;
        for (int i = name.Length - 1; i >= 0; i--)
        {
            char c = name[i];
            // Scanning backwards, closing brackets raise the depth, so separators inside type
            // arguments are skipped. "A.B<C.D>" splits before "B".
            if (c == '>' || c == ')' || c == ']')
                depth++;
            else if (c == '<' || c == '(' || c == '[')
                depth--;
            else if (depth == 0 && c == '.')
            {
                separatorLength = 1;
                return i;
            }
            else if (depth == 0 && c == ':' && i > 0 && name[i - 1] == ':')
            {
                separatorLength = 2;
                return i - 1;
            }
        }
        separatorLength = 0;
        return -1;
    }

    private static bool IsEmptyRankSpecifier(string text, int openIndex)
    {
        int close = MatchForward(text, openIndex);
        return close != -1 && text.Substring(openIndex + 1, close - openIndex - 1).Trim(',', ' ').Length == 0;
    }

    private static int SkipSpaces(string text, int index)
    {
        while (index < text.Length && char.IsWhiteSpace(text[index]))
            index++;
        return index;
    }

    private static int MatchForward(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    private static int MatchBackward(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);
}
