/// <summary>
/// The Python name of a C# type name: the type replacement of the options, else the built-in Python type of a mapped
/// .NET library type, else the name itself (a System type loses its namespace). Results are cached until <see cref="Reset"/>.
/// </summary>
internal static class TypeNameMapper
{
    private static readonly Dictionary<string, string> PythonNames = new Dictionary<string, string>();

    /// <summary>Forgets the cached names (the options' type replacements may have changed).</summary>
    public static void Reset()
    {
        PythonNames.Clear();
    }

    /// <summary>The Python name for the C# type name (type arguments and array suffix are not part of a Python class name).</summary>
    internal static string ToPythonName(string typeName)
    {
        string text = (typeName ?? "").Trim();
        if (text.Length == 0)
        {
            return text;
        }
        if (PythonNames.TryGetValue(text, out string cached))
        {
            return cached;
        }
        string result;
        string replacement = TypeHelpers.ReplacementType(text);
        if (replacement.Length > 0)
        {
            result = replacement;
        }
        else
        {
            TypeNameParser.SplitTypeName(text, out string name, out string typeArguments, out _);
            string standardName = name;
            TypeHelper.StandardizeType(ref standardName);
            TypeMapping mapping = PythonTypeMappings.Instance.GetTypeMapping(standardName, TypeReference.CountTypeArguments(typeArguments));
            if (mapping != null && mapping._pythonModule.Length == 0)
            {
                result = mapping._pythonName;
            }
            else if (standardName.StartsWith("System.", StringComparison.Ordinal))
            {
                result = TypeNameParser.GetUnqualifiedName(standardName);
            }
            else
            {
                result = name;
            }
        }
        PythonNames[text] = result;
        return result;
    }
}
