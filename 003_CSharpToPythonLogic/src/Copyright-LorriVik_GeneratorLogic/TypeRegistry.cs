using System.Collections.Generic;

/// <summary>
/// The types that the analysis passes find in the code being converted (classes, structs, interfaces, enums), with
/// their base types, indexers and the symbols recorded for them. The member declarations the passes read go on to
/// the user symbol table, which the converting passes look up.
/// </summary>
internal sealed class TypeRegistry
{
    /// <summary>
    /// Keyed by the name without type arguments. Each list holds same-name types from other
    /// namespaces, containing types or arities.
    /// </summary>
    private readonly Dictionary<string, List<RegisteredType>> _typesByName = new Dictionary<string, List<RegisteredType>>();
    private readonly Dictionary<string, List<IndexerInfo>> _indexersByType = new Dictionary<string, List<IndexerInfo>>();
    private readonly Dictionary<string, string> _baseTypeSymbols = new Dictionary<string, string>();
    /// <summary>
    /// The last added type, with the position and source line it was added at; CurrentType uses
    /// these to answer on the declaration line itself.
    /// </summary>
    private RegisteredType _lastAdded;
    private string _lastAddedPosition = "";
    private string _lastAddedLine = "";
    /// <summary>
    /// The name and arity of the last failed FindType, for a following AddType whose type is not
    /// the one being declared.
    /// </summary>
    private string _lastMissedName = "";
    private int _lastMissedArity;
    private int _conversionDepth;

    public static TypeRegistry Instance { get; } = new TypeRegistry();

    private TypeRegistry()
    {
    }

    #region Types

    /// <summary>
    /// Records a type under its name, and in the user symbol table. Its number of type parameters is that of the
    /// declaration being read when it is the current type, else the one the pass has just looked it up with.
    /// </summary>
    public void AddType(string name, TypeInfo type)
    {
        TypeContext position = TypeContext.Instance;
        int typeParameterCount = 0;
        List<string> typeParameters = null;
        // The declaration being read gives the arity. Otherwise the arity comes from a lookup that
        // just failed for this name; with neither, it is 0.
        if (position.GetTypeName() == name)
        {
            typeParameterCount = position.TypeParameterCount;
            typeParameters = position.TypeParameters != null ? new List<string>(position.TypeParameters) : null;
        }
        else if (_lastMissedName == type.QualifiedName || _lastMissedName == name)
            typeParameterCount = _lastMissedArity;
        AddType(name, type, typeParameterCount, typeParameters);
    }

    private void AddType(string name, TypeInfo type, int typeParameterCount, List<string> typeParameters)
    {
        TypeContext position = TypeContext.Instance;
        string typeNamespace = position.NamespaceName;
        // The full name uses the namespace open when the type is added.
        string fullName = typeNamespace.Length > 0 ? typeNamespace + "." + type.QualifiedName : type.QualifiedName;
        string key = ExpressionHelpers.RemoveTypeArguments(name);
        if (!_typesByName.TryGetValue(key, out List<RegisteredType> types))
        {
            types = new List<RegisteredType>();
            _typesByName.Add(key, types);
        }
        RegisteredType registered = null;
        foreach (RegisteredType existing in types)
        {
            // The same full name with the same arity reuses the entry, so the user symbol table
            // gets each type only once.
            if (existing.FullName == fullName && existing.TypeParameterCount == typeParameterCount)
            {
                registered = existing;
                break;
            }
        }
        if (registered == null)
        {
            registered = new RegisteredType(type, fullName, typeParameterCount);
            types.Add(registered);
            CSharpToPythonLogic.UserSymbolTable.Instance.RegisterType(key, fullName, type.Kind, typeParameters, typeParameterCount);
        }
        _lastAdded = registered;
        _lastAddedPosition = position.QualifiedTypeName;
        _lastAddedLine = ConversionStatus.CurrentSourceLine;
    }

