/// <summary>Why a symbol gets another name in the Python code; None when it keeps its converted name.</summary>
internal enum RenameReason
{
    None
}
