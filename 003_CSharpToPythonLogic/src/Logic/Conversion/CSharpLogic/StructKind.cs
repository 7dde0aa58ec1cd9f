/// <summary>The struct declarations that Python has no equivalent for.</summary>
internal enum StructKind
{
    ReadOnlyStruct,
    RefStruct
}
