/// <summary>Writes type names in one standard form, so that the same type written differently compares equal.</summary>
internal static class TypeHelper
{
    /// <summary>
    /// Trims the type, drops "global::" and a trailing ';', writes a C# keyword as its System name ("int" as
    /// "System.Int32") and type argument lists as "&lt;A, B&gt;" with each argument standardized.
    /// </summary>
    public static void StandardizeType(ref string typeName)
    {
        string text = typeName.Trim().TrimEnd(';').Trim();
        if (text.StartsWith("global::", StringComparison.Ordinal))
        {
            text = text.Substring("global::".Length);
        }
        TypeNameParser.SplitTypeName(text, out string name, out string typeArguments, out string suffix);
        if (name.Length == 0)
        {
            typeName = text;
            return;
        }
        name = BuiltInTypes.GetSystemName(name.Replace(" ", ""));
        if (typeArguments.Length > 0)
        {
            List<string> arguments = TypeNameParser.SplitTypeArguments(typeArguments);
            for (int i = 0; i < arguments.Count; i++)
            {
                string argument = arguments[i];
                StandardizeType(ref argument);
                arguments[i] = argument;
            }
            typeArguments = "<" + string.Join(", ", arguments) + ">";
        }
        typeName = name + typeArguments + suffix.Replace(" ", "");
    }
}