    /// <summary>
    /// The type being read: the one added for the declaration on the current source line, or the type that the
    /// current source line declares before its declaration is begun (null while it is not registered), else the
    /// registered type of the innermost open declaration.
    /// </summary>
    public TypeInfo CurrentType
    {
        get
        {
            TypeContext position = TypeContext.Instance;
            string line = ConversionStatus.CurrentSourceLine;
            // Holds only on the same line at the same nesting, so a later line no longer returns
            // this type.
            if (_lastAdded != null && _lastAddedPosition == position.QualifiedTypeName && _lastAddedLine == line)
                return _lastAdded.Info;
            string declaredName = DeclaredTypeName(line);
            // The line declares a type that is not yet open, such as "class Inner" read inside
            // Outer. It is looked up as "Outer.Inner", and the result is null while it is
            // unregistered.
            if (declaredName.Length > 0 && declaredName != position.GetTypeName())
            {
                string qualifiedName = position.QualifiedTypeName.Length > 0 ? position.QualifiedTypeName + "." + declaredName : declaredName;
                foreach (RegisteredType candidate in Candidates(declaredName))
                {
                    if (candidate.QualifiedName == qualifiedName)
                        return candidate.Info;
                }
                return null;
            }
            // Outside types there is no current type.
            if (position.NestingLevel == 0)
                return null;
            return FindTypeExact(position.QualifiedTypeName, position.TypeParameterCount)?.Info;
        }
    }

    /// <summary>The name of the type that a declaration line declares ("" when the line declares none).</summary>
    private static string DeclaredTypeName(string line)
    {
        // The keywords are tried in this order, and the first one followed by an identifier wins.
        foreach (string keyword in new[] { "class", "struct", "interface", "enum", "record" })
        {
            int index = LineScanner.IndexOfWord(line ?? "", keyword, 0, true);
            if (index < 0)
                continue;
            string name = IdentifierScanning.IdentifierAt(line, index + keyword.Length);
            if (name.Length > 0)
                return name;
        }
        return "";
    }

    /// <summary>
    /// Finds a type by the name it is referred to with (its name, its qualified name or its full name, with or
    /// without type arguments) and its number of type parameters.
    /// </summary>
    public RegisteredType FindType(string name, int typeParameterCount) => FindType(name, typeParameterCount, out _);

    public RegisteredType FindType(string name, int typeParameterCount, out string foundName)
    {
        foundName = "";
        if (string.IsNullOrEmpty(name))
            return null;
        string plain = ExpressionHelpers.RemoveTypeArguments(name.Trim());
        RegisteredType best = null;
        foreach (RegisteredType type in Candidates(plain))
        {
            // The arity must match exactly; lookups with another count never find the type.
            if (type.TypeParameterCount != typeParameterCount)
                continue;
            // An exact full or qualified name wins at once. Otherwise the first match by short
            // name or namespace suffix is kept.
            if (type.FullName == plain || type.QualifiedName == plain)
            {
                best = type;
                break;
            }
            if (best == null && (type.Name == plain || type.FullName.EndsWith("." + plain, System.StringComparison.Ordinal)))
                best = type;
        }
        if (best != null)
            foundName = best.QualifiedName;
        else
        {
            // The miss is remembered so that AddType(name, type) can take its arity from this
            // lookup.
            _lastMissedName = plain;
            _lastMissedArity = typeParameterCount;
        }
        return best;
    }

    /// <summary>Finds a type by its exact qualified or full name.</summary>
    public RegisteredType FindTypeExact(string name, int typeParameterCount)
    {
        string plain = ExpressionHelpers.RemoveTypeArguments((name ?? "").Trim());
        foreach (RegisteredType type in Candidates(plain))
        {
            if (type.TypeParameterCount == typeParameterCount && (type.FullName == plain || type.QualifiedName == plain))
                return type;
        }
        return null;
    }

    /// <summary>Finds an enum type (see <see cref="FindType(string, int)"/>).</summary>
    public RegisteredType FindEnum(string name, int typeParameterCount)
    {
        RegisteredType type = FindType(name, typeParameterCount);
        return type != null && type.Info.Kind == TypeCategory.EnumType ? type : null;
    }

    public bool IsKind(string name, TypeCategory kind)
    {
        if (string.IsNullOrEmpty(name))
            return false;
        string plain = ExpressionHelpers.RemoveTypeArguments(name.Trim());
        foreach (RegisteredType type in Candidates(plain))
        {
            if (type.Info.Kind == kind && (type.Name == plain || type.QualifiedName == plain || type.FullName == plain))
                return true;
        }
        return false;
    }

    /// <summary>The other types of the same name (declared in other namespaces or types).</summary>
    public IReadOnlyList<TypeEntry> GetDuplicates(TypeEntry type)
    {
        List<TypeEntry> duplicates = new List<TypeEntry>();
        foreach (RegisteredType candidate in Candidates(type.Name))
        {
            if (candidate.Name == type.Name && (candidate.QualifiedName != type.QualifiedName || candidate.FullName != type.FullName))
                duplicates.Add(candidate);
        }
        return duplicates;
    }

