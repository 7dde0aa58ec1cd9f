/*
 * Stores the type declarations, fields, methods, aliases and local variables of the C# source
 * being converted, and answers name and type lookups against them. Each type declaration is stored
 * twice: in lists keyed by its name without type arguments, and in a map keyed by full name plus
 * nesting level, which the exact and current-class lookups read. Field and method queries are
 * scoped by ConversionContext.Current.CurrentClass, so that context must be set before querying.
 * FindVariable and FindMember split an expression into owner and member, resolve the owner through
 * ResolveOwner, and record whether it is invoked or indexed, which the type-part methods pass on
 * to TypeResolver. Results are memoised in four caches, and separate Clear methods reset them.
 */
using System.Collections.Generic;

internal abstract partial class SymbolTableBase
{
    /// <summary>
    /// Removes only the locals. _variableCache keeps any entries that resolved to them until
    /// ClearLookupCaches runs, so a cached expression can still return a local removed here.
    /// </summary>
    public void ClearLocalVariables()
    {
        LocalVariables.Clear();
    }

    /// <summary>
    /// Empties every declaration store, including the scope map that must stay in step with
    /// Declarations. The four lookup caches are not touched, so results cached earlier remain until
    /// ClearFieldAndMethodCaches and ClearLookupCaches also run.
    /// </summary>
    public virtual void ClearDeclarations()
    {
        Declarations.Clear();
        _declarationsByScope.Clear();
        Fields.Clear();
        Methods.Clear();
        Aliases.Clear();
    }

    /// <summary>
    /// Resets only the caches filled by FindField and FindMethod. This also drops the null entries
    /// stored for misses, so names added since then can be found.
    /// </summary>
    public virtual void ClearFieldAndMethodCaches()
    {
        _fieldCache.Clear();
        _methodCache.Clear();
    }

    /// <summary>
    /// Resets the caches of FindVariable and FindMember. Until this runs, they keep returning the
    /// same result for a given expression string, whatever later changes are made to locals, fields
    /// or methods.
    /// </summary>
    public void ClearLookupCaches()
    {
        _variableCache.Clear();
        _memberCache.Clear();
    }

