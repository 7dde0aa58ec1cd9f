/// <summary>Switches the script-conversion helpers share.</summary>
internal sealed class Shared
{
    public static Shared Instance { get; } = new Shared();

    private Shared()
    {
    }

    /// <summary>In quick mode the helpers do not record the modified source and the helper functions it needs.</summary>
    public bool LimitProgressLogging => AppCore.QuickMode;
}
