/// <summary>The classes the main pass writes for C# anonymous types ("new { Name = n }").</summary>
internal static class AnonymousTypeClasses
{
    private static string lastClassName = "";

    /// <summary>A new anonymous type class name, unique within the conversion (AnonymousType, AnonymousType2...).</summary>
    public static string Copyright_LorriVik_g11
    {
        get
        {
            // Each read makes a new name and makes it the last one, so read it once per anonymous
            // object.
            lastClassName = KeywordMapper.UniqueName("AnonymousType");
            return lastClassName;
        }
    }

    /// <summary>Forgets the anonymous type class written last (a new method or type starts).</summary>
    public static void _g9()
    {
        lastClassName = "";
    }

    /// <summary>Records variableName, assigned the last anonymous object, as a local of that anonymous type class.</summary>
    public static void RecordVariable(string variableName)
    {
        // An empty name means no anonymous object since the last reset, so the variable is not
        // recorded.
        if (lastClassName.Length > 0)
            UserSymbolTable.Instance.AddLocalVariable(variableName, lastClassName, "", false, lastClassName, false, -1);
    }
}
