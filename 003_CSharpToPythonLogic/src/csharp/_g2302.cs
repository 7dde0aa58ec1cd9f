/// <summary>The main pass's names for <see cref="HelperFunctions"/>: the helper classes and functions the converted code needs.</summary>
internal static class _g2302
{
    /// <summary>Records that the converted code needs the helper class <paramref name="helper"/>, which is then appended to it.</summary>
    public static void _g2314(HelperNames helper) => HelperFunctions.DetermineIfHelperTextNeeded(helper);

    /// <summary>
    /// Records that the converted code needs a main function that calls its Main method, with <paramref name="mainParameterCount"/>
    /// parameters (0: <c>Main()</c>; otherwise <c>Main([])</c>).
    /// </summary>
    public static void _g2320(int mainParameterCount) => HelperFunctions.AddMainFunctionText(mainParameterCount);
}
