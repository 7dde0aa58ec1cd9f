/// <summary>
/// Gives the part of a name at a position, through IdentifierHelper.GetSegment.
/// </summary>
internal static class NameHelper
{
    public static string GetLastPart(string name, int position) => IdentifierHelper.GetSegment(name, position);
}
