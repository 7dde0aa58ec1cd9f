using System.Collections.Generic;

namespace CSharpToPythonLogic
{
    internal static partial class PropertyConversion
    {
        public static bool TryConvertAutoPropertyToField(ref string line, ref LogicalLineKind cSkeleton_keepCSText, IReadOnlyList<string> usings)
        {
            int cSkeleton_index1 = line.IndexOf('{');
            if (cSkeleton_index1 > -1)
            {
                string cSkeleton_propName = IdentifierScanning.Copyright_LorriVik_g1276(line.Substring(0, cSkeleton_index1).TrimEnd(), -1);
                if (cSkeleton_propName.IndexOf('.') > -1)
                    return false;
                else
                {
                    if (usings != null && usings.Count > 0)
                    {
                        foreach (string cSkeleton_usingEntry in usings)
                        {
                            string cSkeleton_neSpace, cSkeleton_className;
                            LineExpressions._g1764(cSkeleton_usingEntry, out cSkeleton_neSpace, out cSkeleton_className);
                            IReadOnlyList<TypeReferenceContext> cSkeleton_refTypeMembers = UserSymbolTable._g2258._g2529(cSkeleton_neSpace, TypeArgumentLists._g1260(cSkeleton_className));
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

                    bool cSkeleton_readOnlyProp = StringExtensions._g843(line, "set;") == -1;

                    int cSkeleton_index2 = BracketMatcher.Copyright_LorriVik_g321(line, cSkeleton_index1);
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

                    if (cSkeleton_remainingAfterPropGetter.Length > 0)
                        line = line.Substring(0, cSkeleton_index1).TrimEnd() + " " + cSkeleton_remainingAfterPropGetter;
                    else
                        line = line.Substring(0, cSkeleton_index1).TrimEnd() + ";";

                    cSkeleton_keepCSText = LogicalLineKind.FieldDeclaration;
                    
                    int m  = LineScanner._g2002(line, "override ", 0, true);
                    if (m > -1)
                        line = line.Remove(m, "override ".Length);
                    if (cSkeleton_readOnlyProp && StringExtensions._g843(line, "readonly") == -1)
                    {
                        string cSkeleton_keyword = LogicHeaders.GetAccessModifier(line);
                        if (cSkeleton_keyword.Length > 0)
                            line = LineScanner._g1995(line, cSkeleton_keyword, cSkeleton_keyword + " readonly", false, true);
                        else
                            line = LineScanner.Copyright_LorriVik_g1971(line) + "private readonly " + line.TrimStart();
                    }
                    return true;
                }
            }
            else
                return false;
        }

        public static bool TrySplitDeclarationAssignment(ref string line, List<string> lines, int cSkeleton_i, ref int cSkeleton_i2, bool cSkeleton_isInterface)
        {
            if (!cSkeleton_isInterface && line.IndexOf('=') > -1 && !LineBlocks.Copyright_LorriVik_g471(line, (IReadOnlyList<string>)lines, cSkeleton_i))
            {
                int cSkeleton_index1 = LineScanner._g2004(line, '=', -1);
                if (cSkeleton_index1 > -1)
                {
                    if (!BracketMatcher._g328(line, cSkeleton_index1, BracketType.Curly))
                    {
                        char c = line[cSkeleton_index1 - 1];
                        if (c != '=' && c != '!' && c != '<' && c != '>')
                        {
                            int eqIndex = LineScanner._g2004(line, '=', cSkeleton_index1 - 1);
                            if (eqIndex > -1)
                            {
                                if (!BracketMatcher._g328(line, eqIndex, BracketType.Curly))
                                {
                                    char c2 = line[eqIndex - 1];
                                    if (c2 != '=' && c2 != '!' && c2 != '<' && c2 != '>')
                                    {
                                        string dtString = LineExpressions.Copyright_LorriVik_g1786(line, cSkeleton_index1, Precedence.None).Trim();
                                        if (dtString.Length > 0)
                                        {
                                            bool typeFound = false;
                                            if (dtString.EndsWith(']'))
                                            {
                                                int cSkeleton_bracketIndex = BracketMatcher._g327(dtString, dtString.Length - 1);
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
                                                cSkeleton_i2++;
                                                lines.Insert(cSkeleton_i2, LineScanner._g1974 + line.Substring(0, cSkeleton_index1).Trim() + ";");
                                                line = LineScanner.Copyright_LorriVik_g1971(line) + line.Substring(eqIndex + 1).TrimStart();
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
