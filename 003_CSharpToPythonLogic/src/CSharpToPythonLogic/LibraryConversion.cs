/*
 * Rewrites pieces of one C# source line into Python text by searching for known .NET API spellings
 * and splicing in replacements with StringExtensions.ReplaceRange; text that matches no pattern is
 * left as it is. Callers pass the line by ref. Each Convert* method handles one API family: Math,
 * Char, Console, Convert, Parse, string statics, object methods, arrays, strings, lists or
 * dictionaries. The member-level converters also take a variable name and the start/end offsets of
 * that name in the line, and move those offsets after each rewrite so the caller can keep working
 * on the same occurrence. The lookup tables are filled once by the static constructor and are only
 * read afterwards, and most scanning loops return early when AppCore._g63 is set.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

/// <summary>
/// Contains conversion logic for calls to particular .NET classes.
/// </summary>
internal static partial class LibraryConversion
{

    /// <summary>
    /// Maps .NET floating-point math member names to Python math function names. ConvertMathMethods
    /// prefixes each value with "math.", so "Math.Ceiling(x)" becomes "math.ceil(x)" while the
    /// argument text stays untouched. Abs, Max, Min and Round are deliberately absent because they
    /// go to Python builtins instead, and Pow and Sign are absent because they get dedicated
    /// handling further down.
    /// </summary>
    private static readonly Dictionary<string, string> MathFunctionNames = new Dictionary<string, string>();

    /// <summary>
    /// Maps static char method names to Python str method names. ConvertCharMethods hands each pair
    /// to DotNetMemberCalls.ConvertStaticCallToMethod, and its later checks for ".isalpha()" and
    /// ".isalnum()" expect the result in instance-call form.
    /// </summary>
    private static readonly Dictionary<string, string> CharMethodNames = new Dictionary<string, string>();

    /// <summary>
    /// Lists every spelling of the floating-point types: keyword, fully qualified and short name.
    /// This lets one ReplaceWord per spelling catch "double.Abs", "System.Double.Abs" and
    /// "Double.Abs" alike. The same three-spelling pattern is used by the other type lists below.
    /// </summary>
    private static readonly IReadOnlyList<string> FloatingPointTypes = new List<string>() { "double", "System.Double", "Double", "float", "System.Single", "Single" };

    private static readonly IReadOnlyList<string> DecimalTypes = new List<string>() { "decimal", "System.Decimal", "Decimal" };

    /// <summary>
    /// Signed integer spellings. In ConvertMathMethods these get Abs, Max, Min, CopySign and Log2,
    /// whereas the unsigned list below gets no Abs or CopySign rewrite.
    /// </summary>
    private static readonly IReadOnlyList<string> SignedIntegerTypes = new List<string>() { "sbyte", "System.SByte", "SByte", "short", "System.Int16", "Int16", "int", "System.Int32", "Int32", "long", "System.Int64", "Int64" };

    private static readonly IReadOnlyList<string> UnsignedIntegerTypes = new List<string>() { "byte", "System.Byte", "Byte", "ushort", "System.UInt16", "UInt16", "uint", "System.UInt32", "UInt32", "ulong", "System.UInt64", "UInt64" };

    /// <summary>
    /// Full call prefixes whose name part is swapped for "math.pow". The argument list is kept
    /// exactly as written, so "MathF.Pow(a, b)" becomes "math.pow(a, b)".
    /// </summary>
    private static readonly IReadOnlyList<string> PowMethods = new List<string>() { "Math.Pow", "MathF.Pow", "double.Pow", "System.Double.Pow", "Double.Pow", "float.Pow", "System.Single.Pow", "Single.Pow" };

    /// <summary>
    /// Every qualified Sign spelling across the numeric types. A one-argument call with any of
    /// these prefixes is replaced by an inline Python lambda that computes the sign, because Python
    /// has no built-in sign function.
    /// </summary>
    private static readonly IReadOnlyList<string> SignMethods = new List<string>() { "Math.Sign", "MathF.Sign", "double.Sign", "System.Double.Sign", "Double.Sign", "float.Sign", "System.Single.Sign", "Single.Sign", "decimal.Sign", "System.Decimal.Sign", "Decimal.Sign", "byte.Sign", "System.Byte.Sign", "Byte.Sign", "sbyte.Sign", "System.SByte.Sign", "SByte.Sign", "short.Sign", "System.Int16.Sign", "Int16.Sign", "ushort.Sign", "System.UInt16.Sign", "UInt16.Sign", "int.Sign", "System.Int32.Sign", "Int32.Sign", "uint.Sign", "System.UInt32.Sign", "UInt32.Sign", "long.Sign", "System.Int64.Sign", "Int64.Sign", "ulong.Sign", "System.UInt64.Sign", "UInt64.Sign" };

    /// <summary>
    /// Integer parse spellings, BigInteger included. They are scanned only after the plain Parse
    /// rewrites, looking for calls still present with a NumberStyles second argument.
    /// </summary>
    private static readonly IReadOnlyList<string> IntegerParseMethods = new List<string>() { "BigInteger.Parse", "System.Numerics.BigInteger.Parse", "Byte.Parse", "System.Byte.Parse", "byte.Parse", "SByte.Parse", "System.SByte.Parse", "sbyte.Parse", "Int16.Parse", "System.Int16.Parse", "short.Parse", "UInt16.Parse", "System.UInt16.Parse", "ushort.Parse", "Int32.Parse", "System.Int32.Parse", "int.Parse", "UInt32.Parse", "System.UInt32.Parse", "uint.Parse", "Int64.Parse", "System.Int64.Parse", "long.Parse", "UInt64.Parse", "System.UInt64.Parse", "ulong.Parse" };

    /// <summary>
    /// Runs once before the class is first used, so the two dictionaries are complete before any
    /// converter reads them. Dictionary.Add throws on a duplicate key, so adding a key twice here
    /// would make the type initializer fail and the whole class unusable.
    /// </summary>
    static LibraryConversion()
    {
        MathFunctionNames.Add("Acos", "acos");
        MathFunctionNames.Add("Asin", "asin");
        MathFunctionNames.Add("Atan", "atan");
        MathFunctionNames.Add("Atan2", "atan2");
        MathFunctionNames.Add("Ceiling", "ceil");
        MathFunctionNames.Add("CopySign", "copysign");
        MathFunctionNames.Add("Cos", "cos");
        MathFunctionNames.Add("Cosh", "cosh");
        MathFunctionNames.Add("Exp", "exp");
        MathFunctionNames.Add("Floor", "floor");
        MathFunctionNames.Add("Log", "log");
        MathFunctionNames.Add("Log2", "log2");
        MathFunctionNames.Add("Log10", "log10");
        MathFunctionNames.Add("Sin", "sin");
        MathFunctionNames.Add("Sinh", "sinh");
        MathFunctionNames.Add("Sqrt", "sqrt");
        MathFunctionNames.Add("Tan", "tan");
        MathFunctionNames.Add("Tanh", "tanh");

        CharMethodNames.Add("IsDigit", "isdigit");
        CharMethodNames.Add("IsLower", "islower");
        CharMethodNames.Add("IsUpper", "isupper");
        CharMethodNames.Add("IsWhiteSpace", "isspace");
        // ToLower maps to casefold and ToUpper to upper; ConvertStringMember uses the same pairing
        // for string instances, so both places must change together.
        CharMethodNames.Add("ToLower", "casefold");
        CharMethodNames.Add("ToUpper", "upper");
        CharMethodNames.Add("IsLetter", "isalpha");
        CharMethodNames.Add("IsLetterOrDigit", "isalnum");
    }

    /// <summary>
    /// Reports a LINQ query when any of the six listed method-call patterns occurs outside
    /// literals, searching from position 0 each time. The || chain stops at the first hit, and
    /// other LINQ methods such as Select are not recognised here.
    /// </summary>
    public static bool ContainsLinqQuery(string line)
    {
        return LineScanner.IndexOf(line, ".Where(", 0, true) > -1 || LineScanner.IndexOf(line, ".Distinct(", 0, true) > -1 || LineScanner.IndexOf(line, ".OrderBy(", 0, true) > -1 || LineScanner.IndexOf(line, ".OrderByDescending(", 0, true) > -1 || LineScanner.IndexOf(line, ".ThenBy(", 0, true) > -1 || LineScanner.IndexOf(line, ".ThenByDescending(", 0, true) > -1;
    }

    /// <summary>
    /// The name occupies line[start, end). The suffixes after end are tested in a fixed order, and
    /// only the first match is applied before returning. ".Count()" is checked before ".Count" so
    /// the longer suffix is tried first. When a rewrite moves the name, start and end are updated
    /// to point at it inside the new text, so the caller can continue scanning after it.
    /// </summary>
    public static void ConvertArrayMember(ref string line, string name, ref int start, ref int end)
    {
        // Only the two-argument form with a destination index of literally "0" is rewritten.
        // "src.CopyTo(dst, 0)" becomes "dst = src.copy()", replacing everything from the name
        // through the closing parenthesis. Any other CopyTo form stays unchanged, but the method
        // still returns, so no later suffix is tried.
        if (end < line.Length && LineScanner.OccursAt(line, end, ".CopyTo(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
            if (arguments.Length > 0)
            {
                List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                if (argumentList.Count == 2 && argumentList[1].Trim() == "0")
                {
                    string assignment = $"{argumentList[0].Trim()} = {name}.copy()";
                    line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, assignment);

                    // After the assignment rewrite the name no longer sits at start, because the
                    // destination and " = " now precede it. The offset is therefore recomputed by
                    // _g843 from the old start, and end follows from the name length.
                    start = StringExtensions._g843(line, name, start);
                    end = start + name.Length;
                }
            }

            return;
        }

        if (LineScanner.OccursAt(line, end, ".Length", false, true))
        {
            // The name plus ".Length" becomes "len(name)", which pushes the name right by the four
            // characters of "len(". For example, "arr.Length" at offset 10 becomes "len(arr)", and
            // the name is then at offsets 14 to 17.
            line = StringExtensions.ReplaceRange(line, start, name.Length + ".Length".Length, $"len({name})");

            start = start + "len(".Length;
            end = start + name.Length;
            return;
        }

        if (LineScanner.OccursAt(line, end, ".Count()", false, true))
        {
            line = StringExtensions.ReplaceRange(line, start, name.Length + ".Count()".Length, $"len({name})");

            start = start + "len(".Length;
            end = start + name.Length;
            return;
        }

        if (LineScanner.OccursAt(line, end, ".Count", false, true))
        {
            line = StringExtensions.ReplaceRange(line, start, name.Length + ".Count".Length, $"len({name})");

            start = start + "len(".Length;
            end = start + name.Length;
            return;
        }

        // Clone() is renamed to copy() in place. The name itself does not move, so start and end
        // need no adjustment.
        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Clone", "copy", 0))
        {
            return;
        }

        // For dimension 0, GetLength returns len(name). For an integer literal d greater than 0,
        // it returns a guarded expression that indexes the first element d times. For example,
        // "grid.GetLength(2)" becomes "0 if (len(grid) == 0 || len(grid[0]) == 0) else
        // len(grid[0][0])", so an empty outer or inner level yields 0.
        if (end < line.Length && LineScanner.OccursAt(line, end, ".GetLength(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string dimension = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (dimension.Length > 0 && LineScanner.SplitOutsideLiterals(dimension, ',', false).Count == 1)
                {
                    // The dimension is compared as trimmed text, so only the literal "0" takes
                    // this short path. A variable or other expression as the dimension leaves the
                    // call as written.
                    if (dimension == "0")
                    {
                        line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"len({name})");
                        start = start + "len(".Length;
                        end = start + name.Length;
                        return;
                    }
                    else if (NumericLiterals.IsIntegerLiteral(dimension))
                    {
                        int rank = NumericLiterals.IntegerValue(dimension);
                        // A literal whose value is not positive leaves the call untouched, even
                        // though the branch still returns afterwards.
                        if (rank > 0)
                        {
                            string emptyCheck = $"len({name}) == 0";
                            // One emptiness test is added per nesting level above the requested
                            // one, and the tests are joined with "||". Rank 3 produces checks on
                            // name, name[0] and name[0][0] before len(name[0][0][0]) is read.
                            for (int level = 1; level < rank; level++)
                            {
                                emptyCheck = emptyCheck + $" || len({name}" + LineScanner.Repeat(level, "[0]") + ") == 0";
                            }

                            // The parentheses are added only when more than one test was joined,
                            // so that the surrounding conditional expression applies to the whole
                            // test. Rank 1 stays bare, as in "0 if len(m) == 0 else len(m[0])".
                            if (rank > 1)
                            {
                                emptyCheck = "(" + emptyCheck + ")";
                            }

                            line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"0 if {emptyCheck} else len({name}" + LineScanner.Repeat(rank, "[0]") + ")");

                            start = StringExtensions._g843(line, name, start);
                            end = start + name.Length;
                        }
                    }
                }
            }

            return;
        }

        // GetUpperBound mirrors GetLength but yields the last valid index. Dimension 0 gives
        // "len(name) - 1", and a deeper dimension gives "-1" when any level is empty. Non-literal
        // dimensions are left unchanged.
        if (end < line.Length && LineScanner.OccursAt(line, end, ".GetUpperBound(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string dimension = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (dimension.Length > 0 && LineScanner.SplitOutsideLiterals(dimension, ',', false).Count == 1)
                {
                    if (dimension == "0")
                    {
                        line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"len({name}) - 1");

                        // These two replacements run over the whole line, not just the new text.
                        // They fold a following "+ 1" or "+ 2" into the bound. For example,
                        // "a.GetUpperBound(0) + 1" becomes "len(a) - 1 + 1" and then "len(a)".
                        line = LineScanner.ReplaceOutsideLiterals(line, " - 1 + 1", "", true, true);
                        line = LineScanner.ReplaceOutsideLiterals(line, " - 1 + 2", " + 1", true, true);

                        start = start + "len(".Length;
                        end = start + name.Length;
                        return;
                    }
                    else if (NumericLiterals.IsIntegerLiteral(dimension))
                    {
                        int rank = NumericLiterals.IntegerValue(dimension);
                        if (rank > 0)
                        {
                            string emptyCheck = $"len({name}) == 0";
                            for (int level = 1; level < rank; level++)
                            {
                                emptyCheck = emptyCheck + $" || len({name}" + LineScanner.Repeat(level, "[0]") + ") == 0";
                            }

                            if (rank > 1)
                            {
                                emptyCheck = "(" + emptyCheck + ")";
                            }

                            // With rank 1 this produces "(-1 if len(m) == 0 else len(m[0]) - 1)".
                            // The outer parentheses keep the trailing "- 1" bound to the else
                            // branch when the result is used inside a larger expression.
                            line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"(-1 if {emptyCheck} else len({name}" + LineScanner.Repeat(rank, "[0]") + ") - 1)");

                            start = StringExtensions._g843(line, name, start);
                            end = start + name.Length;
                        }
                    }
                }
            }

            return;
        }
    }

    /// <summary>
    /// Runs four passes in order: IsNullOrEmpty, CompareOrdinal, Compare, then Format. Each pass
    /// first folds the alternative spellings into one form with ReplaceWord, so its loop needs to
    /// search for just that spelling. Format is folded to lowercase "string.Format", while the
    /// other three are folded to "String.". An early return in one pass skips all the passes after
    /// it.
    /// </summary>
    public static void ConvertStringStaticMethods(ref string line)
    {
        line = LineScanner.ReplaceWord(line, "System.String.IsNullOrEmpty", "String.IsNullOrEmpty", true, true);
        line = LineScanner.ReplaceWord(line, "string.IsNullOrEmpty", "String.IsNullOrEmpty", true, true);
        int nullOrEmptyIndex = -1;
        // Each search resumes one character past the previous hit. The rewritten text begins with
        // the argument rather than the call name, so the loop moves forward instead of finding the
        // same call again.
        while ((nullOrEmptyIndex = LineScanner.IndexOfWord(line, "String.IsNullOrEmpty(", nullOrEmptyIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            int openParen = line.IndexOf('(', nullOrEmptyIndex);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string argument = BracketMatcher.TrimmedContents(line, openParen);
                if (argument.Length > 0 && LineScanner.SplitOutsideLiterals(argument, ',', false).Count == 1)
                {
                    // A '!' as the nearest non-space character before the call flips the test, and
                    // the replace range starts at that '!' so the operator is consumed.
                    // "!string.IsNullOrEmpty(s)" becomes "s is not None and len(s) > 0". Without
                    // the '!', the result is "s is None or len(s) == 0".
                    if (LineScanner.PreviousNonSpaceChar(line, nullOrEmptyIndex - 1) == '!')
                    {
                        // PreviousNonSpaceChar has already shown that this '!' is the closest
                        // non-space character before the call, so LastIndexOf finds exactly that
                        // one.
                        int notIndex = line.LastIndexOf('!', nullOrEmptyIndex - 1);
                        line = StringExtensions.ReplaceRange(line, notIndex, 1 + closeParen - notIndex, $"{argument} is not None and len({argument}) > 0");
                    }
                    else
                    {
                        line = StringExtensions.ReplaceRange(line, nullOrEmptyIndex, 1 + closeParen - nullOrEmptyIndex, $"{argument} is None or len({argument}) == 0");
                    }
                }
            }
        }

        line = LineScanner.ReplaceWord(line, "System.String.CompareOrdinal", "String.CompareOrdinal", true, true);
        line = LineScanner.ReplaceWord(line, "string.CompareOrdinal", "String.CompareOrdinal", true, true);
        int compareOrdinalIndex = -1;
        // CompareOrdinal is converted only when its result is compared with 0. Python compares
        // strings directly, so "String.CompareOrdinal(a, b) < 0" becomes "a < b". Any other
        // trailing text returns from the whole method, which leaves that call and every later pass
        // unconverted.
        while ((compareOrdinalIndex = LineScanner.IndexOfWord(line, "String.CompareOrdinal(", compareOrdinalIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            int openParen = line.IndexOf('(', compareOrdinalIndex);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 2)
                    {
                        string comparisonOperator;
                        // Each operator is tried with and without a space before the 0. The test
                        // for "> 0" cannot match ">= 0" because the character after '>' differs,
                        // so the order of the operators is harmless.
                        if (LineScanner.OccursAt(line, closeParen + 1, "== 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, "==0", true, true))
                            comparisonOperator = "==";
                        else if (LineScanner.OccursAt(line, closeParen + 1, "!= 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, "!=0", true, true))
                            comparisonOperator = "!=";
                        else if (LineScanner.OccursAt(line, closeParen + 1, "> 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, ">0", true, true))
                            comparisonOperator = ">";
                        else if (LineScanner.OccursAt(line, closeParen + 1, ">= 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, ">=0", true, true))
                            comparisonOperator = ">=";
                        else if (LineScanner.OccursAt(line, closeParen + 1, "< 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, "<0", true, true))
                            comparisonOperator = "<";
                        else if (LineScanner.OccursAt(line, closeParen + 1, "<= 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, "<=0", true, true))
                            comparisonOperator = "<=";
                        else
                            return;

                        // This finds the 0 that was just matched after the parenthesis. The
                        // replace range runs through it, so the "op 0" tail is consumed together
                        // with the call.
                        int zeroIndex = line.IndexOf('0', closeParen + 1);
                        line = StringExtensions.ReplaceRange(line, compareOrdinalIndex, 1 + zeroIndex - compareOrdinalIndex, $"{argumentList[0].Trim()} {comparisonOperator} {argumentList[1].Trim()}");
                    }
                }
            }
        }

        line = LineScanner.ReplaceWord(line, "System.String.Compare", "String.Compare", true, true);
        line = LineScanner.ReplaceWord(line, "string.Compare", "String.Compare", true, true);
        int compareIndex = -1;
        // Only the three-argument form is handled. An ordinal third argument gives a plain
        // comparison, while "true" or OrdinalIgnoreCase compares both operands uppercased. For
        // example, "String.Compare(a, b, true) == 0" becomes "a.upper() == b.upper()". Any other
        // third argument, such as false or a culture option, leaves the call in place, and the
        // loop continues.
        while ((compareIndex = LineScanner.IndexOfWord(line, "String.Compare(", compareIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            int openParen = line.IndexOf('(', compareIndex);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 3)
                    {
                        string comparison = argumentList[2].Trim();
                        bool isOrdinal = (comparison == "System.StringComparison.Ordinal") || (comparison == "StringComparison.Ordinal");
                        bool isIgnoreCase = (comparison == "true") || (comparison == "System.StringComparison.OrdinalIgnoreCase") || (comparison == "StringComparison.OrdinalIgnoreCase");
                        string comparisonOperator;
                        if (LineScanner.OccursAt(line, closeParen + 1, "== 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, "==0", true, true))
                            comparisonOperator = "==";
                        else if (LineScanner.OccursAt(line, closeParen + 1, "!= 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, "!=0", true, true))
                            comparisonOperator = "!=";
                        else if (LineScanner.OccursAt(line, closeParen + 1, "> 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, ">0", true, true))
                            comparisonOperator = ">";
                        else if (LineScanner.OccursAt(line, closeParen + 1, ">= 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, ">=0", true, true))
                            comparisonOperator = ">=";
                        else if (LineScanner.OccursAt(line, closeParen + 1, "< 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, "<0", true, true))
                            comparisonOperator = "<";
                        else if (LineScanner.OccursAt(line, closeParen + 1, "<= 0", true, true) || LineScanner.OccursAt(line, closeParen + 1, "<=0", true, true))
                            comparisonOperator = "<=";
                        else
                            return;

                        int zeroIndex = line.IndexOf('0', closeParen + 1);
                        if (isOrdinal)
                        {
                            line = StringExtensions.ReplaceRange(line, compareIndex, 1 + zeroIndex - compareIndex, $"{argumentList[0].Trim()} {comparisonOperator} {argumentList[1].Trim()}");
                        }
                        else if (isIgnoreCase)
                        {
                            line = StringExtensions.ReplaceRange(line, compareIndex, 1 + zeroIndex - compareIndex, $"{argumentList[0].Trim()}.upper() {comparisonOperator} {argumentList[1].Trim()}.upper()");
                        }
                    }
                }
            }
        }

        // The call is rewritten only when the first argument is a quoted literal containing both
        // braces and at least one value follows it. The literal goes through ConvertFormatString
        // and the remaining arguments are joined for str.format. If ParseFormatItem reports index
        // 0, width 5, precision 2 and format char F for "{0,5:F2}", the result is
        // "{0:>5.2F}".format(x).
        line = LineScanner.ReplaceWord(line, "System.String.Format", "string.Format", true, true);
        line = LineScanner.ReplaceWord(line, "String.Format", "string.Format", true, true);
        int formatIndex = -1;
        while ((formatIndex = LineScanner.IndexOfWord(line, "string.Format", formatIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            // A name that is not followed by '(', such as a method group, is skipped, and the
            // search resumes after it.
            if (LineScanner.NextNonSpaceChar(line, formatIndex + "string.Format".Length) == '(')
            {
                int openParen = line.IndexOf('(', formatIndex);
                int closeParen = BracketMatcher.FindClose(line, openParen);
                // An unbalanced parenthesis ends the whole method, since nothing after it can be
                // bracketed reliably.
                if (closeParen == -1)
                    return;
                string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                // An empty argument list leaves the call as it is and continues the search from
                // the next position.
                if (arguments.Length == 0)
                    continue;
                List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                if (argumentList.Count >= 2)
                {
                    string format = argumentList[0].Trim();
                    if (StringExtensions._g839(format, "\"") && StringExtensions.EndsWithOrdinal(format, "\"") && format.IndexOf('{') != -1 && format.IndexOf('}') != -1)
                    {
                        string pythonFormat = ConvertFormatString(format);

                        string formatArguments = "";
                        for (int argumentIndex = 1; argumentIndex < argumentList.Count; argumentIndex++)
                        {
                            if (argumentIndex > 1)
                                formatArguments += ", ";
                            formatArguments += argumentList[argumentIndex].Trim();
                        }

                        line = StringExtensions.ReplaceRange(line, formatIndex, 1 + closeParen - formatIndex, pythonFormat + ".format(" + formatArguments + ")");
                    }
                }
                continue;
            }
        }
    }

    /// <summary>
    /// Replaces list-like type names with "list" and dictionary-like names with "dict", one
    /// ReplaceWord per spelling. The names here are exactly those accepted by IsListType and
    /// IsDictionaryType, so a type added to one place needs adding to the others as well.
    /// </summary>
    public static void ConvertCollectionTypeNames(ref string line)
    {
        line = LineScanner.ReplaceWord(line, "List", "list", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Generic.List", "list", false, true);
        line = LineScanner.ReplaceWord(line, "IReadOnlyList", "list", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Generic.IReadOnlyList", "list", false, true);
        line = LineScanner.ReplaceWord(line, "IList", "list", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Generic.IList", "list", false, true);
        line = LineScanner.ReplaceWord(line, "ArrayList", "list", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.ArrayList", "list", false, true);

        line = LineScanner.ReplaceWord(line, "Dictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Generic.Dictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "IReadOnlyDictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Generic.IReadOnlyDictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "Hashtable", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Hashtable", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "IDictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Generic.IDictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "ConcurrentDictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Concurrent.ConcurrentDictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "SortedDictionary", "dict", false, true);
        line = LineScanner.ReplaceWord(line, "System.Collections.Generic.SortedDictionary", "dict", false, true);
    }

    /// <summary>
    /// Every pattern in this method contains a '.', so a line without one cannot match anything and
    /// is returned at once. The passes run in this order: the "System." prefixes are dropped, the
    /// per-type members are converted, then Math. and MathF. members, and finally Pow and Sign
    /// calls.
    /// </summary>
    public static void ConvertMathMethods(ref string line)
    {
        if (line.IndexOf('.') == -1)
        {
            return;
        }

        line = LineScanner.ReplaceWord(line, "System.Math.", "Math.", true, true);
        line = LineScanner.ReplaceWord(line, "System.MathF.", "MathF.", true, true);

        // Abs, Max and Min go to the Python builtins of the same names in lowercase. CopySign and
        // Log2 go to the math module, because the builtins have no equivalent.
        foreach (string type in SignedIntegerTypes)
        {
            line = LineScanner.ReplaceWord(line, type + ".Abs", "abs", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Max", "max", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Min", "min", true, true);

            line = LineScanner.ReplaceWord(line, type + ".CopySign", "math.copysign", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Log2", "math.log2", true, true);
        }

        foreach (string type in UnsignedIntegerTypes)
        {
            line = LineScanner.ReplaceWord(line, type + ".Max", "max", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Min", "min", true, true);

            line = LineScanner.ReplaceWord(line, type + ".Log2", "math.log2", true, true);
        }

        foreach (string type in DecimalTypes)
        {
            line = LineScanner.ReplaceWord(line, type + ".Abs", "abs", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Max", "max", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Min", "min", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Round", "round", true, true);

            line = LineScanner.ReplaceWord(line, type + ".Ceiling", "math.ceil", true, true);
            line = LineScanner.ReplaceWord(line, type + ".CopySign", "math.copysign", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Floor", "math.floor", true, true);
        }

        // The constants E, Pi and NaN and the IsNaN and IsInfinity tests are converted first,
        // followed by the builtin-mapped members. The shared MathFunctionNames table is then
        // applied only when some "type." text is still left.
        foreach (string type in FloatingPointTypes)
        {
            line = LineScanner.ReplaceWord(line, type + ".E", "math.e", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Pi", "math.pi", true, true);
            line = LineScanner.ReplaceWord(line, type + ".NaN", "math.nan", true, true);
            line = LineScanner.ReplaceWord(line, type + ".IsNaN", "math.isnan", true, true);
            line = LineScanner.ReplaceWord(line, type + ".IsInfinity", "math.isinf", true, true);

            line = LineScanner.ReplaceWord(line, type + ".Abs", "abs", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Max", "max", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Min", "min", true, true);
            line = LineScanner.ReplaceWord(line, type + ".Round", "round", true, true);

            // This check skips the eighteen table replacements for a type whose spelling no longer
            // appears in the line, which happens for most lines.
            if (LineScanner.IndexOfWord(line, type + ".", 0, true) > -1)
            {
                foreach (string key in MathFunctionNames.Keys)
                {
                    line = LineScanner.ReplaceWord(line, type + "." + key, "math." + MathFunctionNames[key], true, true);
                }
            }
        }

        // Math.PI and Math.E become the math module constants. Abs, Max, Min and Round become
        // builtins, and the other table names become math functions. Neither Pow nor Sign is in
        // the table, so both survive this block for the passes below.
        if (LineScanner.IndexOfWord(line, "Math.", 0, true) > -1)
        {
            line = LineScanner.ReplaceWord(line, "Math.PI", "math.pi", true, true);
            line = LineScanner.ReplaceWord(line, "Math.E", "math.e", true, true);

            line = LineScanner.ReplaceWord(line, "Math.Abs", "abs", true, true);
            line = LineScanner.ReplaceWord(line, "Math.Max", "max", true, true);
            line = LineScanner.ReplaceWord(line, "Math.Min", "min", true, true);
            line = LineScanner.ReplaceWord(line, "Math.Round", "round", true, true);

            foreach (string key in MathFunctionNames.Keys)
            {
                line = LineScanner.ReplaceWord(line, "Math." + key, "math." + MathFunctionNames[key], true, true);
            }
        }

        if (LineScanner.IndexOfWord(line, "MathF.", 0, true) > -1)
        {
            line = LineScanner.ReplaceWord(line, "MathF.PI", "math.pi", true, true);
            line = LineScanner.ReplaceWord(line, "MathF.E", "math.e", true, true);

            line = LineScanner.ReplaceWord(line, "MathF.Abs", "abs", true, true);
            line = LineScanner.ReplaceWord(line, "MathF.Max", "max", true, true);
            line = LineScanner.ReplaceWord(line, "MathF.Min", "min", true, true);
            line = LineScanner.ReplaceWord(line, "MathF.Round", "round", true, true);

            foreach (string key in MathFunctionNames.Keys)
            {
                line = LineScanner.ReplaceWord(line, "MathF." + key, "math." + MathFunctionNames[key], true, true);
            }
        }

        // Only the qualified name is replaced, over method.Length characters, and the parenthesis
        // and arguments stay as written. For example, "Math.Pow(x, 2)" becomes "math.pow(x, 2)".
        if (line.Contains(".Pow("))
        {
            foreach (string method in PowMethods)
            {
                int callIndex = -1;
                while ((callIndex = LineScanner.IndexOfWord(line, method + "(", callIndex + 1, true)) > -1)
                {
                    line = StringExtensions.ReplaceRange(line, callIndex, method.Length, "math.pow");
                }
            }
        }

        // Each one-argument Sign call becomes "(lambda value: (value > 0) - (value < 0))(arg)".
        // Python booleans subtract as integers, so an argument of -3.5 gives False - True, which
        // is -1, and an argument of 0 gives 0.
        if (line.Contains(".Sign("))
        {
            foreach (string method in SignMethods)
            {
                int callIndex = -1;
                while ((callIndex = LineScanner.IndexOfWord(line, method + "(", callIndex + 1, true)) > -1)
                {
                    if (AppCore._g63)
                        return;
                    int openParen = line.IndexOf('(', callIndex);
                    int closeParen = BracketMatcher.FindClose(line, openParen);
                    if (closeParen > -1)
                    {
                        string argument = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                        if (argument.Length > 0 && LineScanner.SplitOutsideLiterals(argument, ',', false).Count == 1)
                        {
                            line = StringExtensions.ReplaceRange(line, callIndex, 1 + closeParen - callIndex, "(lambda value: (value > 0) - (value < 0))(" + argument + ")");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The System.Char and Char spellings are folded into "char" so that one set of patterns covers
    /// them all. Then char.ToString is passed to ReplaceCallByArgument, and each table entry is
    /// passed to ConvertStaticCallToMethod. A line without a '.' cannot contain any of these calls,
    /// so it returns at once.
    /// </summary>
    public static void ConvertCharMethods(ref string line)
    {
        if (line.IndexOf('.') == -1)
        {
            return;
        }

        line = LineScanner.ReplaceWord(line, "System.Char", "char", true, true);
        line = LineScanner.ReplaceWord(line, "Char", "char", true, true);

        if (LineScanner.IndexOfWord(line, "char.", 0, true) > -1)
        {
            DotNetMemberCalls.ReplaceCallByArgument(ref line, "char.ToString", 1, true);

            foreach (string key in CharMethodNames.Keys)
            {
                DotNetMemberCalls.ConvertStaticCallToMethod(ref line, "char." + key, CharMethodNames[key]);
            }

            // The notes depend on the text of the whole line, so a ".isalpha()" or ".isalnum()"
            // that was already in the line also records a note. A note is recorded once per call
            // of this method, no matter how many occurrences there are.
            if (LineScanner.IndexOfWord(line, ".isalpha()", 0, true) > -1)
            {
                ConversionNotes.Add(IssueID.DotNetIsLetterVsPythonIsAlpha);
            }

            if (LineScanner.IndexOfWord(line, ".isalnum()", 0, true) > -1)
            {
                ConversionNotes.Add(IssueID.DotNetIsLetterOrDigitVsPythonIsAlnum);
            }
        }
    }

    /// <summary>
    /// ReadLine() becomes input(), and WriteLine is renamed to python_print with its arguments
    /// kept. Write is converted only when the trimmed line begins with "Console.Write(", that is,
    /// as a statement. The end = "" argument keeps Python from adding the newline that Write does
    /// not emit.
    /// </summary>
    public static void ConvertConsoleMethods(ref string line)
    {
        line = LineScanner.ReplaceWord(line, "Console.ReadLine()", "input()", true, true);
        line = LineScanner.ReplaceWord(line, "System.Console.ReadLine()", "input()", true, true);

        line = LineScanner.ReplaceWord(line, "Console.WriteLine", "python_print", true, true);
        line = LineScanner.ReplaceWord(line, "System.Console.WriteLine", "python_print", true, true);
        // The qualified Write spelling is folded into the short one so that the single StartsWith
        // test below covers both spellings.
        line = LineScanner.ReplaceWord(line, "System.Console.Write", "Console.Write", true, true);
        if (StringExtensions._g839(line.TrimStart(), "Console.Write("))
        {
            int openParen = line.IndexOf('(');
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);

                if (arguments.Length == 0)
                {
                    return;
                }

                List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                int consoleIndex = StringExtensions._g843(line, "Console");

                // A single argument is passed through unchanged: "Console.Write(x)" becomes
                // "python_print(x, end = \"\")".
                if (argumentList.Count == 1)
                {
                    line = StringExtensions.ReplaceRange(line, consoleIndex, 1 + closeParen - consoleIndex, "python_print(" + arguments + ", end = \"\")");
                    return;
                }

                string format = argumentList[0].Trim();
                if (format.Length == 0)
                    return;

                // With several arguments, only a quoted format literal is converted. A format held
                // in a variable leaves the line as it is.
                if (!StringExtensions._g839(format, "\""))
                    return;

                string pythonFormat = ConvertFormatString(format);

                // The result wraps the converted format and the remaining arguments. For example,
                // "Console.Write(\"{0} items\", n)" becomes "python_print(\"{0} items\".format(n),
                // end = \"\")", assuming ParseFormatItem reports index 0 with no width, precision
                // or format char.
                string printCall = "python_print(" + pythonFormat + ".format(";
                for (int argumentIndex = 1; argumentIndex < argumentList.Count; argumentIndex++)
                {
                    if (argumentIndex > 1)
                        printCall += ", ";
                    printCall += argumentList[argumentIndex].Trim();
                }

                printCall += "), end = \"\")";
                line = StringExtensions.ReplaceRange(line, consoleIndex, 1 + closeParen - consoleIndex, printCall);
            }
        }
    }

    /// <summary>
    /// Runs six passes in turn: instance ".Equals(", ".ToString()", ".GetHashCode()", "GetType()",
    /// "ReferenceEquals(" and two-argument "Equals(". Each pass loops over the line, resuming one
    /// character past the previous hit. The options parameter is used only by the ToString pass,
    /// which hands the new str(...) span to ExpressionTypeInfo._g2455.
    /// </summary>
    public static void ConvertObjectMethods(ref string line, LineConverter options)
    {
        int equalsIndex = -1;
        while ((equalsIndex = LineScanner.IndexOf(line, ".Equals(", equalsIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            // GetPrefix collects the instance expression that ends at the dot. An empty prefix
            // means there is no receiver, and the occurrence is skipped.
            string instance = IdentifierConversionChecks.GetPrefix(line, equalsIndex + 1);
            if (instance.Length > 0)
            {
                // When _g2083 accepts the instance, the call is treated as a value comparison and
                // becomes "==" or "!=". Otherwise the code falls through to the symbol-table and
                // type checks in the else branch.
                if (ExpressionTypeInference._g2083(instance))
                {
                    int openParen = line.IndexOf('(', equalsIndex);
                    int closeParen = BracketMatcher.FindClose(line, openParen);
                    if (closeParen > -1)
                    {
                        string argument = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                        if (argument.Length > 0 && LineScanner.SplitOutsideLiterals(argument, ',', false).Count == 1)
                        {
                            int instanceStart = StringExtensions.LastIndexOfOrdinal(line, instance, equalsIndex);
                            // In this branch the call is first replaced with "instance !=
                            // argument", and the '!' before it is then deleted and the whitespace
                            // collapsed. For example, "!a.Equals(b)" becomes "a != b". The '!'
                            // sits before instanceStart, so the replacement does not move it.
                            if (instanceStart > 0 && LineScanner.EndsAt(line, instanceStart - 1, '!', true))
                            {
                                line = StringExtensions.ReplaceRange(line, instanceStart, 1 + closeParen - instanceStart, $"{instance} != {argument}");
                                int notIndex = line.LastIndexOf('!', instanceStart);
                                line = line.Remove(notIndex, 1);
                                LineScanner.CollapseWhiteSpace(ref line);
                            }
                            else
                            {
                                line = StringExtensions.ReplaceRange(line, instanceStart, 1 + closeParen - instanceStart, $"{instance} == {argument}");
                            }
                        }
                    }
                }
                else
                {
                    // Nothing is converted when the symbol-table lookup of "instance.Equals"
                    // returns a result. A non-null result is left for other code to handle.
                    if (UserSymbolTable._g2258._g1719(instance + ".Equals", false) == null)
                    {
                        int openParen = line.IndexOf('(', equalsIndex);
                        int closeParen = BracketMatcher.FindClose(line, openParen);
                        if (closeParen > -1)
                        {
                            string argument = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                            if (argument.Length > 0 && LineScanner.SplitOutsideLiterals(argument, ',', false).Count == 1)
                            {
                                int instanceStart = StringExtensions.LastIndexOfOrdinal(line, instance, equalsIndex);
                                string typeName;
                                string genericArguments;
                                string arraySuffix;
                                // When _g164 splits the instance's type into a plain name, with no
                                // generic arguments or array suffix, and _g2103 accepts that name,
                                // the comparison uses ==/!=. Every other outcome, including a
                                // failed split, produces Python's identity operators is / is not.
                                if (ExpressionTypeInference._g164(instance, out typeName, out genericArguments, out arraySuffix, false, false))
                                {
                                    if (genericArguments.Length == 0 && arraySuffix.Length == 0 && ExpressionTypeInference._g2103(typeName))
                                    {
                                        if (instanceStart > 0 && LineScanner.EndsAt(line, instanceStart - 1, '!', true))
                                        {
                                            int notIndex = line.LastIndexOf('!', instanceStart - 1);
                                            line = StringExtensions.ReplaceRange(line, notIndex, 1 + closeParen - notIndex, $"{instance} != {argument}");
                                        }
                                        else
                                        {
                                            line = StringExtensions.ReplaceRange(line, instanceStart, 1 + closeParen - instanceStart, $"{instance} == {argument}");
                                        }
                                    }
                                    else if (instanceStart > 0 && LineScanner.EndsAt(line, instanceStart - 1, '!', true))
                                    {
                                        int notIndex = line.LastIndexOf('!', instanceStart - 1);
                                        line = StringExtensions.ReplaceRange(line, notIndex, 1 + closeParen - notIndex, $"{instance} is not {argument}");
                                    }
                                    else
                                    {
                                        line = StringExtensions.ReplaceRange(line, instanceStart, 1 + closeParen - instanceStart, $"{instance} is {argument}");
                                    }
                                }
                                else
                                {
                                    if (instanceStart > 0 && LineScanner.EndsAt(line, instanceStart - 1, '!', true))
                                    {
                                        int notIndex = line.LastIndexOf('!', instanceStart - 1);
                                        line = StringExtensions.ReplaceRange(line, notIndex, 1 + closeParen - notIndex, $"{instance} is not {argument}");
                                    }
                                    else
                                    {
                                        line = StringExtensions.ReplaceRange(line, instanceStart, 1 + closeParen - instanceStart, $"{instance} is {argument}");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        int toStringIndex = -1;
        // Only the parameterless ToString() is converted, and only when the symbol-table lookup of
        // "instance.ToString()" returns null. "x.ToString()" becomes "str(x)", with the instance
        // unwrapped by LineExpressions.Unwrap first.
        while ((toStringIndex = LineScanner.IndexOf(line, ".ToString()", toStringIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            string instance = IdentifierConversionChecks.GetPrefix(line, toStringIndex + 1);
            if (instance.Length > 0 && UserSymbolTable._g2258._g1719(instance + ".ToString()", true) == null)
            {
                int instanceStart = StringExtensions.LastIndexOfOrdinal(line, instance, toStringIndex);
                instance = LineExpressions.Unwrap(instance);
                int callEnd = toStringIndex + ".ToString()".Length;
                line = StringExtensions.ReplaceRange(line, instanceStart, callEnd - instanceStart, $"str({instance})");

                // The span covers the new "str(...)" text exactly, built from the unwrapped
                // instance used in the replacement. It is passed to _g2455 with a "string" type
                // and level 0.
                int replacementStart = instanceStart;
                int replacementEnd = instanceStart + $"str({instance})".Length;
                ExpressionTypeInfo stringType = new ExpressionTypeInfo("string", "", "", new TypeOptions(), false);
                int level = 0;
                ExpressionTypeInfo._g2455(stringType, ref line, false, ref replacementStart, ref replacementEnd, "", null, ref level, options);
            }
        }

        int hashCodeIndex = -1;
        // This works like the ToString pass, but "x.GetHashCode()" becomes "hash(x)", and the
        // instance is not unwrapped.
        while ((hashCodeIndex = LineScanner.IndexOf(line, ".GetHashCode()", hashCodeIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            string instance = IdentifierConversionChecks.GetPrefix(line, hashCodeIndex + 1);
            if (instance.Length > 0 && UserSymbolTable._g2258._g1719(instance + ".GetHashCode()", true) == null)
            {
                int instanceStart = StringExtensions.LastIndexOfOrdinal(line, instance, hashCodeIndex);
                int callEnd = hashCodeIndex + ".GetHashCode()".Length;
                line = StringExtensions.ReplaceRange(line, instanceStart, callEnd - instanceStart, $"hash({instance})");
            }
        }

        int getTypeIndex = -1;
        // The search is for "GetType()" without a dot, so an unqualified call is also found. With
        // a receiver, "obj.GetType()" becomes "type(obj)", the range starting at the receiver.
        // Without one, the call becomes "type(self)".
        while ((getTypeIndex = LineScanner.IndexOf(line, "GetType()", getTypeIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            int callEnd = getTypeIndex + "GetType()".Length;
            string instance = IdentifierConversionChecks.GetPrefix(line, getTypeIndex);
            if (instance.Length > 0)
            {
                int instanceStart = StringExtensions.LastIndexOfOrdinal(line, instance, getTypeIndex);
                line = StringExtensions.ReplaceRange(line, instanceStart, callEnd - instanceStart, $"type({instance})");
            }
            else
            {
                line = StringExtensions.ReplaceRange(line, getTypeIndex, callEnd - getTypeIndex, "type(self)");
            }
        }

        int referenceEqualsIndex = -1;
        // Two-argument ReferenceEquals becomes an identity test. For example, "!ReferenceEquals(x,
        // y)" becomes "x is not y". Any qualifier before the call is dropped with it, and a
        // preceding '!' is consumed.
        while ((referenceEqualsIndex = LineScanner.IndexOf(line, "ReferenceEquals(", referenceEqualsIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            int openParen = line.IndexOf('(', referenceEqualsIndex);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 2)
                    {
                        string qualifier;
                        if (IdentifierScanning.FollowsDot(line, referenceEqualsIndex))
                        {
                            qualifier = LineExpressions.OperandBefore(line, referenceEqualsIndex - 1, Precedence.None);
                        }
                        else
                        {
                            // default to "this" for instances from the existing C# program

                            qualifier = "this";
                            // Inserting "this." puts the default qualifier into the line, so the
                            // LastIndexOfOrdinal search below finds real text to start the
                            // replacement from. The call index and both parenthesis offsets shift
                            // by the five inserted characters to stay aligned.
                            line = line.Insert(referenceEqualsIndex, "this.");
                            referenceEqualsIndex = referenceEqualsIndex + "this.".Length;
                            openParen = openParen + "this.".Length;
                            closeParen = closeParen + "this.".Length;
                        }

                        // When the lookup of "qualifier.ReferenceEquals" returns a result, nothing
                        // is converted, and any inserted "this." stays in the line.
                        if (UserSymbolTable._g2258._g1719(qualifier + ".ReferenceEquals") == null)
                        {
                            int qualifierStart = StringExtensions.LastIndexOfOrdinal(line, qualifier, referenceEqualsIndex);
                            if (qualifierStart > 0 && LineScanner.PreviousNonSpaceChar(line, qualifierStart - 1) == '!')
                            {
                                int notIndex = line.LastIndexOf('!', qualifierStart - 1);
                                line = StringExtensions.ReplaceRange(line, notIndex, 1 + closeParen - notIndex, $"{argumentList[0].Trim()} is not {argumentList[1].Trim()}");
                            }
                            else
                            {
                                line = StringExtensions.ReplaceRange(line, qualifierStart, 1 + closeParen - qualifierStart, $"{argumentList[0].Trim()} is {argumentList[1].Trim()}");
                            }
                        }
                    }
                }
            }
        }

        int staticEqualsIndex = -1;
        // Handles two-argument Equals(a, b), whether qualified or not, and turns it into "a == b"
        // or "a != b". The replaced range starts at the qualifier, or at a '!' before it, and ends
        // at the closing parenthesis.
        while ((staticEqualsIndex = LineScanner.IndexOf(line, "Equals(", staticEqualsIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            int openParen = line.IndexOf('(', staticEqualsIndex);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 2)
                    {
                        // ignore calls to String.Equals like "Equals(ToUpper())" in "String.Equals(str, ToUpper())"
                        if (!LineScanner.OccursAt(argumentList[1], 0, "StringComparison.", true, true))
                        {
                            // Together with the check above, this skips a second argument that
                            // begins with a StringComparison value, in either spelling.
                            if (!LineScanner.OccursAt(argumentList[1], 0, "System.StringComparison.", true, true))
                            {
                                string qualifier;
                                if (IdentifierScanning.FollowsDot(line, staticEqualsIndex))
                                {
                                    qualifier = LineExpressions.OperandBefore(line, staticEqualsIndex - 1, Precedence.None);
                                }
                                else
                                {
                                    // default to "this" for instances from the existing C# program

                                    qualifier = "this";
                                    line = line.Insert(staticEqualsIndex, "this.");
                                    staticEqualsIndex = staticEqualsIndex + "this.".Length;
                                    openParen = openParen + "this.".Length;
                                    closeParen = closeParen + "this.".Length;
                                }

                                // Nothing is converted when _g2109 reports DataType.String for the
                                // qualifier, nor when the lookup of "qualifier.Equals" returns a
                                // result.
                                if (ExpressionTypeInference._g2109(qualifier) != DataType.String)
                                {
                                    if (UserSymbolTable._g2258._g1719(qualifier + ".Equals") == null)
                                    {
                                        int qualifierStart = StringExtensions.LastIndexOfOrdinal(line, qualifier, staticEqualsIndex);
                                        if (qualifierStart > 0 && LineScanner.PreviousNonSpaceChar(line, qualifierStart - 1) == '!')
                                        {
                                            int notIndex = line.LastIndexOf('!', qualifierStart - 1);
                                            line = StringExtensions.ReplaceRange(line, notIndex, 1 + closeParen - notIndex, $"{argumentList[0].Trim()} != {argumentList[1].Trim()}");
                                        }
                                        else
                                        {
                                            line = StringExtensions.ReplaceRange(line, qualifierStart, 1 + closeParen - qualifierStart, $"{argumentList[0].Trim()} == {argumentList[1].Trim()}");
                                        }
                                    }

                                }
                            }

                        }
                    }

                }

            }

        }

    }

    /// <summary>
    /// Boolean, integer and floating-point Parse calls become Python conversion functions. Integer
    /// types, BigInteger included, map to int, and Single and Double map to float. A line without a
    /// '.' holds none of these calls and returns at once.
    /// </summary>
    public static void ConvertParseMethods(ref string line)
    {
        if (line.IndexOf('.') == -1)
        {
            return;
        }

        // The lambda looks up the stripped, lowercased text in ["false", "true"] and compares the
        // index with 1. So " True " gives True and "false" gives False, and any other text makes
        // list.index raise ValueError, much as bool.Parse rejects it.
        string parseBool = "(lambda value: [\"false\", \"true\"].index(value.strip().lower()) == 1)";
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Boolean.Parse", parseBool, 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Boolean.Parse", parseBool, 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "bool.Parse", parseBool, 1);

        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "BigInteger.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Numerics.BigInteger.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "byte.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Byte.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Byte.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "sbyte.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "SByte.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.SByte.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Int16.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Int16.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "short.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Int32.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Int32.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "int.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Int64.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Int64.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "long.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "UInt16.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.UInt16.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "ushort.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "UInt32.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.UInt32.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "uint.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "UInt64.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.UInt64.Parse", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "ulong.Parse", "int", 1);

        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Single.Parse", "float", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Single.Parse", "float", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "float.Parse", "float", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "double.Parse", "float", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Double.Parse", "float", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Double.Parse", "float", 1);

        // This loop looks for integer Parse calls that are still in the line after the rewrites
        // above and carry two arguments. Only a HexNumber style converts, in either spelling:
        // "int.Parse(s, NumberStyles.HexNumber)" becomes "int(s, 16)". Any other NumberStyles
        // value is left as written.
        foreach (string method in IntegerParseMethods)
        {
            int callIndex = -1;
            while ((callIndex = LineScanner.IndexOfWord(line, method + "(", callIndex + 1, true)) > -1)
            {
                if (AppCore._g63)
                    return;
                int openParen = line.IndexOf('(', callIndex);
                int closeParen = BracketMatcher.FindClose(line, openParen);
                if (closeParen > -1)
                {
                    string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                    if (arguments.Length > 0)
                    {
                        List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                        if (argumentList.Count == 2 && argumentList[1].Contains("NumberStyles"))
                        {
                            string numberStyle = argumentList[1].Trim();
                            if (numberStyle == "System.Globalization.NumberStyles.HexNumber" || numberStyle == "NumberStyles.HexNumber")
                            {
                                line = StringExtensions.ReplaceRange(line, callIndex, 1 + closeParen - callIndex, $"int({argumentList[0].Trim()}, 16)");
                            }
                        }
                    }
                }
            }
        }
    }

    public static void ConvertConvertMethods(ref string line)
    {
        if (line.IndexOf('.') == -1)
        {
            return;
        }

        DotNetMemberCalls.ReplaceCallByArgument(ref line, "System.Convert.ToDecimal", 1, true);
        DotNetMemberCalls.ReplaceCallByArgument(ref line, "Convert.ToDecimal", 1, true);

        DotNetMemberCalls.ReplaceCallByArgument(ref line, "System.Convert.ToChar", 1, true);
        DotNetMemberCalls.ReplaceCallByArgument(ref line, "Convert.ToChar", 1, true);

        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToString", "str", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToString", "str", 1);

        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToBoolean", "bool", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToBoolean", "bool", 1);

        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToInt32", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToInt32", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToInt64", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToInt64", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToInt16", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToInt16", "int", 1);

        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToUInt32", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToUInt32", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToUInt64", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToUInt64", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToUInt16", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToUInt16", "int", 1);

        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToByte", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToByte", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToSByte", "int", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToSByte", "int", 1);

        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToSingle", "float", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToSingle", "float", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "System.Convert.ToDouble", "float", 1);
        DotNetMemberCalls.ConvertStaticCallToFunction(ref line, "Convert.ToDouble", "float", 1);
    }

    /// <summary>
    /// Only the Now.ToUnixTimeSeconds() expression is recognised. time.time() returns seconds as a
    /// float, and int() truncates it to whole seconds.
    /// </summary>
    public static void ConvertDateTimeOffsetMethods(ref string line)
    {
        line = LineScanner.ReplaceWord(line, "System.DateTimeOffset.Now.ToUnixTimeSeconds()", "int(time.time())", true, true);
        line = LineScanner.ReplaceWord(line, "DateTimeOffset.Now.ToUnixTimeSeconds()", "int(time.time())", true, true);
    }

    /// <summary>
    /// Array.Copy is rewritten only as a statement at the start of the line, and only its first
    /// occurrence. Array.Sort is rewritten wherever it appears, in a loop.
    /// </summary>
    public static void ConvertArrayStaticMethods(ref string line)
    {
        line = LineScanner.ReplaceWord(line, "System.Array.Copy", "Array.Copy", true, true);
        if (StringExtensions._g839(line.TrimStart(), "Array.Copy("))
        {
            int copyIndex = StringExtensions._g843(line, "Array.Copy(");
            int openParen = line.IndexOf('(', copyIndex);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 3)
                    {
                        string source = argumentList[0].Trim();
                        string destination = argumentList[1].Trim();
                        // The three-argument form (source, destination, length) copies the whole
                        // array only when the length is textually "source.Length" or
                        // "len(source)". The second spelling matches a line whose Length has
                        // already been converted. "Array.Copy(a, b, a.Length)" becomes "b =
                        // a.copy()".
                        if (argumentList[2].Trim() == source + ".Length" || argumentList[2].Trim() == "len(" + source + ")")
                        {
                            line = StringExtensions.ReplaceRange(line, copyIndex, 1 + closeParen - copyIndex, $"{destination} = {source}.copy()");
                        }
                    }
                    else
                    {
                        // The five-argument form must have 0 for both the source and the
                        // destination index, and the full source length as the count. Partial
                        // copies stay as written.
                        if (argumentList.Count == 5 && argumentList[1].Trim() == "0" && argumentList[3].Trim() == "0")
                        {
                            string source = argumentList[0].Trim();
                            string destination = argumentList[2].Trim();
                            if (argumentList[4].Trim() == source + ".Length" || argumentList[4].Trim() == "len(" + source + ")")
                            {
                                line = StringExtensions.ReplaceRange(line, copyIndex, 1 + closeParen - copyIndex, $"{destination} = {source}.copy()");
                            }
                        }
                    }
                }
            }
        }

        line = LineScanner.ReplaceWord(line, "System.Array.Sort", "Array.Sort", true, true);
        int sortIndex = -1;
        while ((sortIndex = LineScanner.IndexOfWord(line, "Array.Sort(", sortIndex + 1, true)) > -1)
        {
            int openParen = line.IndexOf('(', sortIndex);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 1)
                    {
                        // A single-argument Array.Sort(a) becomes the in-place "a.sort()". Calls
                        // with a comparer or a range are left as they are.
                        line = StringExtensions.ReplaceRange(line, sortIndex, 1 + closeParen - sortIndex, $"{argumentList[0].Trim()}.sort()");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds string literals that receive a member access, such as "abc".Length, or that take part
    /// in '+' concatenation. Each such literal, or its enclosing parenthesised group, is
    /// temporarily replaced by the placeholder "uniquetempvar". The placeholder span is then passed
    /// to _g2455 as a "string" expression, and the original text is put back afterwards, so the
    /// routine works on an identifier rather than on the literal.
    /// </summary>
    public static void ConvertStringLiteralMembers(ref string line)
    {
        int quoteStart = -1;
        int quoteEnd;
        while ((quoteStart = LineScanner.IndexOf(line, "\"", quoteStart + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;
            // A quote with no matching closing quote ends the scan, since nothing after it can be
            // delimited.
            quoteEnd = LineScanner.ClosingDelimiterIndex(line, quoteStart);
            if (quoteEnd == -1)
            {
                return;
            }

            string expression = "";
            int expressionStart = -1;
            if (quoteEnd + 1 < line.Length)
            {
                if (line[quoteEnd + 1] == '.')
                {
                    expression = line.Substring(quoteStart, 1 + quoteEnd - quoteStart);
                    expressionStart = quoteStart;
                }
                else if (LineScanner.NextNonSpaceChar(line, quoteEnd + 1) == '+' || (quoteStart > 0 && LineScanner.PreviousNonSpaceChar(line, quoteStart - 1) == '+'))
                {
                    // In concatenation, a literal that is a call argument is taken alone. This is
                    // the case when an identifier character precedes its parenthesis, as in
                    // "f(\"a\" + b)". Otherwise the whole parenthesised group is taken, as in
                    // "(\"a\" + b).Length", provided the group does not end the line.
                    if (BracketMatcher.IsInside(line, quoteStart, BracketType.Round))
                    {
                        int openParen = BracketMatcher.EnclosingOpen(line, quoteStart, BracketType.Round);
                        if (openParen > 0 && IdentifierScanning.IsIdentifierChar(LineScanner.PreviousNonSpaceChar(line, openParen - 1)))
                        {
                            expression = line.Substring(quoteStart, 1 + quoteEnd - quoteStart);
                            expressionStart = quoteStart;
                        }
                        else
                        {
                            int closeParen = BracketMatcher.FindClose(line, openParen);
                            if (closeParen > -1 && closeParen + 1 < line.Length)
                            {
                                expression = line.Substring(openParen, 1 + closeParen - openParen);
                                expressionStart = openParen;
                            }
                        }
                    }
                    else
                    {
                        expression = line.Substring(quoteStart, 1 + quoteEnd - quoteStart);
                        expressionStart = quoteStart;
                    }
                }
            }

            if (expression.Length > 0 && expressionStart > -1)
            {
                line = StringExtensions.ReplaceRange(line, expressionStart, expression.Length, "uniquetempvar");
                int expressionEnd = expressionStart + "uniquetempvar".Length;

                ExpressionTypeInfo stringType = new ExpressionTypeInfo("string", "", "", new TypeOptions(), false);
                int level = 0;
                ExpressionTypeInfo._g2455(stringType, ref line, false, ref expressionStart, ref expressionEnd, "", null, ref level, null);

                line = LineScanner.ReplaceWord(line, "uniquetempvar", expression, true, true);
            }

            // The next search starts just past the closing quote, so that quote is not taken as
            // the start of another literal.
            quoteStart = quoteEnd;
        }
    }

    /// <summary>
    /// After a string method has been renamed, this passes the span from the name up to just past
    /// the call's closing parenthesis to _g2455, with the given type split by SplitType and level
    /// -1. If the call ends the line or is followed by ';' or ')', there is nothing chained after
    /// it, and the method returns without changes.
    /// </summary>
    private static void ConvertChainedCall(ref string line, string typeName, ref int start, ref int end)
    {
        int openParen = line.IndexOf('(', end);
        if (openParen > -1)
        {
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                int afterCall = closeParen + 1;

                if (afterCall == line.Length || line[afterCall] == ';' || line[afterCall] == ')')
                {
                    return;
                }

                string baseType;
                string genericArguments;
                string arraySuffix;
                LineExpressions.SplitType(typeName, out baseType, out genericArguments, out arraySuffix);

                int originalStart = start;
                ExpressionTypeInfo chainedType = new ExpressionTypeInfo(baseType, genericArguments, arraySuffix, new TypeOptions(), false);
                int level = -1;
                ExpressionTypeInfo._g2455(chainedType, ref line, true, ref start, ref afterCall, "", null, ref level, null);

                // _g2455 may move start, for example when it wraps text before the name. end is
                // shifted by the same amount: if start moves from 4 to 8, end also grows by 4.
                end = end + (start - originalStart);
            }
        }
    }

    /// <summary>
    /// This does the same as ConvertChainedCall, but for a trailing indexer. It is used after
    /// Substring, which has become a slice, so that a member access after the slice is still passed
    /// on.
    /// </summary>
    private static void ConvertChainedIndexer(ref string line, string typeName, ref int start, ref int end)
    {
        int openBracket = line.IndexOf('[', end);
        if (openBracket > -1)
        {
            int closeBracket = BracketMatcher.FindClose(line, openBracket);
            if (closeBracket > -1)
            {
                int afterIndexer = closeBracket + 1;

                if (afterIndexer == line.Length || line[afterIndexer] == ';' || line[afterIndexer] == ')')
                {
                    return;
                }

                string baseType;
                string genericArguments;
                string arraySuffix;
                LineExpressions.SplitType(typeName, out baseType, out genericArguments, out arraySuffix);

                int originalStart = start;
                ExpressionTypeInfo chainedType = new ExpressionTypeInfo(baseType, genericArguments, arraySuffix, new TypeOptions(), false);
                int level = -1;
                ExpressionTypeInfo._g2455(chainedType, ref line, true, ref start, ref afterIndexer, "", null, ref level, null);

                end = end + (start - originalStart);
            }
        }
    }

    /// <summary>
    /// ConvertConcatenatedOperands always runs first, wrapping the non-string operands of a
    /// surrounding '+' chain in str(). The member after the name is then matched against a fixed
    /// sequence of rewrites, and the first match returns. Rewrites whose results are still strings
    /// are followed by ConvertChainedCall.
    /// </summary>
    public static void ConvertStringMember(ref string line, string name, ref int start, ref int end)
    {
        ConvertConcatenatedOperands(ref line, name, ref start, ref end);

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Split", "split", 1))
        {
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "ToLower", "casefold", 0))
        {
            ConvertChainedCall(ref line, "System.String", ref start, ref end);
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "ToUpper", "upper", 0))
        {
            ConvertChainedCall(ref line, "System.String", ref start, ref end);
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "EndsWith", "endswith", 1))
        {
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "StartsWith", "startswith", 1))
        {
            return;
        }

        // One argument becomes .find. With two arguments, OrdinalIgnoreCase uppercases both sides
        // and Ordinal gives a plain find, while any other second argument, such as a start index,
        // just renames the method. OrdinalIgnoreCase must be tested first because it contains the
        // text "StringComparison.Ordinal". For example, "s.IndexOf(x,
        // StringComparison.OrdinalIgnoreCase)" becomes "s.upper().find(x.upper())".
        if (end < line.Length && LineScanner.OccursAt(line, end, ".IndexOf(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 1)
                    {
                        line = StringExtensions.ReplaceRange(line, end, ".IndexOf".Length, ".find");
                        return;
                    }
                    else if (argumentList.Count == 2)
                    {
                        if (argumentList[1].Contains("StringComparison.OrdinalIgnoreCase"))
                        {
                            line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.upper().find({argumentList[0].Trim()}.upper())");
                            return;
                        }
                        else if (argumentList[1].Contains("StringComparison.Ordinal"))
                        {
                            line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.find({argumentList[0].Trim()})");
                            return;
                        }

                        line = StringExtensions.ReplaceRange(line, end, ".IndexOf".Length, ".find");
                        return;
                    }
                    else
                    {
                        if (argumentList.Count == 3)
                        {
                            // There's no multi-string C# method overload with the start index first.
                            if (ExpressionTypeInference.Copyright_LorriVik_g2086(argumentList[2].Trim()))
                            {
                                // C#'s (value, startIndex, count) becomes find(value, start, start
                                // + count), because Python's third argument is an exclusive end
                                // index. "s.IndexOf(\"a\", 2, 5)" becomes "s.find(\"a\", 2, 2 +
                                // 5)".
                                string findArguments = $"{argumentList[0].Trim()}, {argumentList[1].Trim()}, {argumentList[1].Trim()} + {argumentList[2].Trim()}";
                                line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.find({findArguments})");
                                return;
                            }
                            else if (argumentList[2].Contains("StringComparison.OrdinalIgnoreCase"))
                            {
                                line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.upper().find({argumentList[0].Trim()}.upper(), {argumentList[1].Trim()})");
                                return;
                            }
                            else if (argumentList[2].Contains("StringComparison.Ordinal"))
                            {
                                line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.find({argumentList[0].Trim()}, {argumentList[1].Trim()})");
                                return;
                            }
                        }
                        else if (argumentList.Count == 4)
                        {
                            // With four arguments the last is the comparison. The end bound is
                            // built as start + count, the same way as in the three-argument
                            // numeric case.
                            if (argumentList[3].Contains("StringComparison.OrdinalIgnoreCase"))
                            {
                                line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.upper().find({argumentList[0].Trim()}.upper(), {argumentList[1].Trim()}, {argumentList[1].Trim()} + {argumentList[2].Trim()})");
                                return;
                            }
                            else if (argumentList[3].Contains("StringComparison.Ordinal"))
                            {
                                line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.find({argumentList[0].Trim()}, {argumentList[1].Trim()}, {argumentList[1].Trim()} + {argumentList[2].Trim()})");
                                return;
                            }
                        }
                    }
                }
            }

            return;
        }

        // LastIndexOf follows the IndexOf pattern but uses rfind. With three arguments, only a
        // StringComparison in the last position is converted, and OrdinalIgnoreCase is again
        // tested before Ordinal.
        if (end < line.Length && LineScanner.OccursAt(line, end, ".LastIndexOf(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 1)
                    {
                        line = StringExtensions.ReplaceRange(line, end, ".LastIndexOf".Length, ".rfind");
                        return;
                    }
                    else if (argumentList.Count == 2)
                    {
                        if (argumentList[1].Contains("StringComparison.OrdinalIgnoreCase"))
                        {
                            line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.upper().rfind({argumentList[0].Trim()}.upper())");
                            return;
                        }
                        else if (argumentList[1].Contains("StringComparison.Ordinal"))
                        {
                            line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.rfind({argumentList[0].Trim()})");
                            return;
                        }

                        line = StringExtensions.ReplaceRange(line, end, ".LastIndexOf".Length, ".rfind");
                        return;
                    }
                    else if (argumentList.Count == 3)
                    {
                        if (argumentList[2].Contains("StringComparison.OrdinalIgnoreCase"))
                        {
                            line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.upper().rfind({argumentList[0].Trim()}.upper(), {argumentList[1].Trim()})");
                            return;
                        }
                        else if (argumentList[2].Contains("StringComparison.Ordinal"))
                        {
                            line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{name}.rfind({argumentList[0].Trim()}, {argumentList[1].Trim()})");
                            return;
                        }
                    }
                }
            }

            return;
        }

        // A single-argument Contains becomes Python's membership test: "s.Contains(x)" becomes "x
        // in s". Calls with more arguments are left as written, and the method returns in both
        // cases.
        if (end < line.Length && LineScanner.OccursAt(line, end, ".Contains(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string argument = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (argument.Length > 0 && LineScanner.SplitOutsideLiterals(argument, ',', false).Count == 1)
                {
                    line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{argument} in {name}");
                }
            }

            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Replace", "replace", 2))
        {
            ConvertChainedCall(ref line, "System.String", ref start, ref end);
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Trim", "strip", 0))
        {
            ConvertChainedCall(ref line, "System.String", ref start, ref end);
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "TrimStart", "lstrip", 0))
        {
            ConvertChainedCall(ref line, "System.String", ref start, ref end);
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "TrimEnd", "rstrip", 0))
        {
            ConvertChainedCall(ref line, "System.String", ref start, ref end);
            return;
        }

        if (end < line.Length && LineScanner.OccursAt(line, end, ".Length", false, true))
        {
            // Same offset handling as in ConvertArrayMember: the name moves right by the four
            // characters of "len(".
            line = StringExtensions.ReplaceRange(line, start, name.Length + ".Length".Length, $"len({name})");
            start = start + "len(".Length;
            end = start + name.Length;
            return;
        }

        // The replacement starts at end, the dot, so the name stays at start. One argument gives
        // "[a:]", and two arguments give "[a:b]" with b from GetSubstringEnd. For example,
        // "s.Substring(2, 3)" becomes "s[2:5]". ConvertChainedIndexer then handles anything after
        // the slice.
        if (end < line.Length && LineScanner.OccursAt(line, end, ".Substring(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string arguments = BracketMatcher.TrimmedContents(line, openParen);
                if (arguments.Length > 0)
                {
                    List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                    if (argumentList.Count == 1)
                    {
                        line = StringExtensions.ReplaceRange(line, end, 1 + closeParen - end, $"[{arguments}:]");
                    }
                    else if (argumentList.Count == 2)
                    {
                        string sliceEnd = GetSubstringEnd(argumentList[0].Trim(), argumentList[1].Trim());
                        line = StringExtensions.ReplaceRange(line, end, 1 + closeParen - end, $"[{argumentList[0].Trim()}:{sliceEnd}]");
                    }

                    ConvertChainedIndexer(ref line, "System.String", ref start, ref end);
                }
            }

            return;
        }
    }

    /// <summary>
    /// Converts C#'s (startIndex, length) into Python's exclusive slice end. A start of "0" gives
    /// the length itself, and two integer literals are summed, so (2, 3) gives "5". A length ending
    /// in "- start" drops that term, so ("i", "n - i") gives "n". Any other pair gives "start +
    /// length", so ("i", "4") gives "i + 4".
    /// </summary>
    private static string GetSubstringEnd(string startIndex, string length)
    {
        if (startIndex == "0")
        {
            return length;
        }

        DataType startType;
        DataType lengthType;
        if (NumericLiterals.IsLiteral(startIndex, out startType) && startType == DataType.Int)
        {
            if (NumericLiterals.IsLiteral(length, out lengthType) && lengthType == DataType.Int)
            {
                return (NumericLiterals.IntegerValue(startIndex) + NumericLiterals.IntegerValue(length)).ToString();
            }
        }

        // These two lines give the subtraction one standard spacing before the test below. "n-i"
        // becomes "n - i", and "n -i" first becomes "n  - i" and is then reduced to "n - i" by the
        // second line.
        length = LineScanner.ReplaceOutsideLiterals(length, "-" + startIndex, " - " + startIndex, false, true);
        length = LineScanner.ReplaceOutsideLiterals(length, "  - " + startIndex, " - " + startIndex, false, true);

        if (LineScanner.IndexOf(length, " - " + startIndex, 0, true) > -1)
        {
            length = LineScanner.ReplaceOutsideLiterals(length, " - " + startIndex, "", false, true);
            return length;
        }

        return startIndex + " + " + length;
    }

    /// <summary>
    /// When the name is an operand of '+', the code walks left and then right through the chain.
    /// Each operand whose _g2109 data type passes the ExpressionTypeInference test is wrapped in
    /// str(). The walk stops at the first operand that fails, because that operand is left as it
    /// is. If a '.' follows the name, the name is a receiver rather than an operand, and nothing is
    /// done.
    /// </summary>
    private static void ConvertConcatenatedOperands(ref string line, string name, ref int start, ref int end)
    {
        char nextChar;

        if (end < line.Length)
        {
            nextChar = LineScanner.NextNonSpaceChar(line, end);
            if (nextChar == '.')
            {
                return;
            }
        }
        else
        {
            nextChar = '\0';
        }

        if (start > 0 && LineScanner.PreviousNonSpaceChar(line, start - 1) == '+')
        {
            char previousChar = '+';
            int searchIndex = start - 1;
            while (previousChar == '+')
            {
                if (AppCore._g63)
                    return;

                int plusIndex = line.LastIndexOf('+', searchIndex);
                // A '+' in column 0 has no left operand, so the walk ends.
                if (plusIndex == 0)
                    break;

                string operand = LineExpressions.OperandBefore(line, plusIndex, Precedence.Multiplicative).Trim();
                // An empty operand, or one beginning with '+' (for example from "++"), ends the
                // left walk.
                if (operand.Length == 0 || operand.StartsWith('+'))
                    break;

                int operandStart = StringExtensions.LastIndexOfOrdinal(line, operand, plusIndex);

                if (!ExpressionTypeInference.Copyright_LorriVik_g2096(ExpressionTypeInference._g2109(operand)))
                {
                    break;
                }

                int operandLength = operand.Length;
                operand = LineExpressions.Unwrap(operand);
                line = StringExtensions.ReplaceRange(line, operandStart, operandLength, $"str({operand})");

                // The name is searched for from just past the wrapped operand, so that an
                // identical piece of text inside the operand is not mistaken for it. end is then
                // recomputed from the name's new position.
                start = StringExtensions._g843(line, name, operandStart + $"str({operand})".Length);
                end = start + name.Length;

                if (operandStart == 0)
                {
                    break;
                }

                searchIndex = operandStart - 1;
                previousChar = LineScanner.PreviousNonSpaceChar(line, searchIndex);
            }
        }

        // The right-hand walk is skipped for "+=", where the name is the target of a compound
        // assignment rather than an operand of '+'.
        if (end < line.Length && !LineScanner.OccursAt(line, end, "+=", true, true))
        {
            int position = end;
            while (nextChar == '+')
            {
                if (AppCore._g63)
                    return;

                int plusIndex = line.IndexOf('+', position);
                // A '+' as the last character has no right operand.
                if (plusIndex == line.Length - 1)
                    break;

                string operand = LineExpressions.OperandAfter(line, plusIndex, Precedence.Multiplicative).Trim();
                if (operand.Length == 0)
                    break;

                int operandStart = StringExtensions._g843(line, operand, position);
                int operandEnd = operandStart + operand.Length;

                if (!ExpressionTypeInference.Copyright_LorriVik_g2096(ExpressionTypeInference._g2109(operand)))
                {
                    break;
                }

                int operandLength = operand.Length;
                operand = LineExpressions.Unwrap(operand);
                line = StringExtensions.ReplaceRange(line, operandStart, operandLength, $"str({operand})");

                // The position moves past the inserted text by the change in length. An operand
                // "n" from 10 to 11 becomes "str(n)", so the position becomes 11 + 6 - 1 = 16,
                // just after the new closing parenthesis.
                position = operandEnd + $"str({operand})".Length - operandLength;
                if (position == line.Length)
                {
                    break;
                }

                nextChar = LineScanner.NextNonSpaceChar(line, position);
            }
        }
    }

    /// <summary>
    /// Turns a quoted .NET composite format literal into a Python str.format literal. Text that is
    /// not quoted returns "". Each "{...}" item is parsed by ParseFormatItem and rebuilt in Python
    /// syntax, and an item it cannot convert is kept verbatim with a conversion note. The result is
    /// re-quoted. An unclosed or empty item returns the text converted so far.
    /// </summary>
    private static string ConvertFormatString(string formatLiteral)
    {
        string format = formatLiteral;
        if (StringExtensions._g839(format, "\"") && StringExtensions.EndsWithOrdinal(format, "\""))
        {
            // strip the enclosing quotes
            format = format.Substring(1, format.Length - 2);
        }
        else
        {
            return "";
        }

        int braceIndex = -1;
        while ((braceIndex = format.IndexOf('{', braceIndex + 1)) > -1)
        {
            if (AppCore._g63)
                return "";
            // skip braces that have a second brace following
            if (format[braceIndex + 1] == '{')
            {
                // Skipping the second brace of "{{" makes the loop's +1 resume after the pair, so
                // an escaped brace is never read as a format item.
                braceIndex++;
            }
            else
            {
                int closeBrace = BracketMatcher.FindClose(format, braceIndex);
                if (closeBrace == -1)
                {
                    return format;
                }

                string specifier = BracketMatcher.TrimmedContents(format, braceIndex, closeBrace);
                if (specifier.Length == 0)
                {
                    return format;
                }

                string originalSpecifier = specifier;

                bool unsupported = false;
                int argumentIndex;
                string width;
                string precision;
                bool leftAligned;
                char formatChar;
                HelperMethodsDeclAndRef.ParseFormatItem(specifier, out unsupported, out argumentIndex, out width, out precision, out leftAligned, out formatChar);

                char pythonFormatChar;
                // D maps to d, and P maps to Python's '%' percent type. E, F, G and X keep their
                // letter, and '\0' means no type at all. Any other format char, such as N or C,
                // marks the item as unsupported.
                switch (formatChar)
                {
                    case '\0':
                        pythonFormatChar = '\0';
                        break;
                    case 'd':
                    case 'D':
                        pythonFormatChar = 'd';
                        break;
                    case 'p':
                    case 'P':
                        pythonFormatChar = '%';
                        break;
                    case 'e':
                    case 'E':
                    case 'f':
                    case 'F':
                    case 'g':
                    case 'G':
                    case 'x':
                    case 'X':
                        pythonFormatChar = formatChar;
                        break;
                    default:
                        unsupported = true;
                        pythonFormatChar = '\0';
                        break;
                }

                if (unsupported)
                {
                    // An unsupported item is left in the string as it was and recorded with its
                    // original text. The rest of the string is still converted.
                    ConversionNotes.Add(IssueID.FormatSpecifierIsNotConverted, originalSpecifier);
                }
                else
                {
                    string replacement = "{";
                    // The "N:" index prefix is added only when ParseFormatItem reports an index.
                    if (argumentIndex > -1)
                        replacement += argumentIndex.ToString() + ":";

                    // For d, x and X, a width of exactly "0" is reinterpreted. A precision becomes
                    // a zero-padded width, so width "0" with precision "4" and type x gives
                    // "{0:>04x}". With no precision, the width is dropped.
                    if (pythonFormatChar == 'd' || pythonFormatChar == 'x' || pythonFormatChar == 'X')
                    {
                        if (width == "0")
                        {
                            if (precision.Length > 0)
                            {
                                width = "0" + precision;
                                precision = "";
                            }
                            else
                            {
                                width = "";
                            }
                        }
                    }

                    // An alignment sign is written only when there is a width: '<' when the item
                    // is left-aligned and '>' otherwise.
                    if (width.Length > 0)
                    {
                        if (leftAligned)
                        {
                            replacement += "<";
                        }
                        else
                        {
                            replacement += ">";
                        }
                    }

                    replacement += width;

                    if (precision.Length > 0)
                        replacement = replacement + "." + precision;

                    if (pythonFormatChar != '\0')
                        replacement = replacement + pythonFormatChar;

                    replacement += "}";
                    // The replacement text contains no '{' after its first character, so the next
                    // search continues with the next original item.
                    format = StringExtensions.ReplaceRange(format, braceIndex, 1 + closeBrace - braceIndex, replacement);
                }
            }
        }

        return "\"" + format + "\"";
    }

    /// <summary>
    /// Rewrites "name.Count()" as "len(name)" and shifts start and end onto the name inside the
    /// call. It returns whether it matched, so ConvertCollectionMember can stop after a rewrite.
    /// </summary>
    public static bool ConvertCountCall(ref string line, string name, ref int start, ref int end)
    {
        if (end < line.Length && LineScanner.OccursAt(line, end, ".Count()", false, true))
        {
            line = StringExtensions.ReplaceRange(line, start, name.Length + ".Count()".Length, $"len({name})");

            start = start + "len(".Length;
            end = start + name.Length;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shared by the list and dictionary converters. It returns true once one rewrite has been
    /// tried, so the caller skips its remaining cases. Count() is tested before Count so that the
    /// call form takes priority. Dictionaries handle Remove before calling this method, so the
    /// Remove-to-remove rename here applies only to lists.
    /// </summary>
    public static bool ConvertCollectionMember(ref string line, string name, ref int start, ref int end)
    {
        if (ConvertCountCall(ref line, name, ref start, ref end))
        {
            return true;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Clear", "clear", 0))
        {
            return true;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Remove", "remove", 1))
        {
            return true;
        }

        if (end < line.Length && LineScanner.OccursAt(line, end, ".Count", false, true))
        {
            line = StringExtensions.ReplaceRange(line, start, name.Length + ".Count".Length, $"len({name})");

            start = start + "len(".Length;
            end = start + name.Length;
            return true;
        }

        // When Add's result was assigned, the line is split in two, as the existing comment below
        // describes. "    i = items.Add(v)" becomes "    items.append(v)" followed by "    i =
        // len(items) - 1" on a new line, which keeps the index that Add returned.
        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Add", "append", 1))
        {
            // Check for the special index assignment case for use with collection initializer syntax.
            if (start > 2 && LineScanner.PreviousNonSpaceChar(line, start - 1) == '=')
            {
                int equalsIndex = line.LastIndexOf('=', start);
                // The '=' must be a plain assignment: not part of "==" or "!=", and not inside
                // parentheses such as a call argument.
                if (line[equalsIndex - 1] != '=' && line[equalsIndex - 1] != '!' && !BracketMatcher.IsInside(line, equalsIndex, BracketType.Round))
                {
                    string indexAssignment = line.Substring(0, start) + $"len({name}) - 1";
                    line = LineScanner.Indentation(line) + line.Substring(start) + "\r\n" + indexAssignment;
                }
            }

            return true;
        }

        if (end < line.Length && LineScanner.OccursAt(line, end, ".Contains(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string argument = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (argument.Length > 0 && LineScanner.SplitOutsideLiterals(argument, ',', false).Count == 1)
                {
                    line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{argument} in {name}");
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles list-only cases first: a last-element index, and "base" as an indexer receiver. It
    /// then delegates to ConvertCollectionMember, followed by the remaining list renames. The order
    /// matters because the generic Remove and Contains rewrites must not take over list-specific
    /// forms.
    /// </summary>
    public static void ConvertListMember(ref string line, string name, ref int start, ref int end)
    {
        char nextChar = LineScanner.NextNonSpaceChar(line, end);
        if (nextChar == '[')
        {
            // Special case for "var.Count - 1" as the last index.
            int openBracket = line.IndexOf('[', end);
            int closeBracket = BracketMatcher.FindClose(line, openBracket);
            if (closeBracket > -1)
            {
                // Spaces are removed before comparing, so both "a[a.Count - 1]" and "a[a.Count-1]"
                // become "a[-1]", Python's last element. An index built from another list's Count
                // does not match.
                if (StringExtensions.RemoveSpaces(BracketMatcher.TrimmedContents(line, openBracket, closeBracket)) == name + ".Count-1")
                {
                    line = StringExtensions.ReplaceRange(line, openBracket + 1, closeBracket - openBracket - 1, "-1");
                    return;
                }
            }
        }

        if (nextChar == '[' && name == "base")
        {
            // Special case for indexers.
            line = StringExtensions.ReplaceRange(line, start, "base".Length, "self");
            return;
        }

        if (ConvertCollectionMember(ref line, name, ref start, ref end))
        {
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "AddRange", "extend", 1))
        {
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Insert", "insert", 2))
        {
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "RemoveAt", "pop", 1))
        {
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Sort", "sort", 0))
        {
            return;
        }

        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Reverse", "reverse", 0))
        {
            return;
        }

        // Python's list.index raises ValueError for a missing item, whereas IndexOf returns -1.
        // The call is therefore wrapped in a conditional: "a.IndexOf(x)" becomes "(a.index(x) if x
        // in a else -1)".
        if (end < line.Length && LineScanner.OccursAt(line, end, ".IndexOf(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string argument = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (argument.Length > 0 && LineScanner.SplitOutsideLiterals(argument, ',', false).Count == 1)
                {
                    line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"({name}.index({argument}) if {argument} in {name} else -1)");

                    // The name now appears twice. Searching for name + " else -1)" sets start on
                    // the second copy, the one at the end of the new expression.
                    start = StringExtensions._g843(line, name + " else -1)", start);
                    end = start + name.Length;
                }
            }

            return;
        }
    }

    /// <summary>
    /// Add becomes an index assignment via ConvertAddToDictionaryAssignment. A key test uses
    /// Contains or ContainsKey depending on usesContains. ContainsValue, Remove (as pop), the
    /// shared collection members, Keys and Values, and an optional IsEmpty follow in that order.
    /// </summary>
    public static void ConvertDictionaryMember(ref string line, string name, ref int start, ref int end, bool supportsIsEmpty, bool usesContains)
    {
        if (DotNetMemberCalls.ConvertAddToDictionaryAssignment(ref line, name, "Add"))
        {
            if (name == "base")
            {
                // Special case for indexers.
                line = StringExtensions.ReplaceRange(line, start, "base".Length, "self");
            }
            
            return;
        }

        string containsMethod;
        if (usesContains)
        {
            containsMethod = "Contains";
        }
        else
        {
            containsMethod = "ContainsKey";
        }

        if (end < line.Length && LineScanner.OccursAt(line, end, "." + containsMethod + "(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string key = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (key.Length > 0 && LineScanner.SplitOutsideLiterals(key, ',', false).Count == 1)
                {
                    // The replacement is made at start first, and only then is the '!' removed.
                    // The '!' lies before start, so its index is still valid after the
                    // replacement; removing it first would shift start. "!d.ContainsKey(k)"
                    // becomes "k not in d.keys()".
                    if (start > 0 && LineScanner.PreviousNonSpaceChar(line, start - 1) == '!')
                    {
                        int notIndex = line.LastIndexOf('!', start);
                        line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{key} not in {name}.keys()");
                        line = line.Remove(notIndex, 1);
                    }
                    else
                    {
                        line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{key} in {name}.keys()");
                    }

                    // start is moved onto the name inside "name.keys()" so that the caller
                    // continues from the rewritten reference.
                    start = StringExtensions._g843(line, name + ".keys()", start);
                    end = start + name.Length;
                }
            }

            return;
        }

        if (end < line.Length && LineScanner.OccursAt(line, end, ".ContainsValue(", false, true))
        {
            int openParen = line.IndexOf('(', end);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            if (closeParen > -1)
            {
                string value = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                if (value.Length > 0 && LineScanner.SplitOutsideLiterals(value, ',', false).Count == 1)
                {
                    line = StringExtensions.ReplaceRange(line, start, 1 + closeParen - start, $"{value} in {name}.values()");
                    start = StringExtensions._g843(line, name + ".values()", start);
                    end = start + name.Length;
                }
            }

            return;
        }

        // Remove is renamed to pop here, before ConvertCollectionMember runs, so that a
        // dictionary's Remove does not fall through to the list-style remove.
        if (DotNetMemberCalls.RenameInstanceMethodCall(ref line, end, "Remove", "pop", 1))
        {
            return;
        }

        if (ConvertCollectionMember(ref line, name, ref start, ref end))
        {
            return;
        }

        if (DotNetMemberCalls.ConvertPropertyRead(ref line, end, "Values", "values()"))
        {
            return;
        }

        if (DotNetMemberCalls.ConvertPropertyRead(ref line, end, "Keys", "keys()"))
        {
            return;
        }

        // IsEmpty is only converted when the caller passes supportsIsEmpty. "!d.IsEmpty" becomes
        // "len(d) > 0", with the range starting at the '!', and "d.IsEmpty" becomes "len(d) == 0".
        // start is then located on the name again.
        if (supportsIsEmpty && end < line.Length && line[end] == '.' && end < line.Length && LineScanner.OccursAt(line, end, ".IsEmpty", false, true))
        {
            if (start > 0 && LineScanner.PreviousNonSpaceChar(line, start - 1) == '!')
            {
                int notIndex = line.LastIndexOf('!', start);
                line = StringExtensions.ReplaceRange(line, notIndex, end + ".IsEmpty".Length - notIndex, $"len({name}) > 0");

                start = StringExtensions._g843(line, name, start);
                end = start + name.Length;
            }
            else
            {
                line = StringExtensions.ReplaceRange(line, start, end + ".IsEmpty".Length - start, $"len({name}) == 0");

                start = StringExtensions._g843(line, name, start);
                end = start + name.Length;
            }

            return;
        }
    }

    /// <summary>
    /// Exact text match against eight list type names, short and fully qualified. A name that still
    /// carries generic arguments, such as "List&lt;int&gt;", does not match.
    /// </summary>
    public static bool IsListType(string typeName)
    {
        switch (typeName)
        {
            case "ArrayList":
            case "System.Collections.ArrayList":
            case "List":
            case "System.Collections.Generic.List":
            case "IReadOnlyList":
            case "System.Collections.Generic.IReadOnlyList":
            case "IList":
            case "System.Collections.Generic.IList":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Exact text match against twelve dictionary type names, short and fully qualified. These are
    /// the same names that ConvertCollectionTypeNames maps to "dict".
    /// </summary>
    public static bool IsDictionaryType(string typeName)
    {
        switch (typeName)
        {
            case "Dictionary":
            case "System.Collections.Generic.Dictionary":
            case "IReadOnlyDictionary":
            case "System.Collections.Generic.IReadOnlyDictionary":
            case "IDictionary":
            case "System.Collections.Generic.IDictionary":
            case "Hashtable":
            case "System.Collections.Hashtable":
            case "SortedDictionary":
            case "System.Collections.Generic.SortedDictionary":
            case "ConcurrentDictionary":
            case "System.Collections.Concurrent.ConcurrentDictionary":
                return true;
            default:
                return false;
        }
    }
}
