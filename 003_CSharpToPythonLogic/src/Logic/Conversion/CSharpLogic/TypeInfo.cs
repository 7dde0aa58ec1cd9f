/// <summary>
/// A type as the conversion knows it. Declared types (class, struct, interface, enum) carry their kind, modifiers,
/// base type, interfaces, members and operators; type references (of a variable, member or parameter) carry the
/// type name, type arguments and array suffix they are written with.
/// </summary>
internal sealed class TypeInfo
{
    /// <summary>
    /// A registry shared by all instances. MarkDeclared fills it under two keys. FindDeclaredType
    /// and the reference constructor read it, so a reference built before its type is marked
    /// declared keeps Kind None, because Kind cannot change afterwards.
    /// </summary>
    private static readonly Dictionary<string, TypeInfo> DeclaredTypes = new Dictionary<string, TypeInfo>();
    /// <summary>
    /// IsValueType looks names up here after a leading "System." is removed, so "System.Int32" and
    /// "Int32" both match; the default comparer is case-sensitive.
    /// </summary>
    private static readonly HashSet<string> ValueTypeNames = new HashSet<string>
    {
        "bool", "byte", "sbyte", "char", "decimal", "double", "float", "int", "uint", "nint", "nuint", "long", "ulong", "short", "ushort",
        "Boolean", "Byte", "SByte", "Char", "Decimal", "Double", "Single", "Int32", "UInt32", "IntPtr", "UIntPtr", "Int64", "UInt64",
        "Int16", "UInt16", "DateTime", "TimeSpan", "Guid", "DateTimeOffset"
    };

    /// <summary>
    /// These lists only grow. AddInterface skips items that List.Contains already finds. Members
    /// come from AddProperty, AddMethod and InheritBaseMembers, and operators from AddOperator.
    /// </summary>
    private readonly List<TypeReference> _interfaces = new List<TypeReference>();
    private readonly List<MemberDeclaration> _members = new List<MemberDeclaration>();
    private readonly List<CSharpDeclaration> _operators = new List<CSharpDeclaration>();

    /// <summary>A declared type.</summary>
    public TypeInfo(string name, string qualifiedName, TypeCategory kind, string modifiers)
    {
        TypeName = name ?? "";
        // With no qualified name the short name stands in, e.g. ("Foo", null) gives QualifiedName
        // "Foo".
        QualifiedName = string.IsNullOrEmpty(qualifiedName) ? TypeName : qualifiedName;
        Kind = kind;
        Modifiers = modifiers ?? "";
        TypeArguments = "";
        ArraySuffix = "";
        // Starts as the qualified name without type arguments; MarkDeclared replaces it.
        Declared = new TypeName(QualifiedName, "");
    }

    /// <summary>A type reference.</summary>
    public TypeInfo(string typeName, string typeArguments, string arraySuffix, TypeName declared, bool isNullable)
    {
        TypeName = typeName ?? "";
        QualifiedName = TypeName;
        TypeArguments = typeArguments ?? "";
        ArraySuffix = arraySuffix ?? "";
        Declared = declared ?? new TypeName();
        IsNullable = isNullable;
        Modifiers = "";
        // Kind is fixed here from the registry, e.g. a reference to "Color" gets EnumType only if
        // an enum Color was marked declared before this call.
        Kind = FindDeclaredType(TypeName)?.Kind ?? TypeCategory.None;
    }

    public string TypeName { get; }
    public string Name => TypeName;
    public string QualifiedName { get; }
    public string TypeArguments { get; }
    public string ArraySuffix { get; }
    public TypeName Declared { get; private set; }
    public bool IsNullable { get; }
    public TypeCategory Kind { get; }
    public string Modifiers { get; }

    /// <summary>True once the type's declaration was met in the code being converted.</summary>
    public bool IsDeclared { get; private set; }

    public string BaseTypeName { get; private set; } = "";
    public string BaseGenericName { get; private set; } = "";
    public string BaseTypeArguments { get; private set; } = "";

    public IReadOnlyList<TypeReference> Interfaces => _interfaces;
    public IReadOnlyList<MemberDeclaration> Members => _members;
    public IReadOnlyList<CSharpDeclaration> Operators => _operators;

    /// <summary>
    /// Only plain names get a DataType; "int" with suffix "[]", or "List" with "&lt;int&gt;", gives
    /// DataType.None.
    /// </summary>
    public DataType DataType => ArraySuffix.Length == 0 && TypeArguments.Length == 0 ? DataType.FromTypeName(TypeName) : DataType.None;

