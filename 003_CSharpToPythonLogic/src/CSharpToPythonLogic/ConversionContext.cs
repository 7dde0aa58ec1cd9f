using System.Collections.Generic;
using System.IO;

/// <summary>
/// The state a conversion carries while it rewrites the code of one file: the ref and out parameters of the method
/// being converted, its open block scopes and the Python imports it needs. The main pass's converter is such a
/// context; <see cref="Current"/> is the engine-wide one. Its properties about the current class read the position
/// that the passes keep in <see cref="TypeContext"/>, its lookups read the symbol registries.
/// </summary>
internal class ConversionContext
{
    private readonly List<string> _refParameterNames = new List<string>();
    private readonly List<string> _outParameterNames = new List<string>();
    private readonly PythonImports _imports = new PythonImports();
    private readonly Dictionary<string, string> _usingAliases = new Dictionary<string, string>();

    /// <summary>A context becomes the current one when it is created (the converter of the file being converted).</summary>
    public ConversionContext()
    {
        // The static initializer of Current also runs through here, so Current is never null. Any
        // context created later replaces it, and the last one created wins.
        Current = this;
    }

    public static ConversionContext Current { get; private set; } = new ConversionContext();

    public static ConversionContext Instance => Current;

    /// <summary>Set by the front end while a code snippet (not a file of a project or folder) is converted.</summary>
    public static bool IsSnippetConversion { get; set; }

    /// <summary>The names of the methods and properties that the code being converted declares.</summary>
    public static IReadOnlySet<string> UserDefinedMembers
    {
        get
        {
            // The set is rebuilt from both registries on every read. IsUserMethodName therefore
            // pays for a full collection on each name it checks.
            HashSet<string> names = new HashSet<string>();
            CSharpToPythonLogic.UserSymbolTable.Instance.CollectMemberNames(names);
            TypeRegistry.Instance.CollectMemberNames(names);
            return names;
        }
    }

    /// <summary>
    /// A type counts as a struct when either registry says so. The same holds for enums below.
    /// </summary>
    public static bool IsStructType(string typeName) => UserSymbolTable._g2258.IsStructType(typeName) || TypeRegistry.Instance.IsKind(typeName, TypeKind.DotNetStructType);

    public static bool IsEnumType(string typeName) => UserSymbolTable._g2258.IsEnumType(typeName) || TypeRegistry.Instance.IsKind(typeName, TypeKind.EnumType);

    #region Method state

    public virtual List<string> RefParameterNames => _refParameterNames;

    public virtual List<string> OutParameterNames => _outParameterNames;

    /// <summary>The open scopes around the code being converted (namespaces, types and the method).</summary>
    public virtual IReadOnlyCollection<object> Scopes => TypeContext.Instance.OpenScopes;

    /// <summary>The using aliases of the file being converted (alias, then the type or namespace it stands for).</summary>
    public virtual IReadOnlyDictionary<string, string> UsingAliases => _usingAliases;

    /// <summary>The Python modules that the converted code needs imported.</summary>
    public virtual PythonImports Imports => _imports;

    /// <summary>The type parameters of the generic types and methods whose type hints name them, each declared once as a TypeVar.</summary>
    public HashSet<string> TypeVarNames { get; } = new HashSet<string>();

    /// <summary>References to static members get the class name before them (Python has no implicit class scope).</summary>
    public bool QualifyStatics { get; set; } = true;

    /// <summary>Turns off the caching of symbol lookups (while the symbol tables change).</summary>
    public bool CachingDisabled { get; set; }

    #endregion

    #region Position

    public string CurrentFilePath => TypeContext.Instance.SourceName;

    /// <summary>
    /// A path such as "src/Prog.cs" gives "Prog.cs". An empty path gives "".
    /// </summary>
    public string CurrentFileName => CurrentFilePath.Length == 0 ? "" : Path.GetFileName(CurrentFilePath);

    public string CurrentNamespace => TypeContext.Instance.NamespaceName;

    /// <summary>The number of open namespaces.</summary>
    public int NestingDepth => TypeContext.Instance.NamespaceDepth;

