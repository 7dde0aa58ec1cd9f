/// <summary>Array suffixes of type names ("[]", "[,]", "[][]").</summary>
internal static class ArraySuffixHelper
{
    /// <summary>Removes the white space of an array suffix: "[ , ] []" becomes "[,][]".</summary>
    public static void Normalize(ref string arraySuffix)
    {
        var result = new System.Text.StringBuilder(arraySuffix.Length);
        foreach (char c in arraySuffix)
        {
            if (!char.IsWhiteSpace(c))
            {
                result.Append(c);
            }
        }
        arraySuffix = result.ToString();
    }
}
