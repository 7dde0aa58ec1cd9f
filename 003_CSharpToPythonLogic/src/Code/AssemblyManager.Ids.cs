/// <summary>The members of <see cref="AssemblyManager"/> under the ids the desktop program uses.</summary>
public sealed partial class AssemblyManager
{
    /// <summary>Takes up the assemblies of the SDKs as the options now name them (after the SDK dialog changed them).</summary>
    public void _g262() => RefreshCoreAssemblies();
}
