/*
 * Converts pieces of a C# source line into Python-style text: call arguments, using directives,
 * the new modifier, trailing comments, ++/-- operators and multidimensional indexers.
 * ConvertArguments walks each argument of a call and applies its parameter's conversion. For ref
 * and out parameters it hands the argument to ProcessReferenceArgument, which inserts a
 * wrapper-object statement before the line and a write-back statement after it, naming the wrapper
 * through GetRefTempName or GetOutTempName. Inserted statements flow through the shared line,
 * builder, line list and line index, and counters held in DeclarationsProcessor keep temporary
 * names distinct. LocalIdentifierData, SpecialTypeData and SpecialFunctionData are data holders;
 * LocalIdentifierData.FromDeclarator builds one from a SpecialTypes lookup.
 */
using System.Collections.Generic;
using System.Text;

internal static partial class Visitor
{
    /// <summary>
    /// Prefix of temporaries made for ref arguments; ConvertArguments treats an argument that
    /// already starts with it as rewritten and does not wrap it a second time.
    /// </summary>
    public const string RefTempPrefix = "temp_ref_";

    /// <summary>
    /// Prefix of temporaries made for out arguments, checked the same way as RefTempPrefix so an
    /// argument is never wrapped twice.
    /// </summary>
    public const string OutTempPrefix = "temp_out_";

