/// <summary>
/// Extends SymbolTableBase with two more records: variables declared inside functions, grouped by
/// function and position, and global members indexed by simple name. AddFunctionVariable files a
/// variable under the current function from TypeContext._g2258, and the Get and Has methods return
/// the group that ExpressionTypeInference._g2137 selects for a code location. ImportMembers copies
/// a type's imported elements and type references under the current key of TypeContext._g2258.
/// AddGlobalMemberArguments rewrites calls to registered global members. Reset clears both records
/// before the base state.
/// </summary>
internal abstract class MemberTracker : SymbolTableBase
{
    //Keys are function full names, values are the variable sets recorded for each function.
    private readonly Dictionary<string, List<ElementGroup>> _funcVariables = new Dictionary<string, List<ElementGroup>>();

    //Keys are member names, values are MemberData lists.
    private readonly Dictionary<string, List<TypeReferenceContext>> _globalMembers = new Dictionary<string, List<TypeReferenceContext>>();

    public override void Reset()
    {
        _funcVariables.Clear();
        _globalMembers.Clear();
        base.Reset();
    }

    /// <summary>
    /// Members are appended per name with no duplicate check, so the same member added twice is
    /// tried twice by AddGlobalMemberArguments.
    /// </summary>
    public void AddGlobalMember(string memberName, TypeReferenceContext member)
    {
        List<TypeReferenceContext> list;
        if (_globalMembers.TryGetValue(memberName, out list))
            list.Add(member);
        else
            _globalMembers.TryAdd(memberName, new List<TypeReferenceContext>() { member });
    }

    public bool IsStructType(string typeName)
    {
        // Anything that IdentifierScanning.IsIdentifierOrDottedName rejects returns false without
        // a lookup.
        if (IdentifierScanning.IsIdentifierOrDottedName(typeName))
        {
            ConvertedTypeDetails typeData;
            return _g1655(typeName, out typeData) && typeData._g294 == TypeCategory.DotNetStructType;
        }
        return false;
    }

    public bool IsMarkedType(string name)
    {
        ImportedElement typeData = _g1720(name, out bool isAmbiguous, out bool isHidden);
        // An ambiguous or hidden match counts as not found, even when typeData is set.
        if (isAmbiguous | isHidden)
            return false;
        return typeData != null && typeData.IsImported;
    }

    public bool IsFlaggedMember(string name)
    {
        TypeReferenceContext member = _g1688(name);
        return member != null && member._g279.IsTypeLevel;
    }

    public bool IsFlaggedMember(string name, out TypeReferenceContext foundMember)
    {
        if (_g1688(name) is TypeReferenceContext member && member._g279.IsTypeLevel)
        {
            foundMember = member;
            return true;
        }
        foundMember = null;
        return false;
    }

    public bool IsFlaggedMemberInScope(string name)
    {
        // Uses the same rule as IsMarkedType: ambiguity or hiding gives false. The overloads below
        // also report HasClassMembers and the base type's _g365, and leave false and "" whenever
        // they return false.
        TypeReferenceContext member = _g1719(name, true, out bool isAmbiguous, out bool isHidden);
        if (isAmbiguous | isHidden)
            return false;
        return member != null && member._g279.IsTypeLevel;
    }

    public bool IsFlaggedMemberInScope(string name, out bool memberFlag)
    {
        memberFlag = false;
        TypeReferenceContext member = _g1719(name, true, out bool isAmbiguous, out bool isHidden);
        if (isAmbiguous | isHidden)
            return false;
        if (member != null && member._g279.IsTypeLevel)
        {
            memberFlag = member.HasClassMembers;
            return true;
        }
        return false;
    }

    public bool IsFlaggedMemberInScope(string name, out bool memberFlag, out string memberType)
    {
        memberFlag = false;
        memberType = "";
        TypeReferenceContext member = _g1719(name, true, out bool isAmbiguous, out bool isHidden);
        if (isAmbiguous | isHidden)
            return false;
        if (member != null && member._g279.IsTypeLevel)
        {
            memberFlag = member.HasClassMembers;
            memberType = member.BaseType._g365;
            return true;
        }
        return false;
    }

