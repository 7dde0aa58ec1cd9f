/*
 * Rewrites single C# lines, and sometimes neighbouring entries of a shared line list, into forms
 * that later conversion steps build on; some results already use Python slice and negative-index
 * syntax. The rewrites cover named arguments, auto-properties, modifiers, attributes, ref keywords
 * and namespace names. Most methods take the line by ref and edit it through index searches with
 * the CSLine, CSString and CSCharacter helpers. The list-based methods insert or overwrite entries
 * in the caller's list, so indexes the caller holds past the current line move.
 * ConvertNamedArguments resolves the called method by reflection, builds one NamedArgument per
 * parameter and passes the argument text to ReorderNamedArguments; constructs that are removed are
 * reported through Progress.IsFunctionNeeded, and many loops return early, with the line partly
 * rewritten, once AppCore.EncounteredUserCancel is set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

internal static partial class CSToPyLogic
{
    /// <summary>
    /// Edits the caller's line list in place and changes nothing when FindDeclarationPattern finds
    /// no pattern at patternIndex. When a scope end is reported, that last line becomes a header
    /// followed by a three-line block that returns the escaped type name. Then the whole word field
    /// on the following lines of the pattern is replaced by that same escaped name.
    /// </summary>
    public static void ConvertStandardFieldDeclaration(string typeName, System.Collections.Generic.List<string> outputLines, int patternIndex, StringBuilder sb)
    {
        int declarationStartIndex, patternEndIndex, scopeEndIndex;
        if (CSDeclarations.FindDeclarationPattern(outputLines, patternIndex, out declarationStartIndex, out patternEndIndex, out scopeEndIndex))
        {
            string escapedType = CSDeclarations.Escape(typeName);

            string baseTypeName;
            string extraChars;
            string genericPart;

            // A scope end of -1 means no block is added. Otherwise the trailing comment is split
            // off first, so TrimEnd(';') reaches the real end of the code, and the comment is
            // carried onto the new return line.
            if (scopeEndIndex > -1)
            {
                string lastLine = outputLines[scopeEndIndex];
                string lastFieldLineTrailingComment;
                CSSpecialCharacter.ParseSpecialCharacters(ref lastLine, out lastFieldLineTrailingComment);
                outputLines[scopeEndIndex] = lastLine.TrimEnd(';');
                string lastLineIndent = CSLine.GetLeadingSpace(outputLines[scopeEndIndex]);
                // The three inserts go at consecutive positions after scopeEndIndex: an open
                // brace, the return line one indent deeper, and a close brace, all at the indent
                // of the trimmed line.
                outputLines.Insert(scopeEndIndex + 1, lastLineIndent + "{");
                if (lastFieldLineTrailingComment.Length > 0)
                {
                    outputLines.Insert(scopeEndIndex + 2, lastLineIndent + CSFormatting.Indent + "return " + escapedType + "; " + CSSpecialCharacter.TemporarySingleLineCommentStartString + lastFieldLineTrailingComment);
                }
                else
                {
                    outputLines.Insert(scopeEndIndex + 2, lastLineIndent + CSFormatting.Indent + "return " + escapedType + ";");
                }
                outputLines.Insert(scopeEndIndex + 3, lastLineIndent + "}");
                // Adds the three inserted lines to patternEndIndex, so the replacement loop below
                // also covers them.
                patternEndIndex += 3;
            }

            // Starts after the declaration line. Blank lines and lines that begin with the
            // temporary comment marker are left alone. On other lines the trailing comment is
            // removed before the word replacement, so a field inside the comment is not touched;
            // the comment is then re-appended behind the marker.
            for (int i = declarationStartIndex + 1; i < patternEndIndex; i++)
            {
                var currentLine = outputLines[i];
                if (!CSLine.IsStringAtIndex(currentLine, 0, CSSpecialCharacter.TemporarySingleLineCommentStartString, true, true) && !string.IsNullOrWhiteSpace(currentLine))
                {
                    string lineTrailingComment;
                    CSSpecialCharacter.ParseSpecialCharacters(ref currentLine, out lineTrailingComment);

                    outputLines[i] = CSLine.ReplaceWord(currentLine, "field", escapedType, true, true);

                    if (lineTrailingComment.Length > 0)
                        outputLines[i] += " " + CSSpecialCharacter.TemporarySingleLineCommentStartString + lineTrailingComment;
                }
            }

            CSSnippet.SplitTypeName(CSDeclarations.NormalizeTypeName(typeName), out baseTypeName, out extraChars, out genericPart);

            CSLine.IndexOfWord(typeName, "static", 0, true);
        }
    }

    /// <summary>
    /// Visits every '[' except one at position 0 and rewrites its content into slice or
    /// negative-index syntax. A range with exactly one '..' becomes start:end, with each '^' turned
    /// into '-' and any ^0 bound dropped: a[1..^2] gives a[1:-2], a[..3] gives a[:3] and a[2..^0]
    /// gives a[2:]. Content containing two '..' is left as written.
    /// </summary>
    public static void ConvertRangeAndIndexOperators(ref string vbCode)
    {
        int openBracketIndex = -1;
        // The search resumes one past the current '['. Rewrites only change text after that '[',
        // so the index stays valid, and brackets nested inside the rewritten content are still
        // visited.
        while ((openBracketIndex = CSLine.IndexOf(vbCode, '[', openBracketIndex + 1)) > -1)
        {
            // A '[' at position 0 has no indexed expression in front of it. Such a bracket is
            // skipped, as is a bracket whose closing bracket cannot be matched.
            if (openBracketIndex > 0)
            {
                int openBracketMatchingClosedBracketIndex = CSCharacter.FindMatchingCloseBracket(vbCode, openBracketIndex);
                if (openBracketMatchingClosedBracketIndex > -1)
                {
                    string bracketContent = CSCharacter.GetScopeContent(vbCode, openBracketIndex, openBracketMatchingClosedBracketIndex);
                    if (bracketContent.Contains(".."))
                    {
                        int indexOfRangeOperator = CSString.IndexOf(bracketContent, "..");
                        if (CSString.IndexOf(bracketContent, "..", indexOfRangeOperator + "..".Length) <= -1)
                        {
                            string rangeStart = bracketContent.Substring(0, indexOfRangeOperator);
                            string rangeEnd = bracketContent.Substring(indexOfRangeOperator + "..".Length);
                            string argumentInPython = "";
                            if (rangeStart != "^0")
                            {
                                argumentInPython += rangeStart.Replace('^', '-');
                            }
                            argumentInPython += ":";
                            if (rangeEnd != "^0")
                            {
                                argumentInPython += rangeEnd.Replace('^', '-');
                            }

                            vbCode = CSString.ReplaceRange(vbCode, openBracketIndex + 1, openBracketMatchingClosedBracketIndex - openBracketIndex - 1, argumentInPython);
                        }
                    }
                    else if (bracketContent.StartsWith('^'))
                    {
                        // Python doesn't allow any white space between a "-" and its index value
                        string indexInVB = bracketContent.TrimStart(new char[] { '^', ' ' });
                        // A single hat index becomes negative only when what follows the hat and
                        // spaces is a numeric literal, so a[^1] gives a[-1]. Something like a[^n]
                        // keeps its '[^' and is caught by the check below.
                        if (CSNumber.IsNumericLiteral(indexInVB))
                        {
                            vbCode = CSString.ReplaceRange(vbCode, openBracketIndex + 1, openBracketMatchingClosedBracketIndex - openBracketIndex - 1, "-" + indexInVB);
                        }
                    }
                }
            }
        }

        // Any '..' still present after the loop, for example in a bracket holding two ranges, is
        // reported as needing the range function. A remaining '..^' or '[^' is reported as needing
        // the index function.
        if (CSLine.IndexOf(vbCode, "..", 0, true) > -1)
        {
            Progress.IsFunctionNeeded(Functions.RangeOperator);
        }

        if (CSLine.IndexOf(vbCode, "..^", 0, true) > -1 || CSLine.IndexOf(vbCode, "[^", 0, true) > -1)
        {
            Progress.IsFunctionNeeded(Functions.IndexOperator);
        }
    }

    public static void ConvertIsPatterns(ref string csCode)
    {
        int isIndex = -1;
        // Each search starts one past the previous is. The expansion inserts a new is later in the
        // text, so a later iteration visits it and handles its not in the same way.
        while ((isIndex = CSLine.IndexOfWord(csCode, "is", isIndex + 1, true)) > -1)
        {
            if (AppCore.EncounteredUserCancel)
                return;

            int nextCharacterIndex = isIndex + "is".Length;

            bool isInvertedVariant;
            if (CSLine.IsStringAtIndex(csCode, nextCharacterIndex, " not", false, true))
            {
                isInvertedVariant = true;
                csCode = csCode.Remove(nextCharacterIndex, " not".Length);
            }
            else
                isInvertedVariant = false;

            // The space is inserted when is ends the text or is directly followed by another
            // character. Either way, the character at nextCharacterIndex is a space before the
            // type is read.
            if (nextCharacterIndex == csCode.Length || csCode[nextCharacterIndex] != ' ')
                csCode = csCode.Insert(nextCharacterIndex, " ");

            string typeString = CSSnippet.GetTypeFromIndex(csCode, nextCharacterIndex, TypeOptions.None);
            if (typeString.Length > 0)
            {
                // The end of the type is found by searching for the type text from
                // nextCharacterIndex. It therefore points just past the first occurrence of that
                // text after is.
                int indexAtEndOfIsType = CSString.IndexOf(csCode, typeString, nextCharacterIndex) + typeString.Length;
                if (CSString.StartsWithText(csCode.Substring(indexAtEndOfIsType).TrimStart(), "@and not"))
                {
                    int indexOfAnd = CSString.IndexOf(csCode, "@and not", indexAtEndOfIsType);
                    string expressionLeftSide = CSSnippet.GetExpressionLeftSideFromIndex(csCode, isIndex, TypeOptions.None);
                    // Only '@and ' is replaced and not stays in place, so the inserted '&& left is
                    // ' is followed by the original not and its type.
                    csCode = CSString.ReplaceRange(csCode, indexOfAnd, "@and ".Length, "&& " + expressionLeftSide.Trim() + " is ");
                }
            }

            // Replacing is with is not restores the not that was removed at the start. isIndex is
            // still correct here because every edit in this iteration happened after the is.
            if (isInvertedVariant)
                csCode = CSString.ReplaceRange(csCode, isIndex, "is".Length, "is not");
        }
    }

    /// <returns>True if the type pattern was rewritten as a comparison.</returns>
    public static bool ConvertSimpleIsPattern(ref string csCode, int isIndex, string typeString, bool isInvertedVariant)
    {
        // Replaces only the two characters of is at isIndex and leaves the pattern text after it
        // unchanged. When typeString passes the numeric-type or char-type test, is becomes == or,
        // when inverted, !=. Any other typeString apart from the null literal returns false with
        // csCode untouched.
        if (CSNumber.IsNumericType(typeString))
        {
            if (isInvertedVariant)
                csCode = CSString.ReplaceRange(csCode, isIndex, "is".Length, "!=");
            else
                csCode = CSString.ReplaceRange(csCode, isIndex, "is".Length, "==");
            return true;
        }

        if (ConversionContext.Instance.IsCharType(typeString))
        {
            if (isInvertedVariant)
                csCode = CSString.ReplaceRange(csCode, isIndex, "is".Length, "!=");
            else
                csCode = CSString.ReplaceRange(csCode, isIndex, "is".Length, "==");
            return true;
        }

        // For the null literal, x is null becomes x == null, while the inverted form writes is not
        // instead of switching to !=.
        if (typeString == CSKeywords.NullLiteral)
        {
            if (isInvertedVariant)
                csCode = CSString.ReplaceRange(csCode, isIndex, "is".Length, "is not");
            else
                csCode = CSString.ReplaceRange(csCode, isIndex, "is".Length, "==");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes the first bracketed block and the spaces after it. The line is expected to contain a
    /// '['; its closing bracket comes from IndexOfCloseBracket, and everything from '[' through
    /// that bracket is dropped.
    /// </summary>
    public static void RemoveAttributes(ref string csCode)
    {
        int openBracketIndex = csCode.IndexOf('[');
        int closeBracketIndex = CSCharacter.IndexOfCloseBracket(csCode, openBracketIndex);

        csCode = csCode.Substring(0, openBracketIndex) + csCode.Substring(closeBracketIndex + 1).TrimStart();
    }

    /// <summary>
    /// Removes a run of attribute blocks that starts at the first '[' and collects each block,
    /// brackets included, in order. After each removal, the next non-space character decides
    /// whether another block follows: [A][B] void F() yields [A] and [B] and leaves void F(). An
    /// unmatched '[' or a cancel returns with the blocks gathered so far.
    /// </summary>
    public static void RemoveAttributes(ref string csCode, out List<string> attributeBlocks)
    {
        attributeBlocks = new System.Collections.Generic.List<string>();

        int openBracketIndex;
        // Searching again from 0 finds the next block, because the text in front of the removed
        // block contains no '['.
        while ((openBracketIndex = csCode.IndexOf('[', 0)) > -1)
        {
            if (AppCore.EncounteredUserCancel)
                return;

            int closeBracketIndex = CSCharacter.FindMatchingCloseBracket(csCode, openBracketIndex);
            if (closeBracketIndex == -1)
                return;

            attributeBlocks.Add(csCode.Substring(openBracketIndex, 1 + closeBracketIndex - openBracketIndex));
            csCode = csCode.Substring(0, openBracketIndex) + csCode.Substring(closeBracketIndex + 1).TrimStart();

            bool isOtherAttributeBlockDirectlyAfter = CSLine.GetNextNonSpaceCharacter(csCode, 0) == '[';
            if (!isOtherAttributeBlockDirectlyAfter)
                break;
        }
    }

    /// <summary>
    /// Looks for a named-argument colon inside a member call. It resolves the called method by
    /// reflection and lets ReorderNamedArguments rewrite the argument list into positional order.
    /// Only the first call that reorders successfully is rewritten. isNamedOrOptionalArgument
    /// becomes true only when a call could not be resolved, and that case is also reported to
    /// Progress.
    /// </summary>
    public static void ConvertNamedArguments(ref string csCode, out bool isNamedOrOptionalArgument)
    {
        isNamedOrOptionalArgument = false;
        // Without a colon the line cannot hold a named argument, so the method returns before any
        // scanning.
        if (csCode.IndexOf(':') == -1)
            return;

        // Under either option, a line that starts with the default keyword, alone or after await,
        // is left unchanged.
        if (ConversionOptions.SkipDefaultCalls)
        {
            if (CSLine.IsStringAtIndex(csCode, 0, CSKeywords.DefaultKeyword, true, true))
                return;
            if (CSLine.IsStringAtIndex(csCode, 0, "await " + CSKeywords.DefaultKeyword, true, true))
                return;
        }
        else if (ConversionOptions.UseCppScopeOperator)
        {
            if (CSLine.IsStringAtIndex(csCode, 0, CSKeywords.DefaultKeyword, true, true))
                return;
            if (CSLine.IsStringAtIndex(csCode, 0, "await " + CSKeywords.DefaultKeyword, true, true))
                return;
        }

        bool couldNotResolveNamedParameters = false;

        int colonIndex = -1;
        while ((colonIndex = CSLine.IndexOf(csCode, ':', colonIndex + 1)) > -1)
        {
            if (AppCore.EncounteredUserCancel)
                return;

            // A colon as the last character has nothing after it and ends the method.
            if (colonIndex == csCode.Length - 1)
                return;

            // A double colon is not a named argument. Stepping over its second character makes the
            // next search start after both colons.
            if (csCode[colonIndex + 1] == ':')
            {
                colonIndex++;
                continue;
            }

            // The colon must sit inside round brackets. A colon outside any call ends the method
            // instead of moving on to the next colon.
            int openRoundBracketIndex = CSCharacter.FindEnclosingOpenBracket(csCode, colonIndex, ScopeType.Round);
            if (openRoundBracketIndex == -1)
                return;

            int ternarySymbolIndex = CSLine.IndexOf(csCode, '?', openRoundBracketIndex);
            // The '?' is searched from the open bracket. A question mark anywhere between that
            // bracket and this colon therefore makes the colon count as part of a conditional
            // expression.
            if (ternarySymbolIndex > -1 && ternarySymbolIndex < colonIndex) // colon belongs to a ternary expression
                continue;

            var functionName = CSWords.GetWordEndingAtIndex(csCode, openRoundBracketIndex - 1);
            if (functionName.Length == 0)
            {
                couldNotResolveNamedParameters = true;
                break;
            }

            // functionNameIndex is the character just before the name, and it must be a '.'. So
            // only member calls such as obj.Run(count: 2) are resolved; a bare Run(count: 2) marks
            // the line as unresolved and stops the scan.
            int functionNameIndex = openRoundBracketIndex - functionName.Length - 1;
            if (functionNameIndex < 1 || csCode.Substring(functionNameIndex, 1) != ".")
            {
                couldNotResolveNamedParameters = true;
                break;
            }

            string caller = CSSnippet.GetExpressionLeftSideFromIndex(csCode, functionNameIndex, TypeOptions.None);
            if (caller.Length == 0)
            {
                couldNotResolveNamedParameters = true;
                break;
            }

            // The caller text is turned into a type name and namespace and looked up in the type
            // cache, loading the type when the cache has no entry. When loading also fails, the
            // code goes straight to the bracket skip below.
            ResolvedType callerType = ConversionContext.Instance.ResolveExpressionType(caller);
            if (callerType == null)
            {
                couldNotResolveNamedParameters = true;
                break;
            }

            TypeEntry callerTypeEntry = TypeCache.Instance.FindType(callerType.Name, callerType.Namespace);
            if (callerTypeEntry == null)
                callerTypeEntry = TypeCache.Instance.LoadType(callerType.Name, callerType.Namespace);
            if (callerTypeEntry != null)
            {
                MethodInfo method = callerTypeEntry.RuntimeType.GetMethod(functionName, ReflectionHelper.AllMembers);
                // && binds tighter than ||, so the method is skipped when it is missing, when it
                // is neither public, protected nor protected internal, or when it has a special
                // name, as accessors and operators do. These continue statements bypass the
                // bracket skip, so the search resumes at the next colon.
                if (method == null || !method.IsPublic && !method.IsFamily && !method.IsFamilyOrAssembly || method.IsSpecialName)
                    continue;

                ParameterInfo[] functionParameterInfo = method.GetParameters();
                if (functionParameterInfo.Length == 0)
                    continue;

                string parenthesizedArgument = CSCharacter.GetBlockContent(csCode, openRoundBracketIndex);
                // A call with more comma-separated terms than the method has parameters is not
                // reordered.
                if (CSLine.SplitTerms(parenthesizedArgument, ',', false).Count > functionParameterInfo.Length)
                    continue;

                List<NamedArgument> namedArguments = new System.Collections.Generic.List<NamedArgument>();
                // Builds one NamedArgument per parameter in declaration order. Each holds the
                // parameter name and, for an optional parameter, its default value text. A
                // required parameter gets an empty default, which ReorderNamedArguments treats as
                // having no fallback.
                for (int i = 0; i < functionParameterInfo.Length; i++)
                {
                    string defaultValue;
                    if (functionParameterInfo[i].IsOptional)
                        defaultValue = ReflectionHelper.GetDefaultValueText(functionParameterInfo[i]);
                    else
                        defaultValue = "";
                    namedArguments.Add(new NamedArgument(functionParameterInfo[i].Name, "", "", "", defaultValue, false, false, new TextBuffer(), false));
                }

                int startLengthArgs = parenthesizedArgument.Length;
                List<int> namedArgumentIndexes;
                bool incorrectlyFormattedNamedArguments;
                // On success, only the text between the brackets is replaced, using the length it
                // had before the rewrite. The scan then stops, so at most one call per line is
                // rewritten.
                if (ReorderNamedArguments(ref parenthesizedArgument, functionParameterInfo.Length, namedArguments, out namedArgumentIndexes, out incorrectlyFormattedNamedArguments))
                {
                    csCode = CSString.ReplaceRange(csCode, openRoundBracketIndex + 1, startLengthArgs, parenthesizedArgument);
                    break;
                }
            }

            // Every colon up to the end of this call belongs to it, so the scan resumes after its
            // ')'. A call whose ')' cannot be found ends the method.
            int closeRoundBracket = CSCharacter.FindMatchingCloseBracket(csCode, openRoundBracketIndex);
            if (closeRoundBracket == -1)
                return;
            colonIndex = closeRoundBracket;
        }
        if (couldNotResolveNamedParameters)
        {
            isNamedOrOptionalArgument = true;
            Progress.IsFunctionNeeded(Functions.CouldNotResolveNamedParameters);
        }
    }

    /// <summary>
    /// Splits a declaration with several declarators into one line per declarator, each using the
    /// type of the first term. For int a, b = 2, c; with trailing name a, the line becomes int a;
    /// and the lines int b = 2; and int c; are inserted right after currentLineIndex. A line with a
    /// single term is left alone.
    /// </summary>
    public static void SplitMultipleDeclarators(ref string originalLine, List<string> vbCode, int currentLineIndex)
    {
        List<string> parameterTerms = CSLine.SplitTerms(originalLine, ',', false);
        if (parameterTerms.Count > 1)
        {
            originalLine = parameterTerms[0].Trim();

            var declaratorName = CSWords.GetWordEndingAtIndex(originalLine, -1);
            string declaratorType = originalLine.Substring(0, originalLine.Length - declaratorName.Length).Trim();
            for (int i = parameterTerms.Count - 1; i > 0; i--) // reverse iterate so that new inserted lines are properly ordered
            {
                string terminatedTerm = declaratorType + " " + parameterTerms[i].Trim();

                // The last term keeps its own semicolon; every other term gets one added.
                if (!terminatedTerm.EndsWith(';'))
                    terminatedTerm += ";";

                vbCode.Insert(currentLineIndex + 1, terminatedTerm);
            }

            originalLine = originalLine + ";";
        }
    }

    /// <summary>
    /// A static member only loses static, through RemoveStaticModifier, and keeps its other
    /// modifiers; static combined with abstract is also reported to Progress. Otherwise public and
    /// abstract are removed, and protected and internal too unless the C++ scope operator option is
    /// on. isStaticFunction tells the caller which of the two paths ran.
    /// </summary>
    public static void RemoveMemberModifiers(ref string vbCode, out bool isStaticFunction)
    {
        if (CSLine.IndexOfWord(vbCode, "static", 0, true) > -1)
        {
            isStaticFunction = true;
            vbCode = CSSpecialCharacter.RemoveStaticModifier(vbCode);

            if (CSLine.IndexOfWord(vbCode, "abstract", 0, true) > -1)
                Progress.IsFunctionNeeded(Functions.StaticAbstractInterfaceMethod);

            return;
        }

        isStaticFunction = false;

        vbCode = CSLine.ReplaceWord(vbCode, "public ", "", false, true);
        vbCode = CSLine.ReplaceWord(vbCode, "abstract ", "", false, true);

        if (!ConversionOptions.UseCppScopeOperator)
        {
            vbCode = CSLine.ReplaceWord(vbCode, "protected ", "", false, true);
            vbCode = CSLine.ReplaceWord(vbCode, "internal ", "", false, true);
            vbCode = CSLine.ReplaceWord(vbCode, "protected internal ", "", false, true);
        }
    }

    /// <summary>
    /// Removes an attribute list written in front of a parenthesised lambda parameter list and
    /// reports the removal to Progress. In f = [Pure] (int x) =&gt; x the block [Pure] is cut out,
    /// and the spaces around it stay.
    /// </summary>
    public static void RemoveLambdaAttributes(ref string line)
    {
        int indexOfLambdaBody = -1;

        // The loop runs while an '=>' is found after index 0, so an arrow at the very start ends
        // it.
        while ((indexOfLambdaBody = CSLine.IndexOf(line, "=>", indexOfLambdaBody + 1, true)) > 0)
        {
            if (AppCore.EncounteredUserCancel)
                return;

            if (CSLine.GetPreviousNonSpaceCharacter(line, indexOfLambdaBody - 1) == ')')
            {
                // The last ')' before the arrow closes the parameter list. The '(' that matches it
                // must be preceded, apart from spaces, by ']' for an attribute to be present.
                int lastClosingRoundBracketIndex = line.LastIndexOf(')', indexOfLambdaBody - 1);
                int openRoundBracketOfLambdaParameters = CSCharacter.FindMatchingOpenBracket(line, lastClosingRoundBracketIndex);
                if (openRoundBracketOfLambdaParameters > -1 && CSLine.GetPreviousNonSpaceCharacter(line, openRoundBracketOfLambdaParameters - 1) == ']')
                {
                    int lastClosingSquareBracketIndex = line.LastIndexOf(']', openRoundBracketOfLambdaParameters - 1);
                    int openSquareBracketIndex = CSCharacter.FindMatchingOpenSquareBracket(line, lastClosingSquareBracketIndex);
                    if (openSquareBracketIndex > -1)
                    {
                        int lengthOfAttributeString = 1 + lastClosingSquareBracketIndex - openSquareBracketIndex;
                        line = line.Remove(openSquareBracketIndex, lengthOfAttributeString);
                        Progress.IsFunctionNeeded(Functions.ExpressionLambdaAttributes);
                        // Moving the arrow index back by the removed length makes the next search
                        // start just after this same arrow.
                        indexOfLambdaBody -= lengthOfAttributeString;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes required only when it comes before the first '=', so the word inside an initializer
    /// to the right of the assignment survives. The removal is reported to Progress.
    /// </summary>
    public static void RemoveRequiredModifier(ref string line)
    {
        int indexOfRequired = CSLine.IndexOfWord(line, "required ", 0, true);
        if (indexOfRequired > -1)
        {
            int indexOfAssignment = CSLine.IndexOf(line, "=", 0, true);
            if (indexOfAssignment == -1 || indexOfRequired < indexOfAssignment)
            {
                Progress.IsFunctionNeeded(Functions.RequiredOperator);
                line = line.Remove(indexOfRequired, "required ".Length);
            }
        }
    }

    public static void ConvertNameOf(ref string line)
    {
        // A line without '(' holds no call, so there is nothing to do.
        if (line.IndexOf('(') == -1)
            return;

        if (ConversionOptions.KeepNameOfAsFunction)
        {
            int startAtIndex = -1;
            while ((startAtIndex = CSLine.IndexOfWord(line, "@nameof(", startAtIndex + 1, true)) > -1)
            {
                if (AppCore.EncounteredUserCancel)
                    return;

                // The '(' used is the first one after the match, which is the one that ends the
                // searched word.
                var indexOfOpenBracket = line.IndexOf('(', startAtIndex);
                var indexOfClosedBracket = CSCharacter.FindMatchingCloseBracket(line, indexOfOpenBracket);
                if (indexOfClosedBracket > -1)
                {
                    var content = CSCharacter.GetScopeContent(line, indexOfOpenBracket, indexOfClosedBracket);
                    if (content.Length > 0 && CSLine.SplitTerms(content, ',', false).Count == 1 && !ConversionContext.Instance.IsUserMethodName("nameof"))
                        line = CSString.ReplaceRange(line, startAtIndex, "@nameof".Length, "NameOf");
                }
            }
            return;
        }

        int nameofIndex = -1;
        while ((nameofIndex = CSLine.IndexOfWord(line, "nameof(", nameofIndex + 1, true)) > -1)
        {
            if (AppCore.EncounteredUserCancel)
                return;

            var indexOfOpenBracket = line.IndexOf('(', nameofIndex);
            var indexOfClosedBracket = CSCharacter.FindMatchingCloseBracket(line, indexOfOpenBracket);
            if (indexOfClosedBracket > -1)
            {
                var content = CSCharacter.GetScopeContent(line, indexOfOpenBracket, indexOfClosedBracket);
                if (content.Length > 0 && CSLine.SplitTerms(content, ',', false).Count == 1 && !ConversionContext.Instance.IsUserMethodName("nameof"))
                {
                    var lastTerm = CSSnippet.GetLastTermInExpression(content);
                    if (lastTerm.Length > 0)
                    {
                        // The replaced length runs from the start of nameof through its ')', so
                        // the entire call text is replaced by the quoted name.
                        line = CSString.ReplaceRange(line, nameofIndex, 1 + indexOfClosedBracket - nameofIndex, "\"" + lastTerm + "\"");
                    }
                }
            }
        }
    }

    /// <returns>True if a base call was found and received the arguments.</returns>
    public static bool InsertBaseArguments(ref string cSCode, string leadingArguments, string trailingArguments, string initializerText)
    {
        // Inserts a space plus the argument text directly after the base keyword of a base( call,
        // in front of its '('. The result is true when any base( was found, even if no text was
        // inserted for it.
        bool foundBaseCall = false;

        // A trailing '}' marks a brace block at the end of the text. A base call before that
        // block's opening brace always gets both argument parts. A call inside the block gets both
        // only when initializerText is non-empty; otherwise it gets only trailingArguments with
        // its first argument removed, and nothing at all when trailingArguments is empty.
        if (cSCode.EndsWith('}'))
        {
            int indexOfLocalInitBlock = cSCode.LastIndexOf('}');
            int indexOfLocalInitStart = CSCharacter.FindMatchingOpenBracket(cSCode, indexOfLocalInitBlock);

            int indexOfParameterInitBase = -1;
            // Each insertion lengthens the text after the keyword, but the next search starts one
            // past the keyword, so the same base( is not matched again.
            while ((indexOfParameterInitBase = CSLine.IndexOfWord(cSCode, CSConstructors.BaseKeyword + "(", indexOfParameterInitBase + 1, true)) > -1)
            {
                foundBaseCall = true;
                if (indexOfParameterInitBase < indexOfLocalInitStart)
                {
                    cSCode = cSCode.Insert(indexOfParameterInitBase + CSConstructors.BaseKeyword.Length, " " + leadingArguments + trailingArguments);
                }
                else if (initializerText.Length > 0)
                {
                    cSCode = cSCode.Insert(indexOfParameterInitBase + CSConstructors.BaseKeyword.Length, " " + leadingArguments + trailingArguments);
                }
                else if (trailingArguments.Length > 0)
                {
                    string shortenedArguments = CSArguments.RemoveLeading(trailingArguments, 1);
                    cSCode = cSCode.Insert(indexOfParameterInitBase + CSConstructors.BaseKeyword.Length, " " + shortenedArguments);
                }
            }
        }
        else if (initializerText.Length == 0)
        {
            // Without a trailing block, and only when initializerText is empty, the first base(
            // that is not inside round brackets receives both argument parts.
            int indexOfBareParameterInitBase = CSLine.IndexOfWord(cSCode, CSConstructors.BaseKeyword + "(", 0, true);
            if (indexOfBareParameterInitBase > -1 && !CSCharacter.IsInsideBrackets(cSCode, indexOfBareParameterInitBase, ScopeType.Round))
            {
                foundBaseCall = true;
                cSCode = cSCode.Insert(indexOfBareParameterInitBase + CSConstructors.BaseKeyword.Length, " " + leadingArguments + trailingArguments);
            }
        }

        return foundBaseCall;
    }

    /// <summary>
    /// Turns a static or const field into a static readonly one and adds the default access
    /// modifier when the line has none. public static int Max = 5; becomes public static readonly
    /// int Max = 5;. In const int Max = 5; the default modifier is added in front and const is
    /// replaced by static readonly. A line that already says static readonly only gets the modifier
    /// check.
    /// </summary>
    public static void ConvertConstantDeclaration(ref string csCode)
    {
        if (CSDeclarations.GetAccessModifier(csCode).Length == 0)
            csCode = CSLine.GetLeadingSpace(csCode) + CSKeywords.DefaultAccessModifier + " " + csCode.TrimStart();

        if (CSLine.IndexOfWord(csCode, "static readonly", 0, true) == -1)
        {
            int indexOfStaticKeyWord = CSLine.IndexOfWord(csCode, "static", 0, true);
            if (indexOfStaticKeyWord > -1)
            {
                csCode = CSString.ReplaceRange(csCode, indexOfStaticKeyWord, "static".Length, "static readonly");
                // Returning here leaves any const on the same line untouched.
                return;
            }

            int indexOfConstKeyWord = CSLine.IndexOfWord(csCode, "const", 0, true);
            if (indexOfConstKeyWord > -1)
            {
                csCode = CSString.ReplaceRange(csCode, indexOfConstKeyWord, "const".Length, "static readonly");
            }
        }
    }

    /// <summary>
    /// Turns a using declaration such as using var f = Open(); into a using statement whose body is
    /// the rest of the declaration group. The line becomes using (var f = Open()), and the
    /// following lines up to the end of the group are indented and wrapped in braces. Lines already
    /// written as using( or recognised as using statements are left alone, as is a declaration
    /// whose group end is not found.
    /// </summary>
    public static void ConvertUsingDeclaration(ref string csCode, List<string> outputLines, int currentLineIndex)
    {
        int ignore;
        if (!CSString.StartsWithText(CSString.RemoveWhitespace(csCode), CSKeywords.UsingKeyword + "(") && !CSUsing.IsUsingStatement(csCode, outputLines, currentLineIndex, out ignore))
        {
            int indexOfEndOfStatementDeclarator = CSDeclarations.FindEndOfDeclarationGroup(outputLines, currentLineIndex);

            if (indexOfEndOfStatementDeclarator > -1)
            {
                int usingKeywordEndIndex = CSString.IndexOf(csCode, "using ") + "using ".Length;
                var decorations = CSLine.GetLeadingSpace(csCode);
                // Trailing semicolons and spaces are trimmed so the declaration fits inside the
                // parentheses.
                csCode = decorations + "using (" + csCode.Substring(usingKeywordEndIndex).TrimEnd(new char[] { ';', ' ' }) + ")";

                // line indentation
                for (int i = currentLineIndex + 1; i <= indexOfEndOfStatementDeclarator; i++)
                    outputLines[i] = CSFormatting.Indent + outputLines[i];
                // The closing brace is inserted first. Inserting the opening brace first would
                // push the group end down by one and place the '}' one line too early.
                outputLines.Insert(indexOfEndOfStatementDeclarator + 1, decorations + "}");
                outputLines.Insert(currentLineIndex + 1, decorations + "{");
            }
        }
    }

    /// <summary>
    /// Replaces System.Nullable&lt;T&gt; with plain T when T's base name is a reference type
    /// according to DotNetLibraryTypes; value types keep the wrapper. For
    /// System.Nullable&lt;string&gt; the line gets string. Unless progress logging is limited,
    /// ConversionOutput.ModifiedSource has the same text replaced by string?, and the case is
    /// reported to Progress.
    /// </summary>
    public static void ConvertNullableReferenceTypes(ref string csCode)
    {
        int nullableTypeIndex = -1;
        // The replacement is shorter than the matched text and starts at the same index, so
        // resuming one past it skips no later wrapper.
        while ((nullableTypeIndex = CSLine.IndexOfWord(csCode, "System.Nullable<", nullableTypeIndex + 1, true)) > -1)
        {
            if (AppCore.EncounteredUserCancel)
                return;

            int indexOfOpenAngleBracket = csCode.IndexOf('<', nullableTypeIndex);
            int indexOfCloseAngleBracket = CSCharacter.FindMatchingCloseAngleBracket(csCode, indexOfOpenAngleBracket);
            if (indexOfCloseAngleBracket > -1)
            {
                string arg = CSCharacter.GetScopeContent(csCode, indexOfOpenAngleBracket, indexOfCloseAngleBracket);
                string typeNameFirst;
                string extraChars;
                string typeNameSecond;
                // Only the first part returned by SplitTypeName is tested, so the decision rests
                // on the base name of the type argument.
                CSSnippet.SplitTypeName(arg, out typeNameFirst, out extraChars, out typeNameSecond);
                if (DotNetLibraryTypes.IsReferenceType(typeNameFirst))
                {
                    csCode = CSString.ReplaceRange(csCode, nullableTypeIndex, 1 + indexOfCloseAngleBracket - nullableTypeIndex, arg);
                    if (!Shared.Instance.LimitProgressLogging)
                    {
                        ConversionOutput.ModifiedSource = ConversionOutput.ModifiedSource.Replace("System.Nullable<" + arg + ">", arg + "?");
                        Progress.IsFunctionNeeded(Functions.NullableReferenceType);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Joins a multi-line auto-property into one line. The line must be a header without '{', ';'
    /// or a parameter list, followed by a '{' line, one or two get; or set; lines, and a closing
    /// '}', '};' or '} = value'. A header int Count followed by {, get;, set; and } becomes int
    /// Count {get;set;}, and the consumed lines are overwritten with the marker ignore. Accessors
    /// carrying attributes are expanded into empty bodies instead.
    /// </summary>
    public static void CollapseAutoProperty(ref string line, List<string> csLines, int lineIndex, ref string decorationLog)
    {
        // At least three lines must follow the header, which is enough for the brace, one accessor
        // and the closing brace.
        if (lineIndex + 3 < csLines.Count)
        {
            if (line.AsSpan().Trim().Length > 1 && CSLine.IndexOf(line, '{', 0) == -1 && CSLine.IndexOf(line, ';', 0) == -1)
            {
                // A leading attribute is allowed, but a '(' after it, or a missing ']', means the
                // line is not a property header. Without an attribute, any '(' rules the line out.
                if (CSLine.IsStringAtIndex(line, 0, '[', true))
                {
                    int openSquareBracket = line.IndexOf('[');
                    int closeSquareBracket = CSCharacter.IndexOfCloseBracket(line, openSquareBracket);
                    if (closeSquareBracket == -1 || line.IndexOf('(', closeSquareBracket) > -1)
                        return;
                }
                else if (line.IndexOf('(') > -1)
                    return;

                // Each read takes the next code line and splits off its trailing comment. Only the
                // comment of the last line read reaches the decoration log.
                int indexOfLastLineInDeclaratorBlock = CSSnippet.GetNextCodeLineIndex(csLines, lineIndex + 1);
                if (indexOfLastLineInDeclaratorBlock == -1)
                    return;
                string nextLineInCode = csLines[indexOfLastLineInDeclaratorBlock].Trim();
                string trailingComment;
                CSSpecialCharacter.ParseSpecialCharacters(ref nextLineInCode, out trailingComment);

                if (nextLineInCode == "{" && indexOfLastLineInDeclaratorBlock + 1 < csLines.Count)
                {
                    string header = line + " {";
                    indexOfLastLineInDeclaratorBlock = CSSnippet.GetNextCodeLineIndex(csLines, indexOfLastLineInDeclaratorBlock + 1);
                    if (indexOfLastLineInDeclaratorBlock == -1)
                        return;
                    nextLineInCode = csLines[indexOfLastLineInDeclaratorBlock].Trim();
                    CSSpecialCharacter.ParseSpecialCharacters(ref nextLineInCode, out trailingComment);

                    // 'get ;' is normalised to 'get;' before the end test, so both spellings count
                    // as an accessor. The getter is tested first; the setter test runs only when
                    // the first accessor is not a getter.
                    nextLineInCode = CSLine.Replace(nextLineInCode, CSKeywords.GetKeyword + " ;", CSKeywords.GetKeyword + ";", false, true);
                    bool hasGetter = CSLine.EndsWithAtIndex(nextLineInCode, nextLineInCode.Length - 1, CSKeywords.GetKeyword + ";", false, true);
                    bool hasSetter;
                    if (hasGetter)
                        hasSetter = false;
                    else
                    {
                        nextLineInCode = CSLine.Replace(nextLineInCode, CSKeywords.SetKeyword + " ;", CSKeywords.SetKeyword + ";", false, true);
                        hasSetter = CSLine.EndsWithAtIndex(nextLineInCode, nextLineInCode.Length - 1, CSKeywords.SetKeyword + ";", false, true);
                    }

                    if ((hasGetter | hasSetter) && indexOfLastLineInDeclaratorBlock + 1 < csLines.Count)
                    {
                        bool accessorHasAttribute = false;
                        int firstAccessorIndex = indexOfLastLineInDeclaratorBlock;
                        // An accessor line starting with '[' carries an attribute, which switches
                        // to the expansion path further down.
                        if (nextLineInCode.StartsWith('['))
                            accessorHasAttribute = true;
                        header += nextLineInCode;

                        indexOfLastLineInDeclaratorBlock = CSSnippet.GetNextCodeLineIndex(csLines, indexOfLastLineInDeclaratorBlock + 1);
                        if (indexOfLastLineInDeclaratorBlock == -1)
                            return;
                        nextLineInCode = csLines[indexOfLastLineInDeclaratorBlock].Trim();
                        CSSpecialCharacter.ParseSpecialCharacters(ref nextLineInCode, out trailingComment);

                        int secondAccessorIndex = -1;
                        // The second accessor is looked for only as the opposite kind of the
                        // first. So get; set; and set; get; are both accepted, while a second line
                        // of the same kind is not taken as an accessor.
                        if (hasGetter)
                        {
                            nextLineInCode = CSLine.Replace(nextLineInCode, CSKeywords.SetKeyword + " ;", CSKeywords.SetKeyword + ";", false, true);
                            hasSetter = CSLine.EndsWithAtIndex(nextLineInCode, nextLineInCode.Length - 1, CSKeywords.SetKeyword + ";", false, true);
                            if (hasSetter)
                            {
                                secondAccessorIndex = indexOfLastLineInDeclaratorBlock;
                                if (nextLineInCode.StartsWith('['))
                                    accessorHasAttribute = true;
                            }
                        }
                        else if (hasSetter)
                        {
                            nextLineInCode = CSLine.Replace(nextLineInCode, CSKeywords.GetKeyword + " ;", CSKeywords.GetKeyword + ";", false, true);
                            hasGetter = CSLine.EndsWithAtIndex(nextLineInCode, nextLineInCode.Length - 1, CSKeywords.GetKeyword + ";", false, true);
                            if (hasGetter)
                            {
                                secondAccessorIndex = indexOfLastLineInDeclaratorBlock;
                                if (nextLineInCode.StartsWith('['))
                                    accessorHasAttribute = true;
                            }
                        }

                        if (accessorHasAttribute)
                        {
                            // accessors with attributes keep their own bodies
                            string accessorIndent = CSLine.GetLeadingSpace(csLines[firstAccessorIndex]);
                            // The second accessor is expanded first, so the two lines inserted for
                            // it, which lie below the first accessor, do not shift
                            // firstAccessorIndex. Each accessor loses its ';' and gets an empty
                            // brace pair at the first accessor's indent. The modifier keyword is
                            // then removed from the header, and no line is marked ignore.
                            if (secondAccessorIndex > -1)
                            {
                                csLines[secondAccessorIndex] = csLines[secondAccessorIndex].TrimEnd(';');
                                csLines.Insert(secondAccessorIndex + 1, accessorIndent + "{");
                                csLines.Insert(secondAccessorIndex + 2, accessorIndent + "}");
                            }
                            csLines[firstAccessorIndex] = csLines[firstAccessorIndex].TrimEnd(';');
                            csLines.Insert(firstAccessorIndex + 1, accessorIndent + "{");
                            csLines.Insert(firstAccessorIndex + 2, accessorIndent + "}");
                            line = CSLine.ReplaceWord(line, CSKeywords.ModifierKeyword + " ", "", false, true);
                            return;
                        }

                        // With both accessors found, the second is appended and the next line read
                        // is the one expected to close the block. With only one accessor, the line
                        // already read is that candidate.
                        if (hasGetter & hasSetter)
                        {
                            header += nextLineInCode;
                            indexOfLastLineInDeclaratorBlock = CSSnippet.GetNextCodeLineIndex(csLines, indexOfLastLineInDeclaratorBlock + 1);
                            if (indexOfLastLineInDeclaratorBlock == -1)
                                return;
                            nextLineInCode = csLines[indexOfLastLineInDeclaratorBlock].Trim();
                            CSSpecialCharacter.ParseSpecialCharacters(ref nextLineInCode, out trailingComment);
                        }

                        // A '}' or '};' closes the header with a plain brace, while a closing line
                        // with an initializer is appended as written: '} = 5;' after the accessors
                        // gives int Count {get;set;} = 5;.
                        bool isClosingBrace = nextLineInCode == "}" || nextLineInCode == "};";
                        bool isClosingBraceWithInitializer = !isClosingBrace && CSString.StartsWithText(CSString.RemoveWhitespace(nextLineInCode), "}=");
                        if (isClosingBrace | isClosingBraceWithInitializer)
                        {
                            if (isClosingBrace)
                                line = header + "}";
                            else
                                line = header + nextLineInCode;

                            // A trailing comment from the last line read is added to
                            // decorationLog, separated by ' - ' when the log already holds text.
                            if (trailingComment.Length > 0)
                            {
                                if (decorationLog.Length > 0)
                                    decorationLog = decorationLog + " - " + trailingComment;
                                else
                                    decorationLog = trailingComment;
                            }

                            // Every line from the one after the header through the closing brace
                            // is overwritten with the ignore marker rather than removed. The list
                            // keeps its length, so lineIndex and the caller's indexes stay valid.
                            for (int i = lineIndex + 1; i <= indexOfLastLineInDeclaratorBlock; i++)
                                csLines[i] = "ignore";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unwraps checked(...) and unchecked(...) so that only the inner expression remains: checked(a
    /// + b) becomes a + b. Each kind that is present is reported to Progress once per line.
    /// </summary>
    public static void RemoveCheckedExpressions(ref string csCode, out bool anyConversionPerformed)
    {
        anyConversionPerformed = false;

        if (CSLine.IndexOfWord(csCode, "checked(", 0, true) > -1)
        {
            Progress.IsFunctionNeeded(Functions.NoEquivalentToChecked);

            int funcIndex = -1;
            // A wrapper with no matching ')' stays in place, and the search moves past it.
            while ((funcIndex = CSLine.IndexOfWord(csCode, "checked(", funcIndex + 1, true)) > -1)
            {
                var startBracket = csCode.IndexOf('(', funcIndex);
                var endBracket = CSCharacter.FindMatchingCloseBracket(csCode, startBracket);
                if (endBracket > -1)
                {
                    // Removing the ')' before the prefix keeps endBracket valid. The prefix lies
                    // in front of it and would otherwise shift it left by the prefix length.
                    csCode = csCode.Remove(endBracket, 1); // close first
                    csCode = csCode.Remove(funcIndex, "checked(".Length);
                }
            }
        }

        if (CSLine.IndexOfWord(csCode, "unchecked(", 0, true) > -1)
        {
            Progress.IsFunctionNeeded(Functions.NoEquivalentToUnchecked);
            anyConversionPerformed = true;

            int funcIndex = -1;
            while ((funcIndex = CSLine.IndexOfWord(csCode, "unchecked(", funcIndex + 1, true)) > -1)
            {
                var startBracket = csCode.IndexOf('(', funcIndex);
                var endBracket = CSCharacter.FindMatchingCloseBracket(csCode, startBracket);
                if (endBracket > -1)
                {
                    csCode = csCode.Remove(endBracket, 1);
                    csCode = csCode.Remove(funcIndex, "unchecked(".Length);
                }
            }
        }
    }

    /// <summary>
    /// Removes the first readonly and its following space, unless it appears after the first '(' or
    /// is directly followed by '('. readonly struct Point becomes struct Point and returns true. In
    /// void M(readonly ...) or readonly (...) the line is unchanged and false is returned.
    /// </summary>
    public static bool RemoveReadOnlyModifier(ref string csCode)
    {
        bool readOnlyStructDeclarator = false;

        var indexOfReadOnly = CSLine.IndexOfWord(csCode, "readonly ", 0, true);
        if (indexOfReadOnly > -1)
        {
            var indexOfFunctionBracket = csCode.IndexOf('(');
            if (indexOfFunctionBracket > -1)
            {
                if (indexOfReadOnly > indexOfFunctionBracket)
                    return readOnlyStructDeclarator;
                else if (CSLine.GetNextNonSpaceCharacter(csCode, indexOfReadOnly + "readonly".Length) == '(')
                    return readOnlyStructDeclarator;
            }

            csCode = csCode.Remove(indexOfReadOnly, "readonly ".Length); // includes the whitespace after it
            readOnlyStructDeclarator = true;
        }

        return readOnlyStructDeclarator;
    }

    /// <summary>
    /// Takes the text between a call's brackets and rebuilds it as positional arguments in
    /// parameter order. Every named argument must match a parameter name; otherwise the text is
    /// restored, incorrectlyFormattedNamedArguments is set and false is returned. A parameter
    /// without a named value takes the positional argument at its own position, or else its default
    /// text. The first parameter that has neither ends the list.
    /// </summary>
    public static bool ReorderNamedArguments(ref string csCode, int functionParameterCount, IReadOnlyList<NamedArgument> functionArguments, out List<int> namedArgumentIndexes, out bool incorrectlyFormattedNamedArguments)
    {
        namedArgumentIndexes = null;
        incorrectlyFormattedNamedArguments = false;

        string savedRawLine = csCode;
        if (CSLine.IndexOf(csCode, ':', 0) > -1)
        {
            // here we are essentially removing spaces and going from "a : 5, c : 6" to "a: 5, c: 6"
            csCode = CSLine.Replace(csCode, " :", ":", true, true);
            List<string> args = CSLine.SplitTerms(csCode, ',', false);
            string csInvocation = "";

            int namedInvocationCount = 0;
            namedArgumentIndexes = new System.Collections.Generic.List<int>();
            // namedArgumentIndexes receives the parameter position of each named argument and -1
            // for each positional one. A colon part whose name contains '?' is treated as a
            // conditional and adds no entry. Under UseCppScopeOperator, a '::' part also adds no
            // entry.
            for (int i = 0; i < args.Count; i++)
            {
                args[i] = args[i].Trim();
                int colonIndex = CSLine.IndexOf(args[i], ':', 0);
                if (colonIndex > -1)
                {
                    if (!ConversionOptions.UseCppScopeOperator || args[i][colonIndex + 1] != ':')
                    {
                        var name = args[i].Substring(0, colonIndex).Trim();
                        if (name.IndexOf('?') <= -1)
                        {
                            bool found = false;
                            for (int j = 0; j < functionParameterCount; j++)
                            {
                                if (functionArguments[j]._name == name)
                                {
                                    found = true;
                                    namedArgumentIndexes.Add(j);
                                    break;
                                }
                            }
                            if (found == false)
                            {
                                incorrectlyFormattedNamedArguments = true;
                                csCode = savedRawLine;
                                return false;
                            }
                            namedInvocationCount++;
                        }
                    }
                }
                else
                    namedArgumentIndexes.Add(-1);
            }

            if (namedInvocationCount == 0) // invocation had no named arguments
            {
                csCode = savedRawLine;
                return false;
            }

            // Suppose the parameters are (a, b = 2, c = 3) with default text 2 and 3, and the text
            // is 1, c: 5. Then a takes the positional 1, b's position holds the named c: 5 so b
            // takes its default 2, and c takes 5. The result is 1, 2, 5.
            for (int i = 0; i < functionParameterCount; i++)
            {
                var parameterName = functionArguments[i]._name;
                bool found = false;
                for (int j = 0; j < args.Count; j++)
                {
                    if (CSLine.IsStringAtIndex(args[j], 0, parameterName + ":", false, true))
                    {
                        csInvocation += args[j].Substring(parameterName.Length + ":".Length).Trim();
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    bool isPositionalArgument = false;
                    if (args.Count > i)
                    {
                        int indexOfColon = CSLine.IndexOf(args[i], ":", 0, true);
                        int indexOfQuestionMark = CSLine.IndexOf(args[i], '?', 0);

                        // An argument counts as positional when it has no colon, or when a '?'
                        // comes before the colon so that the colon belongs to a conditional.
                        if (indexOfColon <= -1 || (indexOfQuestionMark != -1 && indexOfQuestionMark <= indexOfColon))
                        {
                            isPositionalArgument = true;
                            csInvocation += args[i];
                        }
                    }

                    if (!isPositionalArgument)
                    {
                        // With no positional value and no default, the loop stops, and nothing is
                        // emitted for this parameter or any later one.
                        if (functionArguments[i].DefaultValue.Length <= 0)
                            break;
                        csInvocation += functionArguments[i].DefaultValue;
                    }
                }

                csInvocation += ", ";
            }

            // Every value was followed by ', ', so trimming commas and spaces from the end removes
            // the last separator.
            csCode = csInvocation.TrimEnd(new char[] { ',', ' ' });
            return true;
        }

        return false;
    }

    /// <summary>
    /// Strips ref and readonly from a ref local declaration at the start of the line, as well as
    /// ref after an assignment, and reports each case to Progress. ref int x = ref arr[0]; becomes
    /// int x = arr[0];. The two combined prefixes are tested before the bare ref, so that ref
    /// readonly is removed as a whole.
    /// </summary>
    public static void RemoveRefKeywords(ref string csCode)
    {
        if (CSLine.IsStringAtIndex(csCode, 0, CSKeywords.RefKeyword + " " + CSKeywords.ReadOnlyKeyword, true, true))
        {
            // The leading spaces are put back in front of the text that follows the prefix, so the
            // indentation is kept.
            csCode = CSLine.GetLeadingSpace(csCode) + csCode.TrimStart().Substring((CSKeywords.RefKeyword + " " + CSKeywords.ReadOnlyKeyword + " ").Length);
            csCode = CSLine.Replace(csCode, "= ref ", "= ", false, true);
            csCode = CSLine.Replace(csCode, "=ref ", "= ", false, true);
            Progress.IsFunctionNeeded(Functions.RefReturnLocalOrMethodCall);
            return;
        }

        if (CSLine.IsStringAtIndex(csCode, 0, CSKeywords.ReadOnlyKeyword + " " + CSKeywords.RefKeyword, true, true))
        {
            csCode = CSLine.GetLeadingSpace(csCode) + csCode.TrimStart().Substring((CSKeywords.ReadOnlyKeyword + " " + CSKeywords.RefKeyword + " ").Length);
            csCode = CSLine.Replace(csCode, "= ref ", "= ", false, true);
            csCode = CSLine.Replace(csCode, "=ref ", "= ", false, true);
            Progress.IsFunctionNeeded(Functions.RefReturnLocalOrMethodCall);
            return;
        }

        if (CSLine.IsStringAtIndex(csCode, 0, CSKeywords.RefKeyword + " ", true, true))
        {
            csCode = CSLine.GetLeadingSpace(csCode) + csCode.TrimStart().Substring((CSKeywords.RefKeyword + " ").Length);
            csCode = CSLine.Replace(csCode, "= ref ", "= ", false, true);
            csCode = CSLine.Replace(csCode, "=ref ", "= ", false, true);
            Progress.IsFunctionNeeded(Functions.RefReturnLocalOrMethodCall);
            return;
        }

        // Without a ref prefix, only the first '= ref ' is rewritten; for example, x = ref y;
        // becomes x = y;.
        int indexOfRefReturn = CSLine.IndexOf(csCode, "= " + CSKeywords.RefKeyword + " ", 0, true);
        if (indexOfRefReturn > -1)
        {
            csCode = CSString.ReplaceRange(csCode, indexOfRefReturn, ("= " + CSKeywords.RefKeyword + " ").Length, "= ");
            Progress.IsFunctionNeeded(Functions.RefReturnLocalOrMethodCall);
        }
    }

    /// <summary>
    /// Finds array initializers, meaning a '{' preceded by ']' as in new string[] { a, b }. For
    /// each one it reads the element type in front of the '[' and passes the braces to
    /// ApplyStringConversionToVariableDeclaration. The loop stops at the first '{' that is not
    /// preceded by ']', so initializers after that point on the line are not visited.
    /// </summary>
    public static void ConvertArrayInitializers(ref string csCode)
    {
        int indexOfOpeningCurlyBracket = -1;
        while ((indexOfOpeningCurlyBracket = CSLine.IndexOf(csCode, "{", indexOfOpeningCurlyBracket + 1, true)) > -1
            && CSLine.GetPreviousNonSpaceCharacter(csCode, indexOfOpeningCurlyBracket - 1) == ']')
        {
            if (AppCore.EncounteredUserCancel)
                return;

            int indexOfClosingSquareBracket = csCode.LastIndexOf(']', indexOfOpeningCurlyBracket - 1);
            int indexOfOpeningSquareBracket = CSCharacter.FindMatchingOpenSquareBracket(csCode, indexOfClosingSquareBracket);
            if (indexOfOpeningSquareBracket > -1)
            {
                // An empty type means no type name stands in front of the '[', and the braces are
                // left alone.
                string type = CSWords.GetTypeEndingAtIndex(csCode, indexOfOpeningSquareBracket - 1).TrimEnd();
                if (type.Length > 0)
                {
                    int indexOfClosingCurlyBracket = CSCharacter.FindMatchingCloseBracket(csCode, indexOfOpeningCurlyBracket);
                    ApplyStringConversionToVariableDeclaration(ref csCode, type, VariableType.ArrayType, indexOfOpeningCurlyBracket, ref indexOfClosingCurlyBracket);
                }
            }
        }
    }

    /// <summary>
    /// Rewrites each element of the brace content at openingBracketIndex through a
    /// CSStringConversionScheme built from typeString. Array and list elements are converted whole,
    /// with arrays recursing into nested brace groups. Dictionary elements must be {key, value}
    /// pairs, and only the value is converted. Any element that breaks these shapes sets logWarning
    /// and leaves csCode unchanged; otherwise changed content replaces the old content and
    /// closingBracketIndex is updated.
    /// </summary>
    public static void ApplyStringConversionToVariableDeclaration(ref string csCode, string typeString, VariableType variableType, int openingBracketIndex, ref int closingBracketIndex)
    {
        if (typeString.Length == 0)
        {
            return;
        }

        var typeContent = CSCharacter.GetScopeContent(csCode, openingBracketIndex);
        if (typeContent.Length > 0)
        {
            var replacementScheme = new CSStringConversionScheme(typeString, "", "");
            var replacements = CSLine.SplitTerms(typeContent, ',', false);
            string arguments = "";
            bool logWarning = false;
            for (int i = 0; i < replacements.Count; i++)
            {
                if (i > 0)
                    arguments += ", ";

                string trimmedVbCode = replacements[i].Trim();
                List<string> forwardList;
                string argument;
                // A nested array initializer such as {1, 2} inside {{1, 2}, {3}} is converted on
                // its own text by a recursive call. The call spans from its own '{' to its last
                // character, and the result is appended whole.
                if (variableType == VariableType.ArrayType && trimmedVbCode.EndsWith('}'))
                {
                    int trimmedEndIndex = trimmedVbCode.Length - 1;
                    int openCurlyBracketIndex = CSCharacter.FindMatchingOpenBracket(trimmedVbCode, trimmedEndIndex);
                    if (AppCore.EncounteredUserCancel)
                        return;
                    ApplyStringConversionToVariableDeclaration(ref trimmedVbCode, typeString, variableType, openCurlyBracketIndex, ref trimmedEndIndex);
                    arguments += trimmedVbCode;
                }
                else
                {
                    // A list element wrapped in braces, or a dictionary element not wrapped in
                    // braces at both ends, stops the conversion.
                    if (variableType == VariableType.ListType && trimmedVbCode.StartsWith('{'))
                    {
                        logWarning = true;
                        break;
                    }
                    if (variableType == VariableType.DictionaryType)
                    {
                        if (trimmedVbCode.StartsWith('{') == false || trimmedVbCode.EndsWith('}') == false)
                        {
                            logWarning = true;
                            break;
                        }
                    }

                    forwardList = null;
                    if (variableType == VariableType.ListType || variableType == VariableType.ArrayType)
                    {
                        argument = trimmedVbCode;
                    }
                    else
                    {
                        // For a dictionary element {1, "a"}, the content 1, "a" must split into
                        // exactly two terms. Key 1 is kept and only the value goes through the
                        // scheme, which gives back {1, value}.
                        var pairContent = CSCharacter.GetScopeContent(trimmedVbCode, 0, trimmedVbCode.Length - 1);
                        if (pairContent.Length == 0)
                        {
                            logWarning = true;
                            break;
                        }
                        forwardList = CSLine.SplitTerms(pairContent, ',', false);
                        if (forwardList.Count != 2)
                        {
                            logWarning = true; // not a key/value pair
                            break;
                        }
                        argument = forwardList[1].Trim();
                    }

                    replacementScheme.SwapDefaultStringForCustom(ref argument, "", false, false);
                    if (variableType == VariableType.ListType || variableType == VariableType.ArrayType)
                    {
                        arguments += argument;
                    }
                    else
                    {
                        arguments = arguments + "{" + forwardList[0].Trim() + ", " + argument + "}";
                    }
                }
            }

            // The content is replaced only when it actually changed. If the rebuilt text is empty,
            // the brace content is removed instead.
            if (!logWarning && arguments != typeContent)
            {
                if (arguments.Length > 0)
                    csCode = CSString.ReplaceRange(csCode, openingBracketIndex + 1, closingBracketIndex - openingBracketIndex - 1, arguments);
                else
                    csCode = csCode.Remove(openingBracketIndex + 1, closingBracketIndex - openingBracketIndex - 1);

                // The closing index is searched again because the new content can differ in
                // length. This makes the by-ref value match the rewritten text.
                closingBracketIndex = CSCharacter.FindMatchingCloseBracket(csCode, openingBracketIndex);
            }
        }
    }

    /// <summary>
    /// Replaces each key of namespaceMap found as a whole word with its mapped name, turning a '::'
    /// directly after it into '.'. Lines containing namespace or enum are skipped. On a class,
    /// interface or struct declaration, only the text after the declared type name changes, so the
    /// declared name and everything before it are kept.
    /// </summary>
    public static void ReplaceNamespaceNames(ref string csCode, IReadOnlyDictionary<string, string> namespaceMap)
    {
        if (namespaceMap.Count == 0)
            return;

        if (CSLine.IndexOfWord(csCode, "namespace", 0, true) > -1)
            return;
        if (CSLine.IndexOfWord(csCode, "enum", 0, true) > -1)
            return;

        var typeKeyword = "";
        var keywordIndex = CSLine.IndexOfWord(csCode, "class", 0, true);
        if (keywordIndex > -1)
            typeKeyword = "class";
        else
        {
            keywordIndex = CSLine.IndexOfWord(csCode, "interface", 0, true);
            if (keywordIndex > -1)
                typeKeyword = "interface";
            else
            {
                keywordIndex = CSLine.IndexOfWord(csCode, "struct", 0, true);
                if (keywordIndex > -1)
                    typeKeyword = "struct";
            }
        }

        if (keywordIndex > -1)
        {
            // The text is split just after the first occurrence of the type name that follows the
            // keyword. A declaration with nothing after its name is left unchanged.
            int startIndex = keywordIndex + typeKeyword.Length;
            if (startIndex < csCode.Length)
            {
                var typeName = CSWords.GetWordAfterIndex(csCode, startIndex);
                if (typeName.Length > 0)
                {
                    var indexAfterTypeName = CSString.IndexOf(csCode, typeName, startIndex) + typeName.Length;
                    if (indexAfterTypeName < csCode.Length)
                    {
                        var before = csCode.Substring(0, indexAfterTypeName);
                        var after = csCode.Substring(indexAfterTypeName);
                        foreach (var csName in namespaceMap.Keys)
                        {
                            // Name:: is rewritten to Name. before the name itself is mapped. So
                            // with Lib mapped to lib_x, Lib::Tool becomes lib_x.Tool.
                            after = CSLine.ReplaceWord(after, csName + "::", csName + ".", true, true);
                            after = CSLine.ReplaceWord(after, csName, namespaceMap[csName], true, true);
                        }

                        csCode = before + after;
                    }
                }
            }
            return;
        }

        foreach (var csName in namespaceMap.Keys)
        {
            int index = -1;
            while ((index = CSLine.IndexOfWord(csCode, csName, index + 1, true)) > -1)
            {
                // Occurrences that IsQualifiedName reports as already part of a qualified name are
                // skipped. The '::' after the name is replaced first, while indexAfterName is
                // still based on the original name length.
                if (!CSIdentifier.IsQualifiedName(csCode, index, csName, false))
                {
                    int indexAfterName = index + csName.Length;
                    if (indexAfterName < csCode.Length && CSLine.IsStringAtIndex(csCode, indexAfterName, "::", false, true))
                        csCode = CSString.ReplaceRange(csCode, indexAfterName, "::".Length, ".");

                    csCode = CSString.ReplaceRange(csCode, index, csName.Length, namespaceMap[csName]);
                }
            }
        }
    }

    /// <summary>
    /// Maps each value of namespaceMap back to its key; with UseCppScopeOperator, the value written
    /// with '::' instead of '.' is mapped back as well. Enum lines are skipped, but namespace lines
    /// are processed. Only class and interface declarations get the after-the-name treatment.
    /// </summary>
    public static void RestoreNamespaceNames(ref string csCode, IReadOnlyDictionary<string, string> namespaceMap)
    {
        if (namespaceMap.Count == 0)
            return;

        if (CSLine.IndexOfWord(csCode, "enum", 0, true) > -1)
            return;

        var typeKeyword = "";
        var keywordIndex = CSLine.IndexOfWord(csCode, "class", 0, true);
        if (keywordIndex > -1)
            typeKeyword = "class";
        else
        {
            keywordIndex = CSLine.IndexOfWord(csCode, "interface", 0, true);
            if (keywordIndex > -1)
                typeKeyword = "interface";
        }

        if (keywordIndex > -1)
        {
            int startIndex = keywordIndex + typeKeyword.Length;
            if (startIndex < csCode.Length)
            {
                var typeName = CSWords.GetWordAfterIndex(csCode, startIndex);
                if (typeName.Length > 0)
                {
                    var indexAfterTypeName = CSString.IndexOf(csCode, typeName, startIndex) + typeName.Length;
                    if (indexAfterTypeName < csCode.Length)
                    {
                        // Only the text after the declared type name is rewritten, so the
                        // declaration keeps its own name.
                        var before = csCode.Substring(0, indexAfterTypeName);
                        var after = csCode.Substring(indexAfterTypeName);
                        foreach (var csName in namespaceMap.Keys)
                        {
                            after = CSLine.ReplaceWord(after, namespaceMap[csName], csName, true, true);
                            // For a mapped value a.b, the form a::b is also restored to the key.
                            if (ConversionOptions.UseCppScopeOperator)
                                after = CSLine.ReplaceWord(after, namespaceMap[csName].Replace(".", "::"), csName, true, true);
                        }

                        csCode = before + after;
                    }
                }
            }
            return;
        }

        // Without a type declaration, every whole-word occurrence of each mapped value in the line
        // is replaced by its key.
        foreach (var csName in namespaceMap.Keys)
        {
            csCode = CSLine.ReplaceWord(csCode, namespaceMap[csName], csName, true, true);
            if (ConversionOptions.UseCppScopeOperator)
                csCode = CSLine.ReplaceWord(csCode, namespaceMap[csName].Replace(".", "::"), csName, true, true);
        }
    }
}
