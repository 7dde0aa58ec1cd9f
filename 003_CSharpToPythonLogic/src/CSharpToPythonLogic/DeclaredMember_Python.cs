/*
 * Rewrites uses of one declared member within a single code line for Python output. Each Convert
 * method locates the member with MemberFinder, resolves its SymbolDefinition through generic type
 * arguments, and hands the match to SymbolDefinition.ProcessUsage or CallSiteConverter. The method
 * then adds the shift of the match start to the caller's index, so scanning resumes in step with
 * the edited line. Constructor and call argument lists share ConvertArguments, which reorders
 * named arguments, applies parameter casts and rewrites ref/out arguments. The cached field symbol
 * from CurrentFieldSymbol is the base for every lookup.
 */
using System.Collections.Generic;
using System.Text;

#nullable disable

namespace LorriVik
{
    internal sealed class DeclaredMember_Python : DeclaredMember
    {
        /// <summary>
        /// Built on first read of CurrentFieldSymbol. _finishedCurrentFieldSymbol stops it being
        /// rebuilt.
        /// </summary>
        SymbolDefinition _currentFieldSymbol;
        readonly string _typeName;
        readonly string _typeArguments;
        readonly string _typeSuffix;
        readonly bool _isObjectIdentifier;
        bool _finishedCurrentFieldSymbol;

        public DeclaredMember_Python(FinalPassEnum finalPass, string fileDeclarationsForPrivateMethodsText, string typeName, bool isUnsafeContext, bool inUnrecognizedCodeBlock, string currentMethodName, string currentIdentifierNameToken, int currentParenDepth, bool foundOpenCurlyBracket, bool inFieldDeclarationsSection, string typeArguments, string typeSuffix, IReadOnlyList<TokenContainer> nextTokenClassInstances, int currentSourceTokenIndex, StructuralEnvironment currentStructuralEnvironment, bool inPartialTypeWithSeparateDeclarations, bool isObjectIdentifier, bool currentIdentifierIsField, bool onNamespaceLine)
           : base(finalPass, fileDeclarationsForPrivateMethodsText, isUnsafeContext, inUnrecognizedCodeBlock, currentMethodName, currentIdentifierNameToken, currentParenDepth, foundOpenCurlyBracket, inFieldDeclarationsSection, nextTokenClassInstances, currentSourceTokenIndex, currentStructuralEnvironment, inPartialTypeWithSeparateDeclarations, currentIdentifierIsField, onNamespaceLine)
        {
            _typeName = typeName;
            _isObjectIdentifier = isObjectIdentifier;
            _typeArguments = typeArguments;
            _typeSuffix = typeSuffix;
        }

        public override SymbolDefinition CurrentFieldSymbol
        {
            get
            {
                // The symbol is created at most once, and only when the member has a declared type
                // and a non-empty type name. Otherwise the previously stored value is returned
                // unchanged, which before any build is its default.
                if (HasDeclaredType && _finishedCurrentFieldSymbol == false && _typeName.Length > 0)
                {
                    _currentFieldSymbol = new SymbolDefinition(_typeName, _typeArguments, _typeSuffix, CurrentStructuralEnvironment, _isObjectIdentifier);
                    _finishedCurrentFieldSymbol = true;
                }

                return _currentFieldSymbol;
            }
        }

        /// <summary>
        /// Starts from the cached field symbol. If the call's type argument text resolves one of
        /// the symbol's generic parameters, a new symbol is returned for the concrete type, with an
        /// empty structural environment and not flagged as an object identifier. Otherwise the
        /// shared cached instance itself is returned.
        /// </summary>
        SymbolDefinition FindSymbol(string tokenValue, string potentialTypeArgument = "")
        {
            var symbol = CurrentFieldSymbol;
            var typeName = symbol.TypeName;
            var typeArguments = symbol.TypeArguments;
            var typeSuffix = symbol.TypeSuffix;

            if (GenericTypeResolver.TryResolve(potentialTypeArgument, symbol.GenericParameters, tokenValue, ref typeName, ref typeArguments, ref typeSuffix, false))
                symbol = new SymbolDefinition(typeName, typeArguments, typeSuffix, new StructuralEnvironment(), false);

            return symbol;
        }