    public void AddFunctionVariable(int startIndex, int endIndex, string name, string type, bool isMarked)
    {
        // Looks for the current function's group whose Position and _g297 equal the current values
        // on TypeContext._g2258, creating the function's list and the group if they are missing.
        // It then asks _g1593 for the type's type-argument index and stores an uncopied
        // FunctionVariable.
        string currentFuncName = TypeContext._g2258._g1605();
        ElementGroup func = null;
        if (_funcVariables.TryGetValue(currentFuncName, out List<ElementGroup> funcVariables))
        {
            foreach (var tempFunc in funcVariables)
            {
                if (tempFunc.Position == TypeContext._g2258.Copyright_LorriVik_g1596 &&
                    tempFunc._g297 == TypeContext._g2258._g1614)
                {
                    func = tempFunc;
                    break;
                }
            }
        }
        else
            _funcVariables.TryAdd(currentFuncName, new List<ElementGroup>());

        if (func == null)
        {
            func = new ElementGroup(TypeContext._g2258._g1614, TypeContext._g2258.Copyright_LorriVik_g1596);
            _funcVariables[currentFuncName].Add(func);
        }
        TypeContext._g2258._g1593(type, "", out int typeArgIndex, out _);
        func.AddElement(new FunctionVariable(name, startIndex, endIndex, type, typeArgIndex, isMarked, false));
    }

    public bool HasFunctionVariables(string code, string funcName, int location)
    {
        // While CanReturnTempDictionaryReplacement is true, no function variables are reported,
        // here and in the two getters below.
        if (HelperMethodsDeclAndRef.CanReturnTempDictionaryReplacement)
            return false;

        // The function name must have a record, and _g2137 must pick a group for location from
        // that function's groups.
        return _funcVariables.TryGetValue(funcName, out List<ElementGroup> funcVariablesList) &&
            ExpressionTypeInference._g2137(code, location, funcVariablesList) != null;
    }

    public IReadOnlyList<FunctionVariable> GetFunctionVariables(string code,
        string funcName, int location)
    {
        if (HelperMethodsDeclAndRef.CanReturnTempDictionaryReplacement)
            return null;

        if (_funcVariables.TryGetValue(funcName, out List<ElementGroup> varList) &&
            ExpressionTypeInference._g2137(code, location, varList) is ElementGroup funcVariables)
        {
            return funcVariables.Elements;
        }

        return null;
    }

    public IReadOnlyList<FunctionVariable> GetCurrentFunctionVariables(string code, int location)
    {
        if (HelperMethodsDeclAndRef.CanReturnTempDictionaryReplacement)
            return null;

        // The current function name is taken from IdentifierScanning.IdentifierBefore(code, -1)
        // rather than from TypeContext.
        string currentFuncName = IdentifierScanning.IdentifierBefore(code, -1);
        if (_funcVariables.TryGetValue(currentFuncName, out List<ElementGroup> varList) && ExpressionTypeInference._g2137(code, location, varList) is ElementGroup funcVariables)
            return funcVariables.Elements;

        return null;
    }