    /// <summary>
    /// Returns the converted argument list joined with ", ", or "" with conversionFailed set when
    /// named arguments cannot be reordered. insertedBefore becomes true when a ref/out argument
    /// made ProcessReferenceArgument declare a statement before the line; insertedAfter is passed
    /// on by reference so write-back insertions reach the caller.
    /// </summary>
    public static string ConvertArguments(ref string line, StatementConverter converter, IReadOnlyList<Parameter> parameters, string arguments, StringBuilder builder, List<string> lines, ref int lineIndex, string typeArguments, string currentType, out bool insertedBefore, out bool insertedAfter, out bool conversionFailed, DeclarationsProcessor declarations)
    {
        // Both flags start false, and only the reference-argument path below can set them.
        insertedBefore = false;
        insertedAfter = false;
        // Named arguments are put into positional order first, because every later step pairs
        // argumentList[j] with parameters[j].
        ParsingHelper.ReorderNamedArguments(ref arguments, converter.MinimumArguments, parameters, out List<int> _, out conversionFailed);
        if (conversionFailed)
        {
            return "";
        }

        // Commas inside brackets do not split, so "f(a, b), c" gives two arguments, "f(a, b)" and
        // "c".
        List<string> argumentList = StringHelper.SplitOutsideBrackets(arguments, ',', false);
        var invocationData = "";
        for (var j = 0; j < argumentList.Count; j++)
        {
            // A separator goes before every argument except the first.
            if (j > 0)
            {
                invocationData += ", ";
            }

            argumentList[j] = argumentList[j].Trim();

            if (converter.HasParams)
            {
                // The last argument, when it sits exactly at the params index and splits as a
                // member access with a non-empty last qualifier, is passed through without the
                // params conversion.
                bool skipParamsConversion =
                    j == converter.ParamsIndex &&
                    j == argumentList.Count - 1 &&
                    MemberAccessHelper.TrySplitMemberAccess(argumentList[j], out string _, out string _, out string lastQualifier, false, false) &&
                    lastQualifier.Length > 0;

                // Every argument at or after ParamsIndex uses the params parameter's type and
                // qualifier with an empty array suffix, and skips the ref/out handling. Example:
                // with ParamsIndex 1 and arguments a, b, c, both b and c are converted against
                // parameters[1].
                if (j >= converter.ParamsIndex)
                {
                    if (!skipParamsConversion)
                    {
                        var paramsConversion = new ArgumentConversion
                        (
                            parameters[converter.ParamsIndex].Type,
                            parameters[converter.ParamsIndex].Qualifier,
                            ""
                        );

                        string paramsArgument = argumentList[j];
                        paramsConversion.TryApply(ref paramsArgument, currentType, true, false);
                        argumentList[j] = paramsArgument;
                    }

                    invocationData += argumentList[j];
                    continue;
                }
            }

            var originalArg = argumentList[j];
            string paramType = parameters[j].Type;
            string paramQualifier = parameters[j].Qualifier;
            string paramArray = parameters[j].ArraySuffix;

            ArgumentConversion conversion;
            // When the parameter's declared type resolves against the call's type arguments, a
            // fresh conversion is built from the resolved type, qualifier and array suffix;
            // otherwise the parameter's stored conversion is used.
            if (TypeArgumentHelper.TryResolveTypeArguments(currentType, parameters[j].DeclaredType, typeArguments, ref paramType, ref paramQualifier, ref paramArray, false))
            {
                conversion = new ArgumentConversion(paramType, paramQualifier, paramArray);
            }
            else
            {
                conversion = parameters[j].Conversion;
            }

            // An argument that already starts with a temp prefix was rewritten earlier, so it
            // takes the by-value path instead of being wrapped again.
            bool passedByReference =
                (parameters[j].IsRef || parameters[j].IsOut) &&
                !TextHelper.StartsWithText(argumentList[j], RefTempPrefix) &&
                !TextHelper.StartsWithText(argumentList[j], OutTempPrefix);

            if (passedByReference)
            {
                // An inline declaration such as "out int x" or "out var x" splits on spaces into
                // three parts; its variable is registered as a local before the keyword is
                // stripped. This needs both a builder and a declarations processor.
                if (builder != null &&
                    TextHelper.StartsWithText(argumentList[j], Keyword.Out + " "))
                {
                    List<string> argSplit = StringHelper.SplitOutsideBrackets(argumentList[j], ' ', false);
                    if (argSplit.Count == 3 &&
                        declarations != null)
                    {
                        string type = argSplit[1].Trim();
                        string typeArgs;
                        string typeScope;
                        string typeArray;

                        // "var" takes its type, qualifier and array suffix from the parameter
                        // itself, since the argument text carries no type.
                        if (type == "var")
                        {
                            typeArgs = parameters[j].Type;
                            typeScope = parameters[j].Qualifier;
                            typeArray = parameters[j].ArraySuffix;
                        }
                        else
                        {
                            CodeHelper.SplitType(type, out typeArgs, out typeScope, out typeArray);
                        }

                        string arg = argSplit[2].Trim();

                        int localsIndex;
                        // On a line that is itself a declaration the new local takes the last
                        // existing locals slot; on any other line it takes the next, unused slot.
                        if (StatementHelper.IsDeclarationStatement(line))
                        {
                            localsIndex = declarations.Locals.Count - 1;
                        }
                        else
                        {
                            localsIndex = declarations.Locals.Count;
                        }

                        DeclaredLocal local = SymbolTable.Instance.AddLocal(arg, typeScope, typeArray, false, typeArgs, false, localsIndex);

                        // If the symbol table gave the local an alternate name, that name replaces
                        // the written one in the argument.
                        arg = local.AlternateName.Length > 0 ? local.AlternateName : arg;
                        argumentList[j] = Keyword.Out + " " + arg;
                    }
                }

                // Only an argument whose ref or out keyword was stripped is processed further; one
                // written without the keyword is kept as it is.
                bool keywordRemoved = true;

                if (TextHelper.StartsWithText(argumentList[j], Keyword.Ref + " "))
                {
                    argumentList[j] = argumentList[j].Substring(Keyword.Ref.Length + 1);
                }
                else if (TextHelper.StartsWithText(argumentList[j], Keyword.Out + " "))
                {
                    argumentList[j] = argumentList[j].Substring(Keyword.Out.Length + 1);
                }
                else
                {
                    keywordRemoved = false;
                }

                if (keywordRemoved)
                {
                    string result = argumentList[j];
                    // ProcessReferenceArgument may replace the argument with a temporary's name
                    // and insert statements around the line.
                    ProcessReferenceArgument
                    (
                        ref result,
                        originalArg,
                        ref line,
                        builder,
                        lines,
                        ref lineIndex,
                        parameters[j].IsRef,
                        parameters[j].IsOut,
                        out bool localDeclared,
                        ref insertedAfter,
                        declarations
                    );

                    argumentList[j] = result;

                    if (localDeclared)
                    {
                        insertedBefore = true;
                    }
                }
            }
            else
            {
                // For by-value parameters the "in " modifier is dropped, then the conversion is
                // applied; when TryApply fails the argument text stays unchanged.
                if (TextHelper.StartsWithText(argumentList[j], "in "))
                {
                    argumentList[j] = argumentList[j].Substring("in ".Length);
                }

                if (conversion != null)
                {
                    string updatedArg = argumentList[j];
                    if (conversion.TryApply(ref updatedArg, currentType, true, false))
                    {
                        argumentList[j] = updatedArg;
                    }
                }
            }

            invocationData += argumentList[j];
        }

        return invocationData;
    }

    public static void NormalizeStatement(ref string line)
    {
        line = CodeHelper.NormalizeStatement(line);
    }

