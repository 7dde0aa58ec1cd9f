/// <summary>Arguments and comments of the statements being converted.</summary>
internal static class ParsingHelper
{
    /// <summary>
    /// Puts named arguments (<c>name: value</c>) into the order of the parameters, filling skipped optional parameters with their
    /// default values. <paramref name="argumentPositions"/> holds the parameter index of each argument as written.
    /// <paramref name="conversionFailed"/> is true when a name matches no parameter (or two arguments), or a skipped parameter
    /// has no default value, or fewer than <paramref name="minimumArguments"/> arguments result.
    /// </summary>
    public static void ReorderNamedArguments(ref string arguments, int minimumArguments, IReadOnlyList<Parameter> parameters, out List<int> argumentPositions, out bool conversionFailed)
    {
        argumentPositions = new List<int>();
        conversionFailed = false;
        // Blank arguments give no positions and no failure.
        if (arguments.Trim().Length == 0)
            return;
        List<string> parts = LineScanner.SplitOutsideLiterals(arguments, ',', true);
        bool hasNamedArgument = false;
        foreach (string part in parts)
            hasNamedArgument |= ArgumentConverter.TrySplitNamedArgument(part, out _, out _);
        // When all arguments are positional, their positions are 0..n-1 and the text stays as
        // written.
        if (!hasNamedArgument)
        {
            for (int i = 0; i < parts.Count; i++)
                argumentPositions.Add(i);
            return;
        }
        // Named arguments cannot be placed without the parameter list.
        if (parameters == null)
        {
            conversionFailed = true;
            return;
        }

        // The array is sized to fit more arguments than parameters, as for a params array.
        string[] values = new string[Math.Max(parameters.Count, parts.Count)];
        int position = 0;
        foreach (string part in parts)
        {
            int index;
            string value;
            if (ArgumentConverter.TrySplitNamedArgument(part, out string name, out value))
            {
                index = -1;
                for (int i = 0; i < parameters.Count && index == -1; i++)
                {
                    if (parameters[i].Name == name)
                        index = i;
                }
            }
            else
            {
                // A positional argument takes the slot after the previous argument. With
                // parameters a, b, c, "b: 2, 3" places 3 at c.
                index = position;
                value = part;
            }
            // This fails on an unknown name or a slot that is already filled.
            if (index == -1 || values[index] != null)
            {
                conversionFailed = true;
                return;
            }
            values[index] = value;
            argumentPositions.Add(index);
            position = index + 1;
        }

        int last = values.Length - 1;
        // Trailing gaps are dropped, so optional parameters after the last argument stay
        // unwritten.
        while (last >= 0 && values[last] == null)
            last--;
        List<string> ordered = new List<string>();
        for (int i = 0; i <= last; i++)
        {
            if (values[i] == null)
            {
                // A gap before the last argument needs a default. With parameters a, b = 5, c, "c:
                // 1, a: 0" becomes "0, 5, 1".
                if (i >= parameters.Count || parameters[i].DefaultValue.Length == 0)
                {
                    conversionFailed = true;
                    return;
                }
                values[i] = parameters[i].DefaultValue;
            }
            ordered.Add(values[i]);
        }
        if (ordered.Count < minimumArguments)
        {
            conversionFailed = true;
            return;
        }
        arguments = string.Join(", ", ordered);
    }

    /// <summary>Removes the comments from the line and returns their texts.</summary>
    public static void ExtractComments(ref string line, out List<string> comments)
    {
        line = CommentParsing.SplitComments(line, out comments);
    }
}
