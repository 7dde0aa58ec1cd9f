/*
 * Answers symbol, type, member and literal questions by asking the scope lists of two visitors,
 * SymbolVisitor and ReverseSymbolVisitor, and taking the answer of the first scope that gives one.
 * Each method picks which visitor to search and in what order, so the same name can resolve
 * differently depending on the method called. Many lookups store their result, misses included, in
 * per-instance concurrent dictionaries keyed by the raw input text; a miss is kept as false or as
 * an empty string. Stored answers stay until ClearReflectionFromCachedResults or
 * AcceptVisitorInReverse empties them, even if the visitors' contents change. For member calls
 * that no scope resolves, a fixed table of LINQ-style method return types is the last fallback.
 */
using System.Collections.Generic;

namespace CSharpToPython.CodeConverter.Helpers.ContextHelpers;

/// <summary>
/// Holds the two visitors and ten dictionaries as state shared by every query method; derived types
/// reach the visitors through the protected properties.
/// </summary>
public abstract class ParentDispatch
{
    /// <summary>
    /// Calls Clear on the forward visitor only and touches no dictionary, so answers already stored
    /// from its scopes are still returned until the caches are cleared separately.
    /// </summary>
    public void AcceptVisitor()
    {
        SymbolVisitor.Clear();
    }

    /// <summary>
    /// Clears nine of the ten dictionaries, including the referenced-type sets that isTypeReference
    /// fills; primaryCache, used by IsValidLiteral, is left alone and is emptied only by
    /// AcceptVisitorInReverse.
    /// </summary>
    public virtual void ClearReflectionFromCachedResults()
    {
        verboseReverse.Clear();
        typeReferenceCache.Clear();
        reverseReferencedTypes.Clear();
        forwardReferencedTypes.Clear();

        backup.Clear();
        additionalKinds.Clear();
        reverseCache.Clear();
        resolvedTypeNames.Clear();

        resolvedTypeNamesInReverse.Clear();
    }

    /// <summary>
    /// Clears only primaryCache, the store of IsValidLiteral results; neither visitor nor the other
    /// nine dictionaries change.
    /// </summary>
    public void AcceptVisitorInReverse()
    {
        primaryCache.Clear();
    }

    public SequenceVisitor ForwardVisitor
    {
        get
        {
            return SymbolVisitor;
        }
    }

    public ReverseSequenceVisitor ReverseVisitor
    {
        get
        {
            return ReverseSymbolVisitor;
        }
    }

    /// <summary>
    /// Routes by the scope's IsReverse flag, so a reverse scope is always checked against
    /// ReverseSymbolVisitor and any other scope against SymbolVisitor.
    /// </summary>
    internal bool IsSymbolFromExternalClass(IScopeInfo scope)
    {
        if (scope.IsReverse)
        {
            return ReverseSymbolVisitor.IsSymbolFromExternalClass(scope);
        }

        return SymbolVisitor.IsSymbolFromExternalClass(scope);
    }

