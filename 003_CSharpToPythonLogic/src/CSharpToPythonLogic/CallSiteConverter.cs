using System.Text;

/// <summary>
/// Uses of user members at a call site in the final pass: a property becomes a call of its get or set method, and an
/// argument passed by ref or out travels in a RefObject or OutObject (the helper classes of the output).
/// </summary>
internal static class CallSiteConverter
{
    private const string RefTempPrefix = "temp_ref_";

    private const string OutTempPrefix = "temp_out_";

    /// <summary>
    /// Converts the use of the property <paramref name="propertyName"/> found between <paramref name="startIndex"/> and
    /// <paramref name="endIndex"/>: an assignment statement (<c>obj.Name = v</c>, <c>obj.Count += 1</c>, <c>obj.Count++</c>)
    /// becomes a call of the set method (<c>obj.setName(v)</c>, <c>obj.setCount(obj.getCount() + 1)</c>) when the property
    /// can be written, and a read becomes a call of the get method (<c>obj.getName()</c>) when it can be read.
    /// <paramref name="index"/> and <paramref name="endIndex"/> then span the method's name (and the get call's "()").
    /// An assignment inside an expression is left, with a note.
    /// </summary>
    public static void ConvertPropertyAccess(ref string codeLine, string propertyName, ref int startIndex, ref int index, ref int endIndex, string matchedName,
        bool canWrite, bool canRead, List<string> insertedLines, ref int lineOffset, StringBuilder output, ConversionContext context)
    {
        // The span is widened to cover both index and the name's full length. Among the whole-word
        // hits, the last one is used.
        int nameIndex = FindName(codeLine, propertyName, Math.Min(startIndex, index), Math.Max(endIndex, index + propertyName.Length));
        if (nameIndex == -1)
            return;

        int nameEnd = nameIndex + propertyName.Length;
        // A name followed by '(' is a method call, not a property use, and is left unchanged.
        if (LineScanner.NextNonSpaceChar(codeLine, nameEnd) == '(')
            return;

        string getter = AccessorNaming.GetterName(propertyName);
        string setter = AccessorNaming.SetterName(propertyName);
        int afterName = nameEnd;
        while (afterName < codeLine.Length && char.IsWhiteSpace(codeLine[afterName]))
            afterName++;

        string assignment = DotNetMemberCalls.AssignmentOperatorAt(codeLine, afterName);
        // Only a postfix "++" or "--" right after the name is seen; "+=" and the like are found
        // first as assignments.
        bool isIncrement = assignment.Length == 0 && (LineScanner.OccursAt(codeLine, afterName, "++", false, true) || LineScanner.OccursAt(codeLine, afterName, "--", false, true));

        if (assignment.Length > 0 || isIncrement)
        {
            // Compound operators and "++" read the old value, so they need the getter as well; a
            // plain "=" needs only the setter.
            if (!canWrite || (assignment != "=" && !canRead))
                return;

            string rest = codeLine.Substring(afterName + (isIncrement ? 2 : assignment.Length)).Trim();
            bool hasSemicolon = rest.EndsWith(';');
            string value = rest.TrimEnd(';').TrimEnd();
            // The whole rest of the line is taken as the value, so only a standalone statement is
            // rewritten. Cases left alone: a name inside brackets, text after "++", or "=" with no
            // value.
            if (BracketMatcher.NestingDepth(codeLine, nameIndex) > 0 || (isIncrement && value.Length > 0) || (!isIncrement && value.Length == 0))
            {
                ConversionNotes.Add(IssueID.AssignmentsWithinExpressionsNotConverted);
                return;
            }

            if (isIncrement || assignment != "=")
            {
                string instance = InstanceBefore(codeLine, nameIndex);
                // "++" gives '+', "-=" gives '-', and "??=" gives "??".
                string operation = isIncrement ? codeLine.Substring(afterName, 1) : assignment.Substring(0, assignment.Length - 1);
                string operand = isIncrement ? "1" : value;
                // For "obj.Count ??= 5" the value becomes "(obj.getCount() if obj.getCount() is
                // not None else 5)".
                if (operation == "??")
                    value = "(" + instance + getter + "() if " + instance + getter + "() is not None else " + operand + ")";
                else
                    value = instance + getter + "() " + operation + " " + (IsSingleOperand(operand) ? operand : "(" + operand + ")");
            }

            // The instance before nameIndex is kept, and everything after the name is replaced;
            // only a final ';' survives.
            codeLine = codeLine.Substring(0, nameIndex) + setter + "(" + value + ")" + (hasSemicolon ? ";" : "");
            index = nameIndex;
            endIndex = nameIndex + setter.Length;
            return;
        }

        if (!canRead)
            return;

        codeLine = codeLine.Substring(0, nameIndex) + getter + "()" + codeLine.Substring(nameEnd);
        index = nameIndex;
        // The span includes "()", so the caller goes on after the whole get call.
        endIndex = nameIndex + getter.Length + "()".Length;
    }

