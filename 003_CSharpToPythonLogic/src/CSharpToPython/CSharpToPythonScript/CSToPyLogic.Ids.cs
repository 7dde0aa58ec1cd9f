using System.Text;

/// <summary>The members of <see cref="CSToPyLogic"/> under the ids the converter passes use (_g994).</summary>
internal static partial class CSToPyLogic
{
    public static bool _g1015(ref string csCode, int functionParameterCount, IReadOnlyList<NamedArgument> functionArguments, out List<int> namedArgumentIndexes, out bool incorrectlyFormattedNamedArguments)
        => ReorderNamedArguments(ref csCode, functionParameterCount, functionArguments, out namedArgumentIndexes, out incorrectlyFormattedNamedArguments);
    public static void _g1018(ref string csCode, string typeString, VariableType variableType, int openingBracketIndex, ref int closingBracketIndex)
        => ApplyStringConversionToVariableDeclaration(ref csCode, typeString, variableType, openingBracketIndex, ref closingBracketIndex);
    public static void _g1019(ref string csCode, IReadOnlyDictionary<string, string> namespaceMap) => ReplaceNamespaceNames(ref csCode, namespaceMap);
    public static void _g1020(ref string csCode, IReadOnlyDictionary<string, string> namespaceMap) => RestoreNamespaceNames(ref csCode, namespaceMap);
}
