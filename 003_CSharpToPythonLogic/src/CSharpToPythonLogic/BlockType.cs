/// <summary>
/// The kind of block that a block header opens, as the block stack of the conversion records it.
/// </summary>
public enum BlockType
{
    None,
    NamespaceBlock,
    ClassBlock,
    StructBlock,
    InterfaceBlock,
    EnumBlock,
    MethodBlock,
    ConstructorBlock,
    OperatorBlock,
    PropertyBlock,
    IfBlock,
    ElseIfBlock,
    ElseBlock,
    SwitchBlock,
    ForBlock,
    ForEachBlock,
    WhileBlock,
    DoWhileBlock,
    TryBlock,
    CatchBlock,
    FinallyBlock,
    UsingBlock,
    LockBlock,
    FixedBlock,
    CheckedBlock,
    UncheckedBlock,
    OtherBlock,
    UnknownBlock
}
