/*
 * Describes one C# operator or cast declared on a type, and rewrites uses of it inside a line of
 * source text into method-call form for Python output. The constructors fill the operator member
 * name, the extension flag and the base type from CSharpOperatorInfo; for an explicit cast, they
 * work from the cast target text instead. A caller that has found the declared name in the text
 * calls ConvertToPython for casts, ConvertUnaryOperator for prefix or postfix uses, or
 * ConvertBinaryOperator for infix uses, and passes positions into the text. When IsOperator is
 * true the rewrite has the static form typeName.Operator(operands); otherwise it has the instance
 * form operand.Operator(...). Each method edits the string through ref, and the two operator
 * methods return whether they rewrote anything.
 */
using System;
using System.Collections.Generic;

namespace CSharpToPythonLogic;

internal sealed class CSharpDeclaration
{
    /// <summary>
    /// Holds the cast target text exactly as written; only the cast constructor sets it, and
    /// ConvertToPython uses it to find the '(target)' text before the operand.
    /// </summary>
    private readonly string _originalOperator;
    
    public CSharpOperatorDeclarationType OperatorType { get; }
    /// <summary>
    /// Selects the call form of every rewrite: true gives typeName.Operator(...), false gives
    /// operand.Operator(...).
    /// </summary>
    public bool IsOperator { get; }
    public TypeClassification OperatorClassification { get; }
    public string Operator { get; }
    /// <summary>
    /// Operand type filters set only by the constructor that takes them; while they are null,
    /// ConvertBinaryOperator accepts operands of any type.
    /// </summary>
    public string LeftOperandTypeName { get; }
    public string RightOperandTypeName { get; }
    public bool IsExtensionDeclaration { get; }
    public MethodBaseType BaseType { get; }

    /// <summary>
    /// Builds a declaration for a known operator kind; the name, extension flag and base type come
    /// from CSharpOperatorInfo, and both operand type filters stay null.
    /// </summary>
    public CSharpDeclaration(CSharpOperatorDeclarationType declarationType)
    {
        OperatorType = declarationType;
        Operator = CSharpOperatorInfo.GetOperator(OperatorType);
        IsOperator = true;
        IsExtensionDeclaration = CSharpOperatorInfo.IsExtensionDeclaration(declarationType);
        BaseType = CSharpOperatorInfo.GetMethodBaseType(declarationType);
    }

    /// <summary>
    /// Like the constructor above, but it always marks the declaration as an extension and records
    /// the operand type names that ConvertBinaryOperator checks the extracted operands against.
    /// </summary>
    public CSharpDeclaration(CSharpOperatorDeclarationType declarationType, string leftOperandTypeName, string rightOperandTypeName)
    {
        OperatorType = declarationType;
        Operator = CSharpOperatorInfo.GetOperator(OperatorType);
        IsExtensionDeclaration = true;
        BaseType = CSharpOperatorInfo.GetMethodBaseType(declarationType);
        IsOperator = true;
        LeftOperandTypeName = leftOperandTypeName;
        RightOperandTypeName = rightOperandTypeName;
    }
    
    /// <summary>
    /// Builds an explicit-cast declaration from the target type text op; Operator becomes a member
    /// name derived from op, while BaseType and IsExtensionDeclaration keep their default values.
    /// </summary>
    public CSharpDeclaration(string op)
    {
        OperatorType = CSharpOperatorDeclarationType.OpExplicitCast;
        Operator = CSharpOperatorInfo.GetOperatorCastAsMemberName(op);
        _originalOperator = op;
        OperatorClassification = CSharpDeclarationAnalysis.GetTypeClassification(op);
        IsOperator = true;
    }

    /// <summary>
    /// Builds a declaration with a given member name; isBinary sets IsOperator, so passing false
    /// selects the instance-call form in the convert methods.
    /// </summary>
    public CSharpDeclaration(CSharpOperatorDeclarationType declarationType, string op, bool isBinary)
    {
        OperatorType = declarationType;
        Operator = op;
        IsOperator = isBinary;
        IsExtensionDeclaration = CSharpOperatorInfo.IsExtensionDeclaration(declarationType);
        BaseType = CSharpOperatorInfo.GetMethodBaseType(declarationType);
    }
    
