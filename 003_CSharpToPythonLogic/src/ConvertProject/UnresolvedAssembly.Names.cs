namespace CSharpToPythonLogic.ConvertProject
{
    // An assembly that a project conversion could not resolve, under the names the project reading (MissingReference)
    // and the desktop's assembly-resolution dialog call it by.
    internal sealed partial class UnresolvedAssembly
    {
        public static void Record(List<UnresolvedAssembly> unresolvedAssemblies, string assemblyName, string projectAssemblyName, bool ignoreAll) => add_if_new(unresolvedAssemblies, assemblyName, projectAssemblyName, ignoreAll);

        public void PromptUser() => write_to_console();

        public void ExtractValuesToDerivedClass(out string assemblyName, out string projectAssemblyName, out bool ignoreAll) => get_values(out assemblyName, out projectAssemblyName, out ignoreAll);
    }
}