        public bool ConvertGenericMethodCall(ref string codeLine, bool isQualified, bool isDeclaration, string qualifier, List<string> insertedLines, ref int lineOffset, ref int index, ConversionContext context)
        {
            string name;
            int startIndex, endIndex;
            string typeArguments;

            if (MemberFinder.FindMethodCall(codeLine, Name, index, SearchScope.Global, DeclaringTypeName, IsStatic, null, out name, out startIndex, out endIndex, out typeArguments, true, qualifier, Signature, isQualified, isDeclaration ? MemberMatchMode.Declaration : MemberMatchMode.Usage, Parameters, HasOverloads, false, false, false))
            {
                // When the call gives no explicit type arguments but the method takes parameters,
                // they are inferred from the argument text between index and endIndex.
                if (typeArguments.Length == 0 && Signature.MaxParameterCount > 0)
                    typeArguments = GenericTypeResolver.InferTypeArguments(codeLine, index, endIndex, Parameters);

                var symbol = FindSymbol(name, typeArguments);
                // ProcessUsage can move startIndex when it edits text before the match. For
                // example, if startIndex goes from 10 to 14, index also advances by 4 and stays on
                // the same code.
                var originalStartIndex = startIndex;
                SymbolDefinition.ProcessUsage(symbol, ref codeLine, true, ref startIndex, ref endIndex, typeArguments, insertedLines, ref lineOffset, context);
                index += startIndex - originalStartIndex;
                return true;
            }

            return false;
        }

        public bool ConvertMethodCall(ref string codeLine, bool isQualified, bool isDeclaration, string qualifier, StringBuilder output, List<string> insertedLines, ref int lineOffset, ref int index, ConversionContext context)
        {
            string name;
            int startIndex, endIndex;
            string typeArguments;

            // Unlike the generic path, this search passes no parameter list and no overload flag.
            if (MemberFinder.FindMethodCall(codeLine, Name, index, SearchScope.Global, DeclaringTypeName, IsStatic, null, out name, out startIndex, out endIndex, out typeArguments, true, qualifier, Signature, isQualified, isDeclaration ? MemberMatchMode.Declaration : MemberMatchMode.Usage, null, false, false, false, false))
            {
                var originalStartIndex = startIndex;
                var symbol = FindSymbol(name, "");

                // Declarations go to ProcessUsage with the second flag false. Usages take the
                // flag-true path shown below.
                if (isDeclaration)
                {
                    SymbolDefinition.ProcessUsage(symbol, ref codeLine, false, ref startIndex, ref endIndex, "", insertedLines, ref lineOffset, context);
                    index += startIndex - originalStartIndex;
                }
                else
                {
                    // Property usages are first rewritten by CallSiteConverter into accessor form.
                    // Readability and writability come from the symbol's read-only and write-only
                    // flags.
                    if (IsProperty)
                        CallSiteConverter.ConvertPropertyAccess(ref codeLine, Name, ref startIndex, ref index, ref endIndex, name, !symbol.IsReadOnly, !symbol.IsWriteOnly, insertedLines, ref lineOffset, output, context);

                    string accessorPrefix;

                    if (IsProperty)
                        accessorPrefix = PropertyNames.AccessorPrefix(Name);
                    else
                        accessorPrefix = "";

                    // If the text at index now starts with the property's accessor prefix, the
                    // property rewrite already handled this usage, so ProcessUsage is skipped.
                    // Non-properties use an empty prefix and always reach ProcessUsage.
                    if (!IsProperty || !StringUtil.StartsWithAt(codeLine, index, accessorPrefix, false, true))
                    {
                        SymbolDefinition.ProcessUsage(symbol, ref codeLine, true, ref startIndex, ref endIndex, "", insertedLines, ref lineOffset, context);
                        index += startIndex - originalStartIndex;
                    }
                }

                return true;
            }

            return false;
        }

        public bool ConvertMemberAccess(ref string codeLine, bool isQualified, bool isDeclaration, string qualifier, List<string> insertedLines, ref int lineOffset, ref int index, ConversionContext context)
        {
            string name;
            int startIndex, endIndex;

            if (MemberFinder.FindMemberAccess(codeLine, Name, index, SearchScope.Global, MemberKind, DeclaringTypeName, IsStatic, null, out name, out startIndex, out endIndex, true, qualifier, isQualified, isDeclaration ? MemberMatchMode.Declaration : MemberMatchMode.Usage, false))
            {
                var symbol = FindSymbol(name, "");
                var originalStartIndex = startIndex;
                SymbolDefinition.ProcessUsage(symbol, ref codeLine, false, ref startIndex, ref endIndex, "", insertedLines, ref lineOffset, context);
                index += startIndex - originalStartIndex;
                return true;
            }

            return false;
        }

