/// <summary>Where the statement being converted stands: its type and method, and whether that code is static.</summary>
internal sealed class StatementContext
{
    public StatementContext(string typeName, string methodName, bool isStatic)
    {
        TypeName = typeName ?? "";
        MethodName = methodName ?? "";
        IsStatic = isStatic;
    }

    public string TypeName { get; }
    public string MethodName { get; }
    public bool IsStatic { get; }
}
