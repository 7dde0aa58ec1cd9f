using System.Text;

/// <summary>
/// Resolves the type parameters in a member's type (T, TKey, List&lt;T&gt;...) to the type arguments of a call or
/// of the owner's type, infers a generic method's type arguments from its call's arguments, and gives the type of
/// an element reached through an index.
/// </summary>
internal static class GenericTypeResolver
{
    /// <summary>
    /// Replaces the type parameters <paramref name="genericParameters"/> in the type (name, type arguments, suffix) by
    /// the type arguments of the call (<paramref name="typeArguments"/>, or those written after <paramref name="name"/>).
    /// False when nothing was replaced; without <paramref name="allowPartial"/>, also when the counts differ.
    /// </summary>
    public static bool TryResolve(string typeArguments, IReadOnlyList<string> genericParameters, string name, ref string typeName, ref string typeArgumentsOfType, ref string typeSuffix, bool allowPartial)
    {
        if (genericParameters == null || genericParameters.Count == 0)
        {
            return false;
        }
        string callTypeArguments = typeArguments ?? "";
        // Without explicit call arguments, fall back to those written after the name itself, as in
        // Get<int>.
        if (callTypeArguments.Length == 0 && name != null && name.EndsWith('>'))
        {
            TypeNameParser.SplitGenericType(name, out _, out callTypeArguments);
        }
        List<string> arguments = TypeNameParser.SplitTypeArguments(callTypeArguments);
        // With allowPartial the counts may differ; the loop below pairs only as many as both lists
        // hold, so parameters T, U with arguments <int> map only T.
        if (arguments.Count == 0 || (!allowPartial && arguments.Count != genericParameters.Count))
        {
            return false;
        }
        var map = new Dictionary<string, string>();
        for (int i = 0; i < genericParameters.Count && i < arguments.Count; i++)
        {
            map[genericParameters[i].Trim()] = arguments[i];
        }
        // Still false when none of the mapped parameters occurs in the type.
        return TrySubstitute(map, ref typeName, ref typeArgumentsOfType, ref typeSuffix);
    }

    /// <summary>
    /// The type arguments ("&lt;int, string&gt;") of the call of a generic method found between index and endIndex,
    /// inferred from the types of the arguments passed for parameters of type-parameter types; "" when they can't all be inferred.
    /// </summary>
    public static string InferTypeArguments(string code, int index, int endIndex, IReadOnlyList<Parameter> parameters)
    {
        if (parameters == null || parameters.Count == 0 || index < 0 || index >= code.Length)
        {
            return "";
        }
        // An endIndex outside (index, code.Length] means the rest of the code.
        int limit = endIndex > index && endIndex <= code.Length ? endIndex : code.Length;
        int open = LineScanner.IndexOf(code, '(', index);
        // A parenthesis past the limit belongs to later code, not to this call.
        if (open < 0 || open >= limit)
        {
            return "";
        }
        int close = BracketMatcher.FindClose(code, open);
        if (close < 0)
        {
            return "";
        }
        // Split only at top-level commas, so f(a, b) passed as one argument stays whole.
        List<string> arguments = BracketMatcher.SplitTopLevel(code.Substring(open + 1, close - open - 1), ',');

        var order = new List<string>();
        var map = new Dictionary<string, string>();
        for (int i = 0; i < parameters.Count; i++)
        {
            string parameterType = parameters[i].TypeName + parameters[i].TypeArguments + parameters[i].ArraySuffix;
            // Collected even for parameters with no argument, so a type parameter reached only
            // through a missing argument makes the result "".
            CollectTypeParameters(parameterType, order);
            if (i >= arguments.Count)
            {
                continue;
            }
            // out/ref/in are dropped so inference sees the expression alone.
            string argument = StripModifier(arguments[i].Trim());
            if (TypeInference.TryInferValueType(argument, out string argumentName, out string argumentTypeArguments, out string argumentSuffix))
            {
                // An argument whose type can't be inferred binds nothing.
                Unify(parameterType, argumentName + argumentTypeArguments + argumentSuffix, map);
            }
        }
        if (order.Count == 0)
        {
            return "";
        }
        var result = new StringBuilder("<");
        for (int i = 0; i < order.Count; i++)
        {
            // All or nothing: one unbound parameter gives "". For (List<T> items, T item) with
            // List<int> and int, the result is "<int>".
            if (!map.TryGetValue(order[i], out string argumentType))
            {
                return "";
            }
            result.Append(i > 0 ? ", " : "").Append(argumentType);
        }
        return result.Append('>').ToString();
    }

