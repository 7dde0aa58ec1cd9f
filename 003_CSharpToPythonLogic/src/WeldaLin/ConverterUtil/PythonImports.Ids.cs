/// <summary>The members of <see cref="PythonImports"/> under the ids the main pass uses (_g658).</summary>
internal sealed partial class PythonImports
{
    public void Copyright_LorriVik_g671() => RequireClassVar();
    public void _g675() => RequireEnum();
    public void _g678() => RequireMath();
}
