/*
 * Gathers the pieces of one type that arrive as separate parts and writes them back as a single
 * declaration. The constructor takes the first part, and Merge folds in each later part's header,
 * imports, base types and members. GetCode then builds the text: outer imports, namespace
 * openings, inner imports, the type header with its base list, the members, and the closing
 * braces. GetCode pops the namespace stack, so only its first call writes namespace blocks.
 */
using System.Text;

public sealed partial class CombinedSourceFile
{
    private readonly List<string> _importLines;
    private readonly List<string> _innerImportLines;
    private readonly List<string> _baseTypes;
    private readonly Encoding _encoding;
    private readonly string _filePath;
    private readonly TypeCategory _language;
    private readonly Stack<string> _namespaces;
    private readonly List<string> _members;
    private string _typeHeader;
    private string _typeName;
    private string _typeSuffix;
    private bool _baseTypeMoved;

    public CombinedSourceFile(TypeCategory language, string typeHeader, string typeName, string typeSuffix, List<string> importLines, List<string> innerImportLines,
        string baseTypes, List<string> members, Stack<string> namespaces, string filePath, Encoding encoding)
    {
        _language = language;
        _typeHeader = typeHeader;
        _typeName = typeName;
        _typeSuffix = typeSuffix;
        _importLines = new List<string>(importLines);
        _innerImportLines = new List<string>(innerImportLines);
        _members = new List<string>(members);
        // new Stack<string>(namespaces) pushes items in the source's top-first enumeration order,
        // so this copy pops them in reverse. If namespaces would pop Inner then Outer, GetCode
        // opens Outer first.
        _namespaces = new Stack<string>(namespaces);
        _filePath = filePath;
        _encoding = encoding;

        _baseTypes = new List<string>();
        // An empty baseTypes string leaves the list empty, which GetCode writes as no base list.
        if (baseTypes.Length > 0)
        {
            foreach (string baseType in LineScanner.SplitOutsideLiterals(baseTypes, ',', false))
                _baseTypes.Add(baseType.Trim());
        }
    }

    public void Merge(string typeHeader, string typeName, string typeSuffix, List<string> importLines, List<string> innerImportLines,
        string baseTypes, List<string> members)
    {
        // The longer trimmed header wins. The name and suffix are only filled in while still
        // empty, so the first non-empty ones are kept.
        if (typeHeader.Trim().Length > _typeHeader.Trim().Length)
            _typeHeader = typeHeader;

        if (_typeName.Length == 0)
            _typeName = typeName;
        if (_typeSuffix.Length == 0)
            _typeSuffix = typeSuffix;

        foreach (string s in importLines)
        {
            // this check is for whitespace lines added when combining lines of code post member removal.
            if (s.Length == 0 || LineScanner.OccursAt(s, 0, LineComments.Marker,
                true, true) || !_importLines.Contains(s))
            {
                // Lines already seen are dropped, but empty lines and lines that
                // LineScanner.OccursAt finds opening with LineComments.Marker are always appended.
                _importLines.Add(s);
            }
        }

        foreach (string s in innerImportLines)
        {
            //this check is for whitespace lines added when combining lines of code post member removal.
            if (s.Length == 0 || LineScanner.OccursAt(s, 0, LineComments.Marker,
                true, true) || !_innerImportLines.Contains(s))
            {
                _innerImportLines.Add(s);
            }
        }

        if (baseTypes.Length > 0)
        {
            foreach (string baseType in LineScanner.SplitOutsideLiterals(baseTypes, ',', false))
            {
                if (!_baseTypes.Contains(baseType.Trim()))
                {
                    // A new base type may go to the front only once, and only when a base list
                    // already exists. This happens when LogicHeaders.IsInterfaceType, given
                    // numChars type arguments, says the current first entry is an interface and
                    // the new one is not; otherwise the new type is appended.
                    if (!_baseTypeMoved && _baseTypes.Count > 0)
                    {
                        int numChars;
                        // numChars is TypeArgumentLists.Count of the trailing type-argument list
                        // when the base type ends with '>', and 0 for a plain name.
                        if (LineScanner.EndsAt(baseType, baseType.Length - 1, '>', true))
                        {
                            int startLocation = baseType.LastIndexOf('>');
                            int typeParamStartLocation = BracketMatcher.FindTypeArgumentsOpen(baseType, startLocation);
                            if (typeParamStartLocation > -1)
                                numChars = TypeArgumentLists.Count(baseType.Substring(typeParamStartLocation).TrimEnd());
                            else
                                numChars = 0;
                        }
                        else
                            numChars = 0;

                        if (LogicHeaders.IsInterfaceType(_baseTypes[0], numChars) && !LogicHeaders.IsInterfaceType(baseType, numChars))
                        {
                            _baseTypes.Insert(0, baseType);
                            _baseTypeMoved = true;
                        }
                        else
                            _baseTypes.Add(baseType.Trim());
                    }
                    else
                        _baseTypes.Add(baseType.Trim());
                }
            }
        }

        // A "\r\n" entry separates each merged part's members from the earlier ones.
        _members.Add("\r\n");
        _members.AddRange(members);
    }

    public string GetCode(string code, out string filePath,
        out Encoding encoding)
    {
        int originalCount = _namespaces.Count;
        StringBuilder converted_code = new StringBuilder();
        foreach (string importLine in _importLines)
            converted_code.Append("\r\n" + importLine);

        int i = 0;
        while (_namespaces.Count > 0)
        {
            string namespaceName = _namespaces.Pop();
            i++;
            string indentationStr;
            // The first namespace popped is written with no indentation and each later one a level
            // deeper, each with its own opening brace.
            if (i == 1)
                indentationStr = "";
            else
                indentationStr = LineScanner.IndentationForLevel(i - 1);
            converted_code.Append("\r\n" + indentationStr + "namespace " + namespaceName);
            converted_code.Append("\r\n" + indentationStr + "{");
        }

        if (_innerImportLines.Count > 0)
        {
            // In Java-to-Python mode, a blank line separates the inner imports from a non-empty
            // last outer import.
            if (ProductFileType.IsJavaToPython && _importLines.Count > 0 && _importLines[_importLines.Count - 1].Length > 0)
                converted_code.Append("\r\n");
            foreach (string importLine in _innerImportLines)
                converted_code.Append("\r\n" + importLine);
        }

        converted_code.Append("\r\n" + _typeHeader);
        converted_code.Append(_typeName);
        string indentation = LineScanner.Indentation(_typeHeader);
        // Base types are joined as ": A, B" after the type name and before the suffix.
        if (_baseTypes.Count > 0)
        {
            converted_code.Append(": ");
            for (int j = 0; j < _baseTypes.Count; j++)
            {
                if (j > 0)
                    converted_code.Append(", ");
                converted_code.Append(_baseTypes[j]);
            }
        }
        converted_code.Append(_typeSuffix);
        converted_code.Append("\r\n" + indentation + "{");

        foreach (string member in _members)
            converted_code.Append("\r\n" + member);

        converted_code.Append("\r\n" + indentation + "}");

        // Closing braces run from the deepest level back to none. With two namespaces, the first
        // is indented one level and the second not at all.
        for (int j = 1; j <= originalCount; j++)
        {
            string indentationStr;
            if (j == originalCount)
                indentationStr = "";
            else
                indentationStr = LineScanner.IndentationForLevel(originalCount - j);
            converted_code.Append("\r\n" + indentationStr + "}");
        }

        filePath = _filePath;
        encoding = _encoding;

        return converted_code.ToString();
    }
}
