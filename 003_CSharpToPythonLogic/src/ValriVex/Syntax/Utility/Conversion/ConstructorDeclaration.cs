/// <summary>A constructor declaration in a file: a method declaration without a return type.</summary>
internal sealed class ConstructorDeclaration : MethodDeclaration
{
    public ConstructorDeclaration(string typeName, int startLine, int endLine, List<Parameter> parameters)
        : base(new DeclarationHeader(typeName, "", startLine, endLine), parameters)
    {
    }
}
