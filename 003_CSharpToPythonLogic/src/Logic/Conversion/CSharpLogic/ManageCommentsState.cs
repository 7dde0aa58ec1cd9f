/*
 * Holds what the converter knows about one named variable or member (name, flags, declared type,
 * scope, enclosing class and nesting depth) and rewrites references to that name inside a line of
 * code. The constructor builds a TypeInfo from the type parts. When that type is a delegate, it
 * also builds a companion CommentsState that handles calls made through the variable. The public
 * Replace methods choose a namespace category and scope. They then go through ReplaceReferences,
 * or straight to QualifyReference, which adds class or self prefixes, applies Replacement and
 * passes the reference to TypeInfo.ConvertReference. Clone and CreateNested give a copy for a
 * nested type context that does not share its ContainingTypes list with the source.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CSharpToPythonLogic;

internal sealed class ManageCommentsState
{
    /// <summary>
    /// Companion state for a delegate-typed member, used to rewrite calls through the variable; it
    /// stays null for other types, and each delegate path checks it first.
    /// </summary>
    private CommentsState? _delegateVariable;
    public bool IsMember { get; }
    public string _name { get; }
    public bool IsStatic { get; }
    public bool IsConstant { get; }
    public int Dimensions { get; }
    public bool IsReadOnly { get; }
    public bool IsProperty { get; }
    public bool IsEvent { get; }

    /// <summary>
    /// Private setter so RefreshMemberType can rebuild the type once type indexes are known.
    /// </summary>
    public TypeInfo MemberType { get; private set; }
    public string Scope { get; private set; } = "";
    public string ClassName { get; private set; } = "";
    /// <summary>
    /// Nesting depth read from ConverterState at construction; CreateNested overwrites it in copies
    /// placed inside nested types.
    /// </summary>
    public int ClassLevel { get; private set; }
    /// <summary>
    /// Enclosing type names passed to the reference checks; each instance owns its list, which
    /// Clone copies before CreateNested appends to it.
    /// </summary>
    public List<string> ContainingTypes { get; private set; } = [];
    public ConstructorType Kind { get; private set; }
    /// <summary>
    /// Text written in place of the name at each qualified reference; empty keeps the name as
    /// written.
    /// </summary>
    public string Replacement { get; private set; } = "";

    public ManageCommentsState(string name, bool isMember, string scope, string className, bool isProperty, string typeName,
        string typeArguments, string arraySuffix, bool isStatic, bool isReadOnly, bool isEvent, bool isConstant, int dimensions,
        bool isNullable, string replacement, ConstructorType kind)
    {
        _name = name;
        IsMember = isMember;
        Scope = scope;
        ClassName = className;
        IsStatic = isStatic;
        IsConstant = isConstant;
        Dimensions = dimensions;
        IsReadOnly = isReadOnly;
        IsProperty = isProperty;
        IsEvent = isEvent;
        ClassLevel = ConverterState.Instance.ClassLevel;
        Kind = kind;
        Replacement = replacement;

        MemberType = new TypeInfo(typeName, typeArguments, arraySuffix, new TypeName(typeName, typeArguments), isNullable);

        // Only delegate types get a companion state; its function flag and parameter counts come
        // from the signature, and the last argument is true only when the delegate takes at least
        // one parameter.
        if (MemberType.TryGetDelegateSignature(out DelegateSignature signature))
            _delegateVariable = new CommentsState(_name, scope, className, typeName, typeArguments, arraySuffix, false, isProperty,
                isEvent, false, signature.IsFunction, false, false, false, signature.ParameterCount, signature.RequiredParameterCount,
                null, false, replacement, ConstructorType.None, false, false, false,
                isNullable, signature.ParameterCount > 0);
    }

    public ManageCommentsState Clone
    {
        get
        {
            // MemberwiseClone is shallow, so the delegate state and the list would still be shared
            // with the source; both are copied below.
            var copy = (ManageCommentsState)MemberwiseClone();
            if (_delegateVariable != null) copy._delegateVariable = _delegateVariable.Clone;
            copy.ContainingTypes = ListHelper.Clone<string>(ContainingTypes, null);
            return copy;
        }
    }

    public static ManageCommentsState CreateNested(ManageCommentsState source, string scope, int classLevel, string className, string containingType)
    {
        var result = source.Clone;
        // Safe to append because Clone gave the result its own list.
        result.ContainingTypes.Add(containingType);
        result.Scope = scope;
        result.ClassName = className;
        result.ClassLevel = classLevel;
        return result;
    }

    public static ManageCommentsState FromStructure(Structure structure, string scope, bool isNullable)
    {
        structure.GetTypeParts(out string typeName, out string typeArguments, out string arraySuffix, out bool notNullable);

        // A type part marked not nullable overrides the caller; passing isNullable true cannot
        // turn it back on.
        if (notNullable)
            isNullable = false;

        return new ManageCommentsState(structure.Name, true, scope,
            ConverterState.Instance.CurrentClassName, false, typeName, typeArguments, arraySuffix, structure.IsStatic, false,
            structure.IsEvent, false, 0, isNullable, "", ConstructorType.None)
            { ContainingTypes = { structure.ClassName } };
    }

    /// <summary>
    /// Scans every occurrence of the name and qualifies those the reference checks accept, then
    /// handles delegate-call forms. For the class-level category, whole-word search supplies the
    /// span of the bare name and an empty qualifier; the other categories use identifier search and
    /// let IsMemberReference supply the qualifier and span. Each search restarts at index + 1, and
    /// QualifyReference leaves index on the name after any inserted prefix, so the same occurrence
    /// is not matched twice. Cancellation returns at once and leaves code partly rewritten.
    /// </summary>
    private void ReplaceReferences(ref string code, NamespaceCategory category,
        StringBuilder output, List<string> lines, int lineIndex, ref int lineOffset, string scope, bool isStaticContext, bool inPropertySetter, ResourcesState? resources)
    {
        int index = -1;

        if (category == NamespaceCategory.ClassLevel)
        {
            while ((index = TextAssistant.IndexOfWholeWord(code, _name, index + 1, true)) > -1)
            {
                if (AppCore.IsCancelled)
                    return;

                int start = index, end = index + _name.Length;
                string qualifier = "";
                if (CallsTools.IsClassLevelReference(code, _name, index, isStaticContext, false))
                    QualifyReference(ref code, ref qualifier, lines, ref lineOffset, ref start, ref index, ref end, resources, isStaticContext);
            }
        }
        else
        {
            while ((index = TextAssistant.IndexOfIdentifier(code, _name, index + 1, true)) > -1)
            {
                if (AppCore.IsCancelled)
                    return;

                if (CallsTools.IsMemberReference(code, _name, index, category,
                    IsStatic, ClassName, ClassLevel, ContainingTypes,
                    out string qualifier, out int start, out int end, false, scope, isStaticContext, EntityCategory.UserCode, false))
                {
                    QualifyReference(ref code, ref qualifier, lines, ref lineOffset, ref start, ref index, ref end, resources, isStaticContext);

                    if (qualifier.Length == 0 && category == NamespaceCategory.ClassLevel &&
                        _name != "this" && _name != "base" && index < code.Length && TextAssistant.IsWordAt(code, index, _name, false, true))
                    {
                        ReferenceConverter.Instance.ConvertMemberCall(ref code, index, scope, inPropertySetter, output, lines, lineIndex, ref lineOffset, isStaticContext, resources);
                    }
                }
            }
        }

        // Delegate forms are handled after the plain pass, on the already rewritten code.
        if (_delegateVariable != null)
            ReplaceDelegateReferences(ref code, category, scope, isStaticContext, output, lines, lineIndex, ref lineOffset, resources);
    }

    /// <summary>
    /// For an array of delegates, the first indexed use is hidden behind a temporary identifier so
    /// the delegate rewrite sees a plain name. For example, handlers[i](x) becomes
    /// handlersIndexedTemp(x), is rewritten, and the finally block puts handlers[i] back. Only the
    /// first indexed occurrence is treated this way.
    /// </summary>
    private void ReplaceDelegateReferences(ref string code, NamespaceCategory category, string scope, bool isStaticContext, StringBuilder output,
        List<string> lines, int lineIndex, ref int lineOffset, ResourcesState? resources)
    {
        if (_delegateVariable is not null)
        {
            string tempName = "", indexed = "";

            try
            {
                string name = _name;

                if (MemberType.ArraySuffix.Length > 0)
                {
                    int index = TextAssistant.IndexOfIdentifier(code, _name + "[", 0, true);
                    if (index > -1)
                    {
                        int open = code.IndexOf('[', index);
                        int close = HelperMethods.FindClosingBracket(code, open);
                        // Without a matching closing bracket the code is left as it is, and the
                        // plain name is used.
                        if (close > -1)
                        {
                            tempName = name + "IndexedTemp";
                            indexed = code.Substring(index, 1 + close - index);
                            name = tempName;
                            code = code[..index] + tempName + code[(index + indexed.Length)..];
                        }
                    }
                }

                // Explicit name.Invoke calls are processed before bare-name uses of the same
                // variable.
                _delegateVariable.ReplaceReferences(ref code, name + ".Invoke", category, scope, false, isStaticContext, output,
                    lines, lineIndex, ref lineOffset, true, resources);
                _delegateVariable.ReplaceReferences(ref code, name, category, scope, false, isStaticContext, output,
                    lines, lineIndex, ref lineOffset, true, resources);
            }
            finally
            {
                // Runs even when the rewrite throws, so the temporary identifier does not remain
                // in code.
                if (tempName.Length > 0)
                    code = TextAssistant.ReplaceIdentifier(code, tempName, indexed, false, true);
            }
        }
    }

    /// <summary>
    /// Rewrites one reference whose name starts at index and spans start to end. It first prefixes
    /// the class name to static members when asked to, then converts the reference through the type
    /// as resolved via the qualifier. If the name is still at index, it applies Replacement and
    /// puts self in front of instance members. After each insertion, index is moved back onto the
    /// name so the caller's search can continue past it.
    /// </summary>
    private void QualifyReference(ref string code, ref string qualifier, List<string> lines, ref int lineOffset, ref int start, ref int index, ref int end, ResourcesState? resources, bool isStaticContext)
    {
        // Example: static member Count of class Foo with QualifyStatics on turns x = Count into x
        // = Foo.Count. Index and end move 4 characters, and the now non-empty qualifier blocks the
        // self prefix later.
        if (qualifier.Length == 0 && resources is { QualifyStatics: true } && IsStatic && ClassName.Length > 0)
        {
            qualifier = ClassName;
            string prefix = ClassName + ".";
            code = code.Insert(index, prefix);
            index += prefix.Length;
            end += prefix.Length;
        }

        string typeName = MemberType.Name,
            typeArguments = MemberType.TypeArguments;
        string arraySuffix = MemberType.ArraySuffix;
        TypeInfo type;
        // Resolves the type as seen through the qualifier; on failure the declared MemberType is
        // used unchanged.
        if (TypeServices.TryResolveQualifiedType("", MemberType.Declared, qualifier, ref typeName, ref typeArguments, ref arraySuffix, false))
            type = new TypeInfo(typeName, typeArguments, arraySuffix, new TypeName(), false);
        else
            type = MemberType;

        var oldStart = start;
        TypeInfo.ConvertReference(type, ref code, false, ref start, ref end, "", lines, ref lineOffset, resources);
        // ConvertReference may insert or remove text before the name; shifting index by the change
        // in start keeps it on the name.
        index += start - oldStart;

        // this and base are never prefixed or replaced, and nothing more happens if conversion
        // moved the name away from index.
        if (_name != "this" && _name != "base" && index < code.Length && TextAssistant.IsWordAt(code, index, _name, false, true))
        {
            string self = "";
            if (Replacement.Length > 0)
            {
                // Only unqualified members that are neither static nor constant get the self
                // prefix.
                if (IsMember && qualifier.Length == 0 && !IsStatic && !IsConstant)
                    self = Keywords.Self;

                code = code[..index] + Replacement + code[(index + _name.Length)..];
            }
            else
            {
                if (IsMember && qualifier.Length == 0 && !IsStatic && !IsConstant)
                    self = Keywords.Self;
            }

            if (self.Length > 0)
            {
                // Keywords.Self and a dot go before the name, and index moves past them so it
                // again points at the name.
                code = code.Insert(index, self + ".");
                index += (self + ".").Length;
            }
        }
    }

    /// <summary>
    /// Tests the single occurrence at index in global scope and returns true once it has been
    /// rewritten, either as a member reference or as a delegate call. A state with an empty Scope
    /// is never handled here.
    /// </summary>
    public bool ReplaceGlobalReference(ref string code, ref int index, string scope,
        StringBuilder output, List<string> lines, ref int lineOffset, bool isStaticContext, ResourcesState? resources)
    {
        if (Scope.Length > 0)
        {
            if (CallsTools.IsMemberReference(code, _name, index,
                NamespaceCategory.Global, IsStatic, ClassName, ClassLevel, ContainingTypes, out string qualifier,
                out int start, out int end, true, scope, isStaticContext, EntityCategory.UserCode, false))
            {
                QualifyReference(ref code, ref qualifier, lines, ref lineOffset, ref start, ref index, ref end, resources, isStaticContext);
                return true;
            }

            if (_delegateVariable is not null && ReplaceGlobalDelegateReference(ref code, NamespaceCategory.Global, scope, isStaticContext, output, lines, ref lineOffset, resources, ref index))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Tries name.Invoke at index first, then the bare name, each through
    /// CallsTools.IsDelegateReference and the companion's QualifyReference. Returns false when
    /// neither form matches or qualifying reports no change.
    /// </summary>
    private bool ReplaceGlobalDelegateReference(ref string code, NamespaceCategory category, string scope, bool isStaticContext, StringBuilder output,
        List<string> lines, ref int lineOffset, ResourcesState? resources, ref int index)
    {
        if (_delegateVariable is not null)
        {
            int start, end;
            string qualifier, stage;

            if (TextAssistant.IsWordAt(code, index, _name + ".Invoke", false, true) &&
                CallsTools.IsDelegateReference(code, _name + ".Invoke", index, category, ClassName,
                    ClassLevel, ContainingTypes, out qualifier, out start, out end, out stage, true, scope,
                    _delegateVariable.Settings, isStaticContext, EntityCategory.UserCode, null, false, false, false, false))
            {
                if (_delegateVariable.QualifyReference(ref code, _name + ".Invoke", ref qualifier, stage, output,
                    lines, ref lineOffset, ref start, ref index, ref end, true, resources))
                    return true;
            }
            else if (CallsTools.IsDelegateReference(code, _name, index, category, ClassName,
                    ClassLevel, ContainingTypes, out qualifier, out start, out end, out stage, true, scope,
                    _delegateVariable.Settings, isStaticContext, EntityCategory.UserCode, null, false, false, false, false))
            {
                if (_delegateVariable.QualifyReference(ref code, _name, ref qualifier, stage, output,
                    lines, ref lineOffset, ref start, ref index, ref end, true, resources))
                    return true;
            }
        }

        return false;
    }

    public void ReplaceClassLevel(ref string code, bool inPropertySetter, string scope, StringBuilder output, List<string> lines,
        int lineIndex, ref int lineOffset, bool isStaticContext, ResourcesState? resources)
    {
        // The quick identifier check skips the full scan when the name is absent; a name equal to
        // Keywords.Value is skipped inside property setters.
        if (TextAssistant.IndexOfIdentifier(code, _name, 0, true) > -1)
        {
            if (inPropertySetter && _name == Keywords.Value)
                return;

            ReplaceReferences(ref code, NamespaceCategory.ClassLevel, output, lines, lineIndex, ref lineOffset,
                scope, isStaticContext, inPropertySetter, resources);
        }
    }

    public void ReplaceInDeclaration(ref string code, bool inPropertySetter, string classScope,
        string globalScope, StringBuilder output, List<string> lines, int lineIndex, ref int lineOffset, bool isStaticContext, ResourcesState? resources)
    {
        // Static members are rewritten as class-level references in classScope, and instance
        // properties and events as global references in globalScope. Any other member leaves the
        // declaration unchanged.
        if (IsStatic)
        {
            if (TextAssistant.IndexOfIdentifier(code, _name, 0, true) > -1)
            {
                if (inPropertySetter && _name == Keywords.Value)
                    return;

                ReplaceReferences(ref code, NamespaceCategory.ClassLevel, output, lines, lineIndex,
                    ref lineOffset, classScope, isStaticContext, inPropertySetter, resources);
            }
        }
        else if (IsProperty || IsEvent)
        {
            if (TextAssistant.IndexOfIdentifier(code, _name, 0, true) > -1)
            {
                if (inPropertySetter && _name == Keywords.Value)
                    return;

                ReplaceReferences(ref code, NamespaceCategory.Global, output, lines, lineIndex,
                    ref lineOffset, globalScope, isStaticContext, inPropertySetter, resources);
            }
        }
    }

    public void ReplaceLocal(ref string code, bool inPropertySetter, string scope, StringBuilder output, List<string> lines,
        int lineIndex, ref int lineOffset, bool isStaticContext, ResourcesState? resources)
    {
        // Local references use the local category, with no property-setter check.
        if (TextAssistant.IndexOfIdentifier(code, _name, 0, true) > -1)
        {
            ReplaceReferences(ref code, NamespaceCategory.Local, output, lines, lineIndex, ref lineOffset,
                scope, isStaticContext, inPropertySetter, resources);
        }
    }

    public void RefreshMemberType()
    {
        // Rebuilds MemberType from the full name stored under its TypeIndex. The new TypeInfo has
        // nullable false and an empty TypeName, and an empty stored name leaves the type as it
        // was.
        if (MemberType.Declared.TypeIndex > -1)
        {
            var fullName = ConverterState.Instance.GetTypeName(MemberType.Declared.TypeIndex);
            if (fullName.Length > 0)
            {
                TypeParser.Split(fullName, out string typeName, out string typeArguments, out string arraySuffix);
                MemberType = new TypeInfo(typeName, typeArguments, arraySuffix, new TypeName(), false);
            }
        }
    }
}
