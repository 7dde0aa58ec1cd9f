using System.Text;

/// <summary>
/// A field or local variable declared in the code being converted (or a field read from an assembly), with the
/// name it gets in Python and the rewriting of its references.
/// </summary>
internal sealed class VariableDeclaration
{
    /// <summary>
    /// Shorthand for a local, not a member: no access modifier, scope depth 0, and a Python name
    /// equal to the C# name.
    /// </summary>
    public VariableDeclaration(string name, string declaredType, bool isStatic, bool isConstant, ValueKinds valueKind)
        : this(name, false, "", "", isStatic, declaredType, "", "", false, false, false, isConstant, 0, false, name, RenameReason.None)
    {
        ValueKind = valueKind;
    }

    public VariableDeclaration(string name, bool isMember, string accessModifier, string declaringTypeName, bool isStatic, string declaredType,
        string typeName, string typeArguments, bool isReadOnly, bool isLoopVariable, bool isNullable, bool isConstant, int scopeDepth,
        bool isCallable, string pythonName, RenameReason renameReason)
    {
        _name = name ?? "";
        IsMember = isMember;
        AccessModifier = accessModifier ?? "";
        DeclaringTypeName = declaringTypeName ?? "";
        IsStatic = isStatic;
        DeclaredType = declaredType ?? "";
        IsReadOnly = isReadOnly;
        IsLoopVariable = isLoopVariable;
        IsNullable = isNullable;
        IsConstant = isConstant;
        ScopeDepth = scopeDepth;
        // An empty Python name falls back to the C# name, so AlternateName is then "".
        PythonName = string.IsNullOrEmpty(pythonName) ? _name : pythonName;
        RenameReason = renameReason;

        string resolvedName = typeName ?? "";
        string resolvedArguments = typeArguments ?? "";
        string suffix = "";
        // The type is derived from the declared type only when no type name was given and the
        // variable is not "var". An implicitly typed variable keeps an empty name, and
        // ConvertTypedReferences then does nothing for it.
        if (resolvedName.Length == 0 && DeclaredType != "var")
            ExpressionHelpers.SplitTypeExpression(DeclaredType, out resolvedName, out resolvedArguments, out suffix);
        else
        {
            // A given type name may carry its array suffix: "int[]" becomes "int" and "[]".
            int bracket = resolvedName.IndexOf('[');
            if (bracket > -1)
            {
                suffix = resolvedName.Substring(bracket);
                resolvedName = resolvedName.Substring(0, bracket);
            }
        }
        // The variable counts as nullable when flagged or when its suffix ends with '?', as in
        // "int?".
        Type = new TypeInfo(resolvedName, resolvedArguments, suffix, new TypeName(resolvedName, resolvedArguments), isNullable || suffix.EndsWith('?'));
        IsCallable = isCallable || Type.IsCallable;
    }

    public string _name { get; }
    public string Name => _name;

    /// <summary>The variable's type as written ("var" or "" when it is implicitly typed).</summary>
    public string DeclaredType { get; }

    public TypeInfo Type { get; }
    public TypeInfo TypeInfo => Type;
    public bool IsMember { get; }
    public string AccessModifier { get; }
    public string DeclaringTypeName { get; }
    public bool IsStatic { get; }
    public bool IsReadOnly { get; }
    public bool IsLoopVariable { get; }
    public bool IsNullable { get; }
    public bool IsConstant { get; }

    /// <summary>The depth of the block scope a local variable belongs to (-1: not attached to a scope).</summary>
    public int ScopeDepth { get; set; }

    /// <summary>True for a variable of a delegate type, which can be called.</summary>
    public bool IsCallable { get; }

    public string PythonName { get; }

    /// <summary>The Python name when it differs from the C# name, or "".</summary>
    public string AlternateName => PythonName != _name ? PythonName : "";

    public RenameReason RenameReason { get; }
    public ValueKinds ValueKind { get; }

    /// <summary>A field of a type read from a referenced assembly.</summary>
    public static VariableDeclaration FromAssemblyField(AssemblyMember member, string declaringTypeName, bool isInherited)
    {
        ReflectedTypeData type = member.ReturnType;
        // An inherited field gets "protected" access and any other field "public". The declared
        // type is rebuilt as base name, type arguments and suffix.
        return new VariableDeclaration(member.Name, true, isInherited ? "protected" : "public", declaringTypeName, member.Descriptor.IsStatic,
            type.BaseName + type.GenericArguments + type.ArraySuffix, type.BaseName + type.ArraySuffix, type.GenericArguments, false, false,
            type.IsNullable, false, 0, false, member.Name, RenameReason.None);
    }

    /// <summary>
    /// The Python form of an unqualified reference to the field from code of a type that declares or inherits it:
    /// through the class for a static field or constant (by the full name of the current type, or of the declaring type
    /// when the field is inherited: the path of the nested classes that its namespace and outer types become), through self else.
    /// </summary>
    private string QualifiedPythonName(string className, StatementContext context)
    {
        if (IsStatic || IsConstant)
        {
            // The field counts as inherited when its declaring type differs from the type whose
            // code is being converted.
            bool isInherited = context != null && DeclaringTypeName.Length > 0 && DeclaringTypeName != context.TypeName;
            // With no class name, the last segment of the declaring type is used. Otherwise an
            // inherited field goes through its declaring type and other fields through the current
            // type, falling back to className when there is no context.
            return (className.Length == 0 ? ClassName(DeclaringTypeName) : ShortName(isInherited ? DeclaringTypeName : context?.TypeName ?? className)) + "." + PythonName;
        }
        return Keywords.Self + "." + PythonName;
    }

