/// <summary>How the next element of an access chain is reached from the previous one.</summary>
internal enum AccessKind
{
    None,
    ArrayObjectType,
    GenericTypeWithIndexer,
    NonGenericTypeWithIndexer
}
