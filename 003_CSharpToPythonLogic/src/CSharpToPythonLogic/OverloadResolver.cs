/// <summary>Tells whether a call's arguments select a given overload of a method.</summary>
internal static class OverloadResolver
{
    /// <summary>Whether the arguments don't fit the declared method's parameters (count or types).</summary>
    public static bool ArgumentsConflict(List<string> arguments, MethodSignature signature, IReadOnlyList<Parameter> parameters)
        => ParameterCompatibility.ArgumentsMismatch(arguments, signature, parameters);

    /// <summary>Whether the arguments don't select this overload of the declared method.</summary>
    public static bool IsAmbiguous(List<string> arguments, MethodSignature signature, IReadOnlyList<Parameter> parameters)
        => ParameterCompatibility.ArgumentsMismatch(arguments, signature, parameters);

    /// <summary>
    /// Whether the arguments don't certainly select this overload of a reflected method: their count doesn't fit, or
    /// an argument stands where other overloads take other types and its type is unknown, fits another overload's
    /// type exactly, or doesn't convert to this overload's type.
    /// </summary>
    public static bool HasAmbiguousArguments(List<string> arguments, MemberSignature signature, IReadOnlyList<ParameterData> parameters)
    {
        int count = arguments.Count;
        if (count < signature.RequiredParameterCount || (!signature.HasParamsArray && count > signature.ParameterCount))
        {
            return true;
        }
        if (parameters == null)
        {
            return false;
        }
        for (int i = 0; i < count && i < parameters.Count; i++)
        {
            ParameterData parameter = parameters[i];
            if (parameter.IsParams && i == parameters.Count - 1)
            {
                break;
            }
            if (parameter.AlternativeTypeNames.Count == 0)
            {
                continue;
            }
            string argument = arguments[i].Trim();
            foreach (string modifier in new[] { "out ", "ref ", "in " })
            {
                if (argument.StartsWith(modifier, StringComparison.Ordinal))
                {
                    argument = argument.Substring(modifier.Length).Trim();
                }
            }
            if (!TypeInference.TryInferValueType(argument, out string typeName, out string typeArguments, out string arraySuffix))
            {
                return true;
            }
            string argumentType = typeName + typeArguments + arraySuffix;
            if (TypeNameParser.IsSameType(argumentType, parameter.TypeData.FullName))
            {
                continue;
            }
            foreach (string alternative in parameter.AlternativeTypeNames)
            {
                if (TypeNameParser.IsSameType(argumentType, alternative))
                {
                    return true;
                }
            }
            DataType argumentData = DataType.FromTypeName(argumentType);
            DataType parameterData = DataType.FromTypeName(parameter.TypeData.FullName);
            if (argumentData == DataType.None || parameterData == DataType.None || !TypeUtility.CanConvertImplicitly(argumentData, parameterData))
            {
                return true;
            }
        }
        return false;
    }
}
