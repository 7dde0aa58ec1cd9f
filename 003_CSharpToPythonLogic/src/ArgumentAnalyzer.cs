/// <summary>Tells how a call's arguments map to the parameters of a reflected method.</summary>
internal static class ArgumentAnalyzer
{
    /// <summary>
    /// Gives the parameter index of each argument of the list; isExpandedParams tells a call that passes the elements
    /// of a params array one by one (more arguments than parameters, or none for the params parameter), which maps to
    /// no single parameter. The argument list is trimmed.
    /// </summary>
    public static void AnalyzeArguments(ref string arguments, int parameterCount, IReadOnlyList<ParameterData> parameters, out List<int> positions, out bool isExpandedParams)
    {
        arguments = arguments.Trim();
        positions = new List<int>();
        isExpandedParams = false;
        List<string> items = arguments.Length == 0 ? new List<string>() : BracketMatcher.SplitTopLevel(arguments, ',');
        int paramsIndex = parameters != null && parameters.Count > 0 && parameters[parameters.Count - 1].IsParams ? parameters.Count - 1 : -1;
        for (int i = 0; i < items.Count; i++)
        {
            positions.Add(paramsIndex > -1 && i > paramsIndex ? paramsIndex : (i < parameterCount ? i : -1));
        }
        if (paramsIndex > -1)
        {
            isExpandedParams = items.Count != parameterCount || !PassesArray(items[paramsIndex].Trim());
        }
    }

    /// <summary>Whether the argument is (by its text) an array: an array creation, a collection expression, or a name of an array type.</summary>
    private static bool PassesArray(string argument)
    {
        if (argument.StartsWith('[') || argument == "null")
        {
            return true;
        }
        return TypeInference.TryInferValueType(argument, out _, out _, out string arraySuffix) && arraySuffix.StartsWith('[');
    }
}
