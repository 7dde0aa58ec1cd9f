/// <summary>
/// The common base of the entries of the special-type tables (<see cref="SpecialTypes"/>); each kind of entry
/// carries its own name, arity and conversion data.
/// </summary>
internal abstract class PropertyUnit
{
}
