using System.Text;

/// <summary>Reading the simple XML written by the settings stores (options, user settings): no attributes, no escaping.</summary>
internal static class XmlHelpers
{
    /// <summary>
    /// The text between &lt;element&gt; and &lt;/element&gt;, for the first such element that opens at or after startIndex
    /// and before endIndex (typically the closing tag of the enclosing node); "" if there is none or it is empty (&lt;element/&gt;).
    /// </summary>
    public static string GetElementValue(string xml, string element, int startIndex, int endIndex)
    {
        if (string.IsNullOrEmpty(xml) || string.IsNullOrEmpty(element))
            return "";

        if (startIndex < 0)
            startIndex = 0;
        if (endIndex < 0 || endIndex > xml.Length)
            endIndex = xml.Length;
        if (startIndex >= endIndex)
            return "";

        string openTag = "<" + element + ">";
        string closeTag = "</" + element + ">";

        int openIndex = xml.IndexOf(openTag, startIndex, endIndex - startIndex, StringComparison.Ordinal);
        if (openIndex == -1)
            return "";

        int valueStart = openIndex + openTag.Length;
        int closeIndex = xml.IndexOf(closeTag, valueStart, StringComparison.Ordinal);
        if (closeIndex == -1 || closeIndex > endIndex)
            return "";

        return xml.Substring(valueStart, closeIndex - valueStart);
    }

    /// <summary>
    /// A valid XML element name for a setting key: characters other than letters, digits, '_', '-' and '.' become '_',
    /// and a name that does not start with a letter or '_' gets a leading '_'.
    /// </summary>
    public static string ModifyElementNameIfInvalid(string name)
    {
        if (string.IsNullOrEmpty(name))
            return "_";

        StringBuilder result = new StringBuilder(name.Length + 1);
        if (!char.IsLetter(name[0]) && name[0] != '_')
            result.Append('_');

        foreach (char c in name)
        {
            if (char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.')
                result.Append(c);
            else
                result.Append('_');
        }

        return result.ToString();
    }
}
