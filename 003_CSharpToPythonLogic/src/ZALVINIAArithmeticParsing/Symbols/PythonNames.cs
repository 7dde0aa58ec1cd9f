using System.Text;

/// <summary>
/// The Python (PEP 8) forms of C# names: snake_case for locals, fields and methods, UPPER_CASE for constants and
/// enum members, and a trailing '_' for a name that is a Python keyword. The naming options choose whether they are used.
/// </summary>
internal static class PythonNames
{
    private const string PythonConventionsKey = "python_naming_conventions";
    private const string PrivateMemberStyleKey = "private_member_style";

    /// <summary>The option: rename declarations to the Python conventions (otherwise the C# names are kept).</summary>
    public static bool UsesPythonConventions
    {
        get => ConverterOptions.GetOption(PythonConventionsKey, false);
        set => ConverterOptions.PutOption(PythonConventionsKey, value);
    }

    /// <summary>The option: how private member names are marked.</summary>
    public static PrivateMemberStyle PrivateMemberStyle
    {
        get => Enum.TryParse(ConverterOptions.GetOption(PrivateMemberStyleKey, nameof(PrivateMemberStyle.None)), out PrivateMemberStyle style) ? style : PrivateMemberStyle.None;
        set => ConverterOptions.PutOption(PrivateMemberStyleKey, value.ToString());
    }

    public static string GetLocalName(string name, bool isConstant)
        => Escape(isConstant ? ToUpperSnakeCase(name) : ToSnakeCase(name));

    public static string GetFieldName(string name, bool isConstant, bool isStatic)
        => Escape(isConstant ? ToUpperSnakeCase(name) : ToSnakeCase(name));

    public static string GetMethodName(string name, bool isStatic)
        => Escape(ToSnakeCase(name));

    /// <summary>The name of an enum member in the output: UPPER_CASE under the Python conventions, else the C# name.</summary>
    public static void GetEnumMemberName(string name, out string pythonName)
        => pythonName = Escape(UsesPythonConventions ? ToUpperSnakeCase(name) : name);

    /// <summary>name without a verbatim '@', with '_' appended when it is a Python keyword.</summary>
    public static string Escape(string name)
    {
        string plain = name.TrimStart('@');
        return PythonKeywords.IsReserved(plain) ? plain + "_" : plain;
    }

    /// <summary>MyHTTPValue is my_http_value; leading underscores are kept.</summary>
    public static string ToSnakeCase(string name)
    {
        string plain = name.TrimStart('@');
        StringBuilder result = new StringBuilder(plain.Length + 4);

        for (int i = 0; i < plain.Length; i++)
        {
            char c = plain[i];

            if (char.IsUpper(c) && i > 0 && plain[i - 1] != '_')
            {
                char previous = plain[i - 1];
                bool nextIsLower = i + 1 < plain.Length && char.IsLower(plain[i + 1]);

                if (char.IsLower(previous) || char.IsDigit(previous) || (char.IsUpper(previous) && nextIsLower))
                    result.Append('_');
            }

            result.Append(char.ToLowerInvariant(c));
        }

        return result.ToString();
    }

    public static string ToUpperSnakeCase(string name) => ToSnakeCase(name).ToUpperInvariant();
}
