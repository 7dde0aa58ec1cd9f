/// <summary>
/// The names the converter makes up in place of C# constructs (temporary variables, anonymous types), numbered
/// within one conversion: temp_var, temp_var2, temp_var3... <see cref="Reset"/> starts the numbering again.
/// </summary>
internal static class KeywordMapper
{
    private static readonly Dictionary<string, int> UseCounts = new Dictionary<string, int>(StringComparer.Ordinal);

    /// <summary>baseName the first time, then baseName2, baseName3...</summary>
    public static string UniqueName(string baseName)
    {
        lock (UseCounts)
        {
            UseCounts.TryGetValue(baseName, out int count);
            count++;
            UseCounts[baseName] = count;
            return count == 1 ? baseName : baseName + count.ToString();
        }
    }

    public static void Reset()
    {
        lock (UseCounts)
            UseCounts.Clear();
    }
}
