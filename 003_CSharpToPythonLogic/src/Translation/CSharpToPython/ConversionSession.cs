/// <summary>
/// What a conversion session (the conversion of a snippet, or of the files of a folder or project) shares between
/// its files: the global usings, and the type arguments that members get from their declared or inherited types.
/// </summary>
internal sealed class ConversionSession
{
    public static ConversionSession Current { get; } = new ConversionSession();

    private ConversionSession()
    {
    }

    /// <summary>The "global using" directives of a file apply to the whole session, except for a snippet on its own.</summary>
    public bool CollectGlobalUsings => !ConversionContext.IsSnippetConversion;

    /// <summary>The type argument at the index in the declared type of the variable or member ("" if unknown).</summary>
    public string GetMemberTypeArgument(string memberName, int typeArgumentIndex)
        => CSharpToPythonLogic.UserSymbolTable.Instance.GetTypeArgument(memberName, typeArgumentIndex);

    /// <summary>
    /// The type argument at the index for a member inherited from the generic base type of the current type: what
    /// the base type's type parameter stands for here; the member's own declared type when the base says nothing.
    /// </summary>
    public string GetInheritedMemberTypeArgument(string memberName, int typeArgumentIndex)
    {
        string argument = TypeContext.Instance.GetBaseTypeArgument(typeArgumentIndex);
        return argument.Length > 0 ? argument : GetMemberTypeArgument(memberName, typeArgumentIndex);
    }

    /// <summary>Ends a session: the symbol tables and registries it filled are emptied.</summary>
    public static void Cleanup() => ConversionState.SafeClearLists();
}
