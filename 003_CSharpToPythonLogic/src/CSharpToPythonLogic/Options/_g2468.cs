/// <summary>What the conversion does with #region and #endregion lines.</summary>
public enum _g2468
{
    Default,
    CommentRegion,
    RemoveRegion
}
