/// <summary>The words of constructor declarations that <see cref="CSToPyLogic"/> looks for.</summary>
internal static class CSConstructors
{
    /// <summary>The keyword of a call of the base class constructor ("base(...)").</summary>
    public static string BaseKeyword => AstConversionResources.Base;
}
