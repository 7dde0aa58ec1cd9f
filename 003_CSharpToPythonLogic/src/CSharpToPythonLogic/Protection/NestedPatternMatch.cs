/*
 * Records where a pattern was found, either inside a nested string (NestedStart/NestedEnd) or
 * inside an ordinary string (StringStart/StringEnd). A value of -1 means that bound was not set.
 * The code-and-pattern constructor asks Languages.Current for the location, and Copy returns a
 * shallow clone.
 */
namespace CSharpToPythonLogic;

// This class holds where a pattern was found within a string or within a string within a string.
internal sealed partial class NestedPatternMatch
{
    public int StringStart { get; private set; } = -1;
    public int StringEnd { get; private set; } = -1;
    public int NestedStart { get; private set; } = -1;
    public int NestedEnd { get; private set; } = -1;

    public NestedPatternMatch() { }

    public NestedPatternMatch(string code, string pattern)
    {
        // The nested search runs first, so when it succeeds the string bounds stay -1 even if a
        // plain string match also exists.
        if (Languages.Current.TryFindInNestedString(code, pattern, out var index, out var secondIndex))
        {
            NestedStart = index;
            NestedEnd = secondIndex;
        }
        else if (Languages.Current.TryFindInString(code, pattern, out var firstIndex, out var lastIndex))
        {
            StringStart = firstIndex;
            StringEnd = lastIndex;
        }
    }

    public NestedPatternMatch(int nestedStart, int nestedEnd) { NestedStart = nestedStart; NestedEnd = nestedEnd; }
    public NestedPatternMatch(int stringStart, int stringEnd, int nestedStart, int nestedEnd) { StringStart = stringStart; StringEnd = stringEnd; NestedStart = nestedStart; NestedEnd = nestedEnd; }

    // Return a copy.
    public NestedPatternMatch Copy
        => (NestedPatternMatch)MemberwiseClone();

    public void ClearNestedStart()
        => NestedStart = -1;

    /// <summary>
    /// Either bound being set counts as a match, so clearing only NestedStart still leaves
    /// HasNestedMatch true while NestedEnd is set.
    /// </summary>
    public bool HasStringMatch
        => StringStart > -1 || StringEnd > -1;

    public bool HasNestedMatch
        => NestedStart > -1 || NestedEnd > -1;
}