    /// <summary>
    /// Searches only ReverseSymbolVisitor's scopes and returns the first scope's kinds; on a miss
    /// kinds is null, so callers must check the return value before using it. Nothing is cached.
    /// </summary>
    internal bool TryGetKindName(string symbolName, int maxHeightToCheck, out List<string> kinds)
    {
        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.TryGetKindName(symbolName, maxHeightToCheck, out kinds))
            {
                return true;
            }
        }

        kinds = null;
        return false;
    }

    /// <summary>
    /// Same as TryGetKindName but over SymbolVisitor's scopes; in this class the InReverse suffix
    /// selects the forward visitor.
    /// </summary>
    internal bool TryGetKindNameInReverse(string symbolName, int maxHeightToCheck, out List<string> kinds)
    {
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.TryGetKindName(symbolName, maxHeightToCheck, out kinds))
            {
                return true;
            }
        }

        kinds = null;
        return false;
    }

    /// <summary>
    /// Returns the first non-null kind from ReverseSymbolVisitor's scopes, or null when no scope
    /// declares the symbol; uncached, so each miss walks every scope.
    /// </summary>
    internal SymbolKind FindDeclaredKindName(string symbolName, int maxHeightToCheck)
    {
        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            SymbolKind kind = sv.FindDeclaredKindName(symbolName, maxHeightToCheck);
            if (kind != null)
            {
                return kind;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as FindDeclaredKindName but asks each scope for the declaring kind; only
    /// ReverseSymbolVisitor is searched.
    /// </summary>
    internal SymbolKind FindDeclaringKind(string symbolName, int maxHeightToCheck)
    {
        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            SymbolKind kind = sv.FindDeclaringKind(symbolName, maxHeightToCheck);
            if (kind != null)
            {
                return kind;
            }
        }

        return null;
    }

    /// <summary>
    /// SymbolVisitor counterpart of FindDeclaringKind, also uncached and null on a miss.
    /// </summary>
    internal SymbolKind FindDeclaringKindInReverse(string symbolName, int maxHeightToCheck)
    {
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            SymbolKind kind = sv.FindDeclaringKind(symbolName, maxHeightToCheck);
            if (kind != null)
            {
                return kind;
            }
        }

        return null;
    }

    /// <summary>
    /// Looks in backup first, then SymbolVisitor's scopes, then ReverseSymbolVisitor's, and stores
    /// whatever it finds. Only a non-empty string from a scope counts as a hit, so an empty answer
    /// passes on to the next scope. Example: if no scope knows "x", backup gets "x" → "" and every
    /// later call returns "" at once, even after a scope learns "x", until the caches are cleared.
    /// </summary>
    internal string GetKindName(string symbolName, int maxHeightToCheck)
    {
        if (backup.TryGetValue(symbolName, out string result))
        {
            return result;
        }

        foreach (IScopeInfo node in SymbolVisitor.Scopes)
        {
            string result2 = node.GetKindName(symbolName, maxHeightToCheck);
            if (result2.Length > 0)
            {
                // TryAdd keeps the first value written, so if two threads race on the same name
                // the later result is dropped rather than replacing the stored one.
                backup.TryAdd(symbolName , result2);
                return result2;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            string name = sv.GetKindName(symbolName, maxHeightToCheck);
            if (name.Length > 0)
            {
                backup.TryAdd(symbolName, name);
                return name;
            }
        }

        backup.TryAdd(symbolName, "");
        return "";
    }

    /// <summary>
    /// Uses its own store, additionalKinds, so its answers never mix with GetKindName's. Known type
    /// names from MemberAccessSymbolService win over any scope, and only ReverseSymbolVisitor's
    /// scopes are searched after that.
    /// </summary>
    internal string GetKindNameInReverse(string symbolName, int maxHeightToCheck)
    {
        if (additionalKinds.TryGetValue(symbolName, out string result))
        {
            return result;
        }

        string result2 = MemberAccessSymbolService.LookupKnownTypeName(symbolName);
        if (result2.Length > 0)
        {
            additionalKinds.TryAdd(symbolName, result2);
            return result2;
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            string name = sv.GetKindName(symbolName, maxHeightToCheck);
            if (name.Length > 0)
            {
                additionalKinds.TryAdd(symbolName, name);
                return name;
            }
        }

        additionalKinds.TryAdd(symbolName, "");
        return "";
    }

    /// <summary>
    /// Asks SymbolVisitor's scopes the same GetKindName question but stores the answer in
    /// reverseCache; it skips backup, ReverseSymbolVisitor and the known-type table, and caches a
    /// miss as "".
    /// </summary>
    internal string LocateVariableDataType(string symbolName, int maxHeightToCheck)
    {
        if (reverseCache.TryGetValue(symbolName, out string result))
        {
            return result;
        }

        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            string name = sv.GetKindName(symbolName, maxHeightToCheck);
            if (name.Length > 0)
            {
                reverseCache.TryAdd(symbolName, name);
                return name;
            }
        }

        reverseCache.TryAdd(symbolName, "");
        return "";
    }

    /// <summary>
    /// Overload that drops the resolved name but goes through the same cache, so it also fills
    /// resolvedTypeNames.
    /// </summary>
    internal bool TryResolveTypeName(string symbolName, int maxHeightToCheck)
    {
        return TryResolveTypeName(symbolName, maxHeightToCheck, out _);
    }

    /// <summary>
    /// A cached "" is a remembered failure, which is why a cache hit returns typeName.Length &gt; 0
    /// instead of true; on that path typeName is "" and not null. Known type names are checked
    /// before any scope.
    /// </summary>
    internal bool TryResolveTypeName(string symbolName, int maxHeightToCheck, out string typeName)
    {
        if (resolvedTypeNames.TryGetValue(symbolName, out typeName))
        {
            return typeName.Length > 0;
        }

        string knownName = MemberAccessSymbolService.LookupKnownTypeName(symbolName);
        if (knownName.Length > 0)
        {
            typeName = knownName;
            // Stores the resolved name under itself as well, so resolving the result again hits
            // the cache. Example: "Foo" resolving to "Ns.Foo" stores Foo→Ns.Foo and Ns.Foo→Ns.Foo;
            // if Ns.Foo already had an entry, TryAdd leaves that entry as it was.
            resolvedTypeNames.TryAdd(symbolName, knownName);
            resolvedTypeNames.TryAdd(knownName, knownName);
            return true;
        }

        // Only ReverseSymbolVisitor's scopes are searched; a scope that returns false may still
        // write typeName, but the next scope or the miss path below replaces it.
        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.TryResolveTypeName(symbolName, maxHeightToCheck, out typeName))
            {
                resolvedTypeNames.TryAdd(symbolName, typeName);
                resolvedTypeNames.TryAdd(typeName, typeName);
                return true;
            }
        }

        resolvedTypeNames.TryAdd(symbolName, "");
        typeName = "";
        return false;
    }

    internal bool TryResolveTypeNameInReverse(string symbolName, int maxHeightToCheck)
    {
        return TryResolveTypeNameInReverse(symbolName, maxHeightToCheck, out _);
    }

    /// <summary>
    /// SymbolVisitor counterpart with its own store, resolvedTypeNamesInReverse, and without the
    /// known-type table step, so a built-in name resolves here only if a forward scope knows it.
    /// </summary>
    internal bool TryResolveTypeNameInReverse(string symbolName, int maxHeightToCheck, out string typeName)
    {
        if (resolvedTypeNamesInReverse.TryGetValue(symbolName, out typeName))
        {
            return typeName.Length > 0;
        }

        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.TryResolveTypeName(symbolName, maxHeightToCheck, out typeName))
            {
                resolvedTypeNamesInReverse.TryAdd(symbolName, typeName);
                resolvedTypeNamesInReverse.TryAdd(typeName, typeName);
                return true;
            }
        }

        resolvedTypeNamesInReverse.TryAdd(symbolName, "");
        typeName = "";
        return false;
    }

    /// <summary>
    /// Returns the first matching scope's signatures from ReverseSymbolVisitor; signatures is null
    /// on a miss. Uncached.
    /// </summary>
    internal bool TryGetMethodSignatures(string symbolName, int maxHeightToCheck, out List<MethodSignature> signatures)
    {
        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.TryGetMethodSignatures(symbolName, maxHeightToCheck, out signatures))
            {
                return true;
            }
        }

        signatures = null;
        return false;
    }

    /// <summary>
    /// Same as TryGetMethodSignatures over SymbolVisitor's scopes.
    /// </summary>
    internal bool TryGetMethodSignaturesInReverse(string symbolName, int maxHeightToCheck, out List<MethodSignature> signatures)
    {
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.TryGetMethodSignatures(symbolName, maxHeightToCheck, out signatures))
            {
                return true;
            }
        }

        signatures = null;
        return false;
    }

    /// <summary>
    /// Empty and dot-free text is rejected before the cache is read, so those inputs are never
    /// stored. NormalizeExpression takes Node by ref and may rewrite it, which is why the original
    /// text is kept as the cache key while the normalised Node is what the scopes receive.
    /// </summary>
    internal bool IsValidLiteral(string Node)
    {
        if (Node.Length == 0)
        {
            return false;
        }

        if (Node.IndexOf('.') == -1)
        {
            return false;
        }

        if (primaryCache.TryGetValue(Node, out bool cachedResult))
        {
            return cachedResult;
        }

        string originalNode = Node;
        CSharpHelpers.Syntax_Check_Functions.NormalizeExpression(ref Node, out string ourC, out string ourOther, out bool isString, out bool isVerbatim);
        // Only input that NormalizeExpression reports as a string with a non-empty ourC goes on;
        // anything else is cached as false.
        if (!isString || ourC.Length == 0)
        {
            primaryCache.TryAdd(originalNode, false);
            return false;
        }

        VarLiteralInfo ownerType = CSharpHelpers.Syntax_Check_Functions.ResolveOwnerType(ourOther, out bool bothFound, false);
        // A null owner type returns false without caching, so the same text is normalised again on
        // every call.
        if (ownerType == null)
        {
            return false;
        }

        // Forward scopes are tried before reverse ones, and the first true is cached under the
        // original text.
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.IsValidLiteral(Node, ourOther, ourC, ownerType, isVerbatim, bothFound))
            {
                primaryCache.TryAdd(originalNode, true);
                return true;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.IsValidLiteral(Node, ourOther, ourC, ownerType, isVerbatim, bothFound))
            {
                primaryCache.TryAdd(originalNode, true);
                return true;
            }
        }

        primaryCache.TryAdd(originalNode, false);
        return false;
    }

    /// <summary>
    /// Stores its bool in verboseReverse after checking SymbolVisitor's scopes and then
    /// ReverseSymbolVisitor's. The data type each scope reports is thrown away; the two-argument
    /// overload returns it. CSharpSignature.regexStr is computed once and shared by every scope
    /// call.
    /// </summary>
    internal bool isVariableReference(string Node)
    {
        if (verboseReverse.TryGetValue(Node, out bool cachedResult))
        {
            return cachedResult;
        }

        string regexStr = CSharpSignature.regexStr(Node);
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            string cachedDataType;
            if (sv.isVariableReference(Node, regexStr, out cachedDataType))
            {
                verboseReverse.TryAdd(Node, true);
                return true;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            string cachedDataType;
            if (sv.isVariableReference(Node, regexStr, out cachedDataType))
            {
                verboseReverse.TryAdd(Node, true);
                return true;
            }
        }

        verboseReverse.TryAdd(Node, false);
        return false;
    }

    /// <summary>
    /// Same search order as the cached overload but never reads or writes verboseReverse, because
    /// that store keeps only the bool and not the data type. A scope that returns false may write
    /// dataType, but on an overall miss it is reset to "".
    /// </summary>
    internal bool isVariableReference(string Node, out string dataType)
    {
        string regexStr = CSharpSignature.regexStr(Node);
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.isVariableReference(Node, regexStr, out dataType))
            {
                return true;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.isVariableReference(Node, regexStr, out dataType))
            {
                return true;
            }
        }

        dataType = "";
        return false;
    }

    /// <summary>
    /// Searches only SymbolVisitor's scopes. A cached false is trusted because it means neither
    /// visitor matched, but a cached true is not, since isVariableReference may have stored it
    /// after a match in ReverseSymbolVisitor alone. For the same reason a miss here is not cached:
    /// failing in forward scopes says nothing about the reverse ones.
    /// </summary>
    internal bool isVariableReferenceInScope(string Node)
    {
        if (verboseReverse.TryGetValue(Node, out bool cachedResult) && !cachedResult)
        {
            return false;
        }

        string regexStr = CSharpSignature.regexStr(Node);
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            string cachedDataType;
            if (sv.isVariableReference(Node, regexStr, out cachedDataType))
            {
                verboseReverse.TryAdd(Node, true);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Decides whether the text is a member access on a known variable by cutting off the last
    /// member name and asking isVariableReference about the owner. Example: if ReadExpression
    /// yields "a.b.c" from "a.b.c | d", the next non-space character is '|', so the check goes on
    /// with "a.b"; trailing text led by anything but '|', '&amp;' or '^' gives false. The only
    /// caching is isVariableReference's entry for the owner.
    /// </summary>
    internal bool isMemberOfVariableReference(string Node)
    {
        if (Node.IndexOf('.') == -1)
        {
            return false;
        }

        string expression = CSharpSignature.ReadExpression(Node, -1, ExpressionStop.None).Trim();
        if (expression.Length == 0)
        {
            return false;
        }

        if (expression.Length < Node.Length)
        {
            char following = TextHelpers.NextNonSpaceChar(Node, expression.Length);
            if (following != '|' && following != '&' && following != '^')
            {
                return false;
            }
        }

        // The dot test on Node does not guarantee a dot in what ReadExpression returned, so it is
        // checked again before cutting.
        int lastDot = expression.LastIndexOf('.');
        if (lastDot == -1)
        {
            return false;
        }

        string owner = expression.Substring(0, lastDot);
        return isVariableReference(owner);
    }

    /// <summary>
    /// Stores a bool per text in typeReferenceCache and also records the matched type name in
    /// forwardReferencedTypes or reverseReferencedTypes, depending on which visitor matched; a
    /// cache hit records nothing.
    /// </summary>
    internal bool isTypeReference(string Node)
    {
        if (typeReferenceCache.TryGetValue(Node, out bool cachedResult))
        {
            return cachedResult;
        }

        string regexStr = CSharpSignature.regexStr(Node);
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            string typeName;
            if (sv.isTypeReference(Node, regexStr, out typeName))
            {
                typeReferenceCache.TryAdd(Node, true);
                forwardReferencedTypes.TryAdd(typeName, true);
                return true;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            string typeName;
            if (sv.isTypeReference(Node, regexStr, out typeName))
            {
                typeReferenceCache.TryAdd(Node, true);
                reverseReferencedTypes.TryAdd(typeName, true);
                return true;
            }
        }

        typeReferenceCache.TryAdd(Node, false);
        return false;
    }

    /// <summary>
    /// Only SymbolVisitor's scopes are searched; returns the first non-null set, or null.
    /// </summary>
    internal HashSet<TypeReference> FindRelatedTypes(string symbolName, int maxHeightToCheck)
    {
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            HashSet<TypeReference> types = sv.FindRelatedTypes(symbolName, maxHeightToCheck);
            if (types != null)
            {
                return types;
            }
        }

        return null;
    }

    /// <summary>
    /// Tries forward scopes, then reverse ones; uncached.
    /// </summary>
    internal bool isKindOf(string Node, int maxHeightToCheck, string marker)
    {
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.isKindOf(Node, maxHeightToCheck, marker))
            {
                return true;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.isKindOf(Node, maxHeightToCheck, marker))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first non-null overload list, forward scopes first; an empty but non-null list
    /// from a scope counts as an answer and stops the search.
    /// </summary>
    internal IReadOnlyList<RetrospectiveScopeIdentifier> locateMethodOverloads(string symbolName, string nodeKind, int Node)
    {
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            IReadOnlyList<RetrospectiveScopeIdentifier> overloads = sv.locateMethodOverloads(symbolName, nodeKind, Node);
            if (overloads != null)
            {
                return overloads;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            IReadOnlyList<RetrospectiveScopeIdentifier> overloads = sv.locateMethodOverloads(symbolName, nodeKind, Node);
            if (overloads != null)
            {
                return overloads;
            }
        }

        return null;
    }

    /// <summary>
    /// This overload asks SymbolVisitor's scopes through GetAnyMethodOverloads, while the
    /// GetAnyMethodOverloads method below asks ReverseSymbolVisitor's, so each covers one visitor.
    /// </summary>
    internal IReadOnlyList<RetrospectiveScopeIdentifier> locateMethodOverloads(string symbolName, int maxHeightToCheck)
    {
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            IReadOnlyList<RetrospectiveScopeIdentifier> overloads = sv.GetAnyMethodOverloads(symbolName, maxHeightToCheck);
            if (overloads != null)
            {
                return overloads;
            }
        }

        return null;
    }

    internal IReadOnlyList<RetrospectiveScopeIdentifier> GetAnyMethodOverloads(string symbolName, int maxHeightToCheck)
    {
        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            IReadOnlyList<RetrospectiveScopeIdentifier> overloads = sv.GetAnyMethodOverloads(symbolName, maxHeightToCheck);
            if (overloads != null)
            {
                return overloads;
            }
        }

        return null;
    }

    /// <summary>
    /// Forward scopes, then reverse ones; uncached.
    /// </summary>
    internal bool IsMemberOfInherited(string nodeKind, string Node, int maxHeightToCheck)
    {
        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.IsMemberOfInherited(nodeKind, Node, maxHeightToCheck))
            {
                return true;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.IsMemberOfInherited(nodeKind, Node, maxHeightToCheck))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Verbatim expressions are rejected outright, whereas IsValidLiteral and TryGetReturnType pass
    /// isVerbatim on to the scopes. The result is not cached.
    /// </summary>
    public bool IsResolvableMemberCall(string Node)
    {
        CSharpHelpers.Syntax_Check_Functions.NormalizeExpression(ref Node, out string ourC, out string ourOther, out bool isString, out bool isVerbatim);
        if (!isString || ourC.Length == 0)
        {
            return false;
        }

        if (isVerbatim)
        {
            return false;
        }

        VarLiteralInfo ownerType = CSharpHelpers.Syntax_Check_Functions.ResolveOwnerType(ourOther, out bool bothFound, false);
        if (ownerType == null)
        {
            return false;
        }

        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.IsResolvableMemberCall(Node, ourOther, ownerType, ourC, bothFound))
            {
                return true;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.IsResolvableMemberCall(Node, ourOther, ownerType, ourC, bothFound))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// flag is set to false first so it has a known value on every early return. In the loops each
    /// scope call overwrites flag, so on an overall false it holds what the last scope wrote, or
    /// false when there are no scopes.
    /// </summary>
    public bool IsFlaggedMemberCall(string Node, out bool flag)
    {
        flag = false;
        CSharpHelpers.Syntax_Check_Functions.NormalizeExpression(ref Node, out string ourC, out string ourOther, out bool isString, out bool isVerbatim);
        if (!isString || ourC.Length == 0)
        {
            return false;
        }

        if (isVerbatim)
        {
            return false;
        }

        VarLiteralInfo ownerType = CSharpHelpers.Syntax_Check_Functions.ResolveOwnerType(ourOther, out bool bothFound, false);
        if (ownerType == null)
        {
            return false;
        }

        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.IsFlaggedMemberCall(Node, ourOther, ownerType, ourC, out flag, bothFound))
            {
                return true;
            }
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.IsFlaggedMemberCall(Node, ourOther, ownerType, ourC, out flag, bothFound))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike most methods here, this tries ReverseSymbolVisitor's scopes before SymbolVisitor's.
    /// </summary>
    internal bool IsDeclaredMember(string symbolName, string nodeKind, string memberName, int maxHeightToCheck)
    {
        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            if (sv.IsDeclaredMember(symbolName, nodeKind, memberName, maxHeightToCheck))
            {
                return true;
            }
        }

        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (sv.IsDeclaredMember(symbolName, nodeKind, memberName, maxHeightToCheck))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Works out the type an expression evaluates to: normalise it, resolve the owner, ask each
    /// scope to look up the member (reverse scopes first), then fall back to the sequence-method
    /// table. The table is used only when the owner type has an array suffix and is given the
    /// owner's element type and suffix. Example: owner type "int" with suffix "[]" and member
    /// "Count" yields the built-in Int name with no suffix.
    /// </summary>
    internal bool TryGetReturnType(string Node, out string typeName, out string genericArguments, out string arraySuffix)
    {
        typeName = "";
        genericArguments = "";
        arraySuffix = "";
        CSharpHelpers.Syntax_Check_Functions.NormalizeExpression(ref Node, out string ourC, out string ourOther, out bool isString, out bool isVerbatim);
        if (!isString || ourC.Length == 0)
        {
            return false;
        }

        VarLiteralInfo ownerType = CSharpHelpers.Syntax_Check_Functions.ResolveOwnerType(ourOther, out bool bothFound, false);
        if (ownerType == null)
        {
            return false;
        }

        foreach (IScopeInfo sv in ReverseSymbolVisitor.Scopes)
        {
            // TryGetMemberReturnType resets all three outputs to "" on entry, so a scope that
            // fails leaves no partial result behind.
            if (TryGetMemberReturnType(sv, Node, ourOther, ownerType, ourC, out typeName, out genericArguments, out arraySuffix, isVerbatim, bothFound))
            {
                return true;
            }
        }

        foreach (IScopeInfo sv in SymbolVisitor.Scopes)
        {
            if (TryGetMemberReturnType(sv, Node, ourOther, ownerType, ourC, out typeName, out genericArguments, out arraySuffix, isVerbatim, bothFound))
            {
                return true;
            }
        }

        if (ownerType.ArraySuffix.Length > 0 && GetSequenceMethodReturnType(ourC, ownerType.TypeName, ownerType.ArraySuffix, out typeName, out arraySuffix, out genericArguments))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true as soon as the scope finds the member, except on the element path. For verbatim
    /// text or element access, success rests wholly on TryGetElementReturnType, with no fallback to
    /// the member's declared type. Otherwise the computed return type is preferred, and the
    /// member's own TypeName, GenericArguments and ArraySuffix are used when that fails.
    /// </summary>
    private bool TryGetMemberReturnType(IScopeInfo scope, string Node, string ownerName, VarLiteralInfo ownerType, string memberName, out string typeName, out string genericArguments, out string arraySuffix, bool isVerbatim, bool bothFound)
    {
        typeName = "";
        genericArguments = "";
        arraySuffix = "";
        if (Node.Length == 0)
        {
            return false;
        }

        // isElementAccess, set by LookupMember, picks the element path below together with
        // isVerbatim.
        MemberLookupResult lookup = scope.LookupMember(Node, LookupOptions.None, ownerName, ownerType, memberName, isVerbatim, out bool isElementAccess, bothFound);
        if (lookup != null && lookup.Found)
        {
            if (isVerbatim || isElementAccess)
            {
                if (ReturnTypeHelpers.TryGetElementReturnType(lookup.Member, Node, isElementAccess, out string elementTypeName, out string elementGenericArguments, out string elementArraySuffix, false))
                {
                    typeName = elementTypeName;
                    genericArguments = elementGenericArguments;
                    arraySuffix = elementArraySuffix;
                    return true;
                }

                return false;
            }

            if (ReturnTypeHelpers.TryGetReturnType(lookup.Member, Node, out string returnTypeName, out string returnGenericArguments, out string returnArraySuffix, false))
            {
                typeName = returnTypeName;
                genericArguments = returnGenericArguments;
                arraySuffix = returnArraySuffix;
            }
            else
            {
                typeName = lookup.Member.TypeName;
                genericArguments = lookup.Member.GenericArguments;
                arraySuffix = lookup.Member.ArraySuffix;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps a fixed set of sequence method names to result types: Count and Sum give Int, LongCount
    /// Long, Average Double, and All, Any, Contains and SequenceEqual Boolean. Methods such as
    /// First or Max return the bare element type with no suffix, ToArray keeps the owner's suffix,
    /// and filters such as Where give IEnumerable of the element type. Unknown names return false
    /// with every output "".
    /// </summary>
    private bool GetSequenceMethodReturnType(string methodName, string elementType, string elementArraySuffix, out string typeName, out string arraySuffix, out string genericArguments)
    {
        typeName = "";
        arraySuffix = "";
        genericArguments = "";
        switch (methodName)
        {
            case "Count":
            case "Sum":
                typeName = MemberAccessSymbolService.GetTypeName(BuiltInType.Int);
                return true;

            case "LongCount":
                typeName = MemberAccessSymbolService.GetTypeName(BuiltInType.Long);
                return true;

            case "Average":
                typeName = MemberAccessSymbolService.GetTypeName(BuiltInType.Double);
                return true;

            case "ToArray":
                typeName = elementType;
                arraySuffix = elementArraySuffix;
                return true;

            // Generic arguments follow the target language's syntax: with
            // ConversionSettings.IsVisualBasic, element type "int" becomes "(Of int)", otherwise
            // "<int>".
            case "ToList":
                typeName = "System.Collections.Generic.List";
                if (ConversionSettings.IsVisualBasic)
                {
                    genericArguments = "(Of " + elementType + ")";
                }
                else
                {
                    genericArguments = "<" + elementType + ">";
                }
                return true;

            case "All":
            case "Any":
            case "Contains":
            case "SequenceEqual":
                typeName = MemberAccessSymbolService.GetTypeName(BuiltInType.Boolean);
                return true;

            case "CopyToDataTable":
                typeName = "System.Data.DataTable";
                return true;

            case "Union":
            case "Where":
            case "Intersect":
            case "SkipWhile":
            case "TakeWhile":
            case "Concat":
            case "Except":
            case "Distinct":
            case "AsEnumerable":
            case "DefaultIfEmpty":
            case "Skip":
            case "Take":
                typeName = "System.Collections.Generic.IEnumerable";
                if (ConversionSettings.IsVisualBasic)
                {
                    genericArguments = "(Of " + elementType + ")";
                }
                else
                {
                    genericArguments = "<" + elementType + ">";
                }
                return true;

            case "First":
            case "Max":
            case "Min":
            case "Aggregate":
            case "ElementAt":
            case "Single":
            case "LastOrDefault":
            case "SingleOrDefault":
            case "FirstOrDefault":
            case "Last":
            case "ElementAtOrDefault":
                typeName = elementType;
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Protected so derived types can reach the visitors directly; both are created with the
    /// instance.
    /// </summary>
    protected SequenceVisitor SymbolVisitor { get; private set; } = new SequenceVisitor();
    protected ReverseSequenceVisitor ReverseSymbolVisitor { get; } = new ReverseSequenceVisitor();
    /// <summary>
    /// Keys are the exact input text, so differently spaced forms of one expression get separate
    /// entries; holds IsValidLiteral results and is cleared only by AcceptVisitorInReverse.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> primaryCache = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
    /// <summary>
    /// Shared by isVariableReference and isVariableReferenceInScope; a stored true may come from
    /// either visitor.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> verboseReverse = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> typeReferenceCache = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
    /// <summary>
    /// Type names that isTypeReference matched, split by the visitor whose scope found them.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> reverseReferencedTypes = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> forwardReferencedTypes = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
    /// <summary>
    /// backup, additionalKinds and reverseCache hold the answers of GetKindName,
    /// GetKindNameInReverse and LocateVariableDataType; "" marks a remembered miss.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> backup = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> additionalKinds = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> reverseCache = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
    /// <summary>
    /// Results of the two TryResolveTypeName families, keyed by the input and by the resolved name;
    /// "" marks a remembered failure.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> resolvedTypeNames = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> resolvedTypeNamesInReverse = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
}
