using System.Collections.Generic;

/// <summary>
/// The types, constructors and per-type member lists of a symbol table, and the member registries that the main
/// pass's member tracker fills.
/// </summary>
internal abstract partial class SymbolTableBase
{
    /// <summary>
    /// These are compared after IsArrayInterface drops a leading "System." namespace. An array
    /// converts to a non-array type only if that type is one of these.
    /// </summary>
    private static readonly string[] ArrayInterfaces =
    {
        "Array", "IEnumerable", "ICollection", "IList", "IReadOnlyList", "IReadOnlyCollection", "IStructuralComparable", "IStructuralEquatable", "ICloneable"
    };

    /// <summary>
    /// The key is the name without type arguments, so Foo&lt;T&gt; and Foo&lt;T, U&gt; share one
    /// list. Entries in a list are told apart by full name and type-parameter count.
    /// </summary>
    private readonly Dictionary<string, List<TypeSymbol>> _typesByName = new Dictionary<string, List<TypeSymbol>>();
    /// <summary>
    /// The key comes from TypeKey, e.g. "N.Map`2" for a type N.Map with two type parameters.
    /// </summary>
    private readonly Dictionary<string, ConvertedTypeDetails> _typeDetails = new Dictionary<string, ConvertedTypeDetails>();
    private readonly Dictionary<string, List<ConstructorSymbol>> _constructorsByType = new Dictionary<string, List<ConstructorSymbol>>();

    #region Member lists

    /// <summary>The local variables in scope (the same list as <see cref="LocalVariables"/>).</summary>
    protected List<VariableSymbol> localVariables => LocalVariables;

    /// <summary>Methods and properties by the full name of their type (the same table as <see cref="Methods"/>).</summary>
    protected Dictionary<string, List<MethodSymbol>> methodsByType => Methods;

    /// <summary>Fields by the full name of their type (the same table as <see cref="Fields"/>).</summary>
    protected Dictionary<string, List<VariableSymbol>> fieldsByType => Fields;

    protected Dictionary<string, List<ConstructorSymbol>> constructorsByType => _constructorsByType;

    /// <summary>Items with local modifiers by file or type key (copied between keys by the member tracker).</summary>
    protected Dictionary<string, List<ImportedElement>> _g185 { get; } = new Dictionary<string, List<ImportedElement>>();

    /// <summary>Members by file or type key (copied between keys by the member tracker).</summary>
    protected Dictionary<string, List<TypeReferenceContext>> _g187 { get; } = new Dictionary<string, List<TypeReferenceContext>>();

    /// <summary>Records an extension method also as a member of the type it extends.</summary>
    protected void AddExtensionMethod(string methodName, MethodSymbol extension)
    {
        string extendedType = extension.ExtendedTypeName;
        if (methodName.Length == 0 || extendedType.Length == 0)
            return;
        if (!Methods.TryGetValue(extendedType, out List<MethodSymbol> methods))
        {
            methods = new List<MethodSymbol>();
            Methods.Add(extendedType, methods);
        }
        // If the same extension is recorded twice, the list keeps one entry.
        if (!methods.Contains(extension))
            methods.Add(extension);
    }

    /// <summary>True for a local variable, a field of the current type or a primary constructor parameter.</summary>
    public bool IsVariable(string name)
    {
        if (name.Length == 0)
            return false;
        return IsLocalVariable(name) || IsField(name) || TypeContext.Instance.IsPrimaryParameter(name);
    }

    /// <summary>True when the table holds no type, declaration, member or variable.</summary>
    public bool IsEmpty => _typesByName.Count == 0 && Declarations.Count == 0 && Methods.Count == 0 && Fields.Count == 0 && LocalVariables.Count == 0;

    /// <summary>Empties all the tables.</summary>
    public virtual void Clear()
    {
        ClearLocalVariables();
        ClearDeclarations();
        ClearFieldAndMethodCaches();
        ClearLookupCaches();
        _typesByName.Clear();
        _typeDetails.Clear();
        _constructorsByType.Clear();
        _g185.Clear();
        _g187.Clear();
    }

    /// <summary>Forgets what earlier conversions recorded.</summary>
    public virtual void Reset()
    {
        Clear();
    }

