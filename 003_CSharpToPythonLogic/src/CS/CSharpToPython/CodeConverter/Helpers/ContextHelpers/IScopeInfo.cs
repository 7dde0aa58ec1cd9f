using System.Collections.Generic;

/// <summary>
/// A scope whose symbols the parent dispatch consults (the code's own scopes, visited forwards, and the scopes of
/// referenced classes, visited in reverse): the kinds, types and members of the symbols it declares.
/// </summary>
internal interface IScopeInfo
{
    /// <summary>True for a scope visited in reverse (a scope of a referenced class).</summary>
    bool IsReverse { get; }

    bool TryGetKindName(string symbolName, int maxHeightToCheck, out List<string> kinds);

    SymbolKind FindDeclaredKindName(string symbolName, int maxHeightToCheck);

    SymbolKind FindDeclaringKind(string symbolName, int maxHeightToCheck);

    string GetKindName(string symbolName, int maxHeightToCheck);

    bool TryResolveTypeName(string symbolName, int maxHeightToCheck, out string typeName);

    bool TryGetMethodSignatures(string symbolName, int maxHeightToCheck, out List<MethodSignature> signatures);

    bool IsValidLiteral(string node, string ownerName, string memberName, VarLiteralInfo ownerType, bool isVerbatim, bool bothFound);

    bool isVariableReference(string node, string pattern, out string dataType);

    bool isTypeReference(string node, string pattern, out string typeName);

    HashSet<TypeReference> FindRelatedTypes(string symbolName, int maxHeightToCheck);

    bool isKindOf(string node, int maxHeightToCheck, string marker);

    IReadOnlyList<RetrospectiveScopeIdentifier> locateMethodOverloads(string symbolName, string nodeKind, int node);

    IReadOnlyList<RetrospectiveScopeIdentifier> GetAnyMethodOverloads(string symbolName, int maxHeightToCheck);

    bool IsMemberOfInherited(string nodeKind, string node, int maxHeightToCheck);

    bool IsResolvableMemberCall(string node, string ownerName, VarLiteralInfo ownerType, string memberName, bool bothFound);

    bool IsFlaggedMemberCall(string node, string ownerName, VarLiteralInfo ownerType, string memberName, out bool flag, bool bothFound);

    bool IsDeclaredMember(string symbolName, string nodeKind, string memberName, int maxHeightToCheck);

    MemberLookupResult LookupMember(string node, LookupOptions options, string ownerName, VarLiteralInfo ownerType, string memberName, bool isVerbatim, out bool isElementAccess, bool bothFound);
}
