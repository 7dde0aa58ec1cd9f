/// <summary>Matching a type name as written in code ("List", "Generic.List", "global::System.String") against full type names.</summary>
internal static class NameMatcher
{
    /// <summary>True if name is fullName, or a trailing part of it that starts after a '.' (nested types may use '+').</summary>
    public static bool NamesMatch(string name, string fullName)
    {
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(fullName))
            return false;

        if (StringExtensions.StartsWithOrdinal(name, "global::"))
            name = name.Substring("global::".Length);

        name = name.Replace('+', '.');
        fullName = fullName.Replace('+', '.');
        if (name == fullName)
            return true;

        return fullName.Length > name.Length && fullName[fullName.Length - name.Length - 1] == '.' && StringExtensions.EndsWithOrdinal(fullName, name);
    }

    public static ReferencedType? FindBest(string name, int genericCount, List<ReferencedType> candidates) =>
        FindBest(name, genericCount, candidates, candidate => candidate.FullName, candidate => candidate.GenericParameterCount);

    public static TypeIndexers? FindBest(string name, int genericCount, List<TypeIndexers> candidates) =>
        FindBest(name, genericCount, candidates, candidate => candidate.FullName, candidate => candidate.GenericParameterCount);

    /// <summary>
    /// The candidate whose full name is name, else the first whose full name ends with name (see NamesMatch), among
    /// those with genericCount generic parameters (-1: any count); null if none.
    /// </summary>
    private static T? FindBest<T>(string name, int genericCount, List<T> candidates, Func<T, string> fullNameOf, Func<T, int> genericCountOf) where T : class
    {
        if (candidates == null)
            return null;

        T? partialMatch = null;
        foreach (T candidate in candidates)
        {
            if (genericCount != -1 && genericCountOf(candidate) != genericCount)
                continue;

            string fullName = fullNameOf(candidate);
            if (fullName == name)
                return candidate;

            if (partialMatch == null && NamesMatch(name, fullName))
                partialMatch = candidate;
        }

        return partialMatch;
    }
}
