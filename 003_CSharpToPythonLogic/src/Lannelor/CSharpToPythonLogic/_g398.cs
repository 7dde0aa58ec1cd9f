/// <summary>
/// A user replacement for a type or a member of a type (from the type and member replacement options). The
/// replacement text is a template: the word "instance" stands for the object the member is used on, and the
/// parameter names stand for the arguments of the call ("instance.append(item)" for "Add(item)").
/// </summary>
public sealed class _g398
{
    internal _g398(string memberName, string replacement, IReadOnlyList<string> parameterNames, bool isCall, bool isMethod, bool isTypeReplacement,
        bool isStatic, bool isProperty)
    {
        _g399 = memberName ?? "";
        Replacement = replacement ?? "";
        ParameterNames = parameterNames ?? Array.Empty<string>();
        _g400 = isCall;
        Copyright_LorriVik_g401 = isMethod;
        _g402 = isTypeReplacement;
        _g403 = ParameterNames.Count;
        IsStatic = isStatic;
        IsProperty = isProperty;
    }

    /// <summary>The member name (the type name for a type replacement).</summary>
    public string _g399 { get; }

    /// <summary>The replacement applies to calls found while converting a statement.</summary>
    public bool _g400 { get; }

    /// <summary>The member is a method.</summary>
    public bool Copyright_LorriVik_g401 { get; }

    /// <summary>The replacement replaces the type name itself.</summary>
    public bool _g402 { get; }

    /// <summary>The number of arguments the member takes.</summary>
    public int _g403 { get; }

    public string Replacement { get; }
    public IReadOnlyList<string> ParameterNames { get; }
    public bool IsStatic { get; }
    public bool IsProperty { get; }

    /// <summary>True when the replacement is for a member of that name, kind and argument count.</summary>
    public bool _g415(string memberName, bool isStatic, bool isMethod, bool isProperty, int argumentCount)
        => !_g402 && _g399 == memberName && IsStatic == isStatic && Copyright_LorriVik_g401 == isMethod && IsProperty == isProperty &&
           (!isMethod || _g403 == argumentCount);

    /// <summary>Replaces the uses of the type name in the text with the replacement type.</summary>
    public void Copyright_LorriVik_g416(ref string text, string typeName)
    {
        int index = -1;
        while ((index = _g1960._g2002(text, typeName, index + 1, true)) > -1)
        {
            text = text.Substring(0, index) + Replacement + text.Substring(index + typeName.Length);
            index += Replacement.Length - 1;
        }
    }

    /// <summary>
    /// Replaces the uses of the member in the text: "typeName.Member(args)" for a static member, "expression.Member(args)"
    /// for an instance member. For a .NET type the type may also be written without its namespace.
    /// </summary>
    internal void _g417(ref string text, string typeName, List<string> lines, int lineIndex, SymbolOrigin appliesTo)
    {
        string shortTypeName = typeName.Substring(typeName.LastIndexOf('.') + 1);
        int index = -1;
        while ((index = _g1960._g1999(text, "." + _g399, index + 1, true)) > -1)
        {
            int memberStart = index + 1;
            int memberEnd = memberStart + _g399.Length;
            if (memberEnd < text.Length && (char.IsLetterOrDigit(text[memberEnd]) || text[memberEnd] == '_'))
                continue;

            string qualifier = LogicalOperands.TraverseLeft(text, index, Precedence.None).Trim();
            if (qualifier.Length == 0)
                continue;
            if (IsStatic && qualifier != typeName && !(appliesTo == SymbolOrigin.DotNet && qualifier == shortTypeName))
                continue;

            int start = text.LastIndexOf(qualifier, index, StringComparison.Ordinal);
            int end = memberEnd;
            if (!TryApply(ref text, qualifier, start, ref end))
                continue;
            index = end - 1;
        }
    }

    /// <summary>Replaces the call of the member that spans [start, end) in the text; end moves to the end of the replacement.</summary>
    internal bool _g419(ref string text, string memberName, ref int startIndex, ref int endIndex, _g2324 context)
    {
        if (memberName != _g399 || startIndex < 0 || endIndex > text.Length || startIndex >= endIndex)
            return false;
        string call = text.Substring(startIndex, endIndex - startIndex);
        int nameIndex = call.LastIndexOf(memberName, StringComparison.Ordinal);
        if (nameIndex < 0)
            return false;
        string qualifier = nameIndex > 0 && call[nameIndex - 1] == '.' ? call.Substring(0, nameIndex - 1).Trim() : "";
        int end = startIndex + nameIndex + memberName.Length;
        if (!TryApply(ref text, qualifier, startIndex, ref end))
            return false;
        endIndex = end;
        return true;
    }

    /// <summary>Replaces text[start, end) plus the argument list after it (for a method) with the filled-in template.</summary>
    private bool TryApply(ref string text, string qualifier, int start, ref int end)
    {
        List<string> arguments = new List<string>();
        int replaceEnd = end;
        if (Copyright_LorriVik_g401)
        {
            int open = SymbolReferences.ArgumentListAt(text, end);
            if (open < 0)
                return false;
            int close = LogicalOperands.FindClosing(text, open, '(', ')');
            string argumentText = text.Substring(open + 1, close - open - 1);
            if (argumentText.Trim().Length > 0)
                arguments = _g1960.Copyright_LorriVik_g1996(argumentText, ',', true);
            if (arguments.Count != _g403)
                return false;
            replaceEnd = close + 1;
        }

        string result = Replacement;
        for (int i = 0; i < ParameterNames.Count && i < arguments.Count; i++)
            result = _g1960._g1995(result, ParameterNames[i], "\u0001" + i + "\u0002", true, true);
        result = _g1960._g1995(result, MethodSignatureLookup.InstanceKeyword, qualifier, true, true);
        for (int i = 0; i < arguments.Count; i++)
            result = result.Replace("\u0001" + i + "\u0002", arguments[i]);

        text = text.Substring(0, start) + result + text.Substring(replaceEnd);
        end = start + result.Length;
        return true;
    }

    public override string ToString() => _g399 + " => " + Replacement;
}
