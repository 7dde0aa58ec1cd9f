/// <summary>How a dialog was left (also named DialogOutcome, MessageBoxResult, DialogResultType).</summary>
internal enum WindowResult
{
    OK,
    Cancel
}
