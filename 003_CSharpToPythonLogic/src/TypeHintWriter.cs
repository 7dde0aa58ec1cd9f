/// <summary>Python type hints of member headers (return types and parameters).</summary>
internal static class TypeHintWriter
{
    /// <summary>
    /// The type hint of a type given by its name and, in either order, its type argument list ("&lt;int&gt;"), its array or
    /// nullable suffix ("[]", "?") or its whole type ("List&lt;int&gt;[]"); the parts not known are "". A using alias of the
    /// file (<paramref name="context"/>) stands for its target. The typing imports the hint needs are recorded.
    /// </summary>
    public static string Write(string typeName, string typePart, string otherTypePart, ConversionContext context, bool isGenericArgument)
    {
        string name = (typeName ?? "").Trim();
        string typeArguments = "";
        string suffix = "";

        foreach (string part in new[] { typePart, otherTypePart })
        {
            string text = (part ?? "").Trim();
            if (text.Length == 0)
                continue;

            if (text[0] == '<')
                typeArguments = text;
            else if (text[0] == '[' || text[0] == '?' || text[0] == '*')
                suffix = text;
            else
            {
                Extract.SplitType(text, out string wholeName, out typeArguments, out suffix);
                if (wholeName.Length > 0)
                    name = wholeName;
            }
        }

        if (context != null)
        {
            string target = context.GetAliasTarget(name);
            if (target.Length > 0)
            {
                Extract.SplitType(target, out name, out string targetArguments, out string targetSuffix);
                if (typeArguments.Length == 0)
                    typeArguments = targetArguments;
                suffix = targetSuffix + suffix;
            }
        }

        return PythonTypeLookup.ConvertToTypeHint(name, typeArguments, suffix, ConversionState.Instance, isGenericArgument);
    }
}