        public bool ConvertConstructorArguments(ref string codeLine, int index, string typeName, StringBuilder output, List<string> insertedLines, ref int lineOffset, ConversionContext context, int openParenthesisIndex)
        {
            // Constructor arguments are converted only when the list is non-empty, its top-level
            // comma count fits the signature, and the constructed type matches the declaring type.
            // For example, with 1 required and 3 maximum parameters, "(a, b)" gives a count of 2
            // and passes. An empty list returns false.
            var argumentText = ParenthesisHelper.ContentsBetween(codeLine, openParenthesisIndex);

            if (argumentText.Length > 0)
            {
                var argumentCount = StringUtil.SplitNotInBrackets(argumentText, ',', false).Count;

                if (argumentCount <= Signature.MaxParameterCount && argumentCount >= Signature.RequiredParameterCount && TypeParser.IsSameType(typeName, DeclaringTypeName) && ConvertArguments(ref codeLine, "", true, index, output, insertedLines, ref lineOffset, context))
                    return true;
            }

            return false;
        }

        public bool ConvertCallArguments(ref string codeLine, int index, string qualifier, bool isQualified, StringBuilder output, List<string> insertedLines, ref int lineOffset, bool isDeclaration, ConversionContext context)
        {
            string name;
            int startIndex, endIndex;
            string typeArguments;

            // Succeeds only when the call is found and ConvertArguments accepts the argument list.
            // A failure in either step returns false.
            if (MemberFinder.FindMethodCall(codeLine, Name, index, SearchScope.Global, DeclaringTypeName, IsStatic, null, out name, out startIndex, out endIndex, out typeArguments, true, qualifier, Signature, isQualified, isDeclaration ? MemberMatchMode.Declaration : MemberMatchMode.Usage, Parameters, HasOverloads, false, false, false) && ConvertArguments(ref codeLine, name, false, index, output, insertedLines, ref lineOffset, context))
                return true;

            return false;
        }

