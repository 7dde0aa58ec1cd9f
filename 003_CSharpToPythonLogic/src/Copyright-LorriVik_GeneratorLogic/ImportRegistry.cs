using System.Collections.Generic;

/// <summary>
/// The namespaces that the file being read imports (its using directives), and for every type that the analysis
/// passes find in the code being converted, the namespace and file that declare it. The converting passes ask it
/// whether a type used in one file needs an import from another.
/// </summary>
internal static class ImportRegistry
{
    private sealed class Declaration
    {
        public string Namespace = "";
        public string SourceName = "";
    }

    private static readonly List<string> _imports = new List<string>();
    private static readonly Dictionary<string, List<Declaration>> _declarations = new Dictionary<string, List<Declaration>>();

    /// <summary>The namespaces imported by the file being read.</summary>
    public static IReadOnlyList<string> Imports => _imports;

    /// <summary>Starts a file: no namespace is imported yet. The types found so far stay registered.</summary>
    public static void Clear()
    {
        _imports.Clear();
    }

    /// <summary>Forgets the imports and all registered types.</summary>
    public static void ClearAll()
    {
        _imports.Clear();
        _declarations.Clear();
    }

    public static void AddImport(string namespaceName)
    {
        if (!string.IsNullOrEmpty(namespaceName) && !_imports.Contains(namespaceName))
            _imports.Add(namespaceName);
    }

    /// <summary>Records that the file being read declares the type in the namespace.</summary>
    public static void RegisterType(string namespaceName, string typeName)
    {
        if (string.IsNullOrEmpty(typeName))
            return;
        string sourceName = TypeContext.Instance.SourceName;
        if (!_declarations.TryGetValue(typeName, out List<Declaration> declarations))
        {
            declarations = new List<Declaration>();
            _declarations.Add(typeName, declarations);
        }
        foreach (Declaration existing in declarations)
        {
            if (existing.Namespace == (namespaceName ?? "") && existing.SourceName == sourceName)
                return;
        }
        declarations.Add(new Declaration { Namespace = namespaceName ?? "", SourceName = sourceName });
    }

    public static void AddTypeName(string namespaceName, string typeName) => RegisterType(namespaceName, typeName);

    /// <summary>True when types are registered from more than one file.</summary>
    public static bool SpansFiles
    {
        get
        {
            string first = null;
            foreach (List<Declaration> declarations in _declarations.Values)
            {
                foreach (Declaration declaration in declarations)
                {
                    if (first == null)
                        first = declaration.SourceName;
                    else if (declaration.SourceName != first)
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// True when the type (named as written, optionally qualified) is declared by the code being converted, but
    /// only in other files than the given one.
    /// </summary>
    public static bool IsDeclaredElsewhere(string typeName, string sourceName)
    {
        string plain = ExpressionHelpers.RemoveTypeArguments((typeName ?? "").Trim());
        int dot = plain.LastIndexOf('.');
        string name = dot > -1 ? plain.Substring(dot + 1) : plain;
        string qualifier = dot > -1 ? plain.Substring(0, dot) : "";
        if (!_declarations.TryGetValue(name, out List<Declaration> declarations))
            return false;
        bool elsewhere = false;
        foreach (Declaration declaration in declarations)
        {
            if (qualifier.Length > 0 && declaration.Namespace != qualifier && !declaration.Namespace.EndsWith("." + qualifier, System.StringComparison.Ordinal))
                continue;
            if (declaration.SourceName == sourceName)
                return false;
            elsewhere = true;
        }
        return elsewhere;
    }
}
