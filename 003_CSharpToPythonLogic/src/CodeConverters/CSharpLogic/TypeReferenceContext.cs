/*
 * Holds the state used to find a converted type or member in a line of C# code and rewrite each
 * reference to it. FromClass or FromMember build a context from a declared element, and CopyWith
 * clones it for a nested scope, adding one parent name. ConvertClassLevelReferences,
 * ConvertScopedReferences and ConvertTypeNameReference locate occurrences, and ConvertReference
 * rewrites each one in stages: parent qualification, type-argument lists, base-type handling,
 * member renaming with "this." qualification, delegate ".invoke", and replacement or prefixing.
 * The code string and the indices are passed by ref and shifted after every insertion, so
 * positions stay aligned with the edited text.
 */
using System;
using System.Collections.Generic;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

internal sealed partial class TypeReferenceContext
{
    /// <summary>
    /// When true, ConvertReferences returns at once, ConvertTypeNameReference does no conversion,
    /// and the type-level stage of ConvertReference is skipped. Both factories pass false.
    /// </summary>
    private readonly bool _isNested = false;
    public bool IncludesInstanceMembers { get; }
    public bool ConvertsThisToSelf { get; }
    public bool HasClassMembers { get; }
    public bool HasStructMembers { get; }
    public string Modifiers { get; }
    public bool GlobalSearch { get; }
    public bool NestedGlobalSearch { get; }
    public List<string> ParentNames { get; private set; } = new List<string>();
    public string PreviousParentName { get; private set; } = "";
    public ConvertedNameInfo TypeInfo { get; }
    public IReadOnlyList<Parameter> TypeParameterConstraints { get; private set; }
    public bool SearchCompleted { get; private set; } = false;
    public bool MemberSearchAllowed { get; private set; } = false;
    public ExpressionTypeInfo BaseType { get; private set; } = null;
    public string Namespace { get; private set; } = "";

    public string ParentName { get; private set; } = "";
    public int ParentLevel { get; private set; } = 0;
    public RenameReason ConversionType { get; private set; } = RenameReason.None;
    public string Replacement { get; private set; } = "";

