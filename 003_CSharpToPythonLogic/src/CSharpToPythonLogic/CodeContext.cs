/// <summary>Where in the code the conversion is.</summary>
internal static class CodeContext
{
    /// <summary>The key of the method being converted (its type and header line, as the analysis passes recorded it); "" outside methods.</summary>
    public static string CurrentSignature => TypeContext.Instance.CurrentMethodKey;
}
