/*
 * Text helpers for generic type arguments and type parameters during C# to Python conversion.
 * Argument lists are handled as strings such as '<A, B>': BracketMatching extracts the bracket
 * content and StringHelper.GetTokens splits it on commas. GetGenericParameterBounds builds a
 * '<...>' bound list from per-argument bound infos. TryResolveTypeArgument replaces a type's
 * arguments with ones taken from a method call or from member data in the current
 * ConversionSession. The smaller helpers count, index, split, strip or extract single arguments,
 * and several of them return an empty string, zero or null instead of throwing when the input has
 * no angle brackets.
 */
using System;
using System.Collections.Generic;

namespace CSharpToPythonLogic;

internal static class CSharpToPythonUtilities
{
    /// <summary>
    /// Joins the arguments into '&lt;A, B&gt;'; a null or empty list gives an empty string rather
    /// than '&lt;&gt;'.
    /// </summary>
    public static string FormatTypeArguments(
                        List<string> typeArguments)
    {
        if (typeArguments == null || typeArguments.Count == 0)
        {
            return "";
        }
        string result = "<";
        for (int i = 0; i < typeArguments.Count; i++)
        {
            if (i > 0)
            {
                result += ", ";
            }
            result += typeArguments[i];
        }
        result += ">";
        return result;
    }

    /// <summary>
    /// Applies when the text ending just before endIndex closes with ')': the content of the first
    /// '(' at or after startIndex is taken as the argument list and passed to the overload below.
    /// An empty or missing list gives an empty string.
    /// </summary>
    public static string GetGenericParameterBounds(string text, int startIndex, int endIndex, IReadOnlyList<GenericParameterBoundInfo> boundInfos)
    {
        if (text[endIndex - 1] == ')')
        {
            int position = text.IndexOf('(', startIndex);
            if (position > - 1)
            {
                string content = BracketMatching.GetContent(text, position, endIndex - 1);
                if (content.Length > 0)
                {
                    return GetGenericParameterBounds(content, boundInfos);
                }
            }
        }
        return "";
    }

