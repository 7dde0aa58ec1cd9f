/// <summary>
/// The bracket kinds that <see cref="Copyright_LorriVik_g316"/> tells apart: ( ), [ ], { } and type-argument &lt; &gt;.
/// </summary>
internal enum _g314
{
    Round,
    Square,
    Curly,
    Angle
}
