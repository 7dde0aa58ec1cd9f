/// <summary>Field declarations met by the analysis passes.</summary>
internal static class FieldDeclarationParser
{
    /// <summary>Records the fields a declaration declares (see <see cref="VariableDeclarations.ReadFieldDeclaration"/>).</summary>
    public static void ParseFields(ref string line, bool recordOnly, List<string> lines, ref int lineIndex, LineConverter converter, out bool stopProcessing, out string typeHint)
        => VariableDeclarations.ReadFieldDeclaration(ref line, recordOnly, lines, ref lineIndex, converter, out stopProcessing, out typeHint);
}
