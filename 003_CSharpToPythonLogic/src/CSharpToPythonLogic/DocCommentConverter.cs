using System.Text;

/// <summary>
/// XML documentation comment lines made plain comments for Python: the markup goes, its meaning stays in the text
/// ("<c>&lt;param name="count"&gt;How many.&lt;/param&gt;</c>" becomes ":param count: How many.").
/// </summary>
internal static class DocCommentConverter
{
    /// <summary>
    /// Ordinal lookup. A langword missing from this table is kept as written.
    /// </summary>
    private static readonly Dictionary<string, string> LangwordValues = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["null"] = "None", ["true"] = "True", ["false"] = "False", ["this"] = "self", ["base"] = "super()"
    };

    /// <summary>
    /// Converts a documentation comment line ("/// ...") to a comment line ("// ...", which the final pass turns into
    /// '#'): <c>&lt;param name="x"&gt;</c> becomes ":param x:", <c>&lt;typeparam name="T"&gt;</c> ":type T:",
    /// <c>&lt;returns&gt;</c> ":return:", <c>&lt;exception cref="E"&gt;</c> ":raises E:", <c>&lt;value&gt;</c> "Value:",
    /// <c>&lt;example&gt;</c> "Example:", <c>&lt;remarks&gt;</c> "Remarks:", <c>&lt;seealso cref="X"/&gt;</c> "See also: X";
    /// references (<c>&lt;see cref="X"/&gt;</c>, <c>&lt;paramref name="x"/&gt;</c>) become their names, keywords
    /// (<c>&lt;see langword="null"/&gt;</c>) their Python forms, the other tags go and the XML entities are decoded.
    /// Other comment lines are left as they are. <paramref name="comment"/> is the line's trailing comment, which the
    /// caller writes after it: a link's address (<c>&lt;see href="..."&gt;</c>) goes there, the link's text stays.
    /// </summary>
    public static void Convert(ref string line, ref string comment)
    {
        if (!DocumentationComments.IsDocumentationLine(line))
            return;

        string indentation = LineScanner.Indentation(line);
        // IsDocumentationLine has already required "///", so Substring(3) only removes those three
        // slashes.
        string content = line.TrimStart().Substring(3);
        StringBuilder text = new StringBuilder(content.Length);
        List<string> addresses = new List<string>();

        int position = 0;
        while (position < content.Length)
        {
            char c = content[position];
            int tagEnd = c == '<' ? content.IndexOf('>', position) : -1;
            // A '<' that is not followed by a letter or '/' (as in "a < b"), or that has no later
            // '>', stays as plain text.
            if (tagEnd == -1 || !IsTag(content, position))
            {
                text.Append(c);
                position++;
                continue;
            }

            string tag = content.Substring(position + 1, tagEnd - position - 1).Trim();
            // Addresses of non-self-closing <see href> tags are collected here and leave the line.
            text.Append(ConvertTag(tag, addresses));
            position = tagEnd + 1;
        }

        // Entities are decoded only after tag conversion, so an "&lt;" in the text cannot be read
        // as the start of a tag.
        string converted = DecodeEntities(text.ToString());
        // Removed tags and inserted spaces can leave runs of white space; these are collapsed.
        LineScanner.CollapseWhiteSpace(ref converted);
        // The "//" form is what the final pass turns into '#'.
        line = indentation + "// " + converted.Trim();

        foreach (string address in addresses)
            comment = comment.Length > 0 ? comment + " " + address : address;
    }

    private static bool IsTag(string content, int position)
    {
        return position + 1 < content.Length && (char.IsLetter(content[position + 1]) || content[position + 1] == '/');
    }

    private static string ConvertTag(string tag, List<string> addresses)
    {
        bool isClosing = tag.StartsWith('/');
        string element = IdentifierScanning.IdentifierAt(tag.TrimStart('/'), 0);
        string name = AttributeValue(tag, "name");
        string reference = CrefName(AttributeValue(tag, "cref"));

        // Closing tags vanish, except "</para>", which becomes a space so that paragraphs don't
        // run together.
        if (isClosing)
            return element == "para" ? " " : "";

        switch (element)
        {
            case "param":
                return ":param " + name + ": ";
            case "typeparam":
                return ":type " + name + ": ";
            case "returns":
                return ":return: ";
            case "exception":
                return ":raises " + reference + ": ";
            case "value":
                return "Value: ";
            case "example":
                return "Example: ";
            case "remarks":
                return "Remarks: ";
            case "seealso":
                return "See also: " + (reference.Length > 0 ? reference : AttributeValue(tag, "href"));
            case "paramref":
            case "typeparamref":
                return name;
            case "see":
                string keyword = AttributeValue(tag, "langword");
                if (keyword.Length > 0)
                    return LangwordValues.TryGetValue(keyword, out string pythonKeyword) ? pythonKeyword : keyword;
                string address = AttributeValue(tag, "href");
                if (address.Length > 0)
                {
                    // "<see href="u">text</see>" keeps its text inline and moves the address to
                    // the trailing comment. The self-closing form has no text, so its address
                    // stays inline.
                    if (!tag.EndsWith('/'))
                    {
                        addresses.Add(address);
                        return "";
                    }
                    return address;
                }
                return reference;
            case "para":
            case "br":
                return " ";
            default:
                return "";
        }
    }

    /// <summary>The value of the attribute in the tag ("" when the tag has none).</summary>
    private static string AttributeValue(string tag, string attribute)
    {
        int index = 0;
        while ((index = tag.IndexOf(attribute, index, StringComparison.Ordinal)) > -1)
        {
            int afterName = index + attribute.Length;
            // The name must follow white space. This keeps the element name or a longer attribute
            // name containing it from matching.
            bool startsWord = index > 0 && char.IsWhiteSpace(tag[index - 1]);
            int equalsIndex = afterName;
            while (equalsIndex < tag.Length && char.IsWhiteSpace(tag[equalsIndex]))
                equalsIndex++;
            if (startsWord && equalsIndex < tag.Length && tag[equalsIndex] == '=')
            {
                int quoteIndex = equalsIndex + 1;
                while (quoteIndex < tag.Length && char.IsWhiteSpace(tag[quoteIndex]))
                    quoteIndex++;
                if (quoteIndex < tag.Length && (tag[quoteIndex] == '"' || tag[quoteIndex] == '\''))
                {
                    // The closing quote must match the opening one. An unclosed value falls
                    // through, and the search goes on.
                    int closeQuote = tag.IndexOf(tag[quoteIndex], quoteIndex + 1);
                    if (closeQuote > -1)
                        return tag.Substring(quoteIndex + 1, closeQuote - quoteIndex - 1).Trim();
                }
            }
            index = afterName;
        }
        return "";
    }

    /// <summary>A cref as a name: "T:System.String" is "System.String", "List{T}" is "List[T]", a method loses its parameter list.</summary>
    private static string CrefName(string cref)
    {
        string name = cref;
        // Strips a one-letter kind prefix such as "T:" or "M:".
        if (name.Length > 2 && name[1] == ':')
            name = name.Substring(2);
        int parenIndex = name.IndexOf('(');
        // A method cref "M:N.F(System.Int32)" keeps only "N.F".
        if (parenIndex > 0)
            name = name.Substring(0, parenIndex);
        return name.Replace('{', '[').Replace('}', ']');
    }

    private static string DecodeEntities(string text)
    {
        // "&amp;" is replaced last, so "&amp;lt;" becomes "&lt;" and not "<".
        return text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
    }
}