    /// <summary>
    /// The member flags are kept only when classLevel is set; otherwise both stay false. BaseType
    /// is created only when baseUpper is non-empty. ParentLevel is read from the shared type
    /// context at construction rather than taken from an argument.
    /// </summary>
    public TypeReferenceContext(string name, string parentNamespace, string parentName, string baseUpper,
        string baseLower, string baseType, bool isNested, bool globalSearch, bool nestedGlobalSearch,
        bool classLevel, bool isMethod, bool isPartial, bool hasClassMembers, bool hasStructMembers, int indentation,
        int indentationInMethod, IReadOnlyList<Parameter> typeParameterConstraints,
        bool isInline, string replacement, RenameReason conversionType, bool includesInstanceMembers,
        bool convertsThisToSelf, bool omitModifiers, bool includeBaseInstanceMembers,
        bool convertMemberReferences)
    {
        TypeParameterConstraints = typeParameterConstraints;
        TypeInfo = new ConvertedNameInfo(name, isMethod, false, classLevel, indentation, indentationInMethod, isInline, isPartial,
            convertMemberReferences);
        Modifiers = omitModifiers ? "" : LineState._g29.Trim();
        GlobalSearch = globalSearch;
        NestedGlobalSearch = nestedGlobalSearch;
        ParentLevel = TypeContext._g2258.Copyright_LorriVik_g1596;
        Namespace = parentNamespace;
        ParentName = parentName;
        if (classLevel)
        {
            HasStructMembers = hasStructMembers;
            HasClassMembers = hasClassMembers;
        }
        _isNested = isNested;
        ConversionType = conversionType;
        Replacement = replacement;
        IncludesInstanceMembers = includesInstanceMembers;
        ConvertsThisToSelf = convertsThisToSelf;
        if (baseUpper.Length > 0)
        {
            BaseType = new ExpressionTypeInfo(baseUpper, baseLower, baseType, new TypeOptions(baseUpper, baseLower),
                includeBaseInstanceMembers);
        }
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so only the constraint list and ParentNames are
    /// replaced with clones. Any other reference-typed property still refers to the same object as
    /// the original's.
    /// </summary>
    public TypeReferenceContext Copy
    {
        get
        {
            TypeReferenceContext copy = (TypeReferenceContext)this.MemberwiseClone();
            copy.TypeParameterConstraints = CloneExtensions.Clone(TypeParameterConstraints, c => c.Clone);
            copy.ParentNames = CloneExtensions.Clone(ParentNames, null);
            return copy;
        }
    }

    public bool HasBaseType => BaseType is not null;

    public void CompleteSearch()
    {
        SearchCompleted = true;
        MemberSearchAllowed = false;
    }

    public void AllowMemberSearch() => MemberSearchAllowed = true;

    /// <summary>
    /// The added parent name goes into the copy's cloned list, so the original's ParentNames is
    /// unchanged.
    /// </summary>
    public static TypeReferenceContext CopyWith(TypeReferenceContext original, string parentNamespace, int parentLevel, string parentName, string addedParentName)
    {
        TypeReferenceContext copy = original.Copy;
        copy.ParentNames.Add(addedParentName);
        copy.Namespace = parentNamespace;
        copy.ParentName = parentName;
        copy.ParentLevel = parentLevel;
        return copy;
    }

    /// <summary>
    /// Builds a type-level context with global search off and nested search following the element.
    /// A skipBaseMembers result from the element forces includeBaseInstanceMembers to false. The
    /// object initializer adds one entry to the already-created ParentNames list.
    /// </summary>
    public static TypeReferenceContext FromClass(DeclaredElement type, string parentNamespace, bool includeBaseInstanceMembers)
    {
        type.SplitBaseType(out string baseUpper, out string baseLower, out string baseType, out bool skipBaseMembers);
        if (skipBaseMembers)
            includeBaseInstanceMembers = false;

        return new TypeReferenceContext(type.Name, parentNamespace, TypeContext._g2258._g1614, baseUpper, baseLower, baseType, false, false,
            type.SearchesNestedTypes, true, false, type.IsPartial, type.HasClassInstanceMembers, type.HasStructMembers, 0, 0, null, false, "", RenameReason.None, false,
            false, true, includeBaseInstanceMembers, false) { ParentNames = { type._g274 } };
    }

    /// <summary>
    /// The base type is split only for methods; for other members the base strings stay empty, so
    /// the constructor leaves BaseType null.
    /// </summary>
    public static TypeReferenceContext FromMember(DeclaredElement type, string parentNamespace, bool includeBaseInstanceMembers)
    {
        string baseUpper; string baseLower; string baseType; List<Parameter> constraints;
        if (type._g279.IsMethod)
        {
            type.SplitBaseType(out baseUpper, out baseLower, out baseType, out var skipBaseMembers);
            if (skipBaseMembers)
                includeBaseInstanceMembers = false;
        }
        else
        {
            baseUpper = "";
            baseLower = "";
            baseType = "";
        }
        // Null constraints on the element stay null. Otherwise each constraint is cloned into a
        // new list, and each clone gets the same per-constraint call that ResetConstraints makes.
        if (type._g280 is null)
        {
            constraints = null;
        }
        else
        {
            constraints = new List<Parameter>();
            foreach (var constraint in type._g280)
            {
                var copy = constraint.Clone;
                constraints.Add(copy);
                copy._g2479();
            }
        }
        return new TypeReferenceContext(type.Name, parentNamespace, TypeContext._g2258._g1614, baseUpper, baseLower, baseType, false, false,
            type.SearchesNestedTypes, false, type._g279.IsMethod, type.IsPartial, false, false, type._g279.MaximumArgumentCount, type._g279.MinimumArgumentCount, constraints, false, "", RenameReason.None, false,
            false, true, includeBaseInstanceMembers, type._g279.ConvertsMemberReferences)
        { ParentNames = { type._g274 } };
    }

    /// <summary>
    /// Keeps the old ParentName in PreviousParentName, recomputes ParentLevel from parentText, and
    /// passes the new parent on to TypeInfo.
    /// </summary>
    public void SetParent(string parentName, string memberName, string parentText)
    {
        PreviousParentName = ParentName;
        ParentName = parentName;
        ParentLevel = TypeArgumentLists.Count(parentText);
        TypeInfo.SetParent(parentName, memberName);
    }

    /// <summary>
    /// Each search starts at index + 1. ConvertReference moves index past any text it inserts
    /// before the name, so the next search begins after the rewritten reference. An occurrence the
    /// identifier check rejects is skipped, and the loop moves on.
    /// </summary>
    public void ConvertReferences(ref string code, string name, NamespaceCategory scope, string parent,
         bool classNameExistsInGlobalMode, bool isMethodBody, System.Text.StringBuilder sb, List<string> lines, int indentation, ref int lineIndex, bool isDelegate,
        LineConverter options)
    {
        if (_isNested)
            return;
        // In global mode, a name equal to this resource value is left unconverted.
        if (classNameExistsInGlobalMode && name == AstConversionResources._g534)
            return;

        int index = -1;
        while ((index = LineScanner.IndexOf(code, name, index + 1, true)) > -1)
        {
            // A global flag set during the scan stops the loop immediately, and edits already made
            // to code are kept.
            if (AppCore._g63)
                return;
            if (IdentifierConversionChecks.FindIdentifierToConvert(code, name, index, scope, ParentName, ParentLevel,
                ParentNames, out string qualifier, out int startIndex, out int endIndex, out string foundParent, false, parent, TypeInfo, isMethodBody,
                SymbolOrigin.UserCode, TypeParameterConstraints, SearchCompleted, MemberSearchAllowed, false, false))
            {
                ConvertReference(ref code, name, ref qualifier,
                    foundParent, sb, lines, ref lineIndex, ref startIndex, ref index, ref endIndex, isDelegate, options);
                // After an unqualified class-level conversion that leaves the name at index, the
                // shared symbol table gets a further pass at that position.
                if (qualifier.Length == 0 && scope == NamespaceCategory.ClassLevel && index < code.Length && LineScanner.OccursAt(code, index, name, false, true))
                    UserSymbolTable._g2258._g2520(ref code, index, parent, classNameExistsInGlobalMode, sb, lines, indentation, ref lineIndex, isMethodBody,
                        options);
            }
        }
    }

    /// <summary>
    /// Returns false only when a type-argument list cannot be located or converted, or when an
    /// attribute was skipped. Every other path returns true, including the early return after
    /// base-type handling. Stages that run before a false return keep their edits in code.
    /// </summary>
    public bool ConvertReference(ref string code, string name, ref string qualifier, string parent,
         System.Text.StringBuilder sb, List<string> lines, ref int lineIndex, ref int startIndex, ref int index, ref int endIndex, bool isDelegate,
        LineConverter options)
    {
        // For example, with ParentName "Outer", code "x = Foo(1)" and index 4, the code becomes "x
        // = Outer.Foo(1)", index becomes 10, and endIndex moves by 6.
        if (qualifier.Length == 0 && options != null && options._g2339 && TypeInfo.Copyright_LorriVik_g376 && ParentName.Length > 0)
        {
            qualifier = ParentName;
            var newText = ParentName + ".";
            code = code.Insert(index, newText);
            index += newText.Length;
            endIndex += newText.Length;
        }

        // This stage runs only when constraints exist and the name still sits at index.
        if (TypeParameterConstraints is not null && index < code.Length && LineScanner.OccursAt(code, index, name, false, true))
        {
            var listStart = LineExpressions.CallArgumentsOpen(code, index, name, out string typeArguments);
            if (listStart == -1)
                return false;
            var listEnd = BracketMatcher.FindClose(code, listStart);
            if (listEnd == -1)
                return false;

            var list = BracketMatcher.Contents(code, listStart, listEnd);
            if (list.Length > 0)
            {
                var listLength = list.Length;
                var convertedList = Visitor._g2387(ref code, TypeInfo, TypeParameterConstraints, list, sb, lines, ref lineIndex,
                    qualifier, parent, out var doConvertMemberReference, out var doConvertAttributes, out var skippedAttribute, options);
                if (convertedList.Length == 0)
                    return false;
                if (skippedAttribute)
                    return false;
                // Converting member references or attributes may have changed code elsewhere,
                // making the saved positions stale. The name is therefore searched again from
                // position 0, and the list bounds are recomputed, with endIndex set one past the
                // closing bracket.
                if (doConvertMemberReference || doConvertAttributes)
                {
                    index = LineScanner.IndexOf(code, name, 0, true);
                    if (index == -1)
                        return false;
                    listStart = LineExpressions.CallArgumentsOpen(code, index, name, out typeArguments);
                    endIndex = BracketMatcher.FindClose(code, listStart) + 1;
                }
                // Only the text inside the brackets is replaced. endIndex shifts by the change in
                // length, so replacing "T" with "int" moves it by 2.
                code = StringExtensions.ReplaceRange(code, listStart + 1, listLength, convertedList);
                endIndex += convertedList.Length - listLength;
            }
        }

        if (BaseType is not null)
        {
            // The && binds first, so this stage covers methods, or type-level contexts that have
            // class members.
            if (TypeInfo.IsMethod || TypeInfo.IsTypeLevel && HasClassMembers)
            {
                if (index < code.Length && LineScanner.OccursAt(code, index, name, false, true))
                {
                    // For a method with no known parent that can take type arguments, the parent
                    // is taken from the type arguments that follow the name.
                    if (TypeInfo.IsMethod && parent.Length == 0 && TypeInfo.MaximumArgumentCount > 0)
                        parent = TypeArgumentLists.TypeArgumentsAfter(code, index, endIndex, TypeParameterConstraints);

                    var coFullUpper = BaseType._g365;
                    var coFullLower = BaseType.TypeArguments;
                    var coType = BaseType.Copyright_LorriVik_g386;

                    ExpressionTypeInfo coTypeActual;
                    // When type arguments can be passed to the base, a new type info is built from
                    // the adjusted strings with default options. Otherwise the stored BaseType is
                    // used unchanged.
                    if (TypeArgumentLists.PassTypeArgumentsToBase(parent, BaseType.Options, qualifier, ref coFullUpper, ref coFullLower, ref coType, false))
                    {
                        coTypeActual = new ExpressionTypeInfo(coFullUpper, coFullLower, coType, new TypeOptions(),
                            false);
                    }
                    else
                    {
                        coTypeActual = BaseType;
                    }

                    var start = startIndex;
                    ExpressionTypeInfo._g2455(coTypeActual, ref code, TypeInfo.IsMethod, ref startIndex, ref endIndex, parent,
                        lines, ref lineIndex, options);

                    // Moves index by as much as startIndex moved, keeping index on the name after
                    // text was inserted before it.
                    index += startIndex - start;

                    // If the name no longer sits at index, the base-type rewrite has handled the
                    // reference, and the remaining stages are skipped. If index is past the end of
                    // code, processing continues instead.
                    if (index < code.Length
                        && !LineScanner.OccursAt(code, index, name, false, true))
                    {
                        return true;
                    }
                }
            }
        }
        if (TypeInfo.IsTypeLevel && !_isNested)
        {
            if (HasStructMembers)
            {
                // Increment and decrement are converted unless the base type reports its own
                // operator for them. With no base type, both flags are true.
                Visitor.ConvertIncrementDecrement(ref code, name, ref startIndex, ref index, ref endIndex, qualifier,
                    BaseType?.HasIncrementOperator != true, BaseType?.HasDecrementOperator != true, lines, ref lineIndex,
                    sb, options);
            }
            if (BaseType?.IsFullyQualified != true)
            {
                // A base type that is not an enum always passes. An enum passes only when
                // RemapNameCondition allows it at this position.
                if (BaseType?.IsEnum != true ||
                    HelperMethodsDeclAndRef.RemapNameCondition(code, name, index)
                    )
                {
                    // Each renamed form is computed only for the member kind present; the other
                    // stays empty. When the renamed name then sits at index unqualified, "this."
                    // is inserted before it.
                    var classMemberUpper = HasClassMembers ? NamingConventions._g1300(name) : "";
                    var structMemberUpper = HasStructMembers ? NamingConventions._g1303(name) :
 "";
                    DotNetMemberCalls.RenameMemberReference(ref code, name, structMemberUpper, classMemberUpper, index);
                    if (!TypeInfo.Copyright_LorriVik_g376 && qualifier.Length == 0 &&
                       ((HasClassMembers && index < code.Length && LineScanner.OccursAt(code, index, classMemberUpper, false, true))
                           ||
                       (HasStructMembers && index < code.Length && LineScanner.OccursAt(code, index, structMemberUpper, false, true))))
                    {
                        qualifier = "this";
                        var newText = "this.";
                        code = code.Insert(index, newText);
                        index += newText.Length;
                        endIndex += newText.Length;
                    }
                }
            }
        }
        // A name ending in ".Invoke" has that suffix lowercased at the position found from index.
        // Otherwise ".invoke" is inserted right after the name, so "handler(x)" becomes
        // "handler.invoke(x)".
        if (isDelegate) // needed in order to explicitly convert delegates
        {
            if (StringExtensions.EndsWithOrdinal(name, ".Invoke"))
            {
                var j = StringExtensions._g843(code, ".Invoke", index);
                code = StringExtensions.ReplaceRange(code, j, ".Invoke".Length, ".invoke");
            }
            else
            {
                code = code.Insert(index + name.Length, ".invoke");
            }
        }
        // For member contexts where the name is still at index, a non-empty Replacement overwrites
        // the name. An unqualified, non-delegate reference then gets the resource prefix plus "."
        // inserted before it, and index is advanced past that prefix.
        if (!TypeInfo.IsTypeLevel && index < code.Length &&
            LineScanner.OccursAt(code, index, name, false, true))
        {
            var newParent = "";
            if (Replacement.Length > 0)
            {
                if (qualifier.Length == 0 && !TypeInfo.Copyright_LorriVik_g376 && !isDelegate)
                {
                    newParent = AstConversionResources._g528;
                }

                code = StringExtensions.ReplaceRange(code, index, name.Length, Replacement);
            }
            else if (qualifier.Length == 0 && !TypeInfo.Copyright_LorriVik_g376 && !isDelegate)
            {
                newParent = AstConversionResources._g528;
            }

            if (newParent.Length > 0)
            {
                code = code.Insert(index, newParent + ".");
                index += (newParent + ".").Length;
            }
        }

        return true;
    }

    /// <summary>
    /// Local types are skipped, and a type with an empty Namespace is never converted. The search
    /// is global-scope at the given index with the type-name flag set, and the method returns true
    /// only when both the search and ConvertReference succeed.
    /// </summary>
    public bool ConvertTypeNameReference(ref string code, ref int index, System.Text.StringBuilder sb, string parent,
         List<string> lines, ref int lineIndex, bool isMethodBody, LineConverter options)
    {
        if (TypeInfo.IsLocal)
            return false;

        // convert the class name as a member reference.
        if (!_isNested && Namespace.Length > 0 && IdentifierConversionChecks.FindIdentifierToConvert(code, TypeInfo._name, index, NamespaceCategory.Global,
            ParentName, ParentLevel, ParentNames, out string qualifier, out int startIndex, out int endIndex, out string foundParent, true, parent, TypeInfo, isMethodBody, SymbolOrigin.UserCode,
            TypeParameterConstraints, SearchCompleted, MemberSearchAllowed, false, false))
        {
            if (ConvertReference(ref code, TypeInfo._name, ref qualifier, foundParent,
                sb, lines, ref lineIndex, ref startIndex, ref index, ref endIndex, false, options))
            {
                return true;
            }
        }
        return false;
    }

    public void ConvertClassLevelReferences(ref string code, System.Text.StringBuilder sb, string parent, bool classNameExistsInGlobalMode,
         List<string> lines, int indentation, ref int lineIndex, bool isMethodBody, LineConverter options)
    {
        if (TypeInfo.IsLocal)
            return;
        // The quick IndexOf check avoids running the conversion loop when the name does not occur
        // at all.
        if (LineScanner.IndexOf(code, TypeInfo._name, 0, true) > -1)
        {
            ConvertReferences(ref code, TypeInfo._name, NamespaceCategory.ClassLevel, parent, classNameExistsInGlobalMode, isMethodBody,
                sb, lines, indentation, ref lineIndex, false,
                options);
        }
    }

    public void ConvertScopedReferences(ref string code, System.Text.StringBuilder sb, string classParent,
         string globalParent, bool classNameExistsInGlobalMode, List<string> lines, int indentation, ref int lineIndex,
        bool isMethodBody, LineConverter options)
    {
        if (TypeInfo.IsLocal)
            return;
        // When this flag is set, references are converted at class level against classParent.
        // Otherwise they are converted globally against globalParent, but only if global or nested
        // global search is enabled; with neither, nothing is converted.
        if (TypeInfo.Copyright_LorriVik_g376)
        {
            if (LineScanner.IndexOf(code, TypeInfo._name, 0, true) > -1)
            {
                ConvertReferences(ref code, TypeInfo._name, NamespaceCategory.ClassLevel, classParent, classNameExistsInGlobalMode, isMethodBody,
                    sb, lines, indentation, ref lineIndex,
                    false, options);
            }
        }
        else if (GlobalSearch || NestedGlobalSearch)
        {
            if (LineScanner.IndexOf(code, TypeInfo._name, 0, true) > -1)
            {
                ConvertReferences(ref code, TypeInfo._name, NamespaceCategory.Global, globalParent, classNameExistsInGlobalMode,
                    isMethodBody, sb, lines, indentation, ref lineIndex,
                    false, options);
            }
        }
    }

    /// <summary>
    /// Applies the per-constraint call to every constraint in place; a null or empty list is left
    /// alone.
    /// </summary>
    public void ResetConstraints()
    {
        if (TypeParameterConstraints == null || TypeParameterConstraints.Count == 0)
            return;
        for (int i = 0; i < TypeParameterConstraints.Count; i++)
        {
            TypeParameterConstraints[i]._g2479();
        }
    }

    /// <summary>
    /// BaseType is dereferenced without a check, so this must only be called when HasBaseType is
    /// true. A non-negative option index looks up a name in the shared context. A non-empty result
    /// replaces BaseType with a type info split from that name, with default options.
    /// </summary>
    public void RefreshBaseType()
    {
        if (BaseType.Options._g692 > -1)
        {
            var newName = TypeContext._g2258._g814(BaseType.Options._g692);
            if (newName.Length > 0)
            {
                LineExpressions.SplitType(newName, out var coFullUpper, out var coFullLower, out var coType);
                BaseType = new ExpressionTypeInfo(coFullUpper, coFullLower, coType, new TypeOptions(),
                    false);
            }
        }
    }
}
