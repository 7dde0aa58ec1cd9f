/*
 * Rewrites single C# declaration lines during conversion. TryConvertAutoPropertyToField turns a
 * one-line auto-property into a field declaration, reports the new line kind through a ref value
 * and adds readonly when no setter is written. TrySplitDeclarationAssignment breaks a chained
 * declaration-assignment into a declaration inserted into the line list plus the remaining
 * assignment. Both return false with the line untouched when a precondition fails.
 */
using System.Collections.Generic;

namespace CSharpToPythonLogic
{
    internal static partial class PropertyConversion
    {
        /// <summary>
        /// Traced with '    public int Count { get; }': the name before '{' is 'Count' and there is
        /// no 'set;', so the property counts as read-only. The matching '}' ends the line, so the
        /// text becomes '    public int Count;', and readonly is then added after the access
        /// modifier that GetAccessModifier finds. With '{ get; set; } = 5;' the initializer is
        /// kept, as in 'public int X = 5;'.
        /// </summary>
        public static bool TryConvertAutoPropertyToField(ref string line, ref LogicalLineKind cSkeleton_keepCSText, IReadOnlyList<string> usings)
        {
            int cSkeleton_index1 = line.IndexOf('{');
            if (cSkeleton_index1 > -1)
            {
                string cSkeleton_propName = IdentifierScanning.QualifiedIdentifierBefore(line.Substring(0, cSkeleton_index1).TrimEnd(), -1);
                // A dotted name, as in an explicit interface implementation, is left as a
                // property.
                if (cSkeleton_propName.IndexOf('.') > -1)
                    return false;
                else
                {
                    // If any entry returned for a using's namespace and type-argument count has a
                    // _g279 name equal to the property name, the property is not converted.
                    if (usings != null && usings.Count > 0)
                    {
                        foreach (string cSkeleton_usingEntry in usings)
                        {
                            string cSkeleton_neSpace, cSkeleton_className;
                            LineExpressions.SplitGenericType(cSkeleton_usingEntry, out cSkeleton_neSpace, out cSkeleton_className);
                            IReadOnlyList<TypeReferenceContext> cSkeleton_refTypeMembers = UserSymbolTable._g2258._g2529(cSkeleton_neSpace, TypeArgumentLists.Count(cSkeleton_className));
                            if (cSkeleton_refTypeMembers != null)
                            {
                                foreach (TypeReferenceContext cSkeleton_refTypeMember in cSkeleton_refTypeMembers)
                                {
                                    if (cSkeleton_refTypeMember._g279._name == cSkeleton_propName)
                                        return false;
                                }
                            }
                        }
                    }

                    // Read-only means the line lacks 'set;'; 'private set;' still contains it, so
                    // such a property gets no readonly.
                    bool cSkeleton_readOnlyProp = StringExtensions._g843(line, "set;") == -1;

                    // Without a matching '}' on this same line, as with accessors spread over
                    // several lines, nothing is converted.
                    int cSkeleton_index2 = BracketMatcher.FindClose(line, cSkeleton_index1);
                    string cSkeleton_remainingAfterPropGetter;
                    if (cSkeleton_index2 > -1)
                    {
                        if (cSkeleton_index2 < line.Length - 1)
                            cSkeleton_remainingAfterPropGetter = line.Substring(cSkeleton_index2 + 1).TrimStart();
                        else
                            cSkeleton_remainingAfterPropGetter = "";
                    }
                    else
                        return false;

                    // Anything after the accessor block, such as '= 5;', stays after the
                    // declaration; otherwise a ';' closes it.
                    if (cSkeleton_remainingAfterPropGetter.Length > 0)
                        line = line.Substring(0, cSkeleton_index1).TrimEnd() + " " + cSkeleton_remainingAfterPropGetter;
                    else
                        line = line.Substring(0, cSkeleton_index1).TrimEnd() + ";";

                    // The caller learns through this ref value that the line is now a field
                    // declaration.
                    cSkeleton_keepCSText = LogicalLineKind.FieldDeclaration;
                    
                    // A field cannot carry override, so the first 'override ' is removed.
                    int m  = LineScanner.IndexOfWord(line, "override ", 0, true);
                    if (m > -1)
                        line = line.Remove(m, "override ".Length);
                    // The readonly test avoids adding the keyword twice; a line without an access
                    // modifier gets 'private readonly ' after its indentation.
                    if (cSkeleton_readOnlyProp && StringExtensions._g843(line, "readonly") == -1)
                    {
                        string cSkeleton_keyword = LogicHeaders.GetAccessModifier(line);
                        if (cSkeleton_keyword.Length > 0)
                            line = LineScanner.ReplaceWord(line, cSkeleton_keyword, cSkeleton_keyword + " readonly", false, true);
                        else
                            line = LineScanner.Indentation(line) + "private readonly " + line.TrimStart();
                    }
                    return true;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Splits a chained assignment such as 'int a = b = 5;' into 'int a = b;' and 'b = 5;'. The
        /// last '=' and the one before it must both be plain assignments, not part of '==', '!=',
        /// '&lt;=' or '&gt;=', and not inside braces. The operand before the last '=', as
        /// OperandBefore returns it, must also pass the type checks below. Interface members and
        /// block-opening lines are skipped.
        /// </summary>
        public static bool TrySplitDeclarationAssignment(ref string line, List<string> lines, int cSkeleton_i, ref int cSkeleton_i2, bool cSkeleton_isInterface)
        {
            if (!cSkeleton_isInterface && line.IndexOf('=') > -1 && !LineBlocks.OpensBlock(line, (IReadOnlyList<string>)lines, cSkeleton_i))
            {
                int cSkeleton_index1 = LineScanner.LastIndexOfWord(line, '=', -1);
                if (cSkeleton_index1 > -1)
                {
                    if (!BracketMatcher.IsInside(line, cSkeleton_index1, BracketType.Curly))
                    {
                        char c = line[cSkeleton_index1 - 1];
                        if (c != '=' && c != '!' && c != '<' && c != '>')
                        {
                            int eqIndex = LineScanner.LastIndexOfWord(line, '=', cSkeleton_index1 - 1);
                            if (eqIndex > -1)
                            {
                                if (!BracketMatcher.IsInside(line, eqIndex, BracketType.Curly))
                                {
                                    char c2 = line[eqIndex - 1];
                                    if (c2 != '=' && c2 != '!' && c2 != '<' && c2 != '>')
                                    {
                                        string dtString = LineExpressions.OperandBefore(line, cSkeleton_index1, Precedence.None).Trim();
                                        if (dtString.Length > 0)
                                        {
                                            bool typeFound = false;
                                            // For an array operand the trailing bracket group is
                                            // cut off and the base type must satisfy either
                                            // symbol-table check; otherwise typeFound takes
                                            // HasPropertyValue's out flag, and only when that call
                                            // returns true.
                                            if (dtString.EndsWith(']'))
                                            {
                                                int cSkeleton_bracketIndex = BracketMatcher.FindOpenBeforeIndexGroups(dtString, dtString.Length - 1);
                                                string cSkeleton_arrBaseType;
                                                if (cSkeleton_bracketIndex > -1)
                                                    cSkeleton_arrBaseType = dtString.Substring(0, cSkeleton_bracketIndex).TrimEnd();
                                                else
                                                    cSkeleton_arrBaseType = dtString;
                                                typeFound = UserSymbolTable._g2258._g162(cSkeleton_arrBaseType) || UserSymbolTable._g2258.Copyright_LorriVik_g2536(cSkeleton_arrBaseType);
                                            }
                                            else
                                            {
                                                if (HelperMethodsDeclAndRef.HasPropertyValue(dtString, out bool cSkeleton_isCSType))
                                                    typeFound = cSkeleton_isCSType;
                                            }
                                            if (typeFound)
                                            {
                                                // The declaration is inserted just after position
                                                // cSkeleton_i2 at LineScanner.CurrentIndentation,
                                                // and the caller sees cSkeleton_i2 advanced by one.
                                                // The rewritten line keeps its own indentation.
                                                cSkeleton_i2++;
                                                lines.Insert(cSkeleton_i2, LineScanner.CurrentIndentation + line.Substring(0, cSkeleton_index1).Trim() + ";");
                                                line = LineScanner.Indentation(line) + line.Substring(eqIndex + 1).TrimStart();
                                                return true;
                                            }
                                        } 
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
