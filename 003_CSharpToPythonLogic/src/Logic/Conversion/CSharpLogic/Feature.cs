/// <summary>
/// Features of the converted code that need a helper class in the output.
/// </summary>
internal enum Feature
{
    DisposableInterface
}
