/*
 * Rewrites single lines of C-family source (C#, Java or C++, as `Language` reports) into Python
 * text. Most methods take the line as a `ref string` and edit it in place, e.g. operators to
 * `and`/`or`/`not`, casts to conversion calls, `==`/`!=` against `null` or `this` to `is`/`is
 * not`, ternaries to conditional expressions, `++`/`--` to `+= 1`/`-= 1`, and `for` headers to
 * `while` loops or `range` data. They share state through `Options.Current`,
 * `MethodContext.Current`, `VariableTracker.Current`, `Warnings` and `AppCore.Cancelled`, and
 * several return early once cancellation is set. Lines marked with `PrintReplacedMarker` by an
 * earlier stage are treated specially, and that marker only becomes `print` in
 * `ConvertConsoleOutput`.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static partial class common
{
    /// <summary>
    /// Characters that, found as the nearest non-space character before the `null`/`this` keyword,
    /// make `ConvertSideByConditional` leave the comparison unchanged, because the keyword then
    /// belongs to another operator.
    /// </summary>
    private static readonly HashSet<char> EqualsFixCommonEnd = new HashSet<char>() { '+', '-', '!', '~', '*', '/', '%', '<', '>' };
    /// <summary>
    /// Comparison operators that `ParenthesizeComparisons` scans for, one full pass per operator in
    /// this list order.
    /// </summary>
    private static readonly IReadOnlyList<string> UnequalOptions = ["==", "!=", "<=", ">=", "<", ">"];
    /// <summary>
    /// Equality operators that `UnparenthesizedConditionalIssues` scans for.
    /// </summary>
    private static readonly IReadOnlyList<string> RelationalOptions = ["==", "!="];
    /// <summary>
    /// Placeholder call name left in a line by an earlier stage in place of print.
    /// `ConvertEmbeddedAssignments` uses it to recognise the `end =` keyword argument, and
    /// `ConvertConsoleOutput` turns it into `print`.
    /// </summary>
    public const string PrintReplacedMarker = "python_print";
    public const string TypeHintComment = "Zentrix type hint: ";
    public const string Underscore = "_";
    public const string StaticInitializerMethodName = "_static_initializer";

    /// <summary>
    /// Copies the current method's type hints into the set, but only when hints are enabled and the
    /// method context has a list. Duplicates collapse because the target is a set.
    /// </summary>
    public static void AddTypeHintsFromLocalMethods(HashSet<string> localMethods)
    {
        if (Options.Current.IncludeTypeHints && MethodContext.Current.TypeHints != null)
        {
            foreach (string item in MethodContext.Current.TypeHints)
                localMethods.Add(item);
        }
    }

    /// <summary>
    /// Same as the method above, but reads from a caller-supplied list. A null list adds nothing.
    /// </summary>
    public static void AddTypeHintsFromList(HashSet<string> localMethods, List<string> next)
    {
        if (Options.Current.IncludeTypeHints && next != null)
        {
            foreach (string item in next)
                localMethods.Add(item);
        }
    }

    /// <summary>
    /// Prepends one `TypeVar` declaration per name to the builder. Each insert goes to index 0, so
    /// the declarations end up in reverse list order: `[T, U]` yields the `U` line, then the `T`
    /// line, then a blank line, then the existing text. The tracker's pending blank lines are
    /// cleared afterwards.
    /// </summary>
    public static void InsertTypeVars(LocalMethodInfo info, StringBuilder builder)
    {
        if (Options.Current.IncludeTypeHints && info.TypeVars.Count > 0)
        {
            // The separator is inserted first so that, after the later inserts at index 0, it ends
            // up below all declarations.
            builder.Insert(0, "\r\n");
            foreach (string item in info.TypeVars)
                builder.Insert(0, item + " = TypeVar(\"" + item + "\")\r\n");
            info.IndentationTracker.ClearBlankLines();
        }
    }

    /// <summary>
    /// Turns a `switch (x)` line into `match x:`. Trace of `switch(x)`: the keyword becomes
    /// `match(x)`, a space is inserted to give `match (x)`, the closing paren is removed, the
    /// opening paren is removed, and the colon is appended to give `match x:`. The line must
    /// contain a `(` that is not at index 0.
    /// </summary>
    public static void ConvertMatchStatement(ref string result)
    {
        result = Replacement.ReplaceAllGroups(result, Word.Switch, "match", false, true);
        int leftParen = result.IndexOf('(');
        if (result[leftParen - 1] != ' ')
        {
            result = result.Insert(leftParen, " ");
            leftParen++;
        }
        // The closing paren is removed first so that `leftParen` stays valid for the removal that
        // follows.
        int rightParen = Brackets.IndexOfClosing(result, leftParen);
        result = result.Remove(rightParen, 1);
        // After the step above, the character before the paren is a space, so the paren is deleted
        // rather than replaced by another space.
        if (result[leftParen - 1] == ' ')
            result = result.Remove(leftParen, 1);
        else
            result = Edit.ReplaceAt(result, leftParen, ' ');
        result = result + ":";
    }

    /// <summary>
    /// Builds the indentation string from the number of open scopes, adjusted by the stack of open
    /// blocks. With the block tracker on, each open for-loop block adds a level, and
    /// `case`/`default` labels sit one level higher than their bodies. Example: 3 open scopes and 1
    /// for-loop block, with the line `case 1:`, gives `Indentation(3)`. A `try` block on top of the
    /// stack subtracts one level.
    /// </summary>
    public static string GetIndentationLevel(string line, LocalMethodInfo info)
    {
        if (Options.Current.UseBlockTracker)
        {
            if (info.OpenBlocks.Count > 0)
            {
                int forLoopCount = 0;
                // Counts every open for-loop block in a snapshot of the stack, not only the top
                // one.
                foreach (Block item in info.OpenBlocks.ToArray())
                {
                    if (item.IsForLoop)
                        forLoopCount++;
                }
                if (Replacement.StartsGroup(line, 0, Word.Case, true, true) || Edit.RemoveWhitespace(line) == Word.Default + ":")
                    return Replacement.Indentation(info.OpenScopes.Count + forLoopCount - 1);
                else
                {
                    // From here only the innermost block decides the adjustment: for a for-loop
                    // block, `try` takes away two levels, a loop takes away one, and anything else
                    // adds none.
                    Block next = info.OpenBlocks.Peek();
                    if (next.IsForLoop)
                    {
                        if (next.IsTry)
                            return Replacement.Indentation(info.OpenScopes.Count + forLoopCount - 2);
                        else if (next.IsLoop)
                            return Replacement.Indentation(info.OpenScopes.Count + forLoopCount - 1);
                        else
                            return Replacement.Indentation(info.OpenScopes.Count + forLoopCount);
                    }
                    else
                    {
                        if (info.OpenBlocks.Count > 0)
                        {
                            if (next.IsTry)
                                return Replacement.Indentation(info.OpenScopes.Count - 1);
                        }
                        return Replacement.Indentation(info.OpenScopes.Count);
                    }
                }
            }
            else
                return Replacement.Indentation(info.OpenScopes.Count);
        }
        else
        {
            // Without the block tracker, only a `try` block on top of the stack changes the level,
            // lowering it by one.
            if (info.OpenBlocks.Count > 0)
            {
                if (info.OpenBlocks.Peek().IsTry)
                    return Replacement.Indentation(info.OpenScopes.Count - 1);
            }
            return Replacement.Indentation(info.OpenScopes.Count);
        }
    }

    /// <summary>
    /// Removes generic argument lists such as `Foo&lt;int&gt;(x)` → `Foo(x)` or
    /// `List&lt;T&gt;.Empty` → `List.Empty`. A list is removed only when a `(`, `.`, `)` or `[`
    /// follows its closing `&gt;`. In C++, `const_cast&lt;...&gt;(` and
    /// `reinterpret_cast&lt;...&gt;(` keep their angle brackets.
    /// </summary>
    public static void FixAngledBrackets(ref string result)
    {
        for (int brIndex = -1; (brIndex = Replacement.IndexOf(result, '<', brIndex + 1)) > -1; )
        {
            int endBracket = Brackets.IndexOfClosingAngle(result, brIndex);
            // Requires a character after the closing `>`, so a `>` at the end of the line is left
            // alone.
            if (endBracket > -1 && endBracket < result.Length - 1)
            {
                char next = Replacement.GetAtIndex(result, endBracket + 1);
                if (next == '(')
                {
                    if (!Language.IsCPlusPlus || (!Replacement.EndsGroup(result, brIndex - 1, "const_cast", true, true) && !Replacement.EndsGroup(result, brIndex - 1, "reinterpret_cast", true, true)))
                        result = result.Remove(brIndex, 1 + (endBracket - brIndex));
                }
                else if (next == '.' || next == ')' || next == '[')
                    result = result.Remove(brIndex, 1 + (endBracket - brIndex));
            }
        }
    }

    /// <summary>
    /// Converts the logical operators to Python words. `&amp;&amp;` and `||` become `and` and `or`
    /// with doubled spaces collapsed, and each `!` becomes `not` in a form chosen by what surrounds
    /// its operand.
    /// </summary>
    public static void PythonGenericHandling(ref string result)
    {
        result = Replacement.ReplaceAllGroups(result, "&&", " and ", true, true);
        result = Replacement.ReplaceAllGroups(result, "  and", " and", true, true);
        result = Replacement.ReplaceAllGroups(result, "and  ", "and ", true, true);
        result = Replacement.ReplaceAllGroups(result, "||", " or ", true, true);
        result = Replacement.ReplaceAllGroups(result, "  or", " or", true, true);
        result = Replacement.ReplaceAllGroups(result, "or  ", "or ", true, true);
        // Removing the space after `!` makes the operand start right after the operator, which the
        // index arithmetic below relies on.
        result = Replacement.ReplaceAllGroups(result, "! ", "!", true, true);
        int idx = -1;
        while ((idx = Replacement.IndexOf(result, '!', idx + 1)) > -1)
        {
            // A `!` directly before `(` is replaced by `not`, e.g. `!(a)` → `not(a)`.
            if (result[idx + 1] == '(')
                result = Edit.ReplaceAt(result, idx, "not");
            else
            {
                string his = Extract.After(result, idx, HistoryPrecedence.None);
                if (his.Length > 0)
                {
                    // `end` is the index of the operand's last character. Example: `!x;` gives
                    // `idx` 0 and operand `x`, so `end` is 1, which equals Length − 2 with a
                    // trailing `;`. The result is `not x;`.
                    int end = idx + his.Length;
                    // The operand reaches the end of the line, ignoring a final `;` or `:`, so a
                    // plain `not ` prefix is enough.
                    if (end == result.Length - 1 || (end == result.Length - 2 && result.EndsWith(';') || end == result.Length - 2 && result.EndsWith(':')))
                        result = Edit.ReplaceAt(result, idx, "not ");
                    else if (idx > 0 && result[idx - 1] == '(' && Brackets.IndexOfClosing(result, idx - 1) == end + 1)
                        result = Edit.Replace(result, idx, 1 + (end - idx), "not " + his.Trim());
                    else if (end < result.Length - 1 && (Replacement.StartsGroup(result, end + 1, "and", true, true) || Replacement.StartsGroup(result, end + 1, "or", true, true)))
                        result = Edit.Replace(result, idx, 1 + (end - idx), "not " + his.Trim());
                    else
                        result = Edit.Replace(result, idx, 1 + (end - idx), "(not " + his.Trim() + ")");
                }
            }
        }
    }

    /// <summary>
    /// Scans each `=` from right to left and turns assignments used inside expressions into the
    /// walrus operator `:=`. It skips `==`, `!=`, `&lt;=`, `&gt;=`, `:=`, `=&gt;` and
    /// lambda-related equals signs. Example: `while ((n += 2) &lt; 9)` has its `+=` rewritten as
    /// `:= n +`.
    /// </summary>
    public static void ConvertEmbeddedAssignments(ref string result, bool noSetUp)
    {
        bool firstEqual = false;
        bool conditional = false;
        int idx = result.Length;
        // Scanning leftward means the first plain assignment met is the rightmost one;
        // `firstEqual` records it as the statement's own assignment.
        while ((idx = Replacement.LastIndexOf(result, '=', idx - 1)) > -1)
        {
            bool convert = false;
            string kind = "";
            if (idx > 0)
            {
                // For `==` and `!=`, the index steps back one extra place so the next search
                // starts before the pair. `idx > 0` guarantees the two-character `Substring` is in
                // range.
                if (result.Substring(idx - 1, 2) == "==" || result.Substring(idx - 1, 2) == "!=")
                {
                    idx--;
                    continue;
                }
                else if (Replacement.GetAtIndex(result, idx + 1) == '>')
                    continue;
                // `kind` is the character before `=` plus `=`. For a plain `a = b` it is ` =`, and
                // for compound operators it is `+=`, `-=` and so on.
                kind = result.Substring(idx - 1, 2);
                // Also skipped in C# is any `=` with a `=>` somewhere to its left. In C++ and C#,
                // an `=` inside round parentheses whose closing paren is followed by `=>` is
                // skipped too, as a lambda parameter list.
                if (kind == ":=" || kind == "<=" || kind == ">=" || Language.IsCSharp && Replacement.LastIndexOf(result, "=>", idx - 1, true) > -1 || ((Language.IsCPlusPlus || Language.IsCSharp) && (Brackets.IsWithin(result, idx, BracketKind.Round, out int rightParen) && Replacement.StartsGroup(result, rightParen + 1, "=>", true, true))))
                    continue;
            }
            // Every remaining assignment on a `while` or `do` line is treated as embedded.
            if (Replacement.StartsGroup(result, 0, "while", true, true) || Replacement.StartsGroup(result, 0, "do", true, true))
                convert = true;
            else if (Brackets.IsWithin(result, idx, BracketKind.Round))
            {
                int lambda = Replacement.IndexOfWord(result, "lambda", 0, true);
                // An `=` after the word `lambda` belongs to the lambda and is left alone.
                if (lambda > -1 && lambda < idx)
                    continue;
                // Inside parentheses the assignment is converted unless it is the `end =` keyword
                // argument of a print-marker call.
                if (!Replacement.EndsGroup(result, idx - 1, "end", true, true) || Edit.IndexOf(result, common.PrintReplacedMarker + "(") <= -1)
                    convert = true;
            }
            else if (Replacement.StartsGroup(result, 0, "if", true, true))
                convert = true;
            else if (Brackets.IsWithin(result, idx, BracketKind.Square))
                convert = true;
            else if (firstEqual)
            {
                // `noSetUp` stops the leftward assignments of a chain from being converted.
                // Otherwise they are converted when the rightmost assignment was compound, or when
                // they are compound themselves.
                if (!noSetUp)
                {
                    if (conditional)
                        convert = true;
                    else if (IsAdditionSubtractionAssignment(kind))
                        convert = true;
                }
            }
            else
            {
                // The rightmost top-level plain or compound assignment stays as written. If it is
                // compound, later ones to its left are converted.
                firstEqual = true;
                if (IsAdditionSubtractionAssignment(kind))
                    conditional = true;
            }
            if (convert)
            {
                if (IsAdditionSubtractionAssignment(kind))
                {
                    // `argument` is the operand before the compound operator's first character,
                    // which sits at `idx` − 1.
                    string argument = Extract.Before(result, idx - 1, HistoryPrecedence.None).Trim();
                    if (argument.Length > 0)
                    {
                        char firstChar = result[idx - 1];
                        // Replaces the two-character operator, e.g. `(n -= 3)` → `(n := n - 3)`.
                        result = Edit.Replace(result, idx - 1, 2, ":= " + argument + " " + firstChar);
                    }
                }
                else
                    result = Edit.ReplaceAt(result, idx, ":=");
            }
        }
    }

    /// <summary>
    /// Recognises the compound operators `+=`, `-=`, `*=`, `/=`, `%=`, `&amp;=` and `|=`.
    /// </summary>
    private static bool IsAdditionSubtractionAssignment(string targetedString)
    {
        return targetedString == "+=" || targetedString == "-=" || targetedString == "*=" || targetedString == "/=" || targetedString == "%=" || targetedString == "&=" || targetedString == "|=";
    }

    /// <summary>
    /// Scans each `(` left to right. When `DataType.GetCastDataTypeIfAny` sees a cast there, the
    /// cast and its operand are replaced with the matching Python conversion call, or the cast is
    /// dropped. `idx` advances only when no cast is found, so rewritten text is scanned again from
    /// the same position.
    /// </summary>
    public static void ConvertCastsAndParentheses(ref string result)
    {
        int idx = 0;
        while ((idx = Replacement.IndexOf(result, '(', idx)) > -1)
        {
            if (AppCore.Cancelled)
                return;
            if (DataType.GetCastDataTypeIfAny(ref result, idx, out int rightParen, out string castType, out string castedValue))
            {
                // `castEndIndex` marks the end of the cast operand's text, found by searching from
                // the cast's closing paren. Example: `(int)x + 1` has `rightParen` 4 and operand
                // `x`, so `castEndIndex` is 6 and the text becomes `int(x) + 1`.
                int castEndIndex = Edit.IndexOf(result, castedValue, rightParen) + castedValue.Length;
                switch (castType)
                {
                    case "bool":
                    case "System.Boolean":
                    case "Boolean":
                        result = Edit.Replace(result, idx, castEndIndex - idx, "bool(" + castedValue.Trim() + ")");
                        break;
                    case "float":
                    case "double":
                    case "Single":
                    case "Double":
                    case "System.Single":
                    case "System.Double":
                        result = Edit.Replace(result, idx, castEndIndex - idx, "float(" + castedValue.Trim() + ")");
                        break;
                    case "String":
                    case "string":
                    case "System.String":
                    case "str":
                        result = Edit.Replace(result, idx, castEndIndex - idx, "str(" + castedValue.Trim() + ")");
                        break;
                    case "byte":
                    case "long":
                    case "Byte":
                    case "short":
                    case "Int32":
                    case "Int64":
                    case "Int16":
                    case "sbyte":
                    case "SByte":
                    case "int":
                    case "System.Int32":
                    case "System.Int64":
                    case "System.Int16":
                    case "System.SByte":
                    case "System.Byte":
                        // A cast directly inside an `int(` call is dropped, e.g. `int((long)x)` →
                        // `int(x)`. The scan resumes at the same index.
                        if (Replacement.EndsGroup(result, idx - 1, "int(", true, true))
                        {
                            result = result.Remove(idx, 1 + rightParen - idx);
                            continue;
                        }
                        else if (Conditional.IsCharacterLiteral(castedValue))
                            result = Edit.Replace(result, idx, castEndIndex - idx, "ord(" + castedValue.Trim() + ")");
                        else
                            result = Edit.Replace(result, idx, castEndIndex - idx, "int(" + castedValue.Trim() + ")");
                        break;
                    case "char":
                    case "Char":
                    case "System.Char":
                        // For a char cast, a lone numeric literal becomes `chr(65)` and any other
                        // single token keeps its value with the cast removed. Multi-token operands
                        // become `chr(expr)`.
                        if (Conditional.IsSingleToken(castedValue, out string value, out string call, out string after, false, false))
                        {
                            if (Conditional.IsNumericLiteral(value) && after.Length == 0)
                                result = Edit.Replace(result, idx, castEndIndex - idx, "chr(" + castedValue.Trim() + ")");
                            else
                                result = result.Remove(idx, 1 + (rightParen - idx));
                        }
                        else
                            result = Edit.Replace(result, idx, castEndIndex - idx, "chr(" + castedValue.Trim() + ")");
                        break;
                    default:
                        // For an unrecognised type, the cast and one following space are removed,
                        // e.g. `(Foo) x` → `x`.
                        if (rightParen + 1 < result.Length && result[rightParen + 1] == ' ')
                            result = result.Remove(rightParen + 1, 1);
                        result = result.Remove(idx, 1 + (rightParen - idx));
                        break;
                }
            }
            else
                idx++;
        }
    }

    /// <summary>
    /// Passes each whole-word `null`, then each whole-word `this`, to `ConvertEquals` with the
    /// keyword's start and end indexes. `ConvertEquals` can shift those indexes as it inserts text,
    /// and the next search continues just after the shifted start.
    /// </summary>
    public static void ConvertIdentityComparisons(ref string result)
    {
        int idx = -1, end;
        while ((idx = Replacement.IndexOfWord(result, "null", idx + 1, true)) > -1)
        {
            if (AppCore.Cancelled)
                return;
            end = idx + "null".Length;
            ConvertEquals(ref result, "null", ref idx, ref end);
        }
        // For `this`, `end` holds the keyword's start and `idx` its end, so the argument order
        // matches the `null` loop.
        end = -1;
        while ((end = Replacement.IndexOfWord(result, "this", end + 1, true)) > -1)
        {
            if (AppCore.Cancelled)
                return;
            idx = end + "this".Length;
            ConvertEquals(ref result, "this", ref end, ref idx);
        }
    }

    /// <summary>
    /// Rewrites one equality operator next to the keyword at `fromEquals`..`operand`. The first
    /// phase handles the operator after the keyword, the second the operator before it, with
    /// spacing normalised and `==`/`!=` swapped for the comparison text. `fromEquals` and `operand`
    /// are kept pointing at the keyword as text shifts. If `change` is never set, the `finally`
    /// block restores the string and both indexes.
    /// </summary>
    private static void ConvertSideByConditional(ref string result, string convert, string operation, string comparison, ref int fromEquals, ref int operand)
    {
        int length = operation.Length;
        string output = result;
        bool change = false;
        int oldFromEquals = fromEquals;
        int oldOperand = operand;
        try
        {
            // First phase: the keyword is the left operand, e.g. `null == x`.
            if (operand < result.Length && Replacement.StartsGroup(result, operand, operation, true, true))
            {
                int start = Edit.IndexOf(result, operation, operand);
                if (result[start - 1] != ' ')
                {
                    result = result.Insert(start, " ");
                    start++;
                }
                if (start < result.Length - length && result[start + length] != ' ')
                    result = result.Insert(start + length, " ");
                // The operand on the far side of the operator, without surrounding spaces. An
                // empty operand leaves the line unchanged.
                string otherSide = Extract.After(result, start + length - 1, HistoryPrecedence.None).Trim();
                if (otherSide.Length == 0)
                    return;
                // Comparisons against a character-typed single token are left as equality.
                if (Conditional.IsSingleToken(otherSide, out string value, out string call, out string after, false, false) && call.Length == 0 && after.Length == 0 && Conditional.IsCharType(value))
                    return;
                if (fromEquals > 0)
                {
                    char beforeEquals = Replacement.GetNonSpaceAtIndex(result, fromEquals - 1);
                    if (EqualsFixCommonEnd.Contains(beforeEquals))
                        return;
                }
                string variable = Extract.VariableName(otherSide);
                // A right operand naming a variable the tracker reports as a value type keeps
                // `==`/`!=`.
                if (variable.Length > 0 && VariableTracker.Current.IsValueType(variable))
                    return;
                // Once `change` is set, the edits made so far are kept even if a later check
                // returns.
                change = true;
                if (comparison.Length > 0)
                    result = Edit.Replace(result, start, length, comparison);
                // Prefixes the keyword with `not ` and moves all three indexes right by its four
                // characters.
                if (operation == "!=" && comparison != "is not")
                {
                    string replacement = "not " + convert;
                    int not = "not ".Length;
                    result = Edit.Replace(result, fromEquals, convert.Length, replacement);
                    start = start + not;
                    fromEquals = fromEquals + not;
                    operand = operand + not;
                }
            }
            // Second phase: the operator ends just before the keyword, e.g. `x == null`. With `x
            // == null` as input, `==` is replaced by `is`, giving `x is null`.
            if (Replacement.EndsGroup(result, fromEquals - 1, operation, true, true))
            {
                int start = Edit.LastIndexOf(result, operation, fromEquals);
                if (operand < result.Length)
                {
                    char c = Replacement.GetAtIndex(result, operand);
                    // A keyword followed by `.` or `[` is the start of a longer operand such as
                    // `this.x`, so the comparison is left alone.
                    if (c == '.' || c == '[')
                        return;
                }
                if (start > 0 && result[start - 1] != ' ')
                {
                    result = result.Insert(start, " ");
                    start++;
                    fromEquals = fromEquals + 1;
                    operand = operand + 1;
                }
                string before = Extract.Before(result, start - 1, HistoryPrecedence.None).Trim();
                if (Conditional.IsSingleToken(before, out string value, out string call, out string after, false, false) && call.Length == 0 && after.Length == 0 && Conditional.IsCharType(value))
                    return;
                // A left operand that is itself a cast to a char type also keeps equality.
                if (before.StartsWith('(') && DataType.GetCastDataTypeIfAny(ref before, 0, out _, out string castType, out _) && Conditional.IsCharType(castType))
                    return;
                if (result[start + length] != ' ')
                {
                    result = result.Insert(start + length, " ");
                    fromEquals = fromEquals + 1;
                    operand = operand + 1;
                }
                change = true;
                if (comparison.Length > 0)
                {
                    result = Edit.Replace(result, start, length, comparison);
                    int modify;
                    // `modify` is the absolute length difference. `!=` → `is not` moves the
                    // indexes by 4, and `==` → `is` by 0.
                    if (comparison.Length > length)
                        modify = comparison.Length - length;
                    else
                        modify = length - comparison.Length;
                    fromEquals = fromEquals + modify;
                    operand = operand + modify;
                }
                if (operation == "!=")
                {
                    // For `this`, a value-type left variable stops here, after the operator has
                    // already been replaced.
                    if (convert != "null")
                    {
                        string variable = Extract.VariableName(before);
                        if (variable.Length > 0 && VariableTracker.Current.IsValueType(variable))
                            return;
                    }
                    if (comparison != "is not")
                    {
                        // Finds the left operand again and prefixes it with `not `, shifting the
                        // indexes by four.
                        int previousNot = Replacement.LastIndexOf(result, before, start, true);
                        result = Edit.Replace(result, previousNot, before.Length, "not " + before);
                        int not = "not ".Length;
                        fromEquals = fromEquals + not;
                        operand = operand + not;
                    }
                }
            }
        }
        finally
        {
            if (!change)
            {
                result = output;
                fromEquals = oldFromEquals;
                operand = oldOperand;
            }
        }
    }

    /// <summary>
    /// Returns at once when the line has no `==` or `!=`. Otherwise the `==` pass runs before the
    /// `!=` pass, and the indexes carry over between them.
    /// </summary>
    public static void ConvertEquals(ref string result, string convert, ref int fromEquals, ref int operand)
    {
        if (Edit.IndexOf(result, "==") == -1 && Edit.IndexOf(result, "!=") == -1)
            return;
        ConvertSideByConditional(ref result, convert, "==", "is", ref fromEquals, ref operand);
        ConvertSideByConditional(ref result, convert, "!=", "is not", ref fromEquals, ref operand);
    }

    /// <summary>
    /// Rewrites `/` between integer operands into truncating division, e.g. `x = 7 / 2` → `x =
    /// math.trunc(7 / float(2))`. A right operand that is a float/double cast or a Java parse call
    /// becomes `float(...)`. When either operand is an expression rather than a single token, only
    /// a possible-integer-division warning is added.
    /// </summary>
    public static void FloatingPointIntegerDivisionConversions(ref string result)
    {
        int division = -1;
        while ((division = Replacement.IndexOf(result, '/', division + 1)) > -1)
        {
            if (AppCore.Cancelled)
                return;
            // `equals` marks a `/=` compound assignment, whose right operand begins one character
            // later.
            bool equals = division + 1 < result.Length && result[division + 1] == '=';
            string identifier = Extract.Before(result, division, HistoryPrecedence.None).Trim();
            if (identifier.Length == 0)
                continue;
            int identifierStart = Edit.LastIndexOf(result, identifier, division);
            bool numOnLeftIsSummation;
            // A single-token left operand must be an integer literal: `7` proceeds and `a` is
            // skipped. A multi-token left operand counts as an expression.
            if (Conditional.IsSingleToken(identifier, out string numOnLeft, out _, out _, false, false))
            {
                if (!Conditional.IsIntegerLiteral(numOnLeft))
                    continue;
                numOnLeftIsSummation = false;
            }
            else
                numOnLeftIsSummation = true;
            string equation;
            if (equals)
                equation = Extract.After(result, division + 1, HistoryPrecedence.None).Trim();
            else
                equation = Extract.After(result, division, HistoryPrecedence.None).Trim();
            if (equation.Length == 0)
                continue;
            string after = Extract.Unwrap(equation);
            int operationLoc = Edit.IndexOf(result, equation, division);
            // `(float)n` as the right operand becomes `float(n)`.
            if (Edit.StartsWith(after, "(float)"))
            {
                string argument = after.Substring("(float)".Length).TrimStart();
                string replacement = "float(" + argument + ")";
                result = Edit.Replace(result, operationLoc, equation.Length, replacement);
            }
            else if (Edit.StartsWith(after, "(double)"))
            {
                string argument = after.Substring("(double)".Length).TrimStart();
                string replacement = "float(" + argument + ")";
                result = Edit.Replace(result, operationLoc, equation.Length, replacement);
            }
            else
            {
                if (Edit.StartsWith(after, "Float.parseFloat(") || Edit.StartsWith(after, "Double.parseDouble(") || Edit.StartsWith(after, "Float.valueOf(") || Edit.StartsWith(after, "Double.valueOf("))
                {
                    // Only when the parse call spans the whole operand is the method name replaced
                    // by `float`, e.g. `Float.parseFloat(s)` → `float(s)`.
                    if (Brackets.IndexOfClosing(after, after.IndexOf('(')) == after.Length - 1)
                    {
                        int openingParen = result.IndexOf('(', operationLoc);
                        result = Edit.Replace(result, operationLoc, openingParen - operationLoc, "float");
                        continue;
                    }
                }
                bool numIsSummation;
                if (Conditional.IsSingleToken(after, out string num, out _, out _, false, false))
                {
                    if (!Conditional.IsIntegerLiteral(num))
                        continue;
                    numIsSummation = false;
                }
                else
                    numIsSummation = true;
                // Operands that are expressions cannot be checked, so a warning is added instead
                // of a rewrite.
                if (numOnLeftIsSummation || numIsSummation)
                {
                    Warnings.Add(ConverterGenerated.PossibleIntegerDivision);
                    continue;
                }
                int equationEnd = operationLoc + equation.Length;
                if (equals)
                {
                    // For `/=`, the whole line is rebuilt as `identifier = math.trunc(identifier /
                    // float(after))`, keeping its leading whitespace.
                    result = Replacement.LeadingWhitespace(result) + identifier + " = math.trunc(" + identifier + " / float(" + after + "))";
                    // Moves the scan position inside the rebuilt text, beyond the new `/`, so that
                    // it is not processed again.
                    division = (Replacement.LeadingWhitespace(result) + identifier + " = math.trunc(" + identifier + " / float(").Length;
                }
                else
                {
                    result = Edit.Replace(result, identifierStart, equationEnd - identifierStart, "math.trunc(" + identifier + " / float(" + after + "))");
                    // The inserted `math.trunc(` pushes the `/` right, so the scan position is
                    // advanced past it.
                    division = division + "math.trunc(".Length + 1;
                }
            }
        }
    }

    /// <summary>
    /// Rewrites `math.pow(a, b)` with exactly two top-level arguments as `a ** b`, e.g.
    /// `math.pow(x, 2)` → `x ** 2`. Calls with any other argument count stay as they are.
    /// </summary>
    public static void FormatPowerCall(ref string result)
    {
        int idx = -1;
        while ((idx = Replacement.IndexOfWord(result, "math.pow(", idx + 1, true)) > -1)
        {
            int leftParen = result.IndexOf('(', idx);
            int rightParen = Brackets.IndexOfClosing(result, leftParen);
            if (rightParen > -1)
            {
                List<string> args = Replacement.SplitGroups(Brackets.Inner(result, leftParen, rightParen), ',', false);
                if (args.Count == 2)
                    result = Edit.Replace(result, idx, 1 + (rightParen - idx), args[0].Trim() + " ** " + args[1].Trim());
            }
        }
    }

    /// <summary>
    /// Expands the first `%=` into `left = left % right`, then rewrites every `%` as `math.fmod`.
    /// The result is wrapped in `int(...)` unless either operand is inferred as float, double or
    /// decimal. Example with integer operands: `r = a % b` → `r = int(math.fmod(a, b))`.
    /// `math.fmod` keeps the sign of the dividend, as C-family `%` does, unlike Python's `%`.
    /// </summary>
    public static void ConvertModulusOperatorToPython(ref string result)
    {
        int equalsIdx = Replacement.IndexOf(result, "%=", 0, true);
        if (equalsIdx > -1)
        {
            // Everything before `%=`, trimmed, becomes the target on both sides of the new
            // assignment.
            string left = result.Substring(0, equalsIdx).Trim();
            string right = result.Substring(equalsIdx + "%=".Length);
            result = Replacement.LeadingWhitespace(result) + left + " = " + left + " % " + right;
        }
        int idx = -1;
        while ((idx = Replacement.IndexOf(result, '%', idx + 1)) > -1)
        {
            string beforePercent = Extract.Before(result, idx, HistoryPrecedence.None);
            string afterPercent = Extract.After(result, idx, HistoryPrecedence.None);
            if (beforePercent.Length > 0 && afterPercent.Length > 0)
            {
                int historyStart = Edit.LastIndexOf(result, beforePercent, idx);
                int mathEnd = Edit.IndexOf(result, afterPercent, idx) + afterPercent.Length;
                string remainder = "math.fmod(" + beforePercent.Trim() + ", " + afterPercent.Trim() + ")";
                bool floatingPoint = ExpressionTypeInference.ExpressionDataType(beforePercent) is DataType.Float or DataType.Double or DataType.Decimal || ExpressionTypeInference.ExpressionDataType(afterPercent) is DataType.Float or DataType.Double or DataType.Decimal;
                result = Edit.Replace(result, historyStart, mathEnd - historyStart, floatingPoint ? remainder : "int(" + remainder + ")");
            }
        }
    }

    /// <summary>
    /// Decides whether a C-style `for` header can become a Python `range` loop. The first argument
    /// must be a single assignment, `betweenValue` a `&lt;`/`&gt;` comparison and `iterator` a
    /// single step. On success it yields the loop variable, its type conversion and initial value,
    /// the exclusive bound in `minChange` (or a length expression in `lengthLimit`), and the step
    /// in `condition`. On failure it sets `notConvertible` and returns.
    /// </summary>
    public static void AnalyzeRangeLoop(string betweenParens, string betweenValue, string iterator, List<string> fileOutputLines, int lineNumber, out bool notConvertible, out string minChange, out string condition, out string innerVariable, out string initialValue, out string innerConversion, out string lengthLimit)
    {
        notConvertible = false;
        minChange = "";
        condition = "";
        innerVariable = "";
        initialValue = "";
        innerConversion = "";
        lengthLimit = "";
        if (betweenParens.Length == 0)
        {
            notConvertible = true;
            return;
        }
        // Body lines are scanned from `lineNumber` + 2 up to `blockEnd`. If no block end is found,
        // the body checks are skipped.
        int blockEnd = DataType.IndexOfEndOfBlock(fileOutputLines, lineNumber);
        char[] unWrappedConditions = { '<', '>' };
        char[] bitWise = { '&', '|', '^' };
        // The condition must be non-empty, must contain `<` or `>`, and must contain no `&`, `|`
        // or `^`.
        if (betweenValue.Length == 0 || betweenValue.IndexOfAny(bitWise) > -1 || betweenValue.IndexOfAny(unWrappedConditions) == -1)
        {
            notConvertible = true;
            return;
        }
        string conditionBetweenValue = "";
        // Takes the text after the first of `<=`, `<`, `>=`, `>` that is present as the bound,
        // e.g. `i <= n - 1` gives `n - 1`.
        int comparisonIndex = Replacement.IndexOf(betweenValue, "<=", 0, true);
        if (comparisonIndex > -1)
            conditionBetweenValue = betweenValue.Substring(comparisonIndex + 2).Trim();
        else
        {
            comparisonIndex = Replacement.IndexOf(betweenValue, "<", 0, true);
            if (comparisonIndex > -1)
                conditionBetweenValue = betweenValue.Substring(comparisonIndex + 1).Trim();
            else
            {
                comparisonIndex = Replacement.IndexOf(betweenValue, ">=", 0, true);
                if (comparisonIndex > -1)
                    conditionBetweenValue = betweenValue.Substring(comparisonIndex + 2).Trim();
                else
                {
                    comparisonIndex = Replacement.IndexOf(betweenValue, ">", 0, true);
                    if (comparisonIndex > -1)
                        conditionBetweenValue = betweenValue.Substring(comparisonIndex + 1).Trim();
                }
            }
        }
        // A non-numeric bound must be a declared variable that the body never writes, or a C#
        // `.Count` / Java or C++ `.size()` expression. Anything else rejects the loop.
        if (conditionBetweenValue.Length > 0 && !Extract.IsNumeric(conditionBetweenValue))
        {
            if (VariableTracker.Current.IsDeclared(conditionBetweenValue))
            {
                if (blockEnd > -1)
                {
                    bool variableUsedInBlock = false;
                    // A body line counts as writing the name when it passes it as C# `ref`,
                    // applies `++`/`--` to it, uses a compound operator such as `+=`, or puts an
                    // `=` right after it that is not followed by `=` or `!`.
                    for (int idx = lineNumber + 2; idx < blockEnd; idx++)
                    {
                        string block = fileOutputLines[idx].Trim();
                        if (block.Length > 0 && !Edit.StartsWith(block, Comments.Marker))
                        {
                            Comments.Strip(ref block, out _);
                            int startIdx = -1;
                            while ((startIdx = Replacement.IndexOfWord(block, conditionBetweenValue, startIdx + 1, true)) > -1)
                            {
                                if (Language.IsCSharp && Replacement.EndsGroup(block, startIdx - 1, "ref", true, true))
                                {
                                    variableUsedInBlock = true;
                                    continue;
                                }
                                int position = startIdx + conditionBetweenValue.Length;
                                if (position < block.Length)
                                {
                                    char c;
                                    if (Replacement.GetAtIndex(block, position) == '=')
                                    {
                                        int nextEquals = block.IndexOf('=', position);
                                        c = Replacement.GetAtIndex(block, nextEquals + 1);
                                        if (c == '!' || c == '=')
                                            continue;
                                        variableUsedInBlock = true;
                                        break;
                                    }
                                    string afterPosition = block.Substring(position).TrimStart();
                                    if (Edit.StartsWith(afterPosition, "++") || Edit.StartsWith(afterPosition, "--"))
                                    {
                                        variableUsedInBlock = true;
                                        break;
                                    }
                                    else if (afterPosition.Length > 1 && afterPosition[1] == '=')
                                    {
                                        c = afterPosition[0];
                                        if (c == '+' || c == '-' || c == '*' || c == '/' || c == '|' || c == '&' || c == '^' || c == '%')
                                        {
                                            variableUsedInBlock = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (variableUsedInBlock)
                                break;
                        }
                    }
                    if (variableUsedInBlock)
                    {
                        notConvertible = true;
                        return;
                    }
                }
            }
            else if (Language.IsCSharp && Edit.EndsWith(conditionBetweenValue, ".Count"))
                lengthLimit = MemberAccess.ToLength(betweenValue, betweenValue.LastIndexOf('.') + 1);
            else if ((Language.IsJava || Language.IsCPlusPlus) && Edit.EndsWith(conditionBetweenValue, ".size()"))
                lengthLimit = MemberAccess.ToLength(betweenValue, betweenValue.LastIndexOf('.') + 1);
            else
            {
                notConvertible = true;
                return;
            }
        }
        // More than one comma-separated initializer, or an initializer without `=`, rejects the
        // loop.
        List<string> twoParts = Replacement.SplitGroups(betweenParens, ',', false);
        if (twoParts.Count > 1)
        {
            notConvertible = true;
            return;
        }
        if (twoParts[0].Trim().IndexOf('=') == -1)
        {
            notConvertible = true;
            return;
        }
        // Extracts the loop variable's name, type conversion and initial value from the single
        // initializer.
        DataType.GetVariableDataTypeValueAssigned(twoParts[0].Trim(), true, out innerVariable, out innerConversion, out initialValue);
        // The loop variable gets the same body write check as the bound. Any write rejects the
        // loop, since `range` fixes the sequence of values in advance.
        if (blockEnd > -1)
        {
            bool usedInsideBlock = false;
            for (int idx = lineNumber + 2; idx < blockEnd; idx++)
            {
                string block = fileOutputLines[idx].Trim();
                if (block.Length > 0 && !Edit.StartsWith(block, Comments.Marker))
                {
                    Comments.Strip(ref block, out _);
                    int startIdx = -1;
                    while ((startIdx = Replacement.IndexOfWord(block, innerVariable, startIdx + 1, true)) > -1)
                    {
                        if (Language.IsCSharp && Replacement.EndsGroup(block, startIdx - 1, "ref", true, true))
                        {
                            usedInsideBlock = true;
                            continue;
                        }
                        int position = startIdx + innerVariable.Length;
                        if (position < block.Length)
                        {
                            char c;
                            if (Replacement.GetAtIndex(block, position) == '=')
                            {
                                int nextEquals = block.IndexOf('=', position);
                                c = Replacement.GetAtIndex(block, nextEquals + 1);
                                switch (c)
                                {
                                    case '!':
                                        continue;
                                    case '=':
                                        continue;
                                }
                                usedInsideBlock = true;
                                break;
                            }
                            string afterPosition = block.Substring(position).TrimStart();
                            if (Edit.StartsWith(afterPosition, "++") || Edit.StartsWith(afterPosition, "--"))
                            {
                                usedInsideBlock = true;
                                break;
                            }
                            else if (afterPosition.Length > 1 && afterPosition[1] == '=')
                            {
                                c = afterPosition[0];
                                if (c == '+' || c == '-' || c == '*' || c == '/' || c == '|' || c == '&' || c == '^' || c == '%')
                                {
                                    usedInsideBlock = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (usedInsideBlock)
                        break;
                }
            }
            if (usedInsideBlock)
            {
                notConvertible = true;
                return;
            }
        }
        bool hasMin;
        // `i <` means counting up (`hasMin`) and `i >` means counting down. An inclusive `<=`/`>=`
        // bound is made exclusive with `Arithmetic.Increment` or `Arithmetic.Decrement`, since
        // `range` excludes its stop value. A condition that does not start with the loop variable
        // rejects the loop.
        if (Replacement.StartsGroup(betweenValue, 0, innerVariable + " <", true, true) || Replacement.StartsGroup(betweenValue, 0, innerVariable + "<", true, true))
        {
            hasMin = true;
            int left = betweenValue.IndexOf('<');
            if (betweenValue[left + 1] == '=')
            {
                string checks = betweenValue.Substring(left + 2).Trim();
                minChange = Arithmetic.Increment(checks);
            }
            else
                minChange = betweenValue.Substring(left + 1).Trim();
        }
        else if (Replacement.StartsGroup(betweenValue, 0, innerVariable + " >", true, true) || Replacement.StartsGroup(betweenValue, 0, innerVariable + ">", true, true))
        {
            hasMin = false;
            int right = betweenValue.IndexOf('>');
            if (betweenValue[right + 1] == '=')
            {
                string checks = betweenValue.Substring(right + 2).Trim();
                minChange = Arithmetic.Decrement(checks);
            }
            else
                minChange = betweenValue.Substring(right + 1).Trim();
        }
        else
        {
            notConvertible = true;
            return;
        }
        // Spaces are stripped so that `i = i + 1` and `i=i+1` match the same forms.
        string noSpaces = iterator.Replace(" ", "");
        if (iterator.Length == 0)
        {
            notConvertible = true;
            return;
        }
        if (Replacement.SplitGroups(iterator, ',', false).Count > 1)
        {
            notConvertible = true;
            return;
        }
        // Unit steps in the loop's direction (`i++`, `++i`, `i=i+1`, `i+=1` and their minus forms)
        // give `+1` or `-1`.
        if (hasMin)
        {
            if (noSpaces == innerVariable + "++" || noSpaces == "++" + innerVariable || noSpaces == innerVariable + "=" + innerVariable + "+1" || noSpaces == innerVariable + "+=1")
            {
                condition = "+1";
                return;
            }
        }
        if (!hasMin)
        {
            if (noSpaces == innerVariable + "--" || noSpaces == "--" + innerVariable || noSpaces == innerVariable + "=" + innerVariable + "-1" || noSpaces == innerVariable + "-=1")
            {
                condition = "-1";
                return;
            }
        }
        // Other steps take the text after the operator, negated for subtraction, in either
        // direction. For example, `i += 2` gives `2` and `i -= k` gives `-k`.
        if (hasMin && Replacement.StartsGroup(noSpaces, 0, innerVariable + "+=", true, true))
        {
            int operation = Edit.IndexOf(iterator, "+=");
            condition = iterator.Substring(operation + 2).Trim();
            return;
        }
        if (hasMin && Replacement.StartsGroup(noSpaces, 0, innerVariable + "=" + innerVariable + "+", true, true))
        {
            int operation = iterator.IndexOf('+');
            condition = iterator.Substring(operation + 1).Trim();
            return;
        }
        if (hasMin && Replacement.StartsGroup(noSpaces, 0, innerVariable + "-=", true, true))
        {
            int operation = Edit.IndexOf(iterator, "-=");
            condition = "-" + iterator.Substring(operation + 2).Trim();
            return;
        }
        if (hasMin && Replacement.StartsGroup(noSpaces, 0, innerVariable + "=" + innerVariable + "-", true, true))
        {
            int operation = iterator.IndexOf('-');
            condition = "-" + iterator.Substring(operation + 1).Trim();
            return;
        }
        if (!hasMin && Replacement.StartsGroup(noSpaces, 0, innerVariable + "-=", true, true))
        {
            int operation = Edit.IndexOf(iterator, "-=");
            condition = "-" + iterator.Substring(operation + 2).Trim();
            return;
        }
        if (!hasMin && Replacement.StartsGroup(noSpaces, 0, innerVariable + "=" + innerVariable + "-", true, true))
        {
            int operation = iterator.IndexOf('-');
            condition = "-" + iterator.Substring(operation + 1).Trim();
            return;
        }
        if (!hasMin && Replacement.StartsGroup(noSpaces, 0, innerVariable + "+=", true, true))
        {
            int operation = Edit.IndexOf(iterator, "+=");
            condition = iterator.Substring(operation + 2).Trim();
            return;
        }
        if (!hasMin && Replacement.StartsGroup(noSpaces, 0, innerVariable + "=" + innerVariable + "+", true, true))
        {
            int operation = iterator.IndexOf('+');
            condition = iterator.Substring(operation + 1).Trim();
            return;
        }
        // Any other step form rejects the loop.
        notConvertible = true;
    }

    /// <summary>
    /// Runs only when the line carries the print marker. It renames the marker to `print` and
    /// rewrites `end = ""` as `end = ''`.
    /// </summary>
    public static void ConvertConsoleOutput(ref string result)
    {
        if (Edit.IndexOf(result, common.PrintReplacedMarker) > -1)
        {
            result = Replacement.ReplaceAllWords(result, common.PrintReplacedMarker, "print", true, true);
            result = Replacement.ReplaceAllWords(result, "end = \"\"", "end = ''", true, true);
        }
    }

    /// <summary>
    /// Wraps a comparison in parentheses when an adjacent bitwise operator would otherwise capture
    /// one of its operands. C-family comparisons bind tighter than `&amp;`, `|` and `^`, while
    /// Python's bind looser. Example: `a &lt; b &amp; c` becomes `(a &lt; b) &amp; c`.
    /// </summary>
    public static void ParenthesizeComparisons(ref string result)
    {
        foreach (string compare in UnequalOptions)
        {
            int idx = -1;
            while ((idx = Replacement.IndexOf(result, compare, idx + 1, true)) > -1)
            {
                // The shift operators `<<`, `>>` and `>>>` are skipped by moving the search past
                // them.
                if (compare == "<" && Replacement.StartsGroup(result, idx, "<<", false, true))
                    idx++;
                else
                {
                    if (compare == ">")
                    {
                        if (Replacement.StartsGroup(result, idx, ">>>", false, true))
                        {
                            idx = idx + 2;
                            continue;
                        }
                        else if (Replacement.StartsGroup(result, idx, ">>", false, true))
                        {
                            idx++;
                            continue;
                        }
                    }
                    string leftConvert = Extract.Before(result, idx, HistoryPrecedence.Equality);
                    string leftNormal = Extract.Before(result, idx, HistoryPrecedence.BitwiseOr);
                    string rightConvert = Extract.After(result, idx + compare.Length - 1, HistoryPrecedence.Equality);
                    string rightNormal = Extract.After(result, idx + compare.Length - 1, HistoryPrecedence.BitwiseOr);
                    // Each operand's extent at equality precedence is compared with its extent at
                    // bitwise-or precedence. A longer bitwise-or extent means a bitwise operator
                    // sits next to the comparison.
                    if (leftNormal.Length > leftConvert.Length || rightNormal.Length > rightConvert.Length)
                    {
                        int start = Edit.LastIndexOf(result, leftConvert, idx);
                        int end = Edit.IndexOf(result, rightConvert, idx + compare.Length) + rightConvert.Length;
                        result = Edit.Replace(result, start, end - start, "(" + leftConvert + compare + rightConvert + ")");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parenthesises an `==`/`!=` operand that contains `&lt;` or `&gt;` and is not already
    /// wrapped. The right operand is also wrapped when it contains the word `in` or `is`. Python
    /// chains comparisons, so `a &lt; b == c` would otherwise mean `a &lt; b and b == c` rather
    /// than `(a &lt; b) == c`.
    /// </summary>
    public static void UnparenthesizedConditionalIssues(ref string result)
    {
        foreach (string comparison in RelationalOptions)
        {
            int idx = -1;
            while ((idx = Replacement.IndexOf(result, comparison, idx + 1, true)) > -1)
            {
                string beforeComparison = Extract.Before(result, idx, HistoryPrecedence.Relational);
                if (!Extract.IsWrapped(beforeComparison.Trim()))
                {
                    if (Replacement.IndexOf(beforeComparison, '>', 0) > -1 || Replacement.IndexOf(beforeComparison, '<', 0) > -1)
                    {
                        int start = Edit.LastIndexOf(result, beforeComparison, idx);
                        result = Edit.Replace(result, start, beforeComparison.Length, "(" + beforeComparison.Trim() + ") ");
                        // The operator moved after the insertion, so it is located again before
                        // its right operand is read.
                        idx = Edit.IndexOf(result, comparison, idx);
                    }
                }
                string afterComparison = Extract.After(result, idx + comparison.Length - 1, HistoryPrecedence.Relational);
                if (!Extract.IsWrapped(afterComparison.Trim()))
                {
                    if (Replacement.IndexOf(afterComparison, '>', 0) > -1 || Replacement.IndexOf(afterComparison, '<', 0) > -1)
                    {
                        // In C#, right operands containing `(<` or `(>` are left unwrapped.
                        if (!Language.IsCSharp || (!afterComparison.Contains("(<") && !afterComparison.Contains("(>")))
                        {
                            int end = Edit.IndexOf(result, afterComparison, idx + comparison.Length);
                            result = Edit.Replace(result, end, afterComparison.Length, " (" + afterComparison.Trim() + ")");
                        }
                    }
                    else if (Replacement.IndexOfWord(afterComparison, "in", 0, true) > -1 || Replacement.IndexOfWord(afterComparison, "is", 0, true) > -1)
                    {
                        int end = Edit.IndexOf(result, afterComparison, idx + comparison.Length);
                        result = Edit.Replace(result, end, afterComparison.Length, " (" + afterComparison.Trim() + ")");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the first `(` and its closing paren when that paren ends the line, adding a space
    /// where the `(` was if needed. Example: `while(x &gt; 0)` becomes `while x &gt; 0`.
    /// </summary>
    public static void RemoveExtraParen(ref string result)
    {
        int idx = result.IndexOf('(');
        if (idx > -1)
        {
            int end = Brackets.IndexOfClosing(result, idx);
            if (end == result.Length - 1)
            {
                result = result.Remove(end, 1);
                result = result.Remove(idx, 1);
                if (result[idx - 1] != ' ')
                    result = result.Insert(idx, " ");
            }
        }
    }

    /// <summary>
    /// Converts `c ? a : b` into `a if c else b`. The `?` characters are handled from last to
    /// first, and each is paired with the next `:` at the same bracket depth. Trace of `x = c ? a :
    /// b`: the `:` becomes ` else `, the span from `c` through the old `:` becomes `a if c `, and
    /// extra spaces are collapsed to give `x = a if c else b`. A `?` with no matching `:` is left
    /// as it is.
    /// </summary>
    public static void TernaryCorrection(ref string result)
    {
        if (Replacement.IndexOf(result, '?', 0) == -1)
            return;
        int length = result.Length;
        while ((length = Replacement.LastIndexOf(result, '?', length - 1)) > -1)
        {
            int indent = Brackets.Depth(result, length);
            int idx = length;
            while ((idx = Replacement.IndexOf(result, ':', idx + 1)) > -1)
            {
                if (Brackets.Depth(result, idx) == indent)
                    break;
            }
            if (idx > -1)
            {
                result = Edit.ReplaceAt(result, idx, " else ");
                string firstExpression = result.Substring(length + 1, idx - length - 1);
                int start1;
                Extract.StartOfOperand(result, length, true, out start1);
                string condition = result.Substring(start1, length - start1).Trim();
                result = Edit.Replace(result, start1, 1 + (idx - start1), firstExpression.Trim() + " if " + condition + " ");
                Replacement.RemoveExtraSpaces(ref result);
            }
        }
    }

    /// <summary>
    /// When the code line after `idx` is `{` and the next code line is `}`, that is an empty block,
    /// and `pass` is inserted above the `}` one indent deeper. With `forceAddPass`, this happens
    /// only when the closing line is `}while(true);`.
    /// </summary>
    public static void CompleteInternalScope(List<string> result, int idx, bool forceAddPass = false)
    {
        int blockStart = Extract.NextCodeLine(result, idx + 1);
        if (blockStart > -1 && Replacement.StartsGroup(result[blockStart], 0, '{', true))
        {
            int blockEnd = Extract.NextCodeLine(result, blockStart + 1);
            if (blockEnd > -1 && Replacement.StartsGroup(result[blockEnd], 0, '}', true))
            {
                if (forceAddPass)
                {
                    if (Edit.RemoveWhitespace(result[blockEnd]) == "}while(true);")
                        result.Insert(blockEnd, Replacement.LeadingWhitespace(result[blockEnd]) + PythonFormat.Indent + "pass");
                }
                else
                    result.Insert(blockEnd, Replacement.LeadingWhitespace(result[blockEnd]) + PythonFormat.Indent + "pass");
            }
        }
    }

    /// <summary>
    /// Builds a nested list comprehension from array dimensions and an element default. Example:
    /// `[3][2]` with `0` gives `[[0 for _ in range(2)] for _ in range(3)]`. An empty or `0` last
    /// dimension gives `[]`, and an earlier one wraps the inner list without a `range`. Input that
    /// does not start with `[`, or has no closing bracket, gives an empty string.
    /// </summary>
    public static string BuildArrayInitializer(string line, string rightType)
    {
        if (line.StartsWith('['))
        {
            int endBracket = Brackets.IndexOfClosing(line, 0);
            if (endBracket > -1)
            {
                string arrayLength = line.Substring(1, endBracket - 1);
                if (endBracket == line.Length - 1)
                {
                    if (arrayLength.Length == 0 || arrayLength == "0")
                        return "[]";
                    else
                        return "[" + rightType + " for _ in range(" + arrayLength + ")]";
                }
                else
                {
                    if (arrayLength.Length == 0 || arrayLength == "0")
                        return "[" + BuildArrayInitializer(line.Substring(endBracket + 1).TrimStart(), rightType) + "]";
                    else
                        return "[" + BuildArrayInitializer(line.Substring(endBracket + 1).TrimStart(), rightType) + " for _ in range(" + arrayLength + ")]";
                }
            }
            return "";
        }
        else
            return "";
    }

    /// <summary>
    /// Classifies the `++`/`--` at `idx` as prefix when the next non-space text starts an
    /// identifier that is not a reserved word. Otherwise it is postfix, including when the operator
    /// ends the line. Example: `++i` is prefix, while `i++;` is postfix because `;` follows.
    /// </summary>
    private static void DetectRequirements(string result, int idx, out bool isPrefix, out bool isPostfix)
    {
        if (idx + 2 >= result.Length)
        {
            isPostfix = true;
            isPrefix = false;
            return;
        }
        string remaining = result.Substring(idx + 2).Trim();
        if (remaining.Length > 0 && Identifier.IsStart(remaining[0]))
        {
            if (ReservedWords.Contains(Identifier.ReadAt(remaining, 0)))
            {
                isPrefix = false;
                isPostfix = true;
                return;
            }
            isPrefix = true;
            isPostfix = false;
            return;
        }
        isPostfix = true;
        isPrefix = false;
    }

    /// <summary>
    /// First rewrites `(x += 1)` or `(x -= 1)` around a lone identifier into `++x`/`--x`, keeping
    /// the parens when they belong to a call such as `f(++x)`. Then every `++` and every `--` is
    /// classified and handed to the prefix or postfix extractor. When `deferExtraction` is set, a
    /// postfix statement to run after the line is returned in `extractedStatement` rather than
    /// inserted.
    /// </summary>
    public static void ConvertIncrementsAndDecrements(ref string result, List<string> lines, int lineNumber, StringBuilder output, bool deferExtraction, out string extractedStatement, LocalMethodInfo info, string originalVariable = "")
    {
        extractedStatement = "";
        int idx;
        string[] operations = { "+", "-" };
        foreach (string operation in operations)
        {
            idx = -1;
            while ((idx = Replacement.IndexOf(result, operation + "=", idx + 1, true)) > -1)
            {
                if (AppCore.Cancelled)
                    return;
                int afterOperations = idx + (operation + "=").Length;
                // Applies only when the right side is the literal `1` directly followed by `)`.
                if (afterOperations < result.Length && Replacement.GetAtIndex(result, afterOperations) == '1')
                {
                    int indexOfOne = result.IndexOf('1', idx);
                    if (indexOfOne + 1 < result.Length && Replacement.GetAtIndex(result, indexOfOne + 1) == ')')
                    {
                        int rightParen = result.IndexOf(')', idx);
                        int leftParen = Brackets.IndexOfOpening(result, rightParen);
                        if (leftParen > -1)
                        {
                            // The text between the `(` and the operator must be a single
                            // identifier.
                            string afterLeftParen = result.Substring(leftParen + 1, idx - leftParen - 1).Trim();
                            if (Identifier.IsValid(afterLeftParen))
                            {
                                if (leftParen > 0 && Identifier.IsPart(result[leftParen - 1]))
                                    result = Edit.Replace(result, leftParen + 1, rightParen - leftParen - 1, operation + operation + afterLeftParen);
                                else
                                    result = Edit.Replace(result, leftParen, 1 + rightParen - leftParen, operation + operation + afterLeftParen);
                            }
                        }
                    }
                }
            }
        }
        idx = -1;
        while ((idx = Replacement.IndexOf(result, "++", idx + 1, true)) > -1)
        {
            if (AppCore.Cancelled)
                return;
            common.DetectRequirements(result, idx, out bool isPrefix, out bool isPostfix);
            if (isPrefix)
                ExtractPrefixIncrement(ref result, idx, '+', lines, lineNumber, output, info, originalVariable);
            else if (isPostfix)
                ExtractPostfixIncrement(ref result, idx, '+', lines, lineNumber, deferExtraction, ref extractedStatement);
        }
        // Collapses the double space that the postfix rewrite can leave before `+= 1`.
        result = Replacement.ReplaceAllGroups(result, "  += 1", " += 1", true, true);
        idx = -1;
        while ((idx = Replacement.IndexOf(result, "--", idx + 1, true)) > -1)
        {
            if (AppCore.Cancelled)
                return;
            common.DetectRequirements(result, idx, out bool isPrefix, out bool isPostfix);
            if (isPrefix)
                ExtractPrefixIncrement(ref result, idx, '-', lines, lineNumber, output, info, originalVariable);
            else if (isPostfix)
                ExtractPostfixIncrement(ref result, idx, '-', lines, lineNumber, deferExtraction, ref extractedStatement);
        }
        result = Replacement.ReplaceAllGroups(result, "  -= 1", " -= 1", true, true);
    }

    /// <summary>
    /// Handles `++x`/`--x`. A lone statement `++x;` becomes `x += 1`, and a `for` header gets ` +=
    /// 1` after the variable. Otherwise, when the variable's first use in the line is the
    /// incremented one, the operator is removed and `x += 1` is inserted before the line, e.g. `y =
    /// ++x * 2` → `x += 1` then `y = x * 2`. Lines with `&amp;&amp;`, `||`, `and` or `or` before
    /// the operator are only warned about.
    /// </summary>
    private static void ExtractPrefixIncrement(ref string result, int operatorPosition, char operation, List<string> blockList, int lineNumber, StringBuilder builder, LocalMethodInfo info, string originalVariable = "")
    {
        if (operatorPosition > 0)
        {
            string before = result.Substring(0, operatorPosition).TrimEnd();
            if (before.Contains("&&") || before.Contains("||"))
            {
                Warnings.Add(ConverterGenerated.AssignmentsWithinExpressionsNotConverted);
                return;
            }
            else if (Replacement.IndexOfWord(before, "and", 0, true) > -1 || Replacement.IndexOfWord(before, "or", 0, true) > -1)
            {
                Warnings.Add(ConverterGenerated.AssignmentsWithinExpressionsNotConverted);
                return;
            }
        }
        string variable = Extract.After(result, operatorPosition + 1, HistoryPrecedence.None).Trim();
        if (variable.Length > 0)
        {
            string withoutSpaces = result.TrimStart();
            string compound;
            compound = operation.ToString() + operation;
            // The stripped line equals `++x;`, so the increment is the whole statement. The `;` is
            // dropped in the rewrite.
            if (compound + Edit.RemoveWhitespace(variable) + ";" == Edit.RemoveWhitespace(withoutSpaces))
            {
                result = Replacement.LeadingWhitespace(result) + variable + " " + operation + "= 1";
                return;
            }
            else if (Replacement.StartsGroup(withoutSpaces, 0, "for", false, true))
            {
                int variableIndex = Edit.IndexOf(result, variable, operatorPosition);
                if (variableIndex > -1)
                {
                    result = result.Insert(variableIndex + variable.Length, " " + operation + "= 1");
                    result = result.Remove(operatorPosition, 2);
                    return;
                }
            }
            else
            {
                bool isStatement = false;
                if (Edit.EndsWith(Edit.RemoveWhitespace(withoutSpaces), compound + variable) && Replacement.GetNonSpaceAtIndex(result, operatorPosition - 1) == '=')
                    isStatement = true;
                else
                {
                    int firstInstance = Edit.IndexOf(result, variable, operatorPosition);
                    if (firstInstance > -1)
                    {
                        // Hoisting is done only if no earlier occurrence of the variable in the
                        // line would see the value before the increment. Otherwise a warning is
                        // added.
                        if (Replacement.IndexOfWord(result, variable, 0, true) == firstInstance)
                            isStatement = true;
                        else
                            Warnings.Add(ConverterGenerated.AssignmentsWithinExpressionsNotConverted);
                    }
                }
                if (isStatement)
                {
                    result = result.Remove(operatorPosition, 2);
                    string replacement = variable + " " + operation + "= 1";
                    Qualified qualifiedLine = Extract.DetectQualified(result);
                    Extract.InsertStatementBefore(ref result, qualifiedLine, builder, replacement, blockList, lineNumber, out bool updatedLine, info, replacement, originalVariable);
                    Warnings.Add(ConverterGenerated.ExtractedAssignmentWithinExpression);
                }
            }
        }
    }

    /// <summary>
    /// Handles `x++`/`x--`. A lone statement `x++;` becomes `x += 1;`, and a `for` header gets the
    /// same replacement. Otherwise, with a line list, the operator is removed and `x += 1;` is
    /// placed after the line or returned for deferral, e.g. `y = x++;` → `y = x;` followed by `x +=
    /// 1;`. Lines with `&amp;&amp;`, `||`, `and` or `or` before the operator are only warned about.
    /// </summary>
    private static void ExtractPostfixIncrement(ref string result, int operatorPosition, char operation, List<string> blockList, int lineNumber, bool deferExtraction, ref string extractedStatement)
    {
        if (operatorPosition > 0)
        {
            string before = result.Substring(0, operatorPosition).TrimEnd();
            if (before.Contains("&&") || before.Contains("||"))
            {
                Warnings.Add(ConverterGenerated.AssignmentsWithinExpressionsNotConverted);
                return;
            }
            else if (Replacement.IndexOfWord(before, "and", 0, true) > -1 || Replacement.IndexOfWord(before, "or", 0, true) > -1)
            {
                Warnings.Add(ConverterGenerated.AssignmentsWithinExpressionsNotConverted);
                return;
            }
        }
        string variable = Extract.Before(result, operatorPosition, HistoryPrecedence.None).Trim();
        if (variable.Length > 0)
        {
            string withoutSpaces = result.TrimStart();
            string compound = operation.ToString() + operation;
            if (Edit.RemoveWhitespace(variable) + compound + ";" == Edit.RemoveWhitespace(withoutSpaces))
                result = Edit.Replace(result, operatorPosition, 2, " " + operation + "= 1");
            else if (Replacement.StartsGroup(withoutSpaces, 0, "for", false, true))
                result = Edit.Replace(result, operatorPosition, 2, " " + operation + "= 1");
            else if (blockList != null)
            {
                bool isStatement = false;
                int variableIndex = Replacement.LastIndexOf(result, variable, operatorPosition, true);
                // `variableIndex` > 0 keeps the look-behind for `=` inside the string.
                if (variableIndex > 0 && Edit.EndsWith(Edit.RemoveWhitespace(withoutSpaces), variable + compound) && Replacement.GetNonSpaceAtIndex(result, variableIndex - 1) == '=')
                    isStatement = true;
                else if (variableIndex > -1)
                {
                    // If the variable appears again later in the line, moving the increment after
                    // the line would change what that later use reads, so a warning is added
                    // instead.
                    if (Replacement.IndexOfWord(result, variable, variableIndex + variable.Length, true) == -1)
                        isStatement = true;
                    else
                        Warnings.Add(ConverterGenerated.AssignmentsWithinExpressionsNotConverted);
                }
                if (isStatement)
                {
                    result = result.Remove(operatorPosition, 2);
                    string replacement = variable + " " + operation + "= 1;";
                    if (deferExtraction)
                        extractedStatement = replacement;
                    else
                    {
                        bool updatedLine = false;
                        Qualified qualifiedLine = Extract.DetectQualified(result);
                        Extract.InsertStatementAfter(ref result, qualifiedLine, blockList, lineNumber, replacement, ref updatedLine, true);
                    }
                    Warnings.Add(ConverterGenerated.ExtractedAssignmentWithinExpression);
                }
            }
        }
    }

    /// <summary>
    /// Rewrites a `for` header as a `while` loop. Initializers are appended to `output` as separate
    /// assignment lines at the header's indentation. Each iterator is converted as a statement one
    /// indent deeper and returned in `iterators` for the caller to place. The header becomes `while
    /// condition:`, or `while True:` when the condition is empty.
    /// </summary>
    public static void ConvertForToWhile(ref string result, StringBuilder output, int lineNumber, out string iterators)
    {
        DataType.SplitForHeader(result, out string initializers, out string condition, out string iteratorList);
        string indentation = Replacement.LeadingWhitespace(result);
        if (initializers.Length > 0)
        {
            string statements = "";
            string declaredType = "";
            List<string> parts = Replacement.SplitGroups(initializers, ',', false);
            for (int i = 0; i < parts.Count; i++)
            {
                DataType.GetVariableDataTypeValueAssigned(parts[i], true, out string name, out string type, out string value);
                // The type from the first initializer applies to the later ones, as in `int i = 0,
                // j = 1`.
                if (i == 0 && type.Length > 0)
                    declaredType = type;
                // A name already declared in the tracker is only assigned. Other typed names are
                // declared first with the header's line number.
                if (declaredType.Length > 0 && VariableTracker.Current.IsDeclared(name))
                    statements = statements + "\r\n" + indentation + name + " = " + value;
                else
                {
                    if (declaredType.Length > 0)
                    {
                        Extract.SplitType(declaredType, out string prefix, out string typeName, out string suffix);
                        VariableTracker.Current.Declare(name, typeName, suffix, false, prefix, false, lineNumber);
                    }
                    if (name.Length > 0)
                        statements = statements + "\r\n" + indentation + name + " = " + value;
                    else
                        statements = statements + "\r\n" + indentation + value;
                }
            }
            output.Append(statements);
        }
        iterators = "";
        if (iteratorList.Length > 0)
        {
            List<string> parts = Replacement.SplitGroups(iteratorList, ',', false);
            for (int i = 0; i < parts.Count; i++)
            {
                string iterator = parts[i].Trim();
                // The `;` is appended so that each iterator is converted as a full statement.
                iterator += ";";
                iterators = iterators + "\r\n" + indentation + PythonFormat.Indent + StatementConverter.Convert(iterator, true, null, false);
            }
        }
        if (condition.Length == 0)
            result = indentation + "while True";
        else
            result = indentation + "while " + condition;
        result = result + ":";
    }
}