    /// <summary>Adds the interfaces, and the interfaces they extend as far as they are registered, to the names.</summary>
    public void AddInterfaceNames(List<string> interfaces, List<string> names)
    {
        if (interfaces == null)
            return;
        foreach (string interfaceName in interfaces)
        {
            // Names already listed are skipped, which also stops interfaces that extend each other
            // from looping.
            if (names.Contains(interfaceName))
                continue;
            names.Add(interfaceName);
            // Looked up with arity 0 only, so the bases of generic interfaces are not added.
            RegisteredType known = FindType(interfaceName, 0);
            if (known != null && known.Info.Kind == TypeCategory.InterfaceType)
                AddInterfaceNames(known.InterfaceNames, names);
        }
    }

    /// <summary>Adds the member names of all registered types.</summary>
    public void CollectMemberNames(HashSet<string> names)
    {
        foreach (List<RegisteredType> types in _typesByName.Values)
        {
            foreach (RegisteredType type in types)
            {
                foreach (MemberDeclaration member in type.Info.Members)
                    names.Add(member.Name);
            }
        }
    }

    private IEnumerable<RegisteredType> Candidates(string name)
    {
        // Lookup uses the part after the last dot: "A.B.C" looks under "C".
        string shortName = name.Substring(name.LastIndexOf('.') + 1);
        return _typesByName.TryGetValue(shortName, out List<RegisteredType> types) ? types : (IEnumerable<RegisteredType>)System.Array.Empty<RegisteredType>();
    }

    #endregion

    #region Declarations read by the analysis passes

    /// <summary>
    /// Records a symbol that the members pass reads from a type header: the instantiable type itself
    /// (<see cref="SymbolKind.Type"/>, recorded as a type) or the type it derives from (<see cref="SymbolKind.BaseType"/>,
    /// whose declared type is the base type).
    /// </summary>
    public void AddSymbol(SymbolKind kind, string name, string accessModifier, string staticModifier, bool isReadOnly, string typeArguments, bool isNullable, string declaredType, bool isConstant)
    {
        TypeContext position = TypeContext.Instance;
        // Outside types the symbol's own name is the key.
        string fullName = position.FullTypeName.Length > 0 ? position.FullTypeName : name;
        if (kind == SymbolKind.BaseType)
            _baseTypeSymbols[fullName] = declaredType + typeArguments;
        else if (kind == SymbolKind.Type && FindTypeExact(fullName, position.TypeParameterCount) == null)
        {
            TypeCategory category = position.InStructure ? TypeCategory.DotNetStructType : TypeCategory.ClassType;
            AddType(name, new TypeInfo(name, position.QualifiedTypeName, category, staticModifier));
        }
        // Every type symbol gets an implicit constructor; AddConstructor drops it again when an
        // explicit one is read.
        if (kind == SymbolKind.Type)
            CSharpToPythonLogic.UserSymbolTable.Instance.AddImplicitConstructor(name);
    }

    /// <summary>The base type that <see cref="AddSymbol"/> recorded for a type ("" if none).</summary>
    public string GetBaseTypeSymbol(string fullName) => _baseTypeSymbols.TryGetValue(fullName, out string baseType) ? baseType : "";

    public void AddEnumMember(string memberName, string enumName, string qualifiedEnumName)
    {
        string typeNamespace = TypeContext.Instance.NamespaceName;
        string fullName = typeNamespace.Length > 0 ? typeNamespace + "." + qualifiedEnumName : qualifiedEnumName;
        CSharpToPythonLogic.UserSymbolTable.Instance.AddEnumMember(memberName, Keywords.Public, fullName);
    }

    public void AddDelegate(string declaration, string delegateName, List<string> lines, int lineIndex)
        => CSharpToPythonLogic.UserSymbolTable.Instance.AddDelegate(declaration, delegateName, lines, lineIndex);

    /// <summary>
    /// Records an instance constructor of the current type, and counts it in the type's conversion details (the main
    /// pass puts the instance field assignments into the one constructor, or into a method that several call).
    /// </summary>
    public void AddConstructor(string declaration)
    {
        // The implicit constructor is removed before the explicit one is added, so the type keeps
        // only declared constructors.
        CSharpToPythonLogic.UserSymbolTable.Instance.RemoveImplicitConstructor();
        CSharpToPythonLogic.UserSymbolTable.Instance.AddConstructor(declaration);
        CSharpToPythonLogic.UserSymbolTable.Instance.Copyright_LorriVik_g1651?.IncrementReferenceCount();
    }

