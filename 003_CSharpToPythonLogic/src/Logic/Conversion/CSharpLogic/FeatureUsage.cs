using System;

internal static class FeatureUsage
{
    /// <summary>
    /// Records that the converted code uses <paramref name="feature"/>, so that its helper class is added to the output.
    /// </summary>
    public static void Register(Feature feature)
    {
        HelperNames helper = feature switch
        {
            Feature.DisposableInterface => HelperNames.DisposableInterface,
            _ => throw new ArgumentOutOfRangeException(nameof(feature))
        };
        HelperFunctions.DetermineIfHelperTextNeeded(helper);
    }
}