    #endregion

    #region Types

    /// <summary>
    /// Records a type under its name (it is also recorded as a declaration with the base types that the current
    /// position knows for it).
    /// </summary>
    protected void AddType(string name, TypeSymbol type)
    {
        // A type already recorded with the same full name and type-parameter count is ignored. Its
        // declaration and details are not recorded again either.
        string key = ExpressionHelpers.RemoveTypeArguments(name);
        if (!_typesByName.TryGetValue(key, out List<TypeSymbol> types))
        {
            types = new List<TypeSymbol>();
            _typesByName.Add(key, types);
        }
        foreach (TypeSymbol existing in types)
        {
            if (existing.FullName == type.FullName && existing.TypeParameters.Count == type.TypeParameters.Count)
                return;
        }
        types.Add(type);

        TypeContext position = TypeContext.Instance;
        // Base types are known only when the type being recorded is the one at the current
        // position. Any other type gets no base types and is taken to be nested one level deeper
        // than the position.
        bool isCurrent = position.GetTypeName() == key;
        List<InheritedType> baseTypes = null;
        InheritedType baseClass = null;
        List<string> baseTypeNames = new List<string>();
        if (isCurrent)
        {
            // Interfaces never get a base class; their bases are recorded only as implemented
            // types.
            if (position.BaseClassName.Length > 0 && type.Category != TypeCategory.InterfaceType)
                baseClass = new InheritedType(position.BaseClassName, position.BaseClassName, 0, position.SourceName);
            foreach (string implemented in position.ImplementedTypes)
            {
                string baseName = ExpressionHelpers.RemoveTypeArguments(implemented.Trim());
                if (baseName.Length == 0)
                    continue;
                baseTypes ??= new List<InheritedType>();
                baseTypes.Add(new InheritedType(baseName, baseName, 0, position.SourceName));
                // The details keep the names with their type arguments, while the inherited types
                // use the names without them.
                baseTypeNames.Add(implemented.Trim());
            }
        }
        int nestingLevel = isCurrent ? position.NestingLevel : position.NestingLevel + 1;
        TypeDeclaration declaration = new TypeDeclaration(type.FullName, nestingLevel, position.SourceName, type.Category, baseClass, baseTypes);
        AddDeclaration(key, declaration);
        // The declaration is also recorded under the full name, so a lookup by either the short
        // name or the full name finds it.
        if (type.FullName != key)
            AddDeclaration(type.FullName, declaration);

        string typeNamespace = position.NamespaceName;
        // TryAdd keeps the details of the first type recorded under a key; later ones with the
        // same key are ignored.
        _typeDetails.TryAdd(TypeKey(type.FullName, type.TypeParameters.Count), new ConvertedTypeDetails(type.Name, typeNamespace, (TypeCategory)type.Category, baseTypeNames));
    }

    /// <summary>The type of the given full name and number of type parameters, or null.</summary>
    protected TypeSymbol FindType(string fullName, int typeParameterCount)
    {
        foreach (TypeSymbol type in CandidateTypes(fullName))
        {
            // The short name matches too, so "Point" finds "N.Point" with the right type-parameter
            // count.
            if (type.TypeParameters.Count == typeParameterCount && (type.FullName == fullName || type.Name == fullName))
                return type;
        }
        return null;
    }

    /// <summary>The type of the given full name, whatever its number of type parameters, or null.</summary>
    protected TypeSymbol FindType(string fullName)
    {
        foreach (TypeSymbol type in CandidateTypes(fullName))
        {
            if (type.FullName == fullName)
                return type;
        }
        return null;
    }

    /// <summary>
    /// Finds a type by the name it is referred to with: its full name, its name, or its name qualified by outer
    /// types or by the current namespace.
    /// </summary>
    protected bool TryGetType(string name, int typeParameterCount, out TypeSymbol type)
    {
        type = null;
        if (string.IsNullOrEmpty(name))
            return false;
        string plain = ExpressionHelpers.RemoveTypeArguments(name.Trim());
        foreach (TypeSymbol candidate in CandidateTypes(plain))
        {
            if (candidate.TypeParameters.Count != typeParameterCount)
                continue;
            // A partly qualified name matches at a dot boundary, so "Outer.Inner" finds
            // "N.Outer.Inner". The dot stops "List" from matching "N.MyList". The first candidate
            // that fits wins.
            if (candidate.FullName == plain || candidate.Name == plain || candidate.FullName.EndsWith("." + plain, System.StringComparison.Ordinal))
            {
                type = candidate;
                return true;
            }
        }
        return false;
    }