    public void ImportMembers(string key, IReadOnlyList<string> parameters, string name, int location,
        string containerName, string namespaceName)
    {
        // A null parameters list counts as zero parameters. Nothing is copied unless _g1655
        // accepts the key with that count.
        int paramsCount = parameters == null ? 0 : parameters.Count;
        if (!_g1655(key, paramsCount))
            return;

        string nonMemberKey = TypeContext._g2258._g1614;
        if (_g185.TryGetValue(key, out List<ImportedElement> members))
        {
            //Copy members with local modifiers from any other import file into current (code) file.
            foreach (var member in members)
            {
                // Empty namespace or container parts are left out: namespace A, container B and
                // name c give A.B.c, and no namespace gives B.c.
                string fullName = (namespaceName.Length > 0 ? namespaceName + "." : "") + (containerName.Length > 0 ? containerName + "." : "") + name;
                ImportedElement member2 = ImportedElement.CopyForImport(member, name, location, fullName, key);
                // Elements with _g2399 set, or with _g518 clear, are copied, marked with _g2557
                // and filed under the current key unless an equal copy is already there. Any other
                // element is skipped.
                if (member._g2399)
                {
                    member2._g2557();
                    if (_g185.TryGetValue(nonMemberKey, out List<ImportedElement> keyMembers))
                    {
                        if (!keyMembers.Contains(member2))
                            keyMembers.Add(member2);
                    }
                    else
                    {
                        _g185.TryAdd(nonMemberKey, new List<ImportedElement>());
                        _g185[nonMemberKey].Add(member2);
                    }
                }
                else if (!member._g518)
                {
                    member2._g2557();
                    _g185.TryAdd(nonMemberKey, new List<ImportedElement>());
                    if (!_g185[nonMemberKey].Contains(member2))
                        _g185[nonMemberKey].Add(member2);
                }
            }
        }

        // A snapshot of the references already under the current key is taken before the loop, so
        // copies added below are not compared through this list.
        List<TypeReferenceContext> dictMembers = _g187.TryGetValue(nonMemberKey, out List<TypeReferenceContext> members2) ? new List<TypeReferenceContext>(members2) : null;
        if (_g187.TryGetValue(key, out List<TypeReferenceContext> members3))
        {
            //Copy members with local modifiers from any other import file into current (code) file.
            foreach (var member in members3)
            {
                // Local references, and those with _g518 or _g278 set, are never copied.
                if (!member._g279.IsLocal && !member._g518 && !member._g278)
                {
                    if (dictMembers != null)
                    {
                        bool found = false;
                        foreach (var existing in dictMembers)
                        {
                            // A match on both _g279 values, and on _g280 through _g1663, means the
                            // reference is already present. In that case only key is added to its
                            // ParentNames and no copy is made.
                            if (existing._g279.Copyright_LorriVik_g376 == member._g279.Copyright_LorriVik_g376 &&
                                existing._g279._name == member._g279._name &&
                                _g1663(existing._g280, member._g280))
                            {
                                found = true;
                                if (!existing.ParentNames.Contains(key))
                                    existing.ParentNames.Add(key);
                                break;
                            }
                        }
                        if (found)
                            continue;
                    }

                    string fullName = (namespaceName.Length > 0 ? namespaceName + "." : "") + (containerName.Length > 0 ? containerName + "." : "") + name;
                    TypeReferenceContext member2 = TypeReferenceContext.CopyWith(member, name, location, fullName, key);
                    // A copy gets _g2557 only when it has a base type, and always has its
                    // constraints reset, before it is added under the current key if not already
                    // contained.
                    if (member._g2399)
                    {
                        if (member2.HasBaseType)
                            member2._g2557();
                        member2.ResetConstraints();

                        _g187.TryAdd(nonMemberKey, new List<TypeReferenceContext>());
                        if (!_g187[nonMemberKey].Contains(member2))
                            _g187[nonMemberKey].Add(member2);
                    }
                    else if (!member._g518)
                    {
                        if (member2.HasBaseType)
                            member2._g2557();
                        member2.ResetConstraints();
                        if (_g187.TryGetValue(nonMemberKey, out List<TypeReferenceContext> targetMembers))
                        {
                            if (!targetMembers.Contains(member2))
                                targetMembers.Add(member2);
                        }
                        else
                        {
                            _g187.TryAdd(nonMemberKey, new List<TypeReferenceContext>());
                            _g187[nonMemberKey].Add(member2);
                        }
                    }
                }
            }
        }
    }

    public void AddGlobalMemberArguments(ref string code, bool flag)
    {
        if (_globalMembers.Count == 0)
            return;

        int dotLocation = -1;
        // Walks every '.' and reads the identifier right after it. AppCore._g63 ends the walk
        // early and leaves code as rewritten so far.
        while ((dotLocation = LineScanner.IndexOf(code, '.', dotLocation + 1)) > -1)
        {
            if (AppCore._g63) { return; }

            int startLocaion = dotLocation + 1;
            string memberName = IdentifierScanning.IdentifierAt(code, startLocaion);
            if (memberName.Length > 0 && _globalMembers.TryGetValue(memberName, out List<TypeReferenceContext> members))
            {
                // The first member whose FindIdentifierToConvert succeeds ends the search for this
                // dot, whether or not a '(' follows.
                foreach (var member in members)
                {
                    bool found = false;
                    int i;
                    string newInvocation, typeArgsText;
                    if (IdentifierConversionChecks.FindIdentifierToConvert(code, member._g279._name, startLocaion, NamespaceCategory.Global, member._g274,
                        member.ParentLevel, member.ParentNames, out newInvocation, out i, out _, out typeArgsText, false,
                        TypeContext._g2258._g1605(), member._g279, flag, SymbolOrigin.UserCode, member._g280,
                        member.SearchCompleted, member.MemberSearchAllowed, false, false))
                    {
                        found = true;
                        int parenLocation2 = code.IndexOf('(', startLocaion);
                        if (parenLocation2 > -1)
                        {
                            // newInvocation becomes the first argument of the first '(' after the
                            // name. With newInvocation "self", "(x)" becomes "(self, x)" and "()"
                            // becomes "(self)".
                            string argsText = BracketMatcher.TrimmedContents(code, parenLocation2);
                            if (argsText.Length > 0)
                                code = code.Insert(parenLocation2 + 1, newInvocation + ", ");
                            else
                                code = code.Insert(parenLocation2 + 1, newInvocation);

                            // The span at i, as long as newInvocation, then gets
                            // member.Replacement, using the i found before the insertion. The
                            // dotLocation++ moves the next search one extra character on.
                            code = StringExtensions.ReplaceRange(code, i, newInvocation.Length, member.Replacement);
                            dotLocation++;
                        }
                    }
                    if (found)
                        break;
                }
            }
        }
    }
}
