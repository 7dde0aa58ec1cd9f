/// <summary>Converts the type names of a C# base list to the names a Python class header writes.</summary>
internal static class TypeNameConverter
{
    /// <summary>Replaces each name of the comma-separated list by its Python name.</summary>
    public static void Convert(ref string typeNames)
    {
        // A blank list is left unchanged, white space included.
        if (typeNames.Trim().Length == 0)
        {
            return;
        }
        // Only top-level commas split, so "Dictionary<string, int>, IFoo" stays two names.
        List<string> names = BracketMatcher.SplitTopLevel(typeNames, ',');
        for (int i = 0; i < names.Count; i++)
        {
            names[i] = TypeNameMapper.ToPythonName(names[i]);
        }
        typeNames = string.Join(", ", names);
    }
}
