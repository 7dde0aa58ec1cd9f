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
        public static UserSymbolTable _g2258 => Instance;

        /// <summary>Records a type that the analysis passes found (if it is not recorded yet).</summary>
        public void RegisterType(string name, string fullName, TypeCategory category, List<string> typeParameters)
        {
            if (FindType(fullName, typeParameters == null ? 0 : typeParameters.Count) == null)
                AddType(name, new TypeSymbol(name, fullName, category, typeParameters));
        }

        /// <summary>Adds the names of the methods and properties of all recorded types.</summary>
        public void CollectMemberNames(HashSet<string> names)
        {
            foreach (List<MethodSymbol> methods in methodsByType.Values)
            {
                foreach (MethodSymbol method in methods)
                    names.Add(method.Name);
            }
        }

        /// <summary>True when the name is a recorded class, struct, interface, enum or delegate type.</summary>
        public bool IsKnownType(string name)
        {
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
            isNested = declaration != null && declaration.NestingLevel > 1;
            return true;
        }

        /// <summary>True when the name (optionally with type arguments) is a recorded delegate type.</summary>
        public bool IsDelegateType(string name)
        {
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
        /// True when the method whose header was read last has a Python name other than its C# name: the new name
        /// and the reason.
        /// </summary>
        public bool TryGetCurrentMethodRename(out string newName, out RenameReason reason)
        {
            newName = "";
            reason = RenameReason.None;
            TypeContext position = TypeContext.Instance;
            string header = position.InMethod ? position.OpenScopes[position.OpenScopes.Count - 1] : "";
            if (header.Length == 0)
                return false;
            string methodName = DeclarationParser.GetMethodName(header, out _, out _);
            if (methodName.Length == 0 || !methodsByType.TryGetValue(ConversionState.Instance.CurrentTypeName, out List<MethodSymbol> methods))
                return false;
            foreach (MethodSymbol method in methods)
            {
                if (method.Name == methodName && method.PythonName.Length > 0 && method.PythonName != method.Name)
                {
                    newName = method.PythonName;
                    reason = method.RenameReason;
                    return true;
                }
            }
            return false;
        }

        /// <summary>True when the two parameter lists have the same types in the same order (with ref/out alike).</summary>
        public static bool ParameterTypesMatch(IReadOnlyList<Parameter> left, IReadOnlyList<Parameter> right)
        {
            int leftCount = left == null ? 0 : left.Count;
            int rightCount = right == null ? 0 : right.Count;
            if (leftCount != rightCount)
                return false;
            for (int i = 0; i < leftCount; i++)
            {
                if (left[i].TypeName != right[i].TypeName || left[i].TypeArguments != right[i].TypeArguments ||
                    left[i].ArraySuffix != right[i].ArraySuffix || left[i].Modifier != right[i].Modifier)
                    return false;
            }
            return true;
        }

        #region Tracked members

        /// <summary>
        /// The tracked member that an expression ("Name", "this.Name", "qualifier.Name", optionally called) refers
        /// to, looked up under the current type (and under every key with <paramref name="searchAllKeys"/>).
        /// <paramref name="isAmbiguous"/>: members of that name were recorded under several keys;
        /// <paramref name="isHidden"/>: a local variable of that name hides the member.
        /// </summary>
        public _g2537 FindTrackedMember(string expression, bool searchAllKeys, out bool isAmbiguous, out bool isHidden)
        {
            isAmbiguous = false;
            isHidden = false;
            string name = (expression ?? "").Trim();
            if (name.EndsWith(')'))
            {
                int open = name.IndexOf('(');
                if (open > -1)
                    name = name.Substring(0, open).TrimEnd();
            }
            string qualifier = "";
            int dot = name.LastIndexOf('.');
            if (dot > -1)
            {
                qualifier = name.Substring(0, dot).Trim();
                name = name.Substring(dot + 1).Trim();
            }
            if (name.Length == 0)
                return null;

            List<string> keys = new List<string>();
            if (qualifier.Length == 0 || qualifier == Keywords.This || qualifier == Keywords.Base)
                keys.Add(TypeContext.Instance.QualifiedTypeName);
            else
            {
                keys.Add(qualifier);
                string qualifierType = GetExpressionType(qualifier);
                if (qualifierType.Length > 0)
                    keys.Add(ExpressionHelpers.RemoveTypeArguments(qualifierType));
            }
            if (searchAllKeys)
            {
                foreach (string key in _g187.Keys)
                {
                    if (!keys.Contains(key))
                        keys.Add(key);
                }
            }

            _g2537 found = null;
            foreach (string key in keys)
            {
                if (!_g187.TryGetValue(key, out List<_g2537> members))
                    continue;
                foreach (_g2537 member in members)
                {
                    if (member._g279._name != name)
                        continue;
                    if (found == null)
                        found = member;
                    else if (!ReferenceEquals(found, member))
                        isAmbiguous = true;
                    break;
                }
            }
            if (found != null && qualifier.Length == 0)
                isHidden = IsLocalVariable(name);
            return found;
        }

        /// <summary>The tracked item of the given name recorded under the current type (see <see cref="FindTrackedMember"/>).</summary>
        public _g2572 FindTrackedItem(string name, out bool isAmbiguous, out bool isHidden)
        {
            isAmbiguous = false;
            isHidden = false;
            _g2572 found = null;
            foreach (KeyValuePair<string, List<_g2572>> entry in _g185)
            {
                foreach (_g2572 item in entry.Value)
                {
                    if (item.Name != name)
                        continue;
                    if (found == null)
                        found = item;
                    else if (!ReferenceEquals(found, item))
                        isAmbiguous = true;
                    break;
                }
            }
            if (found != null)
                isHidden = IsLocalVariable(name);
            return found;
        }

        #endregion

        #region Obfuscated names

        public bool _g160(string typeName, int arrayRank, string targetTypeName) => IsAssignableTo(typeName, arrayRank, targetTypeName, 0);
        public bool _g162(string typeName) => IsKnownType(typeName);
        public bool _g228(string propertyName, string typeName) => HasPropertyOfType(propertyName, typeName);
        public void _g467(int depth) => ExitScope(depth);
        public bool _g688(string typeName) => IsStructType(typeName);
        public void _g690(ref string code, bool flag) => AddGlobalMemberArguments(ref code, flag);

        public _g2558 Copyright_LorriVik_g1651
        {
            get
            {
                TypeContext position = TypeContext.Instance;
                return FindTypeDetails(position.QualifiedTypeName, position.TypeParameterCount);
            }
        }

        public _g2558 _g1654(string typeName, int typeParameterCount) => FindTypeDetails(typeName, typeParameterCount);
        public bool _g1655(string typeName, int typeParameterCount) => FindTypeDetails(typeName, typeParameterCount) != null;
        public bool _g1655(string typeName, out _g2558 details) => (details = FindTypeDetails(typeName)) != null;
        public bool _g1655(string typeName, int typeParameterCount, out _g2558 details) => (details = FindTypeDetails(typeName, typeParameterCount)) != null;
        public bool Copyright_LorriVik_g1661(string typeName, int arrayRank, string targetTypeName, int targetArrayRank) => IsAssignableTo(typeName, arrayRank, targetTypeName, targetArrayRank);
        public bool _g1663(IReadOnlyList<Parameter> left, IReadOnlyList<Parameter> right) => ParameterTypesMatch(left, right);
        public bool Copyright_LorriVik_g1671(string typeName) => IsKnownType(typeName);
        public bool _g1677(string typeName) => IsEnumName(typeName, out _);
        public bool _g1677(string typeName, out bool isNested) => IsEnumName(typeName, out isNested);
        public bool _g1684(out string newName) => TryGetCurrentMethodRename(out newName, out _);
        public bool _g1684(out string newName, out RenameReason reason) => TryGetCurrentMethodRename(out newName, out reason);
        public int _g1687(string methodName) => CountMethods(methodName);
        public _g2537 _g1688(string name) => FindTrackedMember(name, false, out _, out _);
        public bool _g1689(string typeName) => IsInterfaceOrDelegate(typeName);
        public bool _g1700(string memberAccess) => IsMember(memberAccess);
        public bool Copyright_LorriVik_g1701(string expression) => IsMethod(expression);
        public bool _g1707(string variable, out string typeName, out string typeArguments, out string arraySuffix) => GetExpressionTypeParts(variable, out typeName, out typeArguments, out arraySuffix);
        public _g2537 _g1719(string expression) => FindTrackedMember(expression, false, out _, out _);
        public _g2537 _g1719(string expression, bool searchAllKeys) => FindTrackedMember(expression, searchAllKeys, out _, out _);
        public _g2537 _g1719(string expression, bool searchAllKeys, out bool isAmbiguous, out bool isHidden) => FindTrackedMember(expression, searchAllKeys, out isAmbiguous, out isHidden);
        public _g2572 _g1720(string name, out bool isAmbiguous, out bool isHidden) => FindTrackedItem(name, out isAmbiguous, out isHidden);

        public void _g2502() => RemoveUnscopedLocals();
        public void _g2505(ref string statement, StringBuilder prefix, string instanceName, bool isStaticContext, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertMethodCalls(ref statement, prefix, instanceName, isStaticContext, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        public void Copyright_LorriVik_g2506(ref string statement, StringBuilder prefix, string instanceName, bool isStaticContext, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertOuterTypeMethodCalls(ref statement, prefix, instanceName, isStaticContext, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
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
            => ConvertFieldReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        public void _g2520(ref string statement, int index, string instanceName, bool isStaticContext, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertThisReference(ref statement, index, instanceName, isStaticContext, prefix, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        public void Copyright_LorriVik_g2521(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertOuterTypeFieldReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        public void _g2522(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertLocalVariableReferences(ref statement, isStaticContext, instanceName, prefix, lines, lineIndex, ref insertedLines, isTopLevel, StatementContextOf(isStaticContext));
        public void _g2523(ref string statement, bool ignoreLengthMember, string instanceName, StringBuilder prefix, List<string> lines, ref int insertedLines, bool isTopLevel, ConversionContext context)
            => ConvertMemberFieldReferences(ref statement, ignoreLengthMember, instanceName, prefix, lines, ref insertedLines, isTopLevel, StatementContextOf(false));

        /// <summary>The tracked members recorded under a type key (a namespace-qualified type name) for a type of that arity.</summary>
        public IReadOnlyList<_g2537> _g2529(string typeKey, int typeParameterCount)
        {
            TypeSymbol type = LookupType(typeKey, typeParameterCount);
            if (_g187.TryGetValue(type != null ? type.FullName : typeKey, out List<_g2537> members) || _g187.TryGetValue(typeKey, out members))
                return members;
            return null;
        }

        public void _g2530(string name, RenameReason reason) => OnRename(name, reason);
        public DelegateSymbol _g2534(string name, int typeParameterCount) => FindDelegate(name, typeParameterCount);
        public bool Copyright_LorriVik_g2536(string typeName) => IsDelegateType(typeName);

        private static StatementContext StatementContextOf(bool isStaticContext)
            => new StatementContext(ConversionState.Instance.CurrentTypeName, TypeContext.Instance.CurrentMethodKey, isStaticContext || TypeContext.Instance.IsStaticType);

        #endregion
    }
}