    public bool IsEnum => Kind == TypeCategory.EnumType;

    /// <summary>An enum, or a collection whose elements are enums.</summary>
    public bool ResultIsEnum => IsEnum || (ElementType is TypeInfo element && element.IsEnum);

    /// <summary>
    /// An array suffix or the nullable flag makes this false, so "int" is a value type and "int[]"
    /// is not.
    /// </summary>
    public bool IsValueType
        => ArraySuffix.Length == 0 && !IsNullable &&
           (Kind == TypeCategory.DotNetStructType || Kind == TypeCategory.EnumType || ValueTypeNames.Contains(StripSystem(TypeName)));

    /// <summary>True when the elements reached through an indexer (of an array or collection) are of a value type.</summary>
    public bool ElementIsValueType => ElementType is TypeInfo element && element.IsValueType;

    /// <summary>True for arrays, strings, and collection types with type arguments (List, Dictionary...).</summary>
    public bool IsIndexable
        => ArraySuffix.Length > 0 || DataType == DataType.String || TypeArguments.Length > 0 &&
           StripSystem(TypeName).Replace("Collections.Generic.", "") is "List" or "Dictionary" or "IList" or "IDictionary" or "IReadOnlyList" or "IReadOnlyDictionary" or "SortedList" or "SortedDictionary" or "Span" or "ReadOnlySpan" or "ImmutableArray";

    /// <summary>True for delegate types, whose values can be called.</summary>
    public bool IsCallable => ArraySuffix.Length == 0 && IsDelegate;

    /// <summary>
    /// True for a declared delegate kind or for a known framework shape by name; an Action with no
    /// type arguments counts, a Func with none does not.
    /// </summary>
    public bool IsDelegate
        => Kind == TypeCategory.DelegateType || KnownDelegateShape(out _, out _);

    /// <summary>The type of the elements reached through an indexer: the array element or the last type argument.</summary>
    public TypeInfo ElementType
    {
        get
        {
            // The first rank is dropped, and type arguments are kept: suffix "[][,]" gives element
            // suffix "[,]", and "List<int>[]" gives "List<int>".
            if (ArraySuffix.Length > 0)
            {
                int close = ArraySuffix.IndexOf(']');
                return new TypeInfo(TypeName, TypeArguments, close > -1 ? ArraySuffix.Substring(close + 1) : "", new TypeName(), false);
            }
            // A string's elements are chars.
            if (DataType == DataType.String)
                return new TypeInfo("char", "", "", new TypeName(), false);
            // A length over 2 means something stands between the angle brackets.
            if (TypeArguments.Length > 2)
            {
                List<string> arguments = LineScanner.SplitOutsideLiterals(TypeArguments.Substring(1, TypeArguments.Length - 2), ',', true);
                if (arguments.Count > 0)
                {
                    // The last argument is the element, so Dictionary<string, int> gives int. The
                    // element is nullable when its split suffix ends with '?'.
                    ExpressionHelpers.SplitTypeExpression(arguments[^1], out string name, out string typeArguments, out string suffix);
                    return new TypeInfo(name, typeArguments, suffix, new TypeName(), suffix.EndsWith('?'));
                }
            }
            // Null for a type with no array suffix, no string and no type arguments, so
            // ResultIsEnum and ElementIsValueType are false. Each call builds a new TypeInfo.
            return null;
        }
    }

    /// <summary>Records that the declaration of the type was met, under the given name.</summary>
    public void MarkDeclared(string declaredName)
    {
        // Registered under the qualified name and under the declared name without type arguments.
        // A later type with the same key overwrites the earlier one.
        IsDeclared = true;
        // Combines with this instance's TypeArguments, which are empty for a type built by the
        // declared-type constructor.
        Declared = new TypeName(declaredName, TypeArguments);
        DeclaredTypes[QualifiedName] = this;
        DeclaredTypes[ExpressionHelpers.RemoveTypeArguments(declaredName)] = this;
    }

    public void AddInterface(TypeReference interfaceType)
    {
        if (!_interfaces.Contains(interfaceType))
            _interfaces.Add(interfaceType);
    }

