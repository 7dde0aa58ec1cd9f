/// <summary>
/// The kind of type whose header declares base types: only a class can name a base class before its interfaces.
/// </summary>
public enum TypeDeclarationKind
{
    Class,
    Structure,
    Interface
}