    /// <summary>
    /// Replaces the type parameters of the type by the given type arguments ("&lt;...&gt;") where the names say which
    /// argument each one takes (one parameter and one argument; T1..Tn; TKey/TValue; TSource/TResult...).
    /// </summary>
    internal static bool TryResolveByConvention(string typeArguments, ref string typeName, ref string typeArgumentsOfType, ref string typeSuffix, bool allowPartial)
    {
        List<string> arguments = TypeNameParser.SplitTypeArguments(typeArguments ?? "");
        if (arguments.Count == 0)
        {
            return false;
        }
        var parameters = new List<string>();
        CollectTypeParameters(typeName + typeArgumentsOfType, parameters);
        if (parameters.Count == 0)
        {
            return false;
        }
        var map = new Dictionary<string, string>();
        foreach (string parameter in parameters)
        {
            // Without allowPartial every parameter needs a position.
            int position = ConventionalPosition(parameter, parameters.Count, arguments.Count);
            if (position < 0 || position >= arguments.Count)
            {
                if (!allowPartial)
                {
                    return false;
                }
                continue;
            }
            map[parameter] = arguments[position];
        }
        return TrySubstitute(map, ref typeName, ref typeArgumentsOfType, ref typeSuffix);
    }

    /// <summary>
    /// The type of an element of the type reached through an index: one array rank less, char for a string, the last
    /// type argument of a generic collection. False when the type isn't indexable that way.
    /// </summary>
    internal static bool TryGetElementType(string typeName, string typeArguments, string arraySuffix, out string elementName, out string elementTypeArguments, out string elementSuffix)
    {
        elementName = "";
        elementTypeArguments = "";
        elementSuffix = "";
        // A trailing nullable marker doesn't change indexing: int[]? indexes like int[].
        string suffix = (arraySuffix ?? "").TrimEnd('?');
        int open = suffix.IndexOf('[');
        if (open > -1)
        {
            int close = suffix.IndexOf(']', open);
            if (close < 0)
            {
                return false;
            }
            elementName = typeName;
            elementTypeArguments = typeArguments;
            // Only the first rank goes: suffix [][,] leaves [,].
            elementSuffix = suffix.Remove(open, close - open + 1);
            return true;
        }
        if (DataType.FromTypeName(typeName) == DataType.String)
        {
            elementName = "char";
            return true;
        }
        // Dictionary<string, int> gives int, List<int> gives int.
        string last = TypeArgumentHelper.GetLast(typeArguments);
        if (last.Length == 0)
        {
            return false;
        }
        TypeNameParser.SplitTypeName(last, out elementName, out elementTypeArguments, out elementSuffix);
        return elementName.Length > 0;
    }

    /// <summary>Whether a name in a type stands for a type parameter rather than a type.</summary>
    internal static bool IsTypeParameterName(string name)
    {
        // A dotted name is qualified, never a type parameter.
        if (string.IsNullOrEmpty(name) || name.IndexOf('.') > -1)
        {
            return false;
        }
        // Type parameters known to the current context win before the naming rule.
        if (TypeContext.Instance.IsTypeParameter(name))
        {
            return true;
        }
        if (name[0] != 'T' || DataType.FromTypeName(name) != DataType.None || TypeInfo.FindDeclaredType(name) != null)
        {
            return false;
        }
        // T, T1 and TKey qualify; Type and Task don't, as their second letter is lowercase.
        return name.Length == 1 || char.IsUpper(name[1]) || char.IsDigit(name[1]);
    }

    /// <summary>Replaces the mapped names in the type; true when the type changed.</summary>
    private static bool TrySubstitute(Dictionary<string, string> map, ref string typeName, ref string typeArguments, ref string typeSuffix)
    {
        if (map.Count == 0)
        {
            return false;
        }
        string original = typeName + typeArguments;
        string substituted = Substitute(original, map);
        if (substituted == original)
        {
            return false;
        }
        // Re-split with the suffix, since a replacement can carry its own: T mapped to int[] moves
        // [] into the suffix.
        TypeNameParser.SplitTypeName(substituted + typeSuffix, out string name, out string arguments, out string suffix);
        typeName = name;
        typeArguments = arguments;
        typeSuffix = suffix;
        return true;
    }

    /// <summary>Replaces each unqualified identifier of the type text that the map holds.</summary>
    internal static string Substitute(string typeText, IReadOnlyDictionary<string, string> map)
    {
        var result = new StringBuilder(typeText.Length);
        int i = 0;
        while (i < typeText.Length)
        {
            char c = typeText[i];
            if (char.IsLetter(c) || c == '_')
            {
                int start = i;
                while (i < typeText.Length && (char.IsLetterOrDigit(typeText[i]) || typeText[i] == '_'))
                {
                    i++;
                }
                string identifier = typeText.Substring(start, i - start);
                // A name after a dot is a member, so the T in Outer.T is kept.
                bool qualified = start > 0 && typeText[start - 1] == '.';
                result.Append(!qualified && map.TryGetValue(identifier, out string replacement) ? replacement : identifier);
                continue;
            }
            result.Append(c);
            i++;
        }
        return result.ToString();
    }

