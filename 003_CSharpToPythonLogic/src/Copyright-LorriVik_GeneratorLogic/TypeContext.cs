using System.Collections.Generic;

/// <summary>
/// Where a pass is in the code being converted: the file, the open namespaces, the open (nested) type declarations
/// with their type parameters, base types and implemented types, and the method whose header was read last.
/// The passes move it with Begin/End calls as they read the declarations; everything else reads it.
/// </summary>
internal sealed class TypeContext
{
    /// <summary>
    /// One open type declaration. Copy gives the copy lists of its own, so adding primary
    /// parameters or implemented types on a restored position never reaches the saved one.
    /// </summary>
    private sealed class TypeScope
    {
        public string Name = "";
        public List<string> TypeParameters;
        public Dictionary<string, List<string>> Constraints;
        public TypeKind Kind;
        public int TypeParameterCount;
        public bool IsStatic;
        public List<string> PrimaryParameters = new List<string>();
        public string BaseTypeText = "";
        public string BaseTypeArguments = "";
        public string BaseClassName = "";
        public int BaseClassArity;
        public List<string> ImplementedTypes = new List<string>();

        public TypeScope Copy()
        {
            // MemberwiseClone copies list references only. The three lists are copied next;
            // Constraints stays shared between both copies, and nothing in this class changes it.
            TypeScope copy = (TypeScope)MemberwiseClone();
            copy.TypeParameters = TypeParameters == null ? null : new List<string>(TypeParameters);
            copy.PrimaryParameters = new List<string>(PrimaryParameters);
            copy.ImplementedTypes = new List<string>(ImplementedTypes);
            return copy;
        }
    }

    private readonly List<string> _namespaces = new List<string>();
    private readonly List<TypeScope> _types = new List<TypeScope>();
    private string _methodHeader = "";

    /// <summary>
    /// RestoreFrom replaces this instance rather than changing it, so a caller that kept the old
    /// reference goes on reading the old position.
    /// </summary>
    public static TypeContext Instance { get; private set; } = new TypeContext();

    /// <summary>The file being converted, as the pass named it.</summary>
    public string SourceName { get; private set; } = "";

    /// <summary>
    /// Starts a file: no namespace, type or method is open. With <paramref name="resetAll"/> the imports recorded for
    /// the previous file are dropped as well.
    /// </summary>
    public void Reset(bool resetAll, string sourceName)
    {
        _namespaces.Clear();
        _types.Clear();
        // The header and the key are cleared together so that InMethod and CurrentMethodKey always
        // agree.
        _methodHeader = "";
        CurrentMethodKey = "";
        if (resetAll)
            ImportRegistry.Clear();
        SourceName = sourceName ?? "";
    }

    /// <summary>A copy of the current position (taken at #if, given back at #else).</summary>
    public TypeContext Snapshot
    {
        get
        {
            // Each read builds a new copy. The imports in ImportRegistry are not part of it, so
            // restoring a position keeps the imports recorded since.
            TypeContext copy = new TypeContext();
            copy._namespaces.AddRange(_namespaces);
            foreach (TypeScope scope in _types)
                copy._types.Add(scope.Copy());
            copy._methodHeader = _methodHeader;
            copy.CurrentMethodKey = CurrentMethodKey;
            copy.SourceName = SourceName;
            return copy;
        }
    }

    /// <summary>Goes back to the position saved on top of the stack (the stack keeps it for a further #elif).</summary>
    public static void RestoreFrom(Stack<TypeContext> snapshots)
    {
        // Peek rather than Pop, and a copy rather than the stored object, so the saved position
        // stays unchanged for a later #elif. An empty stack or a null on top leaves the position
        // as it is.
        if (snapshots.Count > 0 && snapshots.Peek() != null)
            Instance = snapshots.Peek().Snapshot;
    }

    #region Namespaces

    public void BeginNamespace(string namespaceName)
    {
        // A null name is kept as an empty entry so that NamespaceDepth still counts it and
        // EndNamespace stays balanced.
        _namespaces.Add(namespaceName ?? "");
    }

