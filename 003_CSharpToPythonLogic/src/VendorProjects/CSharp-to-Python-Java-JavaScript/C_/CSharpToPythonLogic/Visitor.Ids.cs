using System.Collections.Generic;
using System.Text;

/// <summary>The members of <see cref="Visitor"/> under the ids the converter passes use (Visitor).</summary>
internal static partial class Visitor
{
    /// <summary>ConvertArguments for a call of the member that <paramref name="callee"/> describes (its argument counts and params array).</summary>
    public static string _g2387(ref string line, ConvertedNameInfo callee, IReadOnlyList<Parameter> parameters, string arguments, StringBuilder builder, List<string> lines, ref int lineIndex, string typeArguments, string currentType, out bool insertedBefore, out bool insertedAfter, out bool conversionFailed, DeclarationsProcessor declarations)
        => ConvertArguments(ref line, ArgumentShape(callee), parameters, arguments, builder, lines, ref lineIndex, typeArguments, currentType, out insertedBefore, out insertedAfter, out conversionFailed, declarations);

    /// <summary>The argument conversion of a call: the fewest arguments it takes and, with a params array, that array's index (the last parameter).</summary>
    private static StatementConverter ArgumentShape(ConvertedNameInfo callee)
        => new StatementConverter(callee._name, false, !callee.IsMethod, false, callee.MinimumArgumentCount, callee.HasParamsArray ? callee.MaximumArgumentCount - 1 : -1, callee.HasParamsArray, callee.Copyright_LorriVik_g376, false);
}