    /// <summary>The number of open type declarations.</summary>
    public int NestingLevel => TypeContext.Instance.NestingLevel;

    /// <summary>The full name of the class being converted ("Space.Outer.Inner"), the key of its members in the symbol tables.</summary>
    public string CurrentClass => TypeContext.Instance.FullTypeName;

    public string GetCurrentClassName() => TypeContext.Instance.GetClassName();

    /// <summary>The full name of the class that encloses the current (nested) class ("" for a top-level class).</summary>
    public string OuterClass => TypeContext.Instance.OuterTypeName.Length == 0 || CurrentNamespace.Length == 0 ? TypeContext.Instance.OuterTypeName : CurrentNamespace + "." + TypeContext.Instance.OuterTypeName;

    /// <summary>The qualified name of the class that encloses the current (nested) class, without the namespace ("Outer").</summary>
    public string ContainingClass => TypeContext.Instance.OuterTypeName;

    public string BaseClass => TypeContext.Instance.BaseClassName;

    /// <summary>The classes whose members the current class reaches without qualification: its base types and outer classes.</summary>
    public IReadOnlyList<string> ReferencedClasses
    {
        get
        {
            List<string> classes = new List<string>();
            TypeContext position = TypeContext.Instance;
            // Order: the base class first, then the implemented types, then the outer classes from
            // the innermost outward. Duplicates are skipped.
            if (position.BaseClassName.Length > 0)
                classes.Add(position.BaseClassName);
            foreach (string implemented in position.ImplementedTypes)
            {
                // Type arguments are dropped, so "IComparable<T>" is listed as "IComparable".
                string name = ExpressionHelpers.RemoveTypeArguments(implemented.Trim());
                if (name.Length > 0 && !classes.Contains(name))
                    classes.Add(name);
            }
            string outer = position.OuterTypeName;
            // The walk goes outward one dot at a time: "A.B.C" adds "A.B.C", then "A.B", then "A".
            while (outer.Length > 0)
            {
                if (!classes.Contains(outer))
                    classes.Add(outer);
                int dot = outer.LastIndexOf('.');
                outer = dot > -1 ? outer.Substring(0, dot) : "";
            }
            return classes;
        }
    }

    #endregion

    #region Lookups

    /// <summary>Members are looked up by the name as written, without resolving generic candidates first (quick mode).</summary>
    public bool UseDirectLookup => AppCore.QuickMode;

    /// <summary>The type or namespace that a using alias stands for ("" when the name is no alias).</summary>
    public string GetAliasTarget(string name) => name != null && UsingAliases.TryGetValue(name, out string target) ? target : "";

    public bool IsCharType(string typeName) => DataType.FromTypeName(typeName) == DataType.Char;

    public bool IsUserMethodName(string name) => UserDefinedMembers.Contains(name);

    /// <summary>The type of an expression as the symbol tables know it, or null when it can't be inferred.</summary>
    public ResolvedType ResolveExpressionType(string expression)
    {
        if (!ExpressionTypeInference.TryInferType(expression, out string typeName, out string typeArguments, out string arraySuffix, false, false))
            return null;

        string plain = typeName;
        string typeNamespace = "";
        // The type-argument count keeps generic overloads of one name apart. A registered type
        // gives its qualified name and leaves typeNamespace "".
        TypeInfo declared = TypeRegistry.Instance.FindType(plain, TypeReference.CountTypeArguments(typeArguments));
        if (declared != null)
            plain = declared.QualifiedName;
        else
        {
            // An unregistered dotted name is split at its last dot: "System.Text.StringBuilder"
            // gives "StringBuilder" in namespace "System.Text".
            int dot = plain.LastIndexOf('.');
            if (dot > -1)
            {
                typeNamespace = plain.Substring(0, dot);
                plain = plain.Substring(dot + 1);
            }
        }
        // The type arguments and array suffix are put back after the name: "List" + "<int>" +
        // "[]".
        return new ResolvedType(plain + typeArguments + arraySuffix, typeNamespace);
    }

    #endregion
}
