/// <summary>The names under which the type-hint writer asks for the typing imports.</summary>
internal sealed partial class PythonImports
{
    public void AddList() => RequireList();

    public void AddDict() => RequireDict();

    public void AddCallable() => RequireCallable();

    public void AddOptional() => RequireOptional();
}