    /// <summary>
    /// Rewrites a using directive into an import line, an unconverted comment, or nothing. token is
    /// set on every path; namespaceImport tells the caller no import line is needed;
    /// aliasConversion is set only when an alias became a "from ... import" line.
    /// </summary>
    public static void ConvertUsingDirective(ref string line, out string token, out string alias, out bool aliasConversion, out bool namespaceImport)
    {
        alias = "";
        aliasConversion = false;
        namespaceImport = false;

        // The trailing semicolon is removed first, so the token taken from the end of the line
        // carries none.
        line = line.TrimEnd(';');

        bool staticImport = StringHelper.StartsWithAt(line, 0, "using static ", true, true);

        // For "using X = A.B;" the alias becomes "X" and the token "A.B".
        int equalsIndex = line.IndexOf('=');
        bool hasAlias = equalsIndex > -1;
        if (hasAlias)
        {
            token = line.Substring(equalsIndex + 1).Trim();
            alias = line.Substring(0, equalsIndex).Trim().Substring("using ".Length).Trim();

            // Alias targets that start with '(' or end with ']' return here, with the line left
            // stripped of its semicolon and every flag false.
            if (token.EndsWith(']') ||
                token.StartsWith('('))
            {
                return;
            }
        }
        else if (staticImport)
        {
            token = line.TrimStart().Substring("using static ".Length).TrimEnd();
        }
        else
        {
            token = line.TrimStart().Substring("using ".Length).TrimEnd();
        }

        UsingDirectiveHelper.GetUsingInformation(token, hasAlias, out bool isNamespace, out bool _, out bool isType, out string name);

        // Static imports always become a comment of the original line and are counted, whatever
        // GetUsingInformation reported.
        if (staticImport)
        {
            line = CommentHelper.ToUnconvertedComment(ConversionState.OriginalLine);
            Converter.AddOccurrence(ConversionOccurrences.UsingStatic);
            return;
        }

        // A type imported without an alias falls through both branches, so its line only loses its
        // semicolon.
        if (isType)
        {
            if (hasAlias)
            {
                // normalFinalCheck keeps the token as written; when it still equals the token
                // after StandardizeType, standardization changed nothing.
                string normalFinalCheck = token;
                TypeHelper.StandardizeType(ref token);
                if (TextHelper.StartsWithText(token, "System.") ||
                    TextHelper.StartsWithText(token, "Microsoft."))
                {
                    // Unnecessary import.
                    namespaceImport = true;
                }

                // An alias equal to the last segment of its target, such as "using Widget =
                // Lib.Widget;", becomes "from <name> import Widget" when standardization left the
                // token unchanged; otherwise the directive is dropped as a namespace import.
                if (alias == IdentifierHelper.GetSegment(token, -1) &&
                    name.Length > 0)
                {
                    if (normalFinalCheck == token)
                    {
                        line = StringHelper.GetIndentation(line) + "from " + name + " import " + alias;
                        aliasConversion = true;
                        return;
                    }

                    namespaceImport = true;
                    return;
                }

                // Any other type alias with an unchanged token is commented out and counted; one
                // whose token standardization changed is dropped as a namespace import.
                if (normalFinalCheck == token)
                {
                    line = CommentHelper.ToUnconvertedComment(ConversionState.OriginalLine);
                    Converter.AddOccurrence(ConversionOccurrences.TypeAliases);
                    return;
                }

                namespaceImport = true;
                return;
            }
        }
        else
        {
            if (isNamespace)
            {
                // Unnecessary import.
                namespaceImport = true;
                return;
            }

            // A namespace alias has no import form here, so it is commented out and counted.
            if (hasAlias)
            {
                line = CommentHelper.ToUnconvertedComment(ConversionState.OriginalLine);
                Converter.AddOccurrence(ConversionOccurrences.NamespaceAliases);
                return;
            }

            // The remaining case, such as "using Foo.Bar;", becomes "from Foo.Bar import *" with
            // the original indentation.
            line = StringHelper.GetIndentation(line) + "from " + token + " import *";
        }
    }

    public static void RemoveNewModifier(ref string line)
    {
        // A top-level "new" counts as a modifier only when the nearest character before it is not
        // ':' and the one after it is not '('. Only then is the missing shadowing equivalent
        // counted and "new " removed at top level.
        int newIndex = StringHelper.IndexOfAtDepth(line, Keyword.New, 0, true);
        if (newIndex > -1 &&
            StringHelper.GetPreviousCharacter(line, newIndex - 1) != ':' &&
            StringHelper.GetNextCharacter(line, newIndex + Keyword.New.Length) != '(')
        {
            Converter.AddOccurrence(ConversionOccurrences.NoEquivalentToShadows);
            line = StringHelper.ReplaceAtDepth(line, Keyword.New + " ", "", false, true);
        }
    }

