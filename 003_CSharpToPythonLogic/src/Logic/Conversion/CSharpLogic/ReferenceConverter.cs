using System.Text;

/// <summary>
/// Qualifies references to members of the current class that the code writes without a qualifier: Python reaches a
/// class member only through "self" or, where there is no instance (a static method), through the class.
/// </summary>
internal sealed class ReferenceConverter
{
    public static ReferenceConverter Instance { get; } = new ReferenceConverter();

    private ReferenceConverter()
    {
    }

    /// <summary>
    /// Puts "self." (or, in a static context, the name of the current class and ".") before the member reference or call
    /// at <paramref name="index"/>, unless it is qualified already or is the setter's "value" in a property setter.
    /// </summary>
    public void ConvertMemberCall(ref string code, int index, string scope, bool inPropertySetter, StringBuilder output, List<string> lines,
        int lineIndex, ref int lineOffset, bool isStaticContext, ResourcesState resources)
    {
        string name = IdentifierScanning.IdentifierAt(code, index);
        // No identifier at index, or one reached through a dot (e.g. "obj.Name"), is left as it
        // is.
        if (name.Length == 0 || IdentifierScanning.FollowsDot(code, index))
            return;

        // In a setter, "value" is the implicit parameter, not a member.
        if (inPropertySetter && name == Keywords.Value)
            return;

        string qualifier;
        if (isStaticContext)
        {
            // The state passed in is used when non-null; otherwise the current context is used.
            ConversionContext context = resources ?? ConversionContext.Current;
            qualifier = context.GetCurrentClassName();
            // Without a known class name, the reference stays unqualified.
            if (qualifier.Length == 0)
                return;
        }
        else
        {
            qualifier = Keywords.Self;
        }

        // The text after index moves right by the qualifier length plus one, e.g. 5 for "self.".
        // Positions held past index must allow for that.
        code = code.Insert(index, qualifier + ".");
    }
}