    /// <summary>
    /// Rewrites an explicit cast: when the text just before operatorIndex ends with '(' + target +
    /// ')', the span from the start of that cast up to nameStartIndex is replaced with
    /// name.Operator(type). operatorIndex and nameStartIndex are passed by ref but left unchanged.
    /// </summary>
    public void ConvertToPython(ref string declaration, string name, string type, ref int operatorIndex, ref int nameStartIndex)
    {
        if (OperatorType == CSharpOperatorDeclarationType.OpExplicitCast)
        {
            // operatorIndex must be positive so that operatorIndex - 1 is a valid position to test
            // for the cast text.
            if (operatorIndex > 0)
            {
                {
                    string castString = "(" + _originalOperator + ")";
                    if (StringHelper.MatchesEndingAt(declaration, operatorIndex - 1, castString, true, true))
                    {
                        int kwPosition = OmniString.PositionOfTextEndingAt(declaration, castString, operatorIndex - 1);
                            declaration = OmniString.ReplaceRange(declaration, kwPosition, nameStartIndex - kwPosition, name + "." + Operator + "(" + type + ")");
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Handles a unary operator whose text is name. When nameFollowsIndex is true, the operator
    /// sits just before identifierPosition (prefix form), and the span from the operator to
    /// lastIndex is replaced with the call. Otherwise only ++ and -- are handled, as postfix
    /// operators found at lastIndex. Returns true when value was rewritten or a line was inserted
    /// into conversionLines.
    /// </summary>
    public bool ConvertUnaryOperator(ref string value, string name, bool nameFollowsIndex, string typeName, string operand, List<string> conversionLines, ref int converted, int identifierPosition, int lastIndex)
    {
        if (nameFollowsIndex && StringHelper.MatchesEndingAt(value, identifierPosition - 1, name, true, true))
        {
            // it's followed by a '.' or '[' or '->'
            char ch = StringHelper.CharAt(value, lastIndex);
                // A following member access, index or '->' means the operator applies to a longer
                // expression, so the text is left unchanged.
                if (ch == '.' || ch == '[' || (ch == '-' && StringHelper.MatchesAt(value, lastIndex, "->", true, true)))
            {
                return false;
            }
            
            int extensionPosition = OmniString.PositionOfTextEndingAt(value, name, identifierPosition - 1);
                if (IsOperator)
                {
                    // Example: with name '-', typeName V, operand a and IsOperator true, '-a'
                    // becomes 'V.' + Operator + '(a)'.
                    value = OmniString.ReplaceRange(value, extensionPosition, lastIndex - extensionPosition, typeName + "." + Operator + "(" + operand + ")");
            }
            else
            {
                value = OmniString.ReplaceRange(value, extensionPosition, lastIndex - extensionPosition, operand + "." + Operator + "()");
            }
            return true;
        }
        // Postfix form: only increment and decrement are handled, and only when the caller
        // supplied conversionLines to receive added statements.
        if (OperatorType == CSharpOperatorDeclarationType.OpDecrement || OperatorType == CSharpOperatorDeclarationType.OpIncrement)
        {
            if (StringHelper.MatchesAt(value, lastIndex, name, true, true) && conversionLines != null)
            {
                int kwPosition = OmniString.PositionOfTextAt(value, name, lastIndex);
                // If removing the operator leaves just the operand (ignoring spaces and a trailing
                // ';'), the statement is a bare increment such as 'a++;', so the whole line is
                // replaced with a call statement that keeps the original indentation.
                if (value.Remove(kwPosition, name.Length).Trim().TrimEnd(';') == operand)
                {
                    // 'value' + '--' or '++'
                    if (IsOperator)
                    {
                        value = StringHelper.IndentationOf(value) + typeName + "." + Operator + "(" + operand + ");";
                    }
                    else
                    {
                        value = StringHelper.IndentationOf(value) + operand + "." + Operator + "();";
                    }
                    return true;
                }
                else
                {
                    // is it a for loop (or the beginning of one) ?
                    if (StringHelper.MatchesAt(value, 0, "for", true, true) && StringHelper.NonSpaceCharAtOrBefore(value, identifierPosition - 1) == ';')
                    {
                        int afterValuePosition = kwPosition + name.Length;
                        if (IsOperator)
                        {
                            value = OmniString.ReplaceRange(value, identifierPosition, afterValuePosition - identifierPosition, typeName + "." + Operator + "(" + operand + ")");
                        }
                        else
                        {
                            value = OmniString.ReplaceRange(value, identifierPosition, afterValuePosition - identifierPosition, operand + "." + Operator + "()");
                        }
                        return true;
                    }
                    
                    string temp = value.TrimStart();
                    // A postfix call inside an if, else if, while or for line cannot be moved to a
                    // separate line, so a problem comment is recorded and nothing is converted.
                    if (StringHelper.MatchesAt(temp, 0, "if", false, true) ||
                        StringHelper.MatchesAt(temp, 0, "else if", false, true) ||
                        StringHelper.MatchesAt(temp, 0, "while", false, true) ||
                        StringHelper.MatchesAt(temp, 0, "for", false, true))
                    {
                        CSharpConverter.AddCommentAboutUntranslatedCStatement(ConversionProblem.CallsToPostIncrementAndPostIncrementInControlStatements);
                        return false;
                    }
                    // Otherwise the operator is dropped from the line and the call is inserted
                    // into conversionLines at the incremented counter; converted is shared through
                    // ref, so each further insertion lands one slot later.
                    converted++;
                    int i = converted;
                    // remove the post-fix operator and add the equivalent call as a separate line
                    value = value.Remove(kwPosition, name.Length);

                    string s;
                    if (IsOperator)
                    {
                        s = StringHelper.Indent + typeName + "." + Operator + "(" + operand + ");";
                    }
                    else
                    {
                        s = StringHelper.Indent + operand + "." + Operator + "();";
                    }
                    
                    conversionLines.Insert(i, s);
                    
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Rewrites an infix use of a binary operator. When nameFollowsIndex is true, the operator
    /// precedes identifierPosition, operand is the right side, and the left expression is extracted
    /// before the operator. Otherwise the operator follows lastIndex, operand is the left side, and
    /// the right expression is extracted after it. In both cases the whole 'left op right' span is
    /// replaced with one call.
    /// </summary>
    public bool ConvertBinaryOperator(ref string value, string name, bool nameFollowsIndex, string typeName, string operand, int identifierPosition, int lastIndex)
    {
        if (nameFollowsIndex)
        {
            if (identifierPosition > 0 && StringHelper.MatchesEndingAt(value, identifierPosition - 1, name, true, true) && IsOperator)
            {
                bool proceed = true;
                if (lastIndex < value.Length)
                {
                    // it's followed by a '(' or '.' or '['
                    char ch = StringHelper.CharAt(value, lastIndex);
                        // A '(', '.' or '[' after the operand means it is part of a larger call,
                        // member access or index expression, so the operand is not used as the
                        // right side.
                        if (ch == '(' || ch == '.' || ch == '[')
                        {
                        proceed = false;
                    }
                }
                if (proceed)
                {
                    int position = OmniString.PositionOfTextEndingAt(value, name, identifierPosition - 1); // operator start
                    
                    string toConvertName = ExpressionInfo.ExtractExpressionBefore(value, position, BaseType);
                    // When a left operand type was declared, a left expression whose split name,
                    // type and value does not refer to that type is not converted.
                    if (LeftOperandTypeName != null && CSharpDeclarationAnalysis.SplitTypeArgumentIntoNameTypeAndValue(toConvertName, out string leftName, out string leftType, out string leftValue, false, false) && !CSharpDeclarationAnalysis.IsTypeReferenceOfParentDeclarationType(leftName + leftType + leftValue, LeftOperandTypeName))
                    {
                        return false; // not match with specified type
                    }
                    
                    // For the enum's default operator kind, a keyword on the left is not treated
                    // as an operand.
                    if (OperatorType == default && CSharpDeclarationAnalysis.IsKeyword(toConvertName.Trim()))
                    {
                        return false;
                    }

                    if (toConvertName.Length > 0)
                    {
                        if (OperatorType == CSharpOperatorDeclarationType.OpEquality || OperatorType == CSharpOperatorDeclarationType.OpInequality)
                        {
                            // Comparisons with the literal null stay as written.
                            if (toConvertName.Trim() == "null")
                            {
                                return false;
                            }
                        }

                        int kwPosition = OmniString.PositionOfTextEndingAt(value, toConvertName, position - 1);
                        // The replaced span runs from the start of the left expression to the end
                        // of operand. Example: value 'a + b', name '+', operand 'b' at
                        // identifierPosition 4 gives left 'a' at 0 and a span of length 5, so
                        // value becomes typeName.Operator(a, b).
                        int toConvertNameLast = identifierPosition + operand.Length;
                        
                        string converted;
                        if (IsOperator)
                        {
                            converted = typeName + "." + Operator + "(" + toConvertName.Trim() + ", " + operand + ")";
                        }
                        else
                        {
                            converted = operand + "." + Operator + "(" + toConvertName.Trim() + ")";
                        }
                        
                        value = OmniString.ReplaceRange(value, kwPosition, toConvertNameLast - kwPosition, converted);
                        
                        return true;
                    }
                }
            }
        }
        else if (OmniString.StartsWith(value.Substring(lastIndex).TrimStart(), name))
        {
            // For arithmetic, bitwise and shift operators, when
            // ExpressionInfo.CheckForExtensionBinaryOperation returns true, this method returns
            // false and leaves any change to value to that call.
            switch (OperatorType)
            {
                case CSharpOperatorDeclarationType.OpAddition:
                case CSharpOperatorDeclarationType.OpBitwiseAnd:
                case CSharpOperatorDeclarationType.OpBitwiseOr:
                case CSharpOperatorDeclarationType.OpDivision:
                case CSharpOperatorDeclarationType.OpExclusiveOr:
                case CSharpOperatorDeclarationType.OpLeftShift:
                case CSharpOperatorDeclarationType.OpModulus:
                case CSharpOperatorDeclarationType.OpMultiply:
                case CSharpOperatorDeclarationType.OpRightShift:
                case CSharpOperatorDeclarationType.OpSubtraction:
                    // 'value' operator 'name'
                    if (ExpressionInfo.CheckForExtensionBinaryOperation(ref value, operand, name, lastIndex))
                    {
                        return false;
                    }
                    break;
            }

            int endPosition = OmniString.PositionOfTextAt(value, name, lastIndex) + name.Length;

            bool asteriskRemoved;
            // A '*' directly after the operator is removed, and the flag lets a later step strip
            // the parentheses around the right expression.
            if (endPosition < value.Length && StringHelper.CharAt(value, endPosition) == '*')
            {
                // remove a '*' directly following the operator
                int tempi = value.IndexOf('*', endPosition);
                value = value.Remove(tempi, 1);
                asteriskRemoved = true;
            }
            else
            {
                asteriskRemoved = false;
            }

            string toConvertName = ExpressionInfo.ExtractExpressionAfter(value, endPosition - 1, BaseType);
            
            if (RightOperandTypeName != null && CSharpDeclarationAnalysis.SplitTypeArgumentIntoNameTypeAndValue(toConvertName, out string rightName, out string rightType, out string rightValue, false, false) && !CSharpDeclarationAnalysis.IsTypeReferenceOfParentDeclarationType(rightName + rightType + rightValue, RightOperandTypeName))
            {
                return false; // not match with specified type
            }
            
            if (OperatorType == default && CSharpDeclarationAnalysis.IsKeyword(toConvertName.Trim()))
            {
                return false;
            }

            if (toConvertName.Length > 0)
            {
                // When a '*' was removed and the right expression is exactly one parenthesised
                // group, the outer parentheses are removed from both the extracted expression and
                // value, so the call argument has no extra brackets.
                if (asteriskRemoved && StringHelper.MatchesAt(toConvertName, 0, '(', true) && StringHelper.MatchesEndingAt(toConvertName, toConvertName.Length - 1, ')', true))
                {
                    int openParenthesis = value.IndexOf('(', endPosition - 1);
                    int closeParenthesis = BracketMatching.FindClosingParenthesis(value, openParenthesis);
                    if (1 + closeParenthesis - openParenthesis == toConvertName.AsSpan().Trim().Length)
                    {
                        int innerOpen = toConvertName.IndexOf('(');
                        int innerClose = toConvertName.LastIndexOf(')');
                        toConvertName = toConvertName.Remove(innerClose, 1);
                        toConvertName = toConvertName.Remove(innerOpen, 1);
                        value = value.Remove(closeParenthesis, 1);
                        value = value.Remove(openParenthesis, 1);
                    }
                }
                
                if (OperatorType == CSharpOperatorDeclarationType.OpEquality || OperatorType == CSharpOperatorDeclarationType.OpInequality)
                {
                    if (toConvertName.Trim() == "null")
                    {
                        return false;
                    }
                }

                // toConvertNameLast is the index of the last character of the right expression,
                // which is why the replaced length adds 1.
                int toConvertNameLast = OmniString.PositionOfTextAt(value, toConvertName, endPosition) + toConvertName.Length - 1;

                string original;
                if (IsOperator)
                {
                    original = typeName + "." + Operator + "(" + operand + ", " + toConvertName.Trim() + ")";
                }
                else
                {
                    original = operand + "." + Operator + "(" + toConvertName.Trim() + ")";
                }
                
                // Example: value 'a + b', operand 'a' at identifierPosition 0, name '+' gives
                // right 'b' ending at 4, a length of 5, and the result typeName.Operator(a, b).
                value = OmniString.ReplaceRange(value, identifierPosition, 1 + toConvertNameLast - identifierPosition, original);
                return true;
            }
        }
        return false;
    }
}
