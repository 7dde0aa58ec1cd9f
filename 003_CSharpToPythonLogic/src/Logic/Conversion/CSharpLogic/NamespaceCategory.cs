/// <summary>Where a name is declared: in a method body, at type level, or at namespace (global) level.</summary>
internal enum NamespaceCategory
{
    Local,
    ClassLevel,
    Global
}
