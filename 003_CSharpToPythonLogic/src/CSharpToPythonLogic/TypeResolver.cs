/// <summary>
/// Resolves the type of a member as it is used in an expression: its type parameters by the type arguments of the
/// call or of the owner's type, and the element type where the expression indexes the member.
/// </summary>
internal static class TypeResolver
{
    /// <summary>
    /// The type of the member accessed in the expression, with its type parameters resolved by the call's type
    /// arguments or by the type arguments of the owner's type. False when nothing needed resolving.
    /// </summary>
    public static bool ResolveType(TypeInfo type, string expr, out string typeName, out string typeArguments, out string arraySuffix, bool allowPartial)
    {
        typeName = type.TypeName;
        typeArguments = type.TypeArguments;
        arraySuffix = type.ArraySuffix;
        MemberAccessParser.MemberAccess access = MemberAccessParser.Parse(expr);
        if (access.TypeArguments.Length > 0 &&
            GenericTypeResolver.TryResolveByConvention(access.TypeArguments, ref typeName, ref typeArguments, ref arraySuffix, allowPartial))
        {
            return true;
        }
        if (access.HasOwner && access.Owner != "base" &&
            TypeInference.TryInferValueType(access.Owner, out _, out string ownerTypeArguments, out string ownerSuffix) &&
            ownerTypeArguments.Length > 0 && ownerSuffix.Length == 0)
        {
            return GenericTypeResolver.TryResolveByConvention(ownerTypeArguments, ref typeName, ref typeArguments, ref arraySuffix, allowPartial);
        }
        return false;
    }

    /// <summary>
    /// The type that the expression gives when it calls or indexes the member: the member's type resolved as in
    /// <see cref="ResolveType(TypeInfo, string, out string, out string, out string, bool)"/>, then, where it is
    /// indexed, its element type; where a delegate member is called, the delegate's result type.
    /// </summary>
    public static bool ResolveAccessType(TypeInfo type, string expr, bool isIndexed, out string typeName, out string typeArguments, out string arraySuffix, bool allowPartial)
    {
        bool resolved = ResolveType(type, expr, out typeName, out typeArguments, out arraySuffix, allowPartial);
        MemberAccessParser.MemberAccess access = MemberAccessParser.Parse(expr);
        if (access.IsInvoked && type.ArraySuffix.Length == 0 && type.TryGetDelegateSignature(out DelegateSignature signature) && signature.HasReturnValue)
        {
            string result;
            switch (TypeNameParser.GetNonGenericName(typeName))
            {
                case "Predicate":
                    result = "bool";
                    break;
                case "Comparison":
                    result = "int";
                    break;
                default:
                    result = TypeArgumentHelper.GetLast(typeArguments);
                    break;
            }
            if (result.Length > 0)
            {
                TypeNameParser.SplitTypeName(result, out typeName, out typeArguments, out arraySuffix);
                resolved = true;
            }
        }
        if (isIndexed && GenericTypeResolver.TryGetElementType(typeName, typeArguments, arraySuffix, out string elementName, out string elementArguments, out string elementSuffix))
        {
            typeName = elementName;
            typeArguments = elementArguments;
            arraySuffix = elementSuffix;
            resolved = true;
        }
        return resolved;
    }

    /// <summary>
    /// The type of an expression in a converted line ("self.items", "builder", or a type name such as "Math"), or null
    /// when it isn't known; with <paramref name="asTypeName"/> the expression is taken as a type name. handled tells
    /// that the type came from a declared variable or member rather than from the text of the expression.
    /// </summary>
    public static TypeLookupData ResolveType(string expr, out bool handled, bool asTypeName)
    {
        handled = false;
        string text = expr.Trim();
        if (text.StartsWith(Keywords.Self + ".", StringComparison.Ordinal))
        {
            text = text.Substring(Keywords.Self.Length + 1);
        }
        string typeName = "", typeArguments = "", arraySuffix = "";
        bool found = !asTypeName && TypeInference.TryInferValueType(text, out typeName, out typeArguments, out arraySuffix);
        if (!found)
        {
            // a type named by the expression itself (a static access such as "Math")
            string lastName = TypeNameParser.GetNonGenericName(text);
            found = (asTypeName || (lastName.Length > 0 && char.IsUpper(lastName[0]))) &&
                ExpressionTypeInference.TryInferType(text, out typeName, out typeArguments, out arraySuffix, true, false);
        }
        if (!found)
        {
            return null;
        }
        handled = UserSymbolTable.Instance.GetExpressionTypeParts(text, out _, out _, out _);
        return new TypeLookupData(typeName, typeArguments, arraySuffix);
    }
}
