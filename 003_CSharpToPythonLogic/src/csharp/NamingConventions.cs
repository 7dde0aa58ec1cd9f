using System.Collections.Generic;
using System.Text;

/// <summary>
/// The names that the naming options give the declarations of the code being converted: Python keywords escaped,
/// and enum members and members in the Python conventions.
/// </summary>
internal static class NamingConventions
{
    private static CSharpToPythonLogic.UserSymbolTable Symbols => CSharpToPythonLogic.UserSymbolTable.Instance;

    /// <summary>
    /// Which declarations get other names in Python: all of them under the Python naming conventions, otherwise
    /// those whose names are Python keywords.
    /// </summary>
    public static PythonRenames RenamedDeclarations
        => PythonNames.UsesPythonConventions ? PythonRenames.PythonConventions : PythonRenames.ReservedWords;

    /// <summary>A type name that is a Python keyword gets a trailing '_'; true when the name changes.</summary>
    public static bool TryRenameType(string typeName, out string renamed)
    {
        // A null name counts as "", so renamed is never null and an empty name gives false.
        renamed = PythonNames.Escape(typeName ?? "");
        return renamed.Length > 0 && renamed != typeName;
    }

    /// <summary>The name of an enum member in the output; true when it differs from the C# name.</summary>
    public static bool TryRenameEnumMember(string memberName, out string renamed)
    {
        // A null member name counts as "", and that gives false.
        PythonNames.GetEnumMemberName(memberName ?? "", out renamed);
        return renamed.Length > 0 && renamed != memberName;
    }

    /// <summary>
    /// Gives the names declared by the code being converted (variables, members, types) that are Python keywords a
    /// trailing '_' in the line.
    /// </summary>
    public static void EscapeDeclaredKeywordNames(ref string line)
    {
        StringBuilder result = new StringBuilder(line.Length);
        int index = 0;
        while (index < line.Length)
        {
            char c = line[index];
            if (c == '"' || c == '\'')
            {
                // A quoted literal is copied unchanged. An unclosed quote copies the rest of the
                // line.
                int close = LineScanner.ClosingDelimiterIndex(line, index);
                int end = close < 0 ? line.Length : close + 1;
                result.Append(line, index, end - index);
                index = end;
                continue;
            }
            if (char.IsLetter(c) || c == '_')
            {
                int end = index;
                while (end < line.Length && (char.IsLetterOrDigit(line[end]) || line[end] == '_'))
                    end++;
                string word = line.Substring(index, end - index);
                // A word after '.' is a member access and is escaped only when the code declares a
                // member of that name. Any other word is escaped only when it is a declared
                // variable, member or type. A keyword the code does not declare stays as it is.
                bool isMemberAccess = index > 0 && line[index - 1] == '.';
                if (PythonKeywords.IsReserved(word) && (isMemberAccess ? Symbols.FindMember(word) != null : IsDeclaredName(word)))
                    word += "_";
                result.Append(word);
                index = end;
                continue;
            }
            result.Append(c);
            index++;
        }
        line = result.ToString();
    }

    /// <summary>The Python name of a member of the current class ("" when the current class has no member of that name).</summary>
    public static string GetClassMemberName(string name) => CurrentTypeIs(TypeCategory.ClassType) ? MemberPythonName(name) : "";

    /// <summary>The Python name of a member of the current struct ("" when the current struct has no member of that name).</summary>
    public static string GetStructMemberName(string name) => CurrentTypeIs(TypeCategory.DotNetStructType) ? MemberPythonName(name) : "";

    private static bool CurrentTypeIs(TypeCategory kind)
    {
        TypeContext position = TypeContext.Instance;
        RegisteredType registered = TypeRegistry.Instance.FindTypeExact(position.QualifiedTypeName, position.TypeParameterCount);
        // A registered type's own kind takes precedence. The context's kind is used only when the
        // type is not in the registry.
        return registered != null ? registered.Info.Kind == kind : position.CurrentTypeKind == kind;
    }

    private static string MemberPythonName(string name)
    {
        string typeName = ConversionState.Instance.CurrentTypeName;
        IReadOnlyList<MemberDeclaration> methods = Symbols.GetMethods(typeName);
        if (methods != null)
        {
            // Methods are searched before fields, so a method and a field of the same name give
            // the method's name. A method with an empty PythonName keeps its C# name.
            foreach (MemberDeclaration method in methods)
            {
                if (method.Name == name)
                    return method.PythonName.Length > 0 ? method.PythonName : name;
            }
        }
        IReadOnlyList<VariableDeclaration> fields = Symbols.GetFields(typeName);
        if (fields != null)
        {
            foreach (VariableDeclaration field in fields)
            {
                if (field.Name == name)
                    return field.PythonName;
            }
        }
        // "" means the current type has no member of that name.
        return "";
    }

    private static bool IsDeclaredName(string word) => Symbols.IsVariable(word) || Symbols.FindMember(word) != null || Symbols.IsTypeName(word);

    #region Obfuscated names

    public static string _g1300(string name) => GetClassMemberName(name);
    public static string _g1303(string name) => GetStructMemberName(name);
    public static PythonRenames Copyright_LorriVik_g1316 => RenamedDeclarations;
    public static bool _g1322(string typeName, out string renamed) => TryRenameType(typeName, out renamed);
    public static bool _g1332(string memberName, out string renamed) => TryRenameEnumMember(memberName, out renamed);
    public static void _g1339(ref string line) => EscapeDeclaredKeywordNames(ref line);

    #endregion
}