    public void AddInterface(string name, string qualifiedName, int typeParameterCount, List<string> typeParameters)
    {
        CSharpToPythonLogic.UserSymbolTable.Instance.AddInterface(name, qualifiedName, typeParameterCount, typeParameters);
        if (FindTypeExact(qualifiedName, typeParameterCount) == null)
            AddType(name, new TypeInfo(name, qualifiedName, TypeCategory.InterfaceType, ""), typeParameterCount, typeParameters);
    }

    public void AddEvent(string name, string delegateTypeName, string declaringTypeName, bool isStatic, bool isPublic, bool isProtected)
    {
        string accessModifier = isPublic ? Keywords.Public : isProtected ? Keywords.Protected : Keywords.Private;
        CSharpToPythonLogic.UserSymbolTable.Instance.AddEvent(name, delegateTypeName, accessModifier, isStatic, false, false);
    }

    /// <summary>Records an indexer of the current type (its parameter counts, name and type).</summary>
    public void AddIndexer(int minimumParameters, int maximumParameters, string name, string typeName, bool isStatic)
    {
        string fullName = TypeContext.Instance.FullTypeName;
        if (fullName.Length == 0)
            return;
        if (!_indexersByType.TryGetValue(fullName, out List<IndexerInfo> indexers))
        {
            indexers = new List<IndexerInfo>();
            _indexersByType.Add(fullName, indexers);
        }
        // A maximum of int.MaxValue or a negative one marks a params array, counted as one
        // parameter past the minimum: a minimum of 1 gives 2.
        bool hasParamArray = maximumParameters == int.MaxValue || maximumParameters < 0;
        int parameterCount = hasParamArray ? minimumParameters + 1 : maximumParameters;
        int genericPosition = -1;
        if (TypeContext.Instance.TypeParameters != null)
            genericPosition = new List<string>(TypeContext.Instance.TypeParameters).IndexOf(typeName.Trim());
        // An indexer declared as "this" is recorded under "Item".
        indexers.Add(new IndexerInfo(name == Keywords.This ? "Item" : name, parameterCount, minimumParameters, typeName, genericPosition, hasParamArray, isStatic));
    }

    /// <summary>The indexers recorded for a type (by its full or qualified name), or null.</summary>
    public IReadOnlyList<IndexerInfo> GetIndexers(string typeName, int typeParameterCount)
    {
        RegisteredType type = FindType(typeName, typeParameterCount);
        // When the type is not registered, the name as given is used as the key.
        string fullName = type != null ? type.FullName : typeName;
        return _indexersByType.TryGetValue(fullName, out List<IndexerInfo> indexers) ? indexers : null;
    }

    /// <summary>
    /// Records a method, property or indexer declaration of the current type (or of the interface being read) in
    /// the user symbol table.
    /// </summary>
    public void AddMember(string declaration, LineKind kind, List<string> lines, int lineIndex, string interfaceName, bool isInterfaceMember, string methodKey)
    {
        // "async" counts only as a whole word.
        bool isAsync = CodeScanner.IndexOfWord(declaration, "async", 0, true) > -1;
        CSharpToPythonLogic.UserSymbolTable.Instance.AddMethod(declaration, new DeclarationInfo(lineIndex, declaration), lines, lineIndex, interfaceName, isInterfaceMember, isAsync);
    }

    #endregion

    #region Life cycle

    /// <summary>Starts a conversion run; the outermost start begins with an empty registry.</summary>
    public void BeginConversion()
    {
        // Runs may nest; only the outermost start clears the registry.
        if (_conversionDepth == 0)
            Reset();
        _conversionDepth++;
    }

    public void EndConversion()
    {
        if (_conversionDepth > 0)
            _conversionDepth--;
        // Every end drops the last-added record, even a nested one; the registered types stay.
        _lastAdded = null;
        _lastAddedPosition = "";
        _lastAddedLine = "";
    }

    /// <summary>Releases what the last run recorded.</summary>
    public void Cleanup()
    {
        // Nothing is released while a run is still open.
        if (_conversionDepth == 0)
            Reset();
    }

    public void Reset()
    {
        _typesByName.Clear();
        _indexersByType.Clear();
        _baseTypeSymbols.Clear();
        _lastAdded = null;
        _lastAddedPosition = "";
        _lastAddedLine = "";
    }

    #endregion
}
