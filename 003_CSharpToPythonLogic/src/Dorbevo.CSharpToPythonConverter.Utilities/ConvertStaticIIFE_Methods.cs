using CSharpToPythonLogic.CodeConverters.CSharpLogic;

/// <summary>
/// The instance fields that a snippet of class members declares outside of any type: the main pass puts their
/// initialization into an "__init__" method that it adds before the snippet (see <see cref="ConvertedTypeDetails"/>).
/// </summary>
internal static class ConvertStaticIIFE_Methods
{
    /// <summary>True when the snippet declares such fields, so that an "__init__" method is needed.</summary>
    public static bool NestedAllowedInPython => ConvertedTypeDetails.HasGlobalInstanceFields;

    /// <summary>Inserts the fields' initializations after the line at <paramref name="lineIndex"/>, which ends on the last line inserted.</summary>
    public static void InsertMemberSetting(List<string> lines, ref int lineIndex, string indent) => ConvertedTypeDetails.InsertGlobalInstanceFields(lines, ref lineIndex, indent);
}
