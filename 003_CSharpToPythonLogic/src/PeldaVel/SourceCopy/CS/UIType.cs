/// <summary>
/// The kind of front end that drives a conversion.
/// </summary>
public enum UIType
{
    Desktop,
    HeadlessCLI
}
