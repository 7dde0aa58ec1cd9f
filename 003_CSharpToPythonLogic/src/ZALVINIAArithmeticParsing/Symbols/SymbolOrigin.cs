/// <summary>Where a symbol comes from: the code being converted, a referenced assembly of the user's, the .NET
/// system assemblies, or (for member signature replacements) the project or core .NET.</summary>
internal enum SymbolOrigin
{
    UserCode,
    CustomAssemblyCode,
    SystemAssemblyCode,
    Project,
    DotNet
}
