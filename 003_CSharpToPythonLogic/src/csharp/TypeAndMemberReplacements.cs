/// <summary>
/// The type and member replacements of the options: replaces the original type names in a line, renames a declared
/// method that a member replacement renames in the types the current type is or derives from, and reads type lists
/// and signature keys.
/// </summary>
internal static class TypeAndMemberReplacements
{
    /// <summary>The types that each declared type (by qualified name) is, extends or implements, as its header names them.</summary>
    private static readonly Dictionary<string, List<string>> TypesByDeclaredType = new Dictionary<string, List<string>>();

    /// <summary>
    /// Replaces each original type of the options' type replacements, as a whole word outside literals and before a
    /// trailing comment, by its replacement.
    /// </summary>
    public static void ReplaceTypes(ref string line)
    {
        // The trailing comment is cut off before replacing, so type names inside it stay as
        // written. It is joined back unchanged at the end.
        int commentIndex = LineScanner.IndexOf(line, "//", 0, true);
        string comment = commentIndex > -1 ? line.Substring(commentIndex) : "";
        string code = commentIndex > -1 ? line.Substring(0, commentIndex) : line;
        foreach (KeyValuePair<string, string> replacement in ConverterOptions.TypeReplacements)
        {
            // Skips empty keys and values, and replacements that map a name to itself, since these
            // would erase a word or change nothing. Also skips keys for which ReplacementType
            // gives "".
            if (replacement.Key.Length == 0 || replacement.Value.Length == 0 || replacement.Key == replacement.Value
                || TypeHelpers.ReplacementType(replacement.Key).Length == 0)
            {
                continue;
            }
            // Replacements run in the dictionary's order, so a later key can match text that an
            // earlier replacement wrote.
            code = LineScanner.ReplaceWord(code, replacement.Key, replacement.Value, true, true);
        }
        line = code + comment;
    }

    /// <summary>The types of a comma-separated type list, with or without angle brackets; null for an empty list.</summary>
    public static List<string> SplitTypeList(string typeList)
    {
        string text = (typeList ?? "").Trim();
        // Accepts "<int, string>" as well as "int, string". The brackets are removed only as a
        // pair.
        if (text.StartsWith('<') && text.EndsWith('>'))
        {
            text = text.Substring(1, text.Length - 2).Trim();
        }
        if (text.Length == 0)
        {
            return null;
        }
        // Splitting at top level keeps "Dictionary<string, int>, bool" as two types rather than
        // three.
        List<string> types = BracketMatcher.SplitTopLevel(text, ',');
        for (int i = 0; i < types.Count; i++)
        {
            types[i] = types[i].Trim();
        }
        return types;
    }

    /// <summary>
    /// Splits a signature key ("Point(int, int)", "List&lt;int&gt;", "Drawing.Point") into the type name without its
    /// list ("Point"), the last segment of that name, and the types of its parameter or type argument list (null if none).
    /// </summary>
    public static void SplitSignatureKey(string key, out string baseName, out string memberName, out List<string> argumentTypes)
    {
        string text = (key ?? "").Trim();
        argumentTypes = null;
        // Only a key ending in ")" or ">" has a list. For "Point(int, int)", open is 5, which
        // gives the list "int, int" and baseName "Point".
        if (text.EndsWith(')') || text.EndsWith('>'))
        {
            int open = BracketMatcher.FindOpen(text, text.Length - 1);
            // An open of 0 or -1 leaves the whole key as the name and argumentTypes null.
            if (open > 0)
            {
                argumentTypes = SplitTypeList(text.Substring(open + 1, text.Length - open - 2));
                text = text.Substring(0, open).TrimEnd();
            }
        }
        baseName = text;
        memberName = TypeNameParser.GetUnqualifiedName(text);
    }

