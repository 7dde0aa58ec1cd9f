namespace CSharpToPythonLogic;

/// <summary>A class of the converted project that stands for the type of a value, by its full name.</summary>
internal sealed class ClassInstanceExample
{
    public ClassInstanceExample(string fullName)
    {
        _fullName = fullName ?? "";
    }

    /// <summary>The class's name with its namespace and outer classes.</summary>
    public string _fullName { get; }
}