    /// <summary>
    /// Builds a new list on each call by flattening every declaration list in dictionary
    /// enumeration order. Adding to the result does not change the table.
    /// </summary>
    public IReadOnlyList<TypeDeclaration> AllDeclarations
    {
        get
        {
            List<TypeDeclaration> ret = new List<TypeDeclaration>();

            foreach (string key in Declarations.Keys)
            {
                foreach (TypeDeclaration item in Declarations[key])
                {
                    ret.Add(item);
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// Finds the type being converted by joining the current class name with the current nesting
    /// level. This is the same key shape AddDeclaration builds from FullName and NestingLevel, so
    /// class "N.Box" at level 1 is found under "N.Box1". Returns null when nothing is declared or
    /// no current class is set.
    /// </summary>
    public TypeDeclaration CurrentClassDeclaration
    {
        get
        {
            if (Declarations.Count == 0)
                return null;

            string s = ConversionContext.Current.CurrentClass;
            if (s.Length == 0)
                return null;

            TypeDeclaration decl;
            if (_declarationsByScope.TryGetValue(s + ConversionContext.Current.NestingLevel.ToString(), out decl))
                return decl;

            return null;
        }
    }

    /// <summary>
    /// Appends to the existing list when Id already has entries, so several declarations can share
    /// one key. The declaration is also registered in the scope map.
    /// </summary>
    public void AddDeclaration(string Id, TypeDeclaration d)
    {
        if (Declarations.TryGetValue(Id, out List<TypeDeclaration> decls))
            decls.Add(d);
        else
            Declarations.TryAdd(Id, [d]);

        // Example: FullName "N.Box" at level 1 gives the key "N.Box1". TryAdd keeps the first
        // declaration for a key, so a later one with the same full name and level is reachable
        // only through the list store.
        string scopeDataAndScope = d.FullName + d.NestingLevel.ToString();

        _declarationsByScope.TryAdd(scopeDataAndScope, d);
    }

    /// <summary>
    /// Passes -1 as the nesting level, as the other level-less overloads in this class also do.
    /// </summary>
    public TypeDeclaration FindDeclaration(string id)
    {
        return FindDeclaration(id, -1);
    }

    public TypeDeclaration FindDeclaration(string Id, int nestingLevel)
    {
        return FindDeclaration(Id, nestingLevel, out string s);
    }

    /// <summary>
    /// Narrows the search to the list whose key is the id without type arguments.
    /// TypeHelpers.FindDeclaration then chooses among those entries using the full id and the
    /// nesting level. On success, expr receives the declaration's FullName, which
    /// CollectBaseTypeNames records as the resolved name. On every failure, expr is empty.
    /// </summary>
    public TypeDeclaration FindDeclaration(string Id, int nestingLevel, out string expr)
    {
        expr = "";

        // With references switched off, every declaration lookup behaves as if nothing were
        // declared.
        if (SymbolTables.NoReferences)
            return null;

        if (Declarations.Count == 0)
            return null;

        // declarations are keyed by the type name without its type arguments
        string idWithoutTypeArguments = ExpressionHelpers.RemoveTypeArguments(Id);

        if (Declarations.TryGetValue(idWithoutTypeArguments, out List<TypeDeclaration> decls))
        {
            TypeDeclaration result;

            result = TypeHelpers.FindDeclaration<TypeDeclaration>(Id, nestingLevel, decls);

            if (result != null)
            {
                expr = result.FullName;

                return result;
            }
        }

        expr = "";

        return null;
    }

    /// <summary>
    /// Exact lookup at any level: the whole name, type arguments included, must equal a
    /// declaration's FullName.
    /// </summary>
    public TypeDeclaration FindDeclarationExact(string name)
    {
        if (SymbolTables.NoReferences)
            return null;

        return FindDeclarationExact(name, -1);
    }

    /// <summary>
    /// Uses one of two strategies. With nestingLevel -1, it scans the list for the name without
    /// type arguments and returns the first entry whose FullName equals name exactly. With any
    /// other level, it reads the scope map directly, so name must be the full name exactly as
    /// registered.
    /// </summary>
    public TypeDeclaration FindDeclarationExact(string name, int nestingLevel)
    {
        if (SymbolTables.NoReferences)
            return null;

        if (nestingLevel == -1)
        {
            if (Declarations.Count == 0)
                return null;

            string key = ExpressionHelpers.RemoveTypeArguments(name);
            if (Declarations.TryGetValue(key, out List<TypeDeclaration> decls))
            {
                foreach (TypeDeclaration item in decls)
                {
                    if (nestingLevel == -1 || item.NestingLevel == nestingLevel)
                    {
                        if (item.FullName == name)
                            return item;
                    }
                }
            }
        }
        else
        {
            // Example: name "N.Box" with level 1 is looked up under the key "N.Box1".
            if (_declarationsByScope.TryGetValue(name + nestingLevel.ToString(), out TypeDeclaration item))
                return item;
        }

        return null;
    }

    /// <summary>
    /// The HasDeclaration overloads wrap FindDeclaration, so they share its type-argument stripping
    /// and its NoReferences and empty-table short-circuits.
    /// </summary>
    public bool HasDeclaration(string name)
    {
        return FindDeclaration(name, -1) != null;
    }

    public bool HasDeclaration(string name, out TypeDeclaration item)
    {
        item = FindDeclaration(name, -1);

        return item != null;
    }

    public bool HasDeclaration(string name, int nestingLevel)
    {
        return FindDeclaration(name, nestingLevel) != null;
    }

    public bool HasDeclaration(string name, int nestingLevel, out TypeDeclaration item)
    {
        item = FindDeclaration(name, nestingLevel);

        return item != null;
    }

    /// <summary>
    /// Unlike HasDeclaration, requires an exact full-name match through FindDeclarationExact.
    /// </summary>
    public bool HasDeclarationExact(string name, int nestingLevel)
    {
        if (SymbolTables.NoReferences)
            return false;

        return FindDeclarationExact(name, nestingLevel) != null;
    }

    /// <summary>
    /// Returns only the declaration's own base types, not those inherited through ancestors. The
    /// result is null when the type is unknown, and also when a known type's BaseTypes is null.
    /// </summary>
    public IReadOnlyList<InheritedType> GetBaseTypes(string Id, int nestingLevel)
    {
        TypeDeclaration d = FindDeclaration(Id, nestingLevel);
        if (d != null)
            return d.BaseTypes;

        return null;
    }

    /// <summary>
    /// Walks depth first, appending the resolved name of each base type into names and then
    /// recursing into that base's own bases. Resolved names come from the expr output of
    /// FindDeclaration. A base with no declaration is added under its written name, with no
    /// recursion. The Contains check stops a resolved type from being visited twice, which also
    /// ends cycles among declared types. Unresolved names skip that check, so they can appear more
    /// than once.
    /// </summary>
    public void CollectBaseTypeNames(List<InheritedType> baseTypes, List<string> names)
    {
        if (baseTypes == null)
            return;

        foreach (InheritedType bi in baseTypes)
        {
            TypeDeclaration decl = FindDeclaration(bi.Name, bi.NestingLevel, out string updatedString);
            if (decl != null)
            {
                if (!names.Contains(updatedString))
                {
                    names.Add(updatedString);

                    // In QuickMode, the walk ends at the first newly added resolved name. No
                    // recursion has happened by then, so the result is that name plus any
                    // unresolved names listed before it.
                    if (AppCore.QuickMode)
                        return;

                    CollectBaseTypeNames(decl.BaseTypes, names);
                }
            }
            else
                names.Add(bi.Name);
        }
    }

    /// <summary>
    /// Reports whether typeName inherits from baseTypeName, directly or indirectly, by checking its
    /// declared base types and then its base class. A direct match holds when
    /// TypeHelpers.IsShortNameOf relates the two names in either order. The indirect search
    /// recurses only into bases declared in a different source file from decl, and asks both this
    /// table and ReferenceSymbols.Current.
    /// </summary>
    public bool InheritsFrom(string typeName, int nestingLevel, string baseTypeName)
    {
        // A type is never reported as inheriting from itself.
        if (typeName == baseTypeName)
            return false;

        TypeDeclaration decl = FindDeclaration(typeName, nestingLevel);
        if (decl != null)
        {
            if (decl.BaseTypes != null)
            {
                foreach (InheritedType bi in decl.BaseTypes)
                {
                    if (TypeHelpers.IsShortNameOf(baseTypeName, bi.FullName) || TypeHelpers.IsShortNameOf(bi.FullName, baseTypeName))
                        return true;

                    // A base named like the type itself is not recursed into, which keeps the
                    // search from calling itself with the same arguments.
                    if (bi.Name != typeName)
                    {
                        // In QuickMode, only direct comparisons are made, up to the first base
                        // whose name differs from the type. Reaching that base returns false
                        // without checking later entries or the base class.
                        if (AppCore.QuickMode)
                            return false;

                        if (bi.SourceFile != decl.SourceFile)
                        {
                            // Recursive, to check for indirect inheritance requirements:
                            if (InheritsFrom(bi.FullName, bi.NestingLevel, baseTypeName))
                                return true;

                            if (ReferenceSymbols.Current.InheritsFrom(bi.FullName, bi.NestingLevel, baseTypeName))
                                return true;
                        }
                    }
                }
            }

            // The base class gets no direct name comparison of its own here. It is checked only
            // through the recursive calls, and only when it comes from another source file.
            if (decl.BaseClass != null)
            {
                if (AppCore.QuickMode)
                    return false;

                if (decl.BaseClass.SourceFile != decl.SourceFile)
                {
                    if (InheritsFrom(decl.BaseClass.FullName, decl.BaseClass.NestingLevel, baseTypeName))
                        return true;

                    if (ReferenceSymbols.Current.InheritsFrom(decl.BaseClass.FullName, decl.BaseClass.NestingLevel, baseTypeName))
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds each declared base type of typeName to the set, recursing into those defined in another
    /// source file, then into the base class under the same rule. The base class itself is not
    /// added, only what its own declaration lists. Whether repeats collapse depends on
    /// InheritedType equality in the HashSet.
    /// </summary>
    public void CollectBaseTypes(string typeName, int nestingLevel, HashSet<InheritedType> baseTypes)
    {
        TypeDeclaration decl = FindDeclaration(typeName, nestingLevel);
        if (decl != null)
        {
            if (decl.BaseTypes != null)
            {
                foreach (InheritedType bi in decl.BaseTypes)
                {
                    baseTypes.Add(bi);

                    // QuickMode returns right after the first base type is added, skipping all
                    // recursion and the base class.
                    if (AppCore.QuickMode)
                        return;

                    if (bi.SourceFile != decl.SourceFile)
                        CollectBaseTypes(bi.FullName, bi.NestingLevel, baseTypes);
                }
            }

            if (decl.BaseClass != null)
            {
                if (AppCore.QuickMode)
                    return;

                if (decl.BaseClass.SourceFile != decl.SourceFile)
                    CollectBaseTypes(decl.BaseClass.FullName, decl.BaseClass.NestingLevel, baseTypes);
            }
        }
    }

    /// <summary>
    /// Same walk as CollectBaseTypes, but every step uses FindDeclarationExact, so each name must
    /// be a full name at its exact nesting level.
    /// </summary>
    public void CollectBaseTypesExact(string typeName, int nestingLevel, HashSet<InheritedType> baseTypes)
    {
        if (SymbolTables.NoReferences)
            return;

        TypeDeclaration decl = FindDeclarationExact(typeName, nestingLevel);
        if (decl != null)
        {
            if (decl.BaseTypes != null)
            {
                foreach (InheritedType bi in decl.BaseTypes)
                {
                    baseTypes.Add(bi);

                    if (AppCore.QuickMode)
                        return;

                    if (bi.SourceFile != decl.SourceFile)
                        CollectBaseTypesExact(bi.FullName, bi.NestingLevel, baseTypes);
                }
            }

            if (decl.BaseClass != null)
            {
                if (AppCore.QuickMode)
                    return;

                if (decl.BaseClass.SourceFile != decl.SourceFile)
                    CollectBaseTypesExact(decl.BaseClass.FullName, decl.BaseClass.NestingLevel, baseTypes);
            }
        }
    }

    /// <summary>
    /// Follows only the base-class chain, not other base types. It requires the declaration to sit
    /// at nestingLevel and its base class at baseNestingLevel. The first step uses the lenient
    /// FindDeclaration, and every later step goes through DerivesFromExact with the same
    /// baseNestingLevel, so each ancestor's own base class must also sit at that level for the
    /// chain to keep matching.
    /// </summary>
    public bool DerivesFrom(string typeName, int nestingLevel, string baseClassName, int baseNestingLevel)
    {
        if (typeName == baseClassName)
            return false;

        TypeDeclaration decl = FindDeclaration(typeName, nestingLevel);
        if (decl != null)
        {
            if (decl.BaseClass != null)
            {
                if (decl.NestingLevel == nestingLevel && decl.BaseClass.NestingLevel == baseNestingLevel)
                {
                    if (TypeHelpers.IsShortNameOf(baseClassName, decl.BaseClass.FullName) || TypeHelpers.IsShortNameOf(decl.BaseClass.FullName, baseClassName))
                        return true;

                    if (decl.BaseClass.Name != typeName)
                    {
                        // QuickMode allows only the direct comparison against the immediate base
                        // class.
                        if (AppCore.QuickMode)
                            return false;

                        return DerivesFromExact(decl.BaseClass.FullName, decl.BaseClass.NestingLevel, baseClassName, baseNestingLevel);
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Exact-name variant used for every step after the first. It recurses on itself along the
    /// base-class chain and returns false as soon as a link cannot be found.
    /// </summary>
    public bool DerivesFromExact(string typeName, int nestingLevel, string baseClassName, int baseNestingLevel)
    {
        if (SymbolTables.NoReferences)
            return false;

        if (typeName == baseClassName)
            return false;

        TypeDeclaration decl = FindDeclarationExact(typeName, nestingLevel);
        if (decl != null)
        {
            if (decl.BaseClass != null)
            {
                if (decl.NestingLevel == nestingLevel && decl.BaseClass.NestingLevel == baseNestingLevel)
                {
                    if (TypeHelpers.IsShortNameOf(baseClassName, decl.BaseClass.FullName) || TypeHelpers.IsShortNameOf(decl.BaseClass.FullName, baseClassName))
                        return true;

                    if (decl.BaseClass.Name != typeName)
                    {
                        if (AppCore.QuickMode)
                            return false;

                        return DerivesFromExact(decl.BaseClass.FullName, decl.BaseClass.NestingLevel, baseClassName, baseNestingLevel);
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Compares two parameter-type lists position by position. Array suffixes must be identical.
    /// Differing type-argument strings are compared element by element. Differing type names match
    /// only when the shorter one satisfies TypeHelpers.IsShortNameOf against the longer. Lists of
    /// different length never match.
    /// </summary>
    public bool TypeListsMatch(IReadOnlyList<TypeInfo> leftTypes, IReadOnlyList<TypeInfo> rightTypes)
    {
        // With references off, even two identical lists report no match.
        if (SymbolTables.NoReferences)
            return false;

        // Two null lists count as a match. Exactly one null list does not.
        if (leftTypes == null && rightTypes == null)
            return true;

        if (leftTypes == null || rightTypes == null)
            return false;

        if (leftTypes.Count == rightTypes.Count)
        {
            if (leftTypes.Count > 0)
            {
                for (int i = 0; i < leftTypes.Count; i++)
                {
                    if (leftTypes[i].ArraySuffix != rightTypes[i].ArraySuffix)
                        return false;

                    // Textually different argument strings can still match. Both must be
                    // non-empty. After their outer brackets are stripped, each is split at commas
                    // outside nested brackets, the two counts must agree, and each trimmed pair is
                    // compared through CompareExpressionStrings. As a result, spacing after a
                    // comma alone does not cause a mismatch.
                    if (leftTypes[i].TypeArguments != rightTypes[i].TypeArguments)
                    {
                        if (leftTypes[i].TypeArguments.Length == 0 || rightTypes[i].TypeArguments.Length == 0)
                            return false;

                        string left = Helpers.StripOuterBrackets(leftTypes[i].TypeArguments);
                        string right = Helpers.StripOuterBrackets(rightTypes[i].TypeArguments);

                        List<string> leftItems = StringUtilities.SplitOutsideBrackets(left, ',', false);
                        List<string> rightItems = StringUtilities.SplitOutsideBrackets(right, ',', false);

                        if (leftItems.Count != rightItems.Count)
                            return false;

                        for (int j = 0; j < leftItems.Count; j++)
                        {
                            if (!CompareExpressionStrings(leftItems[j].Trim(), rightItems[j].Trim()))
                                return false;
                        }
                    }

                    // Names of equal length that differ, such as "Foo" and "Bar", are rejected
                    // outright. Otherwise only the shorter name can be accepted, as a short name
                    // of the longer.
                    if (leftTypes[i].TypeName != rightTypes[i].TypeName)
                    {
                        if (leftTypes[i].TypeName.Length > rightTypes[i].TypeName.Length)
                        {
                            if (!TypeHelpers.IsShortNameOf(rightTypes[i].TypeName, leftTypes[i].TypeName))
                                return false;
                        }
                        else if (rightTypes[i].TypeName.Length > leftTypes[i].TypeName.Length)
                        {
                            if (!TypeHelpers.IsShortNameOf(leftTypes[i].TypeName, rightTypes[i].TypeName))
                                return false;
                        }
                        else
                            return false;
                    }
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares one type-argument pair the same way TypeListsMatch compares list entries, after
    /// ExpressionHelpers.SplitTypeExpression splits each side into name, type arguments and suffix.
    /// Nested type arguments recurse through this method, so every level of a nested generic is
    /// checked.
    /// </summary>
    bool CompareExpressionStrings(string left, string right)
    {
        ExpressionHelpers.SplitTypeExpression(left, out string leftValue, out string leftArgs, out string leftSuffix);
        ExpressionHelpers.SplitTypeExpression(right, out string rightValue, out string rightArgs, out string rightSuffix);

        if (leftSuffix != rightSuffix)
            return false;

        if (leftArgs != rightArgs)
        {
            if (leftArgs.Length == 0 || rightArgs.Length == 0)
                return false;

            string temp = Helpers.StripOuterBrackets(leftArgs);
            string temp2 = Helpers.StripOuterBrackets(rightArgs);

            List<string> leftItems = StringUtilities.SplitOutsideBrackets(temp, ',', false);
            List<string> rightItems = StringUtilities.SplitOutsideBrackets(temp2, ',', false);

            if (leftItems.Count != rightItems.Count)
                return false;

            for (int j = 0; j < leftItems.Count; j++)
            {
                if (!CompareExpressionStrings(leftItems[j].Trim(), rightItems[j].Trim()))
                    return false;
            }
        }

        if (leftValue != rightValue)
        {
            if (leftValue.Length > rightValue.Length)
            {
                if (!TypeHelpers.IsShortNameOf(rightValue, leftValue))
                    return false;
            }
            else if (rightValue.Length > leftValue.Length)
            {
                if (!TypeHelpers.IsShortNameOf(leftValue, rightValue))
                    return false;
            }
            else
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the declared base class only, or null when the type is unknown or declares no base
    /// class.
    /// </summary>
    public InheritedType GetBaseClass(string typeName, int nestingLevel)
    {
        TypeDeclaration decl = FindDeclaration(typeName, nestingLevel);
        if (decl != null)
            return decl.BaseClass;

        return null;
    }

    /// <summary>
    /// True only when the lenient declaration lookup finds the name and the declaration's
    /// SymbolType is EnumType.
    /// </summary>
    public bool IsEnumType(string name)
    {
        if (SymbolTables.NoReferences)
            return false;

        return HasDeclaration(name, out TypeDeclaration item) && item.SymbolType == SymbolTypes.EnumType;
    }

    /// <summary>
    /// fullName receives the declaration's FullName on success and is empty on every false result.
    /// </summary>
    public bool IsEnumType(string name, out string fullName)
    {
        if (SymbolTables.NoReferences)
        {
            fullName = "";

            return false;
        }

        if (HasDeclaration(name, out TypeDeclaration item) && item.SymbolType == SymbolTypes.EnumType)
        {
            fullName = item.FullName;

            return true;
        }

        fullName = "";

        return false;
    }

    /// <summary>
    /// Returns just the type name of an expression. Names starting with "System." give an empty
    /// string. A non-call is first tried as a variable or field. Anything left, including every
    /// call, is tried as a member. Type arguments and array suffix are dropped;
    /// GetExpressionTypeParts returns them as well.
    /// </summary>
    public string GetExpressionType(string expr)
    {
        if (SymbolTables.NoReferences)
            return "";

        if (IsSystemName(expr))
            return "";

        // get the result value type
        bool isMethod = IsMethodCall(expr);

        // Because only a trailing ')' marks a call, "a.b" is tried as a field first, while "f(x)"
        // goes straight to the member lookup.
        if (!isMethod)
        {
            string result = GetFieldTypeName(expr);
            if (result.Length > 0)
                return result;
        }

        // get member type
        string argsType = GetMemberTypeName(expr);
        if (argsType.Length > 0)
            return argsType;

        return "";
    }

    /// <summary>
    /// Treats any id that starts with "System." and is longer than that prefix as a framework name.
    /// For example, "System.Text" is true, while "System." and "Systems.X" are false. Hits are
    /// memoised in _systemNames, which none of the Clear methods here reset.
    /// </summary>
    public bool IsSystemName(string Id)
    {
        if (SymbolTables.NoReferences)
            return false;

        // cache lookups to avoid repeating
        if (_systemNames.Contains(Id))
            return true;

        if (Id.IndexOf('.') > -1 && Id.Length > "System.".Length && StringExtensions.StartsWithOrdinal(Id, "System."))
        {
            _systemNames.Add(Id); // cache repeated use of these
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same precedence as GetExpressionType, but returns the name, type arguments and
    /// array suffix separately, with the suffix going into argValues. All three outputs are empty
    /// whenever it returns false.
    /// </summary>
    public bool GetExpressionTypeParts(string expr, out string className, out string classArgs, out string argValues)
    {
        if (SymbolTables.NoReferences)
        {
            className = "";
            classArgs = "";
            argValues = "";

            return false;
        }

        if (IsSystemName(expr))
        {
            className = "";
            classArgs = "";
            argValues = "";

            return false;
        }

        if (!IsMethodCall(expr) && TryGetFieldTypeParts(expr, out className, out classArgs, out argValues))
        {
            return true;
        }

        if (TryGetMemberTypeParts(expr, out className, out classArgs, out argValues))
        {
            return true;
        }

        className = "";
        classArgs = "";
        argValues = "";

        return false;
    }

    public bool GetReferenceExpressionTypeParts(string expr, out string className, out string classArgs, out string argValues)
    {
        className = "";
        classArgs = "";
        argValues = "";

        return false;
    }

    /// <summary>
    /// Purely textual test: "list[0]" and "a.b" are not calls, and any text ending in ')' is.
    /// </summary>
    bool IsMethodCall(string expr)
    {
        if (expr.EndsWith(')'))
            return true;

        return false;
    }

    VariableDeclaration FindLocalVariable(string name)
    {
        if (LocalVariables.Count > 0 && NameValidator.IsValid(name))
        {
            for (int i = 0; i < LocalVariables.Count; i++)
            {
                // ignore preceding @
                if (LocalVariables[i]._name.TrimStart('@') == name.TrimStart('@') || LocalVariables[i].DeclaredType.TrimStart('@') == name.TrimStart('@'))
                    return LocalVariables[i];
            }
        }

        return null;
    }

    public bool IsLocalVariable(string name)
    {
        if (SymbolTables.NoReferences)
            return false;

        if (FindLocalVariable(name) != null)
            return true;

        return false;
    }

    /// <summary>
    /// A local counts as an array only when its type has a non-empty ArraySuffix.
    /// </summary>
    public bool IsLocalArray(string name)
    {
        if (SymbolTables.NoReferences)
            return false;

        VariableDeclaration decl = FindLocalVariable(name);

        return decl != null && decl.Type.ArraySuffix.Length > 0;
    }

    /// <summary>
    /// Matches by name only, among locals whose DeclaredType is empty. Unlike IsLocalVariable, it
    /// does not check NoReferences.
    /// </summary>
    public bool IsUntypedLocalVariable(string name)
    {
        if (LocalVariables.Count > 0 && NameValidator.IsValid(name))
        {
            for (int i = 0; i < LocalVariables.Count; i++)
            {
                if (LocalVariables[i].DeclaredType.Length == 0 && LocalVariables[i]._name.TrimStart('@') == name.TrimStart('@'))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when any local is declared with the given type, with a leading '@' ignored on both
    /// sides.
    /// </summary>
    public bool HasLocalVariableOfType(string type)
    {
        if (LocalVariables.Count > 0 && NameValidator.IsValid(type))
        {
            for (int i = 0; i < LocalVariables.Count; i++)
            {
                if (LocalVariables[i].DeclaredType.TrimStart('@') == type.TrimStart('@'))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only the one local called ignorename is excluded. Any other local declared with the same
    /// type still makes this true.
    /// </summary>
    public bool HasOtherLocalVariableOfType(string ignorename, string type)
    {
        // ignorename is skipped, e.g. for a line such as:  var v10 = v10.CopyTo();
        if (LocalVariables.Count > 0 && NameValidator.IsValid(type))
        {
            for (int i = 0; i < LocalVariables.Count; i++)
            {
                // ignore preceding @
                if (LocalVariables[i].DeclaredType.TrimStart('@') == type.TrimStart('@') && LocalVariables[i]._name.TrimStart('@') != ignorename.TrimStart('@'))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds a variable declaration in the current class's field list, matching either its name or
    /// its declared type. The cache is keyed by the original string, not by the current class or
    /// the stripped name, so "x" and "this.x" are cached separately. Misses are cached as null and
    /// returned on later calls until ClearFieldAndMethodCaches runs.
    /// </summary>
    public VariableDeclaration FindField(string name)
    {
        if (SymbolTables.NoReferences)
            return null;

        if (!ConversionContext.Current.CachingDisabled)
        {
            // TryGetValue is also true for a cached miss, which returns null without searching
            // again.
            if (_fieldCache.TryGetValue(name, out VariableDeclaration cachedValue))
                return cachedValue;
        }

        if (Fields.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Fields.TryGetValue(currClass, out List<VariableDeclaration> foundList))
            {
                // Example: "this.count" is compared as "count", because Keywords.This.Length + 1
                // also skips the dot.
                string forCompare;

                // a leading this. or base. is removed before comparing
                if (StringExtensions.StartsWithOrdinal(name, Keywords.This + "."))
                    forCompare = name.Substring(Keywords.This.Length + 1);
                else if (StringExtensions.StartsWithOrdinal(name, Keywords.Base + "."))
                    forCompare = name.Substring(Keywords.Base.Length + 1);
                else
                    forCompare = name;

                for (int i = 0; i < foundList.Count; i++)
                {
                    // ignore preceding @
                    if (foundList[i]._name.TrimStart('@') == forCompare.TrimStart('@') || foundList[i].DeclaredType.TrimStart('@') == forCompare.TrimStart('@'))
                    {
                        if (!ConversionContext.Current.CachingDisabled)
                            _fieldCache.TryAdd(name, foundList[i]);

                        return foundList[i];
                    }
                }
            }
        }

        // Caching the miss lets later calls skip the scan. TryAdd leaves any existing entry in
        // place.
        if (!ConversionContext.Current.CachingDisabled)
            _fieldCache.TryAdd(name, null);

        return null;
    }

    /// <summary>
    /// isStatic copies the found declaration's IsStatic, and is false whenever nothing is found.
    /// </summary>
    public bool IsField(string name, out bool isStatic)
    {
        if (SymbolTables.NoReferences)
        {
            isStatic = false;

            return false;
        }

        VariableDeclaration decl = FindField(name);
        if (decl != null)
        {
            isStatic = decl.IsStatic;

            return true;
        }

        isStatic = false;

        return false;
    }

    public bool IsField(string name)
    {
        if (SymbolTables.NoReferences)
            return false;

        if (FindField(name) != null)
            return true;

        return false;
    }

    public bool IsField(string name, out VariableDeclaration field)
    {
        if (SymbolTables.NoReferences)
        {
            field = null;

            return false;
        }

        field = FindField(name);
        if (field != null)
            return true;

        return false;
    }

    /// <summary>
    /// Matches on DeclaredType only, within the current class's fields. It uses no cache and does
    /// not check NoReferences.
    /// </summary>
    public bool HasFieldOfType(string name)
    {
        if (Fields.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Fields.TryGetValue(currClass, out List<VariableDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    // ignore preceding @
                    if (foundList[i].DeclaredType.TrimStart('@') == name.TrimStart('@'))
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same match as the overload above, but also returns the first matching declaration. field is
    /// null on false.
    /// </summary>
    public bool HasFieldOfType(string name, out VariableDeclaration field)
    {
        if (Fields.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Fields.TryGetValue(currClass, out List<VariableDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    // ignore preceding @
                    if (foundList[i].DeclaredType.TrimStart('@') == name.TrimStart('@'))
                    {
                        field = foundList[i];

                        return true;
                    }
                }
            }
        }

        field = null;

        return false;
    }

    /// <summary>
    /// Finds a current-class field by name, among those with an empty DeclaredType, with '@'
    /// ignored.
    /// </summary>
    public bool IsUntypedField(string name)
    {
        if (Fields.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Fields.TryGetValue(currClass, out List<VariableDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    if (foundList[i].DeclaredType.Length == 0 && foundList[i]._name.TrimStart('@') == name.TrimStart('@'))
                        return true;
                }
            }
        }

        return false;
    }

    public bool IsUntypedField(string name, out VariableDeclaration property)
    {
        if (Fields.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Fields.TryGetValue(currClass, out List<VariableDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    if (foundList[i].DeclaredType.Length == 0 && foundList[i]._name.TrimStart('@') == name.TrimStart('@'))
                    {
                        property = foundList[i];

                        return true;
                    }
                }
            }
        }

        property = null;

        return false;
    }

    /// <summary>
    /// Unlike the other field queries, reads the list for an explicit className rather than the
    /// current class, and considers static entries only.
    /// </summary>
    public bool IsStaticFieldOfType(string className, string type)
    {
        // look only for static fields
        if (Fields.Count > 0 && NameValidator.IsValid(type))
        {
            if (Fields.TryGetValue(className, out List<VariableDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    if (foundList[i].IsStatic && foundList[i].DeclaredType.TrimStart('@') == type.TrimStart('@'))
                        return true;
                }
            }
        }

        return false;
    }

    public bool IsReferencedField(string Id)
    {
        if (FindReferencedField(Id) != null)
            return true;

        return false;
    }

    /// <summary>
    /// Searches the field lists of each class in ConversionContext.Current.ReferencedClasses, in
    /// their enumeration order. It returns the first match by name or declared type, with '@'
    /// ignored. Nothing is cached.
    /// </summary>
    VariableDeclaration FindReferencedField(string Id)
    {
        if (Fields.Count > 0 && NameValidator.IsValid(Id))
        {
            foreach (string className in ConversionContext.Current.ReferencedClasses)
            {
                if (Fields.TryGetValue(className, out List<VariableDeclaration> foundList))
                {
                    for (int i = 0; i < foundList.Count; i++)
                    {
                        // ignore preceding @
                        if (foundList[i]._name.TrimStart('@') == Id.TrimStart('@') || foundList[i].DeclaredType.TrimStart('@') == Id.TrimStart('@'))
                            return foundList[i];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Identifies the method being converted by comparing each current-class member's SignatureKey
    /// with the trimmed CodeContext.CurrentSignature. Members with an empty key never match, so an
    /// empty current signature finds nothing.
    /// </summary>
    public MemberDeclaration CurrentMethod
    {
        get
        {
            if (Methods.Count > 0)
            {
                string currClass = ConversionContext.Current.CurrentClass;

                if (Methods.TryGetValue(currClass, out List<MemberDeclaration> foundList))
                {
                    for (int i = 0; i < foundList.Count; i++)
                    {
                        if (foundList[i].SignatureKey.Length > 0 && foundList[i].SignatureKey == CodeContext.CurrentSignature.Trim())
                            return foundList[i];
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Returns false when no current method is found, and also when its DeclaredType is empty. In
    /// the latter case, funcRetValue is still set to that empty string.
    /// </summary>
    public bool TryGetCurrentMethodType(out string funcRetValue)
    {
        MemberDeclaration finfo = CurrentMethod;
        if (finfo != null)
        {
            funcRetValue = finfo.DeclaredType;

            return funcRetValue.Length > 0;
        }

        funcRetValue = "";

        return false;
    }

    /// <summary>
    /// Reports ValueKinds.None and an empty type whenever it returns false, including when the
    /// method exists but has no declared type.
    /// </summary>
    public bool TryGetCurrentMethodType(out string funcRetValue, out ValueKinds valueType)
    {
        MemberDeclaration finfo = CurrentMethod;
        if (finfo != null && finfo.DeclaredType.Length > 0)
        {
            funcRetValue = finfo.DeclaredType;
            valueType = finfo.ValueKind;

            return true;
        }

        funcRetValue = "";
        valueType = ValueKinds.None;

        return false;
    }

    /// <summary>
    /// Goes through FindField, so it shares the this./base. stripping and the field cache. A found
    /// field with an empty DeclaredType returns false but still outputs its ValueKind.
    /// </summary>
    public bool TryGetFieldType(string name, out string retValue, out ValueKinds valueType)
    {
        VariableDeclaration d = FindField(name);
        if (d != null)
        {
            valueType = d.ValueKind;
            retValue = d.DeclaredType;

            return retValue.Length > 0;
        }

        valueType = ValueKinds.None;
        retValue = "";

        return false;
    }

    /// <summary>
    /// Checks only static members of className whose declared type equals type. For members,
    /// staticness comes from Signature.IsStatic.
    /// </summary>
    public bool IsStaticMethodOfType(string className, string type)
    {
        // look only for static members
        if (Methods.Count > 0 && NameValidator.IsValid(type))
        {
            if (Methods.TryGetValue(className, out List<MemberDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    if (foundList[i].Signature.IsStatic && foundList[i].DeclaredType.TrimStart('@') == type.TrimStart('@'))
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Counts current-class members that match by signature name or declared type, with '@'
    /// dropped. Each overload counts once, and explicit implementations are included, unlike in
    /// FindMethod.
    /// </summary>
    public int CountMethods(string name)
    {
        if (SymbolTables.NoReferences)
            return 0;

        if (Methods.Count == 0)
            return 0;

        string currClass = ConversionContext.Current.CurrentClass;
        int matches = 0;

        if (Methods.TryGetValue(currClass, out List<MemberDeclaration> foundList))
        {
            for (int i = 0; i < foundList.Count; i++)
            {
                // ignore preceding @
                if (foundList[i].Signature._name.TrimStart('@') == name.TrimStart('@') || foundList[i].DeclaredType.TrimStart('@') == name.TrimStart('@'))
                    matches++;
            }
        }

        return matches;
    }

    /// <summary>
    /// Method counterpart of FindField, with the same this./base. stripping, the same
    /// name-or-declared-type match and the same null caching keyed by the original expression. It
    /// returns the first match in list order without looking at arguments.
    /// </summary>
    public MemberDeclaration FindMethod(string expr)
    {
        if (SymbolTables.NoReferences)
            return null;

        // cache lookups to avoid recalculating
        if (!ConversionContext.Current.CachingDisabled)
        {
            if (_methodCache.TryGetValue(expr, out MemberDeclaration cachedValue))
                return cachedValue;
        }

        if (Methods.Count > 0 && NameValidator.IsValid(expr))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Methods.TryGetValue(currClass, out List<MemberDeclaration> foundList))
            {
                string forCompare;

                // a leading this. or base. is removed before comparing
                if (StringExtensions.StartsWithOrdinal(expr, Keywords.This + "."))
                    forCompare = expr.Substring(Keywords.This.Length + 1);
                else if (StringExtensions.StartsWithOrdinal(expr, Keywords.Base + "."))
                    forCompare = expr.Substring(Keywords.Base.Length + 1);
                else
                    forCompare = expr;

                for (int i = 0; i < foundList.Count; i++)
                {
                    // Explicit interface implementations are never returned by name here.
                    if (!foundList[i].Signature.IsExplicitImplementation)
                    {
                        // ignore preceding @
                        if (foundList[i].Signature._name.TrimStart('@') == forCompare.TrimStart('@') || foundList[i].DeclaredType.TrimStart('@') == forCompare.TrimStart('@'))
                        {
                            if (!ConversionContext.Current.CachingDisabled)
                                _methodCache.TryAdd(expr, foundList[i]);

                            return foundList[i];
                        }
                    }
                }
            }
        }

        if (!ConversionContext.Current.CachingDisabled)
            _methodCache.TryAdd(expr, null);

        return null;
    }

    /// <summary>
    /// Shares FindMethod's cache, so a cached miss keeps this false until ClearFieldAndMethodCaches
    /// runs.
    /// </summary>
    public bool IsMethod(string expr)
    {
        if (FindMethod(expr) != null)
            return true;

        return false;
    }

    /// <summary>
    /// Matches by signature name only, among current-class members with an empty DeclaredType.
    /// </summary>
    public bool IsUntypedMethod(string name)
    {
        if (Methods.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Methods.TryGetValue(currClass, out List<MemberDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    if (foundList[i].DeclaredType.Length == 0 && foundList[i].Signature._name.TrimStart('@') == name.TrimStart('@'))
                        return true;
                }
            }
        }

        return false;
    }

    public bool IsUntypedMethod(string name, out MemberDeclaration method)
    {
        if (Methods.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Methods.TryGetValue(currClass, out List<MemberDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    if (foundList[i].DeclaredType.Length == 0 && foundList[i].Signature._name.TrimStart('@') == name.TrimStart('@'))
                    {
                        method = foundList[i];

                        return true;
                    }
                }
            }
        }

        method = null;

        return false;
    }

    /// <summary>
    /// Matches by declared type only. Explicit implementations are not excluded here, unlike in
    /// FindMethod.
    /// </summary>
    public bool HasMethodOfType(string name)
    {
        if (Methods.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Methods.TryGetValue(currClass, out List<MemberDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    if (foundList[i].DeclaredType.TrimStart('@') == name.TrimStart('@'))
                        return true;
                }
            }
        }

        return false;
    }

    public bool HasMethodOfType(string name, out MemberDeclaration method)
    {
        if (Methods.Count > 0 && NameValidator.IsValid(name))
        {
            string currClass = ConversionContext.Current.CurrentClass;

            if (Methods.TryGetValue(currClass, out List<MemberDeclaration> foundList))
            {
                for (int i = 0; i < foundList.Count; i++)
                {
                    if (foundList[i].DeclaredType.TrimStart('@') == name.TrimStart('@'))
                    {
                        method = foundList[i];

                        return true;
                    }
                }
            }
        }

        method = null;

        return false;
    }

    public bool IsReferencedMethod(string Id)
    {
        if (SymbolTables.NoReferences)
            return false;

        if (FindReferencedMethod(Id) != null)
            return true;

        return false;
    }

    /// <summary>
    /// Same scan over ReferencedClasses as FindReferencedField, but over method lists and skipping
    /// explicit implementations.
    /// </summary>
    MemberDeclaration FindReferencedMethod(string Id)
    {
        if (Methods.Count > 0 && NameValidator.IsValid(Id))
        {
            foreach (string className in ConversionContext.Current.ReferencedClasses)
            {
                if (Methods.TryGetValue(className, out List<MemberDeclaration> foundList))
                {
                    for (int i = 0; i < foundList.Count; i++)
                    {
                        if (!foundList[i].Signature.IsExplicitImplementation)
                        {
                            // ignore preceding @
                            if (foundList[i].Signature._name.TrimStart('@') == Id.TrimStart('@') || foundList[i].DeclaredType.TrimStart('@') == Id.TrimStart('@'))
                                return foundList[i];
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the stored list itself, not a copy. It is null for an unknown class or an empty
    /// table.
    /// </summary>
    public IReadOnlyList<MemberDeclaration> GetMethods(string className)
    {
        if (Methods.Count > 0 && Methods.TryGetValue(className, out List<MemberDeclaration> foundList))
            return foundList;

        return null;
    }

    public IReadOnlyList<VariableDeclaration> GetFields(string className)
    {
        if (Fields.Count > 0 && Fields.TryGetValue(className, out List<VariableDeclaration> foundList))
            return foundList;

        return null;
    }

    /// <summary>
    /// Collects the names of fields that are neither static nor constant. The list is created only
    /// on the first hit, so a known class with no such fields returns null, the same as an unknown
    /// class.
    /// </summary>
    public IReadOnlyList<string> GetInstanceFieldNames(string className)
    {
        if (Fields.Count > 0 && Fields.TryGetValue(className, out List<VariableDeclaration> foundList))
        {
            List<string> names = null;

            for (int i = 0; i < foundList.Count; i++)
            {
                if (!foundList[i].IsStatic && !foundList[i].IsConstant)
                {
                    if (names == null)
                        names = new List<string>();

                    names.Add(foundList[i]._name);
                }
            }

            return names;
        }

        return null;
    }

    /// <summary>
    /// Static counterpart of GetInstanceFieldNames. Constants are excluded here too, so a class
    /// whose static fields are all constant returns null.
    /// </summary>
    public IReadOnlyList<string> GetStaticFieldNames(string className)
    {
        if (Fields.Count > 0 && Fields.TryGetValue(className, out List<VariableDeclaration> foundList))
        {
            List<string> names = null;

            for (int i = 0; i < foundList.Count; i++)
            {
                if (foundList[i].IsStatic && !foundList[i].IsConstant)
                {
                    if (names == null)
                        names = new List<string>();

                    names.Add(foundList[i]._name);
                }
            }

            return names;
        }

        return null;
    }

    /// <summary>
    /// Lists the names of non-static properties of className, skipping explicit implementations.
    /// Null means no such property or an unknown class.
    /// </summary>
    public IReadOnlyList<string> GetInstancePropertyNames(string className)
    {
        if (Methods.Count > 0 && Methods.TryGetValue(className, out List<MemberDeclaration> foundList))
        {
            List<string> names = null;

            for (int i = 0; i < foundList.Count; i++)
            {
                if (!foundList[i].Signature.IsExplicitImplementation && foundList[i].Signature.IsProperty && !foundList[i].Signature.IsStatic)
                {
                    if (names == null)
                        names = new List<string>();

                    names.Add(foundList[i].Signature._name);
                }
            }

            return names;
        }

        return null;
    }

    /// <summary>
    /// True only for a bare variable or field reference. An expression that FindVariable marks as
    /// invoked or indexed is rejected, even when the variable exists.
    /// </summary>
    public bool IsPlainVariable(string expr)
    {
        VariableDeclaration variable = FindVariable(expr, out bool isInvoked, out bool isIndexed);
        if (isInvoked | isIndexed)
            return false;

        if (variable != null)
            return true;

        return false;
    }

    /// <summary>
    /// Same rule for members: arguments are checked, and the member found must be a property.
    /// </summary>
    public bool IsPlainProperty(string expr)
    {
        MemberDeclaration member = FindMember(expr, true, out bool isInvoked, out bool isIndexed);
        if (isInvoked | isIndexed)
            return false;

        if (member != null && member.Signature.IsProperty)
            return true;

        return false;
    }

    /// <summary>
    /// Takes type arguments from the variable or field first, then from the member, and picks the
    /// one at index through Helpers.GetTypeArgument.
    /// </summary>
    public string GetTypeArgument(string expr, int index)
    {
        if (SymbolTables.NoReferences)
            return "";

        if (expr.Length == 0)
            return "";

        if (TryGetFieldTypeParts(expr, out string className, out string classArgs, out string argValues) || TryGetMemberTypeParts(expr, out className, out classArgs, out argValues))
            return Helpers.GetTypeArgument(classArgs, index);

        return "";
    }

    public string GetReferenceTypeArgument(string expr, int index)
    {
        return "";
    }

    /// <summary>
    /// Returns the whole type-argument string rather than a single argument.
    /// </summary>
    public string GetTypeArguments(string expr)
    {
        if (SymbolTables.NoReferences)
            return "";

        if (expr.Length == 0)
            return "";

        if (TryGetFieldTypeParts(expr, out string className, out string classArgs, out string argValues) || TryGetMemberTypeParts(expr, out className, out classArgs, out argValues))
            return classArgs;

        return "";
    }

    /// <summary>
    /// Resolves the type of a member access, with arguments checked. Members without a return value
    /// give false. For an invoked or indexed expression, TypeResolver.ResolveAccessType derives the
    /// type of the access. Otherwise ResolveType resolves the member's type for this expression. If
    /// the resolver fails, the member's declared type parts are used as they are, so any member
    /// with a return value yields true.
    /// </summary>
    public bool TryGetMemberTypeParts(string expr, out string className, out string classArgs, out string argValues)
    {
        className = "";
        classArgs = "";
        argValues = "";

        MemberDeclaration member = FindMember(expr, true, out bool isInvoked, out bool isIndexed);
        if (member != null && member.HasReturnValue)
        {
            if (isInvoked | isIndexed)
            {
                if (TypeResolver.ResolveAccessType(member.Type, expr, isIndexed, out string resolvedName, out string resolvedArgs, out string resolvedSuffix, false))
                {
                    className = resolvedName;
                    classArgs = resolvedArgs;
                    argValues = resolvedSuffix;
                }
                else
                {
                    className = member.Type.TypeName;
                    classArgs = member.Type.TypeArguments;
                    argValues = member.Type.ArraySuffix;
                }
            }
            else
            {
                if (TypeResolver.ResolveType(member.Type, expr, out string resolvedName, out string resolvedArgs, out string resolvedSuffix, false))
                {
                    className = resolvedName;
                    classArgs = resolvedArgs;
                    argValues = resolvedSuffix;
                }
                else
                {
                    className = member.Type.TypeName;
                    classArgs = member.Type.TypeArguments;
                    argValues = member.Type.ArraySuffix;
                }
            }

            return true;
        }

        return false;
    }

    public bool TryGetReferenceMemberTypeParts(string expr, out string className, out string classArgs, out string argValues)
    {
        className = "";
        classArgs = "";
        argValues = "";

        return false;
    }

    /// <summary>
    /// Variable counterpart of TryGetMemberTypeParts, with one extra fallback. When resolving an
    /// invoked or indexed access fails, indexing a string that has no array suffix yields char
    /// through AdjustIndexedStringType.
    /// </summary>
    public bool TryGetFieldTypeParts(string expr, out string className, out string classArgs, out string argValues)
    {
        className = "";
        classArgs = "";
        argValues = "";

        VariableDeclaration variable = FindVariable(expr, out bool isInvoked, out bool isIndexed);
        if (variable != null)
        {
            if (isInvoked | isIndexed)
            {
                if (TypeResolver.ResolveAccessType(variable.Type, expr, isIndexed, out string resolvedName, out string resolvedArgs, out string resolvedSuffix, false))
                {
                    className = resolvedName;
                    classArgs = resolvedArgs;
                    argValues = resolvedSuffix;
                }
                else
                {
                    className = variable.Type.TypeName;
                    classArgs = variable.Type.TypeArguments;
                    argValues = variable.Type.ArraySuffix;
                    AdjustIndexedStringType(ref className, argValues, expr, isIndexed, false);
                }
            }
            else
            {
                if (TypeResolver.ResolveType(variable.Type, expr, out string resolvedName, out string resolvedArgs, out string resolvedSuffix, false))
                {
                    className = resolvedName;
                    classArgs = resolvedArgs;
                    argValues = resolvedSuffix;
                }
                else
                {
                    className = variable.Type.TypeName;
                    classArgs = variable.Type.TypeArguments;
                    argValues = variable.Type.ArraySuffix;
                }
            }

            return true;
        }

        return false;
    }

    public bool TryGetReferenceFieldTypeParts(string expr, out string className, out string classArgs, out string argValues)
    {
        className = "";
        classArgs = "";
        argValues = "";

        return false;
    }

    /// <summary>
    /// Rewrites typeName only for an indexed access with no array suffix on the built-in string
    /// type, so an indexed string array keeps its type. useKeyword chooses the keyword "char" over
    /// the name returned by TypeHelpers.GetTypeName.
    /// </summary>
    void AdjustIndexedStringType(ref string typeName, string arraySuffix, string expr, bool isIndexed, bool useKeyword = false)
    {
        // indexing a string gives a char
        if (isIndexed && arraySuffix.Length == 0 && TypeHelpers.GetBuiltInType(typeName) == BuiltInTypes.String)
        {
            if (useKeyword)
            {
                typeName = "char";
                return;
            }

            typeName = TypeHelpers.GetTypeName(BuiltInTypes.Char);
        }
    }

    /// <summary>
    /// Unlike IsMember, invoked expressions still count here. Arguments are not checked.
    /// </summary>
    public bool IsInstanceMember(string expr)
    {
        MemberDeclaration member = FindMember(expr, false, out bool isInvoked, out bool isIndexed);

        return member != null && !member.Signature.IsStatic;
    }

    public string GetMemberTypeName(string expr)
    {
        if (TryGetMemberTypeParts(expr, out string className, out string classArgs, out string argValues))
            return className;

        return "";
    }

    public string GetFieldTypeName(string expr)
    {
        if (TryGetFieldTypeParts(expr, out string className, out string classArgs, out string argValues))
            return className;

        return "";
    }

    /// <summary>
    /// Invoked or indexed expressions return false before the void test, so only a bare member
    /// reference can be reported as void.
    /// </summary>
    public bool IsVoidMember(string expr)
    {
        MemberDeclaration member = FindMember(expr, true, out bool isInvoked, out bool isIndexed);
        if (isInvoked | isIndexed)
            return false;

        return member != null && !member.HasReturnValue;
    }

    /// <summary>
    /// Arguments are not checked, and FindMember sets isIndexed only when checking arguments, so in
    /// practice only invoked forms are rejected.
    /// </summary>
    public bool IsMember(string expr)
    {
        MemberDeclaration member = FindMember(expr, false, out bool isInvoked, out bool isIndexed);
        if (isInvoked | isIndexed)
            return false;

        if (member != null)
            return true;

        return false;
    }

    public bool IsMember(string expr, out MemberDeclaration member)
    {
        member = FindMember(expr, false, out bool isInvoked, out bool isIndexed);
        if (isInvoked | isIndexed)
            return false;

        if (member != null)
            return true;

        return false;
    }

    /// <summary>
    /// Same rejection rule as IsMember, plus the found member must be static.
    /// </summary>
    public bool IsStaticMember(string expr)
    {
        MemberDeclaration member = FindMember(expr, false, out bool isInvoked, out bool isIndexed);
        if (isInvoked | isIndexed)
            return false;

        return member != null && member.Signature.IsStatic;
    }

    /// <summary>
    /// Judges the whole expression by its leading operand. Any text after the operand must begin
    /// with '|', '&amp;' or '^', so "Flags.A | Flags.B" is judged by "Flags.A", while "x + 1" is
    /// rejected. Otherwise the operand is tried as a cast to an enum type, then looked up as a
    /// variable, then as a member. ResultIsEnum is used for invoked forms and IsEnum for plain
    /// references.
    /// </summary>
    public bool IsEnumExpression(string expr)
    {
        string operand = ExpressionHelpers.GetLeadingOperand(expr, -1, OperatorKinds.None).Trim();
        if (operand.Length == 0)
            return false;

        // only a bitwise operator may follow the operand
        if (operand.Length < expr.Length)
        {
            // The first non-whitespace character after the operand decides whether what follows is
            // a bitwise combination.
            char next = StringUtilities.NextNonWhitespace(expr, operand.Length);
            if (next != '|' && next != '&' && next != '^')
                return false;
        }

        // a cast to an enum type
        if (operand.StartsWith('('))
        {
            // The closing bracket must not be the operand's last character, so a cast such as
            // "(Color)value" qualifies, while a bare parenthesised "(x)" is not taken as a cast.
            int close = Brackets.FindClosing(operand, 0);
            if (close > -1 && close != operand.Length - 1)
            {
                string castType = Brackets.GetInner(operand, 0, close);
                if (NameValidator.IsValid(castType) && SymbolTables.IsEnumType(castType))
                    return true;
            }
        }

        // Variables and fields are tried before members, so a field wins over a property with the
        // same name.
        VariableDeclaration variable = FindVariable(operand, out bool isInvoked, out bool isIndexed);
        if (variable != null)
        {
            if (isInvoked)
                return variable.Type.ResultIsEnum;

            return variable.Type.IsEnum;
        }

        MemberDeclaration member = FindMember(operand, true, out isInvoked, out isIndexed);
        if (member != null && member.HasReturnValue)
        {
            if (isInvoked)
                return member.Type.ResultIsEnum;

            return member.Type.IsEnum;
        }

        return false;
    }

    /// <summary>
    /// Works out which class the text before the member refers to, trying in order: this, base, the
    /// current class name, the outer class name, a declared type, the resolved type of the
    /// expression, and finally a textual split as a type name. isCurrentClass sends FindMember and
    /// FindVariable into their current-class search. isStaticAccess marks the owner as a type
    /// rather than an instance, so the owner search then accepts only static members.
    /// </summary>
    void ResolveOwner(string ownerExpr, out string className, out string typeArguments, out string arraySuffix, out bool isCurrentClass, out bool isStaticAccess)
    {
        className = "";
        typeArguments = "";
        arraySuffix = "";
        isCurrentClass = false;
        isStaticAccess = false;

        if (ownerExpr == Keywords.This)
        {
            isCurrentClass = true;
            className = ConversionContext.Current.CurrentClass;
            return;
        }

        if (ownerExpr == Keywords.Base)
        {
            isCurrentClass = true;
            className = ConversionContext.Current.BaseClass;
            return;
        }

        string name;
        string args;
        int argumentCount;

        // A generic owner such as "Box<int>" is split into "Box" and "<int>". The argument count,
        // 1 here, is then passed as the nesting level to HasDeclaration.
        if (ownerExpr.EndsWith('>'))
        {
            int start = ownerExpr.IndexOf('<');
            // A trailing '>' with no '<' leaves every output empty, so the owner search returns
            // null.
            if (start == -1)
                return;

            name = ownerExpr.Substring(0, start).TrimEnd();
            args = ownerExpr.Substring(start);
            argumentCount = Helpers.CountTypeArguments(args);
        }
        else
        {
            name = ownerExpr;
            args = "";
            argumentCount = 0;
        }

        // Example: with CurrentClass "N.Outer.Inner", the owner names "Inner", "Outer.Inner" and
        // "N.Outer.Inner" all match, making this a static access to the current class.
        if (IsCurrentClassName(name))
        {
            isCurrentClass = true;
            className = ConversionContext.Current.CurrentClass;
            isStaticAccess = true;
            return;
        }

        if (IsOuterClassName(name))
        {
            isCurrentClass = true;
            className = ConversionContext.Current.OuterClass;
            isStaticAccess = true;
            return;
        }

        if (HasDeclaration(name, argumentCount, out TypeDeclaration decl))
        {
            isStaticAccess = true;
            className = decl.FullName;
            typeArguments = args;
            return;
        }

        // When nothing above matched, the owner is typed as an expression. isTypeReference tells
        // whether its text named a type, and that makes the access static.
        ResolvedType ownerType = ExpressionTypes.ResolveType(ownerExpr, out bool isTypeReference, true);
        if (ownerType != null)
        {
            className = ownerType.TypeName;
            isStaticAccess = isTypeReference;
            return;
        }

        // Last resort: the owner is split as a type name and its arity is applied through
        // GetGenericTypeName. If the result equals the current class, or is a dotted prefix of it
        // (for example "N.Outer" for "N.Outer.Inner"), the current-class search is used instead.
        if (TypeHelpers.SplitTypeName(ownerExpr, out className, out typeArguments, out arraySuffix, false, false))
        {
            int count = Helpers.CountTypeArguments(typeArguments);
            className = TypeHelpers.GetGenericTypeName(className, count);

            string currClass = ConversionContext.Current.CurrentClass;
            if (className == currClass)
            {
                isCurrentClass = true;
                return;
            }

            if (currClass.IndexOf('.') > -1 && StringExtensions.StartsWithOrdinal(currClass, className + "."))
                isCurrentClass = true;
        }
    }

    /// <summary>
    /// Matches the full current class name, or any dotted tail of it. With a current class that has
    /// no dot, only an exact match counts.
    /// </summary>
    bool IsCurrentClassName(string name)
    {
        string currClass = ConversionContext.Current.CurrentClass;

        return name == currClass || currClass.IndexOf('.') > -1 && StringExtensions.EndsWithOrdinal(currClass, "." + name);
    }

    /// <summary>
    /// Same test as IsCurrentClassName, applied to ConversionContext.Current.OuterClass.
    /// </summary>
    bool IsOuterClassName(string name)
    {
        string outerClass = ConversionContext.Current.OuterClass;

        return name == outerClass || outerClass.IndexOf('.') > -1 && StringExtensions.EndsWithOrdinal(outerClass, "." + name);
    }

    public MemberDeclaration FindMember(string expr)
    {
        return FindMember(expr, false);
    }

    public MemberDeclaration FindMember(string expr, bool checkArguments)
    {
        return FindMember(expr, checkArguments, out bool isInvoked, out bool isIndexed);
    }

    /// <summary>
    /// Resolves a member access expression to a method or property declaration and reports whether
    /// it is invoked and, when arguments are checked, whether it is indexed. With no owner, or an
    /// owner that resolves to the current class, candidates come from the current class and its
    /// containing class. Otherwise only members of the resolved owner class whose staticness
    /// matches are searched. Only hits are cached, keyed by "1:" or "0:" plus the expression,
    /// because the same text can resolve differently with and without argument checks.
    /// </summary>
    public MemberDeclaration FindMember(string expr, bool checkArguments, out bool isInvoked, out bool isIndexed)
    {
        isInvoked = false;
        isIndexed = false;

        if (Methods.Count == 0)
            return null;

        if (SymbolTables.NoReferences)
            return null;

        if (expr.Length == 0)
            return null;

        string cacheKey = (checkArguments ? "1:" : "0:") + expr;

        // A hit restores both flags along with the member, so callers see the same isInvoked and
        // isIndexed as the first lookup.
        if (_memberCache.TryGetValue(cacheKey, out MemberLookup cached))
        {
            isInvoked = cached.IsInvoked;
            isIndexed = cached.IsIndexed;

            return cached.Member;
        }

        if (IsSystemName(expr))
            return null;

        // expr is passed by ref and may be rewritten. The argument checks and invocation searches
        // below run on that text, while the cache key keeps the original.
        MemberAccessParser.SplitMemberAccess(ref expr, out string memberName, out string ownerExpr, out bool hasOwner, out isInvoked);
        if (memberName.Length == 0)
            return null;

        string ownerClass = null;
        string ownerTypeArgs = null;
        string ownerArraySuffix = null;
        bool searchCurrentClass = false;
        bool staticAccess = false;

        if (hasOwner)
            ResolveOwner(ownerExpr, out ownerClass, out ownerTypeArgs, out ownerArraySuffix, out searchCurrentClass, out staticAccess);
        else
            searchCurrentClass = true;

        if (searchCurrentClass)
        {
            bool onlyStatic = false;
            List<MemberDeclaration> candidates = null;
            string className = ConversionContext.Current.CurrentClass;

            if (Methods.TryGetValue(className, out List<MemberDeclaration> classMembers))
            {
                if (candidates == null)
                    candidates = new List<MemberDeclaration>();

                candidates.AddRange(classMembers);
            }

            // members of the containing class; only its static ones if the current class has none
            string containingClass = ConversionContext.Current.ContainingClass;
            // The containing class is qualified with the current namespace unless NestingDepth is
            // 0. For example, namespace "N", containing class "Outer" and depth 1 give "N.Outer".
            if (containingClass.Length > 0)
            {
                if (ConversionContext.Current.NestingDepth == 0)
                    className = containingClass;
                else
                    className = ConversionContext.Current.CurrentNamespace + "." + containingClass;

                if (Methods.TryGetValue(className, out List<MemberDeclaration> containingMembers))
                {
                    if (candidates == null)
                        candidates = new List<MemberDeclaration>();

                    // onlyStatic is decided once, here. If the current class added even one
                    // member, instance members of the containing class remain eligible too.
                    if (candidates.Count == 0)
                        onlyStatic = true;

                    candidates.AddRange(containingMembers);
                }
            }

            if (candidates != null)
            {
                for (int i = 0; i < candidates.Count; i++)
                {
                    MemberDeclaration candidate = candidates[i];

                    // With checkArguments, an indexer must match the bracketed arguments, and any
                    // other member must match the call's argument count, allowing for optional and
                    // params parameters. The matching step also sets isIndexed.
                    if (checkArguments)
                    {
                        if (candidate.Signature.IsIndexer)
                        {
                            if (!MemberAccessParser.MatchesIndexerArguments(expr, memberName, out isIndexed))
                                continue;
                        }
                        else if (!MemberAccessParser.MatchesArguments(expr, candidate.Signature.ParameterCount, candidate.Signature.RequiredParameterCount, candidate.Signature.HasParamArray, out isIndexed))
                            continue;
                    }

                    // An invoked property is kept only if its type is callable, and an indexed
                    // member with a return value only if its type is indexable.
                    if (isInvoked && candidate.Signature.IsProperty && !candidate.Type.IsCallable)
                        continue;

                    if (isIndexed && candidate.HasReturnValue && !candidate.Type.IsIndexable)
                        continue;

                    // Name matching accepts, in order: the signature name, an indexer's accessor
                    // name from IndexerNames, the pair "this" and "get", and finally the declared
                    // type.
                    bool nameMatches = candidate.Signature._name == memberName;
                    if (!nameMatches && candidate.Signature.IsIndexer)
                        nameMatches = IndexerNames.GetAccessorName(candidate.Signature._name) == memberName;
                    if (!nameMatches && candidate.Signature._name == "this" && memberName == "get")
                        nameMatches = true;
                    if (!nameMatches && candidate.DeclaredType.Length > 0)
                        nameMatches = candidate.DeclaredType == memberName;

                    if (!nameMatches)
                        continue;

                    if (onlyStatic && !candidate.Signature.IsStatic)
                        continue;

                    // A static member reached through an owner is accepted only when the owner
                    // text names the current or outer class. So "this.S" for a static S is skipped
                    // and the search moves on.
                    if (candidate.Signature.IsStatic && hasOwner && !IsCurrentClassName(ownerExpr) && !IsOuterClassName(ownerExpr))
                        continue;

                    // For members with parameters, named arguments in the call are mapped to
                    // parameter positions, and a mapping mismatch rejects the candidate. For
                    // overloaded members, or unqualified members that require an argument match,
                    // OverloadResolver also checks the top-level arguments for conflicts.
                    if (candidate.Signature.ParameterCount > 0 && candidate.Parameters != null)
                    {
                        // Here the invocation is searched by the bare signature name. The owner
                        // branch searches for owner plus name instead.
                        int callIndex = ExpressionHelpers.FindInvocation(expr, 0, candidate.Signature._name);
                        if (callIndex > -1)
                        {
                            string arguments = Brackets.GetInner(expr, callIndex);
                            if (arguments.Length > 0)
                            {
                                ArgumentMapper.MapNamedArguments(ref arguments, candidate.Signature.ParameterCount, candidate.Parameters, out List<int> _, out bool mismatch);
                                if (mismatch || (candidate.HasOverloads || !hasOwner && candidate.RequiresArgumentMatch) && OverloadResolver.ArgumentsConflict(StringUtilities.SplitOutsideBrackets(arguments, ',', false), candidate.Signature, candidate.Parameters))
                                    continue;
                            }
                        }
                    }

                    // TryAdd keeps the first result cached for this key.
                    _memberCache.TryAdd(cacheKey, new MemberLookup(candidate, isInvoked, isIndexed));

                    return candidate;
                }
            }
        }
        else if (hasOwner)
        {
            // An owner that resolved to no class name, or to a class with no method list, ends the
            // search with an uncached null.
            if (ownerClass.Length == 0)
                return null;

            if (!Methods.ContainsKey(ownerClass))
                return null;

            foreach (MemberDeclaration member in Methods[ownerClass])
            {
                // Static members are reachable only through a type reference and instance members
                // only through an instance, as decided by ResolveOwner.
                if (staticAccess != member.Signature.IsStatic)
                    continue;

                if (isInvoked && member.Signature.IsProperty && !member.Type.IsCallable)
                    continue;

                bool nameMatches = memberName == member.Signature._name;
                if (!nameMatches && member.Signature.IsIndexer)
                {
                    nameMatches = IndexerNames.GetAccessorName(member.Signature._name) == memberName;
                    if (!nameMatches && member.Signature._name == "this" && memberName == "get")
                        nameMatches = true;
                }
                if (!nameMatches && member.DeclaredType.Length > 0)
                    nameMatches = member.DeclaredType == memberName;

                if (!nameMatches)
                    continue;

                if (checkArguments)
                {
                    if (member.Signature.IsIndexer)
                    {
                        if (!MemberAccessParser.MatchesIndexerArguments(expr, memberName, out isIndexed))
                            continue;
                    }
                    else if (!MemberAccessParser.MatchesArguments(expr, member.Signature.ParameterCount, member.Signature.RequiredParameterCount, member.Signature.HasParamArray, out isIndexed))
                        continue;
                }

                if (isIndexed && member.HasReturnValue && !member.Type.IsIndexable)
                    continue;

                // Static members, and owners with no class name, always pass. Otherwise
                // genericness and arrayness must agree between member and owner. A member with
                // type parameters needs owner type arguments, and a member without them must have
                // none. The same holds for the owner array suffix. Example: TypeParameterCount 1
                // with ownerTypeArgs "<int>" passes, but with empty ownerTypeArgs it is skipped.
                bool shapeMatches = member.Signature.IsStatic || ownerClass.Length <= 0 ||
                    (member.TypeParameterCount <= 0 || ownerTypeArgs.Length != 0) &&
                    (member.TypeParameterCount != 0 || ownerTypeArgs.Length <= 0) &&
                    (member.Signature.OwnerArraySuffix.Length <= 0 || ownerArraySuffix.Length != 0) &&
                    (member.Signature.OwnerArraySuffix.Length != 0 || ownerArraySuffix.Length <= 0);

                if (!shapeMatches)
                    continue;

                if (member.Signature.ParameterCount > 0 && member.Parameters != null)
                {
                    // The call is located as owner, dot, member name, so the argument text comes
                    // from that exact invocation.
                    int callIndex = ExpressionHelpers.FindInvocation(expr, 0, ownerExpr + "." + member.Signature._name);
                    if (callIndex > -1)
                    {
                        string arguments = Brackets.GetInner(expr, callIndex);
                        if (arguments.Length > 0)
                        {
                            ArgumentMapper.MapNamedArguments(ref arguments, member.Signature.ParameterCount, member.Parameters, out List<int> _, out bool mismatch);
                            // Unlike the current-class branch, RequiresArgumentMatch is not
                            // consulted. Only overloaded members get the conflict check.
                            if (mismatch || member.HasOverloads && OverloadResolver.ArgumentsConflict(StringUtilities.SplitOutsideBrackets(arguments, ',', false), member.Signature, member.Parameters))
                                continue;
                        }
                    }
                }

                _memberCache.TryAdd(cacheKey, new MemberLookup(member, isInvoked, isIndexed));

                return member;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null for invoked or indexed expressions even when the variable exists.
    /// </summary>
    public VariableDeclaration FindVariable(string expr)
    {
        VariableDeclaration variable = FindVariable(expr, out bool isInvoked, out bool isIndexed);
        if (isInvoked | isIndexed)
            return null;

        if (variable != null)
            return variable;

        return null;
    }

    /// <summary>
    /// Resolves an expression to a local variable or field. Locals are scanned first, and only when
    /// there is no owner. Next come the current and containing classes, or else the resolved owner
    /// class. Results of a full search, misses included, are cached under the original expression
    /// until ClearLookupCaches runs. The early exits for NoReferences, an empty expression, a
    /// failed indexing check and an unknown owner class are not cached.
    /// </summary>
    public VariableDeclaration FindVariable(string expr, out bool isInvoked, out bool isIndexed)
    {
        isInvoked = false;
        isIndexed = false;

        if (SymbolTables.NoReferences)
            return null;

        if (expr.Length == 0)
            return null;

        if (_variableCache.TryGetValue(expr, out VariableLookup cached))
        {
            isInvoked = cached.IsInvoked;
            isIndexed = cached.IsIndexed;

            return cached.Variable;
        }

        // System. names are cached as misses, so repeated lookups skip the split.
        if (IsSystemName(expr))
        {
            _variableCache.TryAdd(expr, new VariableLookup(null, isInvoked, isIndexed));

            return null;
        }

        // The cache key is the text from before SplitMemberAccess rewrites expr.
        string originalExpr = expr;

        MemberAccessParser.SplitMemberAccess(ref expr, out string memberName, out string ownerExpr, out bool hasOwner, out isInvoked);
        if (memberName.Length == 0)
        {
            _variableCache.TryAdd(originalExpr, new VariableLookup(null, isInvoked, isIndexed));

            return null;
        }

        // When the member is the ref-argument helper field and only one dot lies outside brackets,
        // the whole owner-dot-field text becomes the name, with no owner. The lookup then matches
        // a local or field declared under that combined name.
        if (memberName == HelperClasses.RefArgValueFieldName && StringUtilities.CountOutsideBrackets(expr, '.') == 1)
        {
            memberName = ownerExpr + "." + HelperClasses.RefArgValueFieldName;
            ownerExpr = "";
            hasOwner = false;
        }

        // Same treatment for the out-argument helper field.
        if (memberName == HelperClasses.OutArgValueFieldName && StringUtilities.CountOutsideBrackets(expr, '.') == 1)
        {
            memberName = ownerExpr + "." + HelperClasses.OutArgValueFieldName;
            ownerExpr = "";
            hasOwner = false;
        }

        // CheckIndexing sets isIndexed. When it fails, the lookup returns null without caching.
        if (!MemberAccessParser.CheckIndexing(expr, out isIndexed))
            return null;

        // Locals take priority over fields of the same name. They are matched here without '@'
        // stripping, unlike in FindLocalVariable.
        if (!hasOwner && LocalVariables != null)
        {
            for (int i = 0; i < LocalVariables.Count; i++)
            {
                if (isInvoked && !LocalVariables[i].Type.IsCallable)
                    continue;

                if (isIndexed && !LocalVariables[i].Type.IsIndexable)
                    continue;

                if (LocalVariables[i]._name == memberName || LocalVariables[i].DeclaredType == memberName)
                {
                    _variableCache.TryAdd(originalExpr, new VariableLookup(LocalVariables[i], isInvoked, isIndexed));

                    return LocalVariables[i];
                }
            }
        }

        string ownerClass = null;
        string ownerTypeArgs = null;
        string ownerArraySuffix = null;
        bool searchCurrentClass = false;
        bool staticAccess = false;

        if (hasOwner)
            ResolveOwner(ownerExpr, out ownerClass, out ownerTypeArgs, out ownerArraySuffix, out searchCurrentClass, out staticAccess);
        else
            searchCurrentClass = true;

        if (searchCurrentClass)
        {
            List<VariableDeclaration> candidates = null;
            bool onlyStatic = false;
            string className = ConversionContext.Current.CurrentClass;

            if (Fields.TryGetValue(className, out List<VariableDeclaration> classFields))
            {
                if (candidates == null)
                    candidates = new List<VariableDeclaration>();

                candidates.AddRange(classFields);
            }

            // fields of the containing class; only its static ones if the current class has none
            string containingClass = ConversionContext.Current.ContainingClass;
            // Uses the same containing-class qualification and onlyStatic rule as FindMember.
            if (containingClass.Length > 0)
            {
                if (ConversionContext.Current.NestingDepth == 0)
                    className = containingClass;
                else
                    className = ConversionContext.Current.CurrentNamespace + "." + containingClass;

                if (Fields.TryGetValue(className, out List<VariableDeclaration> containingFields))
                {
                    if (candidates == null)
                        candidates = new List<VariableDeclaration>();

                    if (candidates.Count == 0)
                        onlyStatic = true;

                    candidates.AddRange(containingFields);
                }
            }

            if (candidates != null)
            {
                for (int i = 0; i < candidates.Count; i++)
                {
                    VariableDeclaration candidate = candidates[i];

                    if (isInvoked && !candidate.Type.IsCallable)
                        continue;

                    if (isIndexed && !candidate.Type.IsIndexable)
                        continue;

                    if (candidate._name != memberName && candidate.DeclaredType != memberName)
                        continue;

                    if (onlyStatic && !candidate.IsStatic)
                        continue;

                    // A match is accepted when it is a non-static, non-constant field, or there is
                    // no owner, or the owner names the current or outer class. So "this.Max" for a
                    // static or constant Max is skipped and the scan continues.
                    if (!candidate.IsStatic && !candidate.IsConstant || !hasOwner || IsCurrentClassName(ownerExpr) || IsOuterClassName(ownerExpr))
                    {
                        _variableCache.TryAdd(originalExpr, new VariableLookup(candidate, isInvoked, isIndexed));

                        return candidate;
                    }
                }
            }
        }
        else if (hasOwner)
        {
            // An empty field table, an empty owner class or an owner class without fields returns
            // null without caching.
            if (Fields.Count == 0)
                return null;

            if (ownerClass.Length == 0)
                return null;

            if (!Fields.ContainsKey(ownerClass))
                return null;

            foreach (VariableDeclaration field in Fields[ownerClass])
            {
                // staticAccess must equal IsStatic, so a field reached through an instance must be
                // non-static and one reached through a type must be static.
                if (staticAccess != field.IsStatic)
                    continue;

                if (isInvoked && !field.Type.IsCallable)
                    continue;

                if (isIndexed && !field.Type.IsIndexable)
                    continue;

                if (memberName == field._name || memberName == field.DeclaredType)
                {
                    _variableCache.TryAdd(originalExpr, new VariableLookup(field, isInvoked, isIndexed));

                    return field;
                }
            }
        }

        _variableCache.TryAdd(originalExpr, new VariableLookup(null, isInvoked, isIndexed));

        return null;
    }

    /// <summary>
    /// Walks the base-class links upward with exact lookups and returns the ancestors nearest
    /// first, excluding decl itself. For C : B : A with all three declared, the result is [B, A].
    /// The walk stops at a base class that names the type itself, or at one not declared here. In
    /// QuickMode it returns at once, so the chain is empty.
    /// </summary>
    public IReadOnlyList<TypeDeclaration> GetBaseClassChain(TypeDeclaration decl)
    {
        List<TypeDeclaration> chain = new List<TypeDeclaration>();

        if (SymbolTables.NoReferences)
            return chain;

        if (decl == null)
            return chain;

        TypeDeclaration current = decl;
        while (current.BaseClass != null)
        {
            if (AppCore.QuickMode)
                return chain;

            if (current.FullName == current.BaseClass.FullName)
                return chain;

            current = FindDeclarationExact(current.BaseClass.FullName, current.BaseClass.NestingLevel);
            if (current == null)
                break;

            chain.Add(current);
        }

        return chain;
    }

    /// <summary>
    /// Locals of the method being converted, in declaration order. Lookups return the first match,
    /// so an earlier declaration wins over a later one with the same name.
    /// </summary>
    protected List<VariableDeclaration> LocalVariables
    {
        get;
    } = new List<VariableDeclaration>();

    /// <summary>
    /// Type declarations keyed by name without type arguments. Each list can hold several
    /// declarations sharing that key, and the lenient lookup chooses among them by nesting level.
    /// </summary>
    protected Dictionary<string, List<TypeDeclaration>> Declarations
    {
        get;
    } = new Dictionary<string, List<TypeDeclaration>>();

    /// <summary>
    /// Keyed by FullName followed by the NestingLevel digits. It is read by CurrentClassDeclaration
    /// and by exact lookups given a level other than -1.
    /// </summary>
    readonly Dictionary<string, TypeDeclaration> _declarationsByScope = new Dictionary<string, TypeDeclaration>();

    /// <summary>
    /// Field declarations keyed by class name, in the same form as ConversionContext's
    /// CurrentClass, the owner class names and the qualified containing-class names.
    /// </summary>
    protected Dictionary<string, List<VariableDeclaration>> Fields
    {
        get;
    } = new Dictionary<string, List<VariableDeclaration>>();

    /// <summary>
    /// Method and property declarations keyed by class name, like Fields. FindMember returns null
    /// for every query while this is empty.
    /// </summary>
    protected Dictionary<string, List<MemberDeclaration>> Methods
    {
        get;
    } = new Dictionary<string, List<MemberDeclaration>>();

    /// <summary>
    /// Among the members here, only ClearDeclarations reads or changes Aliases.
    /// </summary>
    protected Dictionary<string, List<AliasDeclaration>> Aliases
    {
        get;
    } = new Dictionary<string, List<AliasDeclaration>>();

    /// <summary>
    /// Ids already recognised as System.-prefixed. It only grows, since no Clear method here resets
    /// it.
    /// </summary>
    readonly HashSet<string> _systemNames = new HashSet<string>();

    /// <summary>
    /// Results of FindField and FindMethod per name, with null values marking misses. They are
    /// written and read only while ConversionContext.Current.CachingDisabled is false.
    /// </summary>
    readonly Dictionary<string, VariableDeclaration> _fieldCache = new Dictionary<string, VariableDeclaration>();
    readonly Dictionary<string, MemberDeclaration> _methodCache = new Dictionary<string, MemberDeclaration>();

    /// <summary>
    /// Results of FindVariable with their invoked and indexed flags, keyed by the original
    /// expression. It is filled whether or not caching is disabled.
    /// </summary>
    readonly Dictionary<string, VariableLookup> _variableCache = new Dictionary<string, VariableLookup>();

    /// <summary>
    /// Results of FindMember, keyed by "0:" or "1:" plus the expression. It is filled whether or
    /// not caching is disabled, and only successful lookups are stored.
    /// </summary>
    readonly Dictionary<string, MemberLookup> _memberCache = new Dictionary<string, MemberLookup>();

    /// <summary>
    /// Immutable cache entry pairing a variable, null for a miss, with the flags computed for the
    /// expression, so a cache hit reproduces both out parameters.
    /// </summary>
    sealed class VariableLookup
    {
        public VariableDeclaration Variable
        {
            get;
        }

        public bool IsInvoked
        {
            get;
        }

        public bool IsIndexed
        {
            get;
        }

        public VariableLookup(VariableDeclaration variable, bool isInvoked, bool isIndexed)
        {
            Variable = variable;
            IsInvoked = isInvoked;
            IsIndexed = isIndexed;
        }
    }

    /// <summary>
    /// Same shape for FindMember. Only hits are stored, so a cached Member is a declaration that
    /// was actually found.
    /// </summary>
    sealed class MemberLookup
    {
        public MemberDeclaration Member
        {
            get;
        }

        public bool IsInvoked
        {
            get;
        }

        public bool IsIndexed
        {
            get;
        }

        public MemberLookup(MemberDeclaration member, bool isInvoked, bool isIndexed)
        {
            Member = member;
            IsInvoked = isInvoked;
            IsIndexed = isIndexed;
        }
    }
}