    /// <summary>
    /// Passes the argument (its ref or out keyword already removed) through a temporary RefObject or OutObject: the statement
    /// creating it goes before the line (into <paramref name="output"/>, or in front of the line itself, which then has
    /// <paramref name="shifted"/>), the assignment of its value back to the argument goes to <paramref name="insertedLines"/>
    /// (counted in <paramref name="lineOffset"/>) and the argument becomes the temporary. A parameter of the current method
    /// that is itself passed by ref or out is already such an object and is passed as it is.
    /// </summary>
    public static void ConvertRefOrOutArgument(ref string argument, string originalArgument, ref string codeLine, StringBuilder output, List<string> insertedLines, ref int lineOffset,
        bool isRef, bool isOut, out bool shifted, ref bool codeInserted, ConversionContext context)
    {
        shifted = false;
        string value = argument.Trim();
        if (value.Length == 0 || (!isRef && !isOut))
            return;

        string valueField = isRef ? LorriVik.HelperClasses.RefArgValueFieldName : LorriVik.HelperClasses.OutArgValueFieldName;
        // An argument that already reads the value field of a ref or out object is unwrapped, so
        // the object itself is passed on.
        if (StringExtensions.EndsWithOrdinal(value, "." + valueField))
        {
            argument = value.Substring(0, value.Length - valueField.Length - 1);
            return;
        }

        if (context != null && (context.RefParameterNames.Contains(value) || context.OutParameterNames.Contains(value)))
        {
            argument = value;
            return;
        }

        // Arguments that are not names, such as "a[i]", get the base name "Object".
        string baseName = IdentifierScanning.IsIdentifierOrDottedName(value) ? IdentifierScanning.IdentifierBefore(value, -1) : "Object";
        // A unique name keeps two temporaries made for the same variable in one scope apart.
        string tempName = KeywordMapper.UniqueName((isRef ? RefTempPrefix : OutTempPrefix) + baseName);
        string indentation = LineScanner.Indentation(codeLine);
        // A ref object starts with the argument's current value; an out object starts empty.
        string creation = tempName + " = " + (isRef ? LorriVik.HelperClasses.RefObjectClassName + "(" + value + ")" : LorriVik.HelperClasses.OutObjectClassName + "()");

        if (output != null)
        {
            // A line break goes only between entries, so the output never starts with a blank
            // line.
            output.Append((output.Length > 0 ? "\r\n" : "") + indentation + creation);
        }
        else
        {
            codeLine = indentation + creation + "\r\n" + codeLine;
            shifted = true;
        }

        codeInserted = true;
        HelperFunctions.DetermineIfHelperTextNeeded(isRef ? HelperNames.RefObject : HelperNames.OutObject);

        // The value is written back only to a target Python can assign: a name, a dotted name, or
        // an indexer with no call in it. "GetList()[0]" still gets a temporary but no write-back.
        if (insertedLines != null && IsAssignable(value))
        {
            insertedLines.Add(indentation + value + " = " + tempName + "." + valueField);
            lineOffset++;
        }

        argument = tempName;
    }

    /// <summary>The index of <paramref name="name"/> as a whole word between <paramref name="start"/> and <paramref name="end"/> (the last one); -1 if none.</summary>
    private static int FindName(string codeLine, string name, int start, int end)
    {
        int found = -1;
        int position = Math.Max(start, 0) - 1;
        // Whole-word matching keeps "Count" from being found inside "Counter".
        while ((position = LineScanner.IndexOf(codeLine, name, position + 1, true)) > -1 && position + name.Length <= Math.Min(end, codeLine.Length))
        {
            int after = position + name.Length;
            if ((position == 0 || !IdentifierScanning.IsIdentifierChar(codeLine[position - 1])) && (after >= codeLine.Length || !IdentifierScanning.IsIdentifierChar(codeLine[after])))
                found = position;
        }

        return found;
    }

    /// <summary>The instance the member at <paramref name="nameIndex"/> is accessed on, with its '.' ("obj."); "" if the member is not qualified.</summary>
    private static string InstanceBefore(string codeLine, int nameIndex)
    {
        int dot = nameIndex - 1;
        while (dot >= 0 && char.IsWhiteSpace(codeLine[dot]))
            dot--;

        if (dot < 0 || codeLine[dot] != '.')
            return "";

        string instance = LogicalOperands.TraverseLeft(codeLine, dot, Precedence.None).Trim();
        return instance.Length > 0 ? instance + "." : "";
    }

    private static bool IsSingleOperand(string expression)
    {
        // "(a + b)" is already enclosed end to end, so it gets no second pair of brackets.
        return IdentifierScanning.IsIdentifierOrDottedName(expression) || CSNumber.IsNumericLiteral(expression) || LineScanner.ClosingDelimiterIndex(expression, 0) == expression.Length - 1;
    }

    private static bool IsAssignable(string expression)
    {
        if (IdentifierScanning.IsIdentifierOrDottedName(expression))
            return true;

        return expression.EndsWith(']') && IdentifierScanning.IsIdentifierStart(expression.TrimStart('@')[0]) && expression.IndexOf('(') == -1;
    }
}