        /// <summary>
        /// Returns false when there is no parameter list, no argument list is found after the
        /// member name, named arguments cannot be reordered, or the constructor overload is
        /// ambiguous. An empty or whitespace-only list returns true with no edit. The line is
        /// spliced only when some argument actually changed.
        /// </summary>
        private bool ConvertArguments(ref string codeLine, string matchedName, bool isConstructor, int index, StringBuilder output, List<string> insertedLines, ref int lineOffset, ConversionContext context)
        {
            string memberName;

            if (isConstructor)
                memberName = ConstructorName;
            else
                memberName = Name;

            if (Parameters == null)
                return false;

            string callTypeArguments;
            var openParenthesisIndex = SyntaxHelper.FindArgumentListStart(codeLine, index, memberName, out callTypeArguments);

            if (openParenthesisIndex == -1)
                return false;

            var argumentText = ParenthesisHelper.ContentsBetween(codeLine, openParenthesisIndex);
            // Both lengths are taken before Reorder. The final splice therefore replaces exactly
            // the original argument span, even though reordering may change the text's length.
            var originalLength = argumentText.Length;
            var originalLineLength = codeLine.Length;
            List<int> argumentPositions;
            bool reorderFailed;
            // Named arguments are turned into positional order so that arguments[i] lines up with
            // Parameters[i] in the loops below.
            NamedArgumentConverter.Reorder(ref argumentText, Signature.MaxParameterCount, Parameters, out argumentPositions, out reorderFailed);

            if (reorderFailed)
                return false;

            List<string> arguments;
            bool changed, codeInserted, lineShifted;

            if (!string.IsNullOrWhiteSpace(argumentText))
            {
                arguments = StringUtil.SplitNotInBrackets(argumentText, ',', false);

                for (int i = 0; i < arguments.Count; i++)
                    arguments[i] = arguments[i].Trim();

                if (isConstructor && HasOverloads && Signature.MaxParameterCount > 0 && OverloadResolver.IsAmbiguous(arguments, Signature, Parameters))
                    return false;
            }
            else
                return true;

            changed = false;
            codeInserted = false;
            lineShifted = false;

            // First pass, run only when output is given: inline out declarations such as "out int
            // count" split into three words. They become "out count", and count is registered as a
            // local at the current scope depth. With "out var count" the type is taken from the
            // matching parameter instead.
            if (argumentText.Length > 0)
            {
                for (int i = 0; i < arguments.Count; i++)
                {
                    var argument = arguments[i].Trim();

                    if (output != null && StringHelper.StartsWithOrdinal(argument, Keywords.Out + " "))
                    {
                        var parts = StringUtil.SplitNotInBrackets(argument, ' ', false);

                        if (parts.Count == 3)
                        {
                            changed = true;
                            var declaredType = parts[1].Trim();
                            string typeName, typeArguments, typeSuffix;

                            if (declaredType == "var")
                            {
                                typeName = Parameters[i].TypeName;
                                typeArguments = Parameters[i].TypeArguments;
                                typeSuffix = Parameters[i].TypeSuffix;
                            }
                            else
                                SyntaxHelper.SplitTypeName(declaredType, out typeName, out typeArguments, out typeSuffix);

                            var variableName = parts[2].Trim();
                            argument = Keywords.Out + " " + variableName;
                            arguments[i] = argument;
                            ProgramState.LocalVariables.Add(variableName, typeArguments, typeSuffix, false, typeName, false, context.Scopes.Count);
                        }
                    }
                }

                for (int i = 0; i < arguments.Count; i++)
                {
                    var argument = arguments[i].Trim();
                    TypeCast cast;
                    string typeName, typeArguments, typeSuffix;

                    // Arguments from RequiredParameterCount onward belong to the params parameter.
                    // Each is cast to that parameter's element type and then skipped by the rest
                    // of the loop. For example, with 1 required parameter and "fmt, x, y", both x
                    // and y are cast. A single final argument that already parses as an
                    // array-typed expression is left uncast.
                    if (Signature.HasParamsArray)
                    {
                        var isArrayArgument = false;
                        string arrayTypeName, arrayTypeArguments, arrayTypeSuffix;

                        if (i == Signature.RequiredParameterCount && i == arguments.Count - 1 && TypeParser.TryParseTypedExpression(argument, out arrayTypeName, out arrayTypeArguments, out arrayTypeSuffix, false, false) && arrayTypeSuffix.Length > 0)
                            isArrayArgument = true;

                        if (i >= Signature.RequiredParameterCount)
                        {
                            var paramsParameter = Parameters[Signature.RequiredParameterCount];

                            if (!isArrayArgument && argument != null && new TypeCast(paramsParameter.TypeName, paramsParameter.TypeArguments, "").ApplyTo(ref argument, callTypeArguments, true, false))
                                changed = true;

                            arguments[i] = argument;
                            continue;
                        }
                    }

                    typeName = Parameters[i].TypeName;
                    typeArguments = Parameters[i].TypeArguments;
                    typeSuffix = Parameters[i].TypeSuffix;

                    // When the call's type arguments resolve the parameter's generic type, a cast
                    // to that concrete type is used. Otherwise the parameter's precomputed
                    // ArgumentCast applies.
                    if (GenericTypeResolver.TryResolve(callTypeArguments, Parameters[i].GenericParameters, matchedName, ref typeName, ref typeArguments, ref typeSuffix, false))
                        cast = new TypeCast(typeName, typeArguments, typeSuffix);
                    else
                        cast = Parameters[i].ArgumentCast;

                    // Casts are never applied to ref or out parameters. Those arguments are
                    // handled by the wrapping below.
                    if (cast != null && argument != null && !Parameters[i].IsRef && !Parameters[i].IsOut && cast.ApplyTo(ref argument, callTypeArguments, true, false))
                        changed = true;

                    if (Parameters[i].IsRef || Parameters[i].IsOut)
                    {
                        // Arguments already starting with temp_ref_ or temp_out_ are left alone.
                        // When a ref or out parameter gets an argument without a ref/out keyword,
                        // the loop continues and that argument stays as it was.
                        if (!StringHelper.StartsWithOrdinal(argument, "temp_ref_") && !StringHelper.StartsWithOrdinal(argument, "temp_out_"))
                        {
                            if (StringHelper.StartsWithOrdinal(argument, Keywords.Ref + " "))
                                argument = argument.Substring(Keywords.Ref.Length + 1);
                            else
                            {
                                if (!StringHelper.StartsWithOrdinal(argument, Keywords.Out + " "))
                                    continue;

                                argument = argument.Substring(Keywords.Out.Length + 1);
                            }

                            bool shifted;
                            // ConvertRefOrOutArgument can insert code or shift the line. The flags
                            // recorded here tell the splice below to correct the parenthesis
                            // position.
                            CallSiteConverter.ConvertRefOrOutArgument(ref argument, arguments[i], ref codeLine, output, insertedLines, ref lineOffset, Parameters[i].IsRef, Parameters[i].IsOut, out shifted, ref codeInserted, context);

                            if (shifted)
                                lineShifted = true;

                            changed = true;
                        }
                    }

                    arguments[i] = argument;
                }
            }

            if (changed)
            {
                var newArgumentText = string.Join(", ", arguments);

                // The change in line length is added to openParenthesisIndex so the splice still
                // lands just after the argument list's opening parenthesis.
                if (lineShifted || codeInserted)
                    openParenthesisIndex += codeLine.Length - originalLineLength;

                codeLine = StringHelper.ReplaceAt(codeLine, openParenthesisIndex + 1, originalLength, newArgumentText);
            }

            return true;
        }
    }
}
