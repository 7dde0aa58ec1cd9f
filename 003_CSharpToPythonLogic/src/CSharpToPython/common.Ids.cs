using System.Text;

/// <summary>The members of <see cref="common"/> under the ids the main pass uses (common).</summary>
internal static partial class common
{
    /// <summary>
    /// Forwards to CompleteInternalScope; forceAddPass is false when omitted.
    /// </summary>
    public static void Copyright_LorriVik_g776(List<string> result, int idx, bool forceAddPass = false) => CompleteInternalScope(result, idx, forceAddPass);
}
