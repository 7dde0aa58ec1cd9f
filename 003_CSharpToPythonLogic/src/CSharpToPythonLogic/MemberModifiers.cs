/// <summary>The modifier keywords of a member declaration ("public static readonly").</summary>
internal sealed class MemberModifiers
{
    private readonly HashSet<string> _words;

    public MemberModifiers(string modifiers)
    {
        Text = (modifiers ?? "").Trim();
        // Splits on single spaces and drops empty entries, so runs of spaces give no empty words.
        // Ordinal matching means "Static" is not "static".
        _words = new HashSet<string>(Text.Split(' ', StringSplitOptions.RemoveEmptyEntries), StringComparer.Ordinal);
    }

    public string Text { get; }

    /// <summary>
    /// A const counts as both static and read-only.
    /// </summary>
    public bool IsStatic => _words.Contains("static") || _words.Contains("const");

    public bool IsReadOnly => _words.Contains("readonly") || _words.Contains("const");

    public override string ToString() => Text;
}
