namespace CSharpToPythonLogic;

/// <summary>A .NET library type and the Python type (and module) that the conversion writes for it.</summary>
public sealed class TypeMapping
{
    public TypeMapping(string fullName, string pythonName, string pythonModule)
    {
        _fullName = fullName ?? "";
        _pythonName = pythonName ?? "";
        _pythonModule = pythonModule ?? "";
    }

    /// <summary>The .NET name with its namespace ("System.Text.StringBuilder").</summary>
    public string _fullName { get; }

    /// <summary>The Python type written for it ("str").</summary>
    public string _pythonName { get; }

    /// <summary>The module to import the Python type from; "" for a built-in.</summary>
    public string _pythonModule { get; }

    public override string ToString() => _fullName + " -> " + _pythonName;
}
