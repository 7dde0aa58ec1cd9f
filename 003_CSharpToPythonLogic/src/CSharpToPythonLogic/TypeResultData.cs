/// <summary>A type found among the solution's types: its full name and kind.</summary>
internal sealed class TypeResultData
{
    public TypeResultData(string fullName, TypeCategory category)
    {
        FullName = fullName ?? "";
        Category = category;
    }

    public string FullName { get; }
    public TypeCategory Category { get; }
}
