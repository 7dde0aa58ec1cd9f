using System.Collections.Generic;

/// <summary>
/// The state that the argument conversions of <see cref="Visitor"/> keep in the main pass's converter, under the names they
/// use (DeclarationsProcessor is an alias of this class).
/// </summary>
internal sealed partial class LineConverter
{
    /// <summary>The open blocks; their count is the scope depth of a local variable declared now.</summary>
    public IReadOnlyCollection<object> Locals => Blocks;

    /// <summary>How many temporaries were made for each argument passed by ref, for their unique names.</summary>
    public Dictionary<string, int> RefTempCounts => _g2342;

    /// <summary>How many temporaries were made for each argument passed by out, for their unique names.</summary>
    public Dictionary<string, int> OutTempCounts => _g2343;

    /// <summary>Statements that must follow the "} while (...)" line that ends the current do-while loop.</summary>
    public List<string> DoWhileTrailingLines => Copyright_LorriVik_g2346;
}
