using System.Text;

/// <summary>
/// A method, property, indexer or operator declared in the code being converted (or read from an assembly): its
/// call shape, its type, its parameters and modifiers, the name it gets in Python and the rewriting of its calls.
/// </summary>
internal sealed class MemberDeclaration
{
    public MemberDeclaration(MethodSignature signature, string containingTypeName, string declaredType, bool returnsArray, bool hasReturnValue,
        IReadOnlyList<Parameter> parameters, string modifiers, int typeParameterCount, SymbolOrigin origin, string signatureKey)
    {
        Signature = signature;
        // Null names become "", so the Length, EndsWith and comparison calls below never see null.
        ContainingTypeName = containingTypeName ?? "";
        // Defaults to the containing type. The second constructor overrides it, such as with the
        // static class of an extension method.
        OwnerTypeName = ContainingTypeName;
        DeclaredType = declaredType ?? "";
        // Any declared type ending in ']' also counts as an array, e.g. "int[]".
        ReturnsArray = returnsArray || DeclaredType.EndsWith(']');
        HasReturnValue = hasReturnValue;
        Parameters = parameters;
        Modifiers = new MemberModifiers(modifiers);
        TypeParameterCount = typeParameterCount;
        Origin = origin;
        SignatureKey = signatureKey ?? "";
        // Starts as the C# name. The second constructor replaces it when it is given a Python
        // name.
        PythonName = Signature._name;
        ExpressionHelpers.SplitTypeExpression(DeclaredType, out string typeName, out string typeArguments, out string suffix);
        // A suffix ending in '?' marks the type nullable.
        Type = new TypeInfo(typeName, typeArguments, suffix, new TypeName(typeName, typeArguments), suffix.EndsWith('?'));
    }

    public MemberDeclaration(string name, string declaringTypeName, string ownerTypeName, string returnTypeName, string returnArraySuffix, string returnTypeArguments,
        bool isIndexer, bool isStatic, bool isOpenOverride, bool isProperty, bool hasReturnValue, bool isExtensionMethod, bool hasGetter, bool hasSetter,
        int parameterCount, int requiredParameterCount, IReadOnlyList<Parameter> parameters, bool hasParamsArray, string pythonName, RenameReason renameReason,
        bool isVirtual, bool hidesInherited, bool isAbstract, bool isExplicitImplementation, bool isAsync)
        : this(new MethodSignature(name, hasReturnValue, isProperty, isIndexer, parameterCount, requiredParameterCount, hasParamsArray, isStatic, isAbstract, isExplicitImplementation),
            declaringTypeName, (returnTypeName ?? "") + (returnTypeArguments ?? "") + (returnArraySuffix ?? ""), false, hasReturnValue, parameters,
            (isStatic ? "static " : "") + (isAbstract ? "abstract " : "") + (isVirtual ? "virtual " : "") + (isOpenOverride ? "override " : "") + (hidesInherited ? "new " : "") + (isAsync ? "async" : ""),
            0, SymbolOrigin.UserCode, "")
    {
        OwnerTypeName = ownerTypeName ?? "";
        IsExtensionMethod = isExtensionMethod;
        HasGetter = hasGetter;
        HasSetter = hasSetter;
        PythonName = string.IsNullOrEmpty(pythonName) ? name : pythonName;
        RenameReason = renameReason;
    }

    public MethodSignature Signature { get; }
    public MethodSignature Descriptor => Signature;
    public string ContainingTypeName { get; }

    /// <summary>The type whose code declares the member (for an extension method: the static class).</summary>
    public string OwnerTypeName { get; }

    /// <summary>The member's type (a method's return type) as written, or "" when it has none.</summary>
    public string DeclaredType { get; }
    public string ReturnType => DeclaredType;

    public TypeInfo Type { get; }
    public bool ReturnsArray { get; }
    public bool HasReturnValue { get; }
    public IReadOnlyList<Parameter> Parameters { get; }
    public MemberModifiers Modifiers { get; }
    public int TypeParameterCount { get; }
    public SymbolOrigin Origin { get; }
    public bool IsExtensionMethod { get; }
    public bool HasGetter { get; }
    public bool HasSetter { get; }
    public string PythonName { get; }
    public RenameReason RenameReason { get; }

    /// <summary>The key that tells this overload apart from the others of the same name.</summary>
    public string SignatureKey { get; }

