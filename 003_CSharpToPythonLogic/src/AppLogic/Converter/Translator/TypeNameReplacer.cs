/// <summary>
/// Writes the name of an expression's type where the expression names the type itself (a static member or enum
/// value access, a construction): a type nested in the owner type qualified by it, and, where asked, a .NET type
/// by its built-in Python name.
/// </summary>
internal sealed class TypeNameReplacer
{
    private readonly string _name;
    private readonly string _typeArguments;
    private readonly string _arraySuffix;

    public TypeNameReplacer(string name, string typeArguments, string arraySuffix)
    {
        // Null parts become empty, so later checks only test Length.
        _name = name ?? "";
        _typeArguments = typeArguments ?? "";
        _arraySuffix = arraySuffix ?? "";
    }

    /// <summary>
    /// Replaces the type name where the access [start, end) begins with it ("Color.Red" in a type nested in the owner
    /// becomes "Owner.Color.Red"); end moves with the change.
    /// </summary>
    public void Replace(ref string expression, string ownerName, ref int start, ref int end)
    {
        // An array type name ("Foo[]") is never replaced.
        if (_name.Length == 0 || _arraySuffix.Length > 0 || start < 0 || end > expression.Length || start >= end)
        {
            return;
        }
        if (!LineScanner.OccursAt(expression, start, _name, false, true))
        {
            return;
        }
        int after = start + _name.Length;
        // A following identifier character means a longer name: "Color" does not match "Colors".
        if (after < expression.Length && (char.IsLetterOrDigit(expression[after]) || expression[after] == '_'))
        {
            return;
        }
        // A name after a dot is already qualified, so "Owner.Color" is not qualified again.
        if (start > 0 && expression[start - 1] == '.')
        {
            return;
        }
        // Here nested types are always qualified, and library types are never mapped.
        string pythonName = PythonName(ownerName, true, false);
        if (pythonName == _name)
        {
            return;
        }
        expression = expression.Substring(0, start) + pythonName + expression.Substring(after);
        // end moves by the change in length: "Color" to "Owner.Color" adds 6.
        end += pythonName.Length - _name.Length;
    }

    /// <summary>
    /// Replaces the type name in an argument passed for a value of the type ("Inner()" becomes "Owner.Inner()");
    /// true when the argument changed.
    /// </summary>
    /// <param name="qualifyNestedType">A type nested in the owner is qualified by the owner's name.</param>
    /// <param name="mapLibraryType">A .NET type that has a built-in Python type is written as that type.</param>
    public bool ReplaceInArgument(ref string argument, string ownerName, bool qualifyNestedType, bool mapLibraryType)
    {
        if (_name.Length == 0 || _arraySuffix.Length > 0)
        {
            return false;
        }
        string pythonName = PythonName(ownerName, qualifyNestedType, mapLibraryType);
        if (pythonName == _name)
        {
            return false;
        }
        // Only whole words are replaced, so "Inner" inside "InnerList" stays.
        string replaced = LineScanner.ReplaceWord(argument, _name, pythonName, true, true);
        if (replaced == argument)
        {
            return false;
        }
        argument = replaced;
        return true;
    }

    private string PythonName(string ownerName, bool qualifyNestedType, bool mapLibraryType)
    {
        // Only an unqualified name is qualified, and only when the owner declares a type by that
        // name.
        if (qualifyNestedType && !string.IsNullOrEmpty(ownerName) && _name.IndexOf('.') < 0 && TypeInfo.FindDeclaredType(ownerName + "." + _name) != null)
        {
            return ownerName + "." + _name;
        }
        // A type declared in the converted code keeps its name even when it matches a .NET type.
        // The type arguments go along: "List" with "<int>" is mapped as "List<int>".
        if (mapLibraryType && TypeInfo.FindDeclaredType(_name) == null)
        {
            return TypeNameMapper.ToPythonName(_name + _typeArguments);
        }
        return _name;
    }
}
