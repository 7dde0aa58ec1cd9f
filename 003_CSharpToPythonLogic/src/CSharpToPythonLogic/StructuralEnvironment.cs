/// <summary>
/// The surroundings of a declared member that its symbol needs: the type parameters in scope and whether the
/// member can be read and written. A new environment has no type parameters and allows both.
/// </summary>
internal sealed class StructuralEnvironment
{
    public StructuralEnvironment()
        : this(Array.Empty<string>(), true, true)
    {
    }

    public StructuralEnvironment(IReadOnlyList<string> typeParameters, bool canRead, bool canWrite)
    {
        TypeParameters = typeParameters ?? Array.Empty<string>();
        CanRead = canRead;
        CanWrite = canWrite;
    }

    public IReadOnlyList<string> TypeParameters { get; }
    public bool CanRead { get; }
    public bool CanWrite { get; }
}