    /// <summary>
    /// Converts what the references to the field in the statement do with the field's type (see
    /// <see cref="ConvertTypedReferences"/>), then rewrites the unqualified references (and "this." references) as
    /// references through self (instance fields) or the class (static fields, <paramref name="className"/>). Instance
    /// fields are left unqualified where there is no class: in static code and at the top level. Where a local variable
    /// or parameter of the same name hides the field, only its "this." references are rewritten.
    /// </summary>
    public void ConvertReferences(ref string statement, bool isStaticContext, string className, StringBuilder prefix, List<string> lines, int lineIndex,
        ref int insertedLines, bool isTopLevel, StatementContext context)
    {
        if (!IsMember)
            return;
        // Runs before qualification because it searches for the C# name, which the rewrite below
        // replaces.
        ConvertTypedReferences(ref statement, _name, NamespaceCategory.ClassLevel, isStaticContext, lines, ref insertedLines);
        // An instance field with no class to qualify it (static or top-level code) stays
        // unqualified.
        if (!IsStatic && !IsConstant && (isStaticContext || isTopLevel) && className.Length == 0)
            return;
        // A local or parameter with the same name hides the field, so only "this.name" references
        // are rewritten.
        if (CSharpToPythonLogic.UserSymbolTable.Instance.IsLocalVariable(_name))
            SymbolReferences.ReplaceThisQualified(ref statement, _name, QualifiedPythonName(className, context), IsCallable ? null : false);
        else
            SymbolReferences.ReplaceUnqualified(ref statement, _name, QualifiedPythonName(className, context), IsCallable ? null : false);
    }

    /// <summary>Rewrites the unqualified references to a static field of the type that encloses the current nested type.</summary>
    public void ConvertOuterTypeReferences(ref string statement, bool isStaticContext, string outerTypeName, string instanceName, StringBuilder prefix,
        List<string> lines, int lineIndex, ref int insertedLines, bool isTopLevel, StatementContext context)
    {
        if (!IsMember || (!IsStatic && !IsConstant))
            return;
        // Only static fields and constants are reachable this way. They go through the outer
        // type's short name.
        SymbolReferences.ReplaceUnqualified(ref statement, _name, ShortName(outerTypeName) + "." + PythonName, IsCallable ? null : false);
    }

    /// <summary>
    /// Renames the references to a local variable whose Python name differs from its C# name, and converts what they
    /// do with the variable's type (see <see cref="ConvertTypedReferences"/>).
    /// </summary>
    public void ConvertLocalReferences(ref string statement, bool isStaticContext, string instanceName, StringBuilder prefix, List<string> lines, int lineIndex,
        ref int insertedLines, bool isTopLevel, StatementContext context)
    {
        if (IsMember)
            return;
        // The rename comes first because ConvertTypedReferences then searches for the Python name.
        if (PythonName != _name)
            SymbolReferences.ReplaceUnqualified(ref statement, _name, PythonName, null);
        ConvertTypedReferences(ref statement, PythonName, NamespaceCategory.Local, isStaticContext, lines, ref insertedLines);
    }

    /// <summary>
    /// Converts the members, indexers and calls that the references to the variable (named <paramref name="name"/> in the
    /// statement) use by the variable's type: "list.Add(x)" becomes "list.append(x)", "text.Length" becomes "len(text)".
    /// </summary>
    private void ConvertTypedReferences(ref string statement, string name, NamespaceCategory category, bool isStaticContext, List<string> lines,
        ref int insertedLines)
    {
        // Without a type name there is nothing type-specific to convert.
        if (Type.TypeName.Length == 0)
            return;

        string className = IdentifierScanning.IdentifierBefore(ShortName(DeclaringTypeName), -1);
        int index = -1;
        while ((index = LineScanner.IndexOfToken(statement, name, index + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            if (!CallsTools.IsMemberReference(statement, name, index, category, IsStatic, className, 0, null, out _, out int start, out int end,
                false, "", isStaticContext, EntityCategory.UserCode, false))
                continue;

            // Converting can rewrite text around the reference. The name's offset within the span
            // is kept so the search resumes from the name's new position.
            int nameOffset = index - start;
            TypeInfo.ConvertReference(Type, ref statement, false, ref start, ref end, "", lines, ref insertedLines, null);
            index = start + nameOffset;
        }
    }

    /// <summary>Renames the field where it is the member (at the given index) of a qualified access; true when it was.</summary>
    public bool ConvertMemberAccess(ref string statement, ref int memberIndex, string instanceName, StringBuilder prefix, List<string> lines,
        ref int insertedLines, bool isTopLevel, StatementContext context)
        => SymbolReferences.ReplaceMemberAt(ref statement, ref memberIndex, _name, PythonName, IsCallable ? null : false);

    /// <summary>The Python reference to a type: its (nested) name without type arguments.</summary>
    internal static string ShortName(string typeName)
        => ExpressionHelpers.RemoveTypeArguments(typeName);

    /// <summary>The name of the class a type becomes (without namespace, outer types and type arguments), as the main pass names the current class.</summary>
    internal static string ClassName(string typeName)
    {
        string name = ShortName(typeName);
        // "Outer.Inner" gives "Inner". A name without a '.' is returned whole, since LastIndexOf
        // gives -1.
        return name.Substring(name.LastIndexOf('.') + 1);
    }

    public override string ToString() => (DeclaredType.Length > 0 ? DeclaredType + " " : "") + _name;
}
