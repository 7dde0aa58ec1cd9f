using System.Text;

namespace CSharpToPythonLogic;

/// <summary>The arguments of a call that a processed-cache handler converts ("Convert.ToInt32(value)").</summary>
internal static class ArgumentConverter
{
    /// <summary>
    /// Converts the argument list <paramref name="argumentText"/> of the call of <paramref name="calledName"/> in
    /// <paramref name="statement"/> (<paramref name="memberName"/> is the member of the key that is called, "" for a call
    /// of the key itself) and returns it converted; "" when there is nothing to convert, when <paramref name="text"/> (the
    /// region the handler may change) does not take in the arguments, or when the call was converted at this place
    /// before, as <paramref name="processedState"/> records. Each argument is made a value of the parameter that the
    /// cache at its position describes (the cache of its name for a named argument, which becomes the Python keyword
    /// argument "name=value"). An out argument that declares its variable ("out var n") passes the variable, and the
    /// variable's type is added to <paramref name="variableTypes"/>.
    /// <paramref name="declaredVariables"/> tells that an argument declared a variable; <paramref name="continuesWithMember"/>
    /// that the call is followed by a member access, so the statement's indexes after it must be found again;
    /// <paramref name="typeNameArgument"/> that an argument is a string naming the type of a parameter ("\"List\""),
    /// which the caller must not convert as a value. <paramref name="index"/> moves with the text after the arguments.
    /// </summary>
    public static string ConvertArguments(ref string statement, TextBlock text, IReadOnlyList<ProcessedCache> caches, string argumentText, StringBuilder currentConversion, List<string> variableTypes, ref int index, string calledName, string memberName, out bool declaredVariables, out bool continuesWithMember, out bool typeNameArgument, ProcessedState processedState)
    {
        declaredVariables = false;
        continuesWithMember = false;
        typeNameArgument = false;

        if (string.IsNullOrWhiteSpace(argumentText))
            return "";

        // Finds the first copy of the argument text that sits directly between '(' and ')'. At -1
        // the region check below is skipped.
        int argumentsStart = FindArguments(statement, argumentText);
        if (text != null && argumentsStart > -1 && !text.Allows(statement, argumentsStart, argumentsStart + argumentText.Length))
            return "";
        // The key joins the called name, the arguments and their position. A later pass over the
        // same call returns "" instead of converting twice.
        if (processedState != null && !processedState.MarkProcessed(calledName + "(" + argumentText + ")", argumentsStart))
            return "";

        List<string> arguments = LineScanner.SplitOutsideLiterals(argumentText, ',', true);
        for (int i = 0; i < arguments.Count; i++)
        {
            string argument = arguments[i];
            string keyword = "";
            // Positional arguments take the cache at their index. Arguments past the last cache
            // get none, and unless they are out arguments they stay as written.
            ProcessedCache cache = caches != null && i < caches.Count ? caches[i] : null;

            // A named argument takes the cache of its name, because its position need not match
            // the parameter's. "count: 3" becomes "count=3".
            if (TrySplitNamedArgument(argument, out string name, out string value))
            {
                keyword = name + "=";
                argument = value;
                cache = FindCache(caches, name);
            }

            if (StringExtensions.StartsWithOrdinal(argument, "out "))
            {
                string declaration = argument.Substring("out ".Length).Trim();
                List<string> parts = LineScanner.SplitOutsideLiterals(declaration, ' ', true);
                // Only "out Type name" is a declaration. "out n" for an existing variable has one
                // part and is kept as is.
                if (parts.Count == 2 && IdentifierScanning.IsIdentifierOrDottedName(parts[1]))
                {
                    // For "var" the type comes from the parameter's cache; without a cache "var"
                    // itself is recorded.
                    variableTypes?.Add(parts[0] == "var" && cache != null ? cache._typeName + cache._genericName + cache._arrayLevels : parts[0]);
                    declaredVariables = true;
                    argument = "out " + parts[1];
                }
            }
            else if (cache != null && cache._statement != null && !cache._isCatchParameter)
            {
                if (IsTypeNameString(argument, cache))
                    typeNameArgument = true;
                else
                    cache._statement.ProcessGeneralStatement(ref argument, "", argument.IndexOf('(') > -1, i > 0);
            }

            arguments[i] = keyword + argument;
        }

        // Parts are rejoined with ", ", so the result can differ in length from the input even
        // when no argument changed.
        string converted = string.Join(", ", arguments);

        if (argumentsStart > -1)
        {
            int closeParen = argumentsStart + argumentText.Length;
            continuesWithMember = closeParen < statement.Length && LineScanner.NextNonSpaceChar(statement, closeParen + 1) == '.';
            // Only positions after the argument start shift. "a,b" rejoined as "a, b" moves such
            // an index by 1.
            if (index > argumentsStart)
                index += converted.Length - argumentText.Length;
        }

        return converted;
    }

    /// <summary>The index of the argument text where it stands between the parentheses of a call; -1 if it is not found.</summary>
    private static int FindArguments(string statement, string argumentText)
    {
        int found = -1;
        // Example: in "x + f(x)" with "x", the x at 0 is skipped and 6 is returned.
        while ((found = statement.IndexOf(argumentText, found + 1, StringComparison.Ordinal)) > -1)
        {
            int closeIndex = found + argumentText.Length;
            if (found > 0 && statement[found - 1] == '(' && closeIndex < statement.Length && statement[closeIndex] == ')')
                return found;
        }
        return -1;
    }

    private static ProcessedCache FindCache(IReadOnlyList<ProcessedCache> caches, string name)
    {
        if (caches == null)
            return null;
        foreach (ProcessedCache cache in caches)
        {
            if (cache._name == name)
                return cache;
        }
        return null;
    }

    /// <summary>Splits a named argument ("name: value") into its name and value; false for any other argument.</summary>
    internal static bool TrySplitNamedArgument(string argument, out string name, out string value)
    {
        name = IdentifierScanning.IdentifierAt(argument, 0);
        value = "";
        if (name.Length == 0 || !argument.StartsWith(name, StringComparison.Ordinal))
            return false;
        int colonIndex = name.Length;
        while (colonIndex < argument.Length && char.IsWhiteSpace(argument[colonIndex]))
            colonIndex++;
        // Rejects "::", so "global::T" is not read as a named argument. "c ? a : b" fails because
        // '?' follows the name.
        if (colonIndex >= argument.Length || argument[colonIndex] != ':' || (colonIndex + 1 < argument.Length && argument[colonIndex + 1] == ':'))
            return false;
        value = argument.Substring(colonIndex + 1).Trim();
        return true;
    }

    /// <summary>True for a string literal that holds the name of the parameter's type ("\"List\"" for a List parameter).</summary>
    private static bool IsTypeNameString(string argument, ProcessedCache cache)
    {
        if (argument.Length < 2 || argument[0] != '"' || argument[argument.Length - 1] != '"')
            return false;
        string content = argument.Substring(1, argument.Length - 2);
        // An empty literal never matches; both the full and the unqualified type name are
        // accepted.
        return content.Length > 0 && (content == cache._typeName || content == TypeNameParser.GetUnqualifiedName(cache._typeName));
    }
}