    /// <summary>
    /// Builds '&lt;...&gt;' from the arguments in typeArguments, matched by position against
    /// boundInfos; nothing is produced unless at least one bound info refers to a method type
    /// parameter.
    /// </summary>
    public static string GetGenericParameterBounds(string typeArguments, IReadOnlyList<GenericParameterBoundInfo> boundInfos)
    {
        bool genericTypeParameterBoundsExist = false;
        foreach (GenericParameterBoundInfo info in boundInfos)
        {
            if (info.TypeArgInfo.IsMethod)
            {
                genericTypeParameterBoundsExist = true;
                break;
            }
        }
        if (!genericTypeParameterBoundsExist)
        {
            return "";
        }
        Dictionary<int, string> genericParametersInfo = new Dictionary<int, string>();

        List<string> typeArgRange;
        // A single argument needs no tokenizing.
        if (typeArguments.IndexOf(',') == -1)
        {
            typeArgRange = [typeArguments];
        }
        else
        {
            typeArgRange = StringHelper.GetTokens(typeArguments, ',', false);
        }
        
        int largestTypeArgIndex = -1;

        // find all the generic parameter bounds
        for (int i = 0; i < boundInfos.Count; i++)
        {
            // Bound info i is paired with argument i; infos with neither an Index nor a
            // TypeArgumentNumber, or past the argument count, are skipped.
            if (boundInfos[i].TypeArgInfo.Index > -1 || boundInfos[i].TypeArgInfo.TypeArgumentNumber > -1)
            {
                string name, type, value;
                if (i < typeArgRange.Count &&
                    CSharpDeclarationAnalysis.SplitTypeArgumentIntoNameTypeAndValue(typeArgRange[i].Trim(), out name, out type, out value, false, false))
                {
                    string bounds;
                    if (type.Length > 0)
                    {
                        // bounds is the element type argument of the argument's type, for example
                        // 'U' for '<U>' or 'V' for '<K, V>'; any other shape gives an empty
                        // string.
                        bounds = GetElementTypeArgument(type);
                    }
                    else
                    {
                        bounds = "";
                    }

                    if (boundInfos[i].TypeArgInfo.Index > - 1)
                    {
                        if (boundInfos[i].TypeArgInfo.Index > largestTypeArgIndex)
                        {
                            largestTypeArgIndex = boundInfos[i].TypeArgInfo.Index;
                        }
                        if (!genericParametersInfo.ContainsKey(boundInfos[i].TypeArgInfo.Index))
                        {
                            // the order of bounds must be preserved, so only add them if they don't exist in the Dictionary yet for an index
                            string newEntryValue = "";
                            // An Index entry is the argument name, written as name<bounds> when
                            // bounds exist, with the value part appended only when the info has no
                            // Qualifier.
                            if (bounds.Length > 0)
                            {
                                newEntryValue = name + "<" + bounds + ">";
                            }
                            else
                            {
                                newEntryValue = name;
                            }
                            if (boundInfos[i].Qualifier.Length == 0)
                            {
                                newEntryValue = newEntryValue + value;
                            }
                            genericParametersInfo.Add(boundInfos[i].TypeArgInfo.Index, newEntryValue);
                        }
                    }
                    else if (boundInfos[i].TypeArgInfo.TypeArgumentNumber > -1)
                    {
                        if (boundInfos[i].TypeArgInfo.TypeArgumentNumber > largestTypeArgIndex)
                        {
                            largestTypeArgIndex = boundInfos[i].TypeArgInfo.TypeArgumentNumber;
                        }
                        // A TypeArgumentNumber entry holds only the bounds, and TryAdd keeps the
                        // first entry for each number, as for indexes.
                        genericParametersInfo.TryAdd(boundInfos[i].TypeArgInfo.TypeArgumentNumber, bounds);
                    }
                }
            }
        }

        // Every slot from 0 through the largest index seen must hold a non-blank entry; a gap or a
        // blank makes the result empty. Example: {0: 'A', 1: 'B<C>'} gives '<A, B<C>>', while {0:
        // 'A', 2: 'C'} gives ''.
        if (largestTypeArgIndex > -1)
        {
            bool proceed = true;
            string genericArgs = "<";
            for (int i = 0; i <= largestTypeArgIndex; i++)
            {
                if (!genericParametersInfo.ContainsKey(i) || string.IsNullOrWhiteSpace(genericParametersInfo[i]))
                {
                    proceed = false;
                    break;
                }
                if (i > 0)
                {
                    genericArgs += ", ";
                }
                genericArgs += genericParametersInfo[i];
            }
            if (proceed) // if there are no empty elements (empty because of gaps in type arg indexes)
            {
                genericArgs += ">";
                return genericArgs;
            }
        }

        return "";
    }

