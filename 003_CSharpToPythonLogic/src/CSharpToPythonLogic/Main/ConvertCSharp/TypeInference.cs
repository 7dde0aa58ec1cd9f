/// <summary>
/// Infers the C# type of an expression: of literals, object and array creations, casts, typeof/nameof/default, and
/// of the variables, fields, properties and method calls that the user symbol table knows.
/// </summary>
internal static class TypeInference
{
    /// <summary>
    /// The type of the expression split into name, type arguments ("&lt;...&gt;" or "") and array suffix; false (all
    /// parts "") when it can't be inferred.
    /// </summary>
    /// <param name="typeTextOnly">The text is a type, not an expression.</param>
    /// <param name="keepNullableMark">A trailing '?' stays in the suffix.</param>
    public static bool TryInferType(string expression, out string typeName, out string typeArguments, out string arraySuffix, bool typeTextOnly, bool keepNullableMark)
    {
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        string text = StripEnclosingParentheses((expression ?? "").Trim().TrimEnd(';').TrimEnd());
        if (text.Length == 0 || text == "null")
        {
            return false;
        }

        if (typeTextOnly || StartsLiteralOrCreation(text))
        {
            if (CSharpDeclarationAnalysis.SplitTypeArgumentIntoNameTypeAndValue(text, out typeName, out typeArguments, out arraySuffix, typeTextOnly, keepNullableMark))
            {
                return true;
            }
            typeName = "";
            typeArguments = "";
            arraySuffix = "";
            return false;
        }

        if (text == "this")
        {
            typeName = TypeContext.Instance.QualifiedTypeName;
            return typeName.Length > 0;
        }

        if (UserSymbolTable.Instance.GetExpressionTypeParts(text, out typeName, out typeArguments, out arraySuffix) && typeName.Length > 0)
        {
            if (!keepNullableMark && arraySuffix.EndsWith('?'))
            {
                arraySuffix = arraySuffix.TrimEnd('?');
            }
            return true;
        }

        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        return false;
    }

    /// <summary>
    /// The declaration of a variable that holds the value: modifiers ("" or "const " for a literal when asked for),
    /// type name with its type arguments, and the array suffix that separates the type from the variable name.
    /// </summary>
    /// <param name="allowConstant">A literal value gives "const " as modifiers.</param>
    public static bool TryGetDeclaration(string value, out string modifiers, out string typeName, out string separator, bool useSymbolTables, bool allowConstant)
    {
        modifiers = "";
        typeName = "";
        separator = "";
        string text = (value ?? "").Trim();
        if (!useSymbolTables && !StartsLiteralOrCreation(StripEnclosingParentheses(text)))
        {
            return false;
        }
        if (!TryInferType(text, out string name, out string typeArguments, out string arraySuffix, false, true))
        {
            return false;
        }
        if (allowConstant && CSharpDeclarationAnalysis.LiteralType(text) != DataType.None)
        {
            modifiers = "const ";
        }
        typeName = name + typeArguments;
        separator = arraySuffix;
        return true;
    }

    /// <summary>True when the expression's type can be read from its text alone: a literal, a creation, a cast or a type operator.</summary>
    private static bool StartsLiteralOrCreation(string text)
    {
        if (text.Length == 0)
        {
            return false;
        }
        char first = text[0];
        if (char.IsDigit(first) || first == '"' || first == '\'' || first == '@' || first == '$' || first == '(')
        {
            return true;
        }
        if ((first == '-' || first == '+') && text.Length > 1 && char.IsDigit(text[1]))
        {
            return true;
        }
        if (text == "true" || text == "false")
        {
            return true;
        }
        if (text.StartsWith("new ", StringComparison.Ordinal) || text.StartsWith("typeof(", StringComparison.Ordinal) ||
            text.StartsWith("nameof(", StringComparison.Ordinal) || text.StartsWith("default(", StringComparison.Ordinal))
        {
            return true;
        }
        return _g1960._g2002(text, "as", 0, true) > 0;
    }

    private static string StripEnclosingParentheses(string text)
    {
        while (text.Length > 1 && text[0] == '(' && Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, 0) == text.Length - 1)
        {
            string inner = text.Substring(1, text.Length - 2).Trim();
            if (inner.Length == 0)
            {
                break;
            }
            text = inner;
        }
        return text;
    }
}
