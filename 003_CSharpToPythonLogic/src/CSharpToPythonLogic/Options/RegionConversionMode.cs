/// <summary>What the conversion does with #region and #endregion lines.</summary>
public enum RegionConversionMode
{
    /// <summary>
    /// Default is the zero value and has no text in the region option's dictionary.
    /// </summary>
    Default,
    CommentRegion,
    RemoveRegion
}