    public void EndNamespace()
    {
        // An unbalanced end on an empty list is ignored.
        if (_namespaces.Count > 0)
            _namespaces.RemoveAt(_namespaces.Count - 1);
    }

    public int NamespaceDepth => _namespaces.Count;

    /// <summary>The dotted name of the open namespaces ("" outside any).</summary>
    public string NamespaceName
    {
        get
        {
            string name = "";
            foreach (string part in _namespaces)
            {
                // Empty entries are skipped: ["A", "", "B"] gives "A.B".
                if (part.Length > 0)
                    name = name.Length > 0 ? name + "." + part : part;
            }
            return name;
        }
    }

    #endregion

    #region Types

    public void BeginType(string name, List<string> typeParameters, Dictionary<string, List<string>> constraints, TypeKind kind, List<string> primaryParameters)
    {
        TypeScope scope = new TypeScope
        {
            Name = name ?? "",
            TypeParameters = typeParameters,
            Constraints = constraints,
            Kind = kind,
            TypeParameterCount = typeParameters == null ? 0 : typeParameters.Count
        };
        // The scope is pushed first because AddPrimaryParameters writes to the innermost open
        // type.
        _types.Add(scope);
        if (primaryParameters != null)
            AddPrimaryParameters(primaryParameters);
    }

    public void EndType()
    {
        if (_types.Count > 0)
            _types.RemoveAt(_types.Count - 1);
    }

    private TypeScope Current => _types.Count > 0 ? _types[_types.Count - 1] : null;

    /// <summary>The number of type declarations open (1 inside a top-level type).</summary>
    public int NestingLevel => _types.Count;

    /// <summary>The kind of the innermost open type (default when no type is open).</summary>
    public TypeKind CurrentTypeKind => Current == null ? default : Current.Kind;

    public bool InStructure => Current != null && Current.Kind == TypeKind.DotNetStructType;

    public bool IsStaticType => Current != null && Current.IsStatic;

    /// <summary>The name of the innermost open type, as declared ("" outside any type).</summary>
    public string GetTypeName() => Current == null ? "" : Current.Name;

    public string GetClassName() => GetTypeName();

    /// <summary>The names of the open types joined with '.' ("Outer.Inner"), without the namespace.</summary>
    public string QualifiedTypeName
    {
        get
        {
            string name = "";
            foreach (TypeScope scope in _types)
                name = name.Length > 0 ? name + "." + scope.Name : scope.Name;
            return name;
        }
    }

    /// <summary>The qualified name of the type that encloses the innermost open type ("" for a top-level type).</summary>
    public string OuterTypeName
    {
        get
        {
            string name = "";
            // Stops before the last open type: with Outer.Mid.Inner open it gives "Outer.Mid".
            for (int i = 0; i < _types.Count - 1; i++)
                name = name.Length > 0 ? name + "." + _types[i].Name : _types[i].Name;
            return name;
        }
    }

    /// <summary>The qualified type name with the namespace before it ("" outside types).</summary>
    public string FullTypeName
    {
        get
        {
            string ns = NamespaceName;
            string type = QualifiedTypeName;
            // Outside types this is "" even inside a namespace; outside namespaces it is the type
            // name alone.
            if (ns.Length == 0 || type.Length == 0)
                return type;
            return ns + "." + type;
        }
    }

    public int TypeParameterCount => Current == null ? 0 : Current.TypeParameterCount;

    public IReadOnlyList<string> TypeParameters => Current?.TypeParameters;

    /// <summary>True when the name is a type parameter of one of the open types.</summary>
    public bool IsTypeParameter(string name)
    {
        // Every open type counts, so inside Inner nested in Outer<T>, "T" is a type parameter.
        for (int i = _types.Count - 1; i >= 0; i--)
        {
            if (_types[i].TypeParameters != null && _types[i].TypeParameters.Contains(name))
                return true;
        }
        return false;
    }

    /// <summary>The parameters of the primary constructor of the innermost open type (C# 12).</summary>
    public void AddPrimaryParameters(List<string> primaryParameters)
    {
        if (Current == null || primaryParameters == null)
            return;
        foreach (string parameter in primaryParameters)
        {
            // A parameter already recorded is not added twice.
            if (!Current.PrimaryParameters.Contains(parameter))
                Current.PrimaryParameters.Add(parameter);
        }
    }

