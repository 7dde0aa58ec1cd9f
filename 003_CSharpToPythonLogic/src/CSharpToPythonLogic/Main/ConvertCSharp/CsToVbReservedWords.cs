/// <summary>
/// The words of the target language that C# code may use as identifiers but the target reserves: the first pass
/// writes them with '@' so that the later passes rename them.
/// </summary>
internal static class CsToVbReservedWords
{
    private static readonly string[] VisualBasicWords =
    (
        "AddHandler AddressOf Alias And AndAlso As Boolean ByRef Byte ByVal Call Case Catch CBool CByte CChar CDate CDbl " +
        "CDec Char CInt Class CLng CObj Const Continue CSByte CShort CSng CStr CType CUInt CULng CUShort Date Decimal Declare " +
        "Default Delegate Dim DirectCast Do Double Each Else ElseIf End EndIf Enum Erase Error Event Exit False Finally For " +
        "Friend Function Get GetType GetXMLNamespace Global GoSub GoTo Handles If Implements Imports In Inherits Integer " +
        "Interface Is IsNot Let Lib Like Long Loop Me Mod Module MustInherit MustOverride MyBase MyClass NameOf Namespace " +
        "Narrowing New Next Not Nothing NotInheritable NotOverridable Object Of On Operator Option Optional Or OrElse " +
        "Overloads Overridable Overrides ParamArray Partial Private Property Protected Public RaiseEvent ReadOnly ReDim REM " +
        "RemoveHandler Resume Return SByte Select Set Shadows Shared Short Single Static Step Stop String Structure Sub " +
        "SyncLock Then Throw To True Try TryCast TypeOf UInteger ULong UShort Using Variant Wend When While Widening With " +
        "WithEvents WriteOnly Xor"
    ).Split(' ');

    private static readonly List<string> PythonWords = BuildPythonWords();

    private static readonly HashSet<string> CaseInsensitiveWords = BuildCaseInsensitiveWords();

    /// <summary>The reserved words of Visual Basic, all of which clash with C# identifiers when VB is the target.</summary>
    public static IReadOnlyList<string> AllReservedWords => VisualBasicWords;

    /// <summary>The Python keywords that are neither reserved nor contextual C# keywords, so may be C# identifiers.</summary>
    public static IReadOnlyList<string> ReservedWords => PythonWords;

    /// <summary>The reserved words that equal a C# keyword when case is ignored (True and true): these are not escaped.</summary>
    public static IReadOnlySet<string> CaseInsensitiveMatches => CaseInsensitiveWords;

    /// <summary>The literal the first pass writes for a null reference.</summary>
    public static string NullKeyword => AstConversionResources.Null;

    /// <summary>The namespace that starts the qualified names of the built-in types ("System.Int32").</summary>
    public static string BuiltInTypePrefix { get; } = "System.";

    /// <summary>Writes '@' before each word of code that is reserved in the target language, outside string literals.</summary>
    public static void EscapeReservedWords(ref string code)
    {
        IEnumerable<string> words = ProductFileType.TargetIsVB ? VisualBasicWords : PythonWords;

        foreach (string word in words)
        {
            if (CaseInsensitiveWords.Contains(word))
                continue;

            int index = -1;

            while ((index = Utility.IndexOfWord(code, word, index + 1, true)) > -1)
            {
                if (index > 0 && code[index - 1] == '@')
                    continue;

                code = code.Insert(index, "@");
                index++;
            }
        }
    }

    private static List<string> BuildPythonWords()
    {
        List<string> words = new List<string>();

        foreach (string word in PythonKeywords.All)
        {
            if (!AstConversionResources.IsReserved(word) && !AstConversionResources.IsContextual(word))
                words.Add(word);
        }

        return words;
    }

    private static HashSet<string> BuildCaseInsensitiveWords()
    {
        HashSet<string> words = new HashSet<string>(StringComparer.Ordinal);

        foreach (string word in VisualBasicWords)
        {
            string lower = word.ToLowerInvariant();
            if (lower != word && (AstConversionResources.IsReserved(lower) || AstConversionResources.IsContextual(lower)))
                words.Add(word);
        }

        foreach (string word in PythonWords)
        {
            string lower = word.ToLowerInvariant();
            if (lower != word && AstConversionResources.IsReserved(lower))
                words.Add(word);
        }

        return words;
    }
}
