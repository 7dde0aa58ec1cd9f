/// <summary>The .NET runtime whose assemblies are reflected for the conversion: the one this program runs on.</summary>
internal static class RuntimeProfile
{
    /// <summary>True on .NET (Core), whose core library is System.Private.CoreLib.</summary>
    public static bool IsNetCore { get; } = typeof(object).Assembly.GetName().Name == AssemblyManager.SystemPrivateCoreLibName;

    /// <summary>True on the .NET Framework, whose core library is mscorlib.</summary>
    public static bool IsNetFramework { get; } = typeof(object).Assembly.GetName().Name == AssemblyManager.MscorlibName;
}
