/// <summary>The access modifiers of a member header, which Python does not have.</summary>
internal static class AccessModifierConverter
{
    private static readonly HashSet<string> AccessModifiers = new HashSet<string>(StringComparer.Ordinal) { "public", "private", "protected", "internal", "file" };

    /// <summary>The modifiers removed before a header becomes a "def": access and the others that have no Python meaning.</summary>
    private static readonly HashSet<string> ModifiersWithoutEquivalent = new HashSet<string>(StringComparer.Ordinal)
    {
        "public", "private", "protected", "internal", "file", "virtual", "new", "extern", "unsafe", "partial", "readonly", "volatile", "required"
    };

    /// <summary>
    /// Leaves one access modifier among the header's modifiers, the nearest of the three a class member keeps: "protected
    /// internal" and "private protected" become "protected", "internal" becomes "public" (an assembly means nothing in Python)
    /// and "file" becomes "private". A header without one gets "private" (C#'s default) with <paramref name="insertDefault"/>.
    /// </summary>
    public static void NormalizeAccessModifiers(ref string header, bool insertDefault)
    {
        ModifierRemover.RewriteModifiers(ref header, modifiers =>
        {
            string access = AccessOf(modifiers);
            if (access.Length == 0 && !insertDefault)
                return false;

            modifiers.RemoveAll(AccessModifiers.Contains);
            modifiers.Insert(0, access.Length > 0 ? access : Keywords.Private);
            return true;
        });
    }

    /// <summary>Removes the access modifiers and the other modifiers without Python meaning (<c>virtual</c>, <c>new</c>, <c>extern</c>...).</summary>
    public static void ConvertAccessModifiers(ref string header)
    {
        ModifierRemover.RewriteModifiers(ref header, modifiers => modifiers.RemoveAll(ModifiersWithoutEquivalent.Contains) > 0);
    }

    private static string AccessOf(List<string> modifiers)
    {
        bool isPublic = modifiers.Contains("public");
        bool isProtected = modifiers.Contains("protected");
        bool isInternal = modifiers.Contains("internal");
        bool isPrivate = modifiers.Contains("private") || modifiers.Contains("file");

        if (isProtected)
            return Keywords.Protected;
        if (isPublic || isInternal)
            return Keywords.Public;
        if (isPrivate)
            return Keywords.Private;

        return "";
    }
}
