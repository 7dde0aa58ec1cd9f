internal sealed partial class _g2324
{
    public const string _g2325 = "tempDorbevoPrivatePrefix";
    public bool _g2339 {get;private set;}
    private bool isStaticMethod;
    private _g2458 currentReturnType;
    private System.Collections.Generic.Dictionary<string, string> usingAliases = new System.Collections.Generic.Dictionary<string, string>();
    private string currentReturnTypeName = "";
    private System.Collections.Generic.Dictionary<string, string> droppedUsingAliases = new System.Collections.Generic.Dictionary<string, string>();
    public System.Collections.Generic.Stack<Copyright_LorriVik_g2291> _g2337 {get;private set;} = new System.Collections.Generic.Stack<Copyright_LorriVik_g2291>();
    private string currentEnumName = "";
    private int doWhileDepth = 0;
    private string lastEnumValue = "-1";
    private bool isInEnum = false;
    private bool isInInitializeComponent = false;
    private bool hasStaticInitializer = false;
    public _g658 _g2338 {get;private set;} = new _g658();
    public System.Collections.Generic.Stack<SwitchConversion> Switches {get;private set;} = new System.Collections.Generic.Stack<SwitchConversion>();
    public System.Collections.Generic.HashSet<string> Copyright_LorriVik_g2341 {get;private set;} = new System.Collections.Generic.HashSet<string>();
    public System.Collections.Generic.Dictionary<string, int> _g2342 {get;private set;} = new System.Collections.Generic.Dictionary<string, int>();
    public System.Collections.Generic.Dictionary<string, int> _g2343 {get;private set;} = new System.Collections.Generic.Dictionary<string, int>();
    public System.Collections.Generic.List<string> _g2344 {get;private set;} = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<string> _g2345 {get;private set;} = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<string> Copyright_LorriVik_g2346 {get;private set;} = new System.Collections.Generic.List<string>();
    
    public void _g2347(bool value)
    {
        _g2339 = value;
    }
    public _g2324 Copy
    {
    get
    {
        var v = (_g2324)MemberwiseClone();
        v.Copyright_LorriVik_g2346 = CloneExtensions.Clone<string>(Copyright_LorriVik_g2346, null);
        v._g2337 = CloneExtensions.Clone(_g2337, (Copyright_LorriVik_g2291 block) => block.Copy);
        v.usingAliases = CloneExtensions.Clone(usingAliases);
        v._g2345 = CloneExtensions.Clone<string>(_g2345, null);
        v._g2344 = CloneExtensions.Clone<string>(_g2344, null);
        v.Copyright_LorriVik_g2341 = CloneExtensions.Clone<string>(Copyright_LorriVik_g2341, null);
        v._g2343 = CloneExtensions.Clone(_g2343);
        v._g2342 = CloneExtensions.Clone(_g2342);
        v.Switches = CloneExtensions.Clone(Switches, (SwitchConversion switchInfo) => switchInfo.Copy);
        v.droppedUsingAliases = CloneExtensions.Clone(droppedUsingAliases);
        return v;
    }
}
    public void _g2348(ref string line, System.Collections.Generic.List<string> lines, ref int lineIndex, System.Text.StringBuilder output, bool isNested, bool resetIndent, string unusedArgument)
    {
        int currentIndex = lineIndex;
        
        if (! isNested)
        {
            Copyright_LorriVik_g1416._g1430();
            Copyright_LorriVik_g26._g28 = line;
            Copyright_LorriVik_g26._g29 = line;
        }
        
        if (! isNested || resetIndent)
        {
            _g1960._g1974 = _g1960.Copyright_LorriVik_g1971(line);
        }
        
        string trailingComment = "";
        string attributes = "";
        bool isDeclaration = false;
        bool isLocalFunction = false;
        bool closeDoWhile = false;
        bool isDoWhileTail = false;
        string deferredStatement = "";
        string typeHint = "";
        
        try
        {
            if (!isNested && ! string.IsNullOrWhiteSpace(line) && ! _g1960.Copyright_LorriVik_g1976(line, 0, '#', true) && ! Copyright_LorriVik_g1416._g1425(line))
            {
                line = Copyright_LorriVik_g746.GetIndentationLevel(line, this) + line.TrimStart();
            }
            
            if (line.TrimStart() == "pass" || _g1960.Copyright_LorriVik_g1976(line, 0, _g342._g344, true, true))
            {
            }
            else if (_g1960.Copyright_LorriVik_g1976(line, 0, '#', true))
            {
                ConvertPreprocessorDirective(ref line, out bool skipLine);
                
                if (skipLine)
                {
                    return;
                }
                
            }
            else if (! string.IsNullOrWhiteSpace(line))
            {
                if (_g832._g839(_g832.RemoveSpaces(line), "fixed("))
                {
                    _g2339 = true;
                    
                    _g2337.Push(new Copyright_LorriVik_g2291(_g2290.FixedBlock, _g1960.Copyright_LorriVik_g1971(line)));
                    Copyright_LorriVik_g1416._g1438(_g393.NoEquivalentToFixedBlocks);
                }
                else if (_g1960.Copyright_LorriVik_g1976(line, 0, "extern alias", true, true))
                {
                    Copyright_LorriVik_g1416._g1438(_g393.NoEquivalentToExternAlias);
                }
                else
                {
                    
                    Copyright_LorriVik_g851.BeginStatement();
                    _g342.Copyright_LorriVik_g351(ref line, out trailingComment);
                    
                    if (trailingComment.Length > 0 && Options._g1237.Copyright_LorriVik_g1246 && _g832._g839(trailingComment, "Dorbevo type hint: "))
                    {
                        typeHint = trailingComment.Substring("Dorbevo type hint: ".Length);
                        trailingComment = "";
                    }
                    
                    _g994._g1019(ref line, usingAliases);
                    _g994._g1019(ref line, droppedUsingAliases);
                    
                    if (!_g1960.Copyright_LorriVik_g1976(line, 0, "using ", true, true) || line.IndexOf('(') != -1)
                    {
                        _g427.ApplyMemberSignatures(ref line, lines, lineIndex);
                        _g427.ApplyTypeSignatures(ref line);
                        _g2158.Copyright_LorriVik_g2166(ref line);
                    }
                    
                    _g994.CollapseAutoProperty(ref line, lines, lineIndex, ref trailingComment);
                    
                    if (! _g2339)
                    {
                        _g1103._g1123(ref line, out bool unusedConverted);
                    }
                    
                    ConvertAsOperator(ref line);
                    
                    if (_g1960.Copyright_LorriVik_g1976(line, 0, '[', true))
                    {
                        if (! isNested)
                        {
                            Copyright_LorriVik_g26._g28 = line;
                        }
                        
                        _g2384.ExtractComments(ref line, out attributes);
                        
                        if (attributes.Length > 0)
                        {
                            Copyright_LorriVik_g1416._g1438(_g393.Attributes);
                            Copyright_LorriVik_g1416.Copyright_LorriVik_g1431(output);
                            Copyright_LorriVik_g1416._g1430();
                        }
                        
                        if (string.IsNullOrWhiteSpace(line))
                        {
                            goto L14;
                        }
                    }
                    else if (! isNested)
                    {
                        Copyright_LorriVik_g26._g28 = line;
                    }
                    
                    _g994.ConvertNullableReferenceTypes(ref line);
                    
                    ConvertBlockStatement(ref line, out bool handled, out bool finished, isNested, output, lines, lineIndex, ref trailingComment);
                    
                    if (finished)
                    {
                        return;
                    }
                    
                    if (! handled)
                    {
                        bool endsWithSemicolon = line.EndsWith(';');
                        
                        if (endsWithSemicolon && line.Trim() == ";")
                        {
                            if (_g2339)
                            {
                                line = _g1960.Copyright_LorriVik_g1971(line) + "pass";
                            }
                            else
                            {
                                line = "";
                            }
                            
                        }
                        else
                        {
                            _g1022 lineType = _g1022.None;
                            
                            if (isInEnum)
                            {
                                ConvertEnumMembers(ref line, output, lines, lineIndex, ref trailingComment, out bool enumHandled);
                                
                                if (enumHandled)
                                {
                                    return;
                                }
                                
                            }
                            else if (Copyright_LorriVik_g2481._g2258._g1598 == _g362.InterfaceType && !_g2339)
                            {
                                line = line.TrimEnd();
                                
                                lineType = _g1023._g1037(line, Copyright_LorriVik_g466.Copyright_LorriVik_g471(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex), "", true, out bool isTupleField);
                                
                                if (lineType == _g1022.FieldDeclaration)
                                {
                                    if (isTupleField)
                                    {
                                        Copyright_LorriVik_g1416._g1438(_g393.TupleField);
                                        goto L14;
                                    }
                                    
                                    _g994.ConvertConstantDeclaration(ref line);
                                    
                                    _g2589.Copyright_LorriVik_g2591(ref line, false, lines, ref currentIndex, this, out bool stopInterfaceField, out typeHint);
                                }
                                else
                                {
                                    if (lineType == _g1022.StandardMethodHeader || lineType == _g1022.PropertyMethodHeader && !_g1023.IsAutoPropertyDeclaration(line))
                                    {
                                        if (!_g1023.IsAbstractMethodDeclaration(line))
                                        {
                                            if (_g1023.IsUnsafe(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            else
                                            {
                                                if (_g1023.GetAccessModifier(line).Length == 0)
                                                {
                                                    line = _g1960.Copyright_LorriVik_g1971(line) + _g482._g519 + " " + line.TrimStart();
                                                }
                                                
                                                ConvertMethodHeader(ref line, output, lines, lineIndex, out bool stopProcessing, out bool skipToOutput);
                                                
                                                if (stopProcessing)
                                                {
                                                    return;
                                                }
                                                
                                                if (skipToOutput)
                                                {
                                                    goto L14;
                                                }
                                            }
                                            
                                            line = _g1960._g1995(line, _g482._g519 + " ", "", false, true);
                                            
                                            goto L1;
                                        }
                                    }
                                    
                                    if (_g1023.IsUnsafe(line))
                                    {
                                        line = _g342._g353(line);
                                        goto L14;
                                    }
                                    else if (_g1023.IsEventDeclaration(line))
                                    {
                                        line = _g342._g353(line);
                                        Copyright_LorriVik_g1416._g1438(_g393.EventCannotBeConvertedToPython);
                                        goto L14;
                                    }
                                    else if (!_g1023._g1038(lineType))
                                    {
                                        
                                        if (_g1023.IsParameterListAfterFirstParentheses(line))
                                        {
                                            Copyright_LorriVik_g1416._g1438(_g393.TupleReturningMethod);
                                            
                                            line = _g342._g353(line);
                                            goto L14;
                                        }
                                        
                                        if (_g1023.IsRefDeclaration(line))
                                        {
                                            Copyright_LorriVik_g1416._g1438(_g393.IsRefDeclaration);
                                            
                                            line = _g342._g353(line);
                                            goto L14;
                                        }
                                        
                                        Copyright_LorriVik_g2481._g2258._g1618(line);
                                        
                                        Copyright_LorriVik_g746.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
                                        
                                        string interfaceMethodName = _g1023._g1079(line);
                                        
                                        _g994.RemoveMemberModifiers(ref line, out bool skipInterfaceMethod);
                                        
                                        if (skipInterfaceMethod)
                                        {
                                            goto L14;
                                        }
                                        
                                        _g2380.ConvertHeader(ref line, interfaceMethodName, Copyright_LorriVik_g2481._g2258._g1605(), false, true, false, false, false, out _g2290 interfaceBlockType, output, lines, lineIndex, false, out _g385 interfaceReturnType, false, this, false);
                                        Copyright_LorriVik_g2481._g2258._g1582();
                                        
                                        if (interfaceBlockType == _g2290.PropertyBlock)
                                        {
                                            return;
                                        }
                                        
                                        if (_g2500._g2258._g1684(out string interfaceRenamed))
                                        {
                                            line = _g1960._g1995(line, interfaceMethodName + "(", interfaceRenamed + "(", false, true);
                                        }
                                        
                                        int selfParenIndex = line.IndexOf('(');
                                        
                                        if (selfParenIndex > -1)
                                        {
                                            if (_g1960._g2015(line, selfParenIndex + 1) == ')')
                                            {
                                                line = line.Insert(selfParenIndex + 1, "self");
                                            }
                                            else
                                            {
                                                line = line.Insert(selfParenIndex + 1, "self, ");
                                            }
                                            
                                        }
                                        
                                        if (lineType != _g1022.PropertyMethodHeader)
                                        {
                                            lineType = _g1022.StandardMethodHeader;
                                        }
                                        
                                    }
                                }
                            }
                            
                            L1:
                            if (lineType != _g1022.FieldDeclaration && lineType != _g1022.StandardMethodHeader && lineType != _g1022.PropertyMethodHeader)
                            {
                                line = line.TrimEnd();
                                
                                _g994.RemoveLambdaAttributes(ref line);
                                
                                ConvertLambdaParameters(ref line);
                                
                                if (_g2339 || string.IsNullOrWhiteSpace(line))
                                {
                                    lineType = _g1022.MethodLogic;
                                    
                                    ConvertObjectInitializers(ref line, lines, ref currentIndex, output, isNested);
                                }
                                else
                                {
                                    
                                    bool hasBody = Copyright_LorriVik_g466.Copyright_LorriVik_g471(line + (endsWithSemicolon ? ";" : ""), (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex);
                                    
                                    lineType = _g1023._g1037(line, hasBody, Copyright_LorriVik_g2481._g2258._g1605(), false, out bool isTuple);
                                    
                                    bool isAbstract = (lineType == _g1022.StandardMethodHeader || lineType == _g1022.PropertyMethodHeader) && _g1023.IsAbstractMethodDeclaration(line);
                                    
                                    bool isAutoProperty = lineType == _g1022.PropertyMethodHeader && !isAbstract && Copyright_LorriVik_g2481._g2258._g1598 != _g362.InterfaceType && _g1023.IsAutoPropertyDeclaration(line);
                                    
                                    if (isAutoProperty && _g463.TryConvertAutoPropertyToField(ref line, ref lineType, Copyright_LorriVik_g2481._g2258._g804))
                                    {
                                        isAutoProperty = false;
                                    }
                                    
                                    switch (lineType)
                                    {
                                    case _g1022.ExtensionBlock:
                                        line = Copyright_LorriVik_g26._g29;
                                        Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                        Copyright_LorriVik_g1416._g1438(_g393.ExtensionBlock);
                                        goto L14;
                                    case _g1022.APIDeclaration:
                                        line = _g342._g353(line);
                                        Copyright_LorriVik_g1416._g1438(_g393.UnmanagedDLLAccess);
                                        goto L14;
                                    case _g1022.ClassHeader:
                                        {
                                            Copyright_LorriVik_g851.BeginOrEndType();
                                            
                                            if (_g1023.IsUnsafe(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            string className = _g1023.GetClassName(line);
                                            
                                            _g1023.CheckForPrimaryConstructor(line, className);
                                            
                                            _g1023.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> classTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> classConstraints);
                                            
                                            Copyright_LorriVik_g746.AddTypeHintsFromList(Copyright_LorriVik_g2341, classTypeParameters);
                                            
                                            bool isStaticClass = _g1960._g2002(line, _g482.Copyright_LorriVik_g376, 0, true) > -1;
                                            
                                            _g2583.ConvertClassDeclaration(ref line, this, classTypeParameters, out string baseTypeText, out int extraCount, out bool extraFlag, out bool classFlag, out System.Collections.Generic.List<string> implementedTypes);
                                            
                                            _g2337.Push(new Copyright_LorriVik_g2291(_g2290.ClassBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                            
                                            int typeParameterCount;
                                            
                                            if (classTypeParameters != null)
                                            {
                                                typeParameterCount = classTypeParameters.Count;
                                            }
                                            else
                                            {
                                                typeParameterCount = 0;
                                            }
                                            
                                            string baseName;
                                            string baseTypeArguments;
                                            _g1724._g1764(baseTypeText, out baseName, out baseTypeArguments);
                                            
                                            Copyright_LorriVik_g2481._g2258._g2488(className, classTypeParameters, classConstraints, _g362.ClassType, typeParameterCount, false, isStaticClass, classFlag, implementedTypes);
                                            
                                            Copyright_LorriVik_g2481._g2258._g808(baseName, baseTypeArguments);
                                            
                                            Copyright_LorriVik_g2481._g2258._g817(baseName, Copyright_LorriVik_g1251._g1260(baseTypeArguments));
                                            
                                            Copyright_LorriVik_g2481._g2258._g815(implementedTypes);
                                            
                                            _g2158._g2170(className, Copyright_LorriVik_g1251._g1252(classTypeParameters));
                                            
                                            if (baseName.Length > 0)
                                            {
                                                _g2158._g2170(baseName, baseTypeArguments);
                                            }
                                            
                                            if (implementedTypes != null)
                                            {
                                                _g2158._g2172(implementedTypes);
                                            }
                                            
                                            InsertDefaultConstructor(line, lines, lineIndex);
                                            
                                            Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            if (_g1282._g1322(className, out string renamedClass))
                                            {
                                                line = _g1960._g1995(line, className, renamedClass, false, true);
                                            }
                                            
                                            break;
                                        }
                                    case _g1022.PartialConstructorDefinition:
                                        Copyright_LorriVik_g1416._g1438(_g393.PartialConstructors);
                                        line = _g342._g353(line);
                                        goto L14;
                                    case _g1022.ConstructorMethodHeader:
                                        {
                                            int partialIndex = _g1960._g2002(line, "partial ", 0, true);
                                            
                                            if (partialIndex > -1 && line.LastIndexOf('(', partialIndex) == -1)
                                            {
                                                line = line.Remove(partialIndex, "partial ".Length);
                                                
                                                Copyright_LorriVik_g1416._g1438(_g393.PartialConstructors);
                                            }
                                            
                                            if (_g1023.IsUnsafe(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            ConvertConstructorHeader(ref line, output, lines, lineIndex, out bool skipConstructor);
                                            
                                            if (skipConstructor)
                                            {
                                                goto L14;
                                            }
                                            
                                            break;
                                        }
                                    case _g1022.OperatorMethodHeader:
                                        {
                                            if (_g1023.IsCompoundAssignmentOperatorDeclaration(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(_g393.CompoundAssignmentOperator);
                                                goto L14;
                                            }
                                            
                                            if (_g1023.IsIncrementOperatorDeclaration(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(_g393.NonStaticIncrementOrDecrementOperator);
                                                goto L14;
                                            }
                                            
                                            if (line.Contains("implicit operator"))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(_g393.OperatorOverloadNotConverted);
                                                goto L14;
                                            }
                                            
                                            if (_g1023.IsParameterListAfterFirstParentheses(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(_g393.TupleReturningMethod);
                                                goto L14;
                                            }
                                            
                                            if (_g1023.IsRefDeclaration(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(_g393.IsRefDeclaration);
                                                goto L14;
                                            }
                                            
                                            if (_g1023.IsUnsafe(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            ConvertOperatorHeader(ref line, output, lines, lineIndex);
                                            
                                            break;
                                        }
                                    case _g1022.StandardMethodHeader:
                                    case _g1022.PropertyMethodHeader:
                                        {
                                            if (lineType == _g1022.PropertyMethodHeader)
                                            {
                                                _g994.ConvertStandardFieldDeclaration(line, lines, lineIndex, output);
                                            }
                                            
                                            if (_g1023.IsUnsafe(line))
                                            {
                                                if (hasBody)
                                                {
                                                    Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                    goto L14;
                                                }
                                                
                                                line = _g342._g353(line);
                                                goto L14;
                                            }
                                            
                                            if (isAutoProperty)
                                            {
                                                string propertyName = _g1023._g1079(line);
                                                
                                                _g2380.ConvertHeader(ref line, propertyName, Copyright_LorriVik_g2481._g2258._g1605(), false, false, false, true, false, out _g2290 propertyBlockType, output, lines, lineIndex, false, out _g385 propertyReturnType, false, this, false);
                                                
                                                Copyright_LorriVik_g1416.Copyright_LorriVik_g1431(output);
                                                return;
                                            }
                                            
                                            if (_g1023.IsPartialMethodDefinition(line, hasBody))
                                            {
                                                Copyright_LorriVik_g1416._g1438(_g393.PartialMethods);
                                                
                                                line = _g342._g353(line);
                                                goto L14;
                                            }
                                            
                                            if (_g1023.IsParameterListAfterFirstParentheses(line))
                                            {
                                                if (hasBody)
                                                {
                                                    Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                }
                                                else
                                                {
                                                    line = _g342._g353(line);
                                                }
                                                
                                                Copyright_LorriVik_g1416._g1438(_g393.TupleReturningMethod);
                                                goto L14;
                                            }
                                            
                                            if (_g1023.IsRefDeclaration(line))
                                            {
                                                if (hasBody)
                                                {
                                                    Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                }
                                                else
                                                {
                                                    line = _g342._g353(line);
                                                }
                                                
                                                Copyright_LorriVik_g1416._g1438(_g393.IsRefDeclaration);
                                                goto L14;
                                            }
                                            
                                            if (_g1023.IsAbstractMethodDeclaration(line))
                                            {
                                                Copyright_LorriVik_g2481._g2258._g1618(line);
                                                
                                                Copyright_LorriVik_g746.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
                                                
                                                string abstractMethodName = _g1023._g1079(line);
                                                
                                                _g2380.ConvertHeader(ref line, abstractMethodName, Copyright_LorriVik_g2481._g2258._g1605(), false, false, true, false, false, out _g2290 abstractBlockType, output, lines, lineIndex, false, out _g385 abstractReturnType, false, this, false);
                                                
                                                Copyright_LorriVik_g2481._g2258._g1582();
                                                
                                                if (abstractBlockType == _g2290.PropertyBlock)
                                                {
                                                    return;
                                                }
                                                
                                                if (_g2500._g2258._g1684(out string renamedMethod))
                                                {
                                                    line = _g1960._g1995(line, abstractMethodName + "(", renamedMethod + "(", false, true);
                                                }
                                                
                                                line = _g1960._g1995(line, "abstract ", "", false, true);
                                                
                                                int abstractParenIndex = line.IndexOf('(');
                                                
                                                if (abstractParenIndex > -1)
                                                {
                                                    if (_g1960._g2015(line, abstractParenIndex + 1) == ')')
                                                    {
                                                        line = line.Insert(abstractParenIndex + 1, "self");
                                                    }
                                                    else
                                                    {
                                                        line = line.Insert(abstractParenIndex + 1, "self, ");
                                                    }
                                                    
                                                }
                                                
                                            }
                                            else
                                            {
                                                if (lineType == _g1022.StandardMethodHeader)
                                                {
                                                    int methodPartialIndex = _g1960._g2002(line, "partial ", 0, true);
                                                    
                                                    if (methodPartialIndex > -1 && line.LastIndexOf('(', methodPartialIndex) == -1)
                                                    {
                                                        Copyright_LorriVik_g1416._g1438(_g393.PartialMethods);
                                                        
                                                        line = line.Remove(methodPartialIndex, "partial ".Length);
                                                    }
                                                    
                                                }
                                                
                                                ConvertMethodHeader(ref line, output, lines, lineIndex, out bool stopMethod, out bool skipMethodOutput);
                                                
                                                if (stopMethod)
                                                {
                                                    return;
                                                }
                                                
                                                if (skipMethodOutput)
                                                {
                                                    goto L14;
                                                }
                                                
                                            }
                                            
                                            break;
                                        }
                                    case _g1022.DelegateDeclaration:
                                        if (_g1023.IsUnsafe(line))
                                        {
                                            line = _g342._g353(line);
                                            goto L14;
                                        }
                                        
                                        string delegateName = _g1023.GetMethodNameBeforeLastParameterList(line);
                                        
                                        string delegateTypeParameters = _g1023.GetTypeParametersBeforeLastParameterList(line);
                                        
                                        _g2407 delegateInfo = _g2500._g2258._g2534(delegateName, Copyright_LorriVik_g1251._g1260(delegateTypeParameters));
                                        
                                        if (delegateInfo == null)
                                        {
                                            goto L14;
                                        }
                                        
                                        string delegateIndent = _g1960.Copyright_LorriVik_g1971(line);
                                        
                                        output.Append("\r\n" + delegateIndent + "class " + delegateName + ":");
                                        
                                        output.Append("\r\n" + delegateIndent + _g2179._g2194 + "def __init__(self, method, instance):");
                                        
                                        output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + "self._method = method");
                                        
                                        output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + "self._instance = instance");
                                        
                                        output.Append("\r\n");
                                        
                                        string callArguments = delegateInfo._g2410.TrimStart('(').TrimEnd(')');
                                        
                                        string declaredParameters = delegateInfo._g2409.TrimStart('(').TrimEnd(')');
                                        
                                        if (declaredParameters.Length > 0)
                                        {
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + "def invoke(self, " + declaredParameters + "):");
                                            
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + "if self._instance is None:");
                                            
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + _g2179._g2194 + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(" + callArguments + ")");
                                            
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + "else:");
                                            
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + _g2179._g2194 + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(self._instance, " + callArguments + ")");
                                        }
                                        else
                                        {
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + "def invoke(self):");
                                            
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + "if self._instance is None:");
                                            
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + _g2179._g2194 + (delegateInfo.HasReturnValue ? "return " : "") + "self._method()");
                                            
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + "else:");
                                            
                                            output.Append("\r\n" + delegateIndent + _g2179._g2194 + _g2179._g2194 + _g2179._g2194 + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(self._instance)");
                                        }
                                        
                                        return;
                                        
                                        
                                    case _g1022.StructureHeader:
                                        {
                                            Copyright_LorriVik_g851.BeginOrEndType();
                                            
                                            if (_g1023.IsUnsafe(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            string structName = _g1023.GetStructName(line);
                                            
                                            _g1023.CheckForPrimaryConstructor(line, structName);
                                            
                                            _g1023.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> structTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> structConstraints);
                                            
                                            Copyright_LorriVik_g746.AddTypeHintsFromList(Copyright_LorriVik_g2341, structTypeParameters);
                                            
                                            _g2583.ConvertStructDeclaration(ref line, this, structTypeParameters, out bool structFlag, out System.Collections.Generic.List<string> structImplementedTypes);
                                            
                                            _g2337.Push(new Copyright_LorriVik_g2291(_g2290.StructBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                            
                                            int structCount = Copyright_LorriVik_g2481._g2258.Copyright_LorriVik_g1596;
                                            
                                            Copyright_LorriVik_g2481._g2258._g2488(structName, structTypeParameters, structConstraints, _g362.DotNetStructType, structCount, true, false, true, structImplementedTypes);
                                            
                                            Copyright_LorriVik_g2481._g2258._g815(structImplementedTypes);
                                            
                                            InsertDefaultConstructor(line, lines, lineIndex);
                                            
                                            Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            if (_g1282._g1322(structName, out string renamedStruct))
                                            {
                                                line = _g1960._g1995(line, structName, renamedStruct, false, true);
                                            }
                                            
                                            break;
                                        }
                                    case _g1022.InterfaceHeader:
                                        {
                                            if (_g1023.IsUnsafe(line))
                                            {
                                                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            _g1023.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> interfaceTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> interfaceConstraints);
                                            
                                            Copyright_LorriVik_g746.AddTypeHintsFromList(Copyright_LorriVik_g2341, interfaceTypeParameters);
                                            
                                            string interfaceName = _g1023.GetInterfaceName(line);
                                            
                                            _g2583.ConvertInterfaceDeclaration(ref line, this, interfaceTypeParameters, out System.Collections.Generic.List<string> baseInterfaces);
                                            
                                            Copyright_LorriVik_g2481._g2258._g2488(interfaceName, interfaceTypeParameters, interfaceConstraints, _g362.InterfaceType, 0, false, false, true, null);
                                            
                                            _g2337.Push(new Copyright_LorriVik_g2291(_g2290.InterfaceBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                            
                                            Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            if (_g1282._g1322(interfaceName, out string renamedInterface))
                                            {
                                                line = _g1960._g1995(line, interfaceName, renamedInterface, false, true);
                                            }
                                            
                                            break;
                                        }
                                    case _g1022.RecordHeader:
                                        Copyright_LorriVik_g1416._g1438(_g393.RecordsNotConverted);
                                        if (hasBody)
                                        {
                                            Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                            goto L14;
                                        }
                                        line = _g342._g353(line);
                                        goto L14;
                                    case _g1022.EnumHeader:
                                        isInEnum = true;
                                        _g2338.RequireEnum();
                                        ConvertEnumHeader(ref line);
                                        break;
                                    case _g1022.EventDeclaration:
                                        line = _g342._g353(line);
                                        Copyright_LorriVik_g1416._g1438(_g393.EventCannotBeConvertedToPython);
                                        goto L14;
                                    case _g1022.CustomEventHeader:
                                        Copyright_LorriVik_g1416._g1438(_g393.EventCannotBeConvertedToPython);
                                        Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                        goto L14;
                                    case _g1022.FieldDeclaration:
                                        {
                                            if (_g1023.IsUnsafe(line))
                                            {
                                                line = _g342._g353(line);
                                                goto L14;
                                            }
                                            
                                            if (_g1960._g2002(line, "fixed", 0, true) > -1 && line.TrimEnd(new char[] {';',' '}).EndsWith(']'))
                                            {
                                                Copyright_LorriVik_g1416._g1438(_g393.FixedSizeBuffers);
                                                goto L14;
                                            }
                                            
                                            if (isTuple)
                                            {
                                                Copyright_LorriVik_g1416._g1438(_g393.TupleField);
                                                goto L14;
                                            }
                                            
                                            _g994.RemoveCheckedExpressions(ref line, out bool unusedFieldFlag);
                                            
                                            isDeclaration = true;
                                            
                                            _g2589.Copyright_LorriVik_g2591(ref line, false, lines, ref currentIndex, this, out bool stopField, out typeHint);
                                            
                                            if (stopField)
                                            {
                                                return;
                                            }
                                            
                                            if (Options._g1237.Copyright_LorriVik_g1246)
                                            {
                                                _g2338.RequireClassVar();
                                            }
                                            
                                            break;
                                        }
                                    case _g1022.UsingDirective:
                                        {
                                            _g2384.ConvertUsingDirective(ref line, out string usedNamespace, out string alias, out bool isKeptAlias, out bool stopUsing);
                                            
                                            if (stopUsing)
                                            {
                                                return;
                                            }
                                            
                                            if (alias.Length > 0)
                                            {
                                                if (isKeptAlias)
                                                {
                                                    usingAliases.TryAdd(alias, usedNamespace);
                                                }
                                                else
                                                {
                                                    droppedUsingAliases.TryAdd(alias, usedNamespace);
                                                    return;
                                                }
                                                
                                            }
                                            
                                            if (usedNamespace == "System" || _g832._g839(usedNamespace, "System.") || _g832._g839(usedNamespace, "Microsoft."))
                                            {
                                                return;
                                            }
                                            
                                            goto L14;
                                        }
                                    case _g1022.NamespaceStatement:
                                        {
                                            string namespaceName = _g1023.GetNamespaceName(line);
                                            
                                            if (namespaceName.IndexOf('.') > -1)
                                            {
                                                int openIndex = _g1724._g1778(lines, lineIndex + 1, true);
                                                
                                                if (openIndex > -1 && _g1960.Copyright_LorriVik_g1976(lines[openIndex], 0, '{', true))
                                                {
                                                    int closeIndex = Copyright_LorriVik_g466._g472(lines, openIndex);
                                                    
                                                    if (closeIndex > -1)
                                                    {
                                                        System.Collections.Generic.List<string> namespaceParts = new System.Collections.Generic.List<string>();
                                                        
                                                        int dotIndex = -1;
                                                        
                                                        string remaining = namespaceName;
                                                        
                                                        for (; (dotIndex = remaining.IndexOf('.', 0)) > -1 ; remaining = remaining.Substring(dotIndex + 1))
                                                        {
                                                            namespaceParts.Add(remaining.Substring(0, dotIndex));
                                                        }
                                                        
                                                        namespaceParts.Add(remaining);
                                                        
                                                        foreach (string namespacePart in namespaceParts)
                                                        {
                                                            lines.Insert(openIndex, "namespace " + namespacePart);
                                                            
                                                            openIndex++;
                                                            
                                                            closeIndex++;
                                                            
                                                            lines.Insert(openIndex, "{");
                                                            
                                                            openIndex++;
                                                            
                                                            closeIndex++;
                                                            
                                                            lines.Insert(closeIndex, "}");
                                                            
                                                            closeIndex++;
                                                        }
                                                        
                                                        lines.RemoveAt(closeIndex);
                                                        
                                                        lines.RemoveAt(openIndex);
                                                    }
                                                    
                                                }
                                                
                                                return;
                                                
                                            }
                                            
                                            _g2337.Push(new Copyright_LorriVik_g2291(_g2290.NamespaceBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                            
                                            Copyright_LorriVik_g2481._g2258._g1602(namespaceName);
                                            
                                            line = _g1960.Copyright_LorriVik_g1971(line) + "class " + namespaceName + ":";
                                            
                                            Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            trailingComment = "this class replaces the original namespace '" + namespaceName + "'";
                                            goto L14;
                                        }
                                    }
                                    
                                }
                            }
                            
                            if (lineType == _g1022.None || lineType == _g1022.FieldDeclaration)
                            {
                                _g994.ConvertNameOf(ref line);
                                
                                _g2384.ConvertMultidimensionalIndexers(ref line);
                                
                                int sizeofIndex = -1;
                                
                                while ((sizeofIndex = _g1960._g2002(line, "sizeof(", sizeofIndex + 1, true)) > -1)
                                {
                                    if (AppCore._g63)
                                    {
                                        return;
                                    }
                                }
                                
                                if (_g1960._g2002(line, "sizeof", 0, true) > -1)
                                {
                                    Copyright_LorriVik_g1416._g1438(_g393.NoEquivalentToSizeOf);
                                }
                                
                                Copyright_LorriVik_g746.ConvertIdentityComparisons(ref line);
                                
                            }
                            
                            if (lineType == _g1022.None)
                            {
                                _g994.RemoveRefKeywords(ref line);
                                
                                if (_g1960._g2002(line, "with {", 0, true) > -1 || _g1960._g2002(line, "with{", 0, true) > -1)
                                {
                                    Copyright_LorriVik_g1416._g1438(_g393.WithExpressions);
                                    
                                    line = _g342._g353(line);
                                    goto L14;
                                }
                                
                                bool isTupleVariable = false;
                                
                                bool isLocalDeclaration = _g2339 && _g1724._g1795(line, out isTupleVariable);
                                
                                _g2500._g2258._g690(ref line, isLocalDeclaration);
                                
                                _g994.RemoveCheckedExpressions(ref line, out bool unusedLocalFlag);
                                
                                if (isLocalDeclaration)
                                {
                                    isDeclaration = true;
                                    if (isTupleVariable)
                                    {
                                        Copyright_LorriVik_g1416._g1438(_g393.TupleVariable);
                                        goto L14;
                                    }
                                    
                                    _g2589._g2590(ref line, lines, ref currentIndex, this, out typeHint);
                                }
                                else if (_g1103._g1118(line))
                                {
                                    _g2339 = true;
                                    Copyright_LorriVik_g466.Copyright_LorriVik_g481(lines, lineIndex);
                                    Copyright_LorriVik_g746.RemoveExtraParen(ref line);
                                    line = line + ":";
                                    Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    _g2337.Push(new Copyright_LorriVik_g2291(_g2290.IfBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                }
                                else if (_g1103._g1119(line))
                                {
                                    _g2339 = true;
                                    line = _g1960._g1993(line, "else if", "elif", false, true);
                                    Copyright_LorriVik_g746.RemoveExtraParen(ref line);
                                    line = line + ":";
                                    Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    _g2337.Push(new Copyright_LorriVik_g2291(_g2290.ElseIfBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                }
                                else if (_g1103._g1120(line))
                                {
                                    _g2339 = true;
                                    Copyright_LorriVik_g466.Copyright_LorriVik_g481(lines, lineIndex);
                                    _g1103._g1113(line, out string loopInitializer, out string loopCondition, out string loopIterator);
                                    Copyright_LorriVik_g746.AnalyzeRangeLoop(loopInitializer, loopCondition, loopIterator, lines, lineIndex, out bool isWhileLoop, out string loopLimit, out string loopStep, out string loopVariable, out string loopStart, out string loopVariableType, out string loopCollection);
                                    
                                    if (isWhileLoop)
                                    {
                                        string loopSuffix;
                                        
                                        Copyright_LorriVik_g746.ConvertForToWhile(ref line, output, _g2337.Count, out loopSuffix);
                                        
                                        Copyright_LorriVik_g2291 whileBlock = new Copyright_LorriVik_g2291(_g2290.WhileBlock, _g1960.Copyright_LorriVik_g1971(line), loopSuffix);
                                        
                                        if (loopSuffix.Length == 0)
                                        {
                                            Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                        }
                                        
                                        _g2337.Push(whileBlock);
                                        
                                    }
                                    else
                                    {
                                        if (loopVariableType.Length > 0)
                                        {
                                            string loopTypeName;
                                            string loopTypeArguments;
                                            string loopArraySuffix;
                                            
                                            if (loopVariableType == "var")
                                            {
                                                if (!_g2038._g164(loopStart, out loopTypeName, out loopTypeArguments, out loopArraySuffix, false, false))
                                                {
                                                    loopTypeName = "var";
                                                }
                                                
                                            }
                                            else
                                            {
                                                _g1724._g1765(loopVariableType, out loopTypeName, out loopTypeArguments, out loopArraySuffix);
                                            }
                                            
                                            _g2500._g2258._g2513(loopVariable, loopTypeArguments, loopArraySuffix, false, loopTypeName, false, _g2337.Count + 1);
                                        }
                                        
                                        
                                        if (loopCollection.Length > 0 && loopStep == "+1" && loopStart == "0" && _g832.EndsWithOrdinal(loopLimit, ".Count"))
                                        {
                                            line = _g1960.Copyright_LorriVik_g1971(line) + "for " + loopVariable + ", _ in enumerate(" + loopCollection + "):";
                                        }
                                        else
                                        {
                                            line = _g1960.Copyright_LorriVik_g1971(line) + "for " + loopVariable + " in range(" + loopStart + ", " + loopLimit;
                                            
                                            if (loopStep != "+1")
                                            {
                                                line = line + ", " + loopStep;
                                            }
                                            
                                            line = line + "):";
                                        }
                                        
                                        Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                        
                                        _g2337.Push(new Copyright_LorriVik_g2291(_g2290.ForBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                    }
                                    
                                }
                                else if (_g1023.IsForEachStatement(line, out bool isAwaitForEach))
                                {
                                    _g2339 = true;
                                    Copyright_LorriVik_g466.Copyright_LorriVik_g481(lines, lineIndex);
                                    
                                    Copyright_LorriVik_g2291 forEachBlock = new Copyright_LorriVik_g2291(_g2290.ForEachBlock, _g1960.Copyright_LorriVik_g1971(line));
                                    
                                    ConvertForEachHeader(ref line);
                                    
                                    _g2337.Push(forEachBlock);
                                    
                                    Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    if (isAwaitForEach)
                                    {
                                        line = _g1960.Copyright_LorriVik_g1971(line) + "await " + line.TrimStart();
                                    }
                                    
                                }
                                else if (_g1103.Copyright_LorriVik_g1121(line, out bool isWhileHeader, out isDoWhileTail))
                                {
                                    _g2339 = true;
                                    
                                    if (isWhileHeader)
                                    {
                                        if (line.EndsWith(';'))
                                        {
                                            //insert while condition after loop body
                                            lines.Insert(lineIndex + 1, _g1960.Copyright_LorriVik_g1971(line) + _g2179._g2194 + ";");
                                            
                                            line = line.TrimEnd(';');
                                        }
                                        
                                        Copyright_LorriVik_g466.Copyright_LorriVik_g481(lines, lineIndex);
                                        
                                        _g2337.Push(new Copyright_LorriVik_g2291(_g2290.WhileBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                        
                                        Copyright_LorriVik_g746.RemoveExtraParen(ref line);
                                        
                                        line = line + ":";
                                        
                                        Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    }
                                    else if (isDoWhileTail && _g2337.Count > 0 && _g2337.Peek().Kind == _g2290.DoWhileBlock)
                                    {
                                        closeDoWhile = true;
                                        
                                        int conditionParenIndex = line.IndexOf('(');
                                        
                                        if (conditionParenIndex > -1)
                                        {
                                            string condition = Copyright_LorriVik_g316._g318(line, conditionParenIndex);
                                            
                                            if (condition.Length > 0)
                                            {
                                                if (condition == "true")
                                                {
                                                    doWhileDepth--;
                                                    
                                                    line = "ignore";
                                                    
                                                    goto L14;
                                                }
                                                
                                                if (doWhileDepth > 1)
                                                {
                                                    line = _g1960.Copyright_LorriVik_g1971(line) + "loop_condition" + doWhileDepth.ToString() + " = " + condition;
                                                }
                                                else
                                                {
                                                    line = _g1960.Copyright_LorriVik_g1971(line) + "loop_condition = " + condition;
                                                }
                                                
                                            }
                                            
                                        }
                                        
                                        doWhileDepth--;
                                    }
                                    
                                }
                                else if (_g1960.Copyright_LorriVik_g1976(line, 0, _g482._g522, true, true))
                                {
                                    if (currentReturnType != null)
                                    {
                                        int returnIndex = _g832._g843(line, _g482._g522);
                                        
                                        if (returnIndex > -1)
                                        {
                                            string returnValue = line.Substring(returnIndex + _g482._g522.Length).TrimStart().TrimEnd(new char[] {';',' '});
                                            
                                            if (currentReturnType._g2465(ref returnValue, "", false, false))
                                            {
                                                line = _g1960.Copyright_LorriVik_g1971(line) + _g482._g522 + " " + returnValue + ";";
                                            }
                                            
                                        }
                                        
                                    }
                                    
                                }
                                else if (_g1960.Copyright_LorriVik_g1976(line, 0, _g482._g488, true, true))
                                {
                                    ConvertCatchHeader(ref line, lines, lineIndex);
                                    
                                    Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    _g2337.Push(new Copyright_LorriVik_g2291(_g2290.CatchBlock, _g1960.Copyright_LorriVik_g1971(line)));
                                }
                                else if (_g1960.Copyright_LorriVik_g1976(line, 0, _g482._g527, true, true))
                                {
                                    _g2339 = true;
                                    
                                    //switch statement
                                    int switchParenIndex = line.IndexOf('(');
                                    
                                    string switchExpression = Copyright_LorriVik_g316._g318(line, switchParenIndex);
                                    
                                    if (_g1960.Copyright_LorriVik_g1996(switchExpression, ',', false).Count > 1)
                                    {
                                        //switching on tuple pattern
                                        Copyright_LorriVik_g1416._g1438(_g393.SwitchOnTuplePattern);
                                        
                                        line = _g342._g353(Copyright_LorriVik_g26._g28);
                                        
                                        Copyright_LorriVik_g466._g470(lines, lineIndex);
                                        
                                        goto L14;
                                    }
                                    
                                    string switchIndent = _g1960.Copyright_LorriVik_g1971(line);
                                    
                                    if (! Options._g1237._g1244)
                                    {
                                        if (_g832.EndsWithOrdinal(switchExpression, "()") || _g2500._g2258.Copyright_LorriVik_g1701(switchExpression))
                                        {
                                            string switchTempName = _g2179._g2207;
                                            
                                            string switchAssignment = switchIndent + switchTempName + " = " + switchExpression;
                                            
                                            output.Append("\r\n" + Copyright_LorriVik_g2321._g2323(switchAssignment, true, null, false));
                                            
                                            line = switchIndent + "switch (" + switchTempName + ")";
                                        }
                                        
                                    }
                                    
                                    Copyright_LorriVik_g2291 switchBlock = new Copyright_LorriVik_g2291(_g2290.SwitchBlock, switchIndent);
                                    
                                    _g2337.Push(switchBlock);
                                    
                                    SwitchConversion switchInfo = new SwitchConversion(line, lines, lineIndex);
                                    
                                    Switches.Push(switchInfo);
                                    
                                    if (Options._g1237._g1244 && switchInfo.CanBeMatchStatement)
                                    {
                                        Copyright_LorriVik_g746.ConvertMatchStatement(ref line);
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                else if (_g1960.Copyright_LorriVik_g1976(line, 0, _g482._g487, true, true))
                                {
                                    _g2339 = true;
                                    
                                    _g1023.ParseCaseLabel(line, out bool isPatternVariable, out bool isPositionalPattern);
                                    
                                    if (isPatternVariable)
                                    {
                                        Copyright_LorriVik_g1416._g1438(_g393.CasePatternVariable);
                                    }
                                    else if (isPositionalPattern)
                                    {
                                        Copyright_LorriVik_g1416._g1438(_g393.CasePositionalPattern);
                                    }
                                    else if (_g1960._g2002(line, "when", 0, true) > -1)
                                    {
                                        Copyright_LorriVik_g1416._g1438(_g393.CaseWhenKeyword);
                                    }
                                    
                                    if (line.EndsWith(':') && Switches.Count > 0)
                                    {
                                        Switches.Peek().ConvertCaseLabel(ref line, lines, lineIndex, out bool stopCase);
                                        
                                        if (stopCase)
                                        {
                                            return;
                                        }
                                    }
                                    
                                }
                                else if (_g832.RemoveSpaces(line) == _g482._g492 + ":")
                                {
                                    _g2339 = true;
                                    
                                    if (Switches.Count > 0)
                                    {
                                        Switches.Peek().ConvertDefaultLabel(ref line, lines, ref lineIndex, output, out bool defaultHandled);
                                        
                                        if (! defaultHandled)
                                        {
                                            goto L14;
                                        }
                                        
                                        return;
                                    }
                                    
                                    goto L14;
                                }
                                else if (_g1960.Copyright_LorriVik_g1976(line, 0, "lock", true, true))
                                {
                                    _g2339 = true;
                                    
                                    Copyright_LorriVik_g466.Copyright_LorriVik_g481(lines, lineIndex);
                                    
                                    Copyright_LorriVik_g1416._g1438(_g393.LockBlock);
                                    
                                    Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    Copyright_LorriVik_g2291 lockBlock = new Copyright_LorriVik_g2291(_g2290.LockBlock, _g1960.Copyright_LorriVik_g1971(line));
                                    
                                    _g2337.Push(lockBlock);
                                }
                                else if (_g1960.Copyright_LorriVik_g1976(line, 0, _g482._g533, true, true))
                                {
                                    _g2339 = true;
                                    
                                    _g994.ConvertUsingDeclaration(ref line, lines, lineIndex);
                                    
                                    Copyright_LorriVik_g466.Copyright_LorriVik_g481(lines, lineIndex);
                                    
                                    bool usingHasBody = Copyright_LorriVik_g466.Copyright_LorriVik_g471(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex);
                                    
                                    int usingOpenIndex;
                                    int usingCloseIndex;
                                    
                                    if (_g832.RemoveSpaces(line) == "using(null)")
                                    {
                                        if (usingHasBody)
                                        {
                                            usingOpenIndex = _g1724._g1778(lines, lineIndex + 1, true);
                                            
                                            usingCloseIndex = Copyright_LorriVik_g466._g472(lines, usingOpenIndex);
                                            
                                            if (usingCloseIndex > -1)
                                            {
                                                lines[usingOpenIndex] = "ignore";
                                                
                                                lines[usingCloseIndex] = "ignore";
                                            }
                                            
                                        }
                                        
                                        return;
                                        
                                    }
                                    
                                    ConvertUsingStatement(ref line);
                                    
                                    Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    Copyright_LorriVik_g2291 usingBlock = new Copyright_LorriVik_g2291(_g2290.UsingBlock, _g1960.Copyright_LorriVik_g1971(line));
                                    
                                    _g2337.Push(usingBlock);
                                }
                                else if (_g2337.Count > 0 && _g2337.Peek().Kind != _g2290.None && Copyright_LorriVik_g466.Copyright_LorriVik_g471(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex) && _g1023.IsMethodHeader(line, "", out bool localFlag1, out bool localFlag2, out bool localFlag3))
                                {
                                    Copyright_LorriVik_g1416._g1438(_g393.LocalFunction);
                                    
                                    Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
                                    
                                    isLocalFunction = true;
                                    
                                    goto L14;
                                }
                                
                                if (_g1023.IsDeconstruction(line))
                                {
                                    goto L14;
                                }
                                
                                string qualifierPrefix = Copyright_LorriVik_g2481._g2258.Copyright_LorriVik_g811;
                                
                                if (qualifierPrefix.Length > 0)
                                {
                                    _g539._g540(ref line, qualifierPrefix);
                                }
                                
                                if (IsLinqQuery(line) || _g607.ContainsLinqQuery(line))
                                {
                                    Copyright_LorriVik_g1416._g1438(_g393.NoEquivalentToLINQQueries);
                                }
                                
                                if (_g1960._g2002(line, _g482._g505, 0, true) > -1)
                                {
                                    //goto statement
                                    Copyright_LorriVik_g1416._g1438(_g393.NoGoto);
                                    goto L14;
                                }
                                
                                if (_g1023.IsEventSubscription(line, Copyright_LorriVik_g1021.AddHandlerStatement, isInInitializeComponent) || _g1023.IsEventSubscription(line, Copyright_LorriVik_g1021.RemoveHandlerStatement, isInInitializeComponent))
                                {
                                    Copyright_LorriVik_g1416._g1438(_g393.EventWireups);
                                    goto L14;
                                }
                                
                                ReplaceRefParameters(ref line, _g2344);
                                
                                ReplaceOutParameters(ref line, _g2345);
                                
                                ConvertNewExpressionCalls(ref line, lines, lineIndex);
                                
                                ConvertCasts(ref line, lines, ref currentIndex);
                                
                            }
                            
                            switch (lineType)
                            {
                            case _g1022.MethodLogic:
                            case _g1022.FieldDeclaration:
                            case _g1022.StandardMethodHeader:
                            case _g1022.PropertyMethodHeader:
                            case _g1022.OperatorMethodHeader:
                            case _g1022.ConstructorMethodHeader:
                            case _g1022.DelegateDeclaration:
                                _g442.Copyright_LorriVik_g451(ref line, isDeclaration);
                                break;
                            }
                            
                            if (lineType == _g1022.None || lineType == _g1022.FieldDeclaration)
                            {
                                CheckUnsignedRightShift(ref line);
                                
                                _g1023.CheckForThrowExpression(line);
                            }
                            
                            if (lineType == _g1022.None || lineType == _g1022.FieldDeclaration)
                            {
                                int defaultIndex = -1;
                                
                                while ((defaultIndex = _g1960._g2002(line, _g482._g492 + "(", defaultIndex + 1, true)) > -1)
                                {
                                    if (AppCore._g63)
                                    {
                                        return;
                                    }
                                    
                                    int defaultOpenParen = line.IndexOf('(', defaultIndex);
                                    
                                    int defaultCloseParen = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, defaultOpenParen);
                                    
                                    if (defaultCloseParen > -1)
                                    {
                                        string defaultTypeName = Copyright_LorriVik_g316._g318(line, defaultOpenParen, defaultCloseParen);
                                        
                                        if (defaultTypeName.Length > 0 && _g1960.Copyright_LorriVik_g1996(defaultTypeName, ',', false).Count == 1)
                                        {
                                            string defaultValue = _g2253.DefaultValueFor(defaultTypeName, "", false);
                                            
                                            line = _g832.ReplaceRange(line, defaultIndex, 1 + defaultCloseParen - defaultIndex, defaultValue);
                                        }
                                        
                                    }
                                    
                                }
                                
                                if (_g463.TrySplitDeclarationAssignment(ref line, lines, lineIndex, ref currentIndex, isDeclaration))
                                {
                                    closeDoWhile = false;
                                }
                                
                                ConvertIsOperator(ref line, output, lines, lineIndex);
                                
                                _g1199.ManuallyConvertLogicalExpressions(ref line, lines, ref currentIndex);
                                
                                _g994.ConvertArrayInitializers(ref line);
                                
                                string currentClassName = Copyright_LorriVik_g2481._g2258._g1605();
                                
                                _g2500._g2258._g2505(ref line, output, currentClassName, false, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                _g2500._g2258.Copyright_LorriVik_g2506(ref line, output, currentClassName, false, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                _g2500._g2258._g2507(ref line, output, lines, ref currentIndex, isDeclaration, this);
                                
                                _g2500._g2258._g2508(ref line, output, currentClassName, lines, ref currentIndex, isDeclaration, this);
                                
                                if (_g1960._g2002(line, "stackalloc", 0, true) > -1)
                                {
                                    Copyright_LorriVik_g1416._g1438(_g393.StackAlloc);
                                }
                                
                                _g994.ConvertNamedArguments(ref line, out bool skipMemberCalls);
                                
                                ConvertNullCoalescing(ref line, output, lines, lineIndex, out bool linesInserted);
                                
                                if (linesInserted)
                                {
                                    //suppress other changes
                                    return;
                                }
                                
                                if (line.IndexOf('(') > -1 && ! skipMemberCalls)
                                {
                                    _g2257._g2258._g2264(ref line, output, lines, ref currentIndex, this);
                                    
                                    if (line.IndexOf('.') > -1)
                                    {
                                        _g2257._g2258._g2265(ref line, output, lines, ref currentIndex, isDeclaration, currentClassName, this);
                                    }
                                    
                                }
                                
                                if (line.IndexOf('.') > -1)
                                {
                                    _g2257._g2258.Copyright_LorriVik_g2266(ref line, isDeclaration, currentClassName, output, lines, ref currentIndex, this);
                                }
                                
                                _g2500._g2258._g2519(ref line, false, currentClassName, output, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                _g2500._g2258.Copyright_LorriVik_g2521(ref line, false, currentClassName, output, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                _g2500._g2258._g2523(ref line, false, currentClassName, output, lines, ref currentIndex, isDeclaration, this);
                                
                                if (lineType == _g1022.None)
                                {
                                    _g2500._g2258._g2522(ref line, false, currentClassName, output, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                    
                                    Copyright_LorriVik_g746.ConvertIncrementsAndDecrements(ref line, lines, lineIndex, output, isDoWhileTail, out deferredStatement, this, "");
                                    
                                }
                                
                                Copyright_LorriVik_g746.ConvertEmbeddedAssignments(ref line, isDeclaration);
                                
                                _g607.ConvertArrayStaticMethods(ref line);
                                
                                _g607.ConvertStringStaticMethods(ref line);
                                
                                _g607.ConvertDateTimeOffsetMethods(ref line);
                                
                                _g607.ConvertConvertMethods(ref line);
                                
                                Copyright_LorriVik_g746.TernaryCorrection(ref line);
                                
                                AddImplicitArrayType(ref line);
                                
                                _g607.ConvertParseMethods(ref line);
                                
                            }
                            
                            ConvertRefOutArguments(ref line, output, lines, ref currentIndex);
                            
                            if (lineType == _g1022.None)
                            {
                                ConvertTryParseCalls(ref line);
                            }
                            
                            if (lineType == _g1022.None)
                            {
                                if (! isNested)
                                {
                                    _g2500._g2258._g2502();
                                }
                                
                                Copyright_LorriVik_g746.FloatingPointIntegerDivisionConversions(ref line);
                                
                                Copyright_LorriVik_g746.ConvertModulusOperatorToPython(ref line);
                                
                                _g607.ConvertObjectMethods(ref line, this);
                                
                                _g607.ConvertStringLiteralMembers(ref line);
                                
                                ConvertOutVariableDeclarations(ref line);
                                
                            }
                            
                            _g994._g1020(ref line, usingAliases);
                            _g1282._g1339(ref line);
                            
                            if (lineType == _g1022.None || lineType == _g1022.FieldDeclaration)
                            {
                                Copyright_LorriVik_g746.ConvertCastsAndParentheses(ref line);
                                
                                ConvertObjectCreation(ref line);
                                
                                Copyright_LorriVik_g746.FixAngledBrackets(ref line);
                                
                            }
                            
                            if (lineType == _g1022.None)
                            {
                                _g994.ConvertRangeAndIndexOperators(ref line);
                                
                                _g607.ConvertMathMethods(ref line);
                                
                                int mathIndex = -1;
                                
                                while ((mathIndex = _g1960._g2002(line, "math.", mathIndex + 1, true)) > -1)
                                {
                                    if (! _g1960.Copyright_LorriVik_g1976(line, mathIndex, "math.pow(", false, true))
                                    {
                                        _g2338.RequireMath();
                                        
                                        break;
                                    }
                                    
                                }
                                
                                _g607.ConvertCharMethods(ref line);
                                
                                _g607.ConvertConsoleMethods(ref line);
                                
                            }
                            
                        }
                    }
                }
            }
            
            L14:
            
            if (typeHint.Length > 0)
            {
                int equalsIndex = line.IndexOf('=');
                
                if (equalsIndex > -1)
                {
                    line = line.Substring(0, equalsIndex).TrimEnd() + typeHint + " = " + line.Substring(equalsIndex + 1).TrimStart();
                }
                else
                {
                    line = line + typeHint;
                }
                
            }
            
            if (! isNested)
            {
                Copyright_LorriVik_g1416.Copyright_LorriVik_g1431(output);
            }
            
            if (isLocalFunction && attributes.Length > 0)
            {
                output.Append("\r\n" + _g342._g353(_g1960.Copyright_LorriVik_g1971(Copyright_LorriVik_g26._g28) + attributes));
            }
            
            if (output.Length == 0)
            {
                output.Append(line.TrimEnd(';'));
            }
            else
            {
                output.Append("\r\n" + line.TrimEnd(';'));
            }
            
            if (trailingComment.Length > 0)
            {
                output.Append(" " + _g342._g344 + trailingComment);
            }
            
            if (isDoWhileTail)
            {
                if (deferredStatement.Length > 0)
                {
                    string deferredLine = _g1960.Copyright_LorriVik_g1971(line) + Copyright_LorriVik_g2321._g2323(deferredStatement, true, null, false).TrimStart();
                    
                    output.Append("\r\n" + deferredLine);
                }
                
                if (Copyright_LorriVik_g2346.Count > 0)
                {
                    foreach (string pendingLine in Copyright_LorriVik_g2346)
                    {
                        output.Append("\r\n" + pendingLine);
                    }
                    Copyright_LorriVik_g2346.Clear();
                }
            }
            
            if (closeDoWhile && _g2337.Count > 0)
            {
                PopBlock(lines, lineIndex, false, out bool poppedClass, out bool poppedStruct, out bool poppedMethod, out bool poppedEnum, out bool poppedInterface, out bool poppedNamespace);
                _g2500._g2258._g467(_g2337.Count + 1);
            }
            
        }
        catch (System.Exception ex)
        {
            Copyright_LorriVik_g1416._g1447(output, isNested, ex);
        }
        
    }
    private void ConvertMethodHeader(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, out bool stopProcessing, out bool skipToOutput)
    {
        stopProcessing = false;
        skipToOutput = false;
        
        line = _g1960._g1995(line, _g482._g498 + " ", "", false, true);
        
        _g2339 = true;
        
        isStaticMethod = _g1960._g2002(line, _g482.Copyright_LorriVik_g376, 0, true) > -1;
        
        _g2290 blockType;
        
        string methodName = _g1023._g1079(line, out bool methodFlag, out string unusedNameSuffix);
        
        int parameterCount;
        int unusedCount;
        bool unusedFlag;
        System.Collections.Generic.List<_g2475> parameterInfos;
        _g2500._g2258._g2509(line, false, out parameterCount, out unusedCount, out unusedFlag, out parameterInfos);
        
        if (_g1960._g1999(line, '~', 0) > -1)
        {
            blockType = _g2290.MethodBlock;
            line = _g1960.Copyright_LorriVik_g1971(line) + "def finalizer(self):";
            
            _g2337.Push(new Copyright_LorriVik_g2291(blockType, _g1960.Copyright_LorriVik_g1971(line)));
            
            Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
            
            skipToOutput = true;
            return;
        }
        
        Copyright_LorriVik_g2481._g2258._g1618(line);
        
        Copyright_LorriVik_g746.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
        
        _g2380.ConvertHeader(ref line, methodName, Copyright_LorriVik_g2481._g2258._g1605(), false, false, false, false, false, out blockType, output, lines, lineIndex, true, out _g385 returnType, methodFlag, this, false);
        
        if (returnType != null)
        {
            currentReturnTypeName = returnType._g365 + returnType.Copyright_LorriVik_g366 + returnType.Copyright_LorriVik_g386;
        }
        
        if (blockType != _g2290.PropertyBlock && methodName.Length > 0 && _g2500._g2258._g1687(methodName) > 1)
        {
            Copyright_LorriVik_g1416._g1438(_g393.MethodOverloads);
        }
        
        line = _g1960._g1995(line, "override ", "", false, true);
        line = _g1960._g1995(line, "sealed ", "", false, true);
        
        if (blockType == _g2290.PropertyBlock)
        {
            _g2339 = false;
            
            stopProcessing = true;
            return;
        }
        
        if (returnType != null && blockType == _g2290.MethodBlock)
        {
            currentReturnType = new _g2458(returnType._g365, returnType.Copyright_LorriVik_g366, returnType.Copyright_LorriVik_g386);
        }
        else
        {
            currentReturnType = null;
        }
        
        bool isMainMethod = false;
        
        if (isStaticMethod && methodName == "Main")
        {
            string originalLine = Copyright_LorriVik_g26._g28;
            
            if (_g1960._g2002(originalLine, "static void Main(", 0, true) > -1 || _g1960._g2002(originalLine, "static int Main(", 0, true) > -1)
            {
                int mainParenIndex = originalLine.IndexOf('(');
                
                if (Copyright_LorriVik_g316.Copyright_LorriVik_g321(originalLine, mainParenIndex) > -1)
                {
                    string mainParameters = Copyright_LorriVik_g316._g318(originalLine, mainParenIndex);
                    
                    if (mainParameters.Length > 0)
                    {
                        int mainParameterCount = _g1960.Copyright_LorriVik_g1996(mainParameters, ',', false).Count;
                        
                        if (mainParameterCount == 1 && mainParameters.Contains("[]"))
                        {
                            isMainMethod = true;
                            
                            if (Options._g2469._g2474)
                            {
                                _g2302._g2320(mainParameterCount);
                            }
                            
                        }
                        
                    }
                    else
                    {
                        isMainMethod = true;
                        
                        if (Options._g2469._g2474)
                        {
                            _g2302._g2320(0);
                        }
                        
                    }
                    
                }
                
            }
            
        }
        
        common.AddTypeHintsFromLocalMethods(TypeVarNames);
        
        if (! isMainMethod && blockType != _g2290.PropertyBlock && _g2500._g2258._g1684(out string newName, out _g2499 renameKind))
        {
            if (renameKind != _g2499.None)
            {
                _g2500._g2258._g2530(methodName, renameKind);
            }
            
            line = _g1960._g1995(line, methodName, newName, false, true);
            
            methodName = newName;
        }
        
        if (_g2344.Count > 0)
        {
            _g2302._g2314(Copyright_LorriVik_g2301.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            _g2302._g2314(Copyright_LorriVik_g2301.OutObject);
        }
        
        _g2337.Push(new Copyright_LorriVik_g2291(blockType, _g1960.Copyright_LorriVik_g1971(line)));
        
        if (_g1960._g1977(line, line.Length - 1, "InitializeComponent()", true, true) && _g1960._g2002(line.Trim(), _g482._g537, 0, true) > -1)
        {
            isInInitializeComponent = true;
        }
        
        if (isStaticMethod)
        {
            output.Append("\r\n" + _g1960.Copyright_LorriVik_g1971(line) + "@staticmethod");
            
            line = _g1960._g1995(line, "static ", "", false, true);
        }
        else
        {
            int selfIndex = line.IndexOf('(');
            
            if (selfIndex > -1)
            {
                if (_g1960._g2015(line, selfIndex + 1) == ')')
                {
                    line = line.Insert(selfIndex + 1, "self");
                }
                else
                {
                    line = line.Insert(selfIndex + 1, "self, ");
                }
                
            }
            
        }
        
        Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
        
        _g2158._g2173(ref line, ref methodName, parameterCount, ! isStaticMethod);
        
    }
    private void ConvertConstructorHeader(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, out bool skipToOutput)
    {
        skipToOutput = false;
        
        line = _g1960._g1995(line, _g482._g498 + " ", "", false, true);
        
        _g2339 = true;
        
        isStaticMethod = _g1960._g2002(line, _g482.Copyright_LorriVik_g376, 0, true) > -1;
        
        currentReturnTypeName = null;
        
        currentReturnType = null;
        
        string constructorName = _g1023.GetNameBeforeParentheses(line);
        
        int parameterCount;
        int unusedCount;
        bool unusedFlag;
        System.Collections.Generic.List<_g2475> parameterInfos;
        _g2500._g2258._g2509(line, false, out parameterCount, out unusedCount, out unusedFlag, out parameterInfos);
        
        Copyright_LorriVik_g2481._g2258._g1618(line);
        
        Copyright_LorriVik_g746.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
        
        string className = Copyright_LorriVik_g2481._g2258._g1605();
        
        _g2380.ConvertHeader(ref line, constructorName, className, false, false, false, false, false, out _g2290 blockType, output, lines, lineIndex, true, out _g385 returnType, false, this, true);
        
        if (_g2344.Count > 0)
        {
            _g2302._g2314(Copyright_LorriVik_g2301.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            _g2302._g2314(Copyright_LorriVik_g2301.OutObject);
        }
        
        _g2337.Push(new Copyright_LorriVik_g2291(blockType, _g1960.Copyright_LorriVik_g1971(line)));
        
        if (isStaticMethod)
        {
            hasStaticInitializer = true;
            
            output.Append("\r\n" + _g1960.Copyright_LorriVik_g1971(line) + "@staticmethod");
            
            line = _g1960.Copyright_LorriVik_g1971(line) + "def _static_initializer():";
            
            Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
            
            skipToOutput = true;
            return;
        }
        
        int braceIndex = _g1724.Copyright_LorriVik_g1776(lines, lineIndex + 1);
        
        if (braceIndex > -1 && _g1960.Copyright_LorriVik_g1976(lines[braceIndex], 0, '{', true))
        {
            string indent = _g1960.Copyright_LorriVik_g1971(line);
            
            if (Copyright_LorriVik_g2481._g2258.Copyright_LorriVik_g1601 > 0 && indent.Length > _g2179._g2194.Length)
            {
                indent = indent.Substring(_g2179._g2194.Length);
            }
            
            _g2558 constructors = _g2500._g2258.Copyright_LorriVik_g1651;
            
            if (constructors != null && constructors.HasInstanceFields)
            {
                if (constructors.ReferenceCount == 1)
                {
                    constructors.InsertConstructorInstanceFields(lines, ref braceIndex, indent);
                }
                else if (constructors.ReferenceCount > 1)
                {
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "this." + _g2179._g2199 + "();");
                }
                
            }
            
        }
        
        if (isStaticMethod)
        {
            line = _g1960._g1995(line, "static ", "", false, true);
        }
        else
        {
            if (className.Length > 0)
            {
                _g2558 classConstructors = _g2500._g2258.Copyright_LorriVik_g1651;
                
                if (classConstructors != null && classConstructors.ReferenceCount > 1)
                {
                    Copyright_LorriVik_g1416._g1438(_g393.MultipleConstructors);
                }
                
                line = _g1960._g1995(line, className, "__init__", false, true);
            }
            else
            {
                line = _g1960._g1995(line, constructorName, "__init__", false, true);
            }
            
            int selfIndex = line.IndexOf('(');
            
            if (selfIndex > -1)
            {
                if (_g1960._g2015(line, selfIndex + 1) == ')')
                {
                    line = line.Insert(selfIndex + 1, "self");
                }
                else
                {
                    line = line.Insert(selfIndex + 1, "self, ");
                }
                
            }
            
        }
        
        Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
        
    }
    private void ConvertOperatorHeader(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        _g2339 = true;
        
        isStaticMethod = true;
        
        currentReturnTypeName = null;
        
        currentReturnType = null;
        
        line = _g1960._g1995(line, _g482._g498 + " ", "", false, true);
        
        string operatorName = _g1023._g1079(line, out bool operatorFlag, out string unusedNameSuffix);
        
        int parameterCount;
        int unusedCount;
        bool unusedFlag;
        System.Collections.Generic.List<_g2475> parameterInfos;
        _g2500._g2258._g2509(line, false, out parameterCount, out unusedCount, out unusedFlag, out parameterInfos);
        
        _g2290 blockType;
        _g385 returnType;
        _g2380.ConvertHeader(ref line, operatorName, Copyright_LorriVik_g2481._g2258._g1605(), true, false, false, false, false, out blockType, output, lines, lineIndex, true, out returnType, operatorFlag, this, false);
        
        if (_g2344.Count > 0)
        {
            _g2302._g2314(Copyright_LorriVik_g2301.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            _g2302._g2314(Copyright_LorriVik_g2301.OutObject);
        }
        
        _g2337.Push(new Copyright_LorriVik_g2291(_g2290.OperatorBlock, _g1960.Copyright_LorriVik_g1971(line)));
        
        output.Append("\r\n" + _g1960.Copyright_LorriVik_g1971(line) + "@staticmethod");
        line = _g1960._g1995(line, "static ", "", false, true);
        
        Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
        
    }
    private static void ConvertPreprocessorDirective(ref string line, out bool skipLine)
    {
        skipLine = false;
        
        string directive = line.Trim();
        
        if (! _g832._g839(directive, "#else") && ! _g832._g839(directive, "#elif") && ! _g832._g839(directive, "#endif"))
        {
            if (_g832._g839(directive, "#region") || _g832._g839(directive, "#endregion"))
            {
                if (Options._g2469._g2472 == _g2468.RemoveRegion)
                {
                    skipLine = true;
                    return;
                }
                else if (Options._g2469._g2472 == _g2468.Default)
                {
                    Copyright_LorriVik_g1416._g1438(_g393.NoPreprocessor);
                }
                
            }
            else
            {
                Copyright_LorriVik_g1416._g1438(_g393.NoPreprocessor);
            }
            
        }
        
        line = _g1960.Copyright_LorriVik_g1971(line) + _g342._g344 + line.Trim();
    }
    private void ConvertBlockStatement(ref string line, out bool isBlockStatement, out bool finished, bool isNested, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, ref string trailingComment)
    {
        finished = false;
        
        _g1023.ParseBlockKeyword(line, isInEnum, out isBlockStatement, out bool isTry, out bool isCatchAll, out bool isFinally, out bool isElse, out bool isDo, out bool isChecked, out bool isUnchecked, out bool isUnsafe, out bool isOpeningBrace, out bool isClosingBrace, out bool isBreak, out bool needsBlockSuffix);
        
        if (isBlockStatement)
        {
            line = line.TrimEnd();
            
            if (isOpeningBrace)
            {
                Copyright_LorriVik_g2291 topBlock;
                
                if (_g2337.Count > 0)
                {
                    topBlock = _g2337.Peek();
                }
                else
                {
                    topBlock = new Copyright_LorriVik_g2291(_g2290.UnknownBlock, "");
                }
                
                if (_g2337.Count == 0 || topBlock.State != _g1102.WaitingForBlockType)
                {
                    _g2337.Push(new Copyright_LorriVik_g2291(_g2290.UnknownBlock, _g1102.WaitingForClosingBrace, _g1960.Copyright_LorriVik_g1971(line)));
                }
                else if (topBlock.State == _g1102.WaitingForBlockType)
                {
                    topBlock.WaitForClosingBrace();
                }
                
                finished = true;
                return;
            }
            else if (isClosingBrace)
            {
                if (_g2337.Count > 0)
                {
                    if (_g2337.Peek().Kind == _g2290.SwitchBlock && Switches.Count > 0)
                    {
                        Switches.Pop();
                    }
                    
                    Copyright_LorriVik_g2291 closedBlock = PopBlock(lines, lineIndex, true, out bool isClass, out bool isStruct, out bool isMethod, out bool isEnum, out bool isInterface, out bool isNamespace);
                    
                    if (isEnum)
                    {
                        isInEnum = false;
                        
                        currentEnumName = "";
                        
                        lastEnumValue = "-1";
                    }
                    else if (isMethod)
                    {
                        EndMethod(line, output);
                    }
                    else if (isNamespace)
                    {
                        Copyright_LorriVik_g2481._g2258._g1603();
                    }
                    else if (isClass || isStruct)
                    {
                        Copyright_LorriVik_g851.BeginOrEndType();
                    }
                    
                    if (isClass || isStruct || isInterface)
                    {
                        Copyright_LorriVik_g2481._g2258._g1600();
                    }
                    
                    if (! isNested)
                    {
                        Copyright_LorriVik_g1416.Copyright_LorriVik_g1431(output);
                    }
                    
                    if (closedBlock != null)
                    {
                        closedBlock.AppendLine(line, output, _g2339, ref trailingComment);
                    }
                    
                    _g2500._g2258._g467(_g2337.Count + 1);
                    
                    
                    finished = true;
                    return;
                }
                
                _g2500._g2258._g467(_g2337.Count + 1);
                
                return;
            }
            
            if (isElse)
            {
                line = line + ":";
                
                Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                _g2337.Push(new Copyright_LorriVik_g2291(_g2290.ElseBlock, _g1960.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isBreak)
            {
                Copyright_LorriVik_g2291[] blocks = _g2337.ToArray();
                
                bool isInSwitch;
                
                if (blocks.Length >= 1 && blocks[0].Kind == _g2290.SwitchBlock)
                {
                    isInSwitch = true;
                }
                else if (blocks.Length >= 2 && blocks[1].Kind == _g2290.SwitchBlock && blocks[0].Kind == _g2290.None)
                {
                    isInSwitch = true;
                }
                else
                {
                    isInSwitch = false;
                }
                
                if (isInSwitch)
                {
                    finished = true;
                    return;
                }
                
            }
            else if (needsBlockSuffix)
            {
                Copyright_LorriVik_g2291 suffixBlock = FindResourceBlock();

                if (suffixBlock != null && suffixBlock.Prefix.Length > 0)
                {
                    output.Append("\r\n" + _g1960.Copyright_LorriVik_g1971(line) + suffixBlock.Prefix.TrimStart());
                    return;
                }
                
            }
            else if (isTry)
            {
                _g2339 = true;
                line = line + ":";
                
                Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                _g2337.Push(new Copyright_LorriVik_g2291(_g2290.TryBlock, _g1960.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isCatchAll)
            {
                line = _g1960.Copyright_LorriVik_g1971(line) + "except:";
                
                Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                _g2337.Push(new Copyright_LorriVik_g2291(_g2290.CatchBlock, _g1960.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isFinally)
            {
                line = line + ":";
                
                Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                _g2337.Push(new Copyright_LorriVik_g2291(_g2290.FinallyBlock, _g1960.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isDo)
            {
                _g2339 = true;
                Copyright_LorriVik_g466.Copyright_LorriVik_g481(lines, lineIndex);
                
                ++doWhileDepth;
                
                string indent = _g1960.Copyright_LorriVik_g1971(line);
                
                if (doWhileDepth > 1)
                {
                    output.Append("\r\n" + indent + "loop_condition" + doWhileDepth.ToString() + " = True");
                    line = indent + "while loop_condition" + doWhileDepth.ToString() + ":";
                }
                else
                {
                    output.Append("\r\n" + indent + "loop_condition = True");
                    line = indent + "while loop_condition:";
                }
                
                Copyright_LorriVik_g746.Copyright_LorriVik_g776(lines, lineIndex, true);
                
                _g2337.Push(new Copyright_LorriVik_g2291(_g2290.DoWhileBlock, _g1960.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isChecked)
            {
                _g2339 = true;
                
                _g2337.Push(new Copyright_LorriVik_g2291(_g2290.CheckedBlock, _g1960.Copyright_LorriVik_g1971(line)));
                
                Copyright_LorriVik_g1416._g1438(_g393.NoCheckedBlocks);
                
                return;
            }
            else if (isUnchecked)
            {
                _g2339 = true;
                
                _g2337.Push(new Copyright_LorriVik_g2291(_g2290.UncheckedBlock, _g1960.Copyright_LorriVik_g1971(line)));
                
                Copyright_LorriVik_g1416._g1438(_g393.NoUncheckedBlocks);
                
                return;
            }
            else if (isUnsafe)
            {
                _g2339 = true;
                
                Copyright_LorriVik_g1416._g1438(_g393.CSharpUnsafeCode);
                
                Copyright_LorriVik_g466._g469(ref line, lines, lineIndex);
            }
            
        }
        
    }
    private void ConvertLambdaParameters(ref string line)
    {
        int arrowIndex = -1;
        
        while ((arrowIndex = _g1960._g1999(line, "=>", arrowIndex + 1, true)) > 0)
        {
            if (AppCore._g63)
            {
                return;
            }

            if (_g1960._g2017(line, arrowIndex - 1) == ')')
            {
                int closeParen = line.LastIndexOf(')', arrowIndex - 1);
                
                int openParen = Copyright_LorriVik_g316._g322(line, closeParen);
                
                if (openParen > -1)
                {
                    string parameters = Copyright_LorriVik_g316._g318(line, openParen, closeParen);
                    
                    if (parameters.Length > 0 && ! _g832.EndsWithOrdinal(line, "=>"))
                    {
                        System.Collections.Generic.List<string> refParameters = new System.Collections.Generic.List<string>();
                        
                        System.Collections.Generic.List<string> outParameters = new System.Collections.Generic.List<string>();
                        
                        string converted = _g2380.ConvertParameters(parameters, true, null, refParameters, outParameters, out int unusedCount, true, -1, this);
                        
                        if (refParameters.Count > 0 || outParameters.Count > 0)
                        {
                            string body = line.Substring(arrowIndex + "=>".Length);
                            
                            if (refParameters.Count > 0)
                            {
                                ReplaceRefParameters(ref body, refParameters);
                            }
                            
                            if (outParameters.Count > 0)
                            {
                                ReplaceOutParameters(ref body, outParameters);
                            }
                            
                            line = line.Substring(0, arrowIndex) + "=>" + body;
                        }
                        
                        line = _g832.ReplaceRange(line, openParen + 1, closeParen - openParen - 1, converted);
                        
                        arrowIndex = arrowIndex + converted.Length - parameters.Length;
                    }
                    
                }
                
            }
            
        }
        
    }
    private void EndMethod(string line, System.Text.StringBuilder output)
    {
        _g2339 = false;
        
        isStaticMethod = false;
        
        isInInitializeComponent = false;
        
        currentReturnTypeName = "";
        
        currentReturnType = null;
        
        _g2342.Clear();
        
        _g2343.Clear();
        
        _g2344.Clear();
        
        _g2345.Clear();
        
        Copyright_LorriVik_g2481._g2258._g1582();
        
        if (hasStaticInitializer)
        {
            output.Append("\r\n\r\n" + _g1960._g2027(_g1960.Copyright_LorriVik_g1971(line), _g2179._g2194.Length) + "_static_initializer()");
            
            hasStaticInitializer = false;
        }
        
        Copyright_LorriVik_g851._g9();
    }
    private bool IsLinqQuery(string line)
    {
        int fromIndex = _g1960._g2002(line, "from", 0, true);
        
        if (fromIndex > -1)
        {
            int afterIndex = fromIndex + "from".Length;
            
            if (afterIndex < line.Length)
            {
                char nextChar = _g1960._g2015(line, afterIndex);
                
                if (nextChar == '(' || nextChar == '.' || nextChar == '{')
                {
                    return false;
                }
                
                if (! _g2500._g2258.Copyright_LorriVik_g1671("from") && ! _g2500._g2258._g1677("from") && ! _g2500._g2258._g688("from") && ! _g2500._g2258._g1689("from"))
                {
                    return true;
                }
                
            }
            
        }
        
        return false;
    }
    private void InsertDefaultConstructor(string line, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        _g2558 constructors = _g2500._g2258.Copyright_LorriVik_g1651;
        
        if (constructors != null && constructors.HasInstanceFields)
        {
            int braceIndex = _g1724.Copyright_LorriVik_g1776(lines, lineIndex + 1);
            
            if (braceIndex > -1 && _g1960.Copyright_LorriVik_g1976(lines[braceIndex], 0, '{', true))
            {
                string indent = _g1960.Copyright_LorriVik_g1971(line) + _g2179._g2194;
                
                if (Copyright_LorriVik_g2481._g2258.Copyright_LorriVik_g1601 > 0 && indent.Length > _g2179._g2194.Length)
                {
                    indent = indent.Substring(_g2179._g2194.Length);
                }
                
                if (constructors.ReferenceCount == 0)
                //default constructor
                {
                    braceIndex++;
                    lines.Insert(braceIndex, "");
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "public " + Copyright_LorriVik_g2481._g2258._g1605() + "()");
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "{");
                    
                    constructors.InsertConstructorInstanceFields(lines, ref braceIndex, indent);
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "}");
                }
                else if (constructors.ReferenceCount > 1)
                {
                    braceIndex++;
                    lines.Insert(braceIndex, "");
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "public void " + _g2179._g2199 + "()");
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "{");
                    
                    constructors.InsertConstructorInstanceFields(lines, ref braceIndex, indent);
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "}");
                }
                
            }
            
        }
        
    }
    private void CheckUnsignedRightShift(ref string line)
    {
        int shiftIndex = -1;
        
        while ((shiftIndex = _g1960._g1999(line, ">>>", shiftIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            if (Copyright_LorriVik_g316._g340(line, shiftIndex + 2) <= -1)
            {
                Copyright_LorriVik_g1416._g1438(_g393.UnsignedRightShift);
                return;
            }
            
        }
        
    }
    private void ConvertCatchHeader(ref string line, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        int parenIndex = line.IndexOf('(');
        
        if (parenIndex > -1)
        {
            string exceptionDeclaration = Copyright_LorriVik_g316._g318(line, parenIndex);
            
            if (exceptionDeclaration.Contains(' '))
            {
                string variableName = _g1269._g1275(exceptionDeclaration, -1);
                
                int spaceIndex = exceptionDeclaration.LastIndexOf(' ');
                
                string typeName;
                string typeArguments;
                string arraySuffix;
                _g1724._g1765(exceptionDeclaration.Substring(0, spaceIndex).TrimEnd(), out typeName, out typeArguments, out arraySuffix);
                
                _g2500._g2258._g2513(variableName, typeArguments, arraySuffix, false, typeName, false, _g2337.Count);
                
                int nextIndex = _g1724._g1778(lines, lineIndex + 1, true);
                
                if (nextIndex > -1)
                {
                    string nextLine = lines[nextIndex].Trim();
                    
                    if (_g1960.Copyright_LorriVik_g1976(nextLine, 0, "when (", true, true) || _g1960.Copyright_LorriVik_g1976(nextLine, 0, "when(", true, true) || _g1103._g1118(nextLine))
                    {
                        line = line + " " + nextLine;
                        
                        Copyright_LorriVik_g1416._g1438(_g393.CatchFilter);
                        
                        lines[nextIndex] = "ignore";
                        return;
                    }
                    
                }
                
                line = _g1960.Copyright_LorriVik_g1971(line) + "except " + _g2500._g2258.PythonTypeReference(typeName) + " as " + variableName + ":";
                return;
            }
            
            line = _g1960.Copyright_LorriVik_g1971(line) + "except " + _g2500._g2258.PythonTypeReference(exceptionDeclaration) + ":";
        }
        
    }
    private void ConvertRefOutArguments(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, ref int lineIndex)
    {
        string[] keywords = new string[] {"out", "ref"};
        
        foreach (string keyword in keywords)
        {
            bool hasUnresolved = false;
            
            int keywordIndex = -1;
            
            while ((keywordIndex = _g1960._g2002(line, keyword, keywordIndex + 1, true)) > -1)
            {
                if (AppCore._g63)
                {
                    return;
                }

                if (Copyright_LorriVik_g316._g328(line, keywordIndex, _g314.Round))
                {
                    char previousChar = _g1960._g2017(line, keywordIndex - 1);
                    
                    if (previousChar == '(' || previousChar == ',')
                    {
                        int openParen = Copyright_LorriVik_g316._g320(line, keywordIndex, _g314.Round);
                        
                        if (openParen > -1)
                        {
                            int closeParen = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, openParen);
                            
                            if (closeParen > -1)
                            {
                                if (closeParen + 1 < line.Length && _g1960.Copyright_LorriVik_g1976(line, closeParen + 1, "=>", true, true))
                                {
                                    Copyright_LorriVik_g1416._g1438(_g393.UnresolvedKeywordInLambda, keyword);
                                }
                                else
                                {
                                    string arguments = Copyright_LorriVik_g316._g318(line, openParen, closeParen);
                                    
                                    if (arguments.Length > 0)
                                    {
                                        System.Collections.Generic.List<string> argumentList = _g1960.Copyright_LorriVik_g1996(arguments, ',', false);
                                        
                                        string result = "";
                                        
                                        for (int argumentIndex = 0; argumentIndex < argumentList.Count; argumentIndex++)
                                        {
                                            if (argumentIndex > 0)
                                            {
                                                result = result + ", ";
                                            }
                                            
                                            string argument = argumentList[argumentIndex].Trim();
                                            
                                            bool isRef = _g832._g839(argument, _g482.Copyright_LorriVik_g521 + " ");
                                            
                                            bool isOut = _g832._g839(argument, _g482._g515 + " ");
                                            
                                            if (isRef || isOut)
                                            {
                                                string expression = argument.Substring(4);
                                                
                                                string variable = _g1269._g1279(expression, 0);
                                                
                                                if (isRef && _g832.EndsWithOrdinal(variable, "." + HelperClasses.RefArgValueFieldName))
                                                {
                                                    variable = variable.Substring(0, variable.Length - (".".Length + HelperClasses.RefArgValueFieldName.Length));
                                                }
                                                else if (isOut && _g832.EndsWithOrdinal(variable, "." + HelperClasses.OutArgValueFieldName))
                                                {
                                                    variable = variable.Substring(0, variable.Length - (".".Length + HelperClasses.OutArgValueFieldName.Length));
                                                }
                                                
                                                _g2500._g2258._g1707(variable, out string variableType, out string variableTypeArguments, out string variableArraySuffix);
                                                
                                                if (variableType.Length > 0)
                                                {
                                                    string converted = expression;
                                                    
                                                    bool lineChanged = false;
                                                    
                                                    _g2384.ProcessReferenceArgument(ref converted, argument, ref line, output, lines, ref lineIndex, isRef, isOut, out bool linesInserted, ref lineChanged, this);
                                                    
                                                    if (linesInserted || lineChanged)
                                                    {
                                                        openParen = Copyright_LorriVik_g316._g320(line, keywordIndex, _g314.Round);
                                                        
                                                        if (openParen == -1)
                                                        {
                                                            return;
                                                        }
                                                        
                                                        closeParen = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, openParen);
                                                    }
                                                    
                                                    result = result + converted;
                                                }
                                                else
                                                {
                                                    result = result + argument;
                                                    
                                                    hasUnresolved = true;
                                                }
                                                
                                            }
                                            else
                                            {
                                                result = result + argument;
                                            }
                                            
                                        }
                                        
                                        line = _g832.ReplaceRange(line, openParen + 1, closeParen - openParen - 1, result);
                                    }
                                    
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                }
                
            }
            
            if (hasUnresolved)
            {
                if (keyword == "ref")
                {
                    Copyright_LorriVik_g1416._g1438(_g393.UnresolvedRefKeyword);
                }
                else if (keyword == "out")
                {
                    Copyright_LorriVik_g1416._g1438(_g393.UnresolvedOutKeyword);
                }
                
            }
            
        }
        
    }
    private void AddImplicitArrayType(ref string line)
    {
        line = _g1960._g1995(line, _g1340._g1377 + " [", _g1340._g1377 + "[", true, true);
        
        int newIndex = -1;
        
        while ((newIndex = _g1960._g2002(line, _g1340._g1377 + "[", newIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeBracket = Copyright_LorriVik_g316._g337(line, newIndex + _g482.Copyright_LorriVik_g511.Length);
            
            if (closeBracket != -1 && _g1960._g2015(line, closeBracket + 1) == '{')
            {
                int braceIndex;
                
                for (int position = (braceIndex = _g1960._g1999(line, '{', closeBracket)) + 1; position < line.Length; ++position)
                {
                    if (! char.IsWhiteSpace(line[position]))
                    {
                        if (line[position] != '{')
                        {
                            break;
                        }
                        else
                        {
                            braceIndex = position;
                        }
                        
                    }
                    
                }
                
                string initializer = Copyright_LorriVik_g316._g318(line, braceIndex);
                
                if (initializer.Length > 0)
                {
                    string typeName;
                    string typeArguments;
                    string arraySuffix;
                    if (! _g2038._g164(_g1960.Copyright_LorriVik_g1996(initializer, ',', false)[0].Trim(), out typeName, out typeArguments, out arraySuffix, false, false))
                    {
                        if (_g832.EndsWithOrdinal(_g832.RemoveSpaces(line.Substring(0, newIndex)), ">("))
                        {
                            int closeAngle = line.LastIndexOf('>', newIndex);
                            
                            int openAngle = Copyright_LorriVik_g316._g322(line, closeAngle);
                            
                            if (openAngle > -1)
                            {
                                string methodName = _g1269.Copyright_LorriVik_g1276(line, openAngle - 1);
                                
                                if (_g1724._g1748(methodName) || _g1724._g1750(methodName))
                                {
                                    typeName = Copyright_LorriVik_g316._g318(line, openAngle, closeAngle);
                                }
                                
                            }
                            
                        }
                        
                        if (typeName.Length == 0)
                        {
                            typeName = "Object";
                        }
                        
                    }
                    
                    if (typeName.Length > 0)
                    {
                        line = line.Insert(newIndex + _g482.Copyright_LorriVik_g511.Length, " " + typeName + typeArguments + arraySuffix);
                    }
                }
            }
        }
    }
    private void ConvertOutVariableDeclarations(ref string line)
    {
        int openParen = -1;
        
        while ((openParen = _g1960._g1999(line, '(', openParen + 1)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeParen = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, openParen);
            
            if (closeParen == -1)
            {
                return;
            }
            
            string arguments = Copyright_LorriVik_g316._g318(line, openParen, closeParen);
            
            if (arguments.Length > 0)
            {
                bool changed = false;
                string result = "";
                System.Collections.Generic.List<string> argumentList = _g1960.Copyright_LorriVik_g1996(arguments, ',', false);
                
                for (int argumentIndex = 0; argumentIndex < argumentList.Count; argumentIndex++)
                {
                    if (argumentIndex > 0)
                    {
                        result += ", ";
                    }
                    
                    string argument = argumentList[argumentIndex].Trim();
                    
                    if (_g832._g839(argument, _g482._g515 + " "))
                    {
                        System.Collections.Generic.List<string> parts = _g1960.Copyright_LorriVik_g1996(argument, ' ', false);
                        
                        if (parts.Count == 3)
                        {
                            changed = true;
                            string typeName = parts[1].Trim();
                            
                            string variableName = parts[2].Trim();
                            
                            string replacement = _g482._g515 + " " + variableName;
                            
                            result = result + replacement;
                            
                            int depth;
                            
                            if (_g1023.IsControlStatement(line))
                            {
                                depth = _g2337.Count - 1;
                            }
                            else
                            {
                                depth = _g2337.Count;
                            }
                            
                            _g2500._g2258._g2513(variableName, "", "", false, typeName, false, depth);
                            
                        }
                        else
                        {
                            result = result + argument;
                        }
                        
                    }
                    else
                    {
                        result = result + argument;
                    }
                    
                }
                
                if (changed)
                {
                    line = _g832.ReplaceRange(line, openParen + 1, closeParen - openParen - 1, result);
                }
            }
        }
    }
    private void ConvertAsOperator(ref string line)
    {
        int asIndex = -1;
        
        while ((asIndex = _g1960._g2002(line, "as", asIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            string expression = _g1724.Copyright_LorriVik_g1786(line, asIndex, _g1722.None).Trim();
            
            string typeName = _g1724._g1787(line, asIndex + 2, _g1722.None).Trim();
            
            int expressionStart = _g832.LastIndexOfOrdinal(line, expression, asIndex);
            
            int typeIndex = _g832._g843(line, typeName, asIndex + "as".Length);
            
            string before = line.Substring(0, expressionStart).TrimEnd();
            
            string after = line.Substring(typeIndex + typeName.Length).Trim();
            
            typeName = _g2500._g2258.PythonTypeReference(typeName);
            
            if (after.Length > 0)
            {
                if (_g832._g839(after, "!= null"))
                {
                    string rest = after.Substring("!= null".Length);
                    
                    if (rest.StartsWith(';') || rest.StartsWith(',') || rest.StartsWith(')'))
                    {
                        line = before + "isinstance(" + expression + ", " + typeName + ")" + rest;
                    }
                    else
                    {
                        line = before + "isinstance(" + expression + ", " + typeName + ") " + rest;
                    }
                    
                }
                else
                {
                    bool needsLeadingSpace = ! before.EndsWith('(');
                    
                    bool needsTrailingSpace = ! after.StartsWith(';') && ! after.StartsWith(',') && ! after.StartsWith(')');
                    
                    line = before + (needsLeadingSpace ? " " : "") + expression + " if isinstance(" + expression + ", " + typeName + ") else None" + (needsTrailingSpace ? " " : "") + after;
                }
                
            }
            else
            {
                line = before + " " + expression + " if isinstance(" + expression + ", " + typeName + ") else None";
            }
            
        }
        
    }
    private void ConvertCasts(ref string line, System.Collections.Generic.List<string> lines, ref int lineIndex)
    {
        if (line.IndexOf('(') == -1)
        {
            return;
        }
        
        int castIndex = -1;
        
        while ((castIndex = _g1960._g1999(line, "((", castIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeParen = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, castIndex);
            
            if (closeParen == -1)
            {
                break;
            }
            
            int castEnd;
            string castType;
            string castExpression;
            if (_g1103._g1130(ref line, castIndex + 1, out castEnd, out castType, out castExpression))
            {
                int afterIndex = closeParen + 1;
                
                string typeName;
                string typeArguments;
                string arraySuffix;
                _g1724._g1765(castType, out typeName, out typeArguments, out arraySuffix);
                
                if (typeName.Length > 0 && _g1269._g1274(typeName))
                {
                    _g2413._g2455(new _g2413(typeName, typeArguments, arraySuffix, new _g732(), false), ref line, false, ref castIndex, ref afterIndex, "", lines, ref lineIndex, this);
                }
                
            }
            
        }
        
    }
    private void ConvertUsingStatement(ref string line)
    {
        int parenIndex = line.IndexOf('(');
        
        if (parenIndex > -1)
        {
            string resources = "";
            
            System.Collections.Generic.List<string> declarations = _g1960.Copyright_LorriVik_g1996(Copyright_LorriVik_g316._g318(line, parenIndex), ',', false);
            
            for (int declarationIndex = 0; declarationIndex < declarations.Count; declarationIndex++)
            {
                if (declarationIndex > 0)
                {
                    resources = resources + ", ";
                }
                
                string declaration = declarations[declarationIndex].Trim();
                
                string identifier = _g1269._g1279(declaration, 0);
                
                if (declaration == identifier)
                {
                    resources = resources + declaration;
                    continue;
                }
                
                if (_g832._g839(_g832.RemoveSpaces(declaration), identifier + "="))
                {
                    string name = identifier;
                    
                    int equalsIndex = declaration.IndexOf('=');
                    
                    string value = declaration.Substring(equalsIndex + 1).TrimStart();
                    
                    resources = resources + value + " as " + name;
                    
                }
                else if (_g1960.Copyright_LorriVik_g1976(declaration, 0, _g482.Copyright_LorriVik_g511, false, true))
                {
                    resources = resources + declaration;
                }
                else
                {
                    string variableName;
                    
                    if (_g832._g839(declaration, identifier + "<"))
                    {
                        int openAngle = declaration.IndexOf('<');
                        
                        int closeAngle = Copyright_LorriVik_g316._g339(declaration, openAngle);
                        
                        if (closeAngle > -1)
                        {
                            variableName = _g1269._g1278(declaration.Substring(closeAngle + 1), 0);
                            
                        }
                        else
                        {
                            variableName = "";
                        }
                        
                    }
                    else
                    {
                        variableName = _g1269._g1278(declaration.Substring(identifier.Length), 0);
                        
                    }
                    
                    int declarationEquals = declaration.IndexOf('=');
                    
                    if (declarationEquals > -1)
                    {
                        string initialValue = declaration.Substring(declarationEquals + 1).TrimStart();
                        
                        resources = resources + initialValue + " as " + variableName;
                    }
                    else
                    {
                        resources = resources + declaration;
                    }
                    
                }
                
            }
            
            line = _g1960.Copyright_LorriVik_g1971(line) + "with " + resources + ":";
        }
        
    }
    private void ConvertForEachHeader(ref string line)
    {
        int openParen = line.IndexOf('(');
        
        int closeParen = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, openParen);
        
        string declaration = _g1023.GetForEachVariablePart(line, openParen, out int inIndex);
        
        if (_g1023.IsDeconstruction(declaration + "=foo;"))
        {
            line = line.Substring(0, openParen + 1) + StatementConverter.DeconstructionTargets(declaration) + " " + line.Substring(inIndex);
            closeParen = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, openParen);
            line = line.Remove(closeParen, 1);
            line = line.Remove(openParen, 1);
            line = _g1960._g1993(line, _g482._g503, _g482._g502, false, true);
            line = line + ":";
            return;
        }
        
        string rest = line.Substring(inIndex + "in".Length).Trim();
        
        string collection = rest.Substring(0, rest.Length - 1);
        
        string unusedDeclaration;
        string typeName;
        string arraySuffix;
        System.Collections.Generic.List<string> variableNames;
        System.Collections.Generic.List<string> unusedNames;
        string typeArguments;
        bool isVar;
        if (_g2589._g2592(declaration, false, out unusedDeclaration, out typeName, out arraySuffix, out variableNames, out unusedNames, out typeArguments, out isVar))
        {
            string inferredType;
            string inferredTypeArguments;
            string inferredArraySuffix;
            if (isVar && _g2038._g164(collection, out inferredType, out inferredTypeArguments, out inferredArraySuffix, false, false))
            {
                if (inferredArraySuffix.Length > 0)
                {
                    typeName = inferredType;
                    
                    typeArguments = inferredTypeArguments;
                    
                    line = _g1960._g1995(line, "var", typeName, false, true);
                }
                else if (inferredTypeArguments.Length > 0 && (inferredType == "IEnumerable" || inferredType == "System.Collections.Generic.IEnumerable"))
                {
                    string elementType;
                    string elementTypeArguments;
                    string elementArraySuffix;
                    _g1724._g1765(Copyright_LorriVik_g1251.Copyright_LorriVik_g1266(inferredTypeArguments), out elementType, out elementTypeArguments, out elementArraySuffix);
                    typeName = elementType;
                    
                    typeArguments = elementTypeArguments;
                    
                    arraySuffix = elementArraySuffix;
                    
                    line = _g1960._g1995(line, "var", elementType + elementTypeArguments + elementArraySuffix, false, true);
                }
                else if (inferredTypeArguments.Length > 0 && Copyright_LorriVik_g1161.kDictionaryDecl.Contains(inferredType))
                {
                    typeName = "KeyValuePair";
                    
                    typeArguments = inferredTypeArguments;
                    
                    line = _g1960._g1995(line, "var", typeName + inferredTypeArguments, false, true);
                }
                else if (inferredTypeArguments.Length == 0 && _g2038.Copyright_LorriVik_g2101(inferredType) == Copyright_LorriVik_g361.String)
                {
                    typeName = "char";
                    
                    line = _g1960._g1995(line, "var", typeName, false, true);
                }
                else
                {
                    string itemType;
                    string itemTypeArguments;
                    string itemArraySuffix;
                    
                    if (_g2038._g164(collection + "[0]", out itemType, out itemTypeArguments, out itemArraySuffix, false, false))
                    {
                        typeName = itemType;
                        
                        typeArguments = itemTypeArguments;
                        
                        arraySuffix = itemArraySuffix;
                        
                        line = _g1960._g1995(line, "var", typeName + itemTypeArguments + itemArraySuffix, false, true);
                    }
                    
                }
                
            }
            
            _g2500._g2258._g2513(variableNames[0], typeArguments, arraySuffix, true, typeName, false, _g2337.Count + 1);
        }
        
        line = _g1960.Copyright_LorriVik_g1971(line) + "for " + variableNames[0] + " in " + collection + ":";
        
    }
    private void ReplaceRefParameters(ref string line, System.Collections.Generic.List<string> parameterNames)
    {
        foreach (string parameterName in parameterNames)
        {
            line = _g1960._g1995(line, parameterName, parameterName + "." + HelperClasses.RefArgValueFieldName, true, true);
        }
        
    }
    private void ReplaceOutParameters(ref string line, System.Collections.Generic.List<string> parameterNames)
    {
        foreach (string parameterName in parameterNames)
        {
            line = _g1960._g1995(line, parameterName, parameterName + "." + HelperClasses.OutArgValueFieldName, true, true);
        }
        
    }
    private void ConvertNullCoalescing(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, out bool linesInserted)
    {
        linesInserted = false;
        
        int operatorIndex = -2;
        
        while ((operatorIndex = _g1960.Copyright_LorriVik_g2001(line, "??", operatorIndex + 2, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            string left = _g1724.Copyright_LorriVik_g1786(line, operatorIndex, _g1722.None).Trim();
            
            if (left.Length > 0)
            {
                string right = _g1724._g1787(line, operatorIndex + 1, _g1722.None).Trim();
                
                if (right.Length > 0)
                {
                    if (line[operatorIndex + 2] != ' ')
                    {
                        line = line.Insert(operatorIndex + 2, " ");
                    }
                    
                    if (line[operatorIndex - 1] != ' ')
                    {
                        line = line.Insert(operatorIndex, " ");
                    }
                    
                    string leftExpression;
                    
                    if (_g1724._g1798(left))
                    {
                        leftExpression = "(" + left + ")";
                        
                    }
                    else
                    {
                        leftExpression = left;
                    }
                    
                    int leftStart = _g832.LastIndexOfOrdinal(line, left, operatorIndex);
                    
                    _g1723 enclosingBlock = _g1724._g1805(line);
                    
                    string tempName = "";
                    
                    if (_g2339 && enclosingBlock == _g1723.None && _g832._g839(right, "throw ") && leftStart > 0 && _g1960._g2017(line, leftStart - 1) == '=')
                    {
                        int equalsIndex = line.LastIndexOf('=', leftStart - 1);
                        
                        if (! _g1724.Copyright_LorriVik_g1811(_g1960._g2017(line, equalsIndex - 1)))
                        {
                            string target = line.Substring(0, equalsIndex).Trim();
                            
                            string indent = _g1960.Copyright_LorriVik_g1971(line);
                            
                            if (left.EndsWith(')'))
                            {
                                string tempVariable = _g2179._g2207;
                                
                                lines.Insert(lineIndex + 1, indent + "var " + tempVariable + " = " + left + ";");
                                
                                lines.Insert(lineIndex + 2, indent + "if (" + tempVariable + " != null)");
                                
                                lines.Insert(lineIndex + 3, indent + _g2179._g2194 + target + " = " + tempVariable + ";");
                                
                                lines.Insert(lineIndex + 4, indent + "else");
                                
                                lines.Insert(lineIndex + 5, indent + _g2179._g2194 + right + ";");
                            }
                            else
                            {
                                lines.Insert(lineIndex + 1, indent + "if (" + left + " != null)");
                                
                                lines.Insert(lineIndex + 2, indent + _g2179._g2194 + target + " = " + left + ";");
                                
                                lines.Insert(lineIndex + 3, indent + "else");
                                
                                lines.Insert(lineIndex + 4, indent + _g2179._g2194 + right + ";");
                            }
                            
                            linesInserted = true;
                            return;
                        }
                        
                    }
                    
                    bool canHoist = enclosingBlock != _g1723.SwitchBlock && enclosingBlock != _g1723.DoWhileBlock && enclosingBlock != _g1723.OtherBlock;
                    
                    if (left.EndsWith(')') && Copyright_LorriVik_g316._g322(left, left.Length - 1) != 0 && output != null && canHoist)
                    {
                        tempName = _g2179._g2207;
                        
                        string assignment = tempName + " = " + left + ";";
                        
                        string leftTypeName = _g1023.GetResolvedTypeName(left);
                        
                        string declaration;
                        if (leftTypeName.Length > 0)
                        {
                            declaration = leftTypeName + " " + tempName + " = " + left + ";";
                        }
                        else
                        {
                            declaration = "var " + tempName + " = " + left + ";";
                        }
                        
                        string convertedDeclaration = Copyright_LorriVik_g2321._g2323(declaration, _g2339, this, false);
                        
                        _g1724.Copyright_LorriVik_g1806(ref line, enclosingBlock, output, convertedDeclaration, lines, lineIndex, out bool unusedInserted, this, assignment, "");
                    }
                    
                    bool needsParens = leftStart > 0 && _g1960._g2017(line, leftStart - 1) == ':';
                    
                    string replacement;
                    if (tempName.Length > 0)
                    {
                        replacement = tempName + " is not null ? " + tempName + " : " + right;
                    }
                    else if (_g1724._g1798(leftExpression))
                    {
                        replacement = "(" + leftExpression + ") is not null ? " + left + " : " + right;
                    }
                    else
                    {
                        replacement = leftExpression + " is not null ? " + left + " : " + right;
                    }
                    
                    if (needsParens)
                    {
                        replacement = "(" + replacement + ")";
                    }
                    
                    line = _g1960._g1993(line, left + " ?? " + right, replacement, false, true);
                    
                    continue;
                }
                
            }
            
            Copyright_LorriVik_g1416._g1438(_g393.CoalesceOperator);
            return;
        }
        
    }
    private void ConvertObjectCreation(ref string line)
    {
        int newIndex = -1;
        
        while ((newIndex = _g1960._g2002(line, "new ", newIndex + 1, true)) > -1)
        {
            string rest = line.Substring(newIndex + "new ".Length);
            
            string typeName = _g1269._g1279(rest, 0);
            
            if (typeName.Length != 0)
            {
                string typeArguments = "";
                
                if (rest.StartsWith(typeName + "<") || rest.StartsWith(typeName + " <"))
                {
                    int openAngle = _g1960._g1999(line, '<', newIndex);
                    
                    int closeAngle = Copyright_LorriVik_g316._g339(line, openAngle);
                    
                    if (closeAngle > -1)
                    {
                        typeArguments = Copyright_LorriVik_g1251.Copyright_LorriVik_g1266(line.Substring(openAngle, 1 + closeAngle - openAngle));
                        
                        line = line.Substring(0, openAngle).TrimEnd() + line.Substring(closeAngle + 1).TrimStart();
                        
                        rest = line.Substring(newIndex + "new ".Length);
                    }
                    
                }
                
                if (rest.StartsWith(typeName + "[") || rest.StartsWith(typeName + " ["))
                {
                    int openBracket = line.IndexOf('[', newIndex);
                    
                    int closeBracket = Copyright_LorriVik_g316._g337(line, openBracket);
                    
                    if (_g1960._g2015(line, closeBracket + 1) == '{')
                    {
                        int openBrace = _g1960._g1999(line, '{', closeBracket + 1);
                        
                        int closeBrace = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, openBrace);
                        
                        if (closeBrace > -1)
                        {
                            string initializer = Copyright_LorriVik_g316._g318(line, openBrace, closeBrace);
                            
                            if (! string.IsNullOrWhiteSpace(initializer))
                            {
                                int nestedBrace = -1;
                                
                                while ((nestedBrace = _g1960._g1999(initializer, '{', nestedBrace + 1)) > -1)
                                {
                                    char previousChar = _g1960._g2017(initializer, nestedBrace - 1);
                                    
                                    if (previousChar != ']' && ! _g1269.Copyright_LorriVik_g1271(previousChar))
                                    {
                                        int nestedClose = Copyright_LorriVik_g316.Copyright_LorriVik_g321(initializer, nestedBrace);
                                        
                                        if (nestedClose > -1)
                                        {
                                            initializer = _g832.ReplaceAt(initializer, nestedBrace, '[');
                                            
                                            initializer = _g832.ReplaceAt(initializer, nestedClose, ']');
                                        }
                                        
                                    }
                                    
                                }
                                
                                line = _g832.ReplaceRange(line, openBrace, 1 + closeBrace - openBrace, "[" + initializer.Trim() + "]");
                            }
                            else
                            {
                                string emptyArray;
                                
                                string arrayRank = line.Substring(openBracket, 1 + closeBracket - openBracket);
                                
                                _g2384.ConvertMultidimensionalIndexers(ref arrayRank);
                                
                                emptyArray = Copyright_LorriVik_g746.BuildArrayInitializer(arrayRank, _g2253.DefaultValueFor(typeName, "", false));
                                
                                line = _g832.ReplaceRange(line, openBrace, 1 + closeBrace - openBrace, emptyArray);
                            }
                            
                        }
                        
                        line = line.Remove(newIndex, openBrace - newIndex);
                        
                        if (_g1960._g1977(line, newIndex - 1, "list(", true, true))
                        {
                            int listParen = line.LastIndexOf('(', newIndex);
                            
                            int listClose = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, listParen);
                            
                            if (listClose > -1)
                            {
                                int listIndex = _g832.LastIndexOfOrdinal(line, "list", newIndex);
                                
                                line = line.Remove(listClose, 1);
                                
                                line = line.Remove(listIndex, "list(".Length);
                            }
                            
                        }
                        
                        _g1960._g2003(ref line);
                        line = _g1960._g1993(line, "=[", "= [", true, true);
                        line = _g1960._g1993(line, "( [", "([", true, true);
                        
                    }
                    else
                    {
                        string arrayCreation;
                        
                        string bracketText = line.Substring(openBracket, 1 + closeBracket - openBracket);
                        
                        _g2384.ConvertMultidimensionalIndexers(ref bracketText);
                        
                        arrayCreation = Copyright_LorriVik_g746.BuildArrayInitializer(bracketText, _g2253.DefaultValueFor(typeName, "", false));
                        
                        line = _g832.ReplaceRange(line, newIndex, 1 + closeBracket - newIndex, arrayCreation);
                    }
                    
                }
                else
                {
                    int typeStart = newIndex + "new".Length;
                    
                    string constructedType;
                    
                    string creation = _g1724._g1787(line, typeStart, _g1722.None);
                    
                    string initializerText;
                    
                    if (creation.EndsWith('}'))
                    {
                        int initializerStart = Copyright_LorriVik_g316._g322(creation, creation.Length - 1);
                        
                        initializerText = creation.Substring(initializerStart, creation.Length - initializerStart);
                        
                        creation = creation.Substring(0, initializerStart).TrimEnd();
                        
                        if (! creation.EndsWith(')'))
                        {
                            creation = creation + "()";
                            
                            int bracePosition = line.IndexOf('{', typeStart);
                            
                            line = line.Insert(bracePosition, "()");
                            
                            if (line[bracePosition - 1] == ' ')
                            {
                                line = line.Remove(bracePosition - 1, 1);
                            }
                            
                        }
                        
                    }
                    else
                    {
                        initializerText = "";
                    }
                    
                    bool handled = false;
                    
                    if (creation.EndsWith(')'))
                    {
                        int argumentsOpen = Copyright_LorriVik_g316._g322(creation, creation.Length - 1);
                        
                        if (argumentsOpen > -1)
                        {
                            constructedType = creation.Substring(0, argumentsOpen).TrimEnd();
                            
                            int argumentsClose = Copyright_LorriVik_g316.Copyright_LorriVik_g321(creation, argumentsOpen);
                            
                            if (argumentsClose > -1)
                            {
                                int creationIndex = _g832._g843(line, creation, typeStart);
                                
                                int creationEnd = creationIndex + creation.Length;
                                
                                if (constructedType == "String" || constructedType == "string" || constructedType == "System.String")
                                {
                                    System.Collections.Generic.List<string> stringArguments = _g1960.Copyright_LorriVik_g1996(Copyright_LorriVik_g316._g317(creation, argumentsOpen, argumentsClose), ',', false);
                                    
                                    if (stringArguments.Count == 2)
                                    {
                                        line = _g832.ReplaceRange(line, creationIndex, creation.Length, stringArguments[0].Trim() + " * " + stringArguments[1].Trim());
                                    }
                                    else
                                    {
                                        line = _g832.ReplaceRange(line, creationIndex, constructedType.Length, "str");
                                    }
                                    
                                }
                                else if (_g607.IsListType(constructedType))
                                {
                                    if (creation == constructedType + "()")
                                    {
                                        handled = true;
                                        
                                        if (initializerText.Length > 0)
                                        {
                                            int listBrace = line.IndexOf('{', newIndex);
                                            
                                            int listBraceEnd = listBrace + initializerText.Length - 1;
                                            
                                            if (typeArguments.Length > 0)
                                            {
                                                _g994.ApplyStringConversionToVariableDeclaration(ref line, typeArguments, _g357.ListType, listBrace, ref listBraceEnd);
                                            }
                                            
                                            string listLiteral = "[" + line.Substring(listBrace + 1, listBraceEnd - listBrace - 1).Trim() + "]";
                                            
                                            line = _g832.ReplaceRange(line, newIndex, 1 + listBraceEnd - newIndex, listLiteral);
                                        }
                                        else
                                        {
                                            line = _g832.ReplaceRange(line, newIndex, creationEnd - newIndex, "[]");
                                        }
                                        
                                    }
                                    else
                                    {
                                        line = _g832.ReplaceRange(line, creationIndex, constructedType.Length, "list");
                                    }
                                    
                                }
                                else if (_g607.IsDictionaryType(constructedType))
                                {
                                    if (creation == constructedType + "()")
                                    {
                                        handled = true;
                                        
                                        if (initializerText.Length > 0)
                                        {
                                            int dictionaryBrace = line.IndexOf('{', newIndex);
                                            
                                            int dictionaryBraceEnd = dictionaryBrace + initializerText.Length - 1;
                                            
                                            _g994.ApplyStringConversionToVariableDeclaration(ref line, typeArguments, _g357.DictionaryType, dictionaryBrace, ref dictionaryBraceEnd);
                                            
                                            System.Collections.Generic.List<string> entries = _g1960.Copyright_LorriVik_g1996(line.Substring(dictionaryBrace + 1, dictionaryBraceEnd - dictionaryBrace - 1).Trim(), ',', false);
                                            
                                            string dictionaryLiteral = "{ ";
                                            
                                            for (int entryIndex = 0; entryIndex < entries.Count; entryIndex++)
                                            {
                                                if (entryIndex > 0)
                                                {
                                                    dictionaryLiteral = dictionaryLiteral + ", ";
                                                }
                                                
                                                string entry = entries[entryIndex].Trim();
                                                
                                                if (entry.StartsWith('{') && entry.EndsWith('}'))
                                                {
                                                    entry = entry.Substring(1, entry.Length - 2);
                                                    
                                                    System.Collections.Generic.List<string> pair = _g1960.Copyright_LorriVik_g1996(entry, ',', false);
                                                    
                                                    if (pair.Count == 2)
                                                    {
                                                        dictionaryLiteral = dictionaryLiteral + pair[0].Trim() + ": " + pair[1].Trim();
                                                    }
                                                    
                                                }
                                                
                                            }
                                            
                                            dictionaryLiteral = dictionaryLiteral + " }";
                                            
                                            line = _g832.ReplaceRange(line, newIndex, 1 + dictionaryBraceEnd - newIndex, dictionaryLiteral);
                                        }
                                        else
                                        {
                                            line = _g832.ReplaceRange(line, newIndex, creationEnd - newIndex, "{}");
                                        }
                                        
                                    }
                                    else
                                    {
                                        line = _g832.ReplaceRange(line, creationIndex, constructedType.Length, "dict");
                                    }
                                    
                                }
                                
                            }
                            
                        }
                        else
                        {
                            constructedType = creation;
                        }
                        
                    }
                    else
                    {
                        constructedType = creation;
                    }
                    
                    if (! handled)
                    {
                        if (constructedType.EndsWith('>'))
                        {
                            int genericOpen = line.IndexOf('<', typeStart);
                            
                            if (genericOpen > -1)
                            {
                                int genericClose = Copyright_LorriVik_g316._g339(line, genericOpen);
                                
                                if (genericClose > -1)
                                {
                                    line = line.Remove(genericOpen, 1 + genericClose - genericOpen);
                                }
                                
                            }
                            
                        }
                        
                        if (_g1960.Copyright_LorriVik_g1976(line, 0, "throw ", true, true))
                        {
                            int thrownTypeIndex = _g832._g843(line, constructedType, typeStart);
                            
                            if (thrownTypeIndex > -1)
                            {
                                line = _g832.ReplaceRange(line, thrownTypeIndex, constructedType.Length, _g2500._g2258.PythonTypeReference(constructedType));
                            }
                            
                        }
                        
                        line = line.Remove(newIndex, "new ".Length);
                    }
                }
            }
        }
    }
    private void ConvertIsOperator(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        _g994.ConvertIsPatterns(ref line);
        
        int isIndex = line.Length;
        
        while (isIndex > 0 && (isIndex = _g1960._g2004(line, "is", isIndex - 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int afterIs = isIndex + "is".Length;
            
            bool isNegated;
            
            if (_g1960.Copyright_LorriVik_g1976(line, afterIs, " not", false, true))
            {
                isNegated = true;
                
                line = line.Remove(afterIs, " not".Length);
            }
            else
            {
                isNegated = false;
            }
            
            if (afterIs == line.Length || line[afterIs] != ' ')
            {
                line = line.Insert(afterIs, " ");
            }
            
            string pattern = _g1724._g1787(line, afterIs, _g1722.None);
            
            if (pattern.Length == 0)
            {
                if (isNegated)
                {
                    line = line.Insert(afterIs, " not");
                }
            }
            else if (! _g994.ConvertSimpleIsPattern(ref line, isIndex, pattern, isNegated))
            {
                if (_g1023.IsUnsupportedPattern(pattern))
                {
                    if (isNegated)
                    {
                        line = line.Insert(afterIs, " not");
                    }
                    
                }
                else
                {
                    string typeName = pattern;
                    
                    int typeIndex = _g832._g843(line, typeName, afterIs);
                    
                    string expression = _g1724.Copyright_LorriVik_g1786(line, isIndex, _g1722.None);
                    
                    if (expression.Trim() == _g482._g512)
                    {
                        if (isNegated)
                        {
                            line = _g832.ReplaceRange(line, isIndex, "is".Length, "is not");
                        }
                        else
                        {
                            line = _g832.ReplaceRange(line, isIndex, "is".Length, "==");
                        }
                        
                    }
                    else
                    {
                        int expressionStart;
                        
                        int typeEnd = typeIndex + typeName.Length;
                        
                        if (typeEnd < line.Length)
                        {
                            string patternVariable = _g1269._g1279(line, typeEnd);
                            
                            if (patternVariable.Length > 0 && ! _g1340._g1370(patternVariable))
                            {
                                bool declared = false;
                                
                                if (lines != null && lineIndex > -1)
                                {
                                    string castSource = _g1724.Copyright_LorriVik_g1786(line, isIndex, _g1722.None).Trim();
                                    
                                    if (castSource.Length > 0 && ! _g1960.Copyright_LorriVik_g1976(line, 0, _g482._g538, true, true))
                                    {
                                        _g1723 enclosingBlock = _g1724._g1805(line);
                                        
                                        int variableIndex = _g832._g843(line, patternVariable, typeEnd);
                                        
                                        int variableEnd = variableIndex + patternVariable.Length;
                                        
                                        if (enclosingBlock == _g1723.None && _g1960._g2002(line, patternVariable, variableEnd, true) == -1 && ! _g1960.Copyright_LorriVik_g1976(line, 0, "return", true, true))
                                        {
                                            line = line.Remove(variableIndex, patternVariable.Length);
                                            
                                            string declaration = typeName + " " + patternVariable + " = (" + typeName + ")" + castSource + ";";
                                            bool unusedFlag = false;
                                            
                                            _g1724._g1807(ref line, enclosingBlock, lines, lineIndex, declaration, ref unusedFlag, false);
                                            
                                            declared = true;
                                        }
                                        else
                                        {
                                            string tempName = _g2179._g2207;
                                            
                                            string testDeclaration;
                                            if (isNegated)
                                            {
                                                testDeclaration = "bool " + tempName + " = !(" + expression.Trim() + " is " + typeName + ");";
                                            }
                                            else
                                            {
                                                testDeclaration = "bool " + tempName + " = " + expression.Trim() + " is " + typeName + ";";
                                            }
                                            
                                            string convertedTest = Copyright_LorriVik_g2321._g2323(testDeclaration, true, null, false);
                                            
                                            _g1724.Copyright_LorriVik_g1806(ref line, enclosingBlock, output, convertedTest, lines, lineIndex, out bool inserted, this, "", "");
                                            
                                            if (inserted)
                                            {
                                                enclosingBlock = _g1723.IfBlock;
                                            }
                                            
                                            string assignment;
                                            
                                            if (isNegated)
                                            {
                                                assignment = typeName + " " + patternVariable + " = " + tempName + " ? null : (" + typeName.Trim() + ")" + castSource + ";";
                                            }
                                            else
                                            {
                                                assignment = typeName + " " + patternVariable + " = " + tempName + " ? (" + typeName.Trim() + ")" + castSource + " : null;";
                                            }
                                            
                                            assignment = Copyright_LorriVik_g2321._g2323(assignment, true, null, false);
                                            
                                            _g1724.Copyright_LorriVik_g1806(ref line, enclosingBlock, output, assignment, lines, lineIndex, out inserted, this, "", "");
                                            
                                            expressionStart = _g832.LastIndexOfOrdinal(line, expression.Trim(), isIndex);
                                            
                                            variableIndex = _g832._g843(line, patternVariable, typeEnd);
                                            
                                            variableEnd = variableIndex + patternVariable.Length;
                                            
                                            line = _g832.ReplaceRange(line, expressionStart, variableEnd - expressionStart, tempName);
                                            
                                            string variableType;
                                            string variableTypeArguments;
                                            string variableArraySuffix;
                                            _g1724._g1765(typeName, out variableType, out variableTypeArguments, out variableArraySuffix);
                                            
                                            _g2500._g2258._g2513(patternVariable, variableTypeArguments, variableArraySuffix, false, variableType, false, _g2337.Count);
                                            continue;
                                        }
                                        
                                    }
                                    
                                }
                                
                                if (! declared)
                                {
                                    Copyright_LorriVik_g1416._g1438(_g393.IsOperatorPatternVariable);
                                }
                                
                            }
                            
                        }
                        
                        expressionStart = _g832.LastIndexOfOrdinal(line, expression, isIndex);
                        
                        if (isNegated)
                        {
                            line = line.Insert(typeIndex + typeName.Length, ")");
                            
                            line = line.Insert(expressionStart, "!(");
                            
                            expressionStart = expressionStart + "!(".Length;
                            
                            isIndex = isIndex + "!(".Length;
                            
                            typeEnd = typeEnd + "!(".Length;
                        }
                        
                        line = _g832.ReplaceRange(line, expressionStart, typeEnd - expressionStart, "isinstance(" + expression.Trim() + ", " + _g2500._g2258.PythonTypeReference(typeName) + ")");
                    }
                    
                }
                
            }
        }
        
    }
    private void ConvertTryParseCalls(ref string line)
    {
        string prefix = HelperClasses.TryParseHelperClassName + ".";
        
        line = _g1960._g1995(line, "bool.TryParse", prefix + "try_parse_bool", true, true);
        
        line = _g1960._g1995(line, "Boolean.TryParse", prefix + "try_parse_bool", true, true);
        
        line = _g1960._g1995(line, "System.Boolean.TryParse", prefix + "try_parse_bool", true, true);
        
        line = _g1960._g1995(line, "float.TryParse", prefix + "try_parse_float", true, true);
        
        line = _g1960._g1995(line, "Single.TryParse", prefix + "try_parse_float", true, true);
        
        line = _g1960._g1995(line, "System.Single.TryParse", prefix + "try_parse_float", true, true);
        
        line = _g1960._g1995(line, "double.TryParse", prefix + "try_parse_float", true, true);
        
        line = _g1960._g1995(line, "Double.TryParse", prefix + "try_parse_float", true, true);
        
        line = _g1960._g1995(line, "System.Double.TryParse", prefix + "try_parse_float", true, true);
        
        line = _g1960._g1995(line, "int.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "Int32.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "System.Int32.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "uint.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "UInt32.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "System.UInt32.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "Byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "System.Byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "sbyte.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "SByte.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "System.SByte.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "short.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "Int16.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "System.Int16.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "ushort.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "UInt16.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "System.UInt16.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "long.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "Int64.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "System.Int64.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "ulong.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "UInt64.TryParse", prefix + "try_parse_int", true, true);
        
        line = _g1960._g1995(line, "System.UInt64.TryParse", prefix + "try_parse_int", true, true);
        
        if (_g832._g843(line, HelperClasses.TryParseHelperClassName) > -1)
        {
            _g2302._g2314(Copyright_LorriVik_g2301.TryParseHelper);
            
            _g2302._g2314(Copyright_LorriVik_g2301.OutObject);
        }
        
    }
    private void ConvertObjectInitializers(ref string line, System.Collections.Generic.List<string> lines, ref int lineIndex, System.Text.StringBuilder output, bool isNested)
    {
        int newIndex = -1;
        
        while ((newIndex = _g1960._g2002(line, _g482.Copyright_LorriVik_g511, newIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            string before = line.Substring(0, newIndex).Trim();
            
            bool isAssignment;
            
            string targetName;
            
            if (before.EndsWith('=') && before.IndexOf('(') == -1)
            {
                targetName = _g1269.Copyright_LorriVik_g1276(before.TrimEnd(new char[] {'=',' '}), -1);
                
                isAssignment = targetName.Length > 0;
            }
            else
            {
                targetName = "";
                
                isAssignment = false;
            }
            
            string typeName = "";
            
            string typeArguments = "";
            
            string initializer = "";
            
            string constructorArguments = "";
            
            int braceIndex = _g1724._g1758(line, newIndex);
            
            int closeBrace = -1;
            
            if (braceIndex > -1)
            {
                int typeStart = newIndex + _g482.Copyright_LorriVik_g511.Length;
                
                string creation = line.Substring(typeStart, braceIndex - typeStart).Trim();
                
                if (creation.EndsWith(')'))
                {
                    int argumentsStart = Copyright_LorriVik_g316._g322(creation, creation.Length - 1);
                    
                    constructorArguments = creation.Substring(argumentsStart);
                }
                else
                {
                    creation = creation + "()";
                    
                    constructorArguments = "()";
                }
                
                int argumentsOpen = Copyright_LorriVik_g316._g322(creation, creation.Length - 1);
                
                if (_g1960._g1977(creation, argumentsOpen - 1, '>', true))
                {
                    int closeAngle = creation.LastIndexOf('>', argumentsOpen);
                    
                    int openAngle = Copyright_LorriVik_g316._g322(creation, closeAngle);
                    
                    if (openAngle > -1)
                    {
                        typeName = creation.Substring(0, openAngle).Trim();
                        
                        typeArguments = creation.Substring(openAngle, 1 + closeAngle - openAngle);
                    }
                    
                }
                else
                {
                    typeName = creation.Substring(0, argumentsOpen).Trim();
                    
                }
                
                closeBrace = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, braceIndex);
                
                if (closeBrace > -1)
                {
                    initializer = Copyright_LorriVik_g316._g318(line, braceIndex, closeBrace);
                    
                    if (initializer.Length == 0)
                    {
                        continue;
                    }
                    
                }
                else
                {
                    return;
                }
                
                if (typeName.Length == 0)
                {
                    if (output == null || isNested)
                    {
                        continue;
                    }
                    
                    System.Collections.Generic.List<string> memberNames = new System.Collections.Generic.List<string>();
                    
                    System.Collections.Generic.List<string> memberValues = new System.Collections.Generic.List<string>();
                    
                    System.Collections.Generic.List<string> parameterNames = new System.Collections.Generic.List<string>();
                    
                    bool isValid = true;
                    
                    System.Collections.Generic.List<string> members = _g1960.Copyright_LorriVik_g1996(initializer, ',', false);
                    
                    for (int memberIndex = 0; memberIndex < members.Count; memberIndex++)
                    {
                        string member = members[memberIndex].Trim();
                        
                        int equalsIndex = member.IndexOf('=');
                        
                        string memberName;
                        string memberValue;
                        if (equalsIndex == -1)
                        {
                            if (_g1269._g1274(member))
                            {
                                memberName = _g1269._g1275(member, -1);
                                
                                memberValue = member;
                                
                            }
                            else
                            {
                                isValid = false;
                                
                                break;
                            }
                            
                        }
                        else
                        {
                            memberName = member.Substring(0, equalsIndex).Trim().TrimStart(new char[] {'.',' '});
                            
                            memberValue = member.Substring(equalsIndex + 1).Trim();
                            
                        }
                        
                        memberNames.Add(memberName);
                        
                        memberValues.Add(memberValue);
                        
                        parameterNames.Add("_" + memberName);
                    }
                    
                    if (! isValid)
                    {
                        continue;
                    }
                    
                    string anonymousClassName = _g5.Copyright_LorriVik_g11;
                    
                    string indent = _g1960.Copyright_LorriVik_g1971(line);
                    
                    output.Append("\r\n" + indent + "class " + anonymousClassName + ":");
                    
                    string parameterList = "";
                    
                    string argumentList = "";
                    
                    for (int index = 0; index < members.Count; index++)
                    {
                        if (index > 0)
                        {
                            parameterList = parameterList + ", ";
                            
                            argumentList = argumentList + ", ";
                        }
                        
                        argumentList = argumentList + memberValues[index];
                        
                        parameterList = parameterList + parameterNames[index];
                    }
                    
                    output.Append("\r\n" + indent + _g2179._g2194 + "def __init__(self, " + parameterList + "):");
                    
                    for (int index = 0; index < members.Count; index++)
                    {
                        output.Append("\r\n" + indent + _g2179._g2194 + _g2179._g2194 + "self." + memberNames[index] + " = " + parameterNames[index]);
                    }
                    
                    output.Append("\r\n");
                    
                    if (isAssignment && targetName.Length > 0)
                    {
                        _g5._g10(targetName);
                    }
                    
                    line = _g832.ReplaceRange(line, newIndex, 1 + closeBrace - newIndex, anonymousClassName + "(" + argumentList + ")");
                    continue;
                }
                
            }
            
            if (initializer.Length == 0)
            {
                return;
            }
            
            bool allAssignments = true;
            
            System.Collections.Generic.List<string> assignments = new System.Collections.Generic.List<string>();
            
            System.Collections.Generic.List<string> parts = _g1960.Copyright_LorriVik_g1996(initializer, ',', false);
            
            for (int partIndex = 0; partIndex < parts.Count; partIndex++)
            {
                string part = parts[partIndex].Trim();
                
                int partEquals = part.IndexOf('=');
                
                if (partEquals > -1 && ! Copyright_LorriVik_g316._g328(part, partEquals, _g314.Curly) && ! part.Contains("=>"))
                {
                    assignments.Add(part);
                }
                else
                {
                    allAssignments = false;
                    
                    break;
                }
                
            }
            
            if (allAssignments)
            {
                string tempName = "";
                
                string originalLine = line;
                
                int originalIndex = newIndex;
                
                string trailing;
                if (closeBrace + 1 < line.Length && _g1960._g2015(line, closeBrace + 1) == ',' && ! Copyright_LorriVik_g316._g328(line, closeBrace + 1, _g314.Curly))
                {
                    trailing = line.Substring(closeBrace + 1).TrimEnd(';');
                }
                else
                {
                    trailing = "";
                }
                
                if (isAssignment)
                {
                    line = _g1960.Copyright_LorriVik_g1971(line) + before + " new " + typeName + typeArguments + constructorArguments + trailing + ";";
                }
                else
                {
                    tempName = _g2179._g2207;
                    
                    line = _g1960.Copyright_LorriVik_g1971(line) + typeName + typeArguments + " " + tempName + " = new " + typeName + typeArguments + constructorArguments + trailing + ";";
                }
                
                newIndex = _g1960._g2002(line, _g482.Copyright_LorriVik_g511, 0, true);
                
                foreach (string assignment in assignments)
                {
                    int assignmentEquals = assignment.IndexOf('=');
                    
                    string propertyName = assignment.Substring(0, assignmentEquals).Trim();
                    
                    if (_g2500._g2258._g228(propertyName, typeName) || _g2257._g2258._g228(propertyName, typeName))
                    {
                        string value = assignment.Substring(assignmentEquals + 1).Trim();
                        
                        lineIndex = lineIndex + 1;
                        
                        if (isAssignment)
                        {
                            lines.Insert(lineIndex, _g1960._g1974 + targetName + "." + _g482._g524 + propertyName + "(" + value + ");");
                        }
                        else
                        {
                            lines.Insert(lineIndex, _g1960._g1974 + tempName + "." + _g482._g524 + propertyName + "(" + value + ");");
                        }
                        
                    }
                    else
                    {
                        lineIndex = lineIndex + 1;
                        
                        if (isAssignment)
                        {
                            lines.Insert(lineIndex, _g1960._g1974 + targetName + "." + assignment + ";");
                        }
                        else
                        {
                            lines.Insert(lineIndex, _g1960._g1974 + tempName + "." + assignment + ";");
                        }
                        
                    }
                    
                }
                
                if (! isAssignment)
                {
                    originalLine = _g832.ReplaceRange(originalLine, originalIndex, 1 + closeBrace - originalIndex, tempName);
                    
                    if (originalLine.Trim().TrimEnd(new char[] {';',' '}) == tempName)
                    {
                        originalLine = "";
                    }
                    else
                    {
                        lineIndex = lineIndex + 1;
                        
                        lines.Insert(lineIndex, _g1960._g1974 + originalLine.TrimStart());
                    }
                    
                }
                
            }
            
        }
        
    }
    private void ConvertNewExpressionCalls(ref string line, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        if (line.IndexOf('.') == -1)
        {
            return;
        }
        
        int newIndex = -1;
        
        while ((newIndex = _g1960._g2002(line, _g1340._g1377, newIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int afterNew = newIndex + _g1340._g1377.Length;
            
            if (afterNew != line.Length)
            {
                char nextChar = _g1960._g2015(line, afterNew);
                
                if (nextChar == '(' || nextChar == '=')
                {
                    continue;
                }
                
                string typeName = _g1269._g1279(line, afterNew + 1);
                
                if (typeName.Length != 0)
                {
                    int parenIndex = line.IndexOf('(', newIndex);
                    
                    if (parenIndex != -1)
                    {
                        string typeArguments;
                        
                        int argumentsOpen;
                        
                        int nameEnd = _g832._g843(line, typeName, afterNew + 1) + typeName.Length;
                        
                        char afterName = _g1960._g2015(line, nameEnd);
                        
                        if (afterName == '<')
                        {
                            int openAngle = line.IndexOf('<', nameEnd);
                            
                            int closeAngle = Copyright_LorriVik_g316._g339(line, openAngle);
                            
                            if (_g1960._g2015(line, closeAngle + 1) != '(')
                            {
                                continue;
                            }
                            
                            argumentsOpen = line.IndexOf('(', closeAngle + 1);
                            
                            typeArguments = line.Substring(openAngle, 1 + closeAngle - openAngle);
                        }
                        else if (afterName == '(')
                        {
                            argumentsOpen = parenIndex;
                            
                            typeArguments = "";
                        }
                        else
                        {
                            continue;
                        }
                        
                        if (_g1724.Copyright_LorriVik_g1781(ref line, ref newIndex, ref argumentsOpen, out int expressionStart, out int expressionEnd))
                        {
                            _g2413 typeInfo = new _g2413(typeName, typeArguments, "", new _g732(), false);
                            
                            int afterIndex = expressionEnd + 1;
                            
                            string memberName = _g1269._g1279(line, afterIndex + 1);
                            
                            int memberEnd = afterIndex + 1 + memberName.Length;
                            
                            bool isCall = memberEnd < line.Length && _g1960._g2015(line, memberEnd) == '(';
                            
                            _g2413._g2455(typeInfo, ref line, isCall, ref expressionStart, ref afterIndex, "", lines, ref lineIndex, this);
                        }
                        
                    }
                    
                }
                
            }
            
        }
        
    }
    private void ConvertEnumHeader(ref string line)
    {
        currentEnumName = _g1023.GetNameBeforeColon(line);
        
        lastEnumValue = "-1";
        
        _g2248._g2249(ref line, Copyright_LorriVik_g2481._g2258._g1617);
        
        int colonIndex = line.IndexOf(':');
        
        if (colonIndex > -1)
        {
            line = line.Substring(0, colonIndex);
        }
        
        _g2384.RemoveNewModifier(ref line);
        
        _g2248._g2250(ref line);
        
        line = _g1960.Copyright_LorriVik_g1971(line) + "class " + currentEnumName + "(Enum):";
        
        _g2337.Push(new Copyright_LorriVik_g2291(_g2290.EnumBlock, _g1960.Copyright_LorriVik_g1971(line)));
        
        if (_g1282._g1322(currentEnumName, out string renamedEnum))
        {
            line = _g1960._g1995(line, currentEnumName, renamedEnum, false, true);
        }
        
    }
    private void ConvertEnumMembers(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, ref string trailingComment, out bool handled)
    {
        handled = false;
        
        if (! string.IsNullOrWhiteSpace(line) && line.Trim() != "{" && line.Trim() != "}")
        {
            string indent = _g1960.Copyright_LorriVik_g1971(line);
            
            bool hasExplicitValues = line.IndexOf('=') > -1;
            
            if (! hasExplicitValues && line.EndsWith(','))
            {
                for (int index = lineIndex + 1; index < lines.Count; index++)
                {
                    if (lines[index].TrimStart().IndexOf('}') > -1)
                    {
                        break;
                    }
                    
                    if (lines[index].IndexOf('=') > -1)
                    {
                        hasExplicitValues = true;
                        
                        break;
                    }
                    
                }
                
            }
            
            bool unusedFlag;
            
            _g994.RemoveCheckedExpressions(ref line, out unusedFlag);
            
            Copyright_LorriVik_g746.ConvertCastsAndParentheses(ref line);
            
            System.Collections.Generic.List<string> members = _g1960.Copyright_LorriVik_g1996(line, ',', false);
            
            for (int memberIndex = 0; memberIndex < members.Count; memberIndex++)
            {
                string member = members[memberIndex].Trim();
                
                if (member.Length == 0)
                {
                    continue;
                }
                
                if (member.StartsWith('['))
                {
                    string unusedAttributes;
                    _g2384.ExtractComments(ref member, out unusedAttributes);
                }
                
                string memberName = _g1269._g1278(member, 0);
                
                if (_g1282._g1332(memberName, out string renamedMember))
                {
                    memberName = renamedMember;
                }
                
                int equalsIndex = member.IndexOf('=');
                
                string memberLine;
                if (equalsIndex > -1)
                {
                    lastEnumValue = member.Substring(equalsIndex + 1).TrimStart();
                    
                    memberLine = memberName + " = " + lastEnumValue;
                }
                else if (hasExplicitValues)
                {
                    lastEnumValue = _g1492.Copyright_LorriVik_g1531(lastEnumValue);
                    
                    memberLine = memberName + " = " + lastEnumValue;
                }
                else if (lastEnumValue.Length > 0)
                {
                    string nextValue = _g1492.Copyright_LorriVik_g1531(lastEnumValue);
                    
                    memberLine = memberName + " = " + nextValue;
                    
                    lastEnumValue = nextValue;
                }
                else
                {
                    memberLine = memberName;
                }
                
                if (_g1282.Copyright_LorriVik_g1316 != Copyright_LorriVik_g1281.None)
                {
                    int unusedIndex = -1;
                    
                    _g2500._g2258._g2523(ref memberLine, false, "", null, null, ref unusedIndex, false, null);
                    
                    _g2500._g2258._g2518(ref memberLine, currentEnumName);
                }
                
                output.Append("\r\n" + indent + memberLine);
            }
            
            if (trailingComment.Length > 0)
            {
                output.Append(" " + _g342._g344 + trailingComment);
                
                trailingComment = "";
            }
            
            handled = true;
        }
        
    }
    private Copyright_LorriVik_g2291 PopBlock(System.Collections.Generic.List<string> lines, int lineIndex, bool requireClosingBrace, out bool isClass, out bool isStruct, out bool isMethod, out bool isEnum, out bool isInterface, out bool isNamespace)
    {
        isClass = false;
        
        isStruct = false;
        
        isMethod = false;
        
        isEnum = false;
        
        isInterface = false;
        
        isNamespace = false;
        
        if (_g2337.Count == 0)
        {
            return null;
        }
        
        Copyright_LorriVik_g2291 block = _g2337.Pop();
        
        if (requireClosingBrace && block.State != _g1102.WaitingForClosingBrace)
        {
            return null;
        }
        
        switch (block.Kind)
        {
            case _g2290.MethodBlock:
            case _g2290.ConstructorBlock:
            case _g2290.OperatorBlock:
                isMethod = true;
                break;
            case _g2290.EnumBlock:
                isEnum = true;
                break;
            case _g2290.InterfaceBlock:
                isInterface = true;
                break;
            case _g2290.ClassBlock:
                isClass = true;
                break;
            case _g2290.StructBlock:
                isStruct = true;
                break;
            case _g2290.NamespaceBlock:
                isNamespace = true;
                break;
        }
        
        return block;
    }
    private Copyright_LorriVik_g2291 FindResourceBlock()
    {
        if (_g2337 != null && _g2337.Count > 0)
        {
            Copyright_LorriVik_g2291[] blocks = _g2337.ToArray();
            
            for (int index = 0; index < blocks.Length; index++)
            {
                _g2290 blockType = blocks[index].Kind;
                
                if (blockType == _g2290.ForBlock || blockType == _g2290.ForEachBlock || blockType == _g2290.WhileBlock || blockType == _g2290.DoWhileBlock)
                {
                    return blocks[index];
                }
                
            }
            
        }
        
        return null;
    }
}
