/// <summary>The helper classes and functions a conversion can add to its output (see <see cref="HelperFunctions"/>).</summary>
internal enum HelperNames
{
    DisposableInterface,
    MainFunction,
    OutObject,
    RefObject,
    TryParseHelper
}
