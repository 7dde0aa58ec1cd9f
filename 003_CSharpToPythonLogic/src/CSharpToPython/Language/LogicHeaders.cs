/*
 * Classifies single logical lines of C# source text, and in places Visual Basic text, and takes
 * them apart by plain string and index arithmetic. It decides what kind of line a statement is,
 * pulls out names, return types, parameter lists, type parameters, base types and constraints, and
 * detects constructs such as deconstruction, tuple patterns, throw expressions and unsafe code.
 * GetLineType is the main classifier: it runs the Is*Header and Is*Declaration predicates in a
 * fixed order, and the first match wins. Results also depend on the global TargetLanguage flag and
 * on whatever the ClassMembers and TypeContext singletons hold at the time of the call. Several
 * predicates are not pure, because they record unconvertible features in NotConvertedList as they
 * detect them.
 */
using System;
using System.Collections.Generic;

namespace CSharpToPythonConvert
{
    internal static partial class LogicHeaders
    {
        /// <summary>
        /// Prefixes "private" to the name that GetName finds, with no separator. For example, "int
        /// Count()" gives the name "Count" and the result "privateCount".
        /// </summary>
        public static string GetPrivateName(string declaration)
        {
            return "private" + GetName(declaration);
        }

        /// <summary>
        /// Returns true only for a declaration without the static keyword whose text before the
        /// first '(' ends in ++ or --. For example, "public void operator ++()" has "public void
        /// operator ++" before the parenthesis, so it matches. A line with no '(' at all is never a
        /// match.
        /// </summary>
        public static bool IsIncrementOperatorDeclaration(string statement)
        {
            int parenIndex = statement.IndexOf('(');
            // Requiring the static keyword to be absent limits the match to the non-static
            // operator form, so static operator declarations fall through to false.
            if (parenIndex > -1 && LanguageTextParser.IndexOfWord(statement, Constants.STATIC_KEYWORD, 0, true) == -1)
            {
                ReadOnlySpan<char> statementSpan = statement.AsSpan();
                if (TextHelper.EndsWith(statementSpan.Slice(0, parenIndex).TrimEnd(), "++") || TextHelper.EndsWith(statement.AsSpan().Slice(0, parenIndex).TrimEnd(), "--"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches a non-static declaration such as "public void operator +=(int x)": the '=' must
        /// sit right before the first '(', and the character before that '=' is checked. In this
        /// example the character before '=' is '+', which is not excluded, and the text before '='
        /// does not end in "operator", so the result is true. For "operator ==(" the character
        /// before the last '=' is '=', so the result is false.
        /// </summary>
        public static bool IsCompoundAssignmentOperatorDeclaration(string statement)
        {
            int parenIndex = statement.IndexOf('(');
            if (parenIndex > -1 && LanguageTextParser.PreviousChar(statement, parenIndex - 1) == '=' && LanguageTextParser.IndexOfWord(statement, Constants.STATIC_KEYWORD, 0, true) == -1)
            {
                // This finds the same '=' that the PreviousChar test above saw, counting back from
                // just before the parenthesis.
                int equalsSignIndex = statement.LastIndexOf('=', parenIndex - 1);
                char charBeforeEqualsSign = LanguageTextParser.PreviousChar(statement, equalsSignIndex - 1);
                // A preceding '=', '!', '<' or '>' means the symbol is a comparison operator such
                // as ==, !=, <= or >=, not a compound assignment.
                if (charBeforeEqualsSign != '=' && charBeforeEqualsSign != '!' && charBeforeEqualsSign != '<' && charBeforeEqualsSign != '>')
                {
                    // A bare "operator =(" has "operator" right before the '=' and is rejected
                    // here.
                    if (!TextHelper.EndsWith(statement.AsSpan().Slice(0, equalsSignIndex).TrimEnd(), "operator"))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans the lines strictly between the property's opening and closing brace lines, and
        /// returns true only when no line ends in "set;" and some line uses the word field. The
        /// block indexes are -1 when they cannot be found. getAccessorLineIndex keeps the last
        /// "get;" line seen before the scan stops, or -1.
        /// </summary>
        public static bool IsGetOnlyPropertyUsingFieldKeyword(List<string> lines, int lineIndex, out int blockStartIndex, out int blockEndIndex, out int getAccessorLineIndex)
        {
            getAccessorLineIndex = -1;
            // blockEndIndex is only looked up when a block start exists, so a missing start gives
            // -1 for both indexes.
            blockStartIndex = DeclarationParsing.GetBlockStartIndex(lines, lineIndex);
            if (blockStartIndex == -1)
                blockEndIndex = -1;
            else
            {
                blockEndIndex = LanguageLoops.GetBlockEndIndex(lines, lineIndex);
                if (blockEndIndex > -1)
                {
                    // If the class has its own member named field, the word refers to that member,
                    // so the method answers false. The block indexes are already set at this
                    // point, so callers still receive them.
                    if (ClassMembers.Instance.HasMemberNamed("field"))
                        return false;
                    var hasSetter = false;
                    var usesFieldKeyword = false;
                    // The brace lines themselves are excluded from the scan, because the loop
                    // starts at blockStartIndex + 1 and stops before blockEndIndex.
                    for (int i = blockStartIndex + 1; i < blockEndIndex; i++)
                    {
                        var line = lines[i];
                        // Comment-only lines and blank lines are skipped before any test is made.
                        if (!LanguageTextParser.BeginsAt(line, 0, CommentParsing.COMMENT_START, true, true) && !string.IsNullOrWhiteSpace(line))
                        {
                            // The line is filtered before the suffix and word tests, so those
                            // tests work on the filtered text rather than the raw line.
                            CommentParsing.FilterStringsAndComments(ref line, out _);
                            if (TextHelper.EndsWith(line.Trim(), "get;"))
                                getAccessorLineIndex = i;
                            else if (TextHelper.EndsWith(line.Trim(), "set;"))
                            {
                                hasSetter = true;
                                // A setter ends the scan at once, because its presence alone
                                // decides the result: false.
                                break;
                            }
                            else if (LanguageTextParser.IndexOfWord(line, "field", 0, true) > -1)
                                usesFieldKeyword = true;
                        }
                    }
                    return !hasSetter && usesFieldKeyword;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits a parameter or variable declaration into its initializer, name, modifiers, type,
        /// generic arguments and array specifier, in that order of peeling. For example, with "ref
        /// List&lt;int&gt;[] items = null" the initializer is "null" and the name is "items". The
        /// &lt;int&gt; arguments are cut out, leaving "ref List[]". If GetTrailingType then yields
        /// "List[]", the type is "List", the array specifier is "[]" and the modifiers are "ref".
        /// Every out value is assigned on every path, including the early returns.
        /// </summary>
        public static void DeconstructDeclarationStatement(string statement, bool isCSharp, out string name, out string typeArguments, out string type, out string arraySpecifier, out string modifiers, out bool isPointerType, out string initialization, out bool isArgList, out bool isInParameter)
        {
            isPointerType = false;
            isInParameter = false;

            int equalsIndex = statement.IndexOf('=');
            // An '=' inside round brackets is left in the declaration, and only an '=' outside
            // them starts the initializer. Everything after that '=' becomes initialization, and
            // the statement is cut back to the text before it.
            if (equalsIndex > -1 && !BracketParsing.IsWithinBrackets(statement, equalsIndex, BracketType.Round))
            {
                initialization = statement.Substring(equalsIndex + 1).Trim();
                statement = statement.Substring(0, equalsIndex).TrimEnd();
            }
            else
                initialization = "";

            // The name is the trailing qualified phrase of the statement, so a dotted name stays
            // whole.
            string name_local = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(statement, -1);
            // "__arglist" returns straight away with type "__arglist" and empty type parts.
            // isPointerType and isInParameter were already cleared above, so they are false here.
            if (name_local == "__arglist")
            {
                isArgList = true;
                name = name_local;
                type = "__arglist";
                typeArguments = "";
                arraySpecifier = "";
                modifiers = "";
                return;
            }
            isArgList = false;
            // The remainder is the statement with the trailing name cut off, which leaves the type
            // and modifiers in front of it.
            string remainingStatement = statement.Substring(0, statement.Length - name_local.Length).Trim();

            // An empty remainder means the statement was only a name. For C#, that name is kept
            // and every type part is left empty. Otherwise the name is cleared and the whole
            // statement is parsed below as a type.
            if (remainingStatement.Length == 0)
            {
                if (isCSharp)
                {
                    name = name_local;
                    modifiers = "";
                    type = "";
                    typeArguments = "";
                    arraySpecifier = "";
                    return;
                }
                else
                {
                    name = "";
                    remainingStatement = statement;
                }
            }
            else
                name = name_local;

            if (isCSharp)
            {
                // These exact matches cover a modifier with no type in front of the name, for
                // example "out x", which yields modifiers "out" and an empty type.
                if (remainingStatement == "in")
                {
                    modifiers = "";
                    isInParameter = true;//just set a bool value rather than returning "in" so the type parsing won't be fooled by the "in" keyword
                    type = "";
                    typeArguments = "";
                    arraySpecifier = "";
                    return;
                }
                else if (remainingStatement == "ref readonly")
                {
                    modifiers = "";
                    type = "";
                    typeArguments = "";
                    arraySpecifier = "";
                    // "ref readonly" is logged as not converted, and its modifier text is dropped.
                    NotConvertedList.AddToNotConverted(NotConvertedFeature.RefReadOnlyParameter);
                    return;
                }
                else if (remainingStatement == "ref" || remainingStatement == "out" || remainingStatement == "scoped")
                {
                    modifiers = remainingStatement;
                    type = "";
                    typeArguments = "";
                    arraySpecifier = "";
                    return;
                }
            }

            bool isPointer;
            // A trailing pointer star is set aside, so the type and generic parsing below sees a
            // plain type. It is appended again at the very end.
            if (remainingStatement.EndsWith('*'))
            {
                remainingStatement = remainingStatement.TrimEnd('*', ' ');
                isPointer = true;
            }
            else
                isPointer = false;

            // The tuple type is logged as a feature that is not converted. typeArguments stays
            // empty, and the whole parenthesized text goes on to the type split below.
            if (remainingStatement.StartsWith('('))//tuple type
            {
                typeArguments = "";
                NotConvertedList.AddToNotConverted(NotConvertedFeature.TupleParameter);
            }
            else
            {
                int typeArgumentsIndex;
                // Generic arguments open with "(Of " when Visual Basic is the target and with '<'
                // otherwise.
                if (TargetLanguage.IsVisualBasic)
                    typeArgumentsIndex = LanguageTextParser.IndexOf(remainingStatement, "(Of ", 0, true);
                else
                    typeArgumentsIndex = LanguageTextParser.IndexOf(remainingStatement, '<', 0);
                if (typeArgumentsIndex > -1)
                {
                    int typeArgumentsEndIndex;
                    if (TargetLanguage.IsVisualBasic)
                        typeArgumentsEndIndex = BracketParsing.FindMatchingClose(remainingStatement, typeArgumentsIndex);
                    else
                        typeArgumentsEndIndex = BracketParsing.FindClosingAngleBracket(remainingStatement, typeArgumentsIndex);
                    // The arguments are split out only when the closing bracket is the last
                    // character or is not followed by '.'. So "Outer<int>.Inner" keeps its
                    // arguments in place as part of a nested type name. For "Dictionary<string,
                    // int> map", the arguments become "<string, int>" and the remainder becomes
                    // "Dictionary".
                    if (typeArgumentsEndIndex > -1 && ((typeArgumentsEndIndex + 1 >= remainingStatement.Length) || (LanguageTextParser.Char(remainingStatement, typeArgumentsEndIndex + 1) != '.')))
                    {
                        typeArguments = remainingStatement.Substring(typeArgumentsIndex, 1 + typeArgumentsEndIndex - typeArgumentsIndex);
                        // When text follows the arguments, the two sides are joined, so
                        // "List<int>[]" becomes "List[]". This keeps the array specifier for the
                        // split below.
                        if (typeArgumentsEndIndex != remainingStatement.Length - 1)
                            remainingStatement = remainingStatement.Substring(0, typeArgumentsIndex) + remainingStatement.Substring(typeArgumentsEndIndex + 1);
                        else
                            remainingStatement = remainingStatement.Substring(0, typeArgumentsIndex);
                    }
                    else
                        typeArguments = "";
                }
                else
                    typeArguments = "";
            }

            // A void pointer becomes type "Object" with isPointerType set. The local isPointer is
            // cleared, so no '*' is added to "Object" at the end.
            if (isPointer && remainingStatement == Constants.VOID_KEYWORD)
            {
                isPointer = false;
                type = "Object";
                arraySpecifier = "";
                isPointerType = true;
                modifiers = "";
            }
            else
            {
                // Whatever comes before the trailing type becomes modifiers. A '[' in the type
                // splits off the array specifier, so "int[,]" gives type "int" and arraySpecifier
                // "[,]".
                string typePart = TypeParser.GetTrailingType(remainingStatement);
                int bracketIndex = typePart.IndexOf('[');
                if (bracketIndex > -1)
                {
                    arraySpecifier = typePart.Substring(bracketIndex);
                    type = typePart.Substring(0, bracketIndex).Trim();
                }
                else
                {
                    arraySpecifier = "";
                    type = typePart;
                }
                modifiers = remainingStatement.Substring(0, remainingStatement.Length - typePart.Length).Trim();
                // These are the same "in" and "ref readonly" rules as in the type-less case above,
                // now applied when a type follows the modifiers.
                if (modifiers == "in")
                {
                    modifiers = "";
                    isInParameter = true;
                }
                else if (modifiers == "ref readonly")
                {
                    modifiers = "";
                    NotConvertedList.AddToNotConverted(NotConvertedFeature.RefReadOnlyParameter);
                }
            }

            // The star is added after the array split, so "byte*" comes back as type "byte*" with
            // an empty array specifier.
            if (isPointer)
                type += "*";
        }

        /// <summary>
        /// Logs primary constructors as not converted when the type name in the header is directly
        /// followed by '('. For example, "class Point(int X, int Y)" is logged. For Visual Basic, a
        /// parenthesis that starts "(Of " is a generic parameter list and is not logged.
        /// </summary>
        public static void CheckForPrimaryConstructor(string header, string typeName)
        {
            int nameIndex = LanguageTextParser.IndexOfWord(header, typeName, 0, true);
            if (LanguageTextParser.Char(header, nameIndex + typeName.Length) == '(')
            {
                if (TargetLanguage.IsVisualBasic)
                {
                    int parenIndex = header.IndexOf('(', nameIndex + typeName.Length);
                    if (!LanguageTextParser.BeginsAt(header, parenIndex, "(Of ", true, true))
                        NotConvertedList.AddToNotConverted(NotConvertedFeature.PrimaryConstructors);
                }
                else
                    NotConvertedList.AddToNotConverted(NotConvertedFeature.PrimaryConstructors);
            }
        }

        /// <summary>
        /// Reads the type name after the new keyword at newKeywordIndex, skips an optional
        /// &lt;...&gt; argument list, and then reads the parenthesized argument. argument is filled
        /// only when the parentheses hold non-empty text with no lambda arrow. For "new
        /// Thread(Worker)" the argument is "Worker". If Worker is a static method,
        /// argumentQualifier becomes its containing type name. All outputs start at empty, false or
        /// -1, so every early return leaves them that way.
        /// </summary>
        public static void ParseObjectCreation(string statement, int newKeywordIndex, out string argument, out bool argumentIsMethod, out string argumentQualifier, out int openParenIndex, out int closeParenIndex, out bool hasLambda)
        {
            argument = "";
            argumentIsMethod = false;
            argumentQualifier = "";
            openParenIndex = -1;
            closeParenIndex = -1;
            hasLambda = false;

            // newKeywordIndex must point at the first letter of "new", so that this offset lands
            // just past the keyword.
            int typeNameIndex = newKeywordIndex + "new".Length;
            string typeName = MethodBodyLogicalLineParsing.GetNextPhrase(statement, typeNameIndex);
            int afterTypeNameIndex = TextHelper.IndexOf(statement, typeName, typeNameIndex) + typeName.Length;
            // When the type name runs to the last character, nothing can follow it, so the method
            // returns with the default outputs.
            if (afterTypeNameIndex == -1 || afterTypeNameIndex == statement.Length - 1)
                return;

            char nextChar = LanguageTextParser.Char(statement, afterTypeNameIndex);
            if (nextChar == '<')
            {
                int lessThanIndex = statement.IndexOf('<', afterTypeNameIndex);
                int greaterThanIndex = BracketParsing.FindClosingAngleBracket(statement, lessThanIndex);
                if (greaterThanIndex == -1 || greaterThanIndex == statement.Length - 1)
                    return;
                // After generic arguments, the argument list is looked for only when the character
                // after '>' is '('.
                if (LanguageTextParser.Char(statement, greaterThanIndex + 1) == '(')
                    openParenIndex = statement.IndexOf('(', greaterThanIndex + 1);
            }
            else if (nextChar == '(')
                openParenIndex = statement.IndexOf('(', afterTypeNameIndex);

            if (openParenIndex > -1)
            {
                closeParenIndex = BracketParsing.FindMatchingClose(statement, openParenIndex);
                // An argument list with no matching close that still contains => is reported as a
                // lambda, and no argument is returned.
                if (closeParenIndex == -1 && LanguageTextParser.IndexOf(statement.Substring(openParenIndex + 1), "=>", 0, true) > -1)
                {
                    hasLambda = true;
                    return;
                }
                string contents = BracketParsing.GetBracketContents(statement, openParenIndex, closeParenIndex);
                // Empty parentheses, as in "new Foo()", leave argument as an empty string.
                if (contents.Length == 0)
                    return;
                if (contents.Contains("=>"))
                {
                    hasLambda = true;
                    return;
                }
                argument = contents;
                // member is null when no method of that name is found, so argumentQualifier is set
                // only for a static method that was found.
                argumentIsMethod = ClassMembers.Instance.IsMethodName(argument, out MemberDeclaration member);
                if (member != null && member.Modifiers.IsStatic)
                    argumentQualifier = member.ContainingTypeName;
            }
        }

        /// <summary>
        /// Looks up candidates by the name without generic arguments, then requires the same
        /// type-argument count and a full name that matches exactly or by IsSameType. So two
        /// entries that share a short name but differ in arity are told apart. A name missing from
        /// the dictionary gives false.
        /// </summary>
        public static bool IsKnownType(string typeName, int typeArgumentCount, IReadOnlyDictionary<string, List<TypeEntry>> typesByName)
        {
            string nonGenericName = DeclarationParsing.GetNonGenericName(typeName);
            if (typesByName.ContainsKey(nonGenericName))
            {
                foreach (TypeEntry entry in typesByName[nonGenericName])
                {
                    if (entry.TypeArgumentCount == typeArgumentCount)
                    {
                        if (entry.FullName == typeName || TypeNameParsing.IsSameType(typeName, entry.FullName))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Logs and rejects four kinds of pattern: patterns that start with '{', patterns that
        /// start with '[', parenthesized patterns with more than one comma-separated element, and
        /// parenthesized patterns that contain and or or. For example, "(1, 2)" splits into 2 parts
        /// and is rejected. "(&gt; 5)" has one part and no and/or, so it gives false. Any other
        /// pattern text gives false with nothing logged.
        /// </summary>
        public static bool IsUnsupportedPattern(string pattern)
        {
            if (pattern.StartsWith('{'))
            {
                NotConvertedList.AddToNotConverted(NotConvertedFeature.IsOperatorUnsupportedPattern);
                return true;
            }
            if (pattern.StartsWith('['))
            {
                NotConvertedList.AddToNotConverted(NotConvertedFeature.IsOperatorUnsupportedPattern);
                return true;
            }
            if (pattern.StartsWith('('))
            {
                // A '(' with no matching close, or empty parentheses, skips the checks and falls
                // through to false.
                int closeParenIndex = BracketParsing.FindMatchingClose(pattern, 0);
                if (closeParenIndex > -1)
                {
                    string contents = BracketParsing.GetBracketContents(pattern, 0, closeParenIndex);
                    if (contents.Length > 0)
                    {
                        if (LanguageTextParser.SplitExpression(contents, ',', false).Count > 1)
                        {
                            NotConvertedList.AddToNotConverted(NotConvertedFeature.IsOperatorUnsupportedPattern);
                            return true;
                        }
                        // For Visual Basic and Python targets, the combinators are searched in
                        // their @-prefixed forms. For other targets, the plain words and and or
                        // are searched.
                        if (TargetLanguage.IsVisualBasic || TargetLanguage.IsPython)
                        {
                            if (LanguageTextParser.IndexOfWord(contents, "@and", 0, true) > -1 || LanguageTextParser.IndexOfWord(contents, "@or", 0, true) > -1)
                            {
                                NotConvertedList.AddToNotConverted(NotConvertedFeature.IsOperatorUnsupportedPattern);
                                return true;
                            }
                        }
                        else if (LanguageTextParser.IndexOfWord(contents, "and", 0, true) > -1 || LanguageTextParser.IndexOfWord(contents, "or", 0, true) > -1)
                        {
                            NotConvertedList.AddToNotConverted(NotConvertedFeature.IsOperatorUnsupportedPattern);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks at the text after the case keyword, with the trailing colon and spaces trimmed. A
        /// parenthesized label with more than one element sets hasTuplePattern and returns.
        /// Otherwise a when clause is cut off, and the rest is tested as a declaration. For "case
        /// int n when n &gt; 0:" the label becomes "int n". "int n;" then parses as a declaration
        /// with the type "int" and a following name, so hasDeclarationPattern is set. A label such
        /// as "case Color.Red:" contains no space and is never a declaration pattern.
        /// </summary>
        public static void ParseCaseLabel(string line, out bool hasDeclarationPattern, out bool hasTuplePattern)
        {
            hasDeclarationPattern = false;
            hasTuplePattern = false;
            int caseIndex = TextHelper.IndexOf(line, Constants.CASE_KEYWORD, 0);
            string label = line.Substring(caseIndex + Constants.CASE_KEYWORD.Length).TrimStart().TrimEnd(':', ' ');
            if (label.StartsWith('('))
            {
                int closeParenIndex = BracketParsing.FindMatchingClose(label, 0);
                if (closeParenIndex > -1)
                {
                    string contents = BracketParsing.GetBracketContents(label, 0, closeParenIndex);
                    if (contents.Length > 0 && LanguageTextParser.SplitExpression(contents, ',', false).Count > 1)
                    {
                        hasTuplePattern = true;
                        return;
                    }
                }
            }
            string whenKeyword;
            if (TargetLanguage.IsVisualBasic)
                whenKeyword = "@when";
            else
                whenKeyword = "when";
            int whenIndex = LanguageTextParser.IndexOfWord(label, whenKeyword, 0, true);
            // The clause is cut only when something follows the when keyword. A label that merely
            // ends in the word keeps its full text.
            if (whenIndex > -1 && label.Substring(whenIndex + whenKeyword.Length).TrimStart().TrimEnd(':', ' ').Length > 0)
                label = label.Substring(0, whenIndex).TrimEnd();
            // The trailing ';' lets the label go through the statement-level declaration test. The
            // type must also be followed by more text, such as a designation name, before it
            // counts as a declaration pattern.
            if (label.IndexOf(' ') > -1 && DeclarationParsing.IsVariableDeclaration(label + ";", out _))
            {
                string typeName = DeclarationParsing.GetTypeAtStart(label, -1, TypeParseOptions.None);
                if (typeName.Length > 0 && label.Substring(typeName.Length).TrimStart().Length > 0)
                    hasDeclarationPattern = true;
            }
        }

        /// <summary>
        /// Decides whether "target += ..." or "target -= ..." adds or removes an event handler
        /// rather than doing arithmetic. It takes one of two paths. The first is an explicit "new
        /// SomeHandler(arg)" after the operator, found in four spacings. The second is a bare
        /// method group after the operator. With singleArgumentSuffices, one argument or one
        /// identifier is enough. Otherwise type and name heuristics must agree. Any statement
        /// without the chosen operator returns false at once.
        /// </summary>
        public static bool IsEventSubscription(string statement, EventSubscriptionKind kind, bool singleArgumentSuffices)
        {
            string assignmentOperator;
            if (kind == EventSubscriptionKind.Add)
                assignmentOperator = "+=";
            else
                assignmentOperator = "-=";
            if (LanguageTextParser.IndexOf(statement, assignmentOperator, 0, true) == -1)
                return false;

            // The four spellings tried are "+= new", "+=new", "+= (new" and "+=(new", and the same
            // four with -=. The first one found fixes operatorIndex.
            int operatorIndex = LanguageTextParser.IndexOf(statement, assignmentOperator + " " + CSharpKeywords.NEW_KEYWORD, 0, true);
            if (operatorIndex == -1)
                operatorIndex = LanguageTextParser.IndexOf(statement, assignmentOperator + CSharpKeywords.NEW_KEYWORD, 0, true);
            if (operatorIndex == -1)
                operatorIndex = LanguageTextParser.IndexOf(statement, assignmentOperator + " (" + CSharpKeywords.NEW_KEYWORD, 0, true);
            if (operatorIndex == -1)
                operatorIndex = LanguageTextParser.IndexOf(statement, assignmentOperator + "(" + CSharpKeywords.NEW_KEYWORD, 0, true);

            if (operatorIndex > -1)
            {
                int newIndex = LanguageTextParser.IndexOfWord(statement, CSharpKeywords.NEW_KEYWORD, operatorIndex, true);
                int parenIndex = statement.IndexOf('(', newIndex);
                if (parenIndex > -1)
                {
                    int typeArgumentCount = 0;
                    int closeParenIndex = BracketParsing.FindMatchingClose(statement, parenIndex);
                    // An argument list with no matching close still counts as a subscription.
                    if (closeParenIndex == -1)
                        return true;
                    string argument = BracketParsing.GetBracketContents(statement, parenIndex, closeParenIndex);
                    if (argument.Length > 0)
                    {
                        string target = statement.Substring(0, operatorIndex).Trim();
                        // If the text left of the operator splits as a qualified type name that is
                        // itself a delegate type, the statement is not a subscription.
                        if (TypeNameParsing.TrySplitQualifiedName(target, out string targetName, out string targetTypeArguments, out _, false, false) && DelegateTypes.IsDelegateType(targetName, LogicalLineToCode.CountTypeArguments(targetTypeArguments)))
                            return false;
                        if (singleArgumentSuffices && LanguageTextParser.SplitExpression(argument, ',', false).Count == 1)
                            return true;
                        int typeNameIndex = newIndex + Constants.NEW_KEYWORD.Length;
                        string typeName = MethodBodyLogicalLineParsing.GetNextPhrase(statement, typeNameIndex);
                        int afterTypeNameIndex = TextHelper.IndexOf(statement, typeName, typeNameIndex) + typeName.Length;
                        // Explicit type arguments are counted, so the delegate lookup can match on
                        // arity. For example, "new EventHandler<MyArgs>(OnX)" gives 1.
                        if (LanguageTextParser.Char(statement, afterTypeNameIndex) == '<')
                        {
                            int lessThanIndex = statement.IndexOf('<', afterTypeNameIndex);
                            int greaterThanIndex = BracketParsing.FindClosingAngleBracket(statement, lessThanIndex);
                            if (greaterThanIndex > -1)
                                typeArgumentCount = LogicalLineToCode.CountTypeArguments(statement.Substring(lessThanIndex, 1 + greaterThanIndex - lessThanIndex));
                            else
                                return false;
                        }
                        // The handler type counts as evidence when it is a known delegate type or
                        // when its name ends in EventHandler.
                        if (DelegateTypes.IsDelegateType(typeName, typeArgumentCount) || TextHelper.EndsWith(typeName, "EventHandler"))
                            return true;
                        if (ClassMembers.Instance.IsMethodName(argument))
                            return true;
                        string memberName = MethodBodyLogicalLineParsing.GetTerminalPhrase(target, -1);
                        // A handler named after the event matches. For example, the target "Click"
                        // with the argument "OnClick" passes, because "OnClick" ends with "Click".
                        if (TextHelper.EndsWith(argument, memberName))
                            return true;
                        // Past-tense event names are trimmed by two letters, and then by one
                        // letter, before matching. For "Clicked", "Click" matches "OnClick". For
                        // "Closed", "Clos" does not match "OnClose" but "Close" does.
                        if (TextHelper.EndsWith(memberName, "ed") && memberName.Length > 2 && (TextHelper.EndsWith(argument, memberName.Substring(0, memberName.Length - 2)) || TextHelper.EndsWith(argument, memberName.Substring(0, memberName.Length - 1))))
                            return true;
                    }
                }
            }
            else
            {
                // The operator must not sit inside round brackets, and some text must follow it.
                operatorIndex = LanguageTextParser.IndexOf(statement, assignmentOperator, 0, true);
                if (operatorIndex > -1 && operatorIndex + assignmentOperator.Length < statement.Length && !BracketParsing.IsWithinBrackets(statement, operatorIndex, BracketType.Round))
                {
                    // An '=' that appears before the operator's own '=' means the compound
                    // operator sits inside a larger assignment. For example, in "x = y += h" the
                    // first '=' is at index 2, so the statement is rejected.
                    if (statement.IndexOf('=') < operatorIndex + 1)
                        return false;
                    string assignedValue = statement.Substring(operatorIndex + assignmentOperator.Length).Trim();
                    // With singleArgumentSuffices, any bare identifier on the right is enough. For
                    // example, "Click += OnClick" returns true here.
                    if (singleArgumentSuffices && MethodBodyLogicalLineParsing.IsValidIdentifier(assignedValue))
                        return true;
                    string assignedName = MethodBodyLogicalLineParsing.GetNextPhrase(assignedValue, 0);
                    // Otherwise the right side, with trailing ';', ' ' and ')' trimmed, must be
                    // exactly one phrase. That phrase must be a known method name and must not be
                    // a readonly member.
                    if (assignedName.Length > 0 && assignedName == assignedValue.TrimEnd(';', ' ', ')') && ClassMembers.Instance.IsMethodName(assignedName) && !IsReadOnlyMember(assignedName))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recognizes "(a, b) = t" and "var (a, b) = t", and logs them as not converted as a side
        /// effect. Text starting "(...) =&gt;" is a lambda and is excluded. If the first tuple
        /// element contains a space, as in "(int a, int b) = t", it is logged as a deconstruction
        /// declaration. Otherwise it is logged as a deconstruction assignment. Empty parentheses
        /// give false.
        /// </summary>
        public static bool IsDeconstruction(string statement)
        {
            if (LanguageTextParser.BeginsAt(statement, 0, '(', true))
            {
                int parenIndex = statement.IndexOf('(');
                int closeParenIndex = BracketParsing.FindMatchingClose(statement, parenIndex);
                // The character right after the closing parenthesis must be '=', and must not
                // begin =>.
                if (closeParenIndex > -1 && closeParenIndex + 1 < statement.Length && LanguageTextParser.Char(statement, closeParenIndex + 1) == '=' && !LanguageTextParser.BeginsAt(statement, closeParenIndex + 1, "=>", true, true))
                {
                    string contents = BracketParsing.GetBracketContents(statement, parenIndex, closeParenIndex);
                    if (contents.Length > 0)
                    {
                        if (LanguageTextParser.SplitExpression(contents, ',', false)[0].Trim().Contains(' '))
                            NotConvertedList.AddToNotConverted(NotConvertedFeature.DeconstructionDeclarations);
                        else
                            NotConvertedList.AddToNotConverted(NotConvertedFeature.DeconstructionAssignments);
                        return true;
                    }
                }
            }
            else if (LanguageTextParser.BeginsAt(statement, 0, "var", true, true) && LanguageTextParser.Char(statement.TrimStart(), "var".Length) == '(')
            {
                int parenIndex = statement.IndexOf('(');
                int closeParenIndex = BracketParsing.FindMatchingClose(statement, parenIndex);
                if (closeParenIndex > -1 && closeParenIndex + 1 < statement.Length && LanguageTextParser.Char(statement, closeParenIndex + 1) == '=' && !LanguageTextParser.BeginsAt(statement, closeParenIndex + 1, "=>", true, true))
                {
                    NotConvertedList.AddToNotConverted(NotConvertedFeature.DeconstructionDeclarations);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Classifies a statement, after trimming trailing ';' and spaces and then trimming both
        /// ends, as one standalone block keyword. isBlockKeyword starts true and is cleared only
        /// when nothing matches. "return" and "throw" therefore count as block keywords without
        /// setting a flag of their own. For example, "};" trims to "}" and sets isCloseBrace.
        /// </summary>
        public static void ParseBlockKeyword(string statement, bool bracesOnly, out bool isBlockKeyword, out bool isTry, out bool isCatch, out bool isFinally, out bool isElse, out bool isDo, out bool isChecked, out bool isUnchecked, out bool isUnsafe, out bool isOpenBrace, out bool isCloseBrace, out bool isBreak, out bool isContinue)
        {
            string trimmedStatement = statement.TrimEnd(';', ' ').Trim();
            isBlockKeyword = true;
            isTry = false;
            isCatch = false;
            isFinally = false;
            isElse = false;
            isDo = false;
            isChecked = false;
            isUnchecked = false;
            isUnsafe = false;
            isOpenBrace = false;
            isCloseBrace = false;
            isBreak = false;
            isContinue = false;

            if (trimmedStatement == "{")
            {
                isOpenBrace = true;
                return;
            }
            // A line that starts with '}' and has more text is a closing brace, unless the text
            // after the brace begins with while, as in "} while (i < 3);". That do-while tail
            // falls through and ends with isBlockKeyword false.
            if (trimmedStatement.StartsWith('}'))
            {
                if (trimmedStatement.Length == 1)
                {
                    isCloseBrace = true;
                    return;
                }
                if (!bracesOnly)
                {
                    int braceIndex = trimmedStatement.IndexOf('}');
                    if (!LanguageTextParser.BeginsAt(trimmedStatement.Substring(braceIndex + 1).TrimStart(), 0, "while", false, true))
                    {
                        isCloseBrace = true;
                        return;
                    }
                }
            }
            // With bracesOnly, only the brace checks above apply, so any line that reaches this
            // point is not a block keyword.
            if (bracesOnly)
            {
                isBlockKeyword = false;
                return;
            }
            if (trimmedStatement == Constants.ELSE_KEYWORD)
            {
                isElse = true;
                return;
            }
            if (trimmedStatement == Constants.RETURN_KEYWORD)
                return;
            if (trimmedStatement == Constants.TRY_KEYWORD)
            {
                isTry = true;
                return;
            }
            if (trimmedStatement == Constants.CATCH_KEYWORD)
            {
                isCatch = true;
                return;
            }
            if (trimmedStatement == Constants.FINALLY_KEYWORD)
            {
                isFinally = true;
                return;
            }
            if (trimmedStatement == Constants.DO_KEYWORD)
            {
                isDo = true;
                return;
            }
            if (trimmedStatement == Constants.BREAK_KEYWORD)
            {
                isBreak = true;
                return;
            }
            if (trimmedStatement == Constants.CONTINUE_KEYWORD)
            {
                isContinue = true;
                return;
            }
            if (trimmedStatement == Constants.THROW_KEYWORD)
                return;
            if (trimmedStatement == "checked")
            {
                isChecked = true;
                return;
            }
            if (trimmedStatement == "unchecked")
            {
                isUnchecked = true;
                return;
            }
            if (trimmedStatement == "unsafe")
            {
                isUnsafe = true;
                return;
            }
            isBlockKeyword = false;
        }

        /// <summary>
        /// Sorts a logical line into a LogicalLineType. A record header is tested first. Lines with
        /// a block are then tested in order for an extension block, class, struct, interface,
        /// custom event, enum, namespace and method header. Lines without a block are tested for
        /// field-like event, partial constructor or method, auto property, abstract method, API,
        /// delegate and using directive, and then split into field declaration or method logic.
        /// Because earlier tests win, the order matters. hasTupleType is set only when a field's
        /// type is a tuple.
        /// </summary>
        public static LogicalLineType GetLineType(string statement, bool hasBlock, string className, bool isInsideType, out bool hasTupleType)
        {
            hasTupleType = false;
            // The statement is filtered once up front, and every test below sees the filtered
            // text.
            LogicalLineToCode.FilterTextToCode(ref statement);
            if (IsRecordHeader(statement, hasBlock))
                return LogicalLineType.RecordHeader;

            if (hasBlock)
            {
                // "extension" counts as an extension block only when '(' or '<' directly follows
                // the keyword.
                if (TextHelper.StartsWith(statement.TrimStart(), "extension"))
                {
                    int extensionKeywordIndex = TextHelper.IndexOf(statement, "extension");
                    char charAfterKeyword = LanguageTextParser.Char(statement, extensionKeywordIndex + "extension".Length);
                    if (charAfterKeyword == '(' || charAfterKeyword == '<')
                        return LogicalLineType.ExtensionBlock;
                }
                if (IsClassHeader(statement))
                    return LogicalLineType.ClassHeader;
                if (IsStructureHeader(statement))
                    return LogicalLineType.StructureHeader;
                if (IsInterfaceHeader(statement))
                    return LogicalLineType.InterfaceHeader;
                // An event line with a block is a custom event that carries its own accessors.
                // Without a block, the same test below yields a field-like event declaration.
                if (IsEventDeclaration(statement))
                    return LogicalLineType.CustomEventHeader;
                if (IsEnumHeader(statement))
                    return LogicalLineType.EnumHeader;
                if (LanguageTextParser.BeginsAt(statement, 0, Constants.NAMESPACE_KEYWORD + " ", true, true))
                    return LogicalLineType.NamespaceStatement;
                if (IsMethodHeader(statement, className, out bool isConstructor, out bool isOperator, out bool isProperty))
                {
                    if (isConstructor)
                        return LogicalLineType.ConstructorMethodHeader;
                    if (isOperator)
                        return LogicalLineType.OperatorMethodHeader;
                    if (isProperty)
                        return LogicalLineType.PropertyMethodHeader;
                    return LogicalLineType.StandardMethodHeader;
                }
            }
            else
            {
                if (IsEventDeclaration(statement))
                    return LogicalLineType.EventDeclaration;
                if (IsPartialConstructorDefinition(statement, false))
                    return LogicalLineType.PartialConstructorDefinition;
                if (IsPartialMethodDefinition(statement, false))
                    return LogicalLineType.StandardMethodHeader;
                if (IsAutoPropertyDeclaration(statement))
                    return LogicalLineType.PropertyMethodHeader;
                if (IsAbstractMethodDeclaration(statement))
                    return LogicalLineType.StandardMethodHeader;
                if (IsAPIDeclaration(statement))
                    return LogicalLineType.APIDeclaration;
                if (IsDelegateDeclaration(statement))
                    return LogicalLineType.DelegateDeclaration;

                // A using line with '=' is an alias directive when the text before '=' holds
                // exactly one space. "using Foo = Bar" has one space in "using Foo", so it is a
                // directive. "using var x = Open()" has two spaces, so it is a using declaration
                // inside a method. A using line without '=' is a directive.
                if (LanguageTextParser.BeginsAt(statement, 0, "using ", true, true))
                {
                    int usingEqualsIndex = statement.IndexOf('=');
                    if (usingEqualsIndex > -1)
                    {
                        if (LanguageTextParser.CharCount(statement.Substring(0, usingEqualsIndex).Trim(), ' ') == 1)
                            return LogicalLineType.UsingDirective;
                        return LogicalLineType.MethodLogic;
                    }
                    return LogicalLineType.UsingDirective;
                }

                // Past this point the statement is trimmed and its trailing ';' removed, so the
                // name and parenthesis indexes below refer to this trimmed text.
                statement = statement.Trim().TrimEnd(';', ' ');
                int equalsIndex = LanguageTextParser.IndexOf(statement, '=', 0);
                int nameIndex = -1;
                string name;
                if (equalsIndex > -1)
                {
                    name = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(statement, equalsIndex - 1);
                    // When everything before '=' is one qualified name, as in "count = 5" or
                    // "this.x = y", the line is an assignment, not a declaration.
                    if (name == statement.Substring(0, equalsIndex).Trim())
                        return LogicalLineType.MethodLogic;
                    if (name.Length > 0)
                        nameIndex = TextHelper.LastIndexOf(statement, name, equalsIndex - 1);
                }
                else
                {
                    name = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(statement, -1);
                    if (name.Length > 0)
                        nameIndex = TextHelper.LastIndexOf(statement, name);
                }

                int parenIndex = LanguageTextParser.IndexOf(statement, '(', 0);
                // With no parenthesis, a line that is one qualified phrase is method logic.
                // Anything longer, such as "int count", is a field declaration.
                if (parenIndex == -1)
                {
                    if (MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(statement, -1) == statement)
                        return LogicalLineType.MethodLogic;
                    return LogicalLineType.FieldDeclaration;
                }

                if (nameIndex > 0)
                {
                    char charBeforeName = LanguageTextParser.PreviousChar(statement, nameIndex - 1);
                    // A ')' right before the name means a tuple type, as in "(int, string) pair".
                    // The line is a field declaration and hasTupleType is set.
                    if (charBeforeName == ')')
                    {
                        hasTupleType = true;
                        return LogicalLineType.FieldDeclaration;
                    }
                    // For an array of tuples such as "(int, int)[] pairs", the code steps back
                    // over the [] to the ')' in front of it.
                    if (charBeforeName == ']')
                    {
                        int closeBracketIndex = statement.LastIndexOf(']', nameIndex - 1);
                        int openBracketIndex = BracketParsing.FindOpeningSquareBracket(statement, closeBracketIndex);
                        if (openBracketIndex > 0)
                        {
                            charBeforeName = LanguageTextParser.PreviousChar(statement, openBracketIndex - 1);
                            if (charBeforeName == ')')
                            {
                                hasTupleType = true;
                                return LogicalLineType.FieldDeclaration;
                            }
                        }
                    }
                }

                // An '=' before the first '(' means a field whose initializer calls something, as
                // in "int x = Foo()". Everything else, such as "Foo(1)", is method logic.
                if (equalsIndex > -1 && equalsIndex < parenIndex)
                    return LogicalLineType.FieldDeclaration;
            }
            return LogicalLineType.MethodLogic;
        }

        /// <summary>
        /// Only the constructor, operator, property and standard method kinds count as method
        /// headers.
        /// </summary>
        public static bool IsMethodHeaderType(LogicalLineType lineType)
        {
            return lineType == LogicalLineType.ConstructorMethodHeader || lineType == LogicalLineType.OperatorMethodHeader || lineType == LogicalLineType.PropertyMethodHeader || lineType == LogicalLineType.StandardMethodHeader;
        }

        /// <summary>
        /// Finds the word class anywhere in the statement. It is rejected only when the preceding
        /// character is ':', as in the constraint "where T : class". Because the first occurrence
        /// is tested, "class Foo&lt;T&gt; where T : class" still matches at index 0.
        /// </summary>
        public static bool IsClassHeader(string statement)
        {
            int classIndex = LanguageTextParser.IndexOfWord(statement, Constants.CLASS_KEYWORD, 0, true);
            if (classIndex > -1)
            {
                if (classIndex == 0 || LanguageTextParser.PreviousChar(statement, classIndex - 1) != ':')
                    return true;
            }
            return false;
        }

        public static bool IsStructureHeader(string statement)
        {
            int structIndex = LanguageTextParser.IndexOfWord(statement, Constants.STRUCT_KEYWORD, 0, true);
            if (structIndex > -1)
            {
                if (structIndex == 0 || LanguageTextParser.PreviousChar(statement, structIndex - 1) != ':')
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The word record counts unless it directly follows class, struct, enum or interface,
        /// where it would be the type's own name. With a block, some name must follow record.
        /// Without a block, a positional record such as "public record Point(int X, int Y);" must
        /// end in ");" for C#. For Visual Basic, it must end in ')' once ';' is trimmed.
        /// </summary>
        public static bool IsRecordHeader(string statement, bool hasBlock)
        {
            int recordIndex = LanguageTextParser.IndexOfWord(statement, "record", 0, true);
            if (recordIndex > -1 && LanguageTextParser.IndexOfWord(statement, "class record", 0, true) == -1 && LanguageTextParser.IndexOfWord(statement, "struct record", 0, true) == -1 && LanguageTextParser.IndexOfWord(statement, "enum record", 0, true) == -1 && LanguageTextParser.IndexOfWord(statement, "interface record", 0, true) == -1)
            {
                if (hasBlock)
                {
                    int afterRecordIndex = recordIndex + "record".Length;
                    return MethodBodyLogicalLineParsing.GetNextPhrase(statement, afterRecordIndex).Length > 0;
                }
                else if (TargetLanguage.IsVisualBasic)
                {
                    if (statement.TrimEnd(';').EndsWith(')'))
                        return true;
                }
                else if (TextHelper.EndsWith(statement, ");"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This matches the word anywhere in the statement. GetLineType therefore calls it only
        /// after the class and struct tests.
        /// </summary>
        public static bool IsInterfaceHeader(string statement)
        {
            return LanguageTextParser.IndexOfWord(statement, Constants.INTERFACE_KEYWORD, 0, true) > -1;
        }

        public static bool IsEnumHeader(string statement)
        {
            return LanguageTextParser.IndexOfWord(statement, Constants.ENUM_KEYWORD, 0, true) > -1;
        }

        /// <summary>
        /// Any occurrence of the word event counts.
        /// </summary>
        public static bool IsEventDeclaration(string statement)
        {
            return LanguageTextParser.IndexOfWord(statement, "event", 0, true) > -1;
        }

        /// <summary>
        /// Any occurrence of the word delegate counts.
        /// </summary>
        public static bool IsDelegateDeclaration(string statement)
        {
            return LanguageTextParser.IndexOfWord(statement, "delegate", 0, true) > -1;
        }

        /// <summary>
        /// The word abstract counts only when there is no class keyword, or when class is only a
        /// constraint after ':'. So "public abstract class Shape" gives false and "public abstract
        /// double Area();" gives true.
        /// </summary>
        public static bool IsAbstractMethodDeclaration(string statement)
        {
            if (LanguageTextParser.IndexOfWord(statement, Constants.ABSTRACT_KEYWORD, 0, true) > -1)
            {
                int classIndex = LanguageTextParser.IndexOfWord(statement, Constants.CLASS_KEYWORD, 0, true);
                if (classIndex == -1 || LanguageTextParser.PreviousChar(statement, classIndex - 1) == ':')
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches a bodiless "partial ClassName(", using the class name that TypeContext currently
        /// reports.
        /// </summary>
        public static bool IsPartialConstructorDefinition(string statement, bool hasBlock)
        {
            return !hasBlock && LanguageTextParser.IndexOfWord(statement, "partial " + TypeContext.Instance.GetClassName() + "(", 0, true) > -1;
        }

        public static bool IsPartialEventDefinition(string statement, bool hasBlock)
        {
            if (hasBlock)
                return false;
            return LanguageTextParser.IndexOfWord(statement, "partial event ", 0, true) > -1;
        }

        /// <summary>
        /// For a line without a block, partial must be followed by something other than the end of
        /// the line, ';' or '=', and the line must not contain the class keyword. For example,
        /// "partial void OnChanged();" gives true. "x = partial;" ends the word with ';' and gives
        /// false.
        /// </summary>
        public static bool IsPartialMethodDefinition(string statement, bool hasBlock)
        {
            if (hasBlock)
                return false;
            var partialKeywordIndex = LanguageTextParser.IndexOfWord(statement, "partial", 0, true);
            if (partialKeywordIndex > -1)
            {
                var endIndex = partialKeywordIndex + "partial".Length;
                if (endIndex == statement.Length)
                    return false;
                var charAfterPartialKeyword = LanguageTextParser.Char(statement, endIndex);
                if (charAfterPartialKeyword == ';')
                    return false;
                else if (charAfterPartialKeyword == '=')
                    return false;
                else if (LanguageTextParser.IndexOfWord(statement, Constants.CLASS_KEYWORD, 0, true) == -1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches a declaration with the extern keyword followed later by a '(', as in "static
        /// extern int GetTickCount();".
        /// </summary>
        private static bool IsAPIDeclaration(string statement)
        {
            var externIndex = LanguageTextParser.IndexOfWord(statement, Constants.EXTERN_KEYWORD, 0, true);
            if (externIndex > -1 && LanguageTextParser.IndexOf(statement, '(', externIndex) > externIndex)
                return true;
            return false;
        }

        /// <summary>
        /// Decides whether a line with a block is a method-like header, and which kind. Lines
        /// without '(' are properties, unless they are a single word. With '(', the checks run in
        /// this order: operator, destructor, a single word before '(' such as a constructor, else
        /// if and await foreach, an '=' before the parenthesis, and "static Name(" or "modifier
        /// Name(" forms as constructors. Anything left over is a standard method.
        /// </summary>
        public static bool IsMethodHeader(string statement, string className, out bool isConstructor, out bool isOperator, out bool isProperty)
        {
            isConstructor = false;
            isOperator = false;
            isProperty = false;

            var parenIndex = LanguageTextParser.IndexOf(statement, '(', 0);
            if (parenIndex > -1)
            {
                var partialIndex = LanguageTextParser.IndexOfWord(statement, "partial ", 0, true);
                if (partialIndex > -1 && partialIndex < parenIndex)
                {
                    // Removing "partial " shifts every later index, so parenIndex is moved back by
                    // its 8 characters.
                    statement = statement.Remove(partialIndex, "partial ".Length);
                    parenIndex -= "partial ".Length;
                }
                int endParenIndex = BracketParsing.FindMatchingClose(statement, parenIndex);
                // An unbalanced parameter list is never treated as a header.
                if (endParenIndex == -1)
                    return false;
                string firstPart = statement.Substring(0, parenIndex).Trim();
                if (LanguageTextParser.IndexOfWord(firstPart, Constants.OPERATOR_KEYWORD, 0, true) > -1)
                {
                    isOperator = true;
                    return true;
                }
                if (firstPart.StartsWith('~'))//C# destructor
                {
                    if (className.Length > 0)
                    {
                        // With a known class name, only "~Name" or "~ Name" counts. With no class
                        // name, any '~' line counts.
                        if (firstPart == "~" + className || firstPart == "~ " + className)
                            return true;
                        return false;
                    }
                    return true;
                }
                // One word before '(' is either the class name, which makes a constructor, or a
                // call, a control statement or a constructor in a type body.
                if (firstPart.IndexOf(' ') == -1)
                {
                    if (className.Length > 0 && firstPart == className)
                    {
                        isConstructor = true;
                        return true;
                    }
                    if (IsControlStatement(statement))
                        return false;
                    if (statement.EndsWith(';'))
                        return false;
                    // Text after the closing parenthesis that is not ':' makes a header. A ':'
                    // that starts an initializer, as in "Point(int x) : this(x, 0)", falls through
                    // to the type-body check.
                    if (statement.Length > endParenIndex + 1 && LanguageTextParser.Char(statement, endParenIndex + 1) != ':')
                        return true;
                    if (ParsingContext.IsInsideTypeBody)
                    {
                        isConstructor = true;
                        return true;
                    }
                    return false;
                }
                if (firstPart == Constants.ELSE_IF_KEYWORD)
                    return false;
                if (firstPart == "await foreach")
                    return false;
                // An '=' before the parenthesis means an assignment, unless the line is an
                // operator declaration.
                if (firstPart.IndexOf('=') > -1 && TextHelper.IndexOf(firstPart, Constants.OPERATOR_KEYWORD) == -1)
                    return false;

                string methodName = GetName(statement);
                // "static Name(" is a static constructor. With no class name known, it counts only
                // inside a type body.
                if (LanguageTextParser.BeginsAt(statement, 0, Constants.STATIC_KEYWORD + " " + methodName + "(", true, true))
                {
                    if (className.Length == 0)
                    {
                        if (ParsingContext.IsInsideTypeBody)
                        {
                            isConstructor = true;
                            return true;
                        }
                        return false;
                    }
                    isConstructor = true;
                    return true;
                }
                string accessModifier = GetAccessModifier(statement);
                // "modifier Name(" with no return type between them is a constructor only when
                // Name equals the class name. With no class name known, it counts only inside a
                // type body.
                if (accessModifier.Length > 0 && LanguageTextParser.BeginsAt(statement, 0, accessModifier + " " + methodName + "(", true, true))
                {
                    if (className.Length == 0)
                    {
                        if (ParsingContext.IsInsideTypeBody)
                        {
                            isConstructor = true;
                            return true;
                        }
                        return false;
                    }
                    if (methodName == className)
                    {
                        isConstructor = true;
                        return true;
                    }
                    return false;
                }
                return true;
            }
            if (statement.Trim().IndexOf(' ') == -1)//e.g. C# Enum constant
                return false;
            // Any other bodied line without parentheses and with more than one word, such as
            // "public int Count", is a property.
            isProperty = true;
            return true;
        }

        /// <summary>
        /// Reports whether the first parenthesized group is not the parameter list, so the real
        /// list comes later. A tuple return type such as "(int, int) GetPair(int x)" has a second
        /// '(' and no where before it, so the result is true. A ':' right after the first group
        /// means a constructor initializer, so the result is false. For Visual Basic, a first group
        /// starting "(Of " gives false.
        /// </summary>
        public static bool IsParameterListAfterFirstParentheses(string logicalLine)
        {
            int parenIndex = logicalLine.IndexOf('(');
            if (parenIndex > -1)
            {
                if (TargetLanguage.IsVisualBasic && LanguageTextParser.BeginsAt(logicalLine, parenIndex, "(Of ", false, true))
                    return false;
                int closeParenIndex = BracketParsing.FindMatchingClose(logicalLine, parenIndex);
                if (closeParenIndex > -1 && closeParenIndex + 1 < logicalLine.Length)
                {
                    if (LanguageTextParser.Char(logicalLine, closeParenIndex + 1) == ':')
                        return false;
                    int secondParenIndex = logicalLine.IndexOf('(', closeParenIndex + 1);
                    if (secondParenIndex > -1)
                    {
                        var whereIndex = LanguageTextParser.IndexOfWord(logicalLine, "where", closeParenIndex + 1, true);
                        // A where clause before the second '(' means that parenthesis belongs to a
                        // constraint such as new(), not to a parameter list.
                        if (whereIndex == -1 || whereIndex > secondParenIndex)
                            return true;
                    }
                    else
                    {
                        // With no second parenthesis, true is returned only for implicit or
                        // explicit conversion operator headers.
                        var firstPart = logicalLine.Substring(0, parenIndex).Trim();
                        if (CSharpKeywords.IsImplicitOperator(firstPart) || CSharpKeywords.IsExplicitOperator(firstPart))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks for the ref keyword only before the first '(', so "ref int Find(int[] a)" gives
        /// true and "void Swap(ref int a)" gives false. Without parentheses, the whole statement is
        /// searched.
        /// </summary>
        public static bool IsRefDeclaration(string statement)
        {
            int parenIndex = statement.IndexOf('(');
            if (parenIndex > -1)
            {
                if (LanguageTextParser.IndexOfWord(statement.Substring(0, parenIndex), Constants.REF_KEYWORD, 0, true) > -1)
                    return true;
            }
            else if (LanguageTextParser.IndexOfWord(statement, Constants.REF_KEYWORD, 0, true) > -1)
                return true;
            return false;
        }

        /// <summary>
        /// A throw keyword with anything other than whitespace before it is a throw expression, as
        /// in "x = y ?? throw new E()", and is logged. A statement that begins with throw is not.
        /// </summary>
        public static void CheckForThrowExpression(string statement)
        {
            int throwIndex = LanguageTextParser.IndexOfWord(statement, Constants.THROW_KEYWORD, 0, true);
            if (throwIndex > -1 && !string.IsNullOrWhiteSpace(statement.Substring(0, throwIndex)))
                NotConvertedList.AddToNotConverted(NotConvertedFeature.ThrowExpression);
        }

        public static bool IsIndexer(string statement)
        {
            // "this[" marks an indexer. For Visual Basic, "Me[" is also accepted.
            bool result = LanguageTextParser.IndexOfWord(statement, "this[", 0, true) > -1;
            if (!result && TargetLanguage.IsVisualBasic)
                result = LanguageTextParser.IndexOfWord(statement, "Me[", 0, true) > -1;
            return result;
        }

        /// <summary>
        /// Returns false at once when the word void appears, or when no name is found. Otherwise
        /// the access modifier is removed, and any text other than "~" left in front of the name
        /// means a return type. For "public int Count()", the text " int Count()" leaves "int"
        /// before the name, so the result is true. For "public Point(int x)" nothing is left before
        /// the name, so the result is false.
        /// </summary>
        public static bool HasNonVoidReturnType(string statement)
        {
            if (LanguageTextParser.IndexOfWord(statement, Constants.VOID_KEYWORD, 0, true) > -1)
                return false;
            LogicalLineToCode.FilterTextToCode(ref statement);
            string name = GetName(statement);
            if (name.Length == 0)
                return false;
            string accessModifier = GetAccessModifier(statement);
            // Replace removes every occurrence of the modifier text, not only the leading one.
            if (accessModifier.Length > 0)
                statement = statement.Replace(accessModifier, "");

            var parenIndex = GetDeclarationParenIndex(statement);
            if (parenIndex == -1)
                return false;

            var nameIndex = TextHelper.LastIndexOf(statement, name, parenIndex);
            // A name at index 0 has nothing in front of it, so there is no return type.
            if (nameIndex == 0)
                return false;
            string beforeName = statement.Substring(0, nameIndex).Trim();
            if (beforeName.Length > 0 && beforeName != "~")
                return true;
            return false;
        }

        /// <summary>
        /// Needs a ';' in the line. It then tests the text as returned by StripExtraSpacing for the
        /// endings "get;}" or "set;}", or for an initializer directly after those accessors.
        /// </summary>
        public static bool IsAutoPropertyDeclaration(string line)
        {
            if (line.IndexOf(';') > -1)
            {
                string strippedLine = TextHelper.StripExtraSpacing(line);
                if (TextHelper.EndsWith(strippedLine, Constants.GET_KEYWORD + ";}") || TextHelper.EndsWith(strippedLine, Constants.SET_KEYWORD + ";}"))
                    return true;
                if (TextHelper.IndexOf(strippedLine, Constants.GET_KEYWORD + ";}=") > -1 || TextHelper.IndexOf(strippedLine, Constants.SET_KEYWORD + ";}=") > -1)// C# property initialization: get;} = false
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The checks run in a fixed order. public comes first, and the two-word forms come before
        /// their single words, so "protected internal void M()" returns "protected internal" rather
        /// than "protected". The modifiers are searched anywhere in the statement. An empty string
        /// means none was found.
        /// </summary>
        public static string GetAccessModifier(string statement)
        {
            if (LanguageTextParser.IndexOfWord(statement, Constants.PUBLIC_KEYWORD, 0, true) > -1)
                return Constants.PUBLIC_KEYWORD;
            if (LanguageTextParser.IndexOfWord(statement, Constants.PROTECTED_KEYWORD + " " + Constants.INTERNAL_KEYWORD, 0, true) > -1)
                return Constants.PROTECTED_KEYWORD + " " + Constants.INTERNAL_KEYWORD;
            if (LanguageTextParser.IndexOfWord(statement, Constants.PRIVATE_KEYWORD + " " + Constants.PROTECTED_KEYWORD, 0, true) > -1)
                return Constants.PRIVATE_KEYWORD + " " + Constants.PROTECTED_KEYWORD;
            if (LanguageTextParser.IndexOfWord(statement, Constants.PROTECTED_KEYWORD, 0, true) > -1)
                return Constants.PROTECTED_KEYWORD;
            if (LanguageTextParser.IndexOfWord(statement, Constants.INTERNAL_KEYWORD, 0, true) > -1)
                return Constants.INTERNAL_KEYWORD;
            if (LanguageTextParser.IndexOfWord(statement, Constants.PRIVATE_KEYWORD, 0, true) > -1)
                return Constants.PRIVATE_KEYWORD;
            return "";
        }

        public static bool HasAccessModifier(string statement)
        {
            return LanguageTextParser.IndexOfWord(statement, Constants.PUBLIC_KEYWORD, 0, true) > -1 || LanguageTextParser.IndexOfWord(statement, Constants.PROTECTED_KEYWORD, 0, true) > -1 || LanguageTextParser.IndexOfWord(statement, Constants.INTERNAL_KEYWORD, 0, true) > -1 || LanguageTextParser.IndexOfWord(statement, Constants.PRIVATE_KEYWORD, 0, true) > -1;
        }

        /// <summary>
        /// A declaration with no access modifier is treated as private. Two-word forms such as
        /// "private protected" are not counted as private.
        /// </summary>
        public static bool IsPrivateAccess(string statement)
        {
            string accessModifier = GetAccessModifier(statement);
            if (accessModifier.Length == 0)
                return true;
            if (accessModifier == Constants.PRIVATE_KEYWORD)
                return true;
            return false;
        }

        /// <summary>
        /// Walks the ':' characters and stops at the first one that is the inheritance colon. A
        /// colon is skipped when the name before it is dotted, or when the word before that name is
        /// where, as in a constraint. For "class Foo : Bar" the first colon has "Foo" before it and
        /// "class" before that, so its index is returned. For "class Box&lt;T&gt; where T :
        /// IComparable" the only colon is skipped, so the result is -1.
        /// </summary>
        public static int GetInheritanceColonIndex(string header)
        {
            int colonIndex = -1;
            while ((colonIndex = LanguageTextParser.IndexOf(header, ':', colonIndex + 1)) > -1)
            {
                string precedingName = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(header, colonIndex - 1);
                if (precedingName.IndexOf('.') == -1 && MethodBodyLogicalLineParsing.GetTerminalPhrase(header, colonIndex - precedingName.Length - 1 - 1) != "where")
                    break;
            }
            return colonIndex;
        }

        /// <summary>
        /// The name is the last phrase before '=' when there is one, otherwise the last phrase with
        /// ';' trimmed. So "int count = 0;" gives "count".
        /// </summary>
        public static string GetFieldName(string declaration)
        {
            int equalsIndex = LanguageTextParser.IndexOf(declaration, '=', 0);
            if (equalsIndex > -1)
                return MethodBodyLogicalLineParsing.GetTerminalPhrase(declaration, equalsIndex - 1);
            declaration = declaration.TrimEnd(';');
            return MethodBodyLogicalLineParsing.GetTerminalPhrase(declaration, -1);
        }

        public static string GetClassName(string header)
        {
            // The name is the identifier right after "class ". An empty string means the header
            // has no class keyword.
            if (LanguageTextParser.IndexOfWord(header, Constants.CLASS_KEYWORD + " ", 0, true) > -1)
            {
                int nameIndex = LanguageTextParser.IndexOfWord(header, Constants.CLASS_KEYWORD + " ", 0, true) + Constants.CLASS_KEYWORD.Length + 1;
                return MethodBodyLogicalLineParsing.GetIdentifierAt(header, nameIndex);
            }
            return "";
        }

        public static string GetStructName(string header)
        {
            if (LanguageTextParser.IndexOfWord(header, Constants.STRUCT_KEYWORD + " ", 0, true) > -1)
            {
                int nameIndex = LanguageTextParser.IndexOfWord(header, Constants.STRUCT_KEYWORD + " ", 0, true) + Constants.STRUCT_KEYWORD.Length + 1;
                return MethodBodyLogicalLineParsing.GetIdentifierAt(header, nameIndex);
            }
            return "";
        }

        public static string GetInterfaceName(string header)
        {
            if (LanguageTextParser.IndexOfWord(header, Constants.INTERFACE_KEYWORD + " ", 0, true) > -1)
            {
                int nameIndex = LanguageTextParser.IndexOfWord(header, Constants.INTERFACE_KEYWORD + " ", 0, true) + Constants.INTERFACE_KEYWORD.Length + 1;
                return MethodBodyLogicalLineParsing.GetIdentifierAt(header, nameIndex);
            }
            return "";
        }

        /// <summary>
        /// isGeneric is true when '&lt;' directly follows the name. For example, "interface
        /// IRepo&lt;T&gt;" gives "IRepo" with isGeneric true.
        /// </summary>
        public static string GetInterfaceName(string header, out bool isGeneric)
        {
            if (LanguageTextParser.IndexOfWord(header, Constants.INTERFACE_KEYWORD + " ", 0, true) > -1)
            {
                int nameIndex = LanguageTextParser.IndexOfWord(header, Constants.INTERFACE_KEYWORD + " ", 0, true) + Constants.INTERFACE_KEYWORD.Length + 1;
                string name = MethodBodyLogicalLineParsing.GetIdentifierAt(header, nameIndex);
                isGeneric = LanguageTextParser.Char(header, nameIndex + name.Length) == '<';
                return name;
            }
            isGeneric = false;
            return "";
        }

        /// <summary>
        /// Returns the last phrase before the first ':' that the parser finds. Without a colon, it
        /// returns the last phrase of the statement. For example, "name: value" gives "name".
        /// </summary>
        public static string GetNameBeforeColon(string statement)
        {
            int colonIndex = LanguageTextParser.IndexOf(statement, ':', 0);
            if (colonIndex > -1)
                return MethodBodyLogicalLineParsing.GetTerminalPhrase(statement, colonIndex - 1);
            return MethodBodyLogicalLineParsing.GetTerminalPhrase(statement, -1);
        }

        /// <summary>
        /// Works from the last ')' back to its matching '(' and returns the qualified name in front
        /// of it. A generic argument list in between is stepped over. For example,
        /// "Foo.Bar&lt;int&gt;(x)" gives "Foo.Bar". No ')' gives an empty string.
        /// </summary>
        public static string GetMethodNameBeforeLastParameterList(string statement)
        {
            int closeParenIndex = statement.LastIndexOf(')');
            if (closeParenIndex == -1)
                return "";
            int openParenIndex = BracketParsing.FindMatchingOpen(statement, closeParenIndex);
            if (LanguageTextParser.PreviousChar(statement, openParenIndex - 1) == '>')
            {
                int greaterThanIndex = statement.LastIndexOf('>', openParenIndex - 1);
                int lessThanIndex = BracketParsing.FindMatchingOpen(statement, greaterThanIndex);
                return MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(statement, lessThanIndex - 1);
            }
            return MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(statement, openParenIndex - 1);
        }

        /// <summary>
        /// This is the same backward walk as GetMethodNameBeforeLastParameterList, but it returns
        /// the generic argument list itself, "&lt;int&gt;" for "Foo.Bar&lt;int&gt;(x)", or an empty
        /// string when there is none.
        /// </summary>
        public static string GetTypeParametersBeforeLastParameterList(string statement)
        {
            int closeParenIndex = statement.LastIndexOf(')');
            if (closeParenIndex == -1)
                return "";
            int openParenIndex = BracketParsing.FindMatchingOpen(statement, closeParenIndex);
            if (LanguageTextParser.PreviousChar(statement, openParenIndex - 1) == '>')
            {
                int greaterThanIndex = statement.LastIndexOf('>', openParenIndex - 1);
                int lessThanIndex = BracketParsing.FindMatchingOpen(statement, greaterThanIndex);
                return statement.Substring(lessThanIndex, 1 + greaterThanIndex - lessThanIndex);
            }
            return "";
        }

        /// <summary>
        /// Two groups of control statements match. The first is a keyword in the fixed list that
        /// stands alone before the first '('. The second is a block that opens with a keyword: get
        /// or set not directly followed by ';', do, else, try, catch, finally, exact checked,
        /// unchecked or unsafe, and add or remove. For example, "get { return x; }" gives true and
        /// "get;" gives false. Trimmed text shorter than 2 characters gives false.
        /// </summary>
        public static bool IsControlStatement(string statement)
        {
            int parenIndex = statement.IndexOf('(');
            if (parenIndex > -1)
            {
                switch (statement.Substring(0, parenIndex).Trim())
                {
                    case "if":
                    case "else if":
                    case "foreach":
                    case "for":
                    case "while":
                    case "catch":
                    case "using":
                    case "fixed":
                    case "switch":
                    case "lock":
                        return true;
                }
            }
            string trimmedStatement = statement.Trim();
            if (trimmedStatement.Length < 2)
                return false;
            if (LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.GET_KEYWORD, false, true))
                return !LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.GET_KEYWORD + ";", false, true);
            if (LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.SET_KEYWORD, false, true))
                return !LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.SET_KEYWORD + ";", false, true);
            if (LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.DO_KEYWORD, false, true) || LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.ELSE_KEYWORD, false, true) || LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.TRY_KEYWORD, false, true) || LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.CATCH_KEYWORD, false, true) || LanguageTextParser.BeginsAt(trimmedStatement, 0, Constants.FINALLY_KEYWORD, false, true) || trimmedStatement == "checked" || trimmedStatement == "unchecked" || trimmedStatement == "unsafe" || LanguageTextParser.BeginsAt(trimmedStatement, 0, "add", false, true) || LanguageTextParser.BeginsAt(trimmedStatement, 0, "remove", false, true))
                return true;
            return false;
        }

        /// <summary>
        /// Finds the '(' that starts the parameter list, or returns -1. An auto-property
        /// initializer is cut off first, so a call in "= Create()" is not picked. Parentheses
        /// inside curly braces, such as those in accessor bodies, are skipped. For Visual Basic,
        /// "(Of" lists are jumped over. When the first group is not the parameter list, the next
        /// '(' after it is returned. A cancel request returns -1.
        /// </summary>
        public static int GetDeclarationParenIndex(string declaration)
        {
            if (IsAutoPropertyDeclaration(declaration))
            {
                int equalsIndex = declaration.IndexOf('=');
                if (equalsIndex > -1)
                    declaration = declaration.Substring(0, equalsIndex).TrimEnd();
            }
            int parenIndex = -1;
            while ((parenIndex = LanguageTextParser.IndexOf(declaration, '(', parenIndex + 1)) > -1)
            {
                if (AppCore.CancelRequested)
                    return -1;
                if (TargetLanguage.IsVisualBasic)
                {
                    if (LanguageTextParser.BeginsAt(declaration, parenIndex, "(Of ", false, true))
                    {
                        parenIndex = BracketParsing.FindMatchingClose(declaration, parenIndex);
                        continue;
                    }
                    int closeParenIndex = BracketParsing.FindMatchingClose(declaration, parenIndex);
                    if (closeParenIndex == -1)
                        return -1;
                    if (closeParenIndex < declaration.Length - 1 && IsParameterListAfterFirstParentheses(declaration))
                        return declaration.IndexOf('(', closeParenIndex + 1);
                }
                if (!BracketParsing.IsWithinBrackets(declaration, parenIndex, BracketType.Curly))
                    break;
            }
            return parenIndex;
        }

        /// <summary>
        /// An empty string means there is no parameter list, or that it is unbalanced.
        /// </summary>
        public static string GetParameterList(string declaration)
        {
            int parenIndex = GetDeclarationParenIndex(declaration);
            if (parenIndex > -1)
            {
                int closeParenIndex = BracketParsing.FindMatchingClose(declaration, parenIndex);
                if (closeParenIndex > -1)
                    return BracketParsing.GetBracketContents(declaration, parenIndex, closeParenIndex);
            }
            return "";
        }

        /// <summary>
        /// Counts the comma-separated parameters. A parameter counts as required when it has no
        /// '='. An indexer reads the square brackets after "this[" instead of parentheses. For
        /// "(int a, string b = "x", [Opt] int c)" the counts are 3 and 2. "__arglist" counts as one
        /// required parameter.
        /// </summary>
        public static void CountParameters(string declaration, bool isIndexer, out int parameterCount, out int requiredParameterCount)
        {
            parameterCount = 0;
            requiredParameterCount = 0;
            string parameters = "";
            if (isIndexer)
            {
                if (TextHelper.IndexOf(declaration, CSharpKeywords.THIS_KEYWORD + "[") > -1)
                    parameters = BracketParsing.GetBracketContents(declaration, declaration.IndexOf('['));
            }
            else
            {
                int parenIndex = GetDeclarationParenIndex(declaration);
                if (parenIndex > -1)
                    parameters = BracketParsing.GetBracketContents(declaration, parenIndex);
            }
            if (parameters.Length > 0)
            {
                if (parameters == "__arglist")
                {
                    parameterCount = 1;
                    requiredParameterCount = 1;
                    return;
                }
                if (!string.IsNullOrWhiteSpace(parameters))
                {
                    List<string> parameterParts = LanguageTextParser.SplitExpression(parameters, ',', false);
                    parameterCount = parameterParts.Count;
                    for (int i = 0; i < parameterParts.Count; i++)
                    {
                        // Leading attributes are removed first, so an '=' inside attribute
                        // arguments is not taken for a default value.
                        if (LanguageTextParser.BeginsAt(parameterParts[i], 0, '[', true))
                        {
                            string parameter = parameterParts[i];
                            AttributeParsing.RemoveAttributes(ref parameter);
                            parameterParts[i] = parameter;
                        }
                        if (parameterParts[i].IndexOf('=') == -1)
                            requiredParameterCount++;
                    }
                }
            }
        }

        public static void FindAccessors(IReadOnlyList<string> lines, int lineIndex, out bool hasGetter, out bool hasSetter, out int getterLineIndex, out int setterLineIndex)
        {
            // Both accessor searches start on the line after the declaration and report the line
            // where each keyword is found.
            hasGetter = LanguageLoops.ContainsInBlock(lines, Constants.GET_KEYWORD, lineIndex + 1, false, false, out getterLineIndex, "", false);
            hasSetter = LanguageLoops.ContainsInBlock(lines, Constants.SET_KEYWORD, lineIndex + 1, false, false, out setterLineIndex, "", false);
        }

        /// <summary>
        /// True only when get; or set; appears, that is, an accessor without a body, once the
        /// spacing has been normalized by StripExtraSpacing.
        /// </summary>
        public static void GetAutoPropertyAccessors(string declaration, out bool hasGetter, out bool hasSetter)
        {
            string strippedDeclaration = TextHelper.StripExtraSpacing(declaration);
            hasGetter = strippedDeclaration.Contains(Constants.GET_KEYWORD + ";");
            hasSetter = strippedDeclaration.Contains(Constants.SET_KEYWORD + ";");
        }

        /// <summary>
        /// The static keyword anywhere in the declaration counts.
        /// </summary>
        public static bool IsStatic(string declaration)
        {
            return LanguageTextParser.IndexOfWord(declaration, Constants.STATIC_KEYWORD, 0, true) > -1;
        }

        /// <summary>
        /// Returns the return-type text, or an empty string for void, destructors, constructors and
        /// lines where no type can be found. For "public static Dictionary&lt;string, int&gt;[]
        /// Build()", the modifiers are skipped to "Dictionary". The &lt;...&gt; list is jumped
        /// over, and '[' ends the name. The [] is then included, giving "Dictionary&lt;string,
        /// int&gt;[]". For "public Point(int x)", "Point" is followed by '(', so the result is an
        /// empty string.
        /// </summary>
        public static string GetReturnType(string declaration)
        {
            if (LanguageTextParser.IndexOfWord(declaration, Constants.VOID_KEYWORD, 0, true) > -1)
                return "";

            bool checkModifiers = true;
            string[] modifiers = new string[] { Constants.PUBLIC_KEYWORD, Constants.PRIVATE_KEYWORD, Constants.INTERNAL_KEYWORD, Constants.PROTECTED_KEYWORD, Constants.STATIC_KEYWORD, Constants.VIRTUAL_KEYWORD, Constants.OVERRIDE_KEYWORD, Constants.ABSTRACT_KEYWORD, Constants.SEALED_KEYWORD, "async", CSharpKeywords.NEW_KEYWORD, "required" };
            int position = LanguageTextParser.GetIndentation(declaration).Length;
            // Passes over the modifier list repeat until one pass finds none, so the modifiers may
            // appear in any order.
            while (checkModifiers)
            {
                if (AppCore.CancelRequested)
                    return "";
                bool foundModifier = false;
                for (int i = 0; i < modifiers.Length; i++)
                {
                    if (LanguageTextParser.BeginsAt(declaration, position, modifiers[i], false, true))
                    {
                        position += modifiers[i].Length + 1;
                        foundModifier = true;
                    }
                }
                if (!foundModifier)
                    checkModifiers = false;
            }
            if (LanguageTextParser.Char(declaration, position) == '~')
                return "";

            int typeStartIndex = -1;
            bool typeNameEnded = false;
            // Consumes dotted and generic pieces of the type name until a piece is followed by
            // something other than '.', '<' or '('.
            while (!typeNameEnded)
            {
                string phrase = MethodBodyLogicalLineParsing.GetNextPhrase(declaration, position);
                int phraseIndex = TextHelper.IndexOf(declaration, phrase, position);
                position = phraseIndex + phrase.Length;
                if (typeStartIndex == -1)
                    typeStartIndex = phraseIndex;
                char nextChar = LanguageTextParser.Char(declaration, position);
                if (nextChar == '.')
                    position++;
                else if (nextChar == '<')
                {
                    int lessThanIndex = declaration.IndexOf('<', phraseIndex);
                    int greaterThanIndex = BracketParsing.FindClosingAngleBracket(declaration, lessThanIndex);
                    // An unclosed '<' returns just the phrase read so far.
                    if (greaterThanIndex == -1)
                        return declaration.Substring(phraseIndex, position - phraseIndex).Trim();
                    position = greaterThanIndex + 1;
                    if (declaration[position] != '.')
                        typeNameEnded = true;
                    else
                        position++;
                }
                else if (nextChar == '(')
                {
                    // A '(' directly after the first name means there is no return type, which is
                    // the constructor case. The one exception is a Visual Basic "(Of" generic
                    // list.
                    if (!TargetLanguage.IsVisualBasic || !LanguageTextParser.BeginsAt(declaration, position, "(Of ", true, true))
                        return "";
                    int ofIndex = TextHelper.IndexOf(declaration, "(Of ", position);
                    int closeParenIndex = BracketParsing.FindMatchingClose(declaration, ofIndex);
                    if (closeParenIndex <= -1)
                        return declaration.Substring(phraseIndex, position - phraseIndex).Trim();
                    position = closeParenIndex + 1;
                    if (declaration[position] != '.')
                        typeNameEnded = true;
                    else
                        position++;
                }
                else
                    typeNameEnded = true;
            }

            // An array suffix directly after the type is included up to its closing ']'.
            if (LanguageTextParser.BeginsAt(declaration, position, '[', true))
            {
                int openBracketIndex = declaration.IndexOf('[', position);
                int closeBracketIndex = BracketParsing.FindClosingSquareBracket(declaration, openBracketIndex);
                if (closeBracketIndex > -1)
                    position = closeBracketIndex + 1;
            }
            return declaration.Substring(typeStartIndex, position - typeStartIndex).Trim();
        }

        public static string GetNamespaceName(string statement)
        {
            // Expects the statement to begin with the namespace keyword, and returns the trimmed
            // text after it.
            return statement.Trim().Substring(Constants.NAMESPACE_KEYWORD.Length).Trim();
        }

        public static string GetNameBeforeParentheses(string statement)
        {
            // Returns the last phrase before the first '(', or an empty string when there is none.
            int parenIndex = statement.IndexOf('(');
            if (parenIndex > -1)
                return MethodBodyLogicalLineParsing.GetTerminalPhrase(statement, parenIndex - 1);
            return "";
        }

        public static string GetName(string declaration)
        {
            return GetName(declaration, out _, out _);
        }

        public static string GetName(string declaration, out bool isQualified)
        {
            return GetName(declaration, out isQualified, out _);
        }

        /// <summary>
        /// Finds a member's simple name, and also the qualifier when the name is dotted. For "int
        /// IFoo.Bar()" it returns "Bar" with qualifier "IFoo". The shapes are tried in this order:
        /// a parameter list before any '{', a declaration ending in a '}' body, an auto property,
        /// an indexer ending in ']', and finally the last phrase of a field. Indexers return
        /// "this", or "get_Item" for Visual Basic.
        /// </summary>
        public static string GetName(string declaration, out bool isQualified, out string qualifier)
        {
            isQualified = false;
            qualifier = "";
            LogicalLineToCode.FilterTextToCode(ref declaration);
            int parenIndex = GetDeclarationParenIndex(declaration);
            int braceIndex = declaration.IndexOf('{');
            // A '(' after the first '{' belongs to an accessor body, not to the declaration, so
            // that case moves on to the shapes below.
            if (parenIndex > -1 && (braceIndex == -1 || parenIndex < braceIndex))
            {
                string name = MethodBodyLogicalLineParsing.GetTerminalPhrase(declaration, parenIndex - 1);
                string qualifiedName = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(declaration, parenIndex - 1);
                isQualified = name != qualifiedName;
                if (isQualified)
                    qualifier = qualifiedName.Substring(0, qualifiedName.Length - name.Length).TrimEnd('.');
                return name;
            }

            if (declaration.EndsWith('}'))
            {
                braceIndex = BracketParsing.FindMatchingOpen(declaration, declaration.Length - 1);
                string beforeBody = declaration.Substring(0, braceIndex);
                string name = MethodBodyLogicalLineParsing.GetTerminalPhrase(beforeBody, -1);
                string qualifiedName = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(beforeBody, -1);
                isQualified = name != qualifiedName;
                // Text before the body that ends in ']' is an indexer with an accessor block.
                if (LanguageTextParser.EndsAt(beforeBody, beforeBody.Length - 1, ']', true))
                {
                    if (TargetLanguage.IsVisualBasic)
                        return "get_Item";
                    return Constants.THIS_KEYWORD;
                }
                if (isQualified)
                    qualifier = qualifiedName.Substring(0, qualifiedName.Length - name.Length).TrimEnd('.');
                return name;
            }

            if (IsAutoPropertyDeclaration(declaration))
            {
                braceIndex = declaration.IndexOf('{');
                string beforeAccessors = declaration.Substring(0, braceIndex);
                string name = MethodBodyLogicalLineParsing.GetTerminalPhrase(beforeAccessors, -1);
                string qualifiedName = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(beforeAccessors, -1);
                isQualified = name != qualifiedName;
                if (isQualified)
                    qualifier = qualifiedName.Substring(0, qualifiedName.Length - name.Length).TrimEnd('.');
                return name;
            }

            if (declaration.EndsWith(']'))
            {
                // For an explicit indexer such as "int IList.this[int i]", the qualifier is the
                // qualified phrase before ".this[", here "IList".
                int thisIndex = LanguageTextParser.IndexOf(declaration, ".this[", 0, true);
                isQualified = thisIndex > -1;
                if (isQualified)
                    qualifier = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(declaration, thisIndex - 1);
                if (TargetLanguage.IsVisualBasic)
                    return "get_Item";
                return Constants.THIS_KEYWORD;
            }

            string terminalName = MethodBodyLogicalLineParsing.GetTerminalPhrase(declaration, -1);
            string qualifiedTerminalName = MethodBodyLogicalLineParsing.GetQualifiedTerminalPhrase(declaration, -1);
            isQualified = terminalName != qualifiedTerminalName;
            if (isQualified)
                qualifier = qualifiedTerminalName.Substring(0, qualifiedTerminalName.Length - terminalName.Length).TrimEnd('.');
            return terminalName;
        }

        /// <summary>
        /// Cuts a type header into four parts. For "public class Box&lt;T&gt; : Base, IFoo where T
        /// : new()", nameAndModifiers is "public class Box", typeParameters is "&lt;T&gt;",
        /// baseTypes is "Base, IFoo" and constraints is "where T : new()". Without an inheritance
        /// colon, any text after the type parameters becomes constraints. A header without base
        /// types or generics comes back whole in nameAndModifiers.
        /// </summary>
        public static void SplitTypeHeader(string header, out string nameAndModifiers, out string typeParameters, out string baseTypes, out string constraints)
        {
            nameAndModifiers = header;
            typeParameters = "";
            baseTypes = "";
            constraints = "";
            int colonIndex = GetInheritanceColonIndex(header);
            if (colonIndex > -1)
            {
                int whereIndex = LanguageTextParser.IndexOfWord(header, "where", colonIndex, true);
                if (whereIndex > -1)
                {
                    baseTypes = header.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
                    constraints = header.Substring(whereIndex).Trim();
                }
                else
                    baseTypes = header.Substring(colonIndex + 1).Trim();

                // Type parameters are cut out only when '>' directly precedes the colon. Otherwise
                // nameAndModifiers is simply the text before the colon.
                if (LanguageTextParser.PreviousChar(header, colonIndex - 1) == '>')
                {
                    int greaterThanIndex = header.LastIndexOf('>', colonIndex);
                    int lessThanIndex = BracketParsing.FindMatchingOpen(header, greaterThanIndex);
                    if (lessThanIndex > -1)
                    {
                        typeParameters = header.Substring(lessThanIndex, 1 + greaterThanIndex - lessThanIndex);
                        nameAndModifiers = header.Substring(0, lessThanIndex).TrimEnd();
                    }
                }
                else
                    nameAndModifiers = header.Substring(0, colonIndex).TrimEnd();
            }
            else
            {
                int lessThanIndex = header.IndexOf('<');
                if (lessThanIndex > -1)
                {
                    int greaterThanIndex = BracketParsing.FindClosingAngleBracket(header, lessThanIndex);
                    if (greaterThanIndex > -1)
                    {
                        typeParameters = header.Substring(lessThanIndex, 1 + greaterThanIndex - lessThanIndex);
                        if (greaterThanIndex < header.Length - 1)
                        {
                            nameAndModifiers = header.Substring(0, lessThanIndex).TrimEnd();
                            constraints = header.Substring(greaterThanIndex + 1).Trim();
                            return;
                        }
                        nameAndModifiers = header.Substring(0, lessThanIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the base-type list into a base class and interfaces. Only for classes is the
        /// first entry tested, and only when IsInterfaceType rejects it does it become the base
        /// class, with its type arguments separated. Every other entry goes to interfaces. For
        /// "class Repo : List&lt;int&gt;, IDisposable", baseClass is "List", baseClassTypeArguments
        /// is "&lt;int&gt;", and interfaces holds IDisposable. The lists stay null when there are
        /// no base types.
        /// </summary>
        public static void GetBaseTypes(string header, TypeDeclarationKind kind, out string baseClass, out List<BaseTypeReference> interfaces, out string baseClassTypeArguments, out List<string> baseClassTypeArgumentList, out List<string> interfaceTexts)
        {
            baseClass = "";
            interfaces = null;
            baseClassTypeArguments = "";
            baseClassTypeArgumentList = null;
            interfaceTexts = null;
            SplitTypeHeader(header, out _, out _, out string baseTypes, out _);
            if (baseTypes.Length > 0)
            {
                interfaces = new List<BaseTypeReference>();
                interfaceTexts = new List<string>();
                List<string> baseTypeParts = LanguageTextParser.SplitExpression(baseTypes, ',', false);
                bool firstBaseTypeChecked = false;
                foreach (string baseTypePart in baseTypeParts)
                {
                    string baseType = baseTypePart.Trim();
                    if (kind == TypeDeclarationKind.Class && !firstBaseTypeChecked)
                    {
                        firstBaseTypeChecked = true;
                        string typeArguments = "";
                        string typeName = baseType;
                        if (typeName.EndsWith('>'))
                        {
                            int lessThanIndex = BracketParsing.FindMatchingOpen(typeName, typeName.Length - 1);
                            if (lessThanIndex > -1)
                            {
                                typeArguments = typeName.Substring(lessThanIndex);
                                typeName = typeName.Substring(0, lessThanIndex);
                            }
                        }
                        int typeArgumentCount = LogicalLineToCode.CountTypeArguments(typeArguments);
                        if (!IsInterfaceType(typeName, typeArgumentCount))
                        {
                            baseClassTypeArguments = typeArguments;
                            int genericIndex = baseType.IndexOf('<');
                            if (genericIndex > -1)
                            {
                                baseClassTypeArgumentList = GetTypeParameters(baseType);
                                baseClass = baseType.Substring(0, genericIndex).TrimEnd();
                                continue;
                            }
                            baseClass = baseType;
                            continue;
                        }
                    }
                    DeclarationParsing.SplitGenericType(baseType, out string interfaceName, out string interfaceTypeArguments);
                    string nonGenericName = DeclarationParsing.GetNonGenericName(interfaceName);
                    string fullName = TypeNameParsing.GetFullTypeName(interfaceName, LogicalLineToCode.CountTypeArguments(interfaceTypeArguments));
                    interfaces.Add(new BaseTypeReference(nonGenericName, interfaceName, fullName, interfaceTypeArguments));
                    interfaceTexts.Add(baseType);
                }
            }
        }

        /// <summary>
        /// Maps each C# keyword alias to its System type name, so "int" becomes "Int32". Any other
        /// name is returned without its generic arguments.
        /// </summary>
        public static string ToFrameworkTypeName(string typeName)
        {
            switch (typeName)
            {
                case "void":
                    return "Void";
                case "string":
                    return "String";
                case "float":
                    return "Single";
                case "bool":
                    return "Boolean";
                case "double":
                    return "Double";
                case "byte":
                    return "Byte";
                case "sbyte":
                    return "SByte";
                case "char":
                    return "Char";
                case "decimal":
                    return "Decimal";
                case "object":
                    return "Object";
                case "short":
                    return "Int16";
                case "int":
                    return "Int32";
                case "long":
                    return "Int64";
                case "ushort":
                    return "UInt16";
                case "uint":
                    return "UInt32";
                case "ulong":
                    return "UInt64";
                default:
                    return DeclarationParsing.GetNonGenericName(typeName);
            }
        }

        /// <summary>
        /// Builds one type token for a signature. A bare type parameter becomes "T" plus its index,
        /// so index 0 gives "T0". A constructed type whose argument is a type parameter becomes,
        /// for example, "List&lt;T1&gt;". Other types use the framework name, with a backtick when
        /// type arguments are present. The suffix is then appended. So ("int", "", "[]") gives
        /// "Int32[]" and ("List", "&lt;string&gt;", "") gives "List`".
        /// </summary>
        public static string GetSignatureTypeName(string typeName, string typeArguments, string suffix, bool isGenericParameter, int typeParameterIndex, int typeArgumentParameterIndex)
        {
            if (string.IsNullOrEmpty(typeName))
                return "";
            if (isGenericParameter)
            {
                if (typeParameterIndex > -1 && typeArguments.Length == 0)
                    return "T" + typeParameterIndex.ToString() + suffix;
                if (typeArgumentParameterIndex > -1 && typeArguments.Length > 0)
                    return typeName + "<T" + typeArgumentParameterIndex.ToString() + ">" + suffix;
            }
            string result = ToFrameworkTypeName(typeName);
            if (typeArguments.Length > 0)
                result += "`";
            result += suffix;
            return result;
        }

        /// <summary>
        /// A doubled quote is an escaped quote and is skipped. For example, in a""b" searched from
        /// 0, the quotes at 1 and 2 are skipped and 4 is returned. -1 means no closing quote.
        /// </summary>
        public static int IndexOfClosingQuote(string text, int startIndex)
        {
            for (int i = startIndex; i < text.Length; i++)
            {
                if (text[i] == '"')
                {
                    if (i < text.Length - 1 && text[i + 1] == '"')
                        i++;
                    else
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Checks whether a switch expression can be converted, while rewriting its lines in place.
        /// It splits the opening line after '{', joins "or" continuation lines, pulls pattern and
        /// result lines together, moves a closing brace onto its own line and splits arms that
        /// share a line. Each arm's patterns must be a discard, an identifier, a constant or a
        /// literal. Scanning continues after a failure until the braces balance, so endLineIndex is
        /// still found. A missing governing expression gives false at once.
        /// </summary>
        public static bool IsConvertibleSwitchExpression(string line, List<string> lines, int lineIndex, out int endLineIndex, out int switchIndex, out string governingExpression)
        {
            endLineIndex = -1;
            bool isConvertible = true;
            switchIndex = TextHelper.LastIndexOf(line, Constants.SWITCH_KEYWORD);
            governingExpression = DeclarationParsing.GetExpressionBefore(line, switchIndex, TypeParseOptions.None);
            if (string.IsNullOrWhiteSpace(governingExpression))
                isConvertible = false;
            else
            {
                string joinedLines = "";
                for (int i = lineIndex; i < lines.Count; i++)
                {
                    string currentLine = lines[i].TrimEnd();
                    // Comment-only lines and blank lines are neither rewritten nor joined.
                    if (LanguageTextParser.BeginsAt(currentLine, 0, CommentParsing.LINE_COMMENT, true, true))
                        continue;
                    if (currentLine.AsSpan().TrimStart().Length == 0)
                        continue;

                    CommentParsing.FilterStringsAndComments(ref currentLine, out string comment);
                    if (isConvertible)
                    {
                        if (i == lineIndex)
                        {
                            // An opening line such as "x switch { 1 => a," keeps "x switch {",
                            // plus any trailing comment. The rest moves to a new indented line
                            // that the next iteration processes as an arm.
                            if (currentLine.TrimStart() != "{")
                            {
                                int braceIndex = currentLine.IndexOf('{');
                                string afterBrace = currentLine.Substring(braceIndex + 1).TrimStart();
                                currentLine = currentLine.Substring(0, braceIndex + 1);
                                if (comment.Length > 0)
                                    currentLine = currentLine + " " + CommentParsing.LINE_COMMENT + comment;
                                lines[i] = currentLine;
                                lines.Insert(i + 1, LanguageTextParser.GetIndentation(currentLine) + Formatting.INDENT + afterBrace);
                            }
                            joinedLines += currentLine;
                            continue;
                        }

                        int joinedLineCount = 1;
                        // Continuation lines joined by "or" are replaced with the text "ignore"
                        // rather than removed, so later indexes in the list do not move.
                        while (TextHelper.EndsWith(currentLine, " or") || (i + joinedLineCount < lines.Count && TextHelper.StartsWith(lines[i + joinedLineCount].TrimStart(), "or ")))
                        {
                            currentLine = currentLine + " " + lines[i + joinedLineCount].TrimStart();
                            lines[i + joinedLineCount] = "ignore";
                            joinedLineCount++;
                        }

                        int arrowIndex;
                        // A pattern split over several lines is merged, one line at a time, until
                        // => appears. Merging continues only while the current text ends in ',' or
                        // the next line begins with =>.
                        while ((arrowIndex = LanguageTextParser.IndexOf(currentLine, "=>", 0, true)) == -1)
                        {
                            int nextLineIndex = DeclarationParsing.NextCodeLineIndex(lines, i + 1, true);
                            if (nextLineIndex <= -1)
                                break;
                            if (!currentLine.EndsWith(',') && !LanguageTextParser.BeginsAt(lines[nextLineIndex], 0, "=>", true, true))
                                break;
                            currentLine = currentLine + " " + lines[nextLineIndex].Trim();
                            lines.RemoveAt(nextLineIndex);
                        }

                        if (arrowIndex > -1)
                        {
                            // A closing brace on the arm's line is moved onto a new line, so the
                            // arm text is tested without it.
                            if (TextHelper.EndsWith(currentLine, "};") || currentLine.EndsWith('}'))
                            {
                                int closeBraceIndex = currentLine.LastIndexOf('}');
                                lines.Insert(i + 1, LanguageTextParser.GetIndentation(currentLine) + currentLine.Substring(closeBraceIndex));
                                currentLine = currentLine.Substring(0, closeBraceIndex).TrimEnd();
                            }
                            // "or" is turned into a comma before splitting, so "1 or 2 => x"
                            // yields the patterns "1" and "2".
                            List<string> patterns = LanguageTextParser.SplitExpression(LanguageTextParser.ReplaceWord(currentLine.Substring(0, arrowIndex).Trim(), " or ", ", ", true, true), ',', false);
                            for (int patternIndex = 0; patternIndex < patterns.Count; patternIndex++)
                            {
                                string pattern = patterns[patternIndex].Trim();
                                // A pattern that ends in '_' but is not a lone discard, such as a
                                // typed discard, makes the switch not convertible.
                                if (pattern.EndsWith('_') && pattern != "_")
                                {
                                    isConvertible = false;
                                    break;
                                }
                                if (pattern != "_" && !MethodBodyLogicalLineParsing.IsValidIdentifier(pattern) && !ConstantPatterns.IsConstant(pattern) && !LanguageTextParser.IsNumericLiteral(pattern) && !LanguageTextParser.IsStringLiteral(pattern) && !LanguageTextParser.IsCharLiteral(pattern))
                                {
                                    isConvertible = false;
                                    break;
                                }
                            }

                            string armResult = currentLine.Substring(arrowIndex + "=>".Length);
                            // An arm whose result is on the next code line has that line pulled up
                            // and removed.
                            if (string.IsNullOrWhiteSpace(armResult))
                            {
                                int nextLineIndex = DeclarationParsing.NextCodeLineIndex(lines, i + 1, true);
                                currentLine = currentLine + " " + lines[nextLineIndex].Trim();
                                lines.RemoveAt(nextLineIndex);
                                armResult = currentLine.Substring(arrowIndex + "=>".Length);
                            }

                            int commaIndex = -1;
                            // A top-level comma that is not the trailing one means a second arm
                            // shares the line. For "1 => a, 2 => b,", the line keeps "1 => a," and
                            // "2 => b," is inserted below for the next iteration.
                            while ((commaIndex = LanguageTextParser.IndexOf(armResult, ',', commaIndex + 1)) > -1)
                            {
                                if (commaIndex == armResult.AsSpan().TrimEnd().Length - 1)
                                    break;
                                if (BracketParsing.GetNestingLevel(armResult, commaIndex) == 0)
                                {
                                    currentLine = currentLine.Substring(0, arrowIndex + "=>".Length) + armResult.Substring(0, commaIndex + 1);
                                    string remainder = armResult.Substring(commaIndex + 1).TrimStart();
                                    lines.Insert(i + 1, LanguageTextParser.GetIndentation(currentLine) + remainder);
                                    break;
                                }
                            }
                        }
                    }

                    if (comment.Length > 0)
                        currentLine = currentLine + " " + CommentParsing.LINE_COMMENT + comment;
                    lines[i] = currentLine;
                    joinedLines += currentLine;
                    // The end is reached when the first '{' of all accumulated text has its
                    // matching close.
                    if (BracketParsing.FindMatchingClose(joinedLines, joinedLines.IndexOf('{')) > -1)
                    {
                        endLineIndex = i;
                        break;
                    }
                }
            }
            return isConvertible;
        }

        /// <summary>
        /// Given the index of await, returns true when an identifier character follows, as in
        /// "await Task.Delay(1)". It also returns true when a '(' follows that starts with "from "
        /// or with "new " ("New " for Visual Basic). For Visual Basic, "await As" is a variable
        /// named await, so the result is false.
        /// </summary>
        public static bool IsAwaitExpression(string statement, int awaitIndex)
        {
            int afterAwaitIndex = awaitIndex + "await".Length;
            if (afterAwaitIndex < statement.Length)
            {
                char nextChar = LanguageTextParser.Char(statement, afterAwaitIndex);
                if (nextChar == '(')
                {
                    int parenIndex = statement.IndexOf('(', afterAwaitIndex);
                    if (parenIndex + 1 < statement.Length)
                    {
                        if (LanguageTextParser.BeginsAt(statement, parenIndex + 1, "from ", true, true))
                            return true;
                        if (TargetLanguage.IsVisualBasic)
                        {
                            if (LanguageTextParser.BeginsAt(statement, parenIndex + 1, "New ", true, true))
                                return true;
                        }
                        else if (LanguageTextParser.BeginsAt(statement, parenIndex + 1, "new ", true, true))
                            return true;
                    }
                }
                else if (MethodBodyLogicalLineParsing.IsIdentifierCharacter(nextChar))
                {
                    if (TargetLanguage.IsVisualBasic && LanguageTextParser.BeginsAt(statement, afterAwaitIndex, " As", false, true))
                        return false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the text between the '(' and the in keyword. For "foreach (var item in items)"
        /// that is "var item". The keyword's index is passed out.
        /// </summary>
        public static string GetForEachVariablePart(string statement, int openParenIndex, out int inKeywordIndex)
        {
            inKeywordIndex = LanguageTextParser.IndexOfWord(statement, "in", openParenIndex, true);
            int startIndex = openParenIndex + 1;
            return statement.Substring(startIndex, inKeywordIndex - startIndex).Trim();
        }

        public static bool IsUnsafe(string statement)
        {
            // The unsafe keyword anywhere in the statement is logged as unconvertible unsafe code.
            if (LanguageTextParser.IndexOfWord(statement, "unsafe", 0, true) > -1)
            {
                NotConvertedList.AddToNotConverted(NotConvertedFeature.CSharpUnsafeCode);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts "foreach (" or "foreach(" at the start of the statement. With a leading "await
        /// ", isAwaitForEach is also set.
        /// </summary>
        public static bool IsForEachStatement(string statement, out bool isAwaitForEach)
        {
            isAwaitForEach = false;
            string trimmedStatement = statement.TrimStart();
            if (TextHelper.StartsWith(trimmedStatement, Constants.FOREACH_KEYWORD + " (") || TextHelper.StartsWith(trimmedStatement, Constants.FOREACH_KEYWORD + "("))
                return true;
            if (TextHelper.StartsWith(trimmedStatement, "await " + Constants.FOREACH_KEYWORD + " (") || TextHelper.StartsWith(trimmedStatement, "await " + Constants.FOREACH_KEYWORD + "("))
            {
                isAwaitForEach = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// For "public event EventHandler Changed;", the name is "Changed" and the type is
        /// "EventHandler", the text between the event keyword and the name. Without a name or the
        /// keyword, eventType stays empty.
        /// </summary>
        public static void GetEventDeclarationParts(string declaration, out string eventName, out string eventType)
        {
            eventName = GetFieldName(declaration);
            eventType = "";
            if (eventName.Length > 0)
            {
                int eventKeywordIndex = LanguageTextParser.IndexOfWord(declaration, "event", 0, true);
                if (eventKeywordIndex > -1)
                {
                    int nameIndex = TextHelper.LastIndexOf(declaration, eventName);
                    int typeIndex = eventKeywordIndex + "event".Length;
                    eventType = declaration.Substring(typeIndex, nameIndex - typeIndex).Trim();
                }
            }
        }

        /// <summary>
        /// The project's own types are checked first: a known interface gives true and a known
        /// class gives false. Known and imported interfaces come next. Last is the naming
        /// convention: 'I', then an uppercase letter, then a character that is not uppercase. So
        /// "IList" gives true, while "IO", "IDE" and "Item" give false.
        /// </summary>
        public static bool IsInterfaceType(string typeName, int typeArgumentCount)
        {
            if (ClassMembers.Instance.IsInterface(typeName, typeArgumentCount))
                return true;
            if (ClassMembers.Instance.IsClass(typeName, typeArgumentCount))
                return false;
            if (KnownTypes.Instance.IsInterface(typeName, typeArgumentCount))
                return true;
            if (KnownTypes.Instance.IsImportedInterface(typeName, typeArgumentCount))
                return true;
            string nonGenericName = DeclarationParsing.GetNonGenericName(typeName);
            if (nonGenericName.Length > 2 && nonGenericName.StartsWith('I') && char.IsUpper(nonGenericName[1]) && !char.IsUpper(nonGenericName[2]))
                return true;
            return false;
        }

        /// <summary>
        /// Counts only lines that start with '{' or '}', and returns the first '}' line that brings
        /// the depth to -1. That is the first unmatched close after the declaration, so the block's
        /// own '{' must be on or before declarationLineIndex. For the lines "void M() {", "x();"
        /// and "}", the result is 2. If no such line is found, the last line index is returned.
        /// </summary>
        public static int GetBlockEndLineIndex(IReadOnlyList<string> lines, int declarationLineIndex)
        {
            int depth = 0;
            for (int lineIndex = declarationLineIndex + 1; lineIndex < lines.Count; lineIndex++)
            {
                var line = lines[lineIndex].TrimStart();
                if (line.Length > 0)
                {
                    if (line[0] == '{')
                        depth++;
                    else if (line[0] == '}')
                    {
                        depth--;
                        if (depth == -1)
                            return lineIndex;
                    }
                }
            }
            return lines.Count - 1;
        }

        /// <summary>
        /// A local or parameter with the same name shadows the member, so the result is false.
        /// </summary>
        public static bool IsReadOnlyMember(string name)
        {
            MemberDeclaration member = ClassMembers.Instance.FindMember(name, false, out bool isLocal, out bool isParameter);
            if (isLocal || isParameter)
                return false;
            return member != null && member.Modifiers.IsReadOnly;
        }

        public static string GetResolvedTypeName(string typeName)
        {
            // An empty string means the name could not be resolved.
            if (ClassMembers.Instance.TryGetTypeNameParts(typeName, out string qualifier, out string name, out string typeArguments))
                return qualifier + name + typeArguments;
            return "";
        }

        /// <summary>
        /// For each type parameter, reads the text after the colon of its "where T" clause, up to
        /// the next where. class, struct, new(), and New() for Visual Basic, are dropped, and the
        /// remaining constraints are kept. For "where T : class, IComparable&lt;T&gt;, new() where
        /// U : struct", T gets ["IComparable&lt;T&gt;"] and U gets no entry. A key is added only
        /// when a kept constraint exists.
        /// </summary>
        private static void AddTypeParameterConstraints(string header, IReadOnlyList<string> typeParameters, Dictionary<string, List<string>> constraintsByTypeParameter)
        {
            foreach (string typeParameter in typeParameters)
            {
                int typeParameterWhereIndex = LanguageTextParser.IndexOfWord(header, "where " + typeParameter, 0, true);
                if (typeParameterWhereIndex > -1)
                {
                    var colonIndex = header.IndexOf(':', typeParameterWhereIndex);
                    if (colonIndex > -1)
                    {
                        string constraints;
                        var whereIndex = LanguageTextParser.IndexOfWord(header, "where", colonIndex, true);
                        if (whereIndex > -1)
                            constraints = header.Substring(colonIndex + 1, whereIndex - colonIndex - 1).Trim();
                        else
                            constraints = header.Substring(colonIndex + 1).Trim();
                        if (constraints.Length > 0)
                        {
                            var constraintParts = LanguageTextParser.SplitExpression(constraints, ',', false);
                            for (int i = 0; i < constraintParts.Count; i++)
                            {
                                var constraint = constraintParts[i].Trim();
                                if (constraint != "class" && constraint != "new()")
                                {
                                    if (!TargetLanguage.IsVisualBasic || constraint != "New()")
                                    {
                                        if (constraint != "struct")
                                        {
                                            constraintsByTypeParameter.TryAdd(typeParameter, new List<string>());
                                            constraintsByTypeParameter[typeParameter].Add(constraint);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the header has no type parameters, both outputs are null.
        /// </summary>
        public static void GetTypeParametersAndConstraints(string header, out List<string> typeParameters, out Dictionary<string, List<string>> constraintsByTypeParameter)
        {
            typeParameters = GetTypeParameters(header);
            if (typeParameters == null)
            {
                constraintsByTypeParameter = null;
                return;
            }
            constraintsByTypeParameter = new Dictionary<string, List<string>>();
            AddTypeParameterConstraints(header, typeParameters, constraintsByTypeParameter);
        }

        public static void GetMethodTypeParametersAndConstraints(string header, out List<string> typeParameters, out Dictionary<string, List<string>> constraintsByTypeParameter)
        {
            typeParameters = GetMethodTypeParameters(header);
            if (typeParameters == null)
            {
                constraintsByTypeParameter = null;
                return;
            }
            constraintsByTypeParameter = new Dictionary<string, List<string>>();
            AddTypeParameterConstraints(header, typeParameters, constraintsByTypeParameter);
        }

        /// <summary>
        /// The first '&lt;' must come before any ':', so generic base types are not taken for the
        /// type's own parameters. Variance prefixes are stripped, so "interface IMap&lt;in TKey,
        /// out TValue&gt; : IBase&lt;TKey&gt;" gives ["TKey", "TValue"]. null means no type
        /// parameter list.
        /// </summary>
        public static List<string> GetTypeParameters(string header)
        {
            int lessThanIndex = LanguageTextParser.IndexOf(header, '<', 0);
            if (lessThanIndex == -1)
                return null;
            int colonIndex = header.IndexOf(':');
            if (colonIndex > -1 && lessThanIndex > colonIndex)
                return null;
            int greaterThanIndex = BracketParsing.FindClosingAngleBracket(header, lessThanIndex);
            if (greaterThanIndex == -1)
                return null;
            List<string> typeParameters = new List<string>();
            List<string> parts = LanguageTextParser.SplitExpression(BracketParsing.GetTextBetween(header, lessThanIndex, greaterThanIndex), ',', false);
            for (int i = 0; i < parts.Count; i++)
            {
                string typeParameter = parts[i].Trim();
                if (TextHelper.StartsWith(typeParameter, "out "))
                    typeParameter = typeParameter.Substring("out ".Length);
                else if (TextHelper.StartsWith(typeParameter, "in "))
                    typeParameter = typeParameter.Substring("in ".Length);
                typeParameters.Add(typeParameter);
            }
            return typeParameters;
        }

        /// <summary>
        /// Steps through the angle lists until one is followed by '(' or ends the header. So in
        /// "List&lt;int&gt; Convert&lt;T&gt;(T x)" the return type's "&lt;int&gt;" is passed over
        /// and ["T"] is returned. Variance prefixes are stripped as in GetTypeParameters. An
        /// unclosed list or a cancel request returns null.
        /// </summary>
        private static List<string> GetMethodTypeParameters(string header)
        {
            int lessThanIndex = -1;
            while ((lessThanIndex = LanguageTextParser.IndexOf(header, '<', lessThanIndex + 1)) > -1)
            {
                if (AppCore.CancelRequested)
                    return null;
                int greaterThanIndex = BracketParsing.FindClosingAngleBracket(header, lessThanIndex);
                if (greaterThanIndex == -1)
                    return null;
                if (greaterThanIndex + 1 >= header.Length || LanguageTextParser.Char(header, greaterThanIndex + 1) == '(')
                {
                    List<string> typeParameters = new List<string>();
                    List<string> parts = LanguageTextParser.SplitExpression(BracketParsing.GetTextBetween(header, lessThanIndex, greaterThanIndex), ',', false);
                    for (int i = 0; i < parts.Count; i++)
                    {
                        string typeParameter = parts[i].Trim();
                        if (TextHelper.StartsWith(typeParameter, "out "))
                            typeParameter = typeParameter.Substring("out ".Length);
                        else if (TextHelper.StartsWith(typeParameter, "in "))
                            typeParameter = typeParameter.Substring("in ".Length);
                        typeParameters.Add(typeParameter);
                    }
                    return typeParameters;
                }
            }
            return null;
        }
    }
}
