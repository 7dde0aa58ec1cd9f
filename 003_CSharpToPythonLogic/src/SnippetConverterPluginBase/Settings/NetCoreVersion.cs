/// <summary>The kind of .NET runtime the SDK assemblies come from: None for the .NET Framework, NetCore for .NET (Core).</summary>
internal enum NetCoreVersion
{
    /// <summary>
    /// None is the first member, so it is the default value.
    /// </summary>
    None,
    NetCore
}
