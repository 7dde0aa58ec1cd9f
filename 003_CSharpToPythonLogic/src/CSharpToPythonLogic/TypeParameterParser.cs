/// <summary>Type parameter lists of type declarations.</summary>
internal static class TypeParameterParser
{
    /// <summary>The number of type parameters (or arguments) in a list such as <c>&lt;TKey, TValue&gt;</c>.</summary>
    public static int CountTypeParameters(string typeParameters) => TypeNameParser.CountTypeArguments(typeParameters);

    /// <summary>The names of the type parameters in <c>&lt;in T, out TResult&gt;</c>, without their variance.</summary>
    public static List<string> SplitTypeParameters(string typeParameters)
    {
        List<string> names = TypeNameParser.SplitTypeArguments(typeParameters);
        for (int i = 0; i < names.Count; i++)
        {
            // Variance modifiers are removed, so "<in T, out TResult>" gives "T" and "TResult".
            if (LineScanner.OccursAt(names[i], 0, "in ", false, true))
                names[i] = names[i].Substring("in ".Length).Trim();
            else if (LineScanner.OccursAt(names[i], 0, "out ", false, true))
                names[i] = names[i].Substring("out ".Length).Trim();
        }
        return names;
    }
}