    /// <summary>Set when the containing type declares other members of the same name.</summary>
    public bool HasOverloads { get; set; }

    /// <summary>Set when a call must match the parameters by its arguments to refer to this member.</summary>
    public bool RequiresArgumentMatch { get; set; }

    public ValueKinds ValueKind { get; set; } = ValueKinds.None;

    /// <summary>Set for a member read from an assembly whose type has type arguments.</summary>
    public bool ReturnsGenericType { get; set; }

    /// <summary>For an extension method recorded as a member of the type it extends: that type.</summary>
    public string ExtendedTypeName { get; private set; } = "";
    public string ExtendedTypeArguments { get; private set; } = "";
    public int ExtendedTypeArrayRank { get; private set; }

    public string Name => Signature._name;
    public string TypeName => Type.TypeName;
    public string GenericArguments => Type.TypeArguments;
    public string ArraySuffix => Type.ArraySuffix;

    public void SetExtendedType(string typeName, string typeArguments, int arrayRank)
    {
        ExtendedTypeName = typeName ?? "";
        ExtendedTypeArguments = typeArguments ?? "";
        ExtendedTypeArrayRank = arrayRank;
    }

    /// <summary>A method of a type read from a referenced assembly.</summary>
    public static MemberDeclaration FromAssemblyMethod(AssemblyMember member, string declaringTypeName, bool isInherited)
        => FromAssemblyMember(member, declaringTypeName, false);

    /// <summary>A property of a type read from a referenced assembly.</summary>
    public static MemberDeclaration FromAssemblyProperty(AssemblyMember member, string declaringTypeName, bool isInherited)
        => FromAssemblyMember(member, declaringTypeName, true);

    private static MemberDeclaration FromAssemblyMember(AssemblyMember member, string declaringTypeName, bool isProperty)
    {
        MemberSignature descriptor = member.Descriptor;
        // For an assembly member, a getter is recorded only for a property with a return value,
        // and a setter for every property. No parameters are recorded, and the Python name stays
        // the member's name.
        return new MemberDeclaration(member.Name, declaringTypeName, declaringTypeName, member.ReturnType.BaseName, member.ReturnType.ArraySuffix,
            member.ReturnType.GenericArguments, descriptor.IsIndexer, descriptor.IsStatic, false, isProperty, descriptor.HasReturnValue, false,
            isProperty && descriptor.HasReturnValue, isProperty, descriptor.ParameterCount, descriptor.RequiredParameterCount, null,
            descriptor.HasParamsArray, member.Name, RenameReason.None, false, false, false, false, false);
    }

    /// <summary>The Python form of an unqualified use of the member from code of its own type: through the type (<paramref name="typeName"/>) when it is static, through self else.</summary>
    private string QualifiedPythonName(string typeName)
    {
        // A static member goes through its type. An instance member goes through self.
        if (Signature.IsStatic)
            return VariableDeclaration.ShortName(typeName) + "." + PythonName;
        return Keywords.Self + "." + PythonName;
    }

    /// <summary>
    /// Rewrites the unqualified calls (and "this." calls) of the method in the statement as calls through self or
    /// the class (by the full name of the current type, or of the containing type when the member is inherited: the
    /// path of the nested classes that its namespace and outer types become; the containing type's class when the main
    /// pass gives no <paramref name="className"/>); a property's uses are rewritten the same way. Instance members are
    /// left alone where there is no class; where a local variable or parameter of the same name hides the member, only its "this."
    /// uses are rewritten.
    /// </summary>
    public void ConvertCalls(ref string statement, StringBuilder prefix, string className, bool isStaticContext, List<string> lines, int lineIndex,
        ref int insertedLines, bool isTopLevel, StatementContext context)
    {
        // Indexers are never rewritten here. An instance member has no self to go through in a
        // static or top-level context without a class, so it is left as is.
        if (Signature.IsIndexer || (!Signature.IsStatic && (isStaticContext || isTopLevel) && className.Length == 0))
            return;
        // Inherited means the member is declared in a type other than the current one. Without a
        // context, it is never treated as inherited.
        bool isInherited = context != null && ContainingTypeName.Length > 0 && ContainingTypeName != context.TypeName;
        // The type used is: with no class, the class of the containing type; for an inherited
        // member, the containing type; else the context's type, or className when there is no
        // context.
        string qualifiedName = QualifiedPythonName(className.Length == 0 ? VariableDeclaration.ClassName(ContainingTypeName) : isInherited ? ContainingTypeName : context?.TypeName ?? className);
        // A local or parameter of the same name hides the member, so only its "this." uses are
        // rewritten.
        if (CSharpToPythonLogic.UserSymbolTable.Instance.IsLocalVariable(Signature._name))
            SymbolReferences.ReplaceThisQualified(ref statement, Signature._name, qualifiedName, Signature.IsProperty ? false : true);
        else
            SymbolReferences.ReplaceUnqualified(ref statement, Signature._name, qualifiedName, Signature.IsProperty ? false : true);
        // Runs after the renaming, on the self.Name or Class.Name form just produced.
        ConvertAccessorUses(ref statement, qualifiedName);
    }

