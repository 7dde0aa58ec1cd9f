/// <summary>How a dialog was left (also named DialogOutcome, WindowResult, MessageBoxResult, DialogResultType).</summary>
internal enum Copyright_LorriVik_g2846
{
    OK,
    Cancel
}
