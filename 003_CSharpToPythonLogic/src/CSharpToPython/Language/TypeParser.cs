/// <summary>Types in declarations and expressions.</summary>
internal static class TypeParser
{
    /// <summary>The type that the text ends with (the modifiers before it are not part of it).</summary>
    public static string GetTrailingType(string text) => TypeNameParser.GetTrailingTypeName(text);

    public static bool IsSameType(string first, string second) => TypeNameParser.IsSameType(first, second);

    public static void Split(string type, out string typeName, out string typeArguments, out string arraySuffix) => TypeNameParser.SplitTypeName(type, out typeName, out typeArguments, out arraySuffix);

    /// <summary>
    /// The type of an expression that shows it (a literal, a creation, a cast, typeof, default(T)) or of a type text, split into name,
    /// type arguments and array suffix; false when the text does not show its type.
    /// </summary>
    public static bool TryParseTypedExpression(string text, out string typeName, out string typeArguments, out string arraySuffix, bool typeTextOnly, bool keepNullableMark)
        => CSharpDeclarationAnalysis.SplitTypeArgumentIntoNameTypeAndValue(text, out typeName, out typeArguments, out arraySuffix, typeTextOnly, keepNullableMark);
}
