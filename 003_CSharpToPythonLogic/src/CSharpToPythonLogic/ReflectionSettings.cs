/// <summary>Settings of the reflection of .NET assemblies (kept in <see cref="ConverterOptions"/>).</summary>
internal static class ReflectionSettings
{
    private const string DisableMemberCacheKey = "disable_reflection_member_cache";

    /// <summary>Read the members of a reflected type again on each lookup instead of caching them.</summary>
    public static bool DisableMemberCache
    {
        get => ConverterOptions.GetOption(DisableMemberCacheKey, false);
        set => ConverterOptions.PutOption(DisableMemberCacheKey, value);
    }
}
