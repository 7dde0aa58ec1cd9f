/// <summary>
/// The bracket kinds that <see cref="BracketMatcher"/> tells apart: ( ), [ ], { } and type-argument &lt; &gt;.
/// </summary>
internal enum BracketType
{
    Round,
    Square,
    Curly,
    /// <summary>
    /// Only '&lt;' and '&gt;' that pass the type-argument check count as Angle; other uses are
    /// operators.
    /// </summary>
    Angle
}
