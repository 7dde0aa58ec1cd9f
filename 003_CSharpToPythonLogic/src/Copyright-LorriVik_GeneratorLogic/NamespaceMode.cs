/// <summary>How the namespaces of the converted code become Python modules.</summary>
internal enum NamespaceMode
{
    /// <summary>Namespaces are dropped; every file becomes a module of its own name.</summary>
    None,

    /// <summary>Each namespace becomes a package, its dotted name the module path.</summary>
    Packages
}