    /// <summary>
    /// Comments are moved out of line into one string, joined with no separator; with no comments
    /// the result is "".
    /// </summary>
    public static void ExtractComments(ref string line, out string comments)
    {
        comments = "";
        List<string> commentsArray;
        ParsingHelper.ExtractComments(ref line, out commentsArray);

        foreach (string lineComment in commentsArray)
        {
            comments += lineComment;
        }
    }

    /// <summary>
    /// The name comes from the last dotted segment of an identifier, so "a.b.count" gives "count".
    /// A trailing period keeps the whole text, and a non-identifier gives "Object". Each name is
    /// counted, and only later uses get a number: x, then x again, yields temp_ref_x and
    /// temp_ref_x2.
    /// </summary>
    private static string GetRefTempName(string argument, bool isIdentifier, Dictionary<string, int> counts)
    {
        string name;
        if (isIdentifier)
        {
            int periodIndex = argument.LastIndexOf('.');
            if (periodIndex > -1 && periodIndex < argument.Length - 1)
            {
                name = argument.Substring(periodIndex + 1);
            }
            else
            {
                name = argument;
            }
        }
        else
        {
            name = "Object";
        }

        if (counts.ContainsKey(name))
        {
            counts[name]++;
        }
        else
        {
            counts.Add(name, 1);
        }

        return RefTempPrefix + name + (counts[name] != 1 ? counts[name].ToString() : "");
    }

    /// <summary>
    /// Same naming as GetRefTempName, but with OutTempPrefix and a separate counts dictionary, so
    /// temp_ref_x and temp_out_x can coexist.
    /// </summary>
    private static string GetOutTempName(string argument, bool isIdentifier, Dictionary<string, int> counts)
    {
        string name;
        if (isIdentifier)
        {
            int periodIndex = argument.LastIndexOf('.');
            if (periodIndex > -1 && periodIndex < argument.Length - 1)
            {
                name = argument.Substring(periodIndex + 1);
            }
            else
            {
                name = argument;
            }
        }
        else
        {
            name = "Object";
        }

        if (counts.ContainsKey(name))
        {
            counts[name]++;
        }
        else
        {
            counts.Add(name, 1);
        }

        return OutTempPrefix + name + (counts[name] != 1 ? counts[name].ToString() : "");
    }

