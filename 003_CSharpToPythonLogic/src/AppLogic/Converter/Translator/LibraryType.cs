/// <summary>A type of a referenced .NET library, as the library type registry gives it.</summary>
internal sealed class LibraryType
{
    public LibraryType(string fullName, TypeKind kind)
    {
        FullName = fullName ?? "";
        Kind = kind;
    }

    /// <summary>The name with namespace, without type arguments ("System.Collections.Generic.List").</summary>
    public string FullName { get; }

    public TypeKind Kind { get; }

    public override string ToString() => FullName;
}
