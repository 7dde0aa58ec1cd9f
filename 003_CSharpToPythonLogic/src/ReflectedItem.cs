/// <summary>The base of what is read from an assembly by reflection and kept as a type.</summary>
internal abstract class ReflectedItem
{
}
