using System;

/// <summary>
/// The clock the licence checks read: the current time, never earlier than the last recorded run,
/// so that turning the system clock back does not turn the licence clock back.
/// </summary>
internal static class LicenseClock
{
    public static long CurrentTicks
    {
        get
        {
            return Math.Max(DateTime.Now.Ticks, AppCore.LastRunTicks);
        }
    }
}
