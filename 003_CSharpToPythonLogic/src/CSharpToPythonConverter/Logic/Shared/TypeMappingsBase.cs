/*
 * Holds a table that maps .NET library type names to the Python type and import module the
 * conversion writes for them. The constructor fills the table, and each Add stores one TypeMapping
 * under two keys: the simple name and the namespace-qualified name, each followed by a backtick
 * and the number of type arguments. GetTypeMapping trims the name, drops a leading "global::" and
 * looks it up with the same key, so the caller must pass the name without its "<...>" arguments
 * and give the argument count separately. A derived class's constructor runs after this one, so
 * its Add calls replace any entry with the same key.
 */
namespace CSharpToPythonLogic;

/// <summary>
/// The table of .NET library types and the Python types the conversion writes for them, looked up by name
/// (qualified or not) and number of type arguments.
/// </summary>
public abstract class TypeMappingsBase
{
    /// <summary>
    /// Keys have the form "name`count", e.g. "List`1" and "System.Collections.Generic.List`1" both
    /// lead to the same mapping object.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, TypeMapping> _mappings = new System.Collections.Generic.Dictionary<string, TypeMapping>();

    protected TypeMappingsBase()
    {
        foreach (string name in new[] { "Boolean" })
            Add("System", name, 0, "bool", "");
        foreach (string name in new[] { "Byte", "SByte", "Int16", "UInt16", "Int32", "UInt32", "Int64", "UInt64", "IntPtr", "UIntPtr" })
            Add("System", name, 0, "int", "");
        Add("System.Numerics", "BigInteger", 0, "int", "");
        foreach (string name in new[] { "Single", "Double", "Half" })
            Add("System", name, 0, "float", "");
        // A non-empty module, like "decimal" here, tells which module the Python type must be
        // imported from; "" marks a Python built-in.
        Add("System", "Decimal", 0, "Decimal", "decimal");
        Add("System", "String", 0, "str", "");
        Add("System", "Char", 0, "str", "");
        Add("System", "Object", 0, "object", "");
        Add("System", "Type", 0, "type", "");
        Add("System.Text", "StringBuilder", 0, "str", "");
        Add("System", "DateTime", 0, "datetime", "datetime");
        Add("System", "TimeSpan", 0, "timedelta", "datetime");
        Add("System", "Guid", 0, "UUID", "uuid");
        Add("System", "Random", 0, "Random", "random");
        Add("System", "Nullable", 1, "Optional", "typing");
        // The generic IEnumerable is stored as "IEnumerable`1" and the non-generic one added below
        // as "IEnumerable`0", so the two entries do not overwrite each other.
        foreach (string name in new[] { "List", "IList", "IReadOnlyList", "ICollection", "IReadOnlyCollection", "IEnumerable" })
            Add("System.Collections.Generic", name, 1, "list", "");
        Add("System.Collections", "ArrayList", 0, "list", "");
        Add("System.Collections", "IEnumerable", 0, "list", "");
        foreach (string name in new[] { "Dictionary", "IDictionary", "IReadOnlyDictionary", "SortedDictionary", "SortedList" })
            Add("System.Collections.Generic", name, 2, "dict", "");
        Add("System.Collections.Concurrent", "ConcurrentDictionary", 2, "dict", "");
        Add("System.Collections", "Hashtable", 0, "dict", "");
        foreach (string name in new[] { "HashSet", "ISet", "SortedSet", "IReadOnlySet" })
            Add("System.Collections.Generic", name, 1, "set", "");
        Add("System.Collections.Generic", "Queue", 1, "deque", "collections");
        Add("System.Collections.Generic", "Stack", 1, "list", "");
        Add("System.Collections.Generic", "KeyValuePair", 2, "tuple", "");
        // Only 1 to 7 type arguments are registered, so a Tuple or ValueTuple looked up with 8
        // arguments gets null.
        for (int count = 1; count <= 7; count++)
        {
            Add("System", "Tuple", count, "tuple", "");
            Add("System", "ValueTuple", count, "tuple", "");
        }
        for (int count = 0; count <= 16; count++)
            Add("System", "Action", count, "Callable", "typing");
        // A Func's count includes its result type, so Func counts start at 1, while Action counts
        // start at 0.
        for (int count = 1; count <= 17; count++)
            Add("System", "Func", count, "Callable", "typing");
        Add("System.IO", "Stream", 0, "IOBase", "io");
        Add("System.IO", "MemoryStream", 0, "BytesIO", "io");
        Add("System.IO", "TextReader", 0, "TextIOBase", "io");
        Add("System.IO", "TextWriter", 0, "TextIOBase", "io");
        Add("System.IO", "StringReader", 0, "StringIO", "io");
        Add("System.IO", "StringWriter", 0, "StringIO", "io");
        Add("System.IO", "StreamReader", 0, "TextIOWrapper", "io");
        Add("System.IO", "StreamWriter", 0, "TextIOWrapper", "io");
        Add("System", "Exception", 0, "Exception", "");
        Add("System", "SystemException", 0, "Exception", "");
        Add("System", "ArgumentException", 0, "ValueError", "");
        Add("System", "ArgumentNullException", 0, "ValueError", "");
        Add("System", "ArgumentOutOfRangeException", 0, "ValueError", "");
        Add("System", "FormatException", 0, "ValueError", "");
        Add("System", "InvalidOperationException", 0, "RuntimeError", "");
        Add("System", "NotImplementedException", 0, "NotImplementedError", "");
        Add("System", "NotSupportedException", 0, "NotImplementedError", "");
        Add("System", "IndexOutOfRangeException", 0, "IndexError", "");
        Add("System", "DivideByZeroException", 0, "ZeroDivisionError", "");
        Add("System", "OverflowException", 0, "OverflowError", "");
        Add("System", "InvalidCastException", 0, "TypeError", "");
        Add("System", "NullReferenceException", 0, "AttributeError", "");
        Add("System", "OutOfMemoryException", 0, "MemoryError", "");
        Add("System.Collections.Generic", "KeyNotFoundException", 0, "KeyError", "");
        Add("System.IO", "IOException", 0, "IOError", "");
        Add("System.IO", "FileNotFoundException", 0, "FileNotFoundError", "");
        Add("System.IO", "DirectoryNotFoundException", 0, "FileNotFoundError", "");
        Add("System", "TimeoutException", 0, "TimeoutError", "");
    }

