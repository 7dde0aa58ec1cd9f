/*
 * Holds the symbols declared in the C# code being converted and uses them to rewrite statement
 * text. The Add methods run while ConversionState.Instance names the current type, and most file
 * each symbol under that type's name: events here, and methods, constructors and fields in the
 * methodsByType, constructorsByType and fieldsByType dictionaries. Delegates and interfaces are
 * grouped by short name instead, and locals sit in the flat localVariables list tagged with a
 * scope depth. The Convert methods later look up those same keys for the type being converted and
 * pass the statement by ref to each matching symbol, so every symbol sees the text as rewritten by
 * the ones before it. A single shared table is reached through Instance, and Clear resets it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

#nullable disable

namespace CSharpToPythonLogic
{
    /// <summary>
    /// Symbol table for the interfaces, delegates, events, methods, constructors, fields and local variables
    /// declared in the code being converted.
    /// </summary>
    internal sealed partial class UserSymbolTable : MemberTracker
    {
        //events, keyed by the full name of the declaring type:
        private readonly Dictionary<string, List<EventSymbol>> eventsByType = new Dictionary<string, List<EventSymbol>>();
        //interfaces registered via AddInterface, keyed by name:
        private readonly Dictionary<string, List<InterfaceReference>> interfacesByName = new Dictionary<string, List<InterfaceReference>>();
        //delegates, keyed by name without type arguments:
        private readonly Dictionary<string, List<DelegateSymbol>> delegatesByName = new Dictionary<string, List<DelegateSymbol>>();

        /// <summary>
        /// Private, so the table created for Instance is the only one, and every caller reads and
        /// writes the same dictionaries.
        /// </summary>
        private UserSymbolTable()
        {
        }

        /// <summary>Removes the local variables that are not attached to any scope.</summary>
        public void RemoveUnscopedLocals()
        {
            // Walks by index and steps i back after each RemoveAt, so the element that shifts into
            // slot i is still checked. For example, unscoped locals at 3 and 4 are both removed:
            // after 3 goes, the old 4 sits at 3 and is tested on the next pass.
            for (int i = 0; i < localVariables.Count; i++)
            {
                // A ScopeDepth of -1 marks a local that is attached to no scope. Locals with any
                // other depth are kept.
                if (localVariables[i].ScopeDepth == -1)
                {
                    localVariables.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>Drops the local variables of the scope at the given depth.</summary>
        public void ExitScope(int depth)
        {
            // The shared localVariables list itself is handed over, so whatever ScopeTracker
            // changes in it affects every later local lookup and conversion.
            ScopeTracker.ExitScope(depth, localVariables);
        }

        /// <summary>
        /// Empties the three maps this class declares and then calls base.Clear for the state the
        /// base class holds, so symbols recorded earlier are no longer found.
        /// </summary>
        public override void Clear()
        {
            delegatesByName.Clear();
            eventsByType.Clear();
            interfacesByName.Clear();
            base.Clear();
        }

        /// <summary>Copies the instance events of the base type to the current type.</summary>
        public void InheritEvents(string baseTypeName, string namespaceName, string outerTypeName, string typeName)
        {
            List<EventSymbol> baseEvents;
            // When the base type has no recorded events, nothing is copied and the current type's
            // list is left as it was.
            if (eventsByType.TryGetValue(baseTypeName, out baseEvents))
            {
                // The copies are filed under the current type name from ConversionState. The
                // qualifiedName built below is only what each copy is told as its derived type.
                string currentTypeName = ConversionState.Instance.CurrentTypeName;
                foreach (EventSymbol baseEvent in baseEvents)
                {
                    // Static events are not copied; only instance events pass to the derived type.
                    if (!baseEvent.IsStatic)
                    {
                        // Empty parts add no dot. Namespace "N", no outer type and type "C" give
                        // "N.C"; adding outer type "O" gives "N.O.C"; with no namespace and no
                        // outer type the result is just "C".
                        string qualifiedName = (namespaceName.Length > 0 ? namespaceName + "." : "") + (outerTypeName.Length > 0 ? outerTypeName + "." : "") + typeName;
                        EventSymbol inherited = EventSymbol.ForDerivedType(baseEvent, qualifiedName, baseTypeName);
                        // TryAdd creates the current type's list only on the first event; after
                        // that it leaves the existing list in place.
                        eventsByType.TryAdd(currentTypeName, new List<EventSymbol>());
                        // Because of the Contains check, a repeated call for the same base adds no
                        // second copy that EventSymbol's equality counts as equal.
                        if (!eventsByType[currentTypeName].Contains(inherited))
                        {
                            eventsByType[currentTypeName].Add(inherited);
                        }
                    }
                }
            }
        }

        /// <summary>Determines whether a type name is a built-in type, refers to a callable local variable, or is an array type.</summary>
        public void ClassifyTypeName(string typeName, out bool isBuiltInType, out bool isCallableLocal, out bool isArray)
        {
            // The two flags start false, so each early return below leaves all three outputs
            // assigned.
            isCallableLocal = false;
            isArray = false;
            // A primitive or built-in name ends the check at once, so such a name is never
            // reported as a callable local or as an array.
            isBuiltInType = TypeNames.IsPrimitive(typeName) || TypeNames.IsBuiltIn(typeName);
            if (isBuiltInType)
            {
                return;
            }
            // An identifier counts as a callable local only when it is a known variable and the
            // last word of the name passes IsCallableLocal. Any other identifier leaves all three
            // flags false.
            if (Identifiers.IsIdentifier(typeName))
            {
                if (IsVariable(typeName))
                {
                    string lastWord = Identifiers.GetLastWord(typeName, -1);
                    if (IsCallableLocal(lastWord))
                    {
                        isCallableLocal = true;
                        return;
                    }
                }
            }
            else if (typeName.EndsWith(']'))
            {
                // This is reached only for a name that is not an identifier. Any such name ending
                // in ']', such as "Foo[]" or "Foo[,]", is reported as an array.
                isArray = true;
            }
        }

        /// <summary>Converts the calls to the non-abstract methods of the current type.</summary>
        public void ConvertMethodCalls(ref string statement, StringBuilder prefix, string instanceName, bool isStaticContext, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            // Returns at once when no type has recorded methods, which skips the lookup below.
            if (methodsByType.Count == 0)
            {
                return;
            }
            List<MethodSymbol> methods;
            // Only the methods filed under the current type get the statement. A type with no
            // recorded methods leaves the statement unchanged.
            if (methodsByType.TryGetValue(ConversionState.Instance.CurrentTypeName, out methods))
            {
                foreach (MethodSymbol method in methods)
                {
                    // Abstract methods get no call conversion here.
                    if (!method.Descriptor.IsAbstract)
                    {
                        // Each method may rewrite statement and count added lines in
                        // insertedLines. Later methods work on the text as rewritten by earlier
                        // ones, so list order decides which overload handles a call first.
                        method.ConvertCalls(ref statement, prefix, instanceName, isStaticContext, lines, lineIndex, ref insertedLines, isTopLevel, context);
                    }
                }
            }
        }

        /// <summary>Converts the calls to the methods of the type that encloses the current nested type.</summary>
        public void ConvertOuterTypeMethodCalls(ref string statement, StringBuilder prefix, string instanceName, bool isStaticContext, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            if (methodsByType.Count == 0)
            {
                return;
            }
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            // Both the current type name and the type hierarchy must contain a dot before the type
            // is treated as nested. For example, "Outer.Inner" has lastDot 5, which gives
            // outerTypeName "Outer".
            if (currentTypeName.IndexOf('.') > -1 && ConversionState.Instance.CurrentTypeHierarchy.IndexOf('.') > -1)
            {
                int lastDot = currentTypeName.LastIndexOf('.');
                string outerTypeName = currentTypeName.Substring(0, lastDot);
                List<MethodSymbol> outerMethods;
                if (methodsByType.TryGetValue(outerTypeName, out outerMethods))
                {
                    foreach (MethodSymbol method in outerMethods)
                    {
                        // Unlike ConvertMethodCalls, this loop does not skip abstract methods, and
                        // each method is also given the outer type name.
                        method.ConvertOuterTypeCalls(ref statement, prefix, outerTypeName, instanceName, isStaticContext, lines, lineIndex, ref insertedLines, isTopLevel, context);
                    }
                }
            }
        }

        /// <summary>Converts "this(...)" and "base(...)" constructor calls and object creations of user types.</summary>
        public void ConvertConstructorCalls(ref string statement, StringBuilder prefix, List<string> lines, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            // The work runs in three passes: a this(...) call to one of the current type's
            // constructors, a base(...) call to one of the base type's constructors, then every
            // object creation. A successful this(...) conversion returns at once and skips the
            // other two passes.
            if (constructorsByType.Count > 0)
            {
                // Searches for "this(" as a whole word from the start of the statement. A result
                // of -1 skips the this pass.
                int thisCallIndex = CodeScanner.IndexOfWord(statement, "this(", 0, true);
                List<ConstructorSymbol> ownConstructors;
                if (thisCallIndex > -1 && constructorsByType.TryGetValue(ConversionState.Instance.CurrentTypeName, out ownConstructors))
                {
                    foreach (ConstructorSymbol constructor in ownConstructors)
                    {
                        // The first constructor that converts the this(...) call ends the whole
                        // method.
                        if (constructor.ConvertThisCall(ref statement, thisCallIndex, prefix, lines, ref insertedLines, isTopLevel, context))
                        {
                            return;
                        }
                    }
                }
            }

            List<ConstructorSymbol> baseConstructors;
            // A '(' anywhere in the statement is required before base( is searched for. When the
            // base type has no recorded constructors, the lookup fails and this pass is skipped.
            if (statement.IndexOf('(') > -1 && constructorsByType.TryGetValue(ConversionState.Instance.BaseTypeName, out baseConstructors))
            {
                int baseCallIndex = CodeScanner.IndexOfWord(statement, "base(", 0, true);
                if (baseCallIndex > -1)
                {
                    foreach (ConstructorSymbol constructor in baseConstructors)
                    {
                        // baseCallIndex is passed by ref, so each candidate sees the index the
                        // previous one left. The first success stops the loop, but the creation
                        // pass below still runs.
                        if (constructor.ConvertBaseCall(ref statement, ref baseCallIndex, prefix, ConversionState.Instance.BaseTypeName, lines, ref insertedLines, isTopLevel, context))
                        {
                            break;
                        }
                    }
                }
            }

            // position starts at -1, so the first search begins at index 0. Each later search
            // starts one past the last match, so the loop moves forward through the statement.
            int position = -1;
            while ((position = CodeScanner.IndexOfWord(statement, Keywords.NewOperator, position + 1, true)) > -1)
            {
                // A cancel request stops the scan between creations, and rewrites already made
                // stay in the statement.
                if (AppCore.CancelRequested)
                {
                    return;
                }
                // typeIndex is the first index after the operator text, where the created type's
                // qualified name is read. An empty name skips this creation.
                int typeIndex = position + Keywords.NewOperator.Length;
                string createdTypeName = Identifiers.GetQualifiedNameAt(statement, typeIndex);
                if (createdTypeName.Length > 0)
                {
                    string shortName = null;
                    // Every recorded declaring type is tested against the created name. The first
                    // whose constructor converts the creation ends the search for this occurrence.
                    foreach (string declaringTypeName in constructorsByType.Keys)
                    {
                        if (TextSearch.TypeNameMatches(declaringTypeName, createdTypeName))
                        {
                            // isSameType is computed lazily, at most once per declaring type, and
                            // shortName at most once per creation; later constructors reuse both
                            // values.
                            bool? isSameType = null;
                            bool converted = false;
                            foreach (ConstructorSymbol constructor in constructorsByType[declaringTypeName])
                            {
                                // A static constructor is considered only while its own type is
                                // current. Instance constructors are considered from any type.
                                if (!constructor.IsStatic || declaringTypeName == ConversionState.Instance.CurrentTypeName)
                                {
                                    if (shortName == null)
                                    {
                                        shortName = TypeNames.RemoveTypeArguments(createdTypeName);
                                    }
                                    // The created name without type arguments is passed through
                                    // VariableDeclaration.ClassName and must equal the
                                    // constructor's name. Only then is the more costly type
                                    // resolution done.
                                    if (VariableDeclaration.ClassName(shortName) == constructor.Descriptor.Name)
                                    {
                                        if (!isSameType.HasValue)
                                        {
                                            isSameType = TypeResolution.RefersToType(createdTypeName, declaringTypeName);
                                        }
                                        // When RefersToType finds that the created name does not
                                        // denote this declaring type, the rest of this type's
                                        // constructors are skipped and the next key is tried.
                                        if (!isSameType.Value)
                                        {
                                            break;
                                        }
                                        // The constructor receives shortName, not the full created
                                        // name, along with typeIndex as the place to rewrite.
                                        if (constructor.ConvertObjectCreation(ref statement, shortName, typeIndex, prefix, lines, ref insertedLines, isTopLevel, context))
                                        {
                                            converted = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // After a conversion, no further declaring type is tried for this
                            // creation, and the while loop searches for the next operator.
                            if (converted)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Converts the method calls made through a qualifier of another user type.</summary>
        public void ConvertMemberMethodCalls(ref string statement, StringBuilder prefix, string instanceName, List<string> lines, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            // Scans every dot in the statement. The identifier after the dot is the member, and
            // the expression before it is the qualifier whose type decides which methods are
            // tried.
            int dotIndex = -1;
            while ((dotIndex = CodeScanner.IndexOfChar(statement, '.', dotIndex + 1)) > -1)
            {
                if (AppCore.CancelRequested)
                {
                    return;
                }
                int memberIndex = dotIndex + 1;
                string memberName = Identifiers.GetIdentifierAt(statement, memberIndex);
                // A dot with no identifier after it is skipped.
                if (memberName.Length == 0)
                {
                    continue;
                }
                // A dot with no expression before it is skipped as well.
                string qualifier = TypeNames.GetExpressionBeforeDot(statement, dotIndex, QualifierOptions.None);
                if (qualifier.Length == 0)
                {
                    continue;
                }
                bool isTypeReference;
                // ResolveType also reports whether the qualifier names a type rather than an
                // instance, and that flag selects static or instance methods below.
                ResolvedType qualifierType = ExpressionTypes.ResolveType(qualifier, out isTypeReference, true);
                // QualifyTypeReference may rewrite the qualifier and shift dotIndex and
                // memberIndex by ref, which keeps both indexes pointing at the right text for the
                // member lookup.
                QualifyTypeReference(ref statement, ref dotIndex, ref memberIndex, qualifier, qualifierType, isTypeReference);
                List<MethodSymbol> methods;
                // A qualifier that did not resolve, or that resolves to the current type, is
                // skipped. So is a type with no recorded methods.
                if (qualifierType != null && qualifierType.TypeName != ConversionState.Instance.CurrentTypeName && methodsByType.TryGetValue(qualifierType.TypeName, out methods))
                {
                    foreach (MethodSymbol method in methods)
                    {
                        //static members only through a type name, instance members only through an instance:
                        if (method.Descriptor.IsStatic != isTypeReference)
                        {
                            continue;
                        }
                        // The search ends only when a method's name matches and ConvertMemberCall
                        // reports success. In that case memberIndex has been moved by the call.
                        if (method.Descriptor.Name == memberName && method.ConvertMemberCall(ref statement, ref memberIndex, prefix, instanceName, lines, ref insertedLines, isTopLevel, context))
                        {
                            // The dot scan resumes from memberIndex, which skips the text just
                            // rewritten, so dots inside it are not processed again.
                            dotIndex = memberIndex;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>Parses the parameter list of a method, constructor, delegate or indexer declaration.</summary>
        public void ParseParameters(string declaration, bool isIndexer, out int parameterCount, out int requiredParameterCount, out bool hasParamsArray, out List<ParameterSymbol> parameters)
        {
            // All outputs are set first. A declaration with no parameter list therefore yields
            // zero counts, no params array, and a null parameters list rather than an empty one.
            parameterCount = 0;
            requiredParameterCount = 0;
            hasParamsArray = false;
            parameters = null;
            string parameterList = "";
            if (isIndexer)
            {
                // An indexer's parameters are inside the brackets after "this", and "this[" is
                // found with spaces ignored.
                int indexerIndex = TextSearch.IndexOfIgnoringSpaces(declaration, "this[");
                if (indexerIndex > -1)
                {
                    // The bracket is taken to start 4 characters after the match. For "int
                    // this[int i]", "this[" is at 4, so bracketIndex is 8, the position of '['.
                    int bracketIndex = indexerIndex + "this".Length;
                    parameterList = Brackets.GetContents(declaration, bracketIndex);
                }
            }
            else
            {
                // The first '(' opens the list. For "void F(int a, int b)", the contents read are
                // "int a, int b".
                int parenIndex = declaration.IndexOf('(');
                if (parenIndex > -1)
                {
                    parameterList = Brackets.GetContents(declaration, parenIndex);
                }
            }

            if (parameterList.Length > 0)
            {
                // __arglist is recorded as a single required parameter whose name and type are
                // both __arglist, and the method returns.
                if (parameterList == "__arglist")
                {
                    parameterCount = 1;
                    requiredParameterCount = 1;
                    parameters = new List<ParameterSymbol>();
                    parameters.Add(new ParameterSymbol("__arglist", "__arglist", "", "", "", false, false, new TypeReference(), false));
                    return;
                }
                // Only commas outside bracket pairs split items, so the comma in "int[,] grid"
                // does not start a new parameter.
                List<string> items = CodeScanner.SplitOutsideBrackets(parameterList, ',', false);
                // parameterCount counts every item, including params and defaulted parameters.
                parameterCount = items.Count;
                parameters = new List<ParameterSymbol>();
                for (int i = 0; i < items.Count; i++)
                {
                    // A parameter that starts with '[' has its attributes removed before parsing,
                    // and the cleaned text replaces the item.
                    if (CodeScanner.StartsWithAt(items[i], 0, '[', true))
                    {
                        string item = items[i];
                        AttributeRemover.RemoveAttributes(ref item);
                        items[i] = item;
                    }
                    string modifier, name, typeName, arraySuffix, typeArguments;
                    bool isParams, hasDefaultValue;
                    ParseParameter(items[i], out modifier, out name, out typeName, out arraySuffix, out isParams, out typeArguments, out hasDefaultValue);
                    if (isParams)
                    {
                        hasParamsArray = true;
                    }
                    string defaultValue = "";
                    if (hasDefaultValue)
                    {
                        // The default value is the trimmed text after the first '=' in the item.
                        // For example, "int n = 5" gives "5".
                        int equalsIndex = items[i].IndexOf('=');
                        defaultValue = items[i].Substring(equalsIndex + 1).Trim();
                    }
                    // Only parameters that are neither params nor defaulted are required. For "int
                    // a, int b = 1, params int[] c", parameterCount is 3 and
                    // requiredParameterCount is 1.
                    if (!isParams && !hasDefaultValue)
                    {
                        requiredParameterCount++;
                    }
                    bool isRef = false;
                    bool isOut = false;
                    // ParseParameter returns only ref, out or an empty modifier, so any other
                    // modifier sets neither flag.
                    if (modifier == Keywords.Ref)
                    {
                        isRef = true;
                    }
                    else if (modifier == Keywords.Out)
                    {
                        isOut = true;
                    }
                    // The TypeReference uses the typeName from ParseParameter, which is already
                    // replaced by a known type's full name.
                    TypeReference typeReference = new TypeReference(typeName, typeArguments);
                    parameters.Add(new ParameterSymbol(name, typeName, arraySuffix, typeArguments, defaultValue, isRef, isOut, typeReference, isParams));
                }
            }
        }

        /// <summary>Records a delegate declaration of the current type.</summary>
        public void AddDelegate(string declaration, string name, List<string> lines, int lineIndex)
        {
            // Everything after the delegate keyword is the signature. For "public delegate void
            // H<T>(T x);", that is "void H<T>(T x);".
            int delegateIndex = CodeScanner.IndexOfWord(declaration, "delegate", 0, true);
            string afterKeyword = declaration.Substring(delegateIndex + "delegate".Length).Trim();
            string typeParameterList = DeclarationParser.GetTypeParameterList(declaration);
            string signature;
            if (typeParameterList.Length > 0)
            {
                // Removing the type parameter list leaves "void H(T x);", so the name can be
                // matched and replaced later.
                signature = afterKeyword.Replace(typeParameterList, "");
            }
            else
            {
                signature = afterKeyword;
            }

            //type parameters without variance modifiers:
            string typeParameters;
            if (typeParameterList.Length > 0)
            {
                // Drops the in and out variance modifiers after "<" or ",", with or without a
                // following space. For example, "<in T, out R>" becomes "<T, R>".
                typeParameters = typeParameterList;
                typeParameters = typeParameters.Replace("<in ", "<");
                typeParameters = typeParameters.Replace("< in ", "<");
                typeParameters = typeParameters.Replace(", in ", ", ");
                typeParameters = typeParameters.Replace(",in ", ", ");
                typeParameters = typeParameters.Replace("<out ", "<");
                typeParameters = typeParameters.Replace("< out ", "<");
                typeParameters = typeParameters.Replace(", out ", ", ");
                typeParameters = typeParameters.Replace(",out ", ", ");
            }
            else
            {
                typeParameters = "";
            }

            // A delegate returns a value unless "void" appears as a word anywhere in its
            // signature.
            bool hasReturnValue = CodeScanner.IndexOfWord(signature, "void", 0, true) == -1;
            // ConvertDeclaration rewrites the signature text in place. Its other results are
            // discarded.
            StatementConverter.ConvertDeclaration(ref signature, name, "", false, false, false, false, false, out _, null, lines, lineIndex, false, out _, false, null, false);
            // The delegate's own name is replaced by "invoke" in the converted signature, and this
            // text is kept as ConvertedSignature.
            signature = CodeScanner.ReplaceWord(signature, name, "invoke", false, true);
            // A delegate without a type parameter list has a count of 0.
            int typeParameterCount = typeParameterList.Length > 0 ? GenericArguments.Count(typeParameterList) : 0;

            //argument list built from the parameter names:
            string argumentList = "";
            // Argument names come from the converted signature, not the C# declaration. Text from
            // ':' or '=' on is cut before the last word is taken, so an item "x: int = 0" gives
            // "x" and two such items give "(x, y)".
            int parenIndex = signature.IndexOf('(');
            string parameterList = Brackets.GetContents(signature, parenIndex);
            if (parameterList.Length > 0)
            {
                List<string> items = CodeScanner.SplitOutsideBrackets(parameterList, ',', false);
                for (int i = 0; i < items.Count; i++)
                {
                    if (i > 0)
                    {
                        argumentList += ", ";
                    }
                    int annotationIndex = items[i].IndexOf(':');
                    string parameter = annotationIndex > -1 ? items[i].Substring(0, annotationIndex) : items[i];
                    int equalsIndex = parameter.IndexOf('=');
                    if (equalsIndex > -1)
                    {
                        argumentList += Identifiers.GetLastWord(parameter.Substring(0, equalsIndex).Trim(), -1);
                    }
                    else
                    {
                        argumentList += Identifiers.GetLastWord(parameter.Trim(), -1);
                    }
                }
            }

            // The full name uses the current type, or the namespace when no type is current. Type
            // "N.C" with name "D" gives "N.C.D", and with neither set it is just "D".
            string currentTypeName = ConversionState.Instance.CurrentTypeName.Length > 0 ? ConversionState.Instance.CurrentTypeName : ConversionState.Instance.CurrentNamespace;
            string fullName;
            if (currentTypeName.Length > 0)
            {
                fullName = currentTypeName + "." + name;
            }
            else
            {
                fullName = name;
            }
            int parameterCount, requiredParameterCount;
            bool hasParamsArray;
            List<ParameterSymbol> parameters;
            // The counts and parameter symbols come from the original C# declaration, while
            // ParameterList holds the converted parameter text.
            ParseParameters(declaration, false, out parameterCount, out requiredParameterCount, out hasParamsArray, out parameters);
            DelegateSymbol delegateSymbol = new DelegateSymbol(fullName, typeParameterCount, hasReturnValue, typeParameters, "(" + parameterList + ")", "(" + argumentList + ")", signature.TrimEnd(';'), parameterCount, requiredParameterCount, parameters);
            // Delegates are grouped by short name, so delegates that differ only in type-parameter
            // count share one list, which FindDelegate narrows by arity.
            delegatesByName.TryAdd(name, new List<DelegateSymbol>());
            delegatesByName[name].Add(delegateSymbol);
        }

        /// <summary>Records an event of the current type whose delegate type is known.</summary>
        public void AddEvent(string name, string delegateTypeName, string accessModifier, bool isStatic, bool isAbstract, bool isVirtual)
        {
            string delegateName, typeArguments;
            // The delegate type is split into its name and type arguments. The argument count
            // picks the delegate, so "EventHandler<Args>" looks up "EventHandler" with 1 type
            // argument.
            TypeNames.SplitTypeArguments(delegateTypeName, out delegateName, out typeArguments);
            int typeArgumentCount = typeArguments.Length > 0 ? GenericArguments.Count(typeArguments) : 0;
            // User delegates are tried first, then library delegates. An event whose delegate is
            // found in neither is not recorded at all.
            DelegateSymbol delegateSymbol = GetDelegate(delegateName, typeArgumentCount);
            if (delegateSymbol == null)
            {
                delegateSymbol = LibrarySymbolTable.Instance.FindDelegate(delegateName, typeArgumentCount);
                if (delegateSymbol == null)
                {
                    return;
                }
            }
            // The descriptor takes its return flag and parameter counts from the delegate, and the
            // static flag from the event.
            MemberDescriptor descriptor = new MemberDescriptor(name, delegateSymbol.HasReturnValue, false, false, delegateSymbol.ParameterCount, delegateSymbol.RequiredParameterCount, false, isStatic, false);
            EventSymbol eventSymbol = new EventSymbol(name, delegateTypeName, accessModifier, isStatic, isAbstract, isVirtual, delegateSymbol.TypeParameters, delegateSymbol.ParameterList, delegateSymbol.ConvertedSignature, delegateSymbol.HasReturnValue, descriptor);
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            // Filed under the current type name, which is the key InheritEvents reads when a
            // derived type copies instance events.
            eventsByType.TryAdd(currentTypeName, new List<EventSymbol>());
            eventsByType[currentTypeName].Add(eventSymbol);
        }

        /// <summary>Registers an interface type if no such type is known yet.</summary>
        public void AddInterface(string name, string fullName, int typeParameterCount, List<string> typeParameters)
        {
            // An interface already known under fullName with this arity is left alone, so
            // registering it twice adds nothing.
            TypeSymbol type = FindType(fullName, typeParameterCount);
            if (type == null)
            {
                // A null typeParameters list counts as 0. The reference, stored by short name, is
                // what IsInterfaceName hands to DeclarationParser.IsKnownInterface.
                InterfaceReference reference = new InterfaceReference(fullName, typeParameters != null ? typeParameters.Count : 0);
                interfacesByName.TryAdd(name, new List<InterfaceReference>());
                interfacesByName[name].Add(reference);
                type = new TypeSymbol(name, fullName, TypeCategory.InterfaceType, typeParameters);
                AddType(name, type);
                // The short name is also added to the current namespace's list of type names.
                NamespaceRegistry.AddTypeName(ConversionState.Instance.CurrentNamespace, name);
            }
        }

        /// <summary>Records a local variable, replacing an earlier local of the same name.</summary>
        public VariableSymbol AddLocalVariable(string name, string typeName, string typeArguments, bool isLoopVariable, string declaredType, bool isConstant, int scopeDepth)
        {
            // An empty name records nothing and returns null, so callers must handle a null
            // result.
            if (name.Length == 0)
            {
                return null;
            }
            // renameReason is not changed in this method, so Options.Naming is always told that no
            // rename took place.
            string pythonName = PythonNames.GetLocalName(name, isConstant);
            RenameReason renameReason = RenameReason.None;
            string finalName = Options.Naming.GetLocalName(name, pythonName, renameReason != RenameReason.None);
            VariableSymbol local = new VariableSymbol(name, false, "", "", false, declaredType, typeName, typeArguments, false, isLoopVariable, false, isConstant, scopeDepth, false, finalName, renameReason);
            // A local of the same name is removed first, so a redeclaration replaces the old entry
            // instead of adding a second one with a different depth.
            if (IsLocalVariable(name))
            {
                DeclarationHelpers.RemoveVariable(name, localVariables);
            }
            // New locals go to the end, and ConvertLocalVariableReferences walks them in that
            // order.
            localVariables.Add(local);
            return local;
        }

        /// <summary>Records a field of the current type.</summary>
        public VariableSymbol AddField(string name, string accessModifier, string staticModifier, string typeName, bool isReadOnly, string typeArguments, bool isNullable, string declaredType, bool isConstant)
        {
            if (name.Length == 0)
            {
                return null;
            }
            // Only the exact static keyword text makes the field static. Any other staticModifier,
            // including an empty string, gives an instance field.
            bool isStatic = staticModifier == Keywords.Static;
            string pythonName = PythonNames.GetFieldName(name, isConstant, isStatic);
            RenameReason renameReason = RenameReason.None;
            string finalName = Options.Naming.GetFieldName(name, pythonName, isStatic, renameReason != RenameReason.None);
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            // Fields record the current type as their owner and use scope depth 0, unlike locals,
            // whose depth comes from the caller.
            VariableSymbol field = new VariableSymbol(name, true, accessModifier, currentTypeName, isStatic, declaredType, typeName, typeArguments, isReadOnly, false, isNullable, isConstant, 0, false, finalName, renameReason);
            List<VariableSymbol> fields;
            // A type's list is created on its first field, with that field already in it, so
            // fields stay in declaration order.
            if (fieldsByType.TryGetValue(currentTypeName, out fields))
            {
                fields.Add(field);
            }
            else
            {
                fieldsByType.TryAdd(currentTypeName, [field]);
            }
            return field;
        }

        /// <summary>Records a member of an enum type.</summary>
        public void AddEnumMember(string name, string accessModifier, string enumTypeName)
        {
            if (name.Length == 0)
            {
                return;
            }
            string pythonName;
            // Enum members take their Python name straight from PythonNames. No naming option is
            // applied to them, unlike fields and locals.
            PythonNames.GetEnumMemberName(name, out pythonName);
            // The enum type is looked up with 0 type parameters. If it is not found, the member is
            // still filed in fieldsByType below.
            TypeSymbol enumType = FindType(enumTypeName, 0);
            if (enumType != null)
            {
                enumType.AddField(name, false, SymbolOrigin.UserCode, false);
            }
            // Members are recorded as non-static, read-only, constant fields whose owner and
            // declared type are both the enum, with an empty type name.
            VariableSymbol member = new VariableSymbol(name, true, accessModifier, enumTypeName, false, enumTypeName, "", "", true, false, false, true, 0, false, pythonName, RenameReason.None);
            // Filed under enumTypeName, not the current type, so lookups keyed by the enum's name
            // find them.
            fieldsByType.TryAdd(enumTypeName, new List<VariableSymbol>());
            fieldsByType[enumTypeName].Add(member);
        }

        /// <summary>Records a method, property or indexer of the current type (or of an interface).</summary>
        public void AddMethod(string declaration, DeclarationInfo declarationInfo, List<string> lines, int lineIndex, string interfaceName, bool isInterfaceMember, bool isAsync)
        {
            string explicitInterfaceName;
            // A declaration with no method name records nothing.
            string methodName = DeclarationParser.GetMethodName(declaration, out _, out explicitInterfaceName);
            if (methodName.Length == 0)
            {
                return;
            }
            bool isIndexer = DeclarationParser.IsIndexer(declaration);
            string declaringTypeName;
            if (isInterfaceMember)
            {
                declaringTypeName = interfaceName;
            }
            else
            {
                declaringTypeName = ConversionState.Instance.GetCurrentTypeName();
            }
            // Interface members and explicit interface implementations are never treated as
            // static, whatever modifiers they carry.
            bool isStatic = !isInterfaceMember && explicitInterfaceName.Length == 0 && DeclarationParser.HasStaticModifier(declaration);
            // An open override is an instance override not also marked sealed. "public override
            // int F()" qualifies; "public sealed override int F()" does not.
            bool isOpenOverride = !isStatic && !isInterfaceMember && CodeScanner.IndexOfWord(declaration, Keywords.Override, 0, true) > -1 && CodeScanner.IndexOfWord(declaration, Keywords.Sealed, 0, true) == -1;
            bool isExtensionMethod = DeclarationParser.IsExtensionMethod(declaration);

            //non-void members are either methods with a return value or properties:
            bool hasReturnValue = false;
            bool isProperty = false;
            // Without the word void, a declaration with a parameter list is a method that returns
            // a value, and one without a list is a property. A void declaration is neither, so
            // both flags stay false.
            if (CodeScanner.IndexOfWord(declaration, Keywords.Void, 0, true) == -1)
            {
                if (DeclarationParser.IndexOfParameterList(declaration) > -1)
                {
                    hasReturnValue = true;
                    isProperty = false;
                }
                else
                {
                    hasReturnValue = false;
                    isProperty = true;
                }
            }
            string returnTypeName, returnTypeArguments, returnArraySuffix;
            // The single | evaluates both operands, which for two bools gives the same result as
            // ||.
            if (hasReturnValue | isProperty)
            {
                TypeNames.SplitTypeName(DeclarationParser.GetReturnType(declaration), out returnTypeName, out returnArraySuffix, out returnTypeArguments);
            }
            else
            {
                returnTypeName = "";
                returnTypeArguments = "";
                returnArraySuffix = "";
            }

            bool hasGetter = false;
            bool hasSetter = false;
            if (isProperty)
            {
                // A property's accessors are read from its own braces when the declaration has
                // one. Otherwise the lines from lineIndex on are searched for get and set.
                int braceIndex = declaration.IndexOf('{');
                if (braceIndex > -1)
                {
                    // The substring length 1 + closingIndex - braceIndex includes both braces.
                    // Braces at 10 and 25 give 16 characters.
                    int closingIndex = Brackets.FindClosingBrace(declaration, braceIndex);
                    DeclarationParser.GetAccessors(declaration.Substring(braceIndex, 1 + closingIndex - braceIndex), out hasGetter, out hasSetter);
                }
                else
                {
                    DeclarationParser.FindAccessors(lines, lineIndex, out hasGetter, out hasSetter, out _, out _);
                }
            }

            int parameterCount = 0;
            int requiredParameterCount = 0;
            bool hasParamsArray = false;
            List<ParameterSymbol> parameters = null;
            // Parameters are parsed for methods and indexers but not for plain properties, which
            // keep zero counts and null parameters.
            if (declaration.Length > 0 && (!isProperty || isIndexer))
            {
                ParseParameters(declaration, isIndexer, out parameterCount, out requiredParameterCount, out hasParamsArray, out parameters);
            }
            // The flags are checked in order. Static rules out all three; abstract rules out
            // virtual; and new counts only when the member is not static, an extension, abstract
            // or virtual.
            bool isAbstract = !isStatic && CodeScanner.IndexOfWord(declaration, Keywords.Abstract, 0, true) > -1;
            bool isVirtual = !isStatic && !isAbstract && CodeScanner.IndexOfWord(declaration, Keywords.Virtual, 0, true) > -1;
            bool hidesInherited = !isStatic && !isExtensionMethod && !isAbstract && !isVirtual && CodeScanner.IndexOfWord(declaration, Keywords.New, 0, true) > -1;

            RenameReason renameReason = RenameReason.None;
            string pythonName = "";
            if (isProperty)
            {
                // Properties pass an empty candidate to the naming option, unlike methods, which
                // pass PythonNames' candidate.
                pythonName = Options.Naming.GetMethodName(methodName, "", isStatic, renameReason != RenameReason.None);
            }
            else
            {
                bool isDispose = false;
                // Dispose is named "dispose" only for an instance method of a type whose
                // implemented interfaces include IDisposable or System.IDisposable.
                if (!isStatic && methodName == "Dispose")
                {
                    if (ConversionState.Instance.ImplementedInterfaces.Contains("IDisposable") || ConversionState.Instance.ImplementedInterfaces.Contains("System.IDisposable"))
                    {
                        isDispose = true;
                        pythonName = "dispose";
                    }
                }
                // An instance, parameterless override of ToString becomes "__str__", Python's
                // string conversion method.
                if (!isDispose && !isStatic && parameterCount == 0 && methodName == "ToString" && CodeScanner.IndexOfWord(declaration, Keywords.Override, 0, true) > -1)
                {
                    pythonName = "__str__";
                }
                else if (!isDispose)
                {
                    string candidate = PythonNames.GetMethodName(methodName, isStatic);
                    pythonName = Options.Naming.GetMethodName(methodName, candidate, isStatic, renameReason != RenameReason.None);
                }
            }

            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            string ownerTypeName;
            // Whenever a declaring type name exists, the owner is the current type. An interface
            // member therefore gets interfaceName as its declaring type and the current type as
            // its owner.
            if (declaringTypeName.Length > 0)
            {
                ownerTypeName = ConversionState.Instance.CurrentTypeName;
            }
            else
            {
                ownerTypeName = "";
            }
            MethodSymbol method = new MethodSymbol(methodName, declaringTypeName, ownerTypeName, returnTypeName, returnArraySuffix, returnTypeArguments, isIndexer, isStatic, isOpenOverride, isProperty, hasReturnValue, isExtensionMethod, hasGetter, hasSetter, parameterCount, requiredParameterCount, parameters, hasParamsArray, pythonName, renameReason, isVirtual, hidesInherited, false, false, isAsync);
            OverloadRegistry.RegisterMethod(method, methodsByType, "");

            //an extension method is also recorded as a member of the extended type:
            if (isExtensionMethod && CodeScanner.IndexOfWord(declaration, "(" + Keywords.This + " ", 0, true) > -1)
            {
                // Builds a second symbol without the this parameter. The first parameter's type
                // becomes the declaring and extended type, and both counts drop by one. For
                // example, "static int Twice(this int x, int k)" yields a symbol on int with the
                // single parameter k.
                List<ParameterSymbol> remainingParameters = new List<ParameterSymbol>();
                remainingParameters.AddRange(parameters);
                remainingParameters.RemoveAt(0);
                MethodSymbol extension = new MethodSymbol(methodName, parameters[0].TypeName, ConversionState.Instance.CurrentTypeName, returnTypeName, returnArraySuffix, returnTypeArguments, isIndexer, isStatic, isOpenOverride, isProperty, hasReturnValue, false, hasGetter, hasSetter, parameterCount - 1, requiredParameterCount - 1, remainingParameters, hasParamsArray, pythonName, renameReason, false, false, false, false, isAsync);
                extension.SetExtendedType(parameters[0].TypeName, parameters[0].GenericArguments, parameters[0].ArrayRank);
                // The extension symbol is stored through AddExtensionMethod, separate from the
                // method filed below.
                AddExtensionMethod(methodName, extension);
            }
            // The method is filed under CurrentTypeName, even when its declaring type came from
            // interfaceName or GetCurrentTypeName.
            methodsByType.TryAdd(currentTypeName, new List<MethodSymbol>());
            methodsByType[currentTypeName].Add(method);
        }

        /// <summary>Records a constructor of the current type.</summary>
        public void AddConstructor(string declaration)
        {
            // Nothing is recorded when GetCurrentTypeName returns an empty name.
            string typeName = ConversionState.Instance.GetCurrentTypeName();
            if (typeName.Length == 0)
            {
                return;
            }
            bool isStatic = DeclarationParser.HasStaticModifier(declaration);
            int parameterCount, requiredParameterCount;
            bool hasParamsArray;
            List<ParameterSymbol> parameters;
            ParseParameters(declaration, false, out parameterCount, out requiredParameterCount, out hasParamsArray, out parameters);
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            // The type is looked up by CurrentTypeName alone, and when found it is marked as
            // having a constructor.
            TypeSymbol type = FindType(currentTypeName);
            if (type != null)
            {
                type.MarkHasConstructor();
            }
            // The constructor carries both the GetCurrentTypeName result and the CurrentTypeName
            // key it is filed under.
            ConstructorSymbol constructor = new ConstructorSymbol(typeName, currentTypeName, isStatic, parameterCount, requiredParameterCount, parameters, hasParamsArray);
            OverloadRegistry.RegisterConstructor(constructor, constructorsByType);
            List<ConstructorSymbol> constructors;
            // It joins the type's existing list when one exists; otherwise a new list holding just
            // this constructor is created.
            if (constructorsByType.TryGetValue(currentTypeName, out constructors))
            {
                constructors.Add(constructor);
                return;
            }
            constructorsByType.TryAdd(currentTypeName, [constructor]);
        }

        /// <summary>Converts the references to the fields of a type nested in the current type.</summary>
        public void ConvertNestedTypeFieldReferences(ref string statement, string nestedTypeName)
        {
            if (fieldsByType.Count == 0)
            {
                return;
            }
            // Nothing is converted when the private member style is None, even if the nested type
            // has fields.
            if (PythonNames.PrivateMemberStyle == PrivateMemberStyle.None)
            {
                return;
            }
            string nestedFullName;
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            // The key is the nested name appended to the current type. "N.Outer" and "Inner" give
            // "N.Outer.Inner", the key AddField used while that nested type was current.
            if (currentTypeName.Length == 0)
            {
                nestedFullName = nestedTypeName;
            }
            else
            {
                nestedFullName = currentTypeName + "." + nestedTypeName;
            }
            List<VariableSymbol> fields;
            if (fieldsByType.TryGetValue(nestedFullName, out fields))
            {
                foreach (VariableSymbol field in fields)
                {
                    // Each field is converted in a non-static context with no prefix, lines or
                    // context and a line index of -1. insertedLines is a throwaway local starting
                    // at -1.
                    int insertedLines = -1;
                    field.ConvertReferences(ref statement, false, "", null, null, -1, ref insertedLines, false, null);
                }
            }
        }

        /// <summary>Converts the references to the fields of the current type.</summary>
        public void ConvertFieldReferences(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            if (fieldsByType.Count == 0)
            {
                return;
            }
            List<VariableSymbol> fields;
            if (fieldsByType.TryGetValue(ConversionState.Instance.CurrentTypeName, out fields))
            {
                foreach (VariableSymbol field in fields)
                {
                    // Fields run in the order they were recorded, and each one sees the statement
                    // as rewritten by the ones before.
                    field.ConvertReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, context);
                }
            }
        }

        /// <summary>
        /// Converts the reference at the given position through the current type's member named "this",
        /// removing the temporarily inserted "this." again when it was left unchanged.
        /// </summary>
        public void ConvertThisReference(ref string statement, int index, string instanceName, bool isStaticContext, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            if (fieldsByType.Count == 0)
            {
                return;
            }
            List<VariableSymbol> fields;
            if (fieldsByType.TryGetValue(ConversionState.Instance.CurrentTypeName, out fields))
            {
                foreach (VariableSymbol field in fields)
                {
                    // Only a field recorded under the name "this" takes part.
                    if (field.Name == "this")
                    {
                        // "this." is inserted at index so the field's conversion sees a
                        // this-qualified reference at that position.
                        statement = statement.Insert(index, "this.");
                        field.ConvertReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, context);
                        // If the text at index no longer starts with "this.", the conversion
                        // rewrote it. The rewrite is kept and the loop stops.
                        if (index >= statement.Length || !CodeScanner.StartsWithAt(statement, index, "this.", false, true))
                        {
                            break;
                        }
                        // Otherwise the conversion left the prefix alone. The inserted "this." is
                        // removed, restoring the original text, and the method returns.
                        statement = statement.Remove(index, "this.".Length);
                        return;
                    }
                }
            }
        }

        /// <summary>Converts the references to the fields of the type that encloses the current nested type.</summary>
        public void ConvertOuterTypeFieldReferences(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            if (fieldsByType.Count == 0)
            {
                return;
            }
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            // The same nesting test as in ConvertOuterTypeMethodCalls. For "Outer.Inner", the
            // outer fields are read from the "Outer" key.
            if (currentTypeName.IndexOf('.') > -1 && ConversionState.Instance.CurrentTypeHierarchy.IndexOf('.') > -1)
            {
                int lastDot = currentTypeName.LastIndexOf('.');
                string outerTypeName = currentTypeName.Substring(0, lastDot);
                List<VariableSymbol> outerFields;
                if (fieldsByType.TryGetValue(outerTypeName, out outerFields))
                {
                    foreach (VariableSymbol field in outerFields)
                    {
                        // Every outer field is tried; none is skipped for being static or for its
                        // access modifier.
                        field.ConvertOuterTypeReferences(ref statement, isStaticContext, outerTypeName, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, context);
                    }
                }
            }
        }

        /// <summary>Converts the references to the local variables.</summary>
        public void ConvertLocalVariableReferences(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            // Locals are tried in the order they were added, and every local gets the statement,
            // whatever its scope depth.
            foreach (VariableSymbol local in localVariables)
            {
                local.ConvertLocalReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, context);
            }
        }

        /// <summary>Converts the field references made through a qualifier of another user type.</summary>
        public void ConvertMemberFieldReferences(ref string statement, bool ignoreLengthMember, string instanceName, StringBuilder prefix, List<string> lines, ref int insertedLines, bool isTopLevel, StatementContext context)
        {
            // The same dot scan as in ConvertMemberMethodCalls, applied to fields, with an option
            // to skip a member named Length.
            int dotIndex = -1;
            while ((dotIndex = CodeScanner.IndexOfChar(statement, '.', dotIndex + 1)) > -1)
            {
                if (AppCore.CancelRequested)
                {
                    return;
                }
                int memberIndex = dotIndex + 1;
                string memberName = Identifiers.GetIdentifierAt(statement, memberIndex);
                if (memberName.Length == 0)
                {
                    continue;
                }
                // When ignoreLengthMember is set, a member named Keywords.Length is never
                // converted here.
                if (ignoreLengthMember && memberName == Keywords.Length)
                {
                    continue;
                }
                string qualifier = TypeNames.GetExpressionBeforeDot(statement, dotIndex, QualifierOptions.None);
                if (qualifier.Length == 0)
                {
                    continue;
                }
                bool isTypeReference;
                ResolvedType qualifierType = ExpressionTypes.ResolveType(qualifier, out isTypeReference, true);
                // QualifyTypeReference may shift dotIndex and memberIndex by ref, so both stay
                // aligned with the possibly rewritten statement.
                QualifyTypeReference(ref statement, ref dotIndex, ref memberIndex, qualifier, qualifierType, isTypeReference);
                List<VariableSymbol> fields;
                // Qualifiers of the current type, qualifiers that do not resolve, and types with
                // no recorded fields are all skipped.
                if (qualifierType != null && qualifierType.TypeName != ConversionState.Instance.CurrentTypeName && fieldsByType.TryGetValue(qualifierType.TypeName, out fields))
                {
                    foreach (VariableSymbol field in fields)
                    {
                        //static fields only through a type name, instance fields only through an instance:
                        if (field.IsStatic != isTypeReference)
                        {
                            continue;
                        }
                        // The search ends only on a matching name whose ConvertMemberAccess
                        // succeeds, and that call moves memberIndex past the rewritten text.
                        if (field.Name == memberName && field.ConvertMemberAccess(ref statement, ref memberIndex, instanceName, prefix, lines, ref insertedLines, isTopLevel, context))
                        {
                            // The scan resumes after the rewrite, so dots inside the new text are
                            // not visited again.
                            dotIndex = memberIndex;
                            break;
                        }
                    }
                }
            }
        }

        public bool IsInterfaceName(string name, int typeParameterCount)
        {
            // Returns false whenever lookups are suspended, whatever interfaces were registered.
            if (SymbolLookup.IsSuspended)
            {
                return false;
            }
            return DeclarationParser.IsKnownInterface(name, typeParameterCount, interfacesByName);
        }

        public IReadOnlyList<TypeParameter> GetTypeParameters(string name, int typeParameterCount)
        {
            // Returns null, not an empty list, when the type is not known with that arity.
            TypeSymbol type = LookupType(name, typeParameterCount);
            if (type != null)
            {
                return type.TypeParameters;
            }
            return null;
        }

        /// <summary>Records a method read from a referenced assembly.</summary>
        public void AddAssemblyMethod(AssemblyMember member, string declaringTypeName, bool isInherited)
        {
            // Filed under the current type. declaringTypeName only goes into the symbol itself.
            MethodSymbol method = MethodSymbol.FromAssemblyMethod(member, declaringTypeName, isInherited);
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            methodsByType.TryAdd(currentTypeName, new List<MethodSymbol>());
            methodsByType[currentTypeName].Add(method);
            // Only accessible members are also added to the current TypeSymbol, marked as coming
            // from custom assembly code.
            if (member.IsAccessible)
            {
                TypeSymbol currentType = CurrentType;
                if (currentType != null)
                {
                    // The generic flag is set only for a method that returns a value whose return
                    // type has generic arguments.
                    currentType.AddMethod(member.Name, member.Descriptor.HasReturnValue, member.Descriptor.ParameterCount, member.Descriptor.RequiredParameterCount, member.Descriptor.HasReturnValue && member.ReturnType.GenericArguments.Length > 0, SymbolOrigin.CustomAssemblyCode, false, member.Descriptor.HasParamsArray);
                }
            }
        }

        /// <summary>Records a property read from a referenced assembly.</summary>
        public void AddAssemblyProperty(AssemblyMember member, string declaringTypeName, bool isInherited)
        {
            MethodSymbol property = MethodSymbol.FromAssemblyProperty(member, declaringTypeName, isInherited);
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            methodsByType.TryAdd(currentTypeName, new List<MethodSymbol>());
            methodsByType[currentTypeName].Add(property);
            if (member.IsAccessible)
            {
                TypeSymbol currentType = CurrentType;
                if (currentType != null)
                {
                    // A property is marked generic when its type has any generic arguments; there
                    // is no return-value condition as there is for methods.
                    currentType.AddProperty(member.Name, member.ReturnType.GenericArguments.Length > 0, SymbolOrigin.CustomAssemblyCode, false);
                }
            }
        }

        /// <summary>Records a field read from a referenced assembly.</summary>
        public void AddAssemblyField(AssemblyMember member, string declaringTypeName, bool isInherited)
        {
            // The field joins the current type's list, or starts a new one, the same way AddField
            // files user fields.
            VariableSymbol field = VariableSymbol.FromAssemblyField(member, declaringTypeName, isInherited);
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            List<VariableSymbol> fields;
            if (fieldsByType.TryGetValue(currentTypeName, out fields))
            {
                fields.Add(field);
            }
            else
            {
                fieldsByType.TryAdd(currentTypeName, [field]);
            }
            if (member.IsAccessible)
            {
                TypeSymbol currentType = CurrentType;
                if (currentType != null)
                {
                    currentType.AddField(member.Name, member.ReturnType.GenericArguments.Length > 0, SymbolOrigin.CustomAssemblyCode, false);
                }
            }
        }

        /// <summary>Records an event read from a referenced assembly.</summary>
        public void AddAssemblyEvent(AssemblyEvent assemblyEvent)
        {
            EventSymbol eventSymbol = EventSymbol.FromAssemblyEvent(assemblyEvent);
            // When FromAssemblyEvent returns null, nothing is recorded.
            if (eventSymbol == null)
            {
                return;
            }
            string currentTypeName = ConversionState.Instance.CurrentTypeName;
            List<EventSymbol> events;
            if (eventsByType.TryGetValue(currentTypeName, out events))
            {
                events.Add(eventSymbol);
                return;
            }
            eventsByType.TryAdd(currentTypeName, [eventSymbol]);
        }

        /// <summary>Determines whether the current type has a property of the given name and type.</summary>
        public bool HasPropertyOfType(string name, string typeName)
        {
            // Returns false for a name that is not an identifier and when no methods are recorded,
            // without any lookup.
            if (Identifiers.IsIdentifier(name) && methodsByType.Count > 0)
            {
                string currentTypeName = ConversionState.Instance.CurrentTypeName;
                if (methodsByType.ContainsKey(currentTypeName))
                {
                    string shortTypeName = TypeNames.RemoveTypeArguments(typeName);
                    List<MethodSymbol> methods = methodsByType[currentTypeName];
                    for (int i = 0; i < methods.Count; i++)
                    {
                        // A property matches only when both type names are equal after
                        // RemoveTypeArguments is applied to each.
                        if (methods[i].Descriptor.IsProperty && methods[i].Descriptor.Name == name && shortTypeName == TypeNames.RemoveTypeArguments(methods[i].ReturnType))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>Determines whether a callable local variable of the given name exists.</summary>
        public bool IsCallableLocal(string name)
        {
            // Every local with the name is checked, and true is returned as soon as any one of
            // them is callable.
            if (localVariables.Count > 0 && Identifiers.IsIdentifier(name))
            {
                for (int i = 0; i < localVariables.Count; i++)
                {
                    if (localVariables[i].Name == name && localVariables[i].IsCallable)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>Gets the methods of the given interface, or null if it is not a known interface.</summary>
        public IReadOnlyList<MethodSymbol> GetInterfaceMethods(string name, int typeParameterCount)
        {
            TypeSymbol type;
            // The type must be known with this arity, be an interface, and have methods filed
            // under its full name. The stored list is returned as is, not copied.
            if (TryGetType(name, typeParameterCount, out type) && type.Category == TypeCategory.InterfaceType && methodsByType.ContainsKey(type.FullName))
            {
                return methodsByType[type.FullName];
            }
            return null;
        }

        /// <summary>
        /// The name and reason are not used.
        /// </summary>
        public void OnRename(string name, RenameReason reason)
        {
        }

        /// <summary>Splits a single parameter declaration into its modifier, name, type, array suffix and type arguments.</summary>
        private void ParseParameter(string parameter, out string modifier, out string name, out string typeName, out string arraySuffix, out bool isParams, out string typeArguments, out bool hasDefaultValue)
        {
            // Everything from the first '=' on is dropped, so "int n = 5" is parsed as "int n".
            int equalsIndex = parameter.IndexOf('=');
            if (equalsIndex > -1)
            {
                hasDefaultValue = true;
                parameter = parameter.Substring(0, equalsIndex).TrimEnd();
            }
            else
            {
                hasDefaultValue = false;
            }
            // The name is the last identifier, and typeText is the trimmed text before it. "ref
            // int count" gives name "count" and typeText "ref int".
            name = Identifiers.GetLastIdentifier(parameter, -1);
            string typeText = parameter.Substring(0, parameter.Length - name.Length).Trim();

            // A '<' marks type arguments when its closing '>' is not followed by '.'. "List<int>"
            // gives typeArguments "<int>" and typeText "List".
            int angleIndex = CodeScanner.IndexOfChar(typeText, '<', 0);
            if (angleIndex > -1)
            {
                int closingIndex = Brackets.FindClosingAngle(typeText, angleIndex);
                if (closingIndex > -1 && (closingIndex + 1 >= typeText.Length || CodeScanner.NextNonSpaceChar(typeText, closingIndex + 1) != '.'))
                {
                    typeArguments = typeText.Substring(angleIndex, 1 + closingIndex - angleIndex);
                    // The text after '>' is kept, so "List<int>[]" becomes "List[]" while
                    // typeArguments is still "<int>".
                    typeText = typeText.Substring(0, angleIndex) + typeText.Substring(closingIndex + 1);
                }
                else
                {
                    typeArguments = "";
                    // When a '.' follows the '>', as in "Outer<int>.Inner", or no closing '>' is
                    // found, there are no type arguments and everything from '<' on is cut,
                    // leaving "Outer".
                    typeText = typeText.Substring(0, angleIndex);
                }
            }
            else
            {
                typeArguments = "";
            }

            //void pointers become object:
            if (TextSearch.RemoveSpaces(typeText) == Keywords.Void + "*")
            {
                // Spaces are removed before the compare, so "void *" is also matched, and the
                // parameter gets no array suffix.
                typeName = "object";
                typeText = "object";
                arraySuffix = "";
            }
            else
            {
                // The array suffix is everything from the first '['. "int[,]" gives typeName "int"
                // and arraySuffix "[,]".
                string plainType = DeclarationHelpers.GetTypeWithoutModifiers(typeText);
                int bracketIndex = plainType.IndexOf('[');
                if (bracketIndex > -1)
                {
                    typeName = plainType.Substring(0, bracketIndex).Trim();
                    arraySuffix = plainType.Substring(bracketIndex).Trim();
                }
                else
                {
                    typeName = plainType;
                    arraySuffix = "";
                }
            }

            // The modifiers are the text in front of the type name. For "ref int" they are "ref".
            string modifiers = typeText.Substring(0, typeText.Length - typeName.Length).Trim();
            // If both words appear, ref takes precedence over out.
            if (CodeScanner.IndexOfWord(modifiers, Keywords.Ref, 0, true) > -1)
            {
                modifier = Keywords.Ref;
            }
            else if (CodeScanner.IndexOfWord(modifiers, Keywords.Out, 0, true) > -1)
            {
                modifier = Keywords.Out;
            }
            else
            {
                modifier = "";
            }
            isParams = CodeScanner.IndexOfWord(modifiers, "params", 0, true) > -1;
            int typeArgumentCount = typeArguments.Length > 0 ? GenericArguments.Count(typeArguments) : 0;
            TypeSymbol type;
            // A name known with this type-argument count is replaced by the type's full name,
            // which is the typeName that ParseParameters stores.
            if (TryGetType(typeName, typeArgumentCount, out type))
            {
                typeName = type.FullName;
            }
        }

        /// <summary>Finds a user delegate by name and number of type parameters.</summary>
        public DelegateSymbol FindDelegate(string name, int typeParameterCount)
        {
            if (SymbolLookup.IsSuspended)
            {
                return null;
            }
            // The short name is the key. FindByArity then chooses among that name's delegates by
            // typeParameterCount and returns null when none fits.
            string shortName = TypeNames.RemoveTypeArguments(name);
            if (delegatesByName.ContainsKey(shortName))
            {
                DelegateSymbol delegateSymbol = TypeResolution.FindByArity<DelegateSymbol>(name, typeParameterCount, delegatesByName[shortName]);
                if (delegateSymbol != null)
                {
                    return delegateSymbol;
                }
            }
            return null;
        }

        public bool IsDelegate(string name, int typeParameterCount)
        {
            string fullName;
            return IsDelegate(name, typeParameterCount, out fullName);
        }

        /// <summary>
        /// On a miss, fullName is the empty string and the result is false.
        /// </summary>
        public bool IsDelegate(string name, int typeParameterCount, out string fullName)
        {
            DelegateSymbol delegateSymbol = FindDelegate(name, typeParameterCount);
            if (delegateSymbol != null)
            {
                fullName = delegateSymbol.FullName;
                return true;
            }
            fullName = "";
            return false;
        }

        /// <summary>
        /// Same as FindDelegate, including a null result while lookups are suspended.
        /// </summary>
        public DelegateSymbol GetDelegate(string name, int typeParameterCount)
        {
            return FindDelegate(name, typeParameterCount);
        }

        /// <summary>
        /// On a miss, every output is empty or false and the result is false.
        /// </summary>
        public bool TryGetDelegateSignature(string name, int typeParameterCount, out string typeParameters, out bool hasReturnValue, out string parameterList, out string argumentList, out string convertedSignature)
        {
            DelegateSymbol delegateSymbol = FindDelegate(name, typeParameterCount);
            if (delegateSymbol != null)
            {
                typeParameters = delegateSymbol.TypeParameters;
                hasReturnValue = delegateSymbol.HasReturnValue;
                parameterList = delegateSymbol.ParameterList;
                argumentList = delegateSymbol.ArgumentList;
                convertedSignature = delegateSymbol.ConvertedSignature;
                return true;
            }
            typeParameters = "";
            hasReturnValue = false;
            parameterList = "";
            argumentList = "";
            convertedSignature = "";
            return false;
        }

        public bool IsVariableOfValueType(string name)
        {
            bool isIndexed, isMember;
            // When FindVariable reports the name as indexed, the element type's value-type flag is
            // returned instead of the variable's own. An unknown name gives false.
            VariableSymbol variable = FindVariable(name, out isIndexed, out isMember);
            if (variable != null)
            {
                if (isIndexed)
                {
                    return variable.TypeInfo.ElementIsValueType;
                }
                return variable.TypeInfo.IsValueType;
            }
            return false;
        }

        /// <summary>
        /// The property has a getter only and is initialized once, so every caller shares this
        /// table; Clear resets its contents.
        /// </summary>
        public static UserSymbolTable Instance
        {
            get;
        } = new UserSymbolTable();
    }
}