    protected TypeSymbol LookupType(string name, int typeParameterCount) => TryGetType(name, typeParameterCount, out TypeSymbol type) ? type : null;

    /// <summary>The type whose declaration is being converted, or null.</summary>
    protected TypeSymbol CurrentType
    {
        get
        {
            TypeContext position = TypeContext.Instance;
            // The full name is tried first, then the qualified name.
            return FindType(position.FullTypeName, position.TypeParameterCount) ?? FindType(position.QualifiedTypeName, position.TypeParameterCount);
        }
    }

    /// <summary>True when the name (optionally with type arguments) is a type recorded in this table.</summary>
    public bool IsTypeName(string name) => FindFullTypeName(name) != null;

    /// <summary>
    /// The full name (namespace and outer types included, no type arguments) of the recorded type that the name
    /// refers to, as the symbol tables key their members; null when no recorded type has that name.
    /// </summary>
    public string FindFullTypeName(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        string plain = ExpressionHelpers.RemoveTypeArguments(name.Trim());
        foreach (TypeSymbol type in CandidateTypes(plain))
        {
            if (type.FullName == plain || type.Name == plain || type.FullName.EndsWith("." + plain, System.StringComparison.Ordinal))
                return type.FullName;
        }
        return null;
    }

    /// <summary>True when the name is a type of the given category recorded in this table.</summary>
    public bool IsTypeOfCategory(string name, TypeCategory category)
    {
        if (string.IsNullOrEmpty(name))
            return false;
        string plain = ExpressionHelpers.RemoveTypeArguments(name.Trim());
        foreach (TypeSymbol type in CandidateTypes(plain))
        {
            if (type.Category == category && (type.FullName == plain || type.Name == plain || type.FullName.EndsWith("." + plain, System.StringComparison.Ordinal)))
                return true;
        }
        return false;
    }

    /// <summary>The conversion details kept for a recorded type (its kind, instance fields and operators), or null.</summary>
    public ConvertedTypeDetails FindTypeDetails(string name, int typeParameterCount)
    {
        if (TryGetType(name, typeParameterCount, out TypeSymbol type) && _typeDetails.TryGetValue(TypeKey(type.FullName, typeParameterCount), out ConvertedTypeDetails details))
            return details;
        return null;
    }

    /// <summary>The conversion details of a recorded type of any number of type parameters, or null.</summary>
    public ConvertedTypeDetails FindTypeDetails(string name)
    {
        string plain = ExpressionHelpers.RemoveTypeArguments((name ?? "").Trim());
        foreach (TypeSymbol type in CandidateTypes(plain))
        {
            if ((type.FullName == plain || type.Name == plain || type.FullName.EndsWith("." + plain, System.StringComparison.Ordinal)) &&
                _typeDetails.TryGetValue(TypeKey(type.FullName, type.TypeParameters.Count), out ConvertedTypeDetails details))
                return details;
        }
        return null;
    }

    /// <summary>
    /// True when a value of the type (with the array rank) can be used where the other type (with its rank) is
    /// expected: the same type, or a recorded type that derives from it or implements it; arrays also convert to
    /// the array interfaces.
    /// </summary>
    public bool IsAssignableTo(string typeName, int arrayRank, string targetTypeName, int targetArrayRank)
    {
        string plain = ExpressionHelpers.RemoveTypeArguments(typeName.Trim());
        string target = ExpressionHelpers.RemoveTypeArguments(targetTypeName.Trim());
        // Array to non-array: int[] to IList is true. Otherwise the ranks must be equal before the
        // names are compared.
        if (arrayRank > 0 && targetArrayRank == 0)
            return IsArrayInterface(target);
        if (arrayRank != targetArrayRank)
            return false;
        // Either side may be a qualified form of the other, so "N.Point" and "Point" match in both
        // directions.
        if (plain == target || plain.EndsWith("." + target, System.StringComparison.Ordinal) || target.EndsWith("." + plain, System.StringComparison.Ordinal))
            return true;
        return InheritsFrom(plain, -1, target) || DerivesFrom(plain, -1, target, -1);
    }