    /// <summary>True when the name is a primary constructor parameter of one of the open types.</summary>
    public bool IsPrimaryParameter(string name)
    {
        for (int i = _types.Count - 1; i >= 0; i--)
        {
            foreach (string parameter in _types[i].PrimaryParameters)
            {
                // Entries may hold the type before the name; "int count" matches "count" through
                // the last space-separated word.
                if (parameter == name || parameter.EndsWith(" " + name, System.StringComparison.Ordinal))
                    return true;
            }
        }
        return false;
    }

    /// <summary>The base type of the innermost open type as written (name and type argument list apart).</summary>
    public void SetBaseTypeText(string baseTypeName, string baseTypeArguments)
    {
        if (Current == null)
            return;
        Current.BaseTypeText = baseTypeName ?? "";
        Current.BaseTypeArguments = baseTypeArguments ?? "";
    }

    /// <summary>The base class of the innermost open type and its number of type arguments.</summary>
    public void SetBaseClass(string baseClassName, int arity)
    {
        if (Current == null)
            return;
        Current.BaseClassName = baseClassName ?? "";
        Current.BaseClassArity = arity;
        // The base class fills the written text only when SetBaseTypeText has not set it already.
        if (Current.BaseTypeText.Length == 0)
            Current.BaseTypeText = Current.BaseClassName;
    }

    /// <summary>The types after the colon of the innermost open type's header (base class and interfaces).</summary>
    public void SetImplementedTypes(IReadOnlyList<string> implementedTypes)
    {
        if (Current == null)
            return;
        Current.ImplementedTypes.Clear();
        if (implementedTypes != null)
            Current.ImplementedTypes.AddRange(implementedTypes);
    }

    public string BaseTypeArguments => Current == null ? "" : Current.BaseTypeArguments;

    /// <summary>
    /// Falls back to the written base type when no base class was set.
    /// </summary>
    public string BaseClassName => Current == null ? "" : (Current.BaseClassName.Length > 0 ? Current.BaseClassName : Current.BaseTypeText);

    public IReadOnlyList<string> ImplementedTypes => Current == null ? (IReadOnlyList<string>)System.Array.Empty<string>() : Current.ImplementedTypes;

    #endregion

    #region Methods

    public void BeginMethod(string headerLine)
    {
        _methodHeader = (headerLine ?? "").Trim();
        // The key includes the qualified type, so the same header in two types gives two keys,
        // e.g. "Outer.Inner::void Run()".
        CurrentMethodKey = QualifiedTypeName + "::" + _methodHeader;
    }

    public void EndMethod()
    {
        _methodHeader = "";
        CurrentMethodKey = "";
    }

    /// <summary>Identifies the method whose header was read last (its type and header line); "" outside methods.</summary>
    public string CurrentMethodKey { get; private set; } = "";

    /// <summary>
    /// The header is trimmed on entry, so a blank header leaves this false.
    /// </summary>
    public bool InMethod => _methodHeader.Length > 0;

    /// <summary>The open scopes from the outside in: the namespaces, the types, then the method's header.</summary>
    public IReadOnlyList<string> OpenScopes
    {
        get
        {
            List<string> scopes = new List<string>(_namespaces);
            foreach (TypeScope scope in _types)
                scopes.Add(scope.Name);
            if (_methodHeader.Length > 0)
                scopes.Add(_methodHeader);
            return scopes;
        }
    }

    #endregion

    #region Type parameters