    /// <summary>Rewrites the unqualified calls, in a nested type, of a static method of the enclosing type.</summary>
    public void ConvertOuterTypeCalls(ref string statement, StringBuilder prefix, string outerTypeName, string className, bool isStaticContext,
        List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, StatementContext context)
    {
        // Only static members can be reached from a nested type without an instance of the outer
        // type.
        if (!Signature.IsStatic || Signature.IsIndexer)
            return;
        SymbolReferences.ReplaceUnqualified(ref statement, Signature._name, QualifiedPythonName(outerTypeName), Signature.IsProperty ? false : true);
        ConvertAccessorUses(ref statement, QualifiedPythonName(outerTypeName));
    }

    /// <summary>Renames the method where it is the member (at the given index) of a qualified call; true when it was.</summary>
    public bool ConvertMemberCall(ref string statement, ref int memberIndex, StringBuilder prefix, string instanceName, List<string> lines,
        ref int insertedLines, bool isTopLevel, StatementContext context)
    {
        // A method call whose argument count this signature rejects belongs to another overload,
        // so it is left for that one.
        int argumentList = SymbolReferences.ArgumentListAt(statement, memberIndex + Signature._name.Length);
        if (!Signature.IsProperty && argumentList > -1 && !Signature.AcceptsArgumentCount(SymbolReferences.CountArguments(statement, argumentList)))
            return false;
        // On success, memberIndex is moved to the end of the renamed name. The accessor rewrite
        // below relies on that.
        if (!SymbolReferences.ReplaceMemberAt(ref statement, ref memberIndex, Signature._name, PythonName, Signature.IsProperty ? false : true))
            return false;
        if (IsAccessedThroughMethods)
        {
            int nameIndex = memberIndex - PythonName.Length;
            int startIndex = nameIndex;
            int lineOffset = 0;
            CallSiteConverter.ConvertPropertyAccess(ref statement, PythonName, ref startIndex, ref nameIndex, ref memberIndex, Signature._name, HasSetter, HasGetter, null, ref lineOffset, null, null);
        }
        return true;
    }

    /// <summary>A property (not an indexer) declared with accessors: its uses become calls of its get and set methods.</summary>
    private bool IsAccessedThroughMethods => Signature.IsProperty && !Signature.IsIndexer && (HasGetter || HasSetter) && !CSharpToPythonLogic.UserSymbolTable.Instance.HasField(OwnerTypeName, Signature._name);

    /// <summary>Turns the uses of the property through <paramref name="qualifiedName"/> (self.Name or Class.Name) into calls of its get and set methods.</summary>
    private void ConvertAccessorUses(ref string statement, string qualifiedName)
    {
        if (!IsAccessedThroughMethods)
            return;
        int index = -1;
        // Every whole-word use is rewritten. The rewrite changes the statement's length, so the
        // search resumes from the end index the converter returns.
        while ((index = LineScanner.IndexOfWord(statement, qualifiedName, index + 1, true)) > -1)
        {
            int nameIndex = index + qualifiedName.Length - PythonName.Length;
            int startIndex = nameIndex;
            int endIndex = index + qualifiedName.Length;
            int lineOffset = 0;
            CallSiteConverter.ConvertPropertyAccess(ref statement, PythonName, ref startIndex, ref nameIndex, ref endIndex, Signature._name, HasSetter, HasGetter, null, ref lineOffset, null, null);
            index = endIndex - 1;
        }
    }

    public override string ToString() => (ContainingTypeName.Length > 0 ? ContainingTypeName + "." : "") + Signature._name;
}
