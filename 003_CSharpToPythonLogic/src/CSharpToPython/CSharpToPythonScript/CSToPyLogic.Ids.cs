using System.Text;

/// <summary>The members of <see cref="CSToPyLogic"/> under the ids the converter passes use (CSToPyLogic).</summary>
internal static partial class CSToPyLogic
{
    /// <summary>
    /// Both forward to the namespace rename. Pass the same map to each so that a restore matches
    /// its replace.
    /// </summary>
    public static void _g1019(ref string csCode, IReadOnlyDictionary<string, string> namespaceMap) => ReplaceNamespaceNames(ref csCode, namespaceMap);
    public static void _g1020(ref string csCode, IReadOnlyDictionary<string, string> namespaceMap) => RestoreNamespaceNames(ref csCode, namespaceMap);
}