    /// <summary>
    /// Finds a type among the type parameters of the innermost open type: <paramref name="index"/> is its position
    /// (-1 if it is not one of them); <paramref name="usesTypeParameter"/> tells whether the type or its type
    /// arguments name a type parameter of any open type.
    /// </summary>
    public void FindTypeParameter(string typeName, string typeArguments, out int index, out bool usesTypeParameter)
    {
        string name = (typeName ?? "").Trim();
        // The index looks only at the innermost type, while usesTypeParameter looks at all open
        // types. In Inner<U> nested in Outer<T>, "List" with "<T>" gives -1 and true.
        index = Current?.TypeParameters == null ? -1 : Current.TypeParameters.IndexOf(name);
        usesTypeParameter = index > -1;
        if (!usesTypeParameter)
        {
            foreach (string word in SplitWords(name + (typeArguments ?? "")))
            {
                if (IsTypeParameter(word))
                {
                    usesTypeParameter = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The type argument at the index in the base type of the innermost open type ("Base&lt;int, T&gt;" gives "int" for
    /// 0): what a type parameter of the base type stands for in the derived type; "" if there is none.
    /// </summary>
    public string GetBaseTypeArgument(int index)
    {
        string arguments = BaseTypeArguments.Trim();
        // Only a list written as "<...>" is read; anything else, or a negative index, gives "".
        if (index < 0 || arguments.Length < 2 || !arguments.StartsWith('<') || !arguments.EndsWith('>'))
            return "";
        List<string> items = LineScanner.SplitOutsideLiterals(arguments.Substring(1, arguments.Length - 2), ',', false);
        return index < items.Count ? items[index].Trim() : "";
    }

    private static IEnumerable<string> SplitWords(string text)
    {
        int start = -1;
        // The loop runs one past the end so that a word ending the text is still returned:
        // "List<T>" yields "List" and "T".
        for (int i = 0; i <= text.Length; i++)
        {
            bool isWordChar = i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_');
            if (isWordChar && start == -1)
                start = i;
            else if (!isWordChar && start > -1)
            {
                yield return text.Substring(start, i - start);
                start = -1;
            }
        }
    }

    #endregion

    #region Obfuscated names

    public static TypeContext _g2258 => Instance;
    public IReadOnlyList<string> _g804 => ImportRegistry.Imports;
    public void _g808(string baseTypeName, string baseTypeArguments) => SetBaseTypeText(baseTypeName, baseTypeArguments);
    public string Copyright_LorriVik_g811 => NamespaceName;
    public string _g814(int typeParameterIndex) => GetBaseTypeArgument(typeParameterIndex);
    public void _g815(IReadOnlyList<string> implementedTypes) => SetImplementedTypes(implementedTypes);
    public void _g817(string baseClassName, int arity) => SetBaseClass(baseClassName, arity);
    public void _g1582() => EndMethod();
    public void _g1593(string typeName, string typeArguments, out int index, out bool usesTypeParameter) => FindTypeParameter(typeName, typeArguments, out index, out usesTypeParameter);
    public int Copyright_LorriVik_g1596 => NestingLevel;
    public TypeCategory _g1598 => (TypeCategory)CurrentTypeKind;
    public void _g1600() => EndType();
    public int Copyright_LorriVik_g1601 => NamespaceDepth;
    public void _g1602(string namespaceName) => BeginNamespace(namespaceName);
    public void _g1603() => EndNamespace();
    public string _g1605() => GetClassName();
    public string _g1614 => QualifiedTypeName;
    public bool _g1617 => NestingLevel > 0;
    public void _g1618(string headerLine) => BeginMethod(headerLine);

    /// <summary>Begins a type read by the main pass: its header parts, static modifier and implemented types.</summary>
    public void _g2488(string name, List<string> typeParameters, Dictionary<string, List<string>> constraints, TypeCategory kind, int typeParameterCount, bool isStruct, bool isStatic, bool hasBody, List<string> implementedTypes)
    {
        // isStruct overrides the given kind. The category is converted to TypeKind by its numeric
        // value, as _g1598 converts it back.
        BeginType(name, typeParameters, constraints, isStruct ? TypeKind.DotNetStructType : (TypeKind)kind, null);
        // With no parameter list BeginType sets the count to 0, so the count passed in is used
        // instead.
        if (typeParameters == null)
            Current.TypeParameterCount = typeParameterCount;
        Current.IsStatic = isStatic;
        if (implementedTypes != null)
            SetImplementedTypes(implementedTypes);
    }

    #endregion
}