    /// <summary>Adds the type parameters that the type text uses, in order of appearance, to the list.</summary>
    private static void CollectTypeParameters(string typeText, List<string> parameters)
    {
        int i = 0;
        while (i < typeText.Length)
        {
            char c = typeText[i];
            if (char.IsLetter(c) || c == '_')
            {
                int start = i;
                while (i < typeText.Length && (char.IsLetterOrDigit(typeText[i]) || typeText[i] == '_'))
                {
                    i++;
                }
                string identifier = typeText.Substring(start, i - start);
                bool qualified = start > 0 && typeText[start - 1] == '.';
                // A name before a dot is a namespace or outer type, so T in T.Inner isn't
                // collected.
                bool followedByDot = i < typeText.Length && typeText[i] == '.';
                if (!qualified && !followedByDot && IsTypeParameterName(identifier) && !parameters.Contains(identifier))
                {
                    parameters.Add(identifier);
                }
                continue;
            }
            i++;
        }
    }

    /// <summary>Matches a parameter type against an argument type, recording what each type parameter stands for.</summary>
    private static void Unify(string parameterType, string argumentType, Dictionary<string, string> map)
    {
        TypeNameParser.SplitTypeName(parameterType, out string parameterName, out string parameterArguments, out string parameterSuffix);
        TypeNameParser.SplitTypeName(argumentType, out string argumentName, out string argumentArguments, out string argumentSuffix);
        // Nullable markers are ignored, so T? against int binds T to int.
        parameterSuffix = parameterSuffix.TrimEnd('?');
        argumentSuffix = argumentSuffix.TrimEnd('?');
        if (parameterArguments.Length == 0 && IsTypeParameterName(parameterName))
        {
            // Array ranks match from the right: T[] against int[][] binds T to int[]; int against
            // T[] binds nothing.
            if (!argumentSuffix.EndsWith(parameterSuffix, StringComparison.Ordinal))
            {
                return;
            }
            string bound = argumentName + argumentArguments + argumentSuffix.Substring(0, argumentSuffix.Length - parameterSuffix.Length);
            // The first binding wins; later arguments can't change it.
            map.TryAdd(parameterName, bound);
            return;
        }
        // Different generic types or suffixes bind nothing.
        if (parameterSuffix != argumentSuffix || !TypeNameParser.IsSameType(parameterName, argumentName))
        {
            return;
        }
        List<string> parameterList = TypeNameParser.SplitTypeArguments(parameterArguments);
        List<string> argumentList = TypeNameParser.SplitTypeArguments(argumentArguments);
        // Only the type arguments both sides have are matched.
        for (int i = 0; i < parameterList.Count && i < argumentList.Count; i++)
        {
            Unify(parameterList[i], argumentList[i], map);
        }
    }

    /// <summary>The position among the type arguments that a type parameter takes by its name; -1 when the name doesn't tell.</summary>
    private static int ConventionalPosition(string parameter, int parameterCount, int argumentCount)
    {
        // One parameter and one argument pair up whatever the name.
        if (parameterCount == 1 && argumentCount == 1)
        {
            return 0;
        }
        // T2 takes position 1; T0 is rejected, and a number past the arguments fails at the
        // caller.
        if (parameter.Length > 1 && parameter[0] == 'T' && int.TryParse(parameter.Substring(1), out int number) && number > 0)
        {
            return number - 1;
        }
        switch (parameter)
        {
            case "TKey":
            case "TSource":
            case "TInput":
            case "TFirst":
                return 0;
            case "TValue":
            case "TElement":
            case "TOutput":
            case "TSecond":
                // With a single argument, TValue takes it.
                return argumentCount > 1 ? 1 : 0;
            case "TResult":
                // Func<int, string, bool> gives TResult bool.
                return argumentCount - 1;
            case "T":
                // A plain T among several arguments is ambiguous.
                return argumentCount == 1 ? 0 : -1;
            default:
                return -1;
        }
    }

    private static string StripModifier(string argument)
    {
        // Each modifier ends in a space, so an argument such as input stays as it is.
        foreach (string modifier in new[] { "out ", "ref ", "in " })
        {
            if (argument.StartsWith(modifier, StringComparison.Ordinal))
            {
                return argument.Substring(modifier.Length).Trim();
            }
        }
        return argument;
    }
}
