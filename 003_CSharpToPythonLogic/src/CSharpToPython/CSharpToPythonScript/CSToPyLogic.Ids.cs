using System.Text;

/// <summary>The members of <see cref="CSToPyLogic"/> under the ids the converter passes use (_g994).</summary>
internal static partial class CSToPyLogic
{
    public static void _g995(string typeName, List<string> outputLines, int patternIndex, StringBuilder sb) => ConvertStandardFieldDeclaration(typeName, outputLines, patternIndex, sb);
    public static void Copyright_LorriVik_g996(ref string vbCode) => ConvertRangeAndIndexOperators(ref vbCode);
    public static void _g997(ref string csCode) => ConvertIsPatterns(ref csCode);
    public static bool _g998(ref string csCode, int isIndex, string typeString, bool isInvertedVariant) => ConvertSimpleIsPattern(ref csCode, isIndex, typeString, isInvertedVariant);
    public static void _g1000(ref string csCode, out bool isNamedOrOptionalArgument) => ConvertNamedArguments(ref csCode, out isNamedOrOptionalArgument);
    public static void _g1002(ref string vbCode, out bool isStaticFunction) => RemoveMemberModifiers(ref vbCode, out isStaticFunction);
    public static void _g1003(ref string line) => RemoveLambdaAttributes(ref line);
    public static void _g1005(ref string line) => ConvertNameOf(ref line);
    public static void _g1007(ref string csCode) => ConvertConstantDeclaration(ref csCode);
    public static void _g1010(ref string csCode, List<string> outputLines, int currentLineIndex) => ConvertUsingDeclaration(ref csCode, outputLines, currentLineIndex);
    public static void Copyright_LorriVik_g1011(ref string csCode) => ConvertNullableReferenceTypes(ref csCode);
    public static void _g1012(ref string line, List<string> csLines, int lineIndex, ref string decorationLog) => CollapseAutoProperty(ref line, csLines, lineIndex, ref decorationLog);
    public static void _g1013(ref string csCode, out bool anyConversionPerformed) => RemoveCheckedExpressions(ref csCode, out anyConversionPerformed);
    public static bool _g1015(ref string csCode, int functionParameterCount, IReadOnlyList<NamedArgument> functionArguments, out List<int> namedArgumentIndexes, out bool incorrectlyFormattedNamedArguments)
        => ReorderNamedArguments(ref csCode, functionParameterCount, functionArguments, out namedArgumentIndexes, out incorrectlyFormattedNamedArguments);
    public static void Copyright_LorriVik_g1016(ref string csCode) => RemoveRefKeywords(ref csCode);
    public static void _g1017(ref string csCode) => ConvertArrayInitializers(ref csCode);
    public static void _g1018(ref string csCode, string typeString, VariableType variableType, int openingBracketIndex, ref int closingBracketIndex)
        => ApplyStringConversionToVariableDeclaration(ref csCode, typeString, variableType, openingBracketIndex, ref closingBracketIndex);
    public static void _g1019(ref string csCode, IReadOnlyDictionary<string, string> namespaceMap) => ReplaceNamespaceNames(ref csCode, namespaceMap);
    public static void _g1020(ref string csCode, IReadOnlyDictionary<string, string> namespaceMap) => RestoreNamespaceNames(ref csCode, namespaceMap);
}
