/// <summary>An indexer of a type: its name ("Item" unless IndexerName says otherwise), its parameters and its type.</summary>
internal sealed class IndexerInfo
{
    public string Name { get; }
    public int ParameterCount { get; }
    public int RequiredParameterCount { get; }
    /// <summary>The indexer's type as C# writes it.</summary>
    public string TypeName { get; }
    /// <summary>The position of the type's generic parameter that is the indexer's type; -1 when it is none.</summary>
    public int GenericPosition { get; }
    public bool HasParamArray { get; }
    public bool IsStatic { get; }

    public IndexerInfo(string name, int parameterCount, int requiredParameterCount, string typeName, int genericPosition,
        bool hasParamArray, bool isStatic)
    {
        Name = name;
        ParameterCount = parameterCount;
        RequiredParameterCount = requiredParameterCount;
        TypeName = typeName;
        GenericPosition = genericPosition;
        HasParamArray = hasParamArray;
        IsStatic = isStatic;
    }

    /// <summary>
    /// Writes the indexer where the access (expression from start to end, accessText before this call) uses it by its
    /// name, "x.Item(i)", "x.get_Item(i)" or "x.Item[i]", as a Python subscript "x[i]"; end follows the change.
    /// </summary>
    public void Convert(ref string expression, string accessText, ref int start, ref int end)
    {
        if (accessText.IndexOf(Name, StringComparison.Ordinal) == -1 || start < 0 || end > expression.Length)
        {
            return;
        }
        ConvertSpelling(ref expression, "get_" + Name, start, ref end);
        ConvertSpelling(ref expression, Name, start, ref end);
    }

    private void ConvertSpelling(ref string expression, string spelling, int start, ref int end)
    {
        int position = start;
        while (position < end)
        {
            int index = StringHelper.IndexOfWord(expression, spelling, position, true);
            if (index == -1 || index >= end)
            {
                return;
            }
            position = index + spelling.Length;
            if (index == 0 || expression[index - 1] != '.')
            {
                continue;
            }
            int openIndex = position;
            while (openIndex < end && char.IsWhiteSpace(expression[openIndex]))
            {
                openIndex++;
            }
            if (openIndex >= end || (expression[openIndex] != '(' && expression[openIndex] != '['))
            {
                continue;
            }
            int closeIndex = BracketHelper.FindClosingBracket(expression, openIndex);
            if (closeIndex == -1 || closeIndex >= end)
            {
                continue;
            }
            string arguments = expression.Substring(openIndex + 1, closeIndex - openIndex - 1);
            int argumentCount = arguments.Trim().Length == 0 ? 0 : StringHelper.SplitTopLevel(arguments, ',', false).Count;
            if (argumentCount < RequiredParameterCount || (argumentCount > ParameterCount && !HasParamArray))
            {
                continue;
            }
            string subscript = "[" + arguments.Trim() + "]";
            expression = expression.Substring(0, index - 1) + subscript + expression.Substring(closeIndex + 1);
            end += subscript.Length - (closeIndex + 1 - (index - 1));
            position = index - 1 + subscript.Length;
        }
    }
}
