/*
 * Decides whether one occurrence of an identifier inside a line of source text is to be rewritten,
 * and finds the text span a rewrite would cover. The public Find* methods first read the object
 * prefix before a dot through GetPrefix, then locate the end of the span (just past a call's
 * closing bracket, or just past the identifier). They then hand off to IsExcludedIdentifier, which
 * runs modifier, context, dot-call, open-word and argument-count tests; for prefixed members
 * IsParentClassMember or IsTypeMatch get the last word. GetTypeInfo, GetTypeNameAndArrays and the
 * IsValid*Type methods split type or expression text into a name, generic arguments and array
 * brackets. Two static dictionaries keyed by raw code text cache prefix and type-name results
 * until ClearCaches is called.
 */
using System;
using System.Collections.Generic;

internal static partial class IdentifierConversionChecks
{
    /// <summary>
    /// Within this class this is the only place cache entries are removed, so results computed from
    /// earlier symbol-table lookups persist until this is called.
    /// </summary>
    public static void ClearCaches()
    {
        TypeInfoCache.Clear();
        PrefixCache.Clear();
    }
    /// <summary>
    /// Keyed by the trimmed text given to GetTypeNameAndArrays; results where nothing was found are
    /// stored too, so a later lookup of the same text returns the empty result without re-parsing.
    /// </summary>
    private static readonly Dictionary<string, CachedTypeInfo> TypeInfoCache = new Dictionary<string, CachedTypeInfo>();
    /// <summary>
    /// Keyed by the code text with the decimal identifier index appended, e.g. code "a.b" at index
    /// 2 gives key "a.b2".
    /// </summary>
    private static readonly Dictionary<string, string> PrefixCache = new Dictionary<string, string>();
    /// <summary>
    /// Finds an instance of an identifier that should be converted.
    /// </summary>
    public static bool FindMethodCallToConvert(string code, string identifier, int identifierIndex, out string prefix, out int startIndex, out int endIndex, bool programOrFileIsVB, ConvertedNameInfo tType, IReadOnlyList<Parameter> argTypes, bool isHandledScopedEnumDefinition, bool isHandledForm = false)
    {
        // Find if the code accesses the identifier from another object, where the object name is listed as the Prefix.
        if (IdentifierScanning.FollowsDot(code, identifierIndex))
        {
            // An empty prefix means no operand could be read before the dot (for instance the
            // nearest character is '}' or ','), so the occurrence is rejected with both indices
            // set to -1.
            prefix = GetPrefix(code, identifierIndex);
            if (prefix.Length > 0)
            {
                // The span starts at the last occurrence of the prefix text before the dot; for "x
                // = obj.Foo(1)" with the identifier at 8 and prefix "obj", the search from 7 finds
                // 4.
                startIndex = StringExtensions.LastIndexOfOrdinal(code, prefix, identifierIndex - 1);
            }
            else
            {
                startIndex = -1;
                endIndex = -1;
                return false;
            }
        }
        else
        {
            // Without a dot there is no prefix and the span starts at the identifier itself.
            prefix = "";
            startIndex = identifierIndex;
        }

        // Find if it's a method call:
        int startBracketMethodCall;
        string endingOnly;
        // Returns the index of the opening bracket of this identifier's argument list, or -1 when
        // the identifier is not called; the trailing text it reports through endingOnly is not
        // used here.
        startBracketMethodCall = LineExpressions.CallArgumentsOpen(code, identifierIndex, identifier, out endingOnly);
        if (startBracketMethodCall > -1)
        {
            // Exclusive end just past the matching ')'; in "x = obj.Foo(1)" the bracket at 11
            // closes at 13, so endIndex is 14. If FindClose returns -1, endIndex becomes 0.
            endIndex = 1 + BracketMatcher.FindClose(code, startBracketMethodCall);
        }
        else
        {
            endIndex = -1;
        }

        // Rejects non-calls (-1) and unmatched brackets (0), since a valid span must end after the
        // identifier.
        if (endIndex <= identifierIndex)
        {
            return false;
        }

        // Runs the exclusion tests in expression mode as class-level user code, without type-list
        // or type-definition handling.
        if (IsExcludedIdentifier(code, identifierIndex, identifier, prefix, false, programOrFileIsVB, SymbolOrigin.UserCode, NamespaceCategory.ClassLevel, tType, argTypes, isHandledScopedEnumDefinition, false, isHandledForm, false))
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Finds the assignment operator and the assigned value after the identifier.
    /// </summary>
    public static bool FindAssignmentAfterIdentifier(string code, string identifier, int identifierIndex, out string assignedValue, out string assignmentOperator)
    {
        // Both outputs stay empty whenever the method returns false.
        assignedValue = "";
        assignmentOperator = "";

        LineExpressions.OperandBefore(code, identifierIndex + identifier.Length, Precedence.None);
        // The remainder after the identifier with leading whitespace dropped; the operator tests
        // look only at its start.
        ReadOnlySpan<char> afterIdentifier = code.AsSpan(identifierIndex + identifier.Length).TrimStart();
        if (afterIdentifier.Length > 0)
        {
            // A lone '=' is accepted only when _g839 does not match "==". The later branches each
            // test one compound operator with _g839, and text such as "<= 3" matches none of them,
            // leaving the operator empty.
            if (afterIdentifier[0] == '=' && !StringExtensions._g839(afterIdentifier, "=="))
            {
                assignmentOperator = "=";
            }
            else if (StringExtensions._g839(afterIdentifier, "+="))
            {
                assignmentOperator = "+=";
            }
            else if (StringExtensions._g839(afterIdentifier, "-="))
            {
                assignmentOperator = "-=";
            }
            else if (StringExtensions._g839(afterIdentifier, "*="))
            {
                assignmentOperator = "*=";
            }
            else if (StringExtensions._g839(afterIdentifier, "/="))
            {
                assignmentOperator = "/=";
            }
            else if (StringExtensions._g839(afterIdentifier, "&="))
            {
                assignmentOperator = "&=";
            }
            else if (StringExtensions._g839(afterIdentifier, "|="))
            {
                assignmentOperator = "|=";
            }
            else if (StringExtensions._g839(afterIdentifier, "^="))
            {
                assignmentOperator = "^=";
            }
        }

        // With a recognized operator the method returns true even when the value it reports is
        // empty.
        if (assignmentOperator.Length > 0)
        {
            // The operator position comes from _g843, which is given the operator text and the
            // index just past the identifier. The value is everything after that position plus the
            // operator's length, trimmed.
            int AssignmentOperatorIndex = StringExtensions._g843(code, assignmentOperator, identifierIndex + identifier.Length);
            // A plain '=' that lies inside curly braces, such as a member inside an initializer
            // block, reports an empty value while still returning true.
            if (assignmentOperator == "=" && BracketMatcher.IsInside(code, AssignmentOperatorIndex, BracketType.Curly))
            {
                assignedValue = "";
            }
            else
            {
                assignedValue = code.Substring(AssignmentOperatorIndex + assignmentOperator.Length).Trim();
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Finds the assignment operator and the assigned value after the closing bracket.
    /// </summary>
    public static bool FindAssignmentAfterBrackets(string code, int openBracketIndex, out string assignedValue, out string assignmentOperator)
    {
        assignedValue = "";
        assignmentOperator = "";

        // The search starts after the bracket group that opens at openBracketIndex; an unmatched
        // bracket (-1) gives false with empty outputs.
        int afterIndex = BracketMatcher.FindClose(code, openBracketIndex);
        if (afterIndex > -1)
        {
            // For "a[i] += 2" with the '[' at 1, the close is at 3 and the remainder is "+= 2",
            // which yields operator "+=" and value "2".
            ReadOnlySpan<char> afterIdentifier = code.AsSpan(afterIndex + 1).TrimStart();
            if (afterIdentifier.Length > 0)
            {
                if (afterIdentifier[0] == '=' && !StringExtensions._g839(afterIdentifier, "=="))
                {
                    assignmentOperator = "=";
                }
                else if (StringExtensions._g839(afterIdentifier, "+="))
                {
                    assignmentOperator = "+=";
                }
                else if (StringExtensions._g839(afterIdentifier, "-="))
                {
                    assignmentOperator = "-=";
                }
                else if (StringExtensions._g839(afterIdentifier, "*="))
                {
                    assignmentOperator = "*=";
                }
                else if (StringExtensions._g839(afterIdentifier, "/="))
                {
                    assignmentOperator = "/=";
                }
                else if (StringExtensions._g839(afterIdentifier, "&="))
                {
                    assignmentOperator = "&=";
                }
                else if (StringExtensions._g839(afterIdentifier, "|="))
                {
                    assignmentOperator = "|=";
                }
                else if (StringExtensions._g839(afterIdentifier, "^="))
                {
                    assignmentOperator = "^=";
                }
            }

            if (assignmentOperator.Length > 0)
            {
                // The operator position comes from _g843, which is given the index just past the
                // closing bracket, so operators inside the brackets are skipped.
                int AssignmentOperatorIndex = StringExtensions._g843(code, assignmentOperator, afterIndex + 1);
                assignedValue = code.Substring(AssignmentOperatorIndex + assignmentOperator.Length).Trim();
                return true;
            }
        }
        return false;
    }
    public static string GetPrefix(string code, int identifierIndex)
    {
        string ret;
        // A cached result is returned as is; empty results from the '}' or ',' case below are
        // never stored, so those cases are recomputed each time.
        if (PrefixCache.TryGetValue(code + identifierIndex.ToString(), out ret))
        {
            return ret;
        }
        // Reads the nearest non-space character before the identifier's position to detect a
        // prefix that ends a block or list item, which cannot serve as an operand.
        char pd = LineScanner.PreviousNonSpaceChar(code, identifierIndex - 1);
        if (pd == '}' || pd == ',')
        {
            return "";
        }
        string pre;
        // A '?' two places before the identifier marks "?.", so the operand is read from before
        // the '?'. For "a?.b" the identifier is at 3, and position 1 holds '?'.
        if (identifierIndex - 2 > 0 && code[identifierIndex - 2] == '?')
        {
            pre = LineExpressions.OperandBefore(code, identifierIndex - 2, Precedence.None).Trim();
        }
        else
        {
            pre = LineExpressions.OperandBefore(code, identifierIndex - 1, Precedence.None).Trim();
        }
        // A parenthesized prefix is kept whole when the brackets span all of it, as in "(obj)", or
        // when a '.' follows the ')', as in "(a).b". Otherwise the part after the ')' is used, so
        // "(Foo)bar" gives "bar".
        if (pre.StartsWith('('))
        {
            int Index = BracketMatcher.FindClose(pre, 0);
            if (Index == pre.Length - 1)
            {
                PrefixCache.TryAdd(code + identifierIndex.ToString(), pre);
                return pre;
            }
            else
            {
                if (pre[Index + 1] == '.')
                {
                    PrefixCache.TryAdd(code + identifierIndex.ToString(), pre);
                    return pre;
                }
                else
                {
                    string afterCast = pre.Substring(Index + 1).TrimStart();
                    PrefixCache.TryAdd(code + identifierIndex.ToString(), afterCast);
                    return afterCast;
                }
            }
        }
        else
        {
            // When _g839 matches the prefix against the word in AstConversionResources._g1377 plus
            // a space, that word and the space are cut off the front before the result is cached.
            if (StringExtensions._g839(pre, AstConversionResources._g1377 + " "))
            {
                pre = pre.Substring(AstConversionResources._g1377.Length + 1);
            }
            PrefixCache.TryAdd(code + identifierIndex.ToString(), pre);
            return pre;
        }
    }
    public static TypeSplit GetTypeInfo(string typeName, out bool isArray, bool typeIsUnhandled = false)
    {
        // isArray is set only by the symbol-table matches below. The return value is null when
        // neither a table lookup nor the array/generic parse produces a result.
        isArray = false;

        /* Check for generic type, such as List<int>: */
        string identifierName;
        string generic_m_AfterIdentifierInLine;
        int bracketsCount;

        // For "List<int>", identifierName becomes "List", the "<int>" text is kept for the result,
        // and bracketsCount is what TypeArgumentLists.Count reports for that text.
        if (typeName.EndsWith('>'))
        {
            int openBracketIndex = typeName.IndexOf('<');
            // A trailing '>' without any '<' cannot be split, so the result is null.
            if (openBracketIndex == -1)
            {
                return null;
            }
            identifierName = typeName.Substring(0, openBracketIndex).TrimEnd();
            generic_m_AfterIdentifierInLine = typeName.Substring(openBracketIndex);
            bracketsCount = TypeArgumentLists.Count(generic_m_AfterIdentifierInLine);
        }
        else
        {
            identifierName = typeName;
            generic_m_AfterIdentifierInLine = "";
            bracketsCount = 0;
        }

        bool isVBNetType = false;
        // Qualified names (with '.', or with '::' or '->' in C++ products) set the flag only when
        // _g839 matches one of the two resource strings. Unqualified names set it through three
        // UserSymbolTable lookups.
        if (identifierName.Contains('.') || ProductFileType.ProductIsCPlus && (identifierName.Contains("::") || identifierName.Contains("->")))
        {
            if (StringExtensions._g839(identifierName, AstConversionResources._g1379) || StringExtensions._g839(identifierName, AstConversionResources._g1380))
            {
                isVBNetType = true;
            }
        }
        else
        {
            if (UserSymbolTable._g2258._g1677(identifierName) || UserSymbolTable._g2258.Copyright_LorriVik_g1671(identifierName))
            {
                isVBNetType = true;
            }
            if (UserSymbolTable._g2258._g688(identifierName))
            {
                isVBNetType = true;
            }
        }
        if (!isVBNetType)
        {
            // When the flag is not set, the user symbol table is tried first with the generic
            // argument count. Then, unless typeIsUnhandled is set, two LibraryTypes lookups are
            // tried. The first hit becomes the TypeSplit name with the original generic text and
            // sets isArray.
            if (UserSymbolTable._g2258._g1655(identifierName, bracketsCount, out ConvertedTypeDetails handledMatch))
            {
                isArray = true;
                return new TypeSplit(handledMatch._g297, generic_m_AfterIdentifierInLine, "");
            }
            if (!typeIsUnhandled)
            {
                if (LibraryTypes._g2258._g147(identifierName, bracketsCount, out string unhandledPascalMatchString))
                {
                    isArray = true;
                    return new TypeSplit(unhandledPascalMatchString, generic_m_AfterIdentifierInLine, "");
                }
                if (LibraryTypes._g2258.Copyright_LorriVik_g146(identifierName, bracketsCount, out string unhandledRawMatchString))
                {
                    isArray = true;
                    return new TypeSplit(unhandledRawMatchString, generic_m_AfterIdentifierInLine, "");
                }
            }
        }

        /* Check for array variant <type_name>[], <generic_type_name>[], or Syste.Array and VB.NET Arrays:  */
        if (ExpressionTypeInference._g164(typeName, out string m_AfterIdentifierInBrackets, out string m_AfterIdentifierInLine, out string typenamesUpperBoundsStringWithBrackets, false, AppCore._g48))
        {
            // No trailing array text: _g2094's result is used when it is non-empty; otherwise the
            // name is built from the bracket part with zero array brackets.
            if (m_AfterIdentifierInLine.Length == 0)
            {
                string typeNameWithAngle = ExpressionTypeInference._g2094(m_AfterIdentifierInBrackets);
                if (typeNameWithAngle.Length > 0)
                {
                    return new TypeSplit(typeNameWithAngle, m_AfterIdentifierInLine, typenamesUpperBoundsStringWithBrackets);
                }
                else
                {
                    return new TypeSplit(ExpressionTypeInference.Copyright_LorriVik_g2136(m_AfterIdentifierInBrackets, 0), m_AfterIdentifierInLine, typenamesUpperBoundsStringWithBrackets);
                }
            }
            // With trailing array text, its bracket count from TypeArgumentLists.Count is passed
            // on so the name can reflect the array rank.
            int numArrayBrackets = TypeArgumentLists.Count(m_AfterIdentifierInLine);
            return new TypeSplit(ExpressionTypeInference.Copyright_LorriVik_g2136(m_AfterIdentifierInBrackets, numArrayBrackets), m_AfterIdentifierInLine, typenamesUpperBoundsStringWithBrackets);
        }

        // Reached only when the name was unmatched in the tables and the array/generic parse
        // failed too.
        return null;
    }
    /// <summary>
    /// Finds an instance of an identifier that should be converted.
    /// </summary>
    public static bool FindIdentifierToConvert(string code, string identifier, int identifierIndex, NamespaceCategory scope, string typeName, int numArrays, IReadOnlyList<string> typeNames, out string bracketsBeforeIdentifier, out int afterIdentifierStartIndex, out int afterIdentifierEndIndex, out string typenameScope, bool skipTypeCheck, string memberIdentifier, ConvertedNameInfo tType, bool programOrFileIsVB, SymbolOrigin cSType, IReadOnlyList<Parameter> argTypes, bool isHandledScopedEnumDefinition, bool isArrayOrIndexerMethod, bool isHandledTypeListDefinition = false, bool isHandledTypeDefinition = false)
    {
        // Find if the code accesses the identifier with a prefix object:
        if (IdentifierScanning.FollowsDot(code, identifierIndex))
        {
            // The prefix is read through GetPrefix, so results cached from FindMethodCallToConvert
            // or FindMemberToConvert at the same code and index are reused.
            bracketsBeforeIdentifier = GetPrefix(code, identifierIndex);
            if (bracketsBeforeIdentifier.Length > 0)
            {
                afterIdentifierStartIndex = StringExtensions.LastIndexOfOrdinal(code, bracketsBeforeIdentifier, identifierIndex - 1);
                // The prefix text may not be found before the dot, for example when GetPrefix
                // reduced a cast such as "(Foo)bar" to "bar". In that case the occurrence is
                // rejected.
                if (afterIdentifierStartIndex == -1)
                {
                    afterIdentifierEndIndex = -1;
                    typenameScope = "";
                    return false;
                }
            }
            else
            {
                afterIdentifierStartIndex = -1;
                afterIdentifierEndIndex = -1;
                typenameScope = "";
                return false;
            }
        }
        else
        {
            bracketsBeforeIdentifier = "";
            afterIdentifierStartIndex = identifierIndex;
        }

        int startBracketMethodCall;

        // A type-level tType covers only the identifier itself, and typenameScope stays empty.
        // Every other kind must be a call, and typenameScope receives the trailing text that
        // CallArgumentsOpen reports.
        if (tType != null && tType.IsTypeLevel)
        {
            afterIdentifierEndIndex = identifierIndex + identifier.Length;
            typenameScope = "";
        }
        else
        {
            startBracketMethodCall = LineExpressions.CallArgumentsOpen(code, identifierIndex, identifier, out typenameScope);
            if (startBracketMethodCall > -1)
            {
                // Exclusive end just past the matching ')'; an unmatched bracket yields 0, which
                // the following check rejects.
                afterIdentifierEndIndex = 1 + BracketMatcher.FindClose(code, startBracketMethodCall);
            }
            else
            {
                afterIdentifierEndIndex = -1;
            }
        }

        // Non-calls and unmatched brackets end here, before any exclusion test runs.
        if (afterIdentifierEndIndex <= identifierIndex)
        {
            return false;
        }

        // An unprefixed identifier in global scope is never converted.
        if (bracketsBeforeIdentifier.Length == 0 && scope == NamespaceCategory.Global)
        {
            return false;
        }

        // Any exception thrown by the checks in this block is caught and ignored, and the method
        // then falls through to return true.
        try
        {
            // Don't convert excluded member names:
            if (IsExcludedIdentifier(code, identifierIndex, identifier, bracketsBeforeIdentifier, false, programOrFileIsVB, cSType, scope, tType, argTypes, isHandledScopedEnumDefinition, isArrayOrIndexerMethod, isHandledTypeListDefinition, isHandledTypeDefinition))
            {
                return false;
            }

            // Find if the variable is a member of a parent class:
            if (bracketsBeforeIdentifier.Length > 0)
            {
                // The parent-class and type checks apply only to non-local symbols reached through
                // a prefix in class-level or global scope.
                if (tType == null || !tType.IsLocal)
                {
                    if (scope == NamespaceCategory.ClassLevel || scope == NamespaceCategory.Global)
                    {
                        // With no caller type to compare against, the occurrence is dropped when
                        // the prefix names a defined type and the access looks like a plain member
                        // read.
                        if (typeName.Length == 0)
                        {
                            if (IsParentClassMember(code, bracketsBeforeIdentifier, identifier, identifierIndex))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // isStatic comes from a flag on tType and is false when tType is null.
                            bool isStatic = tType != null && tType.Copyright_LorriVik_g376;
                            // The prefix text is passed as IsTypeMatch's typeName and the caller's
                            // typeName as typeToFind. A mismatch rejects the occurrence unless
                            // skipTypeCheck is set.
                            if (!skipTypeCheck && !IsTypeMatch(scope, typeName, numArrays, typeNames, isStatic, bracketsBeforeIdentifier, memberIdentifier, cSType, tType))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return true;
    }
    public static bool FindMemberToConvert(string code, string identifier, int identifierIndex, NamespaceCategory scope, bool isStatic, string typeName, int numArrays, IReadOnlyList<string> typeNames, out string bracketsBeforeIdentifier, out int afterIdentifierStartIndex, out int afterIdentifierEndIndex, bool skipTypeCheck, string memberIdentifier, bool programOrFileIsVB, SymbolOrigin cSType, bool isHandledTypeDefinition = false)
    {
        // Same prefix handling as FindIdentifierToConvert, but no call brackets are needed because
        // members are matched as bare names.
        if (IdentifierScanning.FollowsDot(code, identifierIndex))
        {
            bracketsBeforeIdentifier = GetPrefix(code, identifierIndex);
            if (bracketsBeforeIdentifier.Length > 0)
            {
                afterIdentifierStartIndex = StringExtensions.LastIndexOfOrdinal(code, bracketsBeforeIdentifier, identifierIndex - 1);
                if (afterIdentifierStartIndex == -1)
                {
                    afterIdentifierEndIndex = -1;
                    return false;
                }
            }
            else
            {
                afterIdentifierStartIndex = -1;
                afterIdentifierEndIndex = -1;
                return false;
            }
        }
        else
        {
            bracketsBeforeIdentifier = "";
            afterIdentifierStartIndex = identifierIndex;
        }

        // The span always ends just past the identifier, so anything after it (arguments,
        // indexers) stays outside it.
        afterIdentifierEndIndex = identifierIndex + identifier.Length;

        if (bracketsBeforeIdentifier.Length == 0 && scope == NamespaceCategory.Global)
        {
            return false;
        }

        // The exclusion tests here run in statement mode with no tType or argument types.
        // Exceptions from any check are swallowed, leaving the result true.
        try
        {
            // Don't convert excluded member names:
            if (IsExcludedIdentifier(code, identifierIndex, identifier, bracketsBeforeIdentifier, true, programOrFileIsVB, cSType, scope, null, null, false, false, false, isHandledTypeDefinition))
            {
                return false;
            }

            // Find if the variable is a member of a parent class:
            if (bracketsBeforeIdentifier.Length > 0)
            {
                // With no caller type name, a prefixed access on a defined type is treated as a
                // parent-class member and skipped.
                if (typeName.Length == 0)
                {
                    if (IsParentClassMember(code, bracketsBeforeIdentifier, identifier, identifierIndex))
                    {
                        return false;
                    }
                }
                else
                {
                    // Unlike FindIdentifierToConvert, isStatic comes from the caller and
                    // IsTypeMatch receives a null tType, so its generic-argument comparison is
                    // skipped.
                    if (!skipTypeCheck && !IsTypeMatch(scope, typeName, numArrays, typeNames, isStatic, bracketsBeforeIdentifier, memberIdentifier, cSType, null))
                    {
                        return false;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return true;
    }
    public static bool IsConvertibleStatement(string code, string identifier, int identifierIndex, bool programOrFileIsVB, bool isHandledTypeDefinition = false)
    {
        // Exclusion tests in statement mode with no prefix, local scope, user-code origin and no
        // tType.
        if (IsExcludedIdentifier(code, identifierIndex, identifier, "", true, programOrFileIsVB, SymbolOrigin.UserCode, NamespaceCategory.Local, null, null, false, false, false, isHandledTypeDefinition))
        {
            return false;
        }

        return true;
    }
    private static bool IsModifierKeyword(string code, string wordBefore, ConvertedNameInfo tType, string identifier, int identifierBeginIndex)
    {
        // Only words accepted by AstConversionResources._g1370 are considered. Among those, the
        // _g1377 word excludes unless tType is local, and the listed access and storage modifiers
        // always exclude, so "private Foo" is skipped.
        if (AstConversionResources._g1370(wordBefore))
        {
            if (wordBefore == AstConversionResources._g1377)
            {
                if (tType == null || !tType.IsLocal)
                {
                    return true;
                }
            }
            switch (wordBefore)
            {
                case "private":
                case "public":
                case "static":
                case "protected":
                case "internal":
                case "abstract":
                case "const":
                    return true;
            }
        }
        return false;
    }
    private static bool IsExcludedStatementCall(string code, ConvertedNameInfo tType, int identifierBeginIndex, int prefixEndIndex, string identifier, string prefix, char charAfterIdentifier, int identifierEndIndex, IReadOnlyList<Parameter> argTypes, bool isHandledTypeDefinition, bool isHandledTypeListDefinition, bool isHandledScopedEnumDefinition, bool isArrayOrIndexerMethod, NamespaceCategory scope)
    {
        // prefixEndIndex holds where the prefix (or, without one, the identifier) starts, so a
        // positive value means some text precedes the accessed expression. Callers pass a non-null
        // tType.
        if (prefixEndIndex > 0) // Don't convert if it's a member of an object (eg - abc.index).
        {
            if (!tType.IsTypeLevel)
            {
                if (!tType.IsMethod)
                {
                    if (!tType.IsLocal)
                    {
                        // Text before the prefix decides the case: a prefixed non-local,
                        // non-method, non-type-level symbol is excluded unless nothing precedes it
                        // or the preceding text ends with "->" or "=>".
                        string statementPart = code.Substring(0, prefixEndIndex).Trim();
                        if (statementPart.Length > 0 && !StringExtensions.EndsWithOrdinal(statementPart, "->") && !StringExtensions.EndsWithOrdinal(statementPart, "=>"))
                        {
                            // The only other survivor is a preceding text that contains '(' and,
                            // with spaces removed, equals "for(", as in "for (x.y"; "a = x.y" has
                            // no '(' and is excluded.
                            if (statementPart.IndexOf('(') <= -1 || !(StringExtensions.RemoveSpaces(statementPart) == "for("))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            // A non-local symbol whose prefix is directly preceded by the _g1377 word is excluded.
            if (!tType.IsLocal && LineScanner.EndsAt(code, prefixEndIndex - 1, AstConversionResources._g1377, true, true))
            {
                return true;
            }
        }

        // Symbols that cannot be called as values: an empty call is allowed only for
        // non-type-level symbols, and a bare reference only for type-level ones that miss the
        // lookups below.
        if (!tType.MayBeCalledAsValue)
        {
            if (charAfterIdentifier == '(')
            {
                if (tType.IsTypeLevel)
                {
                    return true;
                }
                // charAfterIdentifier is '(' here, so the first '(' at or after the identifier is
                // this call's bracket; any argument text excludes it.
                int startBracket = code.IndexOf('(', identifierBeginIndex);
                if (BracketMatcher.TrimmedContents(code, startBracket).Length > 0)
                {
                    return true;
                }
            }
            else
            {
                if (!tType.IsTypeLevel)
                {
                    return true;
                }

                if (prefix.Length > 0)
                {
                    // The accessed expression runs from the prefix start to the identifier end; in
                    // "x = ns.Type" with the prefix at 4 this is "ns.Type", and a hit in the user
                    // table excludes it.
                    string memberAccessor = code.Substring(prefixEndIndex, identifierEndIndex - prefixEndIndex);
                    if (UserSymbolTable._g2258._g1700(memberAccessor))
                    {
                        return true;
                    }
                }
                else
                {
                    // Without a prefix, the bare identifier is excluded when either of two
                    // user-table lookups accepts it.
                    if (UserSymbolTable._g2258.Copyright_LorriVik_g1671(identifier))
                    {
                        return true;
                    }
                    if (UserSymbolTable._g2258._g1677(identifier, out bool _))
                    {
                        return true;
                    }
                }
            }
        }

        if (!tType.IsTypeLevel)
        {
            // A non-type-level symbol must be followed by more code, and that code must open an
            // argument list; otherwise it is excluded.
            if (code.Length > identifierEndIndex)
            {
                int startBracketMethodCall;
                string endingOnly;
                startBracketMethodCall = LineExpressions.CallArgumentsOpen(code, identifierBeginIndex, identifier, out endingOnly); // Search next brackets in the code to check if it's a method call.
                if (startBracketMethodCall > -1)
                {
                    // Argument counts are checked only when tType declares a positive maximum. An
                    // empty argument list counts as zero, and a list such as "a, b" is counted by
                    // the pieces SplitOutsideLiterals returns on ','.
                    if (tType.MaximumArgumentCount > 0)
                    {
                        string paramsStr = BracketMatcher.TrimmedContents(code, startBracketMethodCall);
                        int numParams;
                        if (paramsStr.Length == 0)
                        {
                            numParams = 0;
                        }
                        else
                        {
                            numParams = LineScanner.SplitOutsideLiterals(paramsStr, ',', false).Count;
                        }
                        // Too few arguments always excludes. Too many excludes unless tType has a
                        // params array, and in that case the named-argument and mismatch checks
                        // are skipped because of the else-if.
                        if (numParams < tType.MinimumArgumentCount)
                        {
                            return true;
                        }
                        if (numParams > tType.MaximumArgumentCount)
                        {
                            if (!tType.HasParamsArray)
                            {
                                return true;
                            }
                        }
                        else if (argTypes != null)
                        {
                            // paramsStr is rewritten in place with named arguments reordered to
                            // match argTypes. An inconclusive reorder excludes the call, since the
                            // arguments cannot be mapped.
                            CSToPyLogic.ReorderNamedArguments(ref paramsStr, tType.MaximumArgumentCount, argTypes, out List<int> _, out bool inconclusive);
                            if (inconclusive)
                            {
                                return true;
                            }
                            // Per-argument type checks run only for handled scoped-enum
                            // definitions, or for unprefixed array or indexer methods.
                            if (isHandledScopedEnumDefinition || (isArrayOrIndexerMethod && string.IsNullOrEmpty(prefix)))
                            {
                                if (paramsStr.Length > 0 && CallArgumentCheck.HasMismatchedArgument(LineScanner.SplitOutsideLiterals(paramsStr, ',', false), tType, argTypes))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    // For a non-method symbol, a '.' immediately after the closing bracket means a
                    // chained access such as "Item(0).x", which excludes it.
                    if (!tType.IsMethod) // No chained method calls.
                    {
                        int closeBracket = BracketMatcher.FindClose(code, startBracketMethodCall);
                        if (closeBracket > -1 && (closeBracket + 1) < code.Length)
                        {
                            if (code[closeBracket + 1] == '.')
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    return true; // Not a method call.
                }
            }
            else
            {
                return true; // End of code.
            }
        }

        return false;
    }
    private static bool IsExcludedDotCall(string code, char charAfterIdentifier, bool isHandledTypeDefinition, int identifierIndex, int afterIdentifierStartIndex, string prefix, string identifier, NamespaceCategory scope)
    {
        // In statement mode a call excludes by default. With isHandledTypeDefinition it excludes
        // only when the arguments are non-empty and the call, together with any trailing index
        // groups, is as long as the whole trimmed statement.
        if (charAfterIdentifier == '(')
        {
            if (isHandledTypeDefinition)
            {
                int startBracketMethodCall = code.IndexOf('(', identifierIndex);
                int startIndex_m_AfterIdentifierInLine = BracketMatcher.FindClose(code, startBracketMethodCall);
                if (startIndex_m_AfterIdentifierInLine > -1 && BracketMatcher.TrimmedContents(code, startBracketMethodCall, startIndex_m_AfterIdentifierInLine).Length > 0)
                {
                    int startIndex_m_AfterIdentifierInLine2 = BracketMatcher.FindCloseAfterIndexGroups(code, startBracketMethodCall);
                    // For "Foo(1)" starting at 0, the bracket at 3 closes at 5, so the span length
                    // 6 equals the trimmed length 6 and the call is excluded.
                    if (code.AsSpan(afterIdentifierStartIndex, (1 + startIndex_m_AfterIdentifierInLine2) - afterIdentifierStartIndex).Length == code.AsSpan().Trim().Length)
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
        }
        // An unprefixed class-level name accepted by the user-table lookup is also excluded.
        if (string.IsNullOrEmpty(prefix) && scope == NamespaceCategory.ClassLevel)
        {
            if (UserSymbolTable._g2258.Copyright_LorriVik_g1671(identifier))
            {
                return true;
            }
        }

        return false;
    }
    private static bool IsExcludedByContext(string code, ConvertedNameInfo tType, bool isStatement, char charAfterIdentifier, int identifierIndex, string identifier, int identifierEndIndex, string wordBefore)
    {
        // Outside statements these context tests apply only to type-level symbols; anything else
        // passes straight through.
        if (!isStatement)
        {
            if (tType == null || !tType.IsTypeLevel)
            {
                return false;
            }
        }

        // Don't convert if this has a SubType after it, like:  myEnum.Value
        if (charAfterIdentifier == '.' && UserSymbolTable._g2258._g1655(identifier, out ConvertedTypeDetails valueMatch))
        {
            // The member name is read right after the identifier's end, so this test relies on the
            // '.' directly following the identifier. A member that the matched type accepts
            // excludes the occurrence.
            string afterIdent = IdentifierScanning.IdentifierAt(code, identifierEndIndex + 1);
            if (afterIdent.Length > 0)
            {
                if (valueMatch.Copyright_LorriVik_g821(afterIdent))
                {
                    return true;
                }
            }
        }

        // Tried only when at least two characters precede the identifier; a local declared by a
        // control statement excludes it.
        if (identifierIndex > 1 && ControlStatements.IsStatementLocal(code, identifier, identifierIndex))
        {
            return true;
        }

        char charPriorToIdentifier = ' ';
        string beforeLine;

        // charPriorToIdentifier defaults to a space at the start of the line, so none of the
        // bracket tests below fire there.
        if (identifierIndex > 0)
        {
            beforeLine = code.Substring(0, identifierIndex).TrimEnd();
            charPriorToIdentifier = LineScanner.PreviousNonSpaceChar(code, identifierIndex - 1);
        }
        else
        {
            beforeLine = "";
        }

        // In a statement, a name preceded by "foreach (" (the loop's element type position) is
        // excluded.
        if (isStatement && charPriorToIdentifier == '(' && LineScanner.EndsAt(beforeLine, beforeLine.Length - 1, "foreach (", false, true))
        {
            return true;
        }

        // Type-argument positions inside angle brackets, such as Foo in "List<Foo>" or in
        // "Dictionary<Foo, Bar>", are excluded when the name sits after '<' or ',' and before '>',
        // ',' or '<'.
        if (identifierEndIndex < code.Length)
        {
            if (charAfterIdentifier == '>')
            {
                if (identifierIndex > 0 && BracketMatcher.IsInside(code, identifierIndex, BracketType.Angle) && (charPriorToIdentifier == '<' || charPriorToIdentifier == ','))
                {
                    return true; // Don't convert.
                }
            }
            else if (charAfterIdentifier == ',' || charAfterIdentifier == '<')
            {
                if (identifierIndex > 0 && BracketMatcher.IsInside(code, identifierIndex, BracketType.Angle) && (charPriorToIdentifier == '<' || charPriorToIdentifier == ','))
                {
                    return true; // Don't convert.
                }
            }
            else if (charAfterIdentifier == ')')
            {
                // A name alone in parentheses followed by an identifier-starting word, as in
                // "(Foo)bar", is excluded unless that word passes either resource keyword test.
                if (identifierIndex > 0 && charPriorToIdentifier == '(')
                {
                    // Don't convert:  where T : class
                    int i_Close = code.IndexOf(')', identifierEndIndex);
                    if (i_Close + 1 < code.Length && IdentifierScanning.IsIdentifierStart(LineScanner.NextNonSpaceChar(code, i_Close + 1)))
                    {
                        string openwordLower = IdentifierScanning.QualifiedIdentifierAt(code, i_Close + 1);
                        if (!AstConversionResources._g1370(openwordLower) && !AstConversionResources._g1363(openwordLower))
                        {
                            return true; // Don't convert.
                        }
                    }
                }
            }
        }


        // An identifier used as the argument of "typeof(" is excluded, while a member call ending
        // ".typeof(" is not.
        if (identifierIndex > 1)
        {
            // Don't convert if it's a typeof().

            if (LineScanner.PreviousNonSpaceChar(code, identifierIndex - 1) == '(' && LineScanner.EndsAt(code, identifierIndex - 1, "typeof(", false, true) && !LineScanner.EndsAt(code, identifierIndex - 1, ".typeof(", false, true))
            {
                return true;
            }

            // Don't convert if it's a C# operator.
            if (string.IsNullOrEmpty(wordBefore) && IdentifierScanning.IsWhiteSpace(charAfterIdentifier))
            {
                // Check for trailing keyword, like is/as.
                string closeword = IdentifierScanning.QualifiedIdentifierAt(code, identifierEndIndex);
                // With no word before and whitespace after, the identifier is excluded when no
                // identifier follows it, or when the following word is anything other than is, as,
                // in or switch.
                if (closeword.Length == 0)
                {
                    return true;
                }
                // Despite its name, isBadType ends true exactly for those four words, and only
                // then does this branch let the identifier through.
                bool isBadType = false;

                if (closeword == "is")
                {
                    isBadType = true;
                }
                if (!isBadType)
                {
                    if (closeword == "is" || closeword == "as" || closeword == "in" || closeword == "switch")
                    {
                        isBadType = true;
                    }
                }
                if (!isBadType)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private static bool IsExcludedOpenWord(string code, string wordBefore, string openword)
    {
        // Reached only for local tType, with the identifier as openword. Without a preceding word,
        // every name is excluded except the two resource names, and those are excluded unless
        // OccursAt matches them at position 0 of the code.
        if (wordBefore.Length == 0)
        {
            if (openword == AstConversionResources._g1379 || openword == AstConversionResources._g1380)
            {
                if (!LineScanner.OccursAt(code, 0, openword, true, true))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        else if (wordBefore != AstConversionResources._g1377)
        {
            return true;
        }
        return false;
    }

    private static bool RemoveGenericArguments(ref string code, int identifierEndIndex, char charAfterIdentifier)
    {
        // Only the first '<'...'>' group at or after the identifier end is cut, so "Foo<int>(x)"
        // becomes "Foo(x)". The string is replaced only in the caller's local variable, and false
        // means nothing was removed.
        if (identifierEndIndex < code.Length && charAfterIdentifier == '<')
        {
            // Remove any generic arguments if they exist.
            int index_OfOpenAngle = code.IndexOf('<', identifierEndIndex);
            int index_OfCloseAngle = BracketMatcher.FindTypeArgumentsClose(code, index_OfOpenAngle);
            if (index_OfCloseAngle > -1)
            {
                code = code.Remove(index_OfOpenAngle, (1 + index_OfCloseAngle) - index_OfOpenAngle);
                return true;
            }
        }
        return false;
    }

    public static bool IsExcludedIdentifier(string code, int identifierIndex, string identifier, string prefix, bool isStatement, bool programOrFileIsVB, SymbolOrigin cSType, NamespaceCategory scope, ConvertedNameInfo tType, IReadOnlyList<Parameter> argTypes, bool isHandledScopedEnumDefinition, bool isArrayOrIndexerMethod, bool isHandledTypeListDefinition = false, bool isHandledTypeDefinition = false)
    {
        // The end index and the next non-space character drive most tests below. Because removal
        // happens after the identifier, idEndIndex remains valid after RemoveGenericArguments.
        int idEndIndex = identifierIndex + identifier.Length;
        char charAfterIdentifier = LineScanner.NextNonSpaceChar(code, idEndIndex);
        // For expressions carrying generic arguments, a null or type-level tType excludes. So does
        // a non-local tType that does not convert member references. Otherwise the next character
        // is re-read from the shortened code.
        if (!isStatement && RemoveGenericArguments(ref code, idEndIndex, charAfterIdentifier))
        {
            if (tType == null || tType.IsTypeLevel)
            {
                return true;
            }
            if (!tType.ConvertsMemberReferences && !tType.IsLocal)
            {
                return true;
            }
            charAfterIdentifier = LineScanner.NextNonSpaceChar(code, idEndIndex);
        }

        string wordBefore;
        int startIndex;

        // In VB mode a statement with an '=' keeps the identifier only at or after the '=' or when
        // it is followed by '=' or ','. Without '=' it must be followed by the end, ';' or ','.
        if (programOrFileIsVB)
        {
            if (isStatement)
            {
                int equalsCharIndex = LineScanner.IndexOf(code, '=', 0);
                if (equalsCharIndex > -1)
                {
                    if (!(identifierIndex >= equalsCharIndex || charAfterIdentifier == '=' || charAfterIdentifier == ','))
                    {
                        return true;
                    }
                }
                else
                {
                    switch (charAfterIdentifier)
                    {
                        case '\0':
                        case ';':
                            break;
                        default:
                            if (charAfterIdentifier != ',')
                            {
                                return true;
                            }
                            break;
                    }
                }
            }
            else
            {
                // In VB mode an expression is kept only after an '='; in "a = Foo(1)" the '=' is
                // at 2 and Foo at 4, so it passes.
                int equalsCharIndex = LineScanner.IndexOf(code, '=', 0);
                if (equalsCharIndex == -1 || identifierIndex < equalsCharIndex)
                {
                    return true;
                }
            }
        }

        // A prefix of exactly "System" excludes. For code not from a system assembly, a dotted
        // prefix that _g839 matches against "System." also excludes.
        if (prefix.Length > 0)
        {
            if (prefix == "System")
            {
                // Don't convert a namespace access.
                return true;
            }
            else if (cSType != SymbolOrigin.SystemAssemblyCode)
            {
                if ((prefix.IndexOf('.') > -1 && StringExtensions._g839(prefix, "System.")))
                {
                    return true;
                }
            }

        }

        // With a prefix, startIndex is the prefix's last occurrence before the identifier, and a
        // preceding word is read only for local tType. Without a prefix, the word directly before
        // the identifier is read. Identifiers at positions 0 or 1 get no word.
        if (identifierIndex > 1)
        {
            if (prefix.Length > 0)
            {
                startIndex = StringExtensions.LastIndexOfOrdinal(code, prefix, identifierIndex - 1);
                if (tType != null && tType.IsLocal)
                {
                    wordBefore = IdentifierScanning.QualifiedIdentifierBefore(code, startIndex - 1);
                }
                else
                {
                    wordBefore = "";
                }
            }
            else
            {
                wordBefore = IdentifierScanning.QualifiedIdentifierBefore(code, identifierIndex - 1);
                startIndex = identifierIndex;
            }
        }
        else
        {
            wordBefore = "";
            startIndex = identifierIndex;
        }

        // Modifier and context exclusions apply only to unprefixed occurrences.
        if (prefix.Length == 0)
        {
            if (wordBefore.Length > 0 && IsModifierKeyword(code, wordBefore, tType, identifier, identifierIndex))
            {
                return true;
            }
            if (IsExcludedByContext(code, tType, isStatement, charAfterIdentifier, identifierIndex, identifier, idEndIndex, wordBefore))
            {
                return true;
            }
        }

        // Statements go through the dot-call test. Expressions with a tType go through the
        // open-word test (locals only) and the call and argument checks, and expressions with a
        // null tType that reach this point are kept.
        if (isStatement)
        {
            if (IsExcludedDotCall(code, charAfterIdentifier, isHandledTypeDefinition, identifierIndex, startIndex, prefix, identifier, scope))
            {
                return true;
            }
        }
        else
        {
            if (tType != null)
            {
                if (tType.IsLocal)
                {
                    if (IsExcludedOpenWord(code, wordBefore, identifier))
                    {
                        return true;
                    }
                }

                if (IsExcludedStatementCall(code, tType, identifierIndex, startIndex, identifier, prefix, charAfterIdentifier, idEndIndex, argTypes, isHandledTypeDefinition, isHandledTypeListDefinition, isHandledScopedEnumDefinition, isArrayOrIndexerMethod, scope))
                {
                    return true;
                }
            }
        }

        return false;
    }
    public static void GetTypeNameAndArrays(ref string code, out string typeName, out string numArrays, out bool isArray, out bool unusedFlag)
    {
        // All outputs start empty; unusedFlag is never set to anything but false.
        typeName = "";
        numArrays = "";
        isArray = false;
        unusedFlag = false;

        // code is trimmed through the ref parameter, so the caller sees the trimmed text even on
        // the early returns.
        code = code.Trim();
        if (code.Length == 0)
        {
            return;
        }

        // Get type and array string by seeing if it has any matching brackets.
        unusedFlag = false;
        char openChar = code[0];
        // Text must start with an identifier character or '('; anything else yields empty outputs
        // without caching.
        if (!IdentifierScanning.IsIdentifierStart(openChar) && openChar != '(')
        {
            return;
        }

        // Check for array types being passed to methods, such as 'methodCall((new int[3, 3]))'
        if (openChar == '(')
        {
            // Text such as "(int)variable", where an identifier follows the first closing bracket,
            // is treated as a cast and left with empty outputs, uncached.
            int closeBracketIndex = BracketMatcher.FindClose(code, 0);
            if (closeBracketIndex > -1 && closeBracketIndex < code.Length - 1)
            {
                // This means its like '(int)variable' and can be a cast.
                if (IdentifierScanning.IsIdentifierStart(LineScanner.NextNonSpaceChar(code, closeBracketIndex + 1)))
                {
                    return;
                }
            }
        }

        string workStr = code;
        CachedTypeInfo keyValue;
        // A cache hit restores all three outputs, including empty ones stored earlier.
        if (TypeInfoCache.TryGetValue(code, out keyValue))
        {
            numArrays = keyValue.NumArrays;
            isArray = keyValue.IsArray;
            typeName = keyValue.TypeName;
            return;
        }
        {

            // A trailing index group is cut off, so "arr[0]" becomes "arr". If its opening bracket
            // is at 0 or not found, the method returns empty outputs without caching.
            if (workStr.EndsWith(']'))
            {
                int i_Open = BracketMatcher.FindOpenBeforeIndexGroups(workStr, workStr.Length - 1);
                if (i_Open > 0)
                {
                    workStr = workStr.Substring(0, i_Open).TrimEnd();
                }
                else
                {
                    return;
                }
            }

            // Remove all open parens - No need for checking casts.
            if (workStr.EndsWith(')'))
            {
                // A trailing argument list is cut off, so "obj.Get(1)" becomes "obj.Get". An
                // opening bracket at 0 or missing stops with empty outputs.
                int i_Open = BracketMatcher.FindOpen(workStr, workStr.Length - 1);
                if (i_Open > 0)
                {
                    workStr = workStr.Substring(0, i_Open).TrimEnd();
                }
                else
                {
                    return;
                }
            }

            // Remove generic arguments.
            if (workStr.Length > 0 && workStr.EndsWith('>'))
            {
                // A trailing generic argument list is cut off when its '<' is found; otherwise the
                // text is kept.
                int i_Open = BracketMatcher.FindTypeArgumentsOpen(workStr, workStr.Length - 1);
                if (i_Open > -1)
                {
                    workStr = workStr.Substring(0, i_Open).TrimEnd();
                }
            }

            // Check for .Value field -------
            int lastDotIndex = LineScanner.LastIndexOfWord(workStr, '.', -1);
            // The dot used is the one LastIndexOfWord reports; dotted and plain text take separate
            // paths below.
            if (lastDotIndex > -1)
            {
                // Dotted text that the user-table lookup accepts as a whole becomes the type name
                // unchanged and is cached.
                if (UserSymbolTable._g2258.Copyright_LorriVik_g1671(workStr))
                {
                    typeName = workStr;
                    TypeInfoCache.TryAdd(code, new CachedTypeInfo(numArrays, isArray, typeName));
                    return;
                }
                string lastMember = workStr.Substring(lastDotIndex + 1);
                // When the operand after the last dot is exactly the trailing member, the type
                // name is the identifier at that member's start. numArrays then receives the
                // operand before the dot (text, not a count), so "a.b" gives "b" and "a".
                if (LineExpressions.OperandAfter(workStr, lastDotIndex, Precedence.None) == lastMember)
                {
                    typeName = IdentifierScanning.IdentifierAt(lastMember, 0);

                    numArrays = LineExpressions.OperandBefore(workStr, lastDotIndex, Precedence.None);
                    if (numArrays.Length > 0)
                    {
                        // If the operand before the dot is shorter than all the text before it, as
                        // in "x + a.b", the expression is not a plain chain. The type name is
                        // cleared and the result cached with isArray still false.
                        if (numArrays.Length < workStr.AsSpan().Slice(0, lastDotIndex).Length)
                        {
                            typeName = "";
                            TypeInfoCache.TryAdd(code, new CachedTypeInfo(numArrays, isArray, typeName));
                            return;
                        }
                        // A plain chain sets isArray. A parenthesized leading operand with text
                        // after its closing bracket is reduced to that text.
                        isArray = true;
                        if (numArrays[0] == '(' && LineScanner.NextNonSpaceChar(numArrays, 0) != '(')
                        {
                            int leftClsBrkt = BracketMatcher.FindClose(numArrays, 0);

                            if (leftClsBrkt > -1 && leftClsBrkt != numArrays.Length - 1 && leftClsBrkt + 1 < numArrays.Length)
                            {
                                numArrays = numArrays.Substring(leftClsBrkt + 1).Trim();
                            }
                        }
                    }
                }
            }
            else if (LineExpressions.OperandAfter(workStr, -1, Precedence.None) == workStr)
            {
                // Without a dot, the type name is read only when the whole text is a single
                // operand.
                typeName = IdentifierScanning.IdentifierAt(workStr, 0);
            }
            // Whatever was found, even all-empty, is cached under the trimmed code.
            TypeInfoCache.TryAdd(code, new CachedTypeInfo(numArrays, isArray, typeName));
        }
        return;
    }
    public static bool IsValidMethodCallType(string typeText, int typenamesCount, int maxArrayBrackets, bool handleArrayTypesAsStatic, out bool isArray)
    {
        isArray = false;

        if (typeText.Length == 0)
        {
            return false; // Impossible type.
        }
        // A trailing index group marks the type as an array, even when its opening bracket is at 0
        // and nothing is cut.
        if (typeText.EndsWith(']'))
        {
            int index_OfOpenBracket = BracketMatcher.FindOpenBeforeIndexGroups(typeText, typeText.Length - 1);
            if (index_OfOpenBracket > 0)
            {
                typeText = typeText.Substring(0, index_OfOpenBracket).TrimEnd();
            }
            isArray = true;
        }
        // Only call-shaped text can match; anything not ending in ')' is rejected.
        if (typeText.EndsWith(')'))
        {
            int index_OfOpenBracket = BracketMatcher.FindOpen(typeText, typeText.Length - 1);

            if (index_OfOpenBracket == -1)
            {
                return false; // Impossible type.
            }
            string paramsStr = BracketMatcher.TrimmedContents(typeText, index_OfOpenBracket);
            // An empty argument list is valid only when no array brackets are expected.
            if (paramsStr.Length == 0)
            {
                if (maxArrayBrackets > 0)
                {
                    return false; // No type info to check.
                }
            }
            else
            {
                // Non-empty arguments need known argument type names. For "M(a, b)" with
                // typenamesCount 1 and maxArrayBrackets 1, the 2 pieces pass the minimum but
                // exceed the type count, so the check fails unless handleArrayTypesAsStatic is
                // set.
                if (typenamesCount == 0)
                {
                    return false; // No type info to check.
                }

                List<string> paramsListStr = LineScanner.SplitOutsideLiterals(paramsStr, ',', false);
                if (paramsListStr.Count < maxArrayBrackets)
                {
                    return false; // Too little params, different method call.
                }

                if (paramsListStr.Count > typenamesCount)
                {
                    if (!handleArrayTypesAsStatic)
                    {
                        return false; // Different method call or unhandled call (such as params args).
                    }
                }
            }
        }
        else
        {
            return false; // Impossible type.
        }
        return true;
    }
    public static bool IsValidPropertyType(string typeText, string typeName, out bool isArray)
    {
        isArray = false;
        if (typeText.Length == 0)
        {
            return false; // Impossible type.
        }
        // Array detection works as in IsValidMethodCallType. Call-shaped text is accepted only
        // when _g839 matches the type name against "get" or "Get", and any other text is valid.
        if (typeText.EndsWith(']'))
        {
            int index_OfOpenBracket = BracketMatcher.FindOpenBeforeIndexGroups(typeText, typeText.Length - 1);
            if (index_OfOpenBracket > 0)
            {
                typeText = typeText.Substring(0, index_OfOpenBracket).TrimEnd();
            }
            isArray = true;
        }
        if (typeText.EndsWith(')'))
        {
            if (StringExtensions._g839(typeName, "get") || StringExtensions._g839(typeName, "Get"))
            {
                return true;
            }
            return false; // Impossible type.
        }
        return true;
    }
    public static bool IsValidMemberType(string typeText, out bool isArray)
    {
        isArray = false;
        if (typeText.Length == 0)
        {
            return false; // Impossible type.
        }

        // Array detection works as in IsValidPropertyType, but member text may never end with ')'.
        if (typeText.EndsWith(']'))
        {
            int index_OfOpenBracket = BracketMatcher.FindOpenBeforeIndexGroups(typeText, typeText.Length - 1);
            if (index_OfOpenBracket > 0)
            {
                typeText = typeText.Substring(0, index_OfOpenBracket).TrimEnd();
            }
            isArray = true;
        }
        if (typeText.EndsWith(')'))
        {
            return false; // Impossible type.
        }
        return true;
    }
    /// <summary>
    /// This function is made just to exclude a member variable/method/type call from
    /// converting when it's accessed on a parent class object.
    /// </summary>
    private static bool IsParentClassMember(string code, string bracketsBeforeIdentifier, string identifier, int identifierIndex)
    {
        char chNext;
        // chNext is '\0' when the identifier reaches the end of the code.
        if (identifierIndex + identifier.Length < code.Length)
        {
            chNext = LineScanner.NextNonSpaceChar(code, identifierIndex + identifier.Length);
        }
        else
        {
            chNext = '\0';
        }
        // Calls and assignments never count as parent-class member reads.
        switch (chNext)
        {
            case '(':
                break;
            case '=':
                break;
            default:
                // Other accesses count when the character two places before the identifier is not
                // ')', the name is not ToString or GetEnumerator, and
                // HelperMethodsDeclAndRef.IsDefinedType accepts the prefix, as for "Base.Count".
                if (identifierIndex > 1 && code[identifierIndex - 2] != ')' && identifier != "ToString" && identifier != "GetEnumerator" && HelperMethodsDeclAndRef.IsDefinedType(bracketsBeforeIdentifier))
                {
                    return true;
                }
                break;
        }
        return false;
    }
    public static bool IsTypeMatch(NamespaceCategory scope, string typeToFind, int numArrays, IReadOnlyList<string> typeNames, bool isStatic, string typeName, string memberIdentifier, SymbolOrigin cSType, ConvertedNameInfo tType)
    {
        // typeName is the prefix text from the callers and typeToFind is the caller's expected
        // type, so an empty prefix can never match.
        if (typeName.Length == 0)
        {
            return false; // Return false because you can't find a pattern match if there's no type to check.
        }
        if (isStatic && typeName.EndsWith(')'))
        {
            return false; // Impossible type.
        }

        if (scope == NamespaceCategory.ClassLevel)
        {
            // Static class-level access matches the expected type first, then each entry of
            // typeNames from last to first, through the same ExpressionTypeInference comparison.
            if (isStatic)
            {
                if (ExpressionTypeInference.Copyright_LorriVik_g2141(typeName, typeToFind))
                {
                    return true; // Definitely don't convert, match found.
                }

                if (typeNames != null)
                {
                    for (int i = typeNames.Count - 1; i >= 0; i--)
                    {
                        if (ExpressionTypeInference.Copyright_LorriVik_g2141(typeName, typeNames[i]))
                        {
                            return true;
                        }
                    }
                }
                return false; // Didn't match with either the type to find or an arg type.
            }
            else
            {
                // For instance class-level access, a prefix equal to the first resource string
                // always matches. A prefix equal to the second matches only when typeNames is
                // non-empty.
                if (typeName == AstConversionResources._g1379)
                {
                    return true;
                }
                if (typeName == AstConversionResources._g1380 && typeNames.Count > 0)
                {
                    return true;
                }
                // Otherwise the prefix is split into name, trailing text and brackets. A match
                // against the TypeContext type, or a user-table match using the array count,
                // counts as a match.
                if (ExpressionTypeInference._g164(typeName, out string unhandType, out string unhandAfterIdentifier, out string unhandArrayBrackets, true, false))
                {
                    if (ExpressionTypeInference.Copyright_LorriVik_g2141(unhandType, TypeContext._g2258._g1614))
                    {
                        return true;
                    }
                    // Array brackets are counted only when trailing text followed the name.
                    int numUnhandArrays = unhandAfterIdentifier.Length > 0 ? TypeArgumentLists.Count(unhandArrayBrackets) : 0;
                    if (UserSymbolTable._g2258.Copyright_LorriVik_g1661(unhandType, numUnhandArrays, memberIdentifier, numArrays))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }
        else if (isStatic)
        {
            // Outside class level, a generic static prefix requires numArrays above zero and is
            // reduced to the name before '<'; "List<int>" with numArrays 1 becomes "List". A
            // non-generic prefix requires numArrays to be zero.
            string unhandType;
            if (typeName.EndsWith('>'))
            {
                if (numArrays == 0)
                {
                    return false;
                }
                int indexOfOpenAngle = typeName.IndexOf('<');
                if (indexOfOpenAngle > -1)
                {
                    unhandType = typeName.Substring(0, indexOfOpenAngle).TrimEnd();
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (numArrays > 0)
                {
                    return false;
                }
                unhandType = typeName;
            }
            if (ExpressionTypeInference.Copyright_LorriVik_g2141(unhandType, typeToFind))
            {
                return true;
            }
            if (UserSymbolTable._g2258.Copyright_LorriVik_g1661(unhandType, 0, typeToFind, numArrays))
            {
                return true;
            }

            return false;
        }

        // Split up type name from generic and arrays:
        if (ExpressionTypeInference._g164(typeName, out string openWordType, out string m_AfterIdentifierInLine, out string m_AfterIdentifierInBrackets, false, false))
        {
            // Arrays are separate:
            int numArrayBrackets = m_AfterIdentifierInLine.Length > 0 ? TypeArgumentLists.Count(m_AfterIdentifierInLine) : 0;
            // Generic shapes must agree. A prefix with a bracket part against a tType without type
            // arguments matches only "System.Array", while the reverse never matches. A generic
            // tType matches at once when both sides have arguments or both lack them.
            if (tType != null)
            {
                if (m_AfterIdentifierInBrackets.Length > 0 && tType.TypeArguments.Length == 0)
                {
                    if (typeToFind == "System.Array")
                    {
                        return true;
                    }
                    return false;
                }
                else if (m_AfterIdentifierInBrackets.Length == 0 && tType.TypeArguments.Length > 0)
                {
                    return false;
                }
                else if (tType.IsGeneric)
                {
                    if (m_AfterIdentifierInBrackets.Length == 0 && tType.TypeArguments.Length == 0)
                    {
                        return true;
                    }
                    else if (m_AfterIdentifierInBrackets.Length > 0 && tType.TypeArguments.Length > 0)
                    {
                        return true;
                    }
                }
            }
            else if (m_AfterIdentifierInBrackets.Length > 0)
            {
                // Without a tType, any bracket part on the prefix rules out a match.
                return false;
            }

            // The prefix must carry array brackets exactly when numArrays is non-zero.
            if (numArrays == 0 && m_AfterIdentifierInLine.Length > 0)
            {
                return false;
            }
            if (numArrays > 0 && m_AfterIdentifierInLine.Length == 0)
            {
                return false;
            }
            // After the shape checks, a hit in any of four comparisons counts as a match: a direct
            // name comparison, two user-table lookups and one library lookup.
            if (ExpressionTypeInference.Copyright_LorriVik_g2141(openWordType, typeToFind))
            {
                return true;
            }
            if (UserSymbolTable._g2258.Copyright_LorriVik_g1661(openWordType, numArrayBrackets, typeToFind, numArrays))
            {
                return true;
            }
            if (UserSymbolTable._g2258._g160(openWordType, numArrayBrackets, typeToFind))
            {
                return true;
            }
            if (LibraryTypes._g2258._g160(openWordType, numArrayBrackets, typeToFind))
            {
                return true;
            }
        }
        return false; // No matches or invalid typeName
    }
    /// <summary>
    /// An immutable record of one GetTypeNameAndArrays result, stored in TypeInfoCache.
    /// </summary>
    private sealed class CachedTypeInfo
    {
        /// <summary>
        /// Holds the operand text found before the last dot, not a count.
        /// </summary>
        public string NumArrays { get; } = "";
        public bool IsArray { get; }
        public string TypeName { get; } = "";
        public CachedTypeInfo(string numArrays, bool isArray, string typeName) { NumArrays = numArrays; IsArray = isArray; TypeName = typeName; }
    }
}
