/// <summary>The type a member gives where an expression uses it: its return type, or the type of an element it is indexed for.</summary>
internal static class ReturnTypeHelpers
{
    /// <summary>The member's type with its type parameters resolved by the expression; false when nothing needed resolving.</summary>
    public static bool TryGetReturnType(MemberDeclaration member, string expression, out string typeName, out string genericArguments, out string arraySuffix, bool allowPartial)
        => TypeResolver.ResolveType(member.Type, expression, out typeName, out genericArguments, out arraySuffix, allowPartial);

    /// <summary>
    /// The type of the element that the expression reaches by indexing the member's value (when <paramref name="isElementAccess"/>)
    /// or calling it; false when the member's type has no such element.
    /// </summary>
    public static bool TryGetElementReturnType(MemberDeclaration member, string expression, bool isElementAccess, out string typeName, out string genericArguments, out string arraySuffix, bool allowPartial)
    {
        bool resolved = TypeResolver.ResolveAccessType(member.Type, expression, isElementAccess, out typeName, out genericArguments, out arraySuffix, allowPartial);
        return resolved && (typeName != member.Type.TypeName || genericArguments != member.Type.TypeArguments || arraySuffix != member.Type.ArraySuffix);
    }
}
