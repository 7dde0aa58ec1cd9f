namespace CSharpToPythonLogic;

/// <summary>What the reading of the assemblies a project references reports, as the assembly-resolution dialog reads it.</summary>
internal static class ConstantsForAssemblies
{
    /// <summary>The assemblies the last reading could not read, one line each; empty when it read them all.</summary>
    public static string CouldNotResolveError => ConvertProject.AssemblyMappings.Messages;
}
