/// <summary>The kind of value a variable or method result holds, where the conversion must know it.</summary>
internal enum ValueKinds
{
    None
}