    private static bool IsArrayInterface(string typeName)
    {
        // "System.Collections.IList" becomes "IList". Qualified names outside System are kept
        // whole, so they never match the list.
        string name = typeName.StartsWith("System.", System.StringComparison.Ordinal) ? typeName.Substring(typeName.LastIndexOf('.') + 1) : typeName;
        return System.Array.IndexOf(ArrayInterfaces, name) > -1;
    }

    private IEnumerable<TypeSymbol> CandidateTypes(string name)
    {
        string plain = ExpressionHelpers.RemoveTypeArguments(name ?? "");
        // The short name is the text after the last dot, e.g. "A.B.C" gives "C". A name without a
        // dot is used whole. The short name is tried first, then the whole name, and callers
        // filter the result by full name.
        string shortName = plain.Substring(plain.LastIndexOf('.') + 1);
        if (_typesByName.TryGetValue(shortName, out List<TypeSymbol> types))
            return types;
        if (_typesByName.TryGetValue(plain, out types))
            return types;
        return System.Array.Empty<TypeSymbol>();
    }

    private static string TypeKey(string fullName, int typeParameterCount) => fullName + "`" + typeParameterCount;

    #endregion

    /// <summary>
    /// True when the method whose header was read last (of that name and number of parameters) has a Python name other
    /// than its C# name: the new name and the reason.
    /// </summary>
    public bool TryGetCurrentMethodRename(out string newName, out RenameReason reason)
    {
        newName = "";
        reason = RenameReason.None;
        TypeContext position = TypeContext.Instance;
        // The method header is the innermost open scope, and only while inside a method.
        string header = position.InMethod ? position.OpenScopes[position.OpenScopes.Count - 1] : "";
        if (header.Length == 0)
            return false;
        string methodName = DeclarationParser.GetMethodName(header, out _, out _);
        if (methodName.Length == 0 || !methodsByType.TryGetValue(ConversionState.Instance.CurrentTypeName, out List<MethodSymbol> methods))
            return false;
        // The search for '(' starts at the name, so parentheses before it are not taken as the
        // parameter list. With no '(' the count is -1 and any parameter count matches.
        int parameterListIndex = header.IndexOf('(', header.IndexOf(methodName, System.StringComparison.Ordinal));
        int parameterCount = parameterListIndex > -1 ? SymbolReferences.CountArguments(header, parameterListIndex) : -1;
        foreach (MethodSymbol method in methods)
        {
            // Only methods whose Python name is set and differs from the C# name count. The first
            // one in list order wins.
            if (method.Name == methodName && (parameterCount < 0 || method.Signature.ParameterCount == parameterCount) &&
                method.PythonName.Length > 0 && method.PythonName != method.Name)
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
        // A null list counts as empty, so null and an empty list match.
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
    public TypeReferenceContext FindTrackedMember(string expression, bool searchAllKeys, out bool isAmbiguous, out bool isHidden)
    {
        isAmbiguous = false;
        isHidden = false;
        string name = (expression ?? "").Trim();
        // A trailing call is cut at the first '(', e.g. "a.b(c.d)" gives "a.b", which then splits
        // into qualifier "a" and name "b".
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
        // An unqualified name, or one qualified by this or base, is looked up under the current
        // type.
        if (qualifier.Length == 0 || qualifier == Keywords.This || qualifier == Keywords.Base)
            keys.Add(TypeContext.Instance.QualifiedTypeName);
        else
        {
            keys.Add(qualifier);
            // A qualifier is tried both as written and as the type of the expression it names.
            string qualifierType = GetExpressionType(qualifier);
            if (qualifierType.Length > 0)
                keys.Add(ExpressionHelpers.RemoveTypeArguments(qualifierType));
        }
        if (searchAllKeys)
        {
            // The remaining keys are appended after the specific ones, so a member under the
            // current or qualifier key is found first.
            foreach (string key in _g187.Keys)
            {
                if (!keys.Contains(key))
                    keys.Add(key);
            }
        }

        TypeReferenceContext found = null;
        foreach (string key in keys)
        {
            if (!_g187.TryGetValue(key, out List<TypeReferenceContext> members))
                continue;
            foreach (TypeReferenceContext member in members)
            {
                // Only the first member of that name under each key is considered.
                if (member._g279._name != name)
                    continue;
                if (found == null)
                    found = member;
                else if (!ReferenceEquals(found, member))
                    isAmbiguous = true;
                break;
            }
        }
        // Only an unqualified name can be hidden; "this.x" is not hidden by a local x.
        if (found != null && qualifier.Length == 0)
            isHidden = IsLocalVariable(name);
        return found;
    }

    /// <summary>The tracked item of the given name, under whichever key it was recorded (see <see cref="FindTrackedMember"/>).</summary>
    public ImportedElement FindTrackedItem(string name, out bool isAmbiguous, out bool isHidden)
    {
        isAmbiguous = false;
        isHidden = false;
        ImportedElement found = null;
        // Dictionary enumeration order is not specified, so when several keys hold the name, which
        // item is returned is not fixed.
        foreach (KeyValuePair<string, List<ImportedElement>> entry in _g185)
        {
            foreach (ImportedElement item in entry.Value)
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

    public ConvertedTypeDetails Copyright_LorriVik_g1651
    {
        get
        {
            TypeContext position = TypeContext.Instance;
            // These are the details of the type at the current position.
            return FindTypeDetails(position.FullTypeName, position.TypeParameterCount);
        }
    }

    public ConvertedTypeDetails _g1654(string typeName, int typeParameterCount) => FindTypeDetails(typeName, typeParameterCount);
    public bool _g1655(string typeName, int typeParameterCount) => FindTypeDetails(typeName, typeParameterCount) != null;
    /// <summary>
    /// This overload matches a type of any type-parameter count.
    /// </summary>
    public bool _g1655(string typeName, out ConvertedTypeDetails details) => (details = FindTypeDetails(typeName)) != null;
    public bool _g1655(string typeName, int typeParameterCount, out ConvertedTypeDetails details) => (details = FindTypeDetails(typeName, typeParameterCount)) != null;
    public bool Copyright_LorriVik_g1661(string typeName, int arrayRank, string targetTypeName, int targetArrayRank) => IsAssignableTo(typeName, arrayRank, targetTypeName, targetArrayRank);
    public bool _g1663(IReadOnlyList<Parameter> left, IReadOnlyList<Parameter> right) => ParameterTypesMatch(left, right);
    public bool _g1684(out string newName) => TryGetCurrentMethodRename(out newName, out _);
    public bool _g1684(out string newName, out RenameReason reason) => TryGetCurrentMethodRename(out newName, out reason);
    public int _g1687(string methodName) => CountMethods(methodName);
    public TypeReferenceContext _g1688(string name) => FindTrackedMember(name, false, out _, out _);
    public bool _g1700(string memberAccess) => IsMember(memberAccess);
    public bool Copyright_LorriVik_g1701(string expression) => IsMethod(expression);
    public bool _g1707(string variable, out string typeName, out string typeArguments, out string arraySuffix) => GetExpressionTypeParts(variable, out typeName, out typeArguments, out arraySuffix);
    public TypeReferenceContext _g1719(string expression) => FindTrackedMember(expression, false, out _, out _);
    public TypeReferenceContext _g1719(string expression, bool searchAllKeys) => FindTrackedMember(expression, searchAllKeys, out _, out _);
    public TypeReferenceContext _g1719(string expression, bool searchAllKeys, out bool isAmbiguous, out bool isHidden) => FindTrackedMember(expression, searchAllKeys, out isAmbiguous, out isHidden);
    public ImportedElement _g1720(string name, out bool isAmbiguous, out bool isHidden) => FindTrackedItem(name, out isAmbiguous, out isHidden);
    #endregion
}
