/// <summary>The base of the symbols (types and their members) that the type scope converters record.</summary>
internal abstract class SymbolBase
{
}