    /// <summary>
    /// Tries to replace typeName, typeArguments and suffix with a resolved type. For a method type
    /// parameter, the argument comes from methodTypeArguments: taken whole by Index, or wrapped as
    /// typeName&lt;arg&gt; by TypeArgumentNumber. For a member, it comes from the session's member
    /// data, and the inherited lookup is used only when both AppCore.ResolveInheritedMembers and
    /// inherited are true. On success, result plus suffix is split back into the three ref values;
    /// otherwise they keep their values and false is returned.
    /// </summary>
    public static bool TryResolveTypeArgument(string methodTypeArguments, TypeArgResult typeArgResult, string memberName, ref string typeName, ref string typeArguments, ref string suffix, bool inherited = false)
    {
        if (typeArgResult == null)
        {
            return false;
        }
        string result = "";

        if (typeArgResult.IsMethod)
        {
            if (methodTypeArguments.Length > 0)
            {
                if (typeArgResult.Index > - 1)
                {
                                result = GetTypeArgumentAt(methodTypeArguments, typeArgResult.Index);
                }
                else if (typeArgResult.TypeArgumentNumber > - 1)
                {
                    string methodTypeArg = GetTypeArgumentAt(methodTypeArguments, typeArgResult.TypeArgumentNumber);
                    if (methodTypeArg.Length > 0)
                    {
                        string targetArgDetails = GetElementTypeArgument(typeArguments);
                        // An array rank on the current element argument is kept: typeName List,
                        // argument int and typeArguments '<T[]>' give 'List<int[]>'.
                        if (typeArguments.Length > 0 && targetArgDetails.EndsWith(']'))
                        {
                            int openArrayBracket = BracketMatching.FindOpeningBracket(targetArgDetails, targetArgDetails.Length - 1);
                            string typeRank = targetArgDetails.Substring(openArrayBracket);
                            result = typeName + "<" + methodTypeArg + typeRank + ">";
                        }
                        else
                        {
                            result = typeName + "<" + methodTypeArg + ">";
                        }
                    }
                }
                if (result.Length > 0)
                {
                    result = result + suffix;
                }
            }
            else
            {
                return false;
            }
        }
        else if (memberName.Length > 0 && typeArgResult.IsMember)
        {
            // A MemberTypeArgumentIndex yields the argument itself as the type, while a
            // PropertyTypeArgumentIndex wraps it in typeName and keeps any array rank, as above.
            if (typeArgResult.MemberTypeArgumentIndex > - 1)
            {
                if (AppCore.ResolveInheritedMembers & inherited)
                {
                    result = ConversionSession.Current.GetInheritedMemberTypeArgument(memberName, typeArgResult.MemberTypeArgumentIndex);
                }
                else
                {
                    result = ConversionSession.Current.GetMemberTypeArgument(memberName, typeArgResult.MemberTypeArgumentIndex);
                }
                if (result.Length > 0)
                {
                    result = result + suffix;
                }
            }
            else if (typeArgResult.PropertyTypeArgumentIndex > - 1)
            {
                string propertyTypeArg;
                if (AppCore.ResolveInheritedMembers & inherited)
                {
                    propertyTypeArg = ConversionSession.Current.GetInheritedMemberTypeArgument(memberName, typeArgResult.PropertyTypeArgumentIndex);
                }
                else
                {
                    propertyTypeArg = ConversionSession.Current.GetMemberTypeArgument(memberName, typeArgResult.PropertyTypeArgumentIndex);
                }
                if (propertyTypeArg.Length > 0)
                {
                    if (typeArguments.Length > 0)
                    {
                        string targetArgDetails = GetElementTypeArgument(typeArguments);
                        if (targetArgDetails.EndsWith(']'))
                        {
                            int openArrayBracket = BracketMatching.FindOpeningBracket(targetArgDetails, targetArgDetails.Length - 1);

                            string typeRank = targetArgDetails.Substring(openArrayBracket);

                            result = typeName + "<" + propertyTypeArg + typeRank + ">";
                        }
                        else
                        {
                            result = typeName + "<" + propertyTypeArg + ">";
                        }
                    }
                    else
                    {
                        result = typeName + "<" + propertyTypeArg + ">";
                    }
                    if (result.Length > 0)
                    {
                        result = result + suffix;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        if (result.Length > 0)
        {
            ExpressionInfo.SplitTypeName(result, out typeName, out typeArguments, out suffix);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the explicit type argument list of a call expression that ends in ')', for example
    /// '&lt;int&gt;' from 'Foo&lt;int&gt;(x)'. closeParenthIndex holds the matching '(' found from
    /// the final ')', and the last non-space character before it must be '&gt;'; otherwise the
    /// result is an empty string.
    /// </summary>
    public static string GetMethodCallTypeArguments(string expression)
    {
        string result = "";
        if (expression.EndsWith(')'))
        {
            int closeParenthIndex = BracketMatching.FindOpeningParenthesis(expression, expression.Length - 1);
            if (closeParenthIndex > 0 && StringHelper.NonSpaceCharAtOrBefore(expression, closeParenthIndex - 1) == '>')
            {
                int openTypeArgIndex = expression.LastIndexOf('>', closeParenthIndex - 1);
                int openTypeArgParenthIndex = BracketMatching.FindOpeningAngleBracket(expression, openTypeArgIndex);
                if (openTypeArgParenthIndex > -1)
                {
                    result = expression.Substring(openTypeArgParenthIndex, 1 + openTypeArgIndex - openTypeArgParenthIndex);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the trimmed argument at index from a '&lt;...&gt;' list. An empty list, a negative
    /// index, missing brackets or an index past the end gives an empty string. Example: '&lt;K,
    /// V&gt;' with index 1 gives 'V'.
    /// </summary>
    public static string GetTypeArgumentAt(string typeArguments, 
                        int index)
    {
        if (typeArguments.Length == 0)
        {
            return "";
        }

        if (index < 0)
        {
            return "";
        }
        string content = GetTypeArgumentContent(typeArguments);
        if (content.Length == 0)
        {
            return "";
        }

        List<string> args;
        if (content.IndexOf(',') == -1)
        {
            args = [content];
        }
        else
        {
            args = StringHelper.GetTokens(content, ',', false);
        }

        if (index < args.Count)
        {
            return args[index].Trim();
        }
        return "";
    }

    /// <summary>
    /// Without typeArguments, finds name among the parameters and sets index. With typeArguments,
    /// sets typeArgIndex to the first parameter, in parameter order, that equals any listed
    /// argument. The other out value stays -1, and false means no match or null typeParameters.
    /// </summary>
    public static bool FindTypeParameter(IReadOnlyList<string> typeParameters, 
                        string name, 
                        string typeArguments, 
                        out int index, 
                        out int typeArgIndex)
    {
        index = -1;
        typeArgIndex = -1;
        if (typeParameters != null)
        {
            for (int i = 0; i < typeParameters.Count; i++)
            {
                if (typeArguments.Length == 0 && name == typeParameters[i])
                {
                    index = i;
                    return true;
                }
                if (typeArguments.Length > 0)
                {
                    foreach (string s in SplitTypeArguments(typeArguments))
                    {
                        if (s == typeParameters[i])
                        {
                            typeArgIndex = i;
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Splits '&lt;A, B&gt;' into the trimmed entries 'A' and 'B'. Text not wrapped in '&lt;' and
    /// '&gt;' yields a list holding one empty string, not an empty list.
    /// </summary>
    public static IReadOnlyList<string> SplitTypeArguments(string typeArguments)
    {
        List<string> result = [];
        string typeArgs = GetTypeArgumentContent(typeArguments);
        List<string> typeArgArray;
        if (typeArgs.IndexOf(',') == -1)
        {
            typeArgArray = [typeArgs];
        }
        else
        {
            typeArgArray = StringHelper.GetTokens(typeArgs, ',', false);
        }

        foreach (string typeArg in typeArgArray)
        {
            string eachTypeArg = typeArg.Trim();
            result.Add(eachTypeArg);
        }
        return result;
    }

    /// <summary>
    /// Counts the arguments in text that starts with '&lt;', dropping the first character and the
    /// last character of the trimmed text: '&lt;A, B&gt;' gives 2, '&lt;A&gt;' gives 1, and null,
    /// empty or text without a leading '&lt;' gives 0.
    /// </summary>
    public static int CountTypeArguments(string typeArguments)
    {
        if (typeArguments != null && typeArguments.Length > 0 && typeArguments.StartsWith('<'))
        {
            string typeArgs = typeArguments.Substring(1, typeArguments.AsSpan().Trim().Length - 2).Trim();
            if (typeArgs.IndexOf(',') == -1)
            {
                return 1;
            }
            return StringHelper.GetTokens(typeArgs, ',', false).Count;
        }
        return 0;
    }

    /// <summary>
    /// Cuts typeName at its first '&lt;', so 'List&lt;int&gt;' becomes 'List'.
    /// </summary>
    public static void RemoveTypeArguments(ref string typeName)
    {
        int openTypeArg = typeName.IndexOf('<');
        if (openTypeArg > -1)
        {
            typeName = typeName.Substring(0, openTypeArg).TrimEnd();
        }
    }

    /// <summary>
    /// Each matched '&lt;...&gt;' segment is removed and spaces are then normalised. A space is
    /// inserted after the segment unless a space or '.' already follows, so 'List&lt;int&gt;x'
    /// becomes 'List x' and 'A&lt;T&gt;.B' becomes 'A.B'. An unmatched '&lt;' stays in place, and
    /// the loop stops early when cancellation is requested.
    /// </summary>
    public static void RemoveAngleBracketedSegments(ref string text)
    {
        // remove every '<...>' segment

        int open = -1;
        while (open < text.Length - 1 && (open = StringHelper.CharPosition(text, '<', open + 1)) > -1)
        {
            if (AppCore.CancellationRequested)
            {
                return;
            }

            int singleQuoteEnd = BracketMatching.FindClosingAngleBracket(text, open);
            if (singleQuoteEnd > -1)
            {
                bool handlePeriod = false;
                if (singleQuoteEnd + 1 < text.Length)
                {
                    handlePeriod = text[singleQuoteEnd + 1] == '.';
                    if (text[singleQuoteEnd + 1] != ' ' && !handlePeriod)
                    {
                        text = text.Insert(singleQuoteEnd + 1, " ");
                    }
                }

                text = text.Remove(open, 1 + singleQuoteEnd - open);
                
                StringHelper.NormalizeSpaces(ref text);
            }
        }
    }

    /// <summary>
    /// Returns the only argument of '&lt;T&gt;', or the second argument of a two-argument list such
    /// as '&lt;K, V&gt;'. Three or more arguments, or text not wrapped in '&lt;' and '&gt;', give
    /// an empty string.
    /// </summary>
    public static string GetElementTypeArgument(string typeArguments)
    {
        if (typeArguments.Length > 0 && typeArguments[0] == '<')
        {
            if (!typeArguments.EndsWith('>'))
            {
                return "";
            }
            string content = BracketMatching.GetContent(typeArguments, 0, typeArguments.Length - 1);
            if (content.Length > 0)
            {
                List<string> parts;
                if (content.IndexOf(',') == -1)
                {
                    parts = [content];
                }
                else
                {
                    parts = StringHelper.GetTokens(content, ',', false);
                }

                if (parts.Count == 1)
                {
                    return content;
                }
                else if (parts.Count == 2)
                {
                    return parts[1].Trim().TrimEnd();
                }
            }
        }
        return "";
    }

    /// <summary>
    /// Returns the text between the outer '&lt;' and '&gt;' as given by BracketMatching.GetContent,
    /// or an empty string when typeArguments is not wrapped in them.
    /// </summary>
    public static string GetTypeArgumentContent(string typeArguments)
    {
        if (typeArguments.Length > 0 && typeArguments[0] == '<')
        {
            if (!typeArguments.EndsWith('>'))
            {
                return "";
            }
            return BracketMatching.GetContent(typeArguments, 0, typeArguments.Length - 1);
        }
        return "";
    }

    /// <summary>
    /// Parses a parameter list written as '&lt;T, U&gt;' or '(Of T, U)' into trimmed names,
    /// removing the 'Of ' prefix from the first entry; empty text or any other form gives null.
    /// </summary>
    public static IReadOnlyList<string> GetTypeParameterList(string typeParameters)
    {
        if (typeParameters.Length == 0)
        {
            return null;
        }
        bool beginsWithAngledBracket = typeParameters[0] == '<';
        bool parameterBoundsLeadWithOf = !beginsWithAngledBracket && OmniString.StartsWith(typeParameters, "(Of ");
        if (beginsWithAngledBracket || parameterBoundsLeadWithOf)
        {
            List<string> result = [];
            List<string> tokenList = StringHelper.GetTokens(BracketMatching.GetContent(typeParameters, 0), ',', false);
            for (int i = 0; i < tokenList.Count; i++)
            {
                string currentSubString;
                if (parameterBoundsLeadWithOf && i == 0 && StringHelper.MatchesAt(tokenList[i], 0, "Of ", true, true))
                {
                    currentSubString = tokenList[i].Trim().Substring("Of ".Length);
                }
                else
                {
                    currentSubString = tokenList[i].Trim();
                }
                result.Add(currentSubString);
            }

            return result;
        }
        return null;
    }
}
