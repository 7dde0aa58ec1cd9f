/// <summary>A generic parameter of a reflected type: its name and its position in the type's parameter list.</summary>
internal sealed record GenericParameter(string Name, int Position);