    /// <summary>
    /// Rewrites one ref or out argument to a temporary wrapper: the wrapper is created in a
    /// statement inserted before the line, and for non-expressions its value field is copied back
    /// to the argument after the call. performOut reports whether the before-insertion took place.
    /// </summary>
    public static void ProcessReferenceArgument(ref string argument, string originalArgument, ref string line, StringBuilder builder, List<string> lines, ref int lineIndex, bool isRef, bool isOut, out bool performOut, ref bool insertedAfter, DeclarationsProcessor declarations)
    {
        performOut = false;

        BlockType scope = CodeHelper.GetEnclosingBlockType(line);
        // An argument that already reads the ref value field is unwrapped; a ref parameter then
        // receives the wrapper itself and nothing is inserted.
        if (TextHelper.EndsWithText(argument, "." + HelperClasses.RefArgValueFieldName))
        {
            argument = argument.Substring(0, argument.Length - (".".Length + HelperClasses.RefArgValueFieldName.Length));

            if (isRef)
            {
                return;
            }
        }

        // Likewise for the out value field; an out parameter receives the wrapper directly. For a
        // ref parameter the flag is kept so the new wrapper starts from that field.
        bool argUsedAsOutObject = TextHelper.EndsWithText(argument, "." + HelperClasses.OutArgValueFieldName);
        if (argUsedAsOutObject)
        {
            argument = argument.Substring(0, argument.Length - (".".Length + HelperClasses.OutArgValueFieldName.Length));

            if (isOut)
            {
                return;
            }
        }

        // On case labels, and in switch or other block scopes, nothing is inserted, and the
        // argument stays as stripped above.
        if (!StringHelper.StartsWithAt(ConversionState.OriginalLine, 0, "case", true, true))
        {
            // Detected here because the write-back of a do-while condition cannot be inserted
            // after the line.
            bool localDoWhile = StringHelper.StartsWithAt(ConversionState.OriginalLine, 0, "} while", true, true);

            if (scope != BlockType.SwitchBlock &&
                scope != BlockType.OtherBlock)
            {
                SymbolTable.Instance.AnalyzeArgument(originalArgument, out bool isExpression, out bool isIndexer, out bool isProperty);

                bool isIdentifier = IdentifierHelper.IsIdentifier(argument);

                // Only identifiers, expressions, indexers and properties get a temporary; any
                // other argument passes through unchanged.
                if (isIdentifier || isExpression || isIndexer || isProperty)
                {
                    string reference = "";

                    string objectRef = "";
                    // A ref wrapper is constructed from the argument's current value; an out
                    // wrapper is constructed empty, since out arguments carry no value into the
                    // call.
                    if (isRef)
                    {
                        reference = GetRefTempName(argument, isIdentifier, declarations.RefTempCounts);

                        if (argUsedAsOutObject)
                        {
                            objectRef = reference + " = " + HelperClasses.RefObjectClassName + "(" + argument + "." + HelperClasses.OutArgValueFieldName + ");";
                        }
                        else
                        {
                            objectRef = reference + " = " + HelperClasses.RefObjectClassName + "(" + argument + ");";
                        }
                    }
                    else if (isOut)
                    {
                        reference = GetOutTempName(argument, isIdentifier, declarations.OutTempCounts);
                        objectRef = reference + " = " + HelperClasses.OutObjectClassName + "();";
                    }

                    // Flags the helper class text needed for the wrapper being used.
                    HelperFunctions.DetermineIfHelperTextNeeded(isRef ? HelperNames.RefObject : HelperNames.OutObject);
                    objectRef = StatementFormatter.Format(objectRef, true, null, false);

                    // The wrapper statement is placed before the line, or handled by
                    // InsertStatementBefore for the enclosing block type.
                    CodeHelper.InsertStatementBefore(ref line, scope, builder, objectRef, lines, lineIndex, out performOut, declarations, "", "");

                    // Expressions get no write-back; identifiers, indexers and properties are
                    // assigned the wrapper's value field after the call.
                    if (!isExpression)
                    {
                        string referenceSetter;

                        if (isRef)
                        {
                            referenceSetter = argument + " = " + reference + "." + HelperClasses.RefArgValueFieldName + ";";
                        }
                        else
                        {
                            referenceSetter = argument + " = " + reference + "." + HelperClasses.OutArgValueFieldName + ";";
                        }

                        // The write-back is queued in DoWhileTrailingLines with this line's
                        // indentation instead of being inserted now.
                        if (localDoWhile)
                        {
                            // Needs to be put in after the code block's closing brace.
                            declarations.DoWhileTrailingLines.Add(StringHelper.GetIndentation(line) + referenceSetter);
                        }
                        else
                        {
                            CodeHelper.InsertStatementAfter(ref line, scope, lines, lineIndex, referenceSetter, ref insertedAfter, true);
                        }
                    }

                    // The call then passes the temporary, so "f(ref x)" becomes "f(temp_ref_x)".
                    argument = reference;
                }
            }
        }
    }

