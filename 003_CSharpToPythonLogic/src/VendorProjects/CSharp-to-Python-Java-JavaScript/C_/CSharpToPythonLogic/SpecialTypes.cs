using System.Collections.Generic;

/// <summary>
/// The declared types whose variables get a special Python initial value: arrays of the built-in types, which are
/// created as a list of the element type's default value repeated by the length ("new int[n]" gives "[0] * n").
/// </summary>
internal sealed class SpecialTypes
{
    private readonly Dictionary<string, SpecialTypeData> _entries = new Dictionary<string, SpecialTypeData>();

    public static SpecialTypes Instance { get; } = new SpecialTypes();

    private SpecialTypes()
    {
    }

    /// <summary>The special data of the type with the array rank, or null when the type needs none.</summary>
    public SpecialTypeData Find(string typeName, int arrayRank)
    {
        if (arrayRank < 1 || string.IsNullOrEmpty(typeName))
            return null;
        string key = typeName + "`" + arrayRank;
        if (_entries.TryGetValue(key, out SpecialTypeData data))
            return data;
        DataType elementType = DataType.FromTypeName(typeName);
        if (elementType != DataType.None)
        {
            string defaultValue = arrayRank == 1 ? PythonTypeLookup.DefaultValueFor(elementType) : "None";
            List<Parameter> parameters = new List<Parameter>
            {
                new Parameter("length", "int", "", "", "", false, false, new TypeReference("int", ""), false)
            };
            data = new SpecialTypeData(typeName, arrayRank, true, "[", defaultValue, "] * ", "array of " + typeName, 1, -1, parameters);
        }
        _entries.Add(key, data);
        return data;
    }
}
