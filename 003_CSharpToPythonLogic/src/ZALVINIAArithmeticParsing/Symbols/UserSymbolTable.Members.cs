using System.Collections.Generic;
using System.Text;

namespace CSharpToPythonLogic
{
    /// <summary>
    /// The lookups of the user symbol table that the main pass calls, and the names it calls them by (obfuscated ids
    /// follow the declaration order of the original class and its bases, MemberTracker and SymbolTableBase).
    /// </summary>
    internal sealed partial class UserSymbolTable
    {
        /// <summary>
        /// Shared table; reads the same instance as Instance.
        /// </summary>
        public static UserSymbolTable _g2258 => Instance;

        /// <summary>
        /// Records a type that the analysis passes found (if it is not recorded yet); without the names of its type
        /// parameters they are numbered T1, T2...
        /// </summary>
        public void RegisterType(string name, string fullName, TypeCategory category, List<string> typeParameters, int typeParameterCount)
        {
            // Names are made up only when none are given: a count of 3 gives T1, T2, T3. With a
            // count of 0 the list stays null and the type is looked up with arity 0.
            if (typeParameters == null && typeParameterCount > 0)
            {
                typeParameters = new List<string>();
                for (int i = 1; i <= typeParameterCount; i++)
                    typeParameters.Add("T" + i);
            }
            // The lookup uses full name and arity, so a generic and a non-generic type of one full
            // name are both recorded. Registering the same pair again does nothing.
            if (FindType(fullName, typeParameters == null ? 0 : typeParameters.Count) == null)
                AddType(name, new TypeSymbol(name, fullName, category, typeParameters));
        }

        /// <summary>
        /// Records the implicit public parameterless constructor of the current class or struct, which stands until
        /// the type declares an instance constructor of its own.
        /// </summary>
        public void AddImplicitConstructor(string name)
        {
            // An empty current type name means no class or struct is being converted, so nothing
            // is recorded.
            string typeName = ConversionState.Instance.CurrentTypeName;
            // Only a type with no constructor list yet gets one. Once an explicit constructor is
            // recorded, no implicit one is added, and repeated calls add it only once.
            if (typeName.Length > 0 && !constructorsByType.ContainsKey(typeName))
                constructorsByType.Add(typeName, [new ConstructorSymbol(name, typeName, false, 0, 0, new List<ParameterSymbol>(), false) { IsImplicit = true }]);
        }

        /// <summary>Drops the implicit constructor of the current type, which declares an instance constructor.</summary>
        public void RemoveImplicitConstructor()
            => constructorsByType.GetValueOrDefault(ConversionState.Instance.CurrentTypeName)?.RemoveAll(constructor => constructor.IsImplicit);

