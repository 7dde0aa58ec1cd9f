/// <summary>C# expression helpers of the member lookups.</summary>
internal static class CSharpHelpers
{
    /// <summary>Reading member access expressions and the types of their owners.</summary>
    internal static class Syntax_Check_Functions
    {
        /// <summary>
        /// Normalizes the expression (trimmed, without "this.") and splits it into the member name and its owner;
        /// isMemberAccess tells an access through an owner ("a.b.Name"), isIndexed an index after the member ("a.Items[0]").
        /// </summary>
        public static void NormalizeExpression(ref string expression, out string memberName, out string ownerExpression, out bool isMemberAccess, out bool isIndexed)
        {
            MemberAccessParser.MemberAccess access = MemberAccessParser.Parse(expression);
            expression = access.Expression;
            memberName = access.MemberName;
            ownerExpression = access.Owner;
            isMemberAccess = access.HasOwner;
            isIndexed = access.IsIndexed;
        }

        /// <summary>
        /// The type of the owner of a member access; isTypeName tells an owner that names a type (a static access).
        /// Null when the owner's type isn't known.
        /// </summary>
        public static VarLiteralInfo ResolveOwnerType(string ownerExpression, out bool isTypeName, bool keepNullableMark)
        {
            isTypeName = false;
            string owner = ownerExpression.Trim();
            if (owner.Length == 0)
            {
                return null;
            }
            if (TypeInference.TryInferValueType(owner, out string typeName, out string typeArguments, out string arraySuffix))
            {
                return new VarLiteralInfo(typeName, typeArguments, arraySuffix);
            }
            string lastName = TypeNameParser.GetNonGenericName(owner);
            if (TypeNameParser.IsTypeName(owner) && (TypeInfo.FindDeclaredType(owner) != null || DataType.FromTypeName(owner) != DataType.None ||
                ConversionContext.Instance.GetAliasTarget(owner).Length > 0 || (lastName.Length > 0 && char.IsUpper(lastName[0]))))
            {
                isTypeName = true;
                TypeNameParser.SplitTypeName(owner, out typeName, out typeArguments, out arraySuffix);
                return new VarLiteralInfo(typeName, typeArguments, arraySuffix);
            }
            return null;
        }
    }
}