    /// <summary>Records the operator that an operator declaration line declares.</summary>
    public void AddOperator(string declaration)
    {
        // Operators classified as not converted are not recorded.
        LogicalOperationType type = CSharpToPythonLogic.Operators.GetLogicalOperationType(declaration);
        if (type == LogicalOperationType.OpNotConverted)
            return;
        if (type == LogicalOperationType.OpExplicitCast)
        {
            // For an explicit cast the target type is the trimmed text between "operator" and the
            // next '(', e.g. "public static explicit operator int(Foo f)" gives "int". Nothing is
            // added when either is missing.
            int operatorIndex = LineScanner.IndexOfWord(declaration, "operator", 0, true);
            int open = operatorIndex > -1 ? declaration.IndexOf('(', operatorIndex) : -1;
            if (open > -1)
                _operators.Add(new CSharpDeclaration(declaration.Substring(operatorIndex + "operator".Length, open - operatorIndex - "operator".Length).Trim()));
        }
        else
            _operators.Add(new CSharpDeclaration(type));
    }

    public void AddProperty(string name, bool isArray, SymbolOrigin origin, bool isStatic)
    {
        // A property is stored as a member whose signature has no parameters; the modifier text is
        // "static" or empty.
        var signature = new MethodSignature(name, true, true, false, 0, 0, false, isStatic, false);
        _members.Add(new MemberDeclaration(signature, QualifiedName, "", isArray, true, null, isStatic ? "static" : "", 0, origin, ""));
    }

    public void AddMethod(string name, bool hasReturnValue, int minimumArguments, int maximumArguments, bool returnsArray, SymbolOrigin origin, bool isStatic, string signatureKey)
    {
        // A maximum of int.MaxValue or a negative one marks a params array, and the array adds one
        // parameter. Minimum 1 with int.MaxValue gives 2 parameters; minimum 1 with maximum 3
        // gives 3.
        bool hasParamArray = maximumArguments == int.MaxValue || maximumArguments < 0;
        int parameterCount = hasParamArray ? minimumArguments + 1 : maximumArguments;
        var signature = new MethodSignature(name, hasReturnValue, false, false, parameterCount, minimumArguments, hasParamArray, isStatic, false);
        _members.Add(new MemberDeclaration(signature, QualifiedName, "", returnsArray, hasReturnValue, null, isStatic ? "static" : "", 0, origin, signatureKey ?? ""));
    }

    public void SetBaseType(string baseTypeName, string genericBaseName, string baseTypeArguments)
    {
        // Null names become empty strings, so FindDeclaredType on an unset base returns null.
        BaseTypeName = baseTypeName ?? "";
        BaseGenericName = genericBaseName ?? "";
        BaseTypeArguments = baseTypeArguments ?? "";
    }

    /// <summary>Copies the members of the declared base type that this type doesn't declare itself.</summary>
    public void InheritBaseMembers()
    {
        // The base is found only through the registry. A missing base, or a type naming itself as
        // its base, leaves the members unchanged.
        TypeInfo baseType = FindDeclaredType(BaseTypeName);
        if (baseType == null || baseType == this)
            return;
        foreach (MemberDeclaration member in baseType.Members)
        {
            bool hidden = false;
            foreach (MemberDeclaration own in _members)
            {
                // A base member is hidden by an own member with the same name and parameter count;
                // return shape and static are not compared. A second call adds nothing, since
                // members copied by the first call now match.
                if (own.Signature._name == member.Signature._name && own.Signature.ParameterCount == member.Signature.ParameterCount)
                {
                    hidden = true;
                    break;
                }
            }
            // Copies the base's list as it stands, so grandparent members arrive only if the base
            // inherited them first. Interfaces and operators are not copied.
            if (!hidden)
                _members.Add(member);
        }
    }

