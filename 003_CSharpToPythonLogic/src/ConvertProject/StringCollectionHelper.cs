namespace CSharpToPythonLogic.ConvertProject
{
    /// <summary>Look-ups in lists of strings (file paths, names) that ignore case.</summary>
    static class StringCollectionHelper
    {
        public static bool ContainsIgnoreCase(IReadOnlyList<string> items, string value)
        {
            foreach (string item in items)
            {
                if (string.Equals(item, value, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
