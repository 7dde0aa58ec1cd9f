/// <summary>Output text and names of the main pass: the Python indent unit, generated names, and the XML element helpers of the settings files.</summary>
internal static class OutputText
{
    /// <summary>Value of the first element named element between start and end of xml (see <see cref="XmlHelpers"/>).</summary>
    public static string XmlElementValue(string xml, string element, int start, int end) => XmlHelpers.GetElementValue(xml, element, start, end);

    /// <summary>name made valid as an XML element name.</summary>
    public static string ValidXmlElementName(string name) => XmlHelpers.ModifyElementNameIfInvalid(name);

    /// <summary>One level of Python indentation.</summary>
    public static string Indent => Options.Formatting.INDENT;

    /// <summary>The method that initializes the instance fields of a class with several constructors; each constructor calls it.</summary>
    public static string FieldInitializerMethod { get; } = "_initialize_instance_fields";

    /// <summary>A new temporary variable name, unique within the conversion.</summary>
    public static string NewTempVariable => KeywordMapper.UniqueName("temp_var");
}
