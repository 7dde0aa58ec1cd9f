namespace CSharpToPythonLogic;

/// <summary>What a frame of the frame manager stands for.</summary>
internal enum FrameKind
{
    Namespace,
    Type,
    Member,
    Lambda
}
