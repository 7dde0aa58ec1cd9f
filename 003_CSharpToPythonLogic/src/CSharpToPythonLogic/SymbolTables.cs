/// <summary>The state of the symbol tables as a whole, which their lookups check first.</summary>
internal static class SymbolTables
{
    /// <summary>True when nothing is recorded yet (no type, member or variable): lookups have nothing to find.</summary>
    public static bool NoReferences => CSharpToPythonLogic.UserSymbolTable.Instance.IsEmpty;

    /// <summary>True when the name is an enum type of the code being converted.</summary>
    public static bool IsEnumType(string name) => ConversionContext.IsEnumType(name);
}
