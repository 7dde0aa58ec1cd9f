/// <summary>
/// Type name helpers of the symbol tables: comparing qualified and short names, finding a declaration by name and
/// nesting level, built-in types, and the type replacements of the options.
/// </summary>
internal static class TypeHelpers
{
    /// <summary>Whether <paramref name="shortName"/> is <paramref name="fullName"/> or its unqualified end ("List" of "System.Collections.Generic.List").</summary>
    public static bool IsShortNameOf(string shortName, string fullName)
    {
        string shortText = Normalize(shortName);
        string fullText = Normalize(fullName);
        if (shortText.Length == 0 || fullText.Length == 0)
        {
            return false;
        }
        return shortText == fullText || fullText.EndsWith("." + shortText, StringComparison.Ordinal);
    }

    /// <summary>
    /// The declaration of the given name among the declarations of the same name without type arguments: at the
    /// nesting level (-1: any), of the same full name, else of the same number of type arguments; null if none.
    /// </summary>
    public static T FindDeclaration<T>(string id, int nestingLevel, IReadOnlyList<T> declarations) where T : class
    {
        if (declarations == null)
        {
            return null;
        }
        int typeArgumentCount = CountTrailingTypeArguments(id);
        T sameArity = null;
        foreach (T declaration in declarations)
        {
            if (nestingLevel != -1 && NestingLevelOf(declaration) != nestingLevel)
            {
                continue;
            }
            if (NameOf(declaration) == id)
            {
                return declaration;
            }
            if (sameArity == null && TypeParameterCountOf(declaration) == typeArgumentCount)
            {
                sameArity = declaration;
            }
        }
        return sameArity;
    }

    /// <summary>The built-in data type of a type name (keyword or System name); None for other types.</summary>
    public static DataType GetBuiltInType(string typeName) => DataType.FromTypeName(typeName);

    /// <summary>The C# keyword of a built-in data type ("char" for Char).</summary>
    public static string GetTypeName(DataType type) => CSharpDeclarationAnalysis.KeywordOf(type);

    /// <summary>
    /// Splits a type (or, unless <paramref name="typeTextOnly"/>, the type of a literal, creation or cast expression)
    /// into name, type arguments and array suffix; false when the text gives no type.
    /// </summary>
    public static bool SplitTypeName(string text, out string typeName, out string typeArguments, out string arraySuffix, bool typeTextOnly, bool keepNullableMark)
        => CSharpDeclarationAnalysis.SplitTypeArgumentIntoNameTypeAndValue(text, out typeName, out typeArguments, out arraySuffix, typeTextOnly, keepNullableMark);

    /// <summary>
    /// The name under which the symbol tables know the generic type of the given name and number of type arguments:
    /// the qualified name of the declared type, or the name itself when no such type is declared.
    /// </summary>
    public static string GetGenericTypeName(string typeName, int typeArgumentCount)
    {
        TypeInfo declared = TypeInfo.FindDeclaredType(typeName);
        if (declared == null || declared.QualifiedName.Length == 0)
        {
            return typeName;
        }
        int declaredCount = TypeReference.CountTypeArguments(declared.Declared.TypeArguments);
        return declaredCount == 0 || declaredCount == typeArgumentCount ? declared.QualifiedName : typeName;
    }

    /// <summary>Normalizes a type replacement of the options: trimmed, without "global::", type argument lists written as "&lt;A, B&gt;".</summary>
    public static void AdjustTypeReplacement(ref string originalType, ref string replacementType)
    {
        originalType = NormalizeTypeText(originalType);
        replacementType = NormalizeTypeText(replacementType);
    }

    /// <summary>The types that the options replace.</summary>
    public static IEnumerable<string> OriginalTypes => ConverterOptions.TypeReplacements.Keys;

    /// <summary>
    /// The type that the options put in place of the original type; "" when it has no replacement or when the code
    /// declares a type of that name (a replacement is for the library type).
    /// </summary>
    public static string ReplacementType(string originalType)
        => ConverterOptions.TypeReplacements.TryGetValue(originalType, out string replacement) && !CSharpToPythonLogic.UserSymbolTable.Instance.IsTypeName(originalType) ? replacement : "";

    /// <summary>The number of type parameters of a declared type, delegate or type reference.</summary>
    internal static int TypeParameterCountOf(object item)
    {
        switch (item)
        {
            case DelegateSymbol delegateSymbol:
                return delegateSymbol.TypeParameterCount;
            case TypeReference reference:
                return reference.TypeArgumentCount;
            case TypeInfo type:
                return TypeReference.CountTypeArguments(type.TypeArguments);
            default:
                return CountTrailingTypeArguments(NameOf(item));
        }
    }

    /// <summary>The full name of a declared type, delegate or type reference.</summary>
    internal static string NameOf(object item)
    {
        switch (item)
        {
            case TypeDeclaration declaration:
                return declaration.FullName;
            case DelegateSymbol delegateSymbol:
                return delegateSymbol.FullName;
            case TypeReference reference:
                return reference.FullTypeName;
            case TypeInfo type:
                return type.QualifiedName;
            default:
                return item?.ToString() ?? "";
        }
    }

    private static int CountTrailingTypeArguments(string name)
    {
        TypeNameParser.SplitGenericType(name, out _, out string typeArguments);
        return TypeReference.CountTypeArguments(typeArguments);
    }

    private static int NestingLevelOf(object item) => item is TypeDeclaration declaration ? declaration.NestingLevel : -1;

    private static string Normalize(string name)
    {
        string text = (name ?? "").Replace(" ", "").Trim();
        return text.StartsWith("global::", StringComparison.Ordinal) ? text.Substring("global::".Length) : text;
    }

    private static string NormalizeTypeText(string typeText)
    {
        string text = Normalize(typeText);
        return text.Replace(",", ", ");
    }
}