    /// <summary>
    /// Rewrites "++" and "--" operators applied to the given identifier into explicit assignments.
    /// </summary>
    public static void ConvertIncrementDecrement(ref string line, string idData, ref int mainIdentifierIndex, ref int idIndex, ref int endIndex, string qualifier, bool handleIncrement, bool handleDecrement, List<string> lines, ref int lineIndex, StringBuilder builder, DeclarationsProcessor declarations)
    {
        // A statement that is nothing but the operator and its target is rewritten whole;
        // "count++;" becomes "count = count + 1;" with the qualifier kept as a prefix on both
        // sides.
        if (handleIncrement || handleDecrement)
        {
            string nsPrefix;
            if (qualifier.Length > 0)
            {
                nsPrefix = qualifier + ".";
            }
            else
            {
                nsPrefix = "";
            }

            string indentation = StringHelper.GetIndentation(line);

            if (handleIncrement)
            {
                if (TextHelper.GetStatement(line) == nsPrefix + idData + "++;" ||
                    TextHelper.GetStatement(line) == "++" + nsPrefix + idData + ";")
                {
                    bool pre = StringHelper.StartsWithAt(line, 0, "++", true, true);
                    line = indentation + nsPrefix + idData + " = " + nsPrefix + idData + " + 1;";
                    // Only the prefix form moves the identifier in the new text, so only then are
                    // mainIdentifierIndex, idIndex and endIndex found again in the rewritten line.
                    if (pre)
                    {
                        if (nsPrefix.Length > 0)
                        {
                            mainIdentifierIndex = StringHelper.IndexOfAtDepth(line, nsPrefix, 0, true);
                            idIndex = TextHelper.IndexOfIdentifier(line, idData, mainIdentifierIndex + nsPrefix.Length);
                        }
                        else
                        {
                            mainIdentifierIndex = StringHelper.IndexOfAtDepth(line, idData, 0, true);
                            idIndex = mainIdentifierIndex;
                        }

                        endIndex = idIndex + idData.Length;
                    }
                    return;
                }
            }

            if (handleDecrement)
            {
                if (TextHelper.GetStatement(line) == nsPrefix + idData + "--;" ||
                    TextHelper.GetStatement(line) == "--" + nsPrefix + idData + ";")
                {
                    bool pre = StringHelper.StartsWithAt(line, 0, "--", true, true);
                    line = indentation + nsPrefix + idData + " = " + nsPrefix + idData + " - 1;";
                    if (pre)
                    {
                        if (nsPrefix.Length > 0)
                        {
                            mainIdentifierIndex = StringHelper.IndexOfAtDepth(line, nsPrefix, 0, true);
                            idIndex = TextHelper.IndexOfIdentifier(line, idData, mainIdentifierIndex + nsPrefix.Length);
                        }
                        else
                        {
                            mainIdentifierIndex = StringHelper.IndexOfAtDepth(line, idData, 0, true);
                            idIndex = mainIdentifierIndex;
                        }

                        endIndex = idIndex + idData.Length;
                    }
                    return;
                }
            }

            // Inside a larger expression the operator must sit right after the identifier (post
            // form) or right before its qualified start (pre form). Increment is checked before
            // decrement, and post forms before pre forms.
            bool postIncrement = false, preIncrement = false, postDecrement = false, preDecrement = false, isIncrement = false;
            int operatorIndex = -1;

            if (handleIncrement && StringHelper.StartsWithAt(line, idIndex + idData.Length, "++", false, true))
            {
                operatorIndex = idIndex + idData.Length;
                postIncrement = true;
                isIncrement = true;
            }
            else if (handleDecrement && StringHelper.StartsWithAt(line, idIndex + idData.Length, "--", false, true))
            {
                operatorIndex = idIndex + idData.Length;
                postDecrement = true;
            }
            else if (handleIncrement && StringHelper.EndsWithAt(line, mainIdentifierIndex - 1, "++", false, true))
            {
                operatorIndex = mainIdentifierIndex - "++".Length;
                preIncrement = true;
                isIncrement = true;
            }
            else if (handleDecrement && StringHelper.EndsWithAt(line, mainIdentifierIndex - 1, "--", false, true))
            {
                operatorIndex = mainIdentifierIndex - "--".Length;
                preDecrement = true;
            }

            if (postIncrement || postDecrement || preIncrement || preDecrement)
            {
                // More than one ++ or -- on the same target within the line is counted as
                // unsupported and leaves the line unchanged.
                if (StringHelper.CountOccurrences(line, nsPrefix + idData + "++") +
                    StringHelper.CountOccurrences(line, "++" + nsPrefix + idData) +
                    StringHelper.CountOccurrences(line, nsPrefix + idData + "--") +
                    StringHelper.CountOccurrences(line, "--" + nsPrefix + idData) > 1)
                {
                    Converter.AddOccurrence(ConversionOccurrences.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties);
                    return;
                }

                BlockType scope = CodeHelper.GetEnclosingBlockType(line);
                // Post forms inside do-while or switch blocks, and any form inside other blocks,
                // are counted and left unchanged.
                if ((scope == BlockType.DoWhileBlock && (postIncrement || postDecrement)) || ((scope == BlockType.SwitchBlock && (postIncrement || postDecrement)) || scope == BlockType.OtherBlock))
                {
                    Converter.AddOccurrence(ConversionOccurrences.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements);
                    return;
                }

                // Remove the operator.
                line = line.Remove(operatorIndex, 2);
                if (preIncrement || preDecrement)
                {
                    // Account for the removed operator when adjusting the indices.
                    idIndex -= 2;
                    mainIdentifierIndex -= 2;
                    endIndex = idIndex + idData.Length;
                }

                // For target "i" with an increment this gives "i = i + 1;".
                string addSubtract = nsPrefix + idData + " = " + nsPrefix + idData + " " + (isIncrement ? "+" : "-") + " 1;";

                // Pre forms put the assignment before the line so it runs before the value is
                // read. Indices are then found again at the first occurrence of the identifier
                // outside strings, and mainIdentifierIndex moves by the same offset.
                if (preIncrement || preDecrement)
                {
                    addSubtract = StatementFormatter.Format(addSubtract, true, null, false);

                    CodeHelper.InsertStatementBefore(ref line, scope, builder, addSubtract, lines, lineIndex, out bool insertedBefore, declarations, addSubtract, "");
                    if (insertedBefore)
                    {
                        // Modify the index based on the assignment insertion.
                        int originalIndex = idIndex;
                        idIndex = StringHelper.IndexOfOutsideStrings(line, idData, 0, true);
                        mainIdentifierIndex += idIndex - originalIndex;

                        endIndex = idIndex + idData.Length;

                        return;
                    }
                }
                else if (postIncrement || postDecrement)
                {
                    // Post forms put the assignment after the line so the old value is read first.
                    // If the identifier can no longer be found, the method returns with the old
                    // indices.
                    bool insertedAfter = false;

                    CodeHelper.InsertStatementAfter(ref line, scope, lines, lineIndex, addSubtract, ref insertedAfter, true);

                    if (insertedAfter)
                    {
                        // Modify the index based on the assignment insertion.
                        int originalIndex = idIndex;
                        idIndex = StringHelper.IndexOfOutsideStrings(line, idData, 0, true);

                        if (idIndex == -1)
                        {
                            return;
                        }

                        mainIdentifierIndex += idIndex - originalIndex;

                        endIndex = idIndex + idData.Length;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites comma-separated indexer dimensions like "[1, 2]" as "[1][2]".
    /// </summary>
    public static void ConvertMultidimensionalIndexers(ref string line)
    {
        const char openingBracket = '[';
        const char closingBracket = ']';
        int startIndex = -1;
        // Each '[' outside strings is visited in turn; because the search restarts at startIndex +
        // 1, brackets created by a rewrite are visited too, and they contain no commas.
        while ((startIndex = StringHelper.IndexOfOutsideStrings(line, openingBracket, startIndex + 1)) > -1)
        {
            if (startIndex > 0)
            {
                // A '[' directly after "return", or after a character other than ')', ']', '>' or
                // an identifier character, is not treated as an indexer.
                if (StringHelper.EndsWithAt(line, startIndex - 1, "return", true, true))
                {
                    continue;
                }

                char characterToValidate = StringHelper.GetPreviousCharacter(line, startIndex - 1);
                if (characterToValidate != ')' &&
                    characterToValidate != closingBracket &&
                    characterToValidate != '>' &&
                    !IdentifierHelper.IsIdentifierCharacter(characterToValidate))
                {
                    continue;
                }

                // Type subscripts stay as they are, so "Dict[str, int]" is not split.
                if (StringHelper.EndsWithAt(line, startIndex - 1, "Optional", false, true) ||
                    StringHelper.EndsWithAt(line, startIndex - 1, "List", false, true) ||
                    StringHelper.EndsWithAt(line, startIndex - 1, "Dict", false, true))
                {
                    continue;
                }
            }

            int endIndex = BracketHelper.GetClosingBracket(line, startIndex);

            // A comma counts only before the matching ']'. Splitting outside brackets then leaves
            // "a[f(1, 2)]" unchanged, since it yields one dimension.
            int commaIndex = line.IndexOf(',', startIndex);
            if (commaIndex > startIndex && commaIndex < endIndex)
            {
                List<string> dimensions = StringHelper.SplitOutsideBrackets(BracketHelper.GetChunkContents(line, startIndex, endIndex), ',', false);
                if (dimensions.Count > 1)
                {
                    string replacement = "";
                    for (var dimensionsIndex = 0; dimensionsIndex < dimensions.Count; dimensionsIndex++)
                    {
                        if (dimensionsIndex > 0)
                        {
                            replacement += "][";
                        }

                        replacement += dimensions[dimensionsIndex].Trim();
                    }

                    // Only the text between the brackets is replaced, so "m[i, j]" becomes
                    // "m[i][j]".
                    line = TextHelper.ReplaceRange(line, startIndex + 1, endIndex - startIndex - 1, replacement);
                }
            }
        }
    }
}

/// <summary>
/// Describes a declared local: its name, full type, scope, modifiers and the conversion pieces and
/// converter taken from a special type. Only Scope and Identifiers can change after construction,
/// through WithScope or an object initializer.
/// </summary>
internal sealed class LocalIdentifierData
{
    public string _name {get;}
    public string FullType {get;}
    public bool IsConstant {get;}
    public bool IsReadOnly {get;}
    public bool IsStatic {get;}
    public string ConversionPrefix {get;}
    public string ConversionText {get;}
    public string ConversionSuffix {get;}
    public bool HasInitializer {get;}
    public StatementConverter Conversion {get;}
    public string Scope {get; private set;}
    /// <summary>
    /// Starts empty; FromDeclarator puts the declarator's identifier in it and WithScope appends
    /// one.
    /// </summary>
    public List<string> Identifiers {get; private set;} = new List<string>();

    public LocalIdentifierData
    (
        string name,
        string fullType,
        string scope,
        bool isConstant,
        bool isReadOnly,
        bool isStatic,
        string conversionPrefix,
        string conversionText,
        string conversionSuffix,
        bool hasInitializer,
        StatementConverter conversion
    )
    {
        _name = name;
        FullType = fullType;
        Scope = scope;
        IsConstant = isConstant;
        IsReadOnly = isReadOnly;
        IsStatic = isStatic;
        ConversionPrefix = conversionPrefix;
        ConversionText = conversionText;
        ConversionSuffix = conversionSuffix;
        HasInitializer = hasInitializer;
        Conversion = conversion;
    }

    /// <summary>
    /// MemberwiseClone copies references, so the clone shares the strings and the Conversion
    /// object. Identifiers is replaced with a copied list, so additions to the clone do not reach
    /// the original.
    /// </summary>
    public LocalIdentifierData Clone
    {
        get
        {
            LocalIdentifierData clone = (LocalIdentifierData)MemberwiseClone();
            clone.Identifiers = CollectionHelper.Clone<string>(Identifiers, null);
            return clone;
        }
    }

    /// <summary>
    /// Returns a copy with the identifier appended and the scope replaced; the original keeps its
    /// scope and list.
    /// </summary>
    public static LocalIdentifierData WithScope(LocalIdentifierData original, string scope, string identifier)
    {
        LocalIdentifierData local = original.Clone;
        local.Identifiers.Add(identifier);
        local.Scope = scope;
        return local;
    }

    /// <summary>
    /// Builds local data only for special types: the type name and array rank are looked up in
    /// SpecialTypes, and null is returned when nothing matches. The converter takes its initializer
    /// flag, minimum arguments and params index from the match; the local is recorded as
    /// non-constant, non-readonly and non-static in the current declaration scope.
    /// </summary>
    public static LocalIdentifierData FromDeclarator(Declarator declarator)
    {
        StatementConverter conversion;
        string arrayBrace1, arrayText, arrayBrace2;
        bool hasInitializer;
        // Without an array suffix the lookup uses rank 0.
        int index = declarator.ArraySuffix.Length > 0 ? TypeArgumentHelper.GetArrayRank(declarator.ArraySuffix) : 0;
        SpecialTypeData data = SpecialTypes.Instance.Find(declarator.TypeName, index);
        if (data != null)
        {
            arrayBrace1 = data.ConversionPrefix;
            arrayText = data.ConversionText;
            arrayBrace2 = data.ConversionSuffix;
            hasInitializer = data.HasInitializer;
            conversion = new StatementConverter(declarator._name, data.HasInitializer, false, false, data.MinimumArguments, data.ParamsIndex, false, false, false);
        }
        else
        {
            return null;
        }

        return new LocalIdentifierData(declarator._name, declarator.TypeName + declarator.ArraySuffix, DeclarationContext.Instance.CurrentScope, false, false, false, arrayBrace1, arrayText, arrayBrace2, hasInitializer, conversion)
        {
            Identifiers = { declarator.Identifier },
        };
    }
}

/// <summary>
/// Describes a special type by name and arity, with its conversion prefix, text and suffix,
/// initializer flag, argument limits and parameters. FromDeclarator copies the prefix, text,
/// suffix, initializer flag, minimum arguments and params index from it.
/// </summary>
internal sealed class SpecialTypeData : PropertyUnit
{
    public bool HasInitializer {get;}
    public string ConversionPrefix {get;}
    public string ConversionText {get;}
    public string ConversionSuffix {get;}
    public string Description {get;}
    public int MinimumArguments {get;}
    public int ParamsIndex {get;}
    public IReadOnlyList<Parameter> Parameters {get;}
    public string Name {get;}
    public int Arity {get;}

    public SpecialTypeData
    (
        string name,
        int arity,
        bool hasInitializer,
        string conversionPrefix,
        string conversionText,
        string conversionSuffix,
        string description,
        int minimumArguments,
        int paramsIndex,
        IReadOnlyList<Parameter> parameters
    )
    {
        Name = name;
        Arity = arity;
        HasInitializer = hasInitializer;
        ConversionPrefix = conversionPrefix;
        ConversionText = conversionText;
        ConversionSuffix = conversionSuffix;
        Description = description;
        MinimumArguments = minimumArguments;
        ParamsIndex = paramsIndex;
        Parameters = parameters;
    }
}

/// <summary>
/// Pairs a special function's name with its arity.
/// </summary>
internal sealed class SpecialFunctionData : PropertyUnit
{
    public int Arity {get;}
    public string Name {get;}
    public SpecialFunctionData
    (
        string name,
        int arity
    )
    {
        Name = name;
        Arity = arity;
    }
}
