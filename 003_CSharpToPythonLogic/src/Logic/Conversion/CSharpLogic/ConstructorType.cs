/// <summary>The constructor kind that a tracked member stands for; None for an ordinary member.</summary>
internal enum ConstructorType
{
    None
}
