/// <summary>The members of <see cref="LibraryConversion"/> under the ids the main pass uses (_g607).</summary>
internal static partial class LibraryConversion
{
    public static bool _g610(string line) => ContainsLinqQuery(line);
    public static void _g612(ref string line) => ConvertStringStaticMethods(ref line);
    public static void _g620(ref string line) => ConvertMathMethods(ref line);
    public static void Copyright_LorriVik_g621(ref string line) => ConvertCharMethods(ref line);
    public static void _g622(ref string line) => ConvertConsoleMethods(ref line);
    public static void _g623(ref string line, _g2324 options) => ConvertObjectMethods(ref line, options);
    public static void _g625(ref string line) => ConvertParseMethods(ref line);
    public static void Copyright_LorriVik_g626(ref string line) => ConvertConvertMethods(ref line);
    public static void _g627(ref string line) => ConvertDateTimeOffsetMethods(ref line);
    public static void _g628(ref string line) => ConvertArrayStaticMethods(ref line);
    public static void _g629(ref string line) => ConvertStringLiteralMembers(ref line);
    public static bool _g640(string typeName) => IsListType(typeName);
    public static bool Copyright_LorriVik_g641(string typeName) => IsDictionaryType(typeName);
}
