/// <summary>Reads type declaration headers and tells which declared type, interface or delegate a name refers to.</summary>
internal static class TypeResolution
{
    private static readonly HashSet<string> LibraryInterfaces = new HashSet<string>
    {
        "IDisposable", "IAsyncDisposable", "IEnumerable", "IEnumerator", "ICollection", "IList", "IReadOnlyList", "IReadOnlyCollection",
        "IDictionary", "IReadOnlyDictionary", "ISet", "IReadOnlySet", "IComparable", "IComparer", "IEquatable", "IEqualityComparer",
        "ICloneable", "IFormattable", "IConvertible", "INotifyPropertyChanged", "INotifyCollectionChanged", "IObservable", "IObserver",
        "IServiceProvider", "ICustomFormatter", "IFormatProvider", "ISerializable", "IQueryable", "IAsyncEnumerable", "IAsyncEnumerator"
    };

    /// <summary>
    /// Splits a type declaration header ("class Box&lt;T&gt; : Base, IFace where T : new()") into the header without
    /// type parameters ("class Box", indented as the declaration), the type parameter list ("&lt;T&gt;"), the base list ("Base, IFace") and the
    /// constraints ("where T : new()"); the parts that are missing are "".
    /// </summary>
    public static void SplitDeclaration(string declaration, out string header, out string typeParameterList, out string baseList, out string constraints)
    {
        string text = declaration.TrimEnd();
        // Stacked endings such as "{;" are all removed.
        while (text.EndsWith('{') || text.EndsWith(';'))
        {
            text = text.Substring(0, text.Length - 1).TrimEnd();
        }

        constraints = "";
        // Constraints are cut first because "where T : IFoo" contains a ':' that would otherwise
        // be taken as the base-list colon. A "where" at position 0 is not taken as a constraint.
        int whereIndex = LineScanner.IndexOfWord(text, "where", 0, true);
        if (whereIndex > 0)
        {
            constraints = text.Substring(whereIndex).Trim();
            text = text.Substring(0, whereIndex).TrimEnd();
        }

        baseList = "";
        int colon = TopLevelColon(text);
        if (colon > -1)
        {
            baseList = text.Substring(colon + 1).Trim();
            text = text.Substring(0, colon).TrimEnd();
        }

        string primaryParameters = "";
        // Primary-constructor parameters follow the type parameters, so they are cut before them
        // and put back on the header. "record Pair<T>(T A, T B)" gives the header "record Pair(T
        // A, T B)" and the type parameter list "<T>".
        if (text.EndsWith(')'))
        {
            int open = BracketMatcher.FindOpen(text, text.Length - 1);
            // A bracket at position 0 leaves the text whole.
            if (open > 0)
            {
                primaryParameters = text.Substring(open);
                text = text.Substring(0, open).TrimEnd();
            }
        }

        typeParameterList = "";
        if (text.EndsWith('>'))
        {
            int open = BracketMatcher.FindOpen(text, text.Length - 1);
            if (open > 0)
            {
                typeParameterList = text.Substring(open);
                text = text.Substring(0, open).TrimEnd();
            }
        }
        header = text + primaryParameters;
    }

    /// <summary>
    /// Whether the name (with the given number of type arguments) is an interface: a declared interface, a .NET
    /// interface, or, for a type that isn't declared, a name of the form "IName".
    /// </summary>
    public static bool IsInterface(string name, int typeArgumentCount)
    {
        string shortName = TypeNameParser.GetNonGenericName(name);
        TypeInfo declared = TypeInfo.FindDeclaredType(name);
        // A declared type decides by its kind, so a declared class "IThing" is not an interface.
        if (declared != null)
        {
            return declared.Kind == TypeCategory.InterfaceType;
        }
        if (LibraryInterfaces.Contains(shortName))
        {
            return true;
        }
        // In the fallback, "IFoo" counts as an interface, but "Item" and "I" do not.
        return shortName.Length > 1 && shortName[0] == 'I' && char.IsUpper(shortName[1]);
    }

    /// <summary>Whether a type name as written (qualified or not, with type arguments or not) refers to the declaring type.</summary>
    public static bool RefersToType(string typeName, string declaringTypeName)
    {
        string written = ExpressionHelpers.RemoveTypeArguments(typeName.Trim());
        string declaring = ExpressionHelpers.RemoveTypeArguments(declaringTypeName.Trim());
        // A match in either direction counts, so a qualified or a short spelling of the same type
        // matches.
        return TypeHelpers.IsShortNameOf(written, declaring) || TypeHelpers.IsShortNameOf(declaring, written);
    }

    /// <summary>
    /// The item of the list that has the given number of type parameters, preferring the one whose name is the given
    /// name; null when none has that number.
    /// </summary>
    public static T FindByArity<T>(string name, int typeParameterCount, List<T> items) where T : class
    {
        if (items == null)
        {
            return null;
        }
        T found = null;
        foreach (T item in items)
        {
            if (TypeHelpers.TypeParameterCountOf(item) != typeParameterCount)
            {
                continue;
            }
            if (TypeHelpers.NameOf(item) == name)
            {
                return item;
            }
            // The first item with the right count is kept as a fallback; an exact name match
            // returns at once.
            found ??= item;
        }
        return found;
    }

    /// <summary>The index of the ':' that starts the base list (not '::', not inside brackets); -1 if none.</summary>
    private static int TopLevelColon(string text)
    {
        bool[] literal = LineScanner.LiteralMask(text);
        int depth = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (literal[i])
            {
                continue;
            }
            char c = text[i];
            // '<' raises the depth too, so a ':' inside type arguments or brackets is ignored.
            if (c == '(' || c == '[' || c == '<')
            {
                depth++;
            }
            else if (c == ')' || c == ']' || c == '>')
            {
                depth--;
            }
            else if (c == ':' && depth == 0)
            {
                // Either half of "::" is skipped, e.g. in "global::Ns.Base".
                bool doubled = (i + 1 < text.Length && text[i + 1] == ':') || (i > 0 && text[i - 1] == ':');
                if (!doubled)
                {
                    return i;
                }
            }
        }
        return -1;
    }
}