    /// <summary>Adds a mapping, found by its name and by its full name.</summary>
    protected void Add(string namespaceName, string name, int typeArgumentCount, string pythonName, string pythonModule)
    {
        var mapping = new TypeMapping(namespaceName + "." + name, pythonName, pythonModule);
        // The simple-name key ignores the namespace, so a later Add with the same simple name and
        // count replaces the earlier entry under that key. The full-name entry of the earlier type
        // is kept.
        _mappings[Key(name, typeArgumentCount)] = mapping;
        _mappings[Key(mapping._fullName, typeArgumentCount)] = mapping;
    }

    /// <summary>The mapping of the .NET type (name qualified or not, "global::" allowed); null when it has none.</summary>
    public TypeMapping GetTypeMapping(string typeName, int typeArgumentCount)
    {
        string name = (typeName ?? "").Trim();
        // The prefix test is ordinal and case-sensitive. For example, "global::System.String" with
        // count 0 becomes the key "System.String`0" and finds the "str" mapping.
        if (name.StartsWith("global::", System.StringComparison.Ordinal))
            name = name.Substring("global::".Length);
        if (_mappings.TryGetValue(Key(name, typeArgumentCount), out TypeMapping mapping))
            return mapping;
        // Any name or argument count not in the table gives null, including a name passed with its
        // "<...>" type arguments still attached.
        return null;
    }

    private static string Key(string name, int typeArgumentCount) => name + "`" + typeArgumentCount.ToString();
}
