/// <summary>The main pass's names for the tidying of type headers (see <see cref="CharClassCore"/>).</summary>
internal static class _g2248
{
    public static void _g2249(ref string header, bool keepStatic) => CharClassCore.RemoveModifiers(ref header, keepStatic);

    public static void _g2250(ref string header) => CharClassCore.CleanUp(ref header);
}
