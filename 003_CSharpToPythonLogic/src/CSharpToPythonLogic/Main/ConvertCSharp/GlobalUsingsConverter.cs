/// <summary>
/// The <c>global using</c> directives of the files of a folder or project conversion. The first pass takes them out of
/// the file that declares them; they apply to every file of the session: a file's own using of the same namespace is an
/// unnecessary import, and every converted file gets the Python imports they stand for.
/// </summary>
internal static class GlobalUsings
{
    private sealed class GlobalUsing
    {
        public GlobalUsing(string name, string alias)
        {
            Name = name;
            Alias = alias;
        }

        public string Name { get; }

        public string Alias { get; }
    }

    private static readonly List<GlobalUsing> usings = new List<GlobalUsing>();
    private static readonly object usingsLock = new object();

    /// <summary>
    /// Records a global using: of a namespace (<c>global using MyApp.Models;</c>), or, with an alias, of a namespace or
    /// type (<c>global using Json = MyApp.Serialization.JsonWriter;</c>). A <c>global using static</c> has no Python
    /// equivalent and is reported instead.
    /// </summary>
    public static void Add(string usingName, bool isStatic, string alias)
    {
        string name = (usingName ?? "").Trim();
        if (name.StartsWith("global::", StringComparison.Ordinal))
            name = name.Substring("global::".Length);
        if (name.Length == 0)
            return;

        if (isStatic)
        {
            ConversionError.AddError(IssueID.UsingStatic);
            return;
        }

        string aliasName = (alias ?? "").Trim();
        lock (usingsLock)
        {
            foreach (GlobalUsing existing in usings)
            {
                if (existing.Name == name && existing.Alias == aliasName)
                    return;
            }

            usings.Add(new GlobalUsing(name, aliasName));
        }
    }

    /// <summary>True when a global using (without alias) imports the namespace already.</summary>
    internal static bool ImportsNamespace(string namespaceName)
    {
        lock (usingsLock)
        {
            foreach (GlobalUsing globalUsing in usings)
            {
                if (globalUsing.Alias.Length == 0 && globalUsing.Name == namespaceName)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The Python import lines of the global usings: <c>from MyApp.Models import *</c> for a namespace of the converted
    /// code, <c>import MyApp.Models as Models</c> for a namespace alias, <c>from MyApp.Serialization import JsonWriter as Json</c>
    /// for a type alias. The namespaces and types of the referenced assemblies (System...) need no import.
    /// </summary>
    internal static List<string> GetImportLines()
    {
        List<string> importLines = new List<string>();
        lock (usingsLock)
        {
            foreach (GlobalUsing globalUsing in usings)
            {
                string import = ToImport(globalUsing);
                if (import.Length > 0 && !importLines.Contains(import))
                    importLines.Add(import);
            }
        }

        return importLines;
    }

    private static string ToImport(GlobalUsing globalUsing)
    {
        TypeNameParser.SplitGenericType(globalUsing.Name, out string name, out string typeArguments);
        if (IsLibraryName(name))
            return "";

        if (globalUsing.Alias.Length == 0)
            return "from " + name + " import *";

        int typeArgumentCount = TypeNameParser.CountTypeArguments(typeArguments);
        string qualifier = TypeNameParser.GetQualifier(name);
        if (qualifier.Length > 0 && TypeRegistry.Instance.FindType(name, typeArgumentCount) != null)
        {
            string typeName = TypeNameParser.GetUnqualifiedName(name);
            return "from " + qualifier + " import " + typeName + (typeName == globalUsing.Alias ? "" : " as " + globalUsing.Alias);
        }

        return "import " + name + " as " + globalUsing.Alias;
    }

    /// <summary>A namespace or type of the .NET libraries or of a referenced assembly.</summary>
    internal static bool IsLibraryName(string name)
    {
        if (name == "System" || name == "Microsoft" || name.StartsWith("System.", StringComparison.Ordinal) || name.StartsWith("Microsoft.", StringComparison.Ordinal))
            return true;

        if (NamespaceCatalog.IsNamespace(name))
            return true;

        string qualifier = TypeNameParser.GetQualifier(name);
        return qualifier.Length > 0 && NamespaceCatalog.ContainsType(qualifier, TypeNameParser.GetUnqualifiedName(name));
    }
}