    /// <summary>The call shape of a delegate type (Func, Action, Predicate... or a declared delegate).</summary>
    public bool TryGetDelegateSignature(out DelegateSignature signature)
    {
        signature = null;
        // Arrays and names outside the known shapes return false with a null signature.
        if (ArraySuffix.Length > 0 || !KnownDelegateShape(out bool isFunction, out int parameterCount))
            return false;

        List<string> typeArguments = TypeArguments.Length > 2
            ? LineScanner.SplitOutsideLiterals(TypeArguments.Substring(1, TypeArguments.Length - 2), ',', true)
            : new List<string>();
        var parameters = new List<Parameter>();
        string parameterList = "";
        string argumentList = "";
        for (int i = 0; i < parameterCount; i++)
        {
            // EventHandler<TArgs> gives (object, TArgs), Comparison<T> gives (T, T), and otherwise
            // the i-th type argument is used, or "object" when there are too few. For Func<int,
            // string, bool> the parameters are int arg1 and string arg2; bool, the last argument,
            // is not a parameter.
            string parameterType = StripSystem(TypeName) == "EventHandler" && typeArguments.Count > 0 ? (i == 0 ? "object" : typeArguments[0])
                : StripSystem(TypeName) == "Comparison" && typeArguments.Count > 0 ? typeArguments[0]
                : i < typeArguments.Count ? typeArguments[i] : "object";
            ExpressionHelpers.SplitTypeExpression(parameterType, out string name, out string parameterTypeArguments, out string suffix);
            string parameterName = "arg" + (i + 1);
            parameters.Add(new Parameter(parameterName, name, suffix, parameterTypeArguments, "", false, false, new TypeReference(name, parameterTypeArguments), false));
            // For that example the lists become "(int arg1, string arg2)" and "(arg1, arg2)".
            parameterList += (i > 0 ? ", " : "") + parameterType + " " + parameterName;
            argumentList += (i > 0 ? ", " : "") + parameterName;
        }
        // The minimum and maximum argument counts are both the parameter count.
        signature = new DelegateSymbol(QualifiedName, TypeReference.CountTypeArguments(TypeArguments), isFunction, TypeArguments,
            "(" + parameterList + ")", "(" + argumentList + ")", "", parameterCount, parameterCount, parameters);
        return true;
    }

    /// <summary>
    /// Converts the use of a value of the given type that spans [start, end) in the code (its member accesses,
    /// indexers, calls and casts) to Python.
    /// </summary>
    public static void ConvertReference(TypeInfo type, ref string code, bool isTopLevel, ref int start, ref int end, string ownerName, List<string> lines, ref int lineOffset, ResourcesState resources)
        => ExpressionTypeInfo.ConvertExpression(new ExpressionTypeInfo(type.TypeName, type.TypeArguments, type.ArraySuffix, new TypeOptions(), type.TypeName.IndexOf('.') > -1),
            ref code, isTopLevel, ref start, ref end, ownerName, lines, ref lineOffset, ConversionState.Instance);

    /// <summary>The declared type of the given name (qualified or not, type arguments ignored); null when none was declared.</summary>
    internal static TypeInfo FindDeclaredType(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        // The exact key is tried first, then the name without type arguments, so "Box<int>" finds
        // a type registered as "Box".
        if (DeclaredTypes.TryGetValue(name, out TypeInfo type) || DeclaredTypes.TryGetValue(ExpressionHelpers.RemoveTypeArguments(name), out type))
            return type;
        return null;
    }

    private bool KnownDelegateShape(out bool isFunction, out int parameterCount)
    {
        int typeArgumentCount = TypeReference.CountTypeArguments(TypeArguments);
        switch (StripSystem(TypeName))
        {
            case "Func":
                isFunction = true;
                // Func's last type argument is its return type: Func<bool> has 0 parameters and
                // Func<int, bool> has 1.
                parameterCount = Math.Max(0, typeArgumentCount - 1);
                return typeArgumentCount > 0;
            case "Action":
                isFunction = false;
                parameterCount = typeArgumentCount;
                return true;
            case "Predicate":
                isFunction = true;
                parameterCount = 1;
                return true;
            case "Comparison":
            case "Converter":
                isFunction = true;
                // Comparison and Converter share a case; the name picks 2 or 1 parameters.
                parameterCount = StripSystem(TypeName) == "Comparison" ? 2 : 1;
                return true;
            case "EventHandler":
                isFunction = false;
                parameterCount = 2;
                return true;
            default:
                isFunction = false;
                parameterCount = 0;
                return false;
        }
    }

    /// <summary>
    /// Only a leading "System." is removed; "System.Collections.Generic.List" becomes
    /// "Collections.Generic.List", and IsIndexable then removes the rest.
    /// </summary>
    private static string StripSystem(string typeName)
        => typeName.StartsWith("System.", StringComparison.Ordinal) ? typeName.Substring("System.".Length) : typeName;

    /// <summary>
    /// For example "List" + "&lt;int&gt;" + "[]" gives "List&lt;int&gt;[]".
    /// </summary>
    public override string ToString() => TypeName + TypeArguments + ArraySuffix;
}
