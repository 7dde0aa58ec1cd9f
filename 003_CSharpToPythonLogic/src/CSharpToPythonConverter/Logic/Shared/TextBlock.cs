namespace CSharpToPythonLogic;

/// <summary>
/// A region of a statement (from <see cref="StartIndex"/> to <see cref="EndIndex"/>) that conversions may change, with
/// what kind of text it is and whether a change may reach past its ends.
/// </summary>
internal sealed class TextBlock
{
    public TextBlock(string text, bool isLiteral, bool isCode, bool isComment, int startIndex, int endIndex, bool startsOutside, bool endsOutside, bool isMultiline)
    {
        Text = text ?? "";
        IsLiteral = isLiteral;
        IsCode = isCode;
        IsComment = isComment;
        StartIndex = startIndex;
        EndIndex = endIndex;
        StartsOutside = startsOutside;
        EndsOutside = endsOutside;
        IsMultiline = isMultiline;
    }

    /// <summary>The text of the region.</summary>
    public string Text { get; }

    public bool IsLiteral { get; }

    public bool IsCode { get; }

    public bool IsComment { get; }

    public int StartIndex { get; }

    /// <summary>The index just past the region; -1 for the end of <see cref="Text"/>.</summary>
    public int EndIndex { get; }

    /// <summary>Whether a change may start before the region.</summary>
    public bool StartsOutside { get; }

    /// <summary>Whether a change may end after the region.</summary>
    public bool EndsOutside { get; }

    /// <summary>Whether a change may span several lines.</summary>
    public bool IsMultiline { get; }

    /// <summary>Whether the part of <paramref name="statement"/> from <paramref name="start"/> to <paramref name="end"/> may be converted as code of this region.</summary>
    public bool Allows(string statement, int start, int end)
    {
        if (!IsCode || IsLiteral || IsComment)
            return false;

        int regionEnd = EndIndex > -1 ? EndIndex : StartIndex + Text.Length;
        if (start < StartIndex && !StartsOutside)
            return false;
        if (end > regionEnd && !EndsOutside)
            return false;

        if (!IsMultiline && start >= 0 && end <= statement.Length && end > start && statement.IndexOfAny(new[] { '\r', '\n' }, start, end - start) > -1)
            return false;

        return true;
    }
}