        /// <summary>Whether the type has a field of this name (an auto-property is recorded with one: its Python attribute).</summary>
        public bool HasField(string typeName, string name)
        {
            // A type with no recorded fields answers false; names are compared case-sensitively.
            if (fieldsByType.TryGetValue(typeName, out List<VariableSymbol> fields))
            {
                foreach (VariableSymbol field in fields)
                {
                    if (field.Name == name)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives a type the fields (other than private ones) and the methods and properties of its base type that it
        /// doesn't declare itself, so that the main pass finds them under the type; they keep their declaring type.
        /// </summary>
        public void InheritMembers(string baseTypeName, string typeName)
        {
            // A type given as its own base gains nothing. The return also keeps the field loop
            // from adding to the list it is enumerating.
            if (baseTypeName == typeName)
                return;
            if (fieldsByType.TryGetValue(baseTypeName, out List<VariableSymbol> baseFields))
            {
                // TryAdd keeps the type's own field list; a type without fields gets an empty list
                // to receive the base fields.
                fieldsByType.TryAdd(typeName, new List<VariableSymbol>());
                List<VariableSymbol> fields = fieldsByType[typeName];
                foreach (VariableSymbol field in baseFields)
                {
                    // Private base fields are not visible in the derived type, and an own field of
                    // the same name hides the base one.
                    if (field.AccessModifier != Keywords.Private && !fields.Exists(own => own.Name == field.Name))
                        fields.Add(field);
                }
            }
            if (methodsByType.TryGetValue(baseTypeName, out List<MethodSymbol> baseMethods))
            {
                methodsByType.TryAdd(typeName, new List<MethodSymbol>());
                List<MethodSymbol> methods = methodsByType[typeName];
                // Methods match by name only, so one own method of a name hides every base
                // overload of it. FindAll finishes before AddRange, so all base overloads of a
                // name come in together.
                List<MethodSymbol> inherited = baseMethods.FindAll(method => !methods.Exists(own => own.Name == method.Name));
                methods.AddRange(inherited);
            }
        }

        /// <summary>Adds the names of the methods and properties of all recorded types.</summary>
        public void CollectMemberNames(HashSet<string> names)
        {
            // The set keeps each name once, although inherited methods appear under several types.
            foreach (List<MethodSymbol> methods in methodsByType.Values)
            {
                foreach (MethodSymbol method in methods)
                    names.Add(method.Name);
            }
        }

        /// <summary>True when the name is a recorded class, struct, interface, enum or delegate type.</summary>
        public bool IsKnownType(string name)
        {
            // Null or empty never names a type; this also keeps IsDelegateType from trimming null.
            if (string.IsNullOrEmpty(name))
                return false;
            return IsTypeName(name) || IsDelegateType(name);
        }

        /// <summary>True when the name is a recorded enum type; <paramref name="isNested"/> tells whether it is declared in a type.</summary>
        public bool IsEnumName(string name, out bool isNested)
        {
            isNested = false;
            if (!IsEnumType(name, out string fullName))
                return false;
            TypeDeclaration declaration = FindDeclarationExact(fullName);
            // A nesting level above 1 counts as declared inside a type. A declaration that is not
            // found counts as not nested.
            isNested = declaration != null && declaration.NestingLevel > 1;
            return true;
        }

        /// <summary>True when the name (optionally with type arguments) is a recorded delegate type.</summary>
        public bool IsDelegateType(string name)
        {
            // "Func<int, string>" gives the plain name "Func", and its arity is counted from the
            // removed "<int, string>". A name without type arguments has arity 0.
            string plain = ExpressionHelpers.RemoveTypeArguments(name.Trim());
            int typeArgumentCount = plain.Length < name.Trim().Length ? TypeReference.CountTypeArguments(name.Trim().Substring(plain.Length)) : 0;
            return IsDelegate(plain, typeArgumentCount);
        }

        /// <summary>True when the name is a recorded interface or delegate type.</summary>
        public bool IsInterfaceOrDelegate(string name)
        {
            return IsTypeOfCategory(name, TypeCategory.InterfaceType) || IsDelegateType(name);
        }

        /// <summary>
        /// The Python reference to a type named in a method body: a type of the code by the path of the nested classes
        /// that its namespace and outer types become, a library type by its Python name (<see cref="TypeNameMapper"/>).
        /// </summary>
        public string PythonTypeReference(string typeName)
        {
            string fullName = FindFullTypeName(typeName);
            // Names that are not code types go to TypeNameMapper; code types use the short form of
            // their full name.
            return fullName == null ? TypeNameMapper.ToPythonName(typeName) : VariableDeclaration.ShortName(fullName);
        }

        /// <summary>
        /// Writes a qualifier that names a type of the code (the text just before the dot at <paramref name="dotIndex"/>)
        /// as the path of the nested classes that the type's namespace and outer types become, as object creations and
        /// the type's own statics are written; the indexes move with the text.
        /// </summary>
        private void QualifyTypeReference(ref string statement, ref int dotIndex, ref int memberIndex, string qualifier, ResolvedType qualifierType, bool isTypeReference)
        {
            // Only a qualifier that names a type and resolved to one is rewritten.
            if (!isTypeReference || qualifierType == null)
                return;
            string pythonName = PythonTypeReference(qualifierType.TypeName);
            // The qualifier is expected to end right at the dot.
            int start = dotIndex - qualifier.Length;
            // The statement is left alone when the qualifier is already the Python name, or when
            // the text before the dot is not the qualifier (compared ordinally).
            if (pythonName == qualifier || start < 0 || string.CompareOrdinal(statement, start, qualifier, 0, qualifier.Length) != 0)
                return;
            statement = statement.Substring(0, start) + pythonName + statement.Substring(dotIndex);
            // Replacing "Inner" (5 characters) with "Outer.Inner" (11) moves the dot 6 to the
            // right; the member starts just after the dot.
            dotIndex += pythonName.Length - qualifier.Length;
            memberIndex = dotIndex + 1;
        }

        #region Obfuscated names

        public bool _g160(string typeName, int arrayRank, string targetTypeName) => IsAssignableTo(typeName, arrayRank, targetTypeName, 0);
        public bool _g162(string typeName) => IsKnownType(typeName);
        public bool _g228(string propertyName, string typeName) => HasPropertyOfType(propertyName, typeName);
        public void _g467(int depth) => ExitScope(depth);
        public bool _g688(string typeName) => IsStructType(typeName);
        public void _g690(ref string code, bool flag) => AddGlobalMemberArguments(ref code, flag);

        public bool Copyright_LorriVik_g1671(string typeName) => IsKnownType(typeName);
        public bool _g1677(string typeName) => IsEnumName(typeName, out _);
        public bool _g1677(string typeName, out bool isNested) => IsEnumName(typeName, out isNested);
        public bool _g1689(string typeName) => IsInterfaceOrDelegate(typeName);

        public void _g2502() => RemoveUnscopedLocals();
        public void _g2505(ref string statement, StringBuilder prefix, string instanceName, bool isStaticContext, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
        {
            // Inside a field declaration at class level, Python has no self, so member calls are
            // left as written there.
            if (!IsAtClassLevel(context))
                ConvertMethodCalls(ref statement, prefix, instanceName, isStaticContext, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        }
        public void Copyright_LorriVik_g2506(ref string statement, StringBuilder prefix, string instanceName, bool isStaticContext, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
        {
            if (!IsAtClassLevel(context))
                ConvertOuterTypeMethodCalls(ref statement, prefix, instanceName, isStaticContext, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        }
        /// <summary>
        /// Constructor and member-method calls are converted at class level too, always with a
        /// non-static statement context.
        /// </summary>
        public void _g2507(ref string statement, StringBuilder prefix, List<string> lines, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertConstructorCalls(ref statement, prefix, lines, ref insertedLines, isTopLevel, StatementContextOf(false));
        public void _g2508(ref string statement, StringBuilder prefix, string instanceName, List<string> lines, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertMemberMethodCalls(ref statement, prefix, instanceName, lines, ref insertedLines, isTopLevel, StatementContextOf(false));
        public void _g2509(string declaration, bool isIndexer, out int parameterCount, out int requiredParameterCount, out bool hasParamsArray, out List<ParameterSymbol> parameters)
            => ParseParameters(declaration, isIndexer, out parameterCount, out requiredParameterCount, out hasParamsArray, out parameters);

        /// <summary>Records a local variable as the main pass declares it (type arguments and array suffix apart from the type name).</summary>
        public VariableSymbol _g2513(string name, string typeArguments, string arraySuffix, bool isLoopVariable, string typeName, bool isConstant, int scopeDepth)
            => AddLocalVariable(name, typeName + arraySuffix, typeArguments, isLoopVariable, typeName + typeArguments + arraySuffix, isConstant, scopeDepth);

        public void _g2518(ref string statement, string nestedTypeName) => ConvertNestedTypeFieldReferences(ref statement, nestedTypeName);
        public void _g2519(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
        {
            if (!IsAtClassLevel(context))
                ConvertFieldReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        }
        public void _g2520(ref string statement, int index, string instanceName, bool isStaticContext, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertThisReference(ref statement, index, instanceName, isStaticContext, prefix, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        public void Copyright_LorriVik_g2521(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
        {
            if (!IsAtClassLevel(context))
                ConvertOuterTypeFieldReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        }
        public void _g2522(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertLocalVariableReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        public void _g2523(ref string statement, bool ignoreLengthMember, string instanceName, StringBuilder prefix, List<string> lines, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertMemberFieldReferences(ref statement, ignoreLengthMember, instanceName, prefix, lines, ref insertedLines, isTopLevel, StatementContextOf(false));

        /// <summary>The tracked members recorded under a type key (a namespace-qualified type name) for a type of that arity.</summary>
        public IReadOnlyList<TypeReferenceContext> _g2529(string typeKey, int typeParameterCount)
        {
            TypeSymbol type = LookupType(typeKey, typeParameterCount);
            // The full name of the type found with that arity is tried first, then the key as
            // given. When neither has members, the result is null.
            if (_g187.TryGetValue(type != null ? type.FullName : typeKey, out List<TypeReferenceContext> members) || _g187.TryGetValue(typeKey, out members))
                return members;
            return null;
        }

        public void _g2530(string name, RenameReason reason) => OnRename(name, reason);
        public DelegateSymbol _g2534(string name, int typeParameterCount) => FindDelegate(name, typeParameterCount);
        public bool Copyright_LorriVik_g2536(string typeName) => IsDelegateType(typeName);

        /// <summary>
        /// True when the main pass converts a line outside any member body (a field declaration of a class): Python
        /// reads the class's other attributes there unqualified, and there is no self.
        /// </summary>
        private static bool IsAtClassLevel(ConversionContext context) => context is LineConverter converter && !converter._g2339;

        /// <summary>
        /// A static type makes every statement static, whatever the caller passes.
        /// </summary>
        private static StatementContext StatementContextOf(bool isStaticContext)
            => new StatementContext(ConversionState.Instance.CurrentTypeName, TypeContext.Instance.CurrentMethodKey, isStaticContext || TypeContext.Instance.IsStaticType);

        #endregion
    }
}