    /// <summary>Records a type (with its type arguments) that the type being declared is or extends.</summary>
    public static void RecordBaseType(string typeName, string typeArguments)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            return;
        }
        string declaringType = TypeContext.Instance.QualifiedTypeName;
        // When the base named is the declaring type's own name, what was recorded for it so far is
        // dropped, and the list starts over with this entry.
        if (typeName == TypeContext.Instance.GetTypeName())
        {
            TypesByDeclaredType.Remove(declaringType);
        }
        // Type arguments stay in the entry ("Base<T>"). FindMethodReplacement strips them when
        // comparing.
        AddType(declaringType, typeName + (typeArguments ?? ""));
    }

    /// <summary>Records the interfaces that the type being declared implements.</summary>
    public static void RecordInterfaces(List<string> implementedTypes)
    {
        string declaringType = TypeContext.Instance.QualifiedTypeName;
        foreach (string implementedType in implementedTypes)
        {
            if (implementedType.Trim().Length > 0)
            {
                AddType(declaringType, implementedType.Trim());
            }
        }
    }

    /// <summary>
    /// Renames the method declared in the Python header line when a member replacement of the options renames a method
    /// of that name, argument count and kind (instance or static) in a type that the declaring type is, extends or implements.
    /// </summary>
    public static void RenameReplacedMethod(ref string line, ref string methodName, int parameterCount, bool isInstance)
    {
        // A type with no recorded bases or interfaces is left alone.
        if (string.IsNullOrEmpty(methodName) || !TypesByDeclaredType.TryGetValue(TypeContext.Instance.QualifiedTypeName, out List<string> types))
        {
            return;
        }
        // The first type with a matching replacement decides. Later types are not looked at, even
        // when the name is not found in the line.
        foreach (string type in types)
        {
            MemberReplacement replacement = FindMethodReplacement(type, methodName, parameterCount, isInstance);
            if (replacement == null)
            {
                continue;
            }
            // Only the first whole-word occurrence is replaced. methodName is updated as well, so
            // later steps use the new name.
            int nameIndex = LineScanner.IndexOfWord(line, methodName, 0, true);
            if (nameIndex > -1)
            {
                line = line.Substring(0, nameIndex) + replacement.ReplacementMemberName + line.Substring(nameIndex + methodName.Length);
                methodName = replacement.ReplacementMemberName;
            }
            return;
        }
    }

    private static MemberReplacement FindMethodReplacement(string type, string methodName, int parameterCount, bool isInstance)
    {
        string plainType = ExpressionHelpers.RemoveTypeArguments(type);
        foreach (KeyValuePair<string, List<MemberReplacement>> entry in ConverterOptions.MemberReplacements)
        {
            string originalType = ExpressionHelpers.RemoveTypeArguments(entry.Key);
            // The short-name test is tried in both directions, so either the recorded type or the
            // option's key may be the shorter name.
            if (!TypeHelpers.IsShortNameOf(plainType, originalType) && !TypeHelpers.IsShortNameOf(originalType, plainType))
            {
                continue;
            }
            foreach (MemberReplacement replacement in entry.Value)
            {
                // Constructor calls and non-method members are excluded. Renames to an empty or
                // identical name are also excluded. Argument count and instance/static must match
                // exactly.
                if (replacement.OriginalMemberName == methodName && replacement.OriginalMemberIsMethodCall && !replacement.OriginalMemberIsConstructorCall &&
                    replacement.OriginalArgumentCount == parameterCount && replacement.OriginalMemberInstance == isInstance &&
                    replacement.ReplacementMemberName.Length > 0 && replacement.ReplacementMemberName != methodName)
                {
                    return replacement;
                }
            }
        }
        return null;
    }

    private static void AddType(string declaringType, string type)
    {
        if (!TypesByDeclaredType.TryGetValue(declaringType, out List<string> types))
        {
            types = new List<string>();
            TypesByDeclaredType.Add(declaringType, types);
        }
        // A type recorded twice for the same declaring type appears once.
        if (!types.Contains(type))
        {
            types.Add(type);
        }
    }
}
