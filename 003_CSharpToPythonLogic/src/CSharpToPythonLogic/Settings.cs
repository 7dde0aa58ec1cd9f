/// <summary>The engine switches that a conversion run may change, and their reset to the defaults.</summary>
internal static class Settings
{
    /// <summary>Puts back the defaults: no snippet run, lookups cached, statics qualified, the Free Edition notice shown.</summary>
    public static void Reset()
    {
        ConversionContext.IsSnippetConversion = false;
        ConversionContext.Current.CachingDisabled = false;
        ConversionContext.Current.QualifyStatics = true;
        ConversionState.LimitNoticeSuppressed = false;
    }
}
