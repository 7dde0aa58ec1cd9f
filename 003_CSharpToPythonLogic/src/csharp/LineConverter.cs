internal sealed partial class LineConverter
{
    public const string _g2325 = "tempDorbevoPrivatePrefix";
    public bool _g2339 {get;private set;}
    private bool isStaticMethod;
    private TypeCast currentReturnType;
    private System.Collections.Generic.Dictionary<string, string> usingAliases = new System.Collections.Generic.Dictionary<string, string>();
    private string currentReturnTypeName = "";
    private System.Collections.Generic.Dictionary<string, string> droppedUsingAliases = new System.Collections.Generic.Dictionary<string, string>();
    public System.Collections.Generic.Stack<ConditionalBlock> _g2337 {get;private set;} = new System.Collections.Generic.Stack<ConditionalBlock>();
    private string currentEnumName = "";
    private int doWhileDepth = 0;
    private string lastEnumValue = "-1";
    private bool isInEnum = false;
    private bool isInInitializeComponent = false;
    private bool hasStaticInitializer = false;
    public PythonImports _g2338 {get;private set;} = new PythonImports();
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
    public LineConverter Copy
    {
    get
    {
        var v = (LineConverter)MemberwiseClone();
        v.Copyright_LorriVik_g2346 = CloneExtensions.Clone<string>(Copyright_LorriVik_g2346, null);
        v._g2337 = CloneExtensions.Clone(_g2337, (ConditionalBlock block) => block.Copy);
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
            LineState._g28 = line;
            LineState._g29 = line;
        }
        
        if (! isNested || resetIndent)
        {
            LineScanner._g1974 = LineScanner.Copyright_LorriVik_g1971(line);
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
            if (!isNested && ! string.IsNullOrWhiteSpace(line) && ! LineScanner.Copyright_LorriVik_g1976(line, 0, '#', true) && ! Copyright_LorriVik_g1416._g1425(line))
            {
                line = common.GetIndentationLevel(line, this) + line.TrimStart();
            }
            
            if (line.TrimStart() == "pass" || LineScanner.Copyright_LorriVik_g1976(line, 0, LineComments._g344, true, true))
            {
            }
            else if (LineScanner.Copyright_LorriVik_g1976(line, 0, '#', true))
            {
                ConvertPreprocessorDirective(ref line, out bool skipLine);
                
                if (skipLine)
                {
                    return;
                }
                
            }
            else if (! string.IsNullOrWhiteSpace(line))
            {
                if (StringExtensions._g839(StringExtensions.RemoveSpaces(line), "fixed("))
                {
                    _g2339 = true;
                    
                    _g2337.Push(new ConditionalBlock(BlockType.FixedBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                    Copyright_LorriVik_g1416._g1438(IssueID.NoEquivalentToFixedBlocks);
                }
                else if (LineScanner.Copyright_LorriVik_g1976(line, 0, "extern alias", true, true))
                {
                    Copyright_LorriVik_g1416._g1438(IssueID.NoEquivalentToExternAlias);
                }
                else
                {
                    
                    GlobalState.BeginStatement();
                    LineComments.Copyright_LorriVik_g351(ref line, out trailingComment);
                    
                    if (trailingComment.Length > 0 && Options.StatementOptions.Copyright_LorriVik_g1246 && StringExtensions._g839(trailingComment, "Dorbevo type hint: "))
                    {
                        typeHint = trailingComment.Substring("Dorbevo type hint: ".Length);
                        trailingComment = "";
                    }
                    
                    CSToPyLogic._g1019(ref line, usingAliases);
                    CSToPyLogic._g1019(ref line, droppedUsingAliases);
                    
                    if (!LineScanner.Copyright_LorriVik_g1976(line, 0, "using ", true, true) || line.IndexOf('(') != -1)
                    {
                        MethodSignatureLookup.ApplyMemberSignatures(ref line, lines, lineIndex);
                        MethodSignatureLookup.ApplyTypeSignatures(ref line);
                        TypeAndMemberReplacements.Copyright_LorriVik_g2166(ref line);
                    }
                    
                    CSToPyLogic.CollapseAutoProperty(ref line, lines, lineIndex, ref trailingComment);
                    
                    if (! _g2339)
                    {
                        ControlStatements._g1123(ref line, out bool unusedConverted);
                    }
                    
                    ConvertAsOperator(ref line);
                    
                    if (LineScanner.Copyright_LorriVik_g1976(line, 0, '[', true))
                    {
                        if (! isNested)
                        {
                            LineState._g28 = line;
                        }
                        
                        Visitor.ExtractComments(ref line, out attributes);
                        
                        if (attributes.Length > 0)
                        {
                            Copyright_LorriVik_g1416._g1438(IssueID.Attributes);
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
                        LineState._g28 = line;
                    }
                    
                    CSToPyLogic.ConvertNullableReferenceTypes(ref line);
                    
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
                                line = LineScanner.Copyright_LorriVik_g1971(line) + "pass";
                            }
                            else
                            {
                                line = "";
                            }
                            
                        }
                        else
                        {
                            LogicalLineKind lineType = LogicalLineKind.None;
                            
                            if (isInEnum)
                            {
                                ConvertEnumMembers(ref line, output, lines, lineIndex, ref trailingComment, out bool enumHandled);
                                
                                if (enumHandled)
                                {
                                    return;
                                }
                                
                            }
                            else if (TypeContext._g2258._g1598 == TypeCategory.InterfaceType && !_g2339)
                            {
                                line = line.TrimEnd();
                                
                                lineType = LogicHeaders._g1037(line, LineBlocks.Copyright_LorriVik_g471(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex), "", true, out bool isTupleField);
                                
                                if (lineType == LogicalLineKind.FieldDeclaration)
                                {
                                    if (isTupleField)
                                    {
                                        Copyright_LorriVik_g1416._g1438(IssueID.TupleField);
                                        goto L14;
                                    }
                                    
                                    CSToPyLogic.ConvertConstantDeclaration(ref line);
                                    
                                    VariableDeclarations.Copyright_LorriVik_g2591(ref line, false, lines, ref currentIndex, this, out bool stopInterfaceField, out typeHint);
                                }
                                else
                                {
                                    if (lineType == LogicalLineKind.StandardMethodHeader || lineType == LogicalLineKind.PropertyMethodHeader && !LogicHeaders.IsAutoPropertyDeclaration(line))
                                    {
                                        if (!LogicHeaders.IsAbstractMethodDeclaration(line))
                                        {
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            else
                                            {
                                                if (LogicHeaders.GetAccessModifier(line).Length == 0)
                                                {
                                                    line = LineScanner.Copyright_LorriVik_g1971(line) + AstConversionResources._g519 + " " + line.TrimStart();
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
                                            
                                            line = LineScanner._g1995(line, AstConversionResources._g519 + " ", "", false, true);
                                            
                                            goto L1;
                                        }
                                    }
                                    
                                    if (LogicHeaders.IsUnsafe(line))
                                    {
                                        line = LineComments._g353(line);
                                        goto L14;
                                    }
                                    else if (LogicHeaders.IsEventDeclaration(line))
                                    {
                                        line = LineComments._g353(line);
                                        Copyright_LorriVik_g1416._g1438(IssueID.EventCannotBeConvertedToPython);
                                        goto L14;
                                    }
                                    else if (!LogicHeaders._g1038(lineType))
                                    {
                                        
                                        if (LogicHeaders.IsParameterListAfterFirstParentheses(line))
                                        {
                                            Copyright_LorriVik_g1416._g1438(IssueID.TupleReturningMethod);
                                            
                                            line = LineComments._g353(line);
                                            goto L14;
                                        }
                                        
                                        if (LogicHeaders.IsRefDeclaration(line))
                                        {
                                            Copyright_LorriVik_g1416._g1438(IssueID.IsRefDeclaration);
                                            
                                            line = LineComments._g353(line);
                                            goto L14;
                                        }
                                        
                                        TypeContext._g2258._g1618(line);
                                        
                                        common.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
                                        
                                        string interfaceMethodName = LogicHeaders._g1079(line);
                                        
                                        CSToPyLogic.RemoveMemberModifiers(ref line, out bool skipInterfaceMethod);
                                        
                                        if (skipInterfaceMethod)
                                        {
                                            goto L14;
                                        }
                                        
                                        MemberHeaderConverter.ConvertHeader(ref line, interfaceMethodName, TypeContext._g2258._g1605(), false, true, false, false, false, out BlockType interfaceBlockType, output, lines, lineIndex, false, out TypeSplit interfaceReturnType, false, this, false);
                                        TypeContext._g2258._g1582();
                                        
                                        if (interfaceBlockType == BlockType.PropertyBlock)
                                        {
                                            return;
                                        }
                                        
                                        if (UserSymbolTable._g2258._g1684(out string interfaceRenamed))
                                        {
                                            line = LineScanner._g1995(line, interfaceMethodName + "(", interfaceRenamed + "(", false, true);
                                        }
                                        
                                        int selfParenIndex = line.IndexOf('(');
                                        
                                        if (selfParenIndex > -1)
                                        {
                                            if (LineScanner._g2015(line, selfParenIndex + 1) == ')')
                                            {
                                                line = line.Insert(selfParenIndex + 1, "self");
                                            }
                                            else
                                            {
                                                line = line.Insert(selfParenIndex + 1, "self, ");
                                            }
                                            
                                        }
                                        
                                        if (lineType != LogicalLineKind.PropertyMethodHeader)
                                        {
                                            lineType = LogicalLineKind.StandardMethodHeader;
                                        }
                                        
                                    }
                                }
                            }
                            
                            L1:
                            if (lineType != LogicalLineKind.FieldDeclaration && lineType != LogicalLineKind.StandardMethodHeader && lineType != LogicalLineKind.PropertyMethodHeader)
                            {
                                line = line.TrimEnd();
                                
                                CSToPyLogic.RemoveLambdaAttributes(ref line);
                                
                                ConvertLambdaParameters(ref line);
                                
                                if (_g2339 || string.IsNullOrWhiteSpace(line))
                                {
                                    lineType = LogicalLineKind.MethodLogic;
                                    
                                    ConvertObjectInitializers(ref line, lines, ref currentIndex, output, isNested);
                                }
                                else
                                {
                                    
                                    bool hasBody = LineBlocks.Copyright_LorriVik_g471(line + (endsWithSemicolon ? ";" : ""), (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex);
                                    
                                    lineType = LogicHeaders._g1037(line, hasBody, TypeContext._g2258._g1605(), false, out bool isTuple);
                                    
                                    bool isAbstract = (lineType == LogicalLineKind.StandardMethodHeader || lineType == LogicalLineKind.PropertyMethodHeader) && LogicHeaders.IsAbstractMethodDeclaration(line);
                                    
                                    bool isAutoProperty = lineType == LogicalLineKind.PropertyMethodHeader && !isAbstract && TypeContext._g2258._g1598 != TypeCategory.InterfaceType && LogicHeaders.IsAutoPropertyDeclaration(line);
                                    
                                    if (isAutoProperty && PropertyConversion.TryConvertAutoPropertyToField(ref line, ref lineType, TypeContext._g2258._g804))
                                    {
                                        isAutoProperty = false;
                                    }
                                    
                                    switch (lineType)
                                    {
                                    case LogicalLineKind.ExtensionBlock:
                                        line = LineState._g29;
                                        LineBlocks._g469(ref line, lines, lineIndex);
                                        Copyright_LorriVik_g1416._g1438(IssueID.ExtensionBlock);
                                        goto L14;
                                    case LogicalLineKind.APIDeclaration:
                                        line = LineComments._g353(line);
                                        Copyright_LorriVik_g1416._g1438(IssueID.UnmanagedDLLAccess);
                                        goto L14;
                                    case LogicalLineKind.ClassHeader:
                                        {
                                            GlobalState.BeginOrEndType();
                                            
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            string className = LogicHeaders.GetClassName(line);
                                            
                                            LogicHeaders.CheckForPrimaryConstructor(line, className);
                                            
                                            LogicHeaders.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> classTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> classConstraints);
                                            
                                            common.AddTypeHintsFromList(Copyright_LorriVik_g2341, classTypeParameters);
                                            
                                            bool isStaticClass = LineScanner._g2002(line, AstConversionResources.Copyright_LorriVik_g376, 0, true) > -1;
                                            
                                            SubstitutionRules.ConvertClassDeclaration(ref line, this, classTypeParameters, out string baseTypeText, out int extraCount, out bool extraFlag, out bool classFlag, out System.Collections.Generic.List<string> implementedTypes);
                                            
                                            _g2337.Push(new ConditionalBlock(BlockType.ClassBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                            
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
                                            LineExpressions._g1764(baseTypeText, out baseName, out baseTypeArguments);
                                            
                                            TypeContext._g2258._g2488(className, classTypeParameters, classConstraints, TypeCategory.ClassType, typeParameterCount, false, isStaticClass, classFlag, implementedTypes);
                                            
                                            TypeContext._g2258._g808(baseName, baseTypeArguments);
                                            
                                            TypeContext._g2258._g817(baseName, TypeArgumentLists._g1260(baseTypeArguments));
                                            
                                            TypeContext._g2258._g815(implementedTypes);
                                            
                                            TypeAndMemberReplacements._g2170(className, TypeArgumentLists._g1252(classTypeParameters));
                                            
                                            if (baseName.Length > 0)
                                            {
                                                TypeAndMemberReplacements._g2170(baseName, baseTypeArguments);
                                            }
                                            
                                            if (implementedTypes != null)
                                            {
                                                TypeAndMemberReplacements._g2172(implementedTypes);
                                            }
                                            
                                            InsertDefaultConstructor(line, lines, lineIndex);
                                            
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            if (NamingConventions._g1322(className, out string renamedClass))
                                            {
                                                line = LineScanner._g1995(line, className, renamedClass, false, true);
                                            }
                                            
                                            break;
                                        }
                                    case LogicalLineKind.PartialConstructorDefinition:
                                        Copyright_LorriVik_g1416._g1438(IssueID.PartialConstructors);
                                        line = LineComments._g353(line);
                                        goto L14;
                                    case LogicalLineKind.ConstructorMethodHeader:
                                        {
                                            int partialIndex = LineScanner._g2002(line, "partial ", 0, true);
                                            
                                            if (partialIndex > -1 && line.LastIndexOf('(', partialIndex) == -1)
                                            {
                                                line = line.Remove(partialIndex, "partial ".Length);
                                                
                                                Copyright_LorriVik_g1416._g1438(IssueID.PartialConstructors);
                                            }
                                            
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            ConvertConstructorHeader(ref line, output, lines, lineIndex, out bool skipConstructor);
                                            
                                            if (skipConstructor)
                                            {
                                                goto L14;
                                            }
                                            
                                            break;
                                        }
                                    case LogicalLineKind.OperatorMethodHeader:
                                        {
                                            if (LogicHeaders.IsCompoundAssignmentOperatorDeclaration(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(IssueID.CompoundAssignmentOperator);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsIncrementOperatorDeclaration(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(IssueID.NonStaticIncrementOrDecrementOperator);
                                                goto L14;
                                            }
                                            
                                            if (line.Contains("implicit operator"))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(IssueID.OperatorOverloadNotConverted);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsParameterListAfterFirstParentheses(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(IssueID.TupleReturningMethod);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsRefDeclaration(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                Copyright_LorriVik_g1416._g1438(IssueID.IsRefDeclaration);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            ConvertOperatorHeader(ref line, output, lines, lineIndex);
                                            
                                            break;
                                        }
                                    case LogicalLineKind.StandardMethodHeader:
                                    case LogicalLineKind.PropertyMethodHeader:
                                        {
                                            if (lineType == LogicalLineKind.PropertyMethodHeader)
                                            {
                                                CSToPyLogic.ConvertStandardFieldDeclaration(line, lines, lineIndex, output);
                                            }
                                            
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                if (hasBody)
                                                {
                                                    LineBlocks._g469(ref line, lines, lineIndex);
                                                    goto L14;
                                                }
                                                
                                                line = LineComments._g353(line);
                                                goto L14;
                                            }
                                            
                                            if (isAutoProperty)
                                            {
                                                string propertyName = LogicHeaders._g1079(line);
                                                
                                                MemberHeaderConverter.ConvertHeader(ref line, propertyName, TypeContext._g2258._g1605(), false, false, false, true, false, out BlockType propertyBlockType, output, lines, lineIndex, false, out TypeSplit propertyReturnType, false, this, false);
                                                
                                                Copyright_LorriVik_g1416.Copyright_LorriVik_g1431(output);
                                                return;
                                            }
                                            
                                            if (LogicHeaders.IsPartialMethodDefinition(line, hasBody))
                                            {
                                                Copyright_LorriVik_g1416._g1438(IssueID.PartialMethods);
                                                
                                                line = LineComments._g353(line);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsParameterListAfterFirstParentheses(line))
                                            {
                                                if (hasBody)
                                                {
                                                    LineBlocks._g469(ref line, lines, lineIndex);
                                                }
                                                else
                                                {
                                                    line = LineComments._g353(line);
                                                }
                                                
                                                Copyright_LorriVik_g1416._g1438(IssueID.TupleReturningMethod);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsRefDeclaration(line))
                                            {
                                                if (hasBody)
                                                {
                                                    LineBlocks._g469(ref line, lines, lineIndex);
                                                }
                                                else
                                                {
                                                    line = LineComments._g353(line);
                                                }
                                                
                                                Copyright_LorriVik_g1416._g1438(IssueID.IsRefDeclaration);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsAbstractMethodDeclaration(line))
                                            {
                                                TypeContext._g2258._g1618(line);
                                                
                                                common.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
                                                
                                                string abstractMethodName = LogicHeaders._g1079(line);
                                                
                                                MemberHeaderConverter.ConvertHeader(ref line, abstractMethodName, TypeContext._g2258._g1605(), false, false, true, false, false, out BlockType abstractBlockType, output, lines, lineIndex, false, out TypeSplit abstractReturnType, false, this, false);
                                                
                                                TypeContext._g2258._g1582();
                                                
                                                if (abstractBlockType == BlockType.PropertyBlock)
                                                {
                                                    return;
                                                }
                                                
                                                if (UserSymbolTable._g2258._g1684(out string renamedMethod))
                                                {
                                                    line = LineScanner._g1995(line, abstractMethodName + "(", renamedMethod + "(", false, true);
                                                }
                                                
                                                line = LineScanner._g1995(line, "abstract ", "", false, true);
                                                
                                                int abstractParenIndex = line.IndexOf('(');
                                                
                                                if (abstractParenIndex > -1)
                                                {
                                                    if (LineScanner._g2015(line, abstractParenIndex + 1) == ')')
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
                                                if (lineType == LogicalLineKind.StandardMethodHeader)
                                                {
                                                    int methodPartialIndex = LineScanner._g2002(line, "partial ", 0, true);
                                                    
                                                    if (methodPartialIndex > -1 && line.LastIndexOf('(', methodPartialIndex) == -1)
                                                    {
                                                        Copyright_LorriVik_g1416._g1438(IssueID.PartialMethods);
                                                        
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
                                    case LogicalLineKind.DelegateDeclaration:
                                        if (LogicHeaders.IsUnsafe(line))
                                        {
                                            line = LineComments._g353(line);
                                            goto L14;
                                        }
                                        
                                        string delegateName = LogicHeaders.GetMethodNameBeforeLastParameterList(line);
                                        
                                        string delegateTypeParameters = LogicHeaders.GetTypeParametersBeforeLastParameterList(line);
                                        
                                        DelegateSymbol delegateInfo = UserSymbolTable._g2258._g2534(delegateName, TypeArgumentLists._g1260(delegateTypeParameters));
                                        
                                        if (delegateInfo == null)
                                        {
                                            goto L14;
                                        }
                                        
                                        string delegateIndent = LineScanner.Copyright_LorriVik_g1971(line);
                                        
                                        output.Append("\r\n" + delegateIndent + "class " + delegateName + ":");
                                        
                                        output.Append("\r\n" + delegateIndent + OutputText._g2194 + "def __init__(self, method, instance):");
                                        
                                        output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + "self._method = method");
                                        
                                        output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + "self._instance = instance");
                                        
                                        output.Append("\r\n");
                                        
                                        string callArguments = delegateInfo._g2410.TrimStart('(').TrimEnd(')');
                                        
                                        string declaredParameters = delegateInfo._g2409.TrimStart('(').TrimEnd(')');
                                        
                                        if (declaredParameters.Length > 0)
                                        {
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + "def invoke(self, " + declaredParameters + "):");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + "if self._instance is None:");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + OutputText._g2194 + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(" + callArguments + ")");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + "else:");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + OutputText._g2194 + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(self._instance, " + callArguments + ")");
                                        }
                                        else
                                        {
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + "def invoke(self):");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + "if self._instance is None:");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + OutputText._g2194 + (delegateInfo.HasReturnValue ? "return " : "") + "self._method()");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + "else:");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText._g2194 + OutputText._g2194 + OutputText._g2194 + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(self._instance)");
                                        }
                                        
                                        return;
                                        
                                        
                                    case LogicalLineKind.StructureHeader:
                                        {
                                            GlobalState.BeginOrEndType();
                                            
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            string structName = LogicHeaders.GetStructName(line);
                                            
                                            LogicHeaders.CheckForPrimaryConstructor(line, structName);
                                            
                                            LogicHeaders.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> structTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> structConstraints);
                                            
                                            common.AddTypeHintsFromList(Copyright_LorriVik_g2341, structTypeParameters);
                                            
                                            SubstitutionRules.ConvertStructDeclaration(ref line, this, structTypeParameters, out bool structFlag, out System.Collections.Generic.List<string> structImplementedTypes);
                                            
                                            _g2337.Push(new ConditionalBlock(BlockType.StructBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                            
                                            int structCount = TypeContext._g2258.Copyright_LorriVik_g1596;
                                            
                                            TypeContext._g2258._g2488(structName, structTypeParameters, structConstraints, TypeCategory.DotNetStructType, structCount, true, false, true, structImplementedTypes);
                                            
                                            TypeContext._g2258._g815(structImplementedTypes);
                                            
                                            InsertDefaultConstructor(line, lines, lineIndex);
                                            
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            if (NamingConventions._g1322(structName, out string renamedStruct))
                                            {
                                                line = LineScanner._g1995(line, structName, renamedStruct, false, true);
                                            }
                                            
                                            break;
                                        }
                                    case LogicalLineKind.InterfaceHeader:
                                        {
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks._g469(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            LogicHeaders.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> interfaceTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> interfaceConstraints);
                                            
                                            common.AddTypeHintsFromList(Copyright_LorriVik_g2341, interfaceTypeParameters);
                                            
                                            string interfaceName = LogicHeaders.GetInterfaceName(line);
                                            
                                            SubstitutionRules.ConvertInterfaceDeclaration(ref line, this, interfaceTypeParameters, out System.Collections.Generic.List<string> baseInterfaces);
                                            
                                            TypeContext._g2258._g2488(interfaceName, interfaceTypeParameters, interfaceConstraints, TypeCategory.InterfaceType, 0, false, false, true, null);
                                            
                                            _g2337.Push(new ConditionalBlock(BlockType.InterfaceBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                            
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            if (NamingConventions._g1322(interfaceName, out string renamedInterface))
                                            {
                                                line = LineScanner._g1995(line, interfaceName, renamedInterface, false, true);
                                            }
                                            
                                            break;
                                        }
                                    case LogicalLineKind.RecordHeader:
                                        Copyright_LorriVik_g1416._g1438(IssueID.RecordsNotConverted);
                                        if (hasBody)
                                        {
                                            LineBlocks._g469(ref line, lines, lineIndex);
                                            goto L14;
                                        }
                                        line = LineComments._g353(line);
                                        goto L14;
                                    case LogicalLineKind.EnumHeader:
                                        isInEnum = true;
                                        _g2338.RequireEnum();
                                        ConvertEnumHeader(ref line);
                                        break;
                                    case LogicalLineKind.EventDeclaration:
                                        line = LineComments._g353(line);
                                        Copyright_LorriVik_g1416._g1438(IssueID.EventCannotBeConvertedToPython);
                                        goto L14;
                                    case LogicalLineKind.CustomEventHeader:
                                        Copyright_LorriVik_g1416._g1438(IssueID.EventCannotBeConvertedToPython);
                                        LineBlocks._g469(ref line, lines, lineIndex);
                                        goto L14;
                                    case LogicalLineKind.FieldDeclaration:
                                        {
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                line = LineComments._g353(line);
                                                goto L14;
                                            }
                                            
                                            if (LineScanner._g2002(line, "fixed", 0, true) > -1 && line.TrimEnd(new char[] {';',' '}).EndsWith(']'))
                                            {
                                                Copyright_LorriVik_g1416._g1438(IssueID.FixedSizeBuffers);
                                                goto L14;
                                            }
                                            
                                            if (isTuple)
                                            {
                                                Copyright_LorriVik_g1416._g1438(IssueID.TupleField);
                                                goto L14;
                                            }
                                            
                                            CSToPyLogic.RemoveCheckedExpressions(ref line, out bool unusedFieldFlag);
                                            
                                            isDeclaration = true;
                                            
                                            VariableDeclarations.Copyright_LorriVik_g2591(ref line, false, lines, ref currentIndex, this, out bool stopField, out typeHint);
                                            
                                            if (stopField)
                                            {
                                                return;
                                            }
                                            
                                            if (Options.StatementOptions.Copyright_LorriVik_g1246)
                                            {
                                                _g2338.RequireClassVar();
                                            }
                                            
                                            break;
                                        }
                                    case LogicalLineKind.UsingDirective:
                                        {
                                            Visitor.ConvertUsingDirective(ref line, out string usedNamespace, out string alias, out bool isKeptAlias, out bool stopUsing);
                                            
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
                                            
                                            if (usedNamespace == "System" || StringExtensions._g839(usedNamespace, "System.") || StringExtensions._g839(usedNamespace, "Microsoft."))
                                            {
                                                return;
                                            }
                                            
                                            goto L14;
                                        }
                                    case LogicalLineKind.NamespaceStatement:
                                        {
                                            string namespaceName = LogicHeaders.GetNamespaceName(line);
                                            
                                            if (namespaceName.IndexOf('.') > -1)
                                            {
                                                int openIndex = LineExpressions._g1778(lines, lineIndex + 1, true);
                                                
                                                if (openIndex > -1 && LineScanner.Copyright_LorriVik_g1976(lines[openIndex], 0, '{', true))
                                                {
                                                    int closeIndex = LineBlocks._g472(lines, openIndex);
                                                    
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
                                            
                                            _g2337.Push(new ConditionalBlock(BlockType.NamespaceBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                            
                                            TypeContext._g2258._g1602(namespaceName);
                                            
                                            line = LineScanner.Copyright_LorriVik_g1971(line) + "class " + namespaceName + ":";
                                            
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            trailingComment = "this class replaces the original namespace '" + namespaceName + "'";
                                            goto L14;
                                        }
                                    }
                                    
                                }
                            }
                            
                            if (lineType == LogicalLineKind.None || lineType == LogicalLineKind.FieldDeclaration)
                            {
                                CSToPyLogic.ConvertNameOf(ref line);
                                
                                Visitor.ConvertMultidimensionalIndexers(ref line);
                                
                                int sizeofIndex = -1;
                                
                                while ((sizeofIndex = LineScanner._g2002(line, "sizeof(", sizeofIndex + 1, true)) > -1)
                                {
                                    if (AppCore._g63)
                                    {
                                        return;
                                    }
                                }
                                
                                if (LineScanner._g2002(line, "sizeof", 0, true) > -1)
                                {
                                    Copyright_LorriVik_g1416._g1438(IssueID.NoEquivalentToSizeOf);
                                }
                                
                                common.ConvertIdentityComparisons(ref line);
                                
                            }
                            
                            if (lineType == LogicalLineKind.None)
                            {
                                CSToPyLogic.RemoveRefKeywords(ref line);
                                
                                if (LineScanner._g2002(line, "with {", 0, true) > -1 || LineScanner._g2002(line, "with{", 0, true) > -1)
                                {
                                    Copyright_LorriVik_g1416._g1438(IssueID.WithExpressions);
                                    
                                    line = LineComments._g353(line);
                                    goto L14;
                                }
                                
                                bool isTupleVariable = false;
                                
                                bool isLocalDeclaration = _g2339 && LineExpressions._g1795(line, out isTupleVariable);
                                
                                UserSymbolTable._g2258._g690(ref line, isLocalDeclaration);
                                
                                CSToPyLogic.RemoveCheckedExpressions(ref line, out bool unusedLocalFlag);
                                
                                if (isLocalDeclaration)
                                {
                                    isDeclaration = true;
                                    if (isTupleVariable)
                                    {
                                        Copyright_LorriVik_g1416._g1438(IssueID.TupleVariable);
                                        goto L14;
                                    }
                                    
                                    VariableDeclarations._g2590(ref line, lines, ref currentIndex, this, out typeHint);
                                }
                                else if (ControlStatements._g1118(line))
                                {
                                    _g2339 = true;
                                    LineBlocks.Copyright_LorriVik_g481(lines, lineIndex);
                                    common.RemoveExtraParen(ref line);
                                    line = line + ":";
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    _g2337.Push(new ConditionalBlock(BlockType.IfBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                }
                                else if (ControlStatements._g1119(line))
                                {
                                    _g2339 = true;
                                    line = LineScanner._g1993(line, "else if", "elif", false, true);
                                    common.RemoveExtraParen(ref line);
                                    line = line + ":";
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    _g2337.Push(new ConditionalBlock(BlockType.ElseIfBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                }
                                else if (ControlStatements._g1120(line))
                                {
                                    _g2339 = true;
                                    LineBlocks.Copyright_LorriVik_g481(lines, lineIndex);
                                    ControlStatements._g1113(line, out string loopInitializer, out string loopCondition, out string loopIterator);
                                    common.AnalyzeRangeLoop(loopInitializer, loopCondition, loopIterator, lines, lineIndex, out bool isWhileLoop, out string loopLimit, out string loopStep, out string loopVariable, out string loopStart, out string loopVariableType, out string loopCollection);
                                    
                                    if (isWhileLoop)
                                    {
                                        string loopSuffix;
                                        
                                        common.ConvertForToWhile(ref line, output, _g2337.Count, out loopSuffix);
                                        
                                        ConditionalBlock whileBlock = new ConditionalBlock(BlockType.WhileBlock, LineScanner.Copyright_LorriVik_g1971(line), loopSuffix);
                                        
                                        if (loopSuffix.Length == 0)
                                        {
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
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
                                                if (!ExpressionTypeInference._g164(loopStart, out loopTypeName, out loopTypeArguments, out loopArraySuffix, false, false))
                                                {
                                                    loopTypeName = "var";
                                                }
                                                
                                            }
                                            else
                                            {
                                                LineExpressions._g1765(loopVariableType, out loopTypeName, out loopTypeArguments, out loopArraySuffix);
                                            }
                                            
                                            UserSymbolTable._g2258._g2513(loopVariable, loopTypeArguments, loopArraySuffix, false, loopTypeName, false, _g2337.Count + 1);
                                        }
                                        
                                        
                                        if (loopCollection.Length > 0 && loopStep == "+1" && loopStart == "0" && StringExtensions.EndsWithOrdinal(loopLimit, ".Count"))
                                        {
                                            line = LineScanner.Copyright_LorriVik_g1971(line) + "for " + loopVariable + ", _ in enumerate(" + loopCollection + "):";
                                        }
                                        else
                                        {
                                            line = LineScanner.Copyright_LorriVik_g1971(line) + "for " + loopVariable + " in range(" + loopStart + ", " + loopLimit;
                                            
                                            if (loopStep != "+1")
                                            {
                                                line = line + ", " + loopStep;
                                            }
                                            
                                            line = line + "):";
                                        }
                                        
                                        common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                        
                                        _g2337.Push(new ConditionalBlock(BlockType.ForBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                    }
                                    
                                }
                                else if (LogicHeaders.IsForEachStatement(line, out bool isAwaitForEach))
                                {
                                    _g2339 = true;
                                    LineBlocks.Copyright_LorriVik_g481(lines, lineIndex);
                                    
                                    ConditionalBlock forEachBlock = new ConditionalBlock(BlockType.ForEachBlock, LineScanner.Copyright_LorriVik_g1971(line));
                                    
                                    ConvertForEachHeader(ref line);
                                    
                                    _g2337.Push(forEachBlock);
                                    
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    if (isAwaitForEach)
                                    {
                                        line = LineScanner.Copyright_LorriVik_g1971(line) + "await " + line.TrimStart();
                                    }
                                    
                                }
                                else if (ControlStatements.Copyright_LorriVik_g1121(line, out bool isWhileHeader, out isDoWhileTail))
                                {
                                    _g2339 = true;
                                    
                                    if (isWhileHeader)
                                    {
                                        if (line.EndsWith(';'))
                                        {
                                            //insert while condition after loop body
                                            lines.Insert(lineIndex + 1, LineScanner.Copyright_LorriVik_g1971(line) + OutputText._g2194 + ";");
                                            
                                            line = line.TrimEnd(';');
                                        }
                                        
                                        LineBlocks.Copyright_LorriVik_g481(lines, lineIndex);
                                        
                                        _g2337.Push(new ConditionalBlock(BlockType.WhileBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                        
                                        common.RemoveExtraParen(ref line);
                                        
                                        line = line + ":";
                                        
                                        common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    }
                                    else if (isDoWhileTail && _g2337.Count > 0 && _g2337.Peek().Kind == BlockType.DoWhileBlock)
                                    {
                                        closeDoWhile = true;
                                        
                                        int conditionParenIndex = line.IndexOf('(');
                                        
                                        if (conditionParenIndex > -1)
                                        {
                                            string condition = BracketMatcher._g318(line, conditionParenIndex);
                                            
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
                                                    line = LineScanner.Copyright_LorriVik_g1971(line) + "loop_condition" + doWhileDepth.ToString() + " = " + condition;
                                                }
                                                else
                                                {
                                                    line = LineScanner.Copyright_LorriVik_g1971(line) + "loop_condition = " + condition;
                                                }
                                                
                                            }
                                            
                                        }
                                        
                                        doWhileDepth--;
                                    }
                                    
                                }
                                else if (LineScanner.Copyright_LorriVik_g1976(line, 0, AstConversionResources._g522, true, true))
                                {
                                    if (currentReturnType != null)
                                    {
                                        int returnIndex = StringExtensions._g843(line, AstConversionResources._g522);
                                        
                                        if (returnIndex > -1)
                                        {
                                            string returnValue = line.Substring(returnIndex + AstConversionResources._g522.Length).TrimStart().TrimEnd(new char[] {';',' '});
                                            
                                            if (currentReturnType._g2465(ref returnValue, "", false, false))
                                            {
                                                line = LineScanner.Copyright_LorriVik_g1971(line) + AstConversionResources._g522 + " " + returnValue + ";";
                                            }
                                            
                                        }
                                        
                                    }
                                    
                                }
                                else if (LineScanner.Copyright_LorriVik_g1976(line, 0, AstConversionResources._g488, true, true))
                                {
                                    ConvertCatchHeader(ref line, lines, lineIndex);
                                    
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    _g2337.Push(new ConditionalBlock(BlockType.CatchBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                                }
                                else if (LineScanner.Copyright_LorriVik_g1976(line, 0, AstConversionResources._g527, true, true))
                                {
                                    _g2339 = true;
                                    
                                    //switch statement
                                    int switchParenIndex = line.IndexOf('(');
                                    
                                    string switchExpression = BracketMatcher._g318(line, switchParenIndex);
                                    
                                    if (LineScanner.Copyright_LorriVik_g1996(switchExpression, ',', false).Count > 1)
                                    {
                                        //switching on tuple pattern
                                        Copyright_LorriVik_g1416._g1438(IssueID.SwitchOnTuplePattern);
                                        
                                        line = LineComments._g353(LineState._g28);
                                        
                                        LineBlocks._g470(lines, lineIndex);
                                        
                                        goto L14;
                                    }
                                    
                                    string switchIndent = LineScanner.Copyright_LorriVik_g1971(line);
                                    
                                    if (! Options.StatementOptions._g1244)
                                    {
                                        if (StringExtensions.EndsWithOrdinal(switchExpression, "()") || UserSymbolTable._g2258.Copyright_LorriVik_g1701(switchExpression))
                                        {
                                            string switchTempName = OutputText._g2207;
                                            
                                            string switchAssignment = switchIndent + switchTempName + " = " + switchExpression;
                                            
                                            output.Append("\r\n" + Copyright_LorriVik_g2321._g2323(switchAssignment, true, null, false));
                                            
                                            line = switchIndent + "switch (" + switchTempName + ")";
                                        }
                                        
                                    }
                                    
                                    ConditionalBlock switchBlock = new ConditionalBlock(BlockType.SwitchBlock, switchIndent);
                                    
                                    _g2337.Push(switchBlock);
                                    
                                    SwitchConversion switchInfo = new SwitchConversion(line, lines, lineIndex);
                                    
                                    Switches.Push(switchInfo);
                                    
                                    if (Options.StatementOptions._g1244 && switchInfo.CanBeMatchStatement)
                                    {
                                        common.ConvertMatchStatement(ref line);
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                else if (LineScanner.Copyright_LorriVik_g1976(line, 0, AstConversionResources._g487, true, true))
                                {
                                    _g2339 = true;
                                    
                                    LogicHeaders.ParseCaseLabel(line, out bool isPatternVariable, out bool isPositionalPattern);
                                    
                                    if (isPatternVariable)
                                    {
                                        Copyright_LorriVik_g1416._g1438(IssueID.CasePatternVariable);
                                    }
                                    else if (isPositionalPattern)
                                    {
                                        Copyright_LorriVik_g1416._g1438(IssueID.CasePositionalPattern);
                                    }
                                    else if (LineScanner._g2002(line, "when", 0, true) > -1)
                                    {
                                        Copyright_LorriVik_g1416._g1438(IssueID.CaseWhenKeyword);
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
                                else if (StringExtensions.RemoveSpaces(line) == AstConversionResources._g492 + ":")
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
                                else if (LineScanner.Copyright_LorriVik_g1976(line, 0, "lock", true, true))
                                {
                                    _g2339 = true;
                                    
                                    LineBlocks.Copyright_LorriVik_g481(lines, lineIndex);
                                    
                                    Copyright_LorriVik_g1416._g1438(IssueID.LockBlock);
                                    
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    ConditionalBlock lockBlock = new ConditionalBlock(BlockType.LockBlock, LineScanner.Copyright_LorriVik_g1971(line));
                                    
                                    _g2337.Push(lockBlock);
                                }
                                else if (LineScanner.Copyright_LorriVik_g1976(line, 0, AstConversionResources._g533, true, true))
                                {
                                    _g2339 = true;
                                    
                                    CSToPyLogic.ConvertUsingDeclaration(ref line, lines, lineIndex);
                                    
                                    LineBlocks.Copyright_LorriVik_g481(lines, lineIndex);
                                    
                                    bool usingHasBody = LineBlocks.Copyright_LorriVik_g471(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex);
                                    
                                    int usingOpenIndex;
                                    int usingCloseIndex;
                                    
                                    if (StringExtensions.RemoveSpaces(line) == "using(null)")
                                    {
                                        if (usingHasBody)
                                        {
                                            usingOpenIndex = LineExpressions._g1778(lines, lineIndex + 1, true);
                                            
                                            usingCloseIndex = LineBlocks._g472(lines, usingOpenIndex);
                                            
                                            if (usingCloseIndex > -1)
                                            {
                                                lines[usingOpenIndex] = "ignore";
                                                
                                                lines[usingCloseIndex] = "ignore";
                                            }
                                            
                                        }
                                        
                                        return;
                                        
                                    }
                                    
                                    ConvertUsingStatement(ref line);
                                    
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    ConditionalBlock usingBlock = new ConditionalBlock(BlockType.UsingBlock, LineScanner.Copyright_LorriVik_g1971(line));
                                    
                                    _g2337.Push(usingBlock);
                                }
                                else if (_g2337.Count > 0 && _g2337.Peek().Kind != BlockType.None && LineBlocks.Copyright_LorriVik_g471(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex) && LogicHeaders.IsMethodHeader(line, "", out bool localFlag1, out bool localFlag2, out bool localFlag3))
                                {
                                    Copyright_LorriVik_g1416._g1438(IssueID.LocalFunction);
                                    
                                    LineBlocks._g469(ref line, lines, lineIndex);
                                    
                                    isLocalFunction = true;
                                    
                                    goto L14;
                                }
                                
                                if (LogicHeaders.IsDeconstruction(line))
                                {
                                    goto L14;
                                }
                                
                                string qualifierPrefix = TypeContext._g2258.Copyright_LorriVik_g811;
                                
                                if (qualifierPrefix.Length > 0)
                                {
                                    NamespacePrefixes._g540(ref line, qualifierPrefix);
                                }
                                
                                if (IsLinqQuery(line) || LibraryConversion.ContainsLinqQuery(line))
                                {
                                    Copyright_LorriVik_g1416._g1438(IssueID.NoEquivalentToLINQQueries);
                                }
                                
                                if (LineScanner._g2002(line, AstConversionResources._g505, 0, true) > -1)
                                {
                                    //goto statement
                                    Copyright_LorriVik_g1416._g1438(IssueID.NoGoto);
                                    goto L14;
                                }
                                
                                if (LogicHeaders.IsEventSubscription(line, EventSubscriptionKind.AddHandlerStatement, isInInitializeComponent) || LogicHeaders.IsEventSubscription(line, EventSubscriptionKind.RemoveHandlerStatement, isInInitializeComponent))
                                {
                                    Copyright_LorriVik_g1416._g1438(IssueID.EventWireups);
                                    goto L14;
                                }
                                
                                ReplaceRefParameters(ref line, _g2344);
                                
                                ReplaceOutParameters(ref line, _g2345);
                                
                                ConvertNewExpressionCalls(ref line, lines, lineIndex);
                                
                                ConvertCasts(ref line, lines, ref currentIndex);
                                
                            }
                            
                            switch (lineType)
                            {
                            case LogicalLineKind.MethodLogic:
                            case LogicalLineKind.FieldDeclaration:
                            case LogicalLineKind.StandardMethodHeader:
                            case LogicalLineKind.PropertyMethodHeader:
                            case LogicalLineKind.OperatorMethodHeader:
                            case LogicalLineKind.ConstructorMethodHeader:
                            case LogicalLineKind.DelegateDeclaration:
                                UsingDirectives.Copyright_LorriVik_g451(ref line, isDeclaration);
                                break;
                            }
                            
                            if (lineType == LogicalLineKind.None || lineType == LogicalLineKind.FieldDeclaration)
                            {
                                CheckUnsignedRightShift(ref line);
                                
                                LogicHeaders.CheckForThrowExpression(line);
                            }
                            
                            if (lineType == LogicalLineKind.None || lineType == LogicalLineKind.FieldDeclaration)
                            {
                                int defaultIndex = -1;
                                
                                while ((defaultIndex = LineScanner._g2002(line, AstConversionResources._g492 + "(", defaultIndex + 1, true)) > -1)
                                {
                                    if (AppCore._g63)
                                    {
                                        return;
                                    }
                                    
                                    int defaultOpenParen = line.IndexOf('(', defaultIndex);
                                    
                                    int defaultCloseParen = BracketMatcher.Copyright_LorriVik_g321(line, defaultOpenParen);
                                    
                                    if (defaultCloseParen > -1)
                                    {
                                        string defaultTypeName = BracketMatcher._g318(line, defaultOpenParen, defaultCloseParen);
                                        
                                        if (defaultTypeName.Length > 0 && LineScanner.Copyright_LorriVik_g1996(defaultTypeName, ',', false).Count == 1)
                                        {
                                            string defaultValue = PythonTypeLookup.DefaultValueFor(defaultTypeName, "", false);
                                            
                                            line = StringExtensions.ReplaceRange(line, defaultIndex, 1 + defaultCloseParen - defaultIndex, defaultValue);
                                        }
                                        
                                    }
                                    
                                }
                                
                                if (PropertyConversion.TrySplitDeclarationAssignment(ref line, lines, lineIndex, ref currentIndex, isDeclaration))
                                {
                                    closeDoWhile = false;
                                }
                                
                                ConvertIsOperator(ref line, output, lines, lineIndex);
                                
                                Operators.ManuallyConvertLogicalExpressions(ref line, lines, ref currentIndex);
                                
                                CSToPyLogic.ConvertArrayInitializers(ref line);
                                
                                string currentClassName = TypeContext._g2258._g1605();
                                
                                UserSymbolTable._g2258._g2505(ref line, output, currentClassName, false, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                UserSymbolTable._g2258.Copyright_LorriVik_g2506(ref line, output, currentClassName, false, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                UserSymbolTable._g2258._g2507(ref line, output, lines, ref currentIndex, isDeclaration, this);
                                
                                UserSymbolTable._g2258._g2508(ref line, output, currentClassName, lines, ref currentIndex, isDeclaration, this);
                                
                                if (LineScanner._g2002(line, "stackalloc", 0, true) > -1)
                                {
                                    Copyright_LorriVik_g1416._g1438(IssueID.StackAlloc);
                                }
                                
                                CSToPyLogic.ConvertNamedArguments(ref line, out bool skipMemberCalls);
                                
                                ConvertNullCoalescing(ref line, output, lines, lineIndex, out bool linesInserted);
                                
                                if (linesInserted)
                                {
                                    //suppress other changes
                                    return;
                                }
                                
                                if (line.IndexOf('(') > -1 && ! skipMemberCalls)
                                {
                                    LibraryTypes._g2258._g2264(ref line, output, lines, ref currentIndex, this);
                                    
                                    if (line.IndexOf('.') > -1)
                                    {
                                        LibraryTypes._g2258._g2265(ref line, output, lines, ref currentIndex, isDeclaration, currentClassName, this);
                                    }
                                    
                                }
                                
                                if (line.IndexOf('.') > -1)
                                {
                                    LibraryTypes._g2258.Copyright_LorriVik_g2266(ref line, isDeclaration, currentClassName, output, lines, ref currentIndex, this);
                                }
                                
                                UserSymbolTable._g2258._g2519(ref line, false, currentClassName, output, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                UserSymbolTable._g2258.Copyright_LorriVik_g2521(ref line, false, currentClassName, output, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                UserSymbolTable._g2258._g2523(ref line, false, currentClassName, output, lines, ref currentIndex, isDeclaration, this);
                                
                                if (lineType == LogicalLineKind.None)
                                {
                                    UserSymbolTable._g2258._g2522(ref line, false, currentClassName, output, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                    
                                    common.ConvertIncrementsAndDecrements(ref line, lines, lineIndex, output, isDoWhileTail, out deferredStatement, this, "");
                                    
                                }
                                
                                common.ConvertEmbeddedAssignments(ref line, isDeclaration);
                                
                                LibraryConversion.ConvertArrayStaticMethods(ref line);
                                
                                LibraryConversion.ConvertStringStaticMethods(ref line);
                                
                                LibraryConversion.ConvertDateTimeOffsetMethods(ref line);
                                
                                LibraryConversion.ConvertConvertMethods(ref line);
                                
                                common.TernaryCorrection(ref line);
                                
                                AddImplicitArrayType(ref line);
                                
                                LibraryConversion.ConvertParseMethods(ref line);
                                
                            }
                            
                            ConvertRefOutArguments(ref line, output, lines, ref currentIndex);
                            
                            if (lineType == LogicalLineKind.None)
                            {
                                ConvertTryParseCalls(ref line);
                            }
                            
                            if (lineType == LogicalLineKind.None)
                            {
                                if (! isNested)
                                {
                                    UserSymbolTable._g2258._g2502();
                                }
                                
                                common.FloatingPointIntegerDivisionConversions(ref line);
                                
                                common.ConvertModulusOperatorToPython(ref line);
                                
                                LibraryConversion.ConvertObjectMethods(ref line, this);
                                
                                LibraryConversion.ConvertStringLiteralMembers(ref line);
                                
                                ConvertOutVariableDeclarations(ref line);
                                
                            }
                            
                            CSToPyLogic._g1020(ref line, usingAliases);
                            NamingConventions._g1339(ref line);
                            
                            if (lineType == LogicalLineKind.None || lineType == LogicalLineKind.FieldDeclaration)
                            {
                                common.ConvertCastsAndParentheses(ref line);
                                
                                ConvertObjectCreation(ref line);
                                
                                common.FixAngledBrackets(ref line);
                                
                            }
                            
                            if (lineType == LogicalLineKind.None)
                            {
                                CSToPyLogic.ConvertRangeAndIndexOperators(ref line);
                                
                                LibraryConversion.ConvertMathMethods(ref line);
                                
                                int mathIndex = -1;
                                
                                while ((mathIndex = LineScanner._g2002(line, "math.", mathIndex + 1, true)) > -1)
                                {
                                    if (! LineScanner.Copyright_LorriVik_g1976(line, mathIndex, "math.pow(", false, true))
                                    {
                                        _g2338.RequireMath();
                                        
                                        break;
                                    }
                                    
                                }
                                
                                LibraryConversion.ConvertCharMethods(ref line);
                                
                                LibraryConversion.ConvertConsoleMethods(ref line);
                                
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
                output.Append("\r\n" + LineComments._g353(LineScanner.Copyright_LorriVik_g1971(LineState._g28) + attributes));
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
                output.Append(" " + LineComments._g344 + trailingComment);
            }
            
            if (isDoWhileTail)
            {
                if (deferredStatement.Length > 0)
                {
                    string deferredLine = LineScanner.Copyright_LorriVik_g1971(line) + Copyright_LorriVik_g2321._g2323(deferredStatement, true, null, false).TrimStart();
                    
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
                UserSymbolTable._g2258._g467(_g2337.Count + 1);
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
        
        line = LineScanner._g1995(line, AstConversionResources._g498 + " ", "", false, true);
        
        _g2339 = true;
        
        isStaticMethod = LineScanner._g2002(line, AstConversionResources.Copyright_LorriVik_g376, 0, true) > -1;
        
        BlockType blockType;
        
        string methodName = LogicHeaders._g1079(line, out bool methodFlag, out string unusedNameSuffix);
        
        int parameterCount;
        int unusedCount;
        bool unusedFlag;
        System.Collections.Generic.List<Parameter> parameterInfos;
        UserSymbolTable._g2258._g2509(line, false, out parameterCount, out unusedCount, out unusedFlag, out parameterInfos);
        
        if (LineScanner._g1999(line, '~', 0) > -1)
        {
            blockType = BlockType.MethodBlock;
            line = LineScanner.Copyright_LorriVik_g1971(line) + "def finalizer(self):";
            
            _g2337.Push(new ConditionalBlock(blockType, LineScanner.Copyright_LorriVik_g1971(line)));
            
            common.Copyright_LorriVik_g776(lines, lineIndex, false);
            
            skipToOutput = true;
            return;
        }
        
        TypeContext._g2258._g1618(line);
        
        common.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
        
        MemberHeaderConverter.ConvertHeader(ref line, methodName, TypeContext._g2258._g1605(), false, false, false, false, false, out blockType, output, lines, lineIndex, true, out TypeSplit returnType, methodFlag, this, false);
        
        if (returnType != null)
        {
            currentReturnTypeName = returnType._g365 + returnType.Copyright_LorriVik_g366 + returnType.Copyright_LorriVik_g386;
        }
        
        if (blockType != BlockType.PropertyBlock && methodName.Length > 0 && UserSymbolTable._g2258._g1687(methodName) > 1)
        {
            Copyright_LorriVik_g1416._g1438(IssueID.MethodOverloads);
        }
        
        line = LineScanner._g1995(line, "override ", "", false, true);
        line = LineScanner._g1995(line, "sealed ", "", false, true);
        
        if (blockType == BlockType.PropertyBlock)
        {
            _g2339 = false;
            
            stopProcessing = true;
            return;
        }
        
        if (returnType != null && blockType == BlockType.MethodBlock)
        {
            currentReturnType = new TypeCast(returnType._g365, returnType.Copyright_LorriVik_g366, returnType.Copyright_LorriVik_g386);
        }
        else
        {
            currentReturnType = null;
        }
        
        bool isMainMethod = false;
        
        if (isStaticMethod && methodName == "Main")
        {
            string originalLine = LineState._g28;
            
            if (LineScanner._g2002(originalLine, "static void Main(", 0, true) > -1 || LineScanner._g2002(originalLine, "static int Main(", 0, true) > -1)
            {
                int mainParenIndex = originalLine.IndexOf('(');
                
                if (BracketMatcher.Copyright_LorriVik_g321(originalLine, mainParenIndex) > -1)
                {
                    string mainParameters = BracketMatcher._g318(originalLine, mainParenIndex);
                    
                    if (mainParameters.Length > 0)
                    {
                        int mainParameterCount = LineScanner.Copyright_LorriVik_g1996(mainParameters, ',', false).Count;
                        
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
        
        if (! isMainMethod && blockType != BlockType.PropertyBlock && UserSymbolTable._g2258._g1684(out string newName, out RenameReason renameKind))
        {
            if (renameKind != RenameReason.None)
            {
                UserSymbolTable._g2258._g2530(methodName, renameKind);
            }
            
            line = LineScanner._g1995(line, methodName, newName, false, true);
            
            methodName = newName;
        }
        
        if (_g2344.Count > 0)
        {
            _g2302._g2314(HelperNames.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            _g2302._g2314(HelperNames.OutObject);
        }
        
        _g2337.Push(new ConditionalBlock(blockType, LineScanner.Copyright_LorriVik_g1971(line)));
        
        if (LineScanner._g1977(line, line.Length - 1, "InitializeComponent()", true, true) && LineScanner._g2002(line.Trim(), AstConversionResources._g537, 0, true) > -1)
        {
            isInInitializeComponent = true;
        }
        
        if (isStaticMethod)
        {
            output.Append("\r\n" + LineScanner.Copyright_LorriVik_g1971(line) + "@staticmethod");
            
            line = LineScanner._g1995(line, "static ", "", false, true);
        }
        else
        {
            int selfIndex = line.IndexOf('(');
            
            if (selfIndex > -1)
            {
                if (LineScanner._g2015(line, selfIndex + 1) == ')')
                {
                    line = line.Insert(selfIndex + 1, "self");
                }
                else
                {
                    line = line.Insert(selfIndex + 1, "self, ");
                }
                
            }
            
        }
        
        common.Copyright_LorriVik_g776(lines, lineIndex, false);
        
        TypeAndMemberReplacements._g2173(ref line, ref methodName, parameterCount, ! isStaticMethod);
        
    }
    private void ConvertConstructorHeader(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, out bool skipToOutput)
    {
        skipToOutput = false;
        
        line = LineScanner._g1995(line, AstConversionResources._g498 + " ", "", false, true);
        
        _g2339 = true;
        
        isStaticMethod = LineScanner._g2002(line, AstConversionResources.Copyright_LorriVik_g376, 0, true) > -1;
        
        currentReturnTypeName = null;
        
        currentReturnType = null;
        
        string constructorName = LogicHeaders.GetNameBeforeParentheses(line);
        
        int parameterCount;
        int unusedCount;
        bool unusedFlag;
        System.Collections.Generic.List<Parameter> parameterInfos;
        UserSymbolTable._g2258._g2509(line, false, out parameterCount, out unusedCount, out unusedFlag, out parameterInfos);
        
        TypeContext._g2258._g1618(line);
        
        common.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
        
        string className = TypeContext._g2258._g1605();
        
        MemberHeaderConverter.ConvertHeader(ref line, constructorName, className, false, false, false, false, false, out BlockType blockType, output, lines, lineIndex, true, out TypeSplit returnType, false, this, true);
        
        if (_g2344.Count > 0)
        {
            _g2302._g2314(HelperNames.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            _g2302._g2314(HelperNames.OutObject);
        }
        
        _g2337.Push(new ConditionalBlock(blockType, LineScanner.Copyright_LorriVik_g1971(line)));
        
        if (isStaticMethod)
        {
            hasStaticInitializer = true;
            
            output.Append("\r\n" + LineScanner.Copyright_LorriVik_g1971(line) + "@staticmethod");
            
            line = LineScanner.Copyright_LorriVik_g1971(line) + "def _static_initializer():";
            
            common.Copyright_LorriVik_g776(lines, lineIndex, false);
            
            skipToOutput = true;
            return;
        }
        
        int braceIndex = LineExpressions.Copyright_LorriVik_g1776(lines, lineIndex + 1);
        
        if (braceIndex > -1 && LineScanner.Copyright_LorriVik_g1976(lines[braceIndex], 0, '{', true))
        {
            string indent = LineScanner.Copyright_LorriVik_g1971(line);
            
            if (TypeContext._g2258.Copyright_LorriVik_g1601 > 0 && indent.Length > OutputText._g2194.Length)
            {
                indent = indent.Substring(OutputText._g2194.Length);
            }
            
            ConvertedTypeDetails constructors = UserSymbolTable._g2258.Copyright_LorriVik_g1651;
            
            if (constructors != null && constructors.HasInstanceFields)
            {
                if (constructors.ReferenceCount == 1)
                {
                    constructors.InsertConstructorInstanceFields(lines, ref braceIndex, indent);
                }
                else if (constructors.ReferenceCount > 1)
                {
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "this." + OutputText._g2199 + "();");
                }
                
            }
            
        }
        
        if (isStaticMethod)
        {
            line = LineScanner._g1995(line, "static ", "", false, true);
        }
        else
        {
            if (className.Length > 0)
            {
                ConvertedTypeDetails classConstructors = UserSymbolTable._g2258.Copyright_LorriVik_g1651;
                
                if (classConstructors != null && classConstructors.ReferenceCount > 1)
                {
                    Copyright_LorriVik_g1416._g1438(IssueID.MultipleConstructors);
                }
                
                line = LineScanner._g1995(line, className, "__init__", false, true);
            }
            else
            {
                line = LineScanner._g1995(line, constructorName, "__init__", false, true);
            }
            
            int selfIndex = line.IndexOf('(');
            
            if (selfIndex > -1)
            {
                if (LineScanner._g2015(line, selfIndex + 1) == ')')
                {
                    line = line.Insert(selfIndex + 1, "self");
                }
                else
                {
                    line = line.Insert(selfIndex + 1, "self, ");
                }
                
            }
            
        }
        
        common.Copyright_LorriVik_g776(lines, lineIndex, false);
        
    }
    private void ConvertOperatorHeader(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        _g2339 = true;
        
        isStaticMethod = true;
        
        currentReturnTypeName = null;
        
        currentReturnType = null;
        
        line = LineScanner._g1995(line, AstConversionResources._g498 + " ", "", false, true);
        
        string operatorName = LogicHeaders._g1079(line, out bool operatorFlag, out string unusedNameSuffix);
        
        int parameterCount;
        int unusedCount;
        bool unusedFlag;
        System.Collections.Generic.List<Parameter> parameterInfos;
        UserSymbolTable._g2258._g2509(line, false, out parameterCount, out unusedCount, out unusedFlag, out parameterInfos);
        
        BlockType blockType;
        TypeSplit returnType;
        MemberHeaderConverter.ConvertHeader(ref line, operatorName, TypeContext._g2258._g1605(), true, false, false, false, false, out blockType, output, lines, lineIndex, true, out returnType, operatorFlag, this, false);
        
        if (_g2344.Count > 0)
        {
            _g2302._g2314(HelperNames.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            _g2302._g2314(HelperNames.OutObject);
        }
        
        _g2337.Push(new ConditionalBlock(BlockType.OperatorBlock, LineScanner.Copyright_LorriVik_g1971(line)));
        
        output.Append("\r\n" + LineScanner.Copyright_LorriVik_g1971(line) + "@staticmethod");
        line = LineScanner._g1995(line, "static ", "", false, true);
        
        common.Copyright_LorriVik_g776(lines, lineIndex, false);
        
    }
    private static void ConvertPreprocessorDirective(ref string line, out bool skipLine)
    {
        skipLine = false;
        
        string directive = line.Trim();
        
        if (! StringExtensions._g839(directive, "#else") && ! StringExtensions._g839(directive, "#elif") && ! StringExtensions._g839(directive, "#endif"))
        {
            if (StringExtensions._g839(directive, "#region") || StringExtensions._g839(directive, "#endregion"))
            {
                if (Options._g2469._g2472 == RegionConversionMode.RemoveRegion)
                {
                    skipLine = true;
                    return;
                }
                else if (Options._g2469._g2472 == RegionConversionMode.Default)
                {
                    Copyright_LorriVik_g1416._g1438(IssueID.NoPreprocessor);
                }
                
            }
            else
            {
                Copyright_LorriVik_g1416._g1438(IssueID.NoPreprocessor);
            }
            
        }
        
        line = LineScanner.Copyright_LorriVik_g1971(line) + LineComments._g344 + line.Trim();
    }
    private void ConvertBlockStatement(ref string line, out bool isBlockStatement, out bool finished, bool isNested, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, ref string trailingComment)
    {
        finished = false;
        
        LogicHeaders.ParseBlockKeyword(line, isInEnum, out isBlockStatement, out bool isTry, out bool isCatchAll, out bool isFinally, out bool isElse, out bool isDo, out bool isChecked, out bool isUnchecked, out bool isUnsafe, out bool isOpeningBrace, out bool isClosingBrace, out bool isBreak, out bool needsBlockSuffix);
        
        if (isBlockStatement)
        {
            line = line.TrimEnd();
            
            if (isOpeningBrace)
            {
                ConditionalBlock topBlock;
                
                if (_g2337.Count > 0)
                {
                    topBlock = _g2337.Peek();
                }
                else
                {
                    topBlock = new ConditionalBlock(BlockType.UnknownBlock, "");
                }
                
                if (_g2337.Count == 0 || topBlock.State != BlockState.WaitingForBlockType)
                {
                    _g2337.Push(new ConditionalBlock(BlockType.UnknownBlock, BlockState.WaitingForClosingBrace, LineScanner.Copyright_LorriVik_g1971(line)));
                }
                else if (topBlock.State == BlockState.WaitingForBlockType)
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
                    if (_g2337.Peek().Kind == BlockType.SwitchBlock && Switches.Count > 0)
                    {
                        Switches.Pop();
                    }
                    
                    ConditionalBlock closedBlock = PopBlock(lines, lineIndex, true, out bool isClass, out bool isStruct, out bool isMethod, out bool isEnum, out bool isInterface, out bool isNamespace);
                    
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
                        TypeContext._g2258._g1603();
                    }
                    else if (isClass || isStruct)
                    {
                        GlobalState.BeginOrEndType();
                    }
                    
                    if (isClass || isStruct || isInterface)
                    {
                        TypeContext._g2258._g1600();
                    }
                    
                    if (! isNested)
                    {
                        Copyright_LorriVik_g1416.Copyright_LorriVik_g1431(output);
                    }
                    
                    if (closedBlock != null)
                    {
                        closedBlock.AppendLine(line, output, _g2339, ref trailingComment);
                    }
                    
                    UserSymbolTable._g2258._g467(_g2337.Count + 1);
                    
                    
                    finished = true;
                    return;
                }
                
                UserSymbolTable._g2258._g467(_g2337.Count + 1);
                
                return;
            }
            
            if (isElse)
            {
                line = line + ":";
                
                common.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                _g2337.Push(new ConditionalBlock(BlockType.ElseBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isBreak)
            {
                ConditionalBlock[] blocks = _g2337.ToArray();
                
                bool isInSwitch;
                
                if (blocks.Length >= 1 && blocks[0].Kind == BlockType.SwitchBlock)
                {
                    isInSwitch = true;
                }
                else if (blocks.Length >= 2 && blocks[1].Kind == BlockType.SwitchBlock && blocks[0].Kind == BlockType.None)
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
                ConditionalBlock suffixBlock = FindResourceBlock();

                if (suffixBlock != null && suffixBlock.Prefix.Length > 0)
                {
                    output.Append("\r\n" + LineScanner.Copyright_LorriVik_g1971(line) + suffixBlock.Prefix.TrimStart());
                    return;
                }
                
            }
            else if (isTry)
            {
                _g2339 = true;
                line = line + ":";
                
                common.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                _g2337.Push(new ConditionalBlock(BlockType.TryBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isCatchAll)
            {
                line = LineScanner.Copyright_LorriVik_g1971(line) + "except:";
                
                common.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                _g2337.Push(new ConditionalBlock(BlockType.CatchBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isFinally)
            {
                line = line + ":";
                
                common.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                _g2337.Push(new ConditionalBlock(BlockType.FinallyBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isDo)
            {
                _g2339 = true;
                LineBlocks.Copyright_LorriVik_g481(lines, lineIndex);
                
                ++doWhileDepth;
                
                string indent = LineScanner.Copyright_LorriVik_g1971(line);
                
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
                
                common.Copyright_LorriVik_g776(lines, lineIndex, true);
                
                _g2337.Push(new ConditionalBlock(BlockType.DoWhileBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                
                return;
            }
            else if (isChecked)
            {
                _g2339 = true;
                
                _g2337.Push(new ConditionalBlock(BlockType.CheckedBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                
                Copyright_LorriVik_g1416._g1438(IssueID.NoCheckedBlocks);
                
                return;
            }
            else if (isUnchecked)
            {
                _g2339 = true;
                
                _g2337.Push(new ConditionalBlock(BlockType.UncheckedBlock, LineScanner.Copyright_LorriVik_g1971(line)));
                
                Copyright_LorriVik_g1416._g1438(IssueID.NoUncheckedBlocks);
                
                return;
            }
            else if (isUnsafe)
            {
                _g2339 = true;
                
                Copyright_LorriVik_g1416._g1438(IssueID.CSharpUnsafeCode);
                
                LineBlocks._g469(ref line, lines, lineIndex);
            }
            
        }
        
    }
    private void ConvertLambdaParameters(ref string line)
    {
        int arrowIndex = -1;
        
        while ((arrowIndex = LineScanner._g1999(line, "=>", arrowIndex + 1, true)) > 0)
        {
            if (AppCore._g63)
            {
                return;
            }

            if (LineScanner._g2017(line, arrowIndex - 1) == ')')
            {
                int closeParen = line.LastIndexOf(')', arrowIndex - 1);
                
                int openParen = BracketMatcher._g322(line, closeParen);
                
                if (openParen > -1)
                {
                    string parameters = BracketMatcher._g318(line, openParen, closeParen);
                    
                    if (parameters.Length > 0 && ! StringExtensions.EndsWithOrdinal(line, "=>"))
                    {
                        System.Collections.Generic.List<string> refParameters = new System.Collections.Generic.List<string>();
                        
                        System.Collections.Generic.List<string> outParameters = new System.Collections.Generic.List<string>();
                        
                        string converted = MemberHeaderConverter.ConvertParameters(parameters, true, null, refParameters, outParameters, out int unusedCount, true, -1, this);
                        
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
                        
                        line = StringExtensions.ReplaceRange(line, openParen + 1, closeParen - openParen - 1, converted);
                        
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
        
        TypeContext._g2258._g1582();
        
        if (hasStaticInitializer)
        {
            output.Append("\r\n\r\n" + LineScanner._g2027(LineScanner.Copyright_LorriVik_g1971(line), OutputText._g2194.Length) + "_static_initializer()");
            
            hasStaticInitializer = false;
        }
        
        GlobalState._g9();
    }
    private bool IsLinqQuery(string line)
    {
        int fromIndex = LineScanner._g2002(line, "from", 0, true);
        
        if (fromIndex > -1)
        {
            int afterIndex = fromIndex + "from".Length;
            
            if (afterIndex < line.Length)
            {
                char nextChar = LineScanner._g2015(line, afterIndex);
                
                if (nextChar == '(' || nextChar == '.' || nextChar == '{')
                {
                    return false;
                }
                
                if (! UserSymbolTable._g2258.Copyright_LorriVik_g1671("from") && ! UserSymbolTable._g2258._g1677("from") && ! UserSymbolTable._g2258._g688("from") && ! UserSymbolTable._g2258._g1689("from"))
                {
                    return true;
                }
                
            }
            
        }
        
        return false;
    }
    private void InsertDefaultConstructor(string line, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        ConvertedTypeDetails constructors = UserSymbolTable._g2258.Copyright_LorriVik_g1651;
        
        if (constructors != null && constructors.HasInstanceFields)
        {
            int braceIndex = LineExpressions.Copyright_LorriVik_g1776(lines, lineIndex + 1);
            
            if (braceIndex > -1 && LineScanner.Copyright_LorriVik_g1976(lines[braceIndex], 0, '{', true))
            {
                string indent = LineScanner.Copyright_LorriVik_g1971(line) + OutputText._g2194;
                
                if (TypeContext._g2258.Copyright_LorriVik_g1601 > 0 && indent.Length > OutputText._g2194.Length)
                {
                    indent = indent.Substring(OutputText._g2194.Length);
                }
                
                if (constructors.ReferenceCount == 0)
                //default constructor
                {
                    braceIndex++;
                    lines.Insert(braceIndex, "");
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "public " + TypeContext._g2258._g1605() + "()");
                    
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
                    lines.Insert(braceIndex, indent + "public void " + OutputText._g2199 + "()");
                    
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
        
        while ((shiftIndex = LineScanner._g1999(line, ">>>", shiftIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            if (BracketMatcher._g340(line, shiftIndex + 2) <= -1)
            {
                Copyright_LorriVik_g1416._g1438(IssueID.UnsignedRightShift);
                return;
            }
            
        }
        
    }
    private void ConvertCatchHeader(ref string line, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        int parenIndex = line.IndexOf('(');
        
        if (parenIndex > -1)
        {
            string exceptionDeclaration = BracketMatcher._g318(line, parenIndex);
            
            if (exceptionDeclaration.Contains(' '))
            {
                string variableName = IdentifierScanning._g1275(exceptionDeclaration, -1);
                
                int spaceIndex = exceptionDeclaration.LastIndexOf(' ');
                
                string typeName;
                string typeArguments;
                string arraySuffix;
                LineExpressions._g1765(exceptionDeclaration.Substring(0, spaceIndex).TrimEnd(), out typeName, out typeArguments, out arraySuffix);
                
                UserSymbolTable._g2258._g2513(variableName, typeArguments, arraySuffix, false, typeName, false, _g2337.Count);
                
                int nextIndex = LineExpressions._g1778(lines, lineIndex + 1, true);
                
                if (nextIndex > -1)
                {
                    string nextLine = lines[nextIndex].Trim();
                    
                    if (LineScanner.Copyright_LorriVik_g1976(nextLine, 0, "when (", true, true) || LineScanner.Copyright_LorriVik_g1976(nextLine, 0, "when(", true, true) || ControlStatements._g1118(nextLine))
                    {
                        line = line + " " + nextLine;
                        
                        Copyright_LorriVik_g1416._g1438(IssueID.CatchFilter);
                        
                        lines[nextIndex] = "ignore";
                        return;
                    }
                    
                }
                
                line = LineScanner.Copyright_LorriVik_g1971(line) + "except " + UserSymbolTable._g2258.PythonTypeReference(typeName) + " as " + variableName + ":";
                return;
            }
            
            line = LineScanner.Copyright_LorriVik_g1971(line) + "except " + UserSymbolTable._g2258.PythonTypeReference(exceptionDeclaration) + ":";
        }
        
    }
    private void ConvertRefOutArguments(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, ref int lineIndex)
    {
        string[] keywords = new string[] {"out", "ref"};
        
        foreach (string keyword in keywords)
        {
            bool hasUnresolved = false;
            
            int keywordIndex = -1;
            
            while ((keywordIndex = LineScanner._g2002(line, keyword, keywordIndex + 1, true)) > -1)
            {
                if (AppCore._g63)
                {
                    return;
                }

                if (BracketMatcher._g328(line, keywordIndex, BracketType.Round))
                {
                    char previousChar = LineScanner._g2017(line, keywordIndex - 1);
                    
                    if (previousChar == '(' || previousChar == ',')
                    {
                        int openParen = BracketMatcher._g320(line, keywordIndex, BracketType.Round);
                        
                        if (openParen > -1)
                        {
                            int closeParen = BracketMatcher.Copyright_LorriVik_g321(line, openParen);
                            
                            if (closeParen > -1)
                            {
                                if (closeParen + 1 < line.Length && LineScanner.Copyright_LorriVik_g1976(line, closeParen + 1, "=>", true, true))
                                {
                                    Copyright_LorriVik_g1416._g1438(IssueID.UnresolvedKeywordInLambda, keyword);
                                }
                                else
                                {
                                    string arguments = BracketMatcher._g318(line, openParen, closeParen);
                                    
                                    if (arguments.Length > 0)
                                    {
                                        System.Collections.Generic.List<string> argumentList = LineScanner.Copyright_LorriVik_g1996(arguments, ',', false);
                                        
                                        string result = "";
                                        
                                        for (int argumentIndex = 0; argumentIndex < argumentList.Count; argumentIndex++)
                                        {
                                            if (argumentIndex > 0)
                                            {
                                                result = result + ", ";
                                            }
                                            
                                            string argument = argumentList[argumentIndex].Trim();
                                            
                                            bool isRef = StringExtensions._g839(argument, AstConversionResources.Copyright_LorriVik_g521 + " ");
                                            
                                            bool isOut = StringExtensions._g839(argument, AstConversionResources._g515 + " ");
                                            
                                            if (isRef || isOut)
                                            {
                                                string expression = argument.Substring(4);
                                                
                                                string variable = IdentifierScanning._g1279(expression, 0);
                                                
                                                if (isRef && StringExtensions.EndsWithOrdinal(variable, "." + HelperClasses.RefArgValueFieldName))
                                                {
                                                    variable = variable.Substring(0, variable.Length - (".".Length + HelperClasses.RefArgValueFieldName.Length));
                                                }
                                                else if (isOut && StringExtensions.EndsWithOrdinal(variable, "." + HelperClasses.OutArgValueFieldName))
                                                {
                                                    variable = variable.Substring(0, variable.Length - (".".Length + HelperClasses.OutArgValueFieldName.Length));
                                                }
                                                
                                                UserSymbolTable._g2258._g1707(variable, out string variableType, out string variableTypeArguments, out string variableArraySuffix);
                                                
                                                if (variableType.Length > 0)
                                                {
                                                    string converted = expression;
                                                    
                                                    bool lineChanged = false;
                                                    
                                                    Visitor.ProcessReferenceArgument(ref converted, argument, ref line, output, lines, ref lineIndex, isRef, isOut, out bool linesInserted, ref lineChanged, this);
                                                    
                                                    if (linesInserted || lineChanged)
                                                    {
                                                        openParen = BracketMatcher._g320(line, keywordIndex, BracketType.Round);
                                                        
                                                        if (openParen == -1)
                                                        {
                                                            return;
                                                        }
                                                        
                                                        closeParen = BracketMatcher.Copyright_LorriVik_g321(line, openParen);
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
                                        
                                        line = StringExtensions.ReplaceRange(line, openParen + 1, closeParen - openParen - 1, result);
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
                    Copyright_LorriVik_g1416._g1438(IssueID.UnresolvedRefKeyword);
                }
                else if (keyword == "out")
                {
                    Copyright_LorriVik_g1416._g1438(IssueID.UnresolvedOutKeyword);
                }
                
            }
            
        }
        
    }
    private void AddImplicitArrayType(ref string line)
    {
        line = LineScanner._g1995(line, AstConversionResources._g1377 + " [", AstConversionResources._g1377 + "[", true, true);
        
        int newIndex = -1;
        
        while ((newIndex = LineScanner._g2002(line, AstConversionResources._g1377 + "[", newIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeBracket = BracketMatcher._g337(line, newIndex + AstConversionResources.Copyright_LorriVik_g511.Length);
            
            if (closeBracket != -1 && LineScanner._g2015(line, closeBracket + 1) == '{')
            {
                int braceIndex;
                
                for (int position = (braceIndex = LineScanner._g1999(line, '{', closeBracket)) + 1; position < line.Length; ++position)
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
                
                string initializer = BracketMatcher._g318(line, braceIndex);
                
                if (initializer.Length > 0)
                {
                    string typeName;
                    string typeArguments;
                    string arraySuffix;
                    if (! ExpressionTypeInference._g164(LineScanner.Copyright_LorriVik_g1996(initializer, ',', false)[0].Trim(), out typeName, out typeArguments, out arraySuffix, false, false))
                    {
                        if (StringExtensions.EndsWithOrdinal(StringExtensions.RemoveSpaces(line.Substring(0, newIndex)), ">("))
                        {
                            int closeAngle = line.LastIndexOf('>', newIndex);
                            
                            int openAngle = BracketMatcher._g322(line, closeAngle);
                            
                            if (openAngle > -1)
                            {
                                string methodName = IdentifierScanning.Copyright_LorriVik_g1276(line, openAngle - 1);
                                
                                if (LineExpressions._g1748(methodName) || LineExpressions._g1750(methodName))
                                {
                                    typeName = BracketMatcher._g318(line, openAngle, closeAngle);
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
                        line = line.Insert(newIndex + AstConversionResources.Copyright_LorriVik_g511.Length, " " + typeName + typeArguments + arraySuffix);
                    }
                }
            }
        }
    }
    private void ConvertOutVariableDeclarations(ref string line)
    {
        int openParen = -1;
        
        while ((openParen = LineScanner._g1999(line, '(', openParen + 1)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeParen = BracketMatcher.Copyright_LorriVik_g321(line, openParen);
            
            if (closeParen == -1)
            {
                return;
            }
            
            string arguments = BracketMatcher._g318(line, openParen, closeParen);
            
            if (arguments.Length > 0)
            {
                bool changed = false;
                string result = "";
                System.Collections.Generic.List<string> argumentList = LineScanner.Copyright_LorriVik_g1996(arguments, ',', false);
                
                for (int argumentIndex = 0; argumentIndex < argumentList.Count; argumentIndex++)
                {
                    if (argumentIndex > 0)
                    {
                        result += ", ";
                    }
                    
                    string argument = argumentList[argumentIndex].Trim();
                    
                    if (StringExtensions._g839(argument, AstConversionResources._g515 + " "))
                    {
                        System.Collections.Generic.List<string> parts = LineScanner.Copyright_LorriVik_g1996(argument, ' ', false);
                        
                        if (parts.Count == 3)
                        {
                            changed = true;
                            string typeName = parts[1].Trim();
                            
                            string variableName = parts[2].Trim();
                            
                            string replacement = AstConversionResources._g515 + " " + variableName;
                            
                            result = result + replacement;
                            
                            int depth;
                            
                            if (LogicHeaders.IsControlStatement(line))
                            {
                                depth = _g2337.Count - 1;
                            }
                            else
                            {
                                depth = _g2337.Count;
                            }
                            
                            UserSymbolTable._g2258._g2513(variableName, "", "", false, typeName, false, depth);
                            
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
                    line = StringExtensions.ReplaceRange(line, openParen + 1, closeParen - openParen - 1, result);
                }
            }
        }
    }
    private void ConvertAsOperator(ref string line)
    {
        int asIndex = -1;
        
        while ((asIndex = LineScanner._g2002(line, "as", asIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            string expression = LineExpressions.Copyright_LorriVik_g1786(line, asIndex, Precedence.None).Trim();
            
            string typeName = LineExpressions._g1787(line, asIndex + 2, Precedence.None).Trim();
            
            int expressionStart = StringExtensions.LastIndexOfOrdinal(line, expression, asIndex);
            
            int typeIndex = StringExtensions._g843(line, typeName, asIndex + "as".Length);
            
            string before = line.Substring(0, expressionStart).TrimEnd();
            
            string after = line.Substring(typeIndex + typeName.Length).Trim();
            
            typeName = UserSymbolTable._g2258.PythonTypeReference(typeName);
            
            if (after.Length > 0)
            {
                if (StringExtensions._g839(after, "!= null"))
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
        
        while ((castIndex = LineScanner._g1999(line, "((", castIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeParen = BracketMatcher.Copyright_LorriVik_g321(line, castIndex);
            
            if (closeParen == -1)
            {
                break;
            }
            
            int castEnd;
            string castType;
            string castExpression;
            if (ControlStatements._g1130(ref line, castIndex + 1, out castEnd, out castType, out castExpression))
            {
                int afterIndex = closeParen + 1;
                
                string typeName;
                string typeArguments;
                string arraySuffix;
                LineExpressions._g1765(castType, out typeName, out typeArguments, out arraySuffix);
                
                if (typeName.Length > 0 && IdentifierScanning._g1274(typeName))
                {
                    ExpressionTypeInfo._g2455(new ExpressionTypeInfo(typeName, typeArguments, arraySuffix, new TypeOptions(), false), ref line, false, ref castIndex, ref afterIndex, "", lines, ref lineIndex, this);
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
            
            System.Collections.Generic.List<string> declarations = LineScanner.Copyright_LorriVik_g1996(BracketMatcher._g318(line, parenIndex), ',', false);
            
            for (int declarationIndex = 0; declarationIndex < declarations.Count; declarationIndex++)
            {
                if (declarationIndex > 0)
                {
                    resources = resources + ", ";
                }
                
                string declaration = declarations[declarationIndex].Trim();
                
                string identifier = IdentifierScanning._g1279(declaration, 0);
                
                if (declaration == identifier)
                {
                    resources = resources + declaration;
                    continue;
                }
                
                if (StringExtensions._g839(StringExtensions.RemoveSpaces(declaration), identifier + "="))
                {
                    string name = identifier;
                    
                    int equalsIndex = declaration.IndexOf('=');
                    
                    string value = declaration.Substring(equalsIndex + 1).TrimStart();
                    
                    resources = resources + value + " as " + name;
                    
                }
                else if (LineScanner.Copyright_LorriVik_g1976(declaration, 0, AstConversionResources.Copyright_LorriVik_g511, false, true))
                {
                    resources = resources + declaration;
                }
                else
                {
                    string variableName;
                    
                    if (StringExtensions._g839(declaration, identifier + "<"))
                    {
                        int openAngle = declaration.IndexOf('<');
                        
                        int closeAngle = BracketMatcher._g339(declaration, openAngle);
                        
                        if (closeAngle > -1)
                        {
                            variableName = IdentifierScanning._g1278(declaration.Substring(closeAngle + 1), 0);
                            
                        }
                        else
                        {
                            variableName = "";
                        }
                        
                    }
                    else
                    {
                        variableName = IdentifierScanning._g1278(declaration.Substring(identifier.Length), 0);
                        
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
            
            line = LineScanner.Copyright_LorriVik_g1971(line) + "with " + resources + ":";
        }
        
    }
    private void ConvertForEachHeader(ref string line)
    {
        int openParen = line.IndexOf('(');
        
        int closeParen = BracketMatcher.Copyright_LorriVik_g321(line, openParen);
        
        string declaration = LogicHeaders.GetForEachVariablePart(line, openParen, out int inIndex);
        
        if (LogicHeaders.IsDeconstruction(declaration + "=foo;"))
        {
            line = line.Substring(0, openParen + 1) + StatementConverter.DeconstructionTargets(declaration) + " " + line.Substring(inIndex);
            closeParen = BracketMatcher.Copyright_LorriVik_g321(line, openParen);
            line = line.Remove(closeParen, 1);
            line = line.Remove(openParen, 1);
            line = LineScanner._g1993(line, AstConversionResources._g503, AstConversionResources._g502, false, true);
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
        if (VariableDeclarations._g2592(declaration, false, out unusedDeclaration, out typeName, out arraySuffix, out variableNames, out unusedNames, out typeArguments, out isVar))
        {
            string inferredType;
            string inferredTypeArguments;
            string inferredArraySuffix;
            if (isVar && ExpressionTypeInference._g164(collection, out inferredType, out inferredTypeArguments, out inferredArraySuffix, false, false))
            {
                if (inferredArraySuffix.Length > 0)
                {
                    typeName = inferredType;
                    
                    typeArguments = inferredTypeArguments;
                    
                    line = LineScanner._g1995(line, "var", typeName, false, true);
                }
                else if (inferredTypeArguments.Length > 0 && (inferredType == "IEnumerable" || inferredType == "System.Collections.Generic.IEnumerable"))
                {
                    string elementType;
                    string elementTypeArguments;
                    string elementArraySuffix;
                    LineExpressions._g1765(TypeArgumentLists.Copyright_LorriVik_g1266(inferredTypeArguments), out elementType, out elementTypeArguments, out elementArraySuffix);
                    typeName = elementType;
                    
                    typeArguments = elementTypeArguments;
                    
                    arraySuffix = elementArraySuffix;
                    
                    line = LineScanner._g1995(line, "var", elementType + elementTypeArguments + elementArraySuffix, false, true);
                }
                else if (inferredTypeArguments.Length > 0 && HelperMethodsDeclAndRef.kDictionaryDecl.Contains(inferredType))
                {
                    typeName = "KeyValuePair";
                    
                    typeArguments = inferredTypeArguments;
                    
                    line = LineScanner._g1995(line, "var", typeName + inferredTypeArguments, false, true);
                }
                else if (inferredTypeArguments.Length == 0 && ExpressionTypeInference.Copyright_LorriVik_g2101(inferredType) == DataType.String)
                {
                    typeName = "char";
                    
                    line = LineScanner._g1995(line, "var", typeName, false, true);
                }
                else
                {
                    string itemType;
                    string itemTypeArguments;
                    string itemArraySuffix;
                    
                    if (ExpressionTypeInference._g164(collection + "[0]", out itemType, out itemTypeArguments, out itemArraySuffix, false, false))
                    {
                        typeName = itemType;
                        
                        typeArguments = itemTypeArguments;
                        
                        arraySuffix = itemArraySuffix;
                        
                        line = LineScanner._g1995(line, "var", typeName + itemTypeArguments + itemArraySuffix, false, true);
                    }
                    
                }
                
            }
            
            UserSymbolTable._g2258._g2513(variableNames[0], typeArguments, arraySuffix, true, typeName, false, _g2337.Count + 1);
        }
        
        line = LineScanner.Copyright_LorriVik_g1971(line) + "for " + variableNames[0] + " in " + collection + ":";
        
    }
    private void ReplaceRefParameters(ref string line, System.Collections.Generic.List<string> parameterNames)
    {
        foreach (string parameterName in parameterNames)
        {
            line = LineScanner._g1995(line, parameterName, parameterName + "." + HelperClasses.RefArgValueFieldName, true, true);
        }
        
    }
    private void ReplaceOutParameters(ref string line, System.Collections.Generic.List<string> parameterNames)
    {
        foreach (string parameterName in parameterNames)
        {
            line = LineScanner._g1995(line, parameterName, parameterName + "." + HelperClasses.OutArgValueFieldName, true, true);
        }
        
    }
    private void ConvertNullCoalescing(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, out bool linesInserted)
    {
        linesInserted = false;
        
        int operatorIndex = -2;
        
        while ((operatorIndex = LineScanner.Copyright_LorriVik_g2001(line, "??", operatorIndex + 2, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            string left = LineExpressions.Copyright_LorriVik_g1786(line, operatorIndex, Precedence.None).Trim();
            
            if (left.Length > 0)
            {
                string right = LineExpressions._g1787(line, operatorIndex + 1, Precedence.None).Trim();
                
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
                    
                    if (LineExpressions._g1798(left))
                    {
                        leftExpression = "(" + left + ")";
                        
                    }
                    else
                    {
                        leftExpression = left;
                    }
                    
                    int leftStart = StringExtensions.LastIndexOfOrdinal(line, left, operatorIndex);
                    
                    BlockType enclosingBlock = LineExpressions._g1805(line);
                    
                    string tempName = "";
                    
                    if (_g2339 && enclosingBlock == BlockType.None && StringExtensions._g839(right, "throw ") && leftStart > 0 && LineScanner._g2017(line, leftStart - 1) == '=')
                    {
                        int equalsIndex = line.LastIndexOf('=', leftStart - 1);
                        
                        if (! LineExpressions.Copyright_LorriVik_g1811(LineScanner._g2017(line, equalsIndex - 1)))
                        {
                            string target = line.Substring(0, equalsIndex).Trim();
                            
                            string indent = LineScanner.Copyright_LorriVik_g1971(line);
                            
                            if (left.EndsWith(')'))
                            {
                                string tempVariable = OutputText._g2207;
                                
                                lines.Insert(lineIndex + 1, indent + "var " + tempVariable + " = " + left + ";");
                                
                                lines.Insert(lineIndex + 2, indent + "if (" + tempVariable + " != null)");
                                
                                lines.Insert(lineIndex + 3, indent + OutputText._g2194 + target + " = " + tempVariable + ";");
                                
                                lines.Insert(lineIndex + 4, indent + "else");
                                
                                lines.Insert(lineIndex + 5, indent + OutputText._g2194 + right + ";");
                            }
                            else
                            {
                                lines.Insert(lineIndex + 1, indent + "if (" + left + " != null)");
                                
                                lines.Insert(lineIndex + 2, indent + OutputText._g2194 + target + " = " + left + ";");
                                
                                lines.Insert(lineIndex + 3, indent + "else");
                                
                                lines.Insert(lineIndex + 4, indent + OutputText._g2194 + right + ";");
                            }
                            
                            linesInserted = true;
                            return;
                        }
                        
                    }
                    
                    bool canHoist = enclosingBlock != BlockType.SwitchBlock && enclosingBlock != BlockType.DoWhileBlock && enclosingBlock != BlockType.OtherBlock;
                    
                    if (left.EndsWith(')') && BracketMatcher._g322(left, left.Length - 1) != 0 && output != null && canHoist)
                    {
                        tempName = OutputText._g2207;
                        
                        string assignment = tempName + " = " + left + ";";
                        
                        string leftTypeName = LogicHeaders.GetResolvedTypeName(left);
                        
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
                        
                        LineExpressions.Copyright_LorriVik_g1806(ref line, enclosingBlock, output, convertedDeclaration, lines, lineIndex, out bool unusedInserted, this, assignment, "");
                    }
                    
                    bool needsParens = leftStart > 0 && LineScanner._g2017(line, leftStart - 1) == ':';
                    
                    string replacement;
                    if (tempName.Length > 0)
                    {
                        replacement = tempName + " is not null ? " + tempName + " : " + right;
                    }
                    else if (LineExpressions._g1798(leftExpression))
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
                    
                    line = LineScanner._g1993(line, left + " ?? " + right, replacement, false, true);
                    
                    continue;
                }
                
            }
            
            Copyright_LorriVik_g1416._g1438(IssueID.CoalesceOperator);
            return;
        }
        
    }
    private void ConvertObjectCreation(ref string line)
    {
        int newIndex = -1;
        
        while ((newIndex = LineScanner._g2002(line, "new ", newIndex + 1, true)) > -1)
        {
            string rest = line.Substring(newIndex + "new ".Length);
            
            string typeName = IdentifierScanning._g1279(rest, 0);
            
            if (typeName.Length != 0)
            {
                string typeArguments = "";
                
                if (rest.StartsWith(typeName + "<") || rest.StartsWith(typeName + " <"))
                {
                    int openAngle = LineScanner._g1999(line, '<', newIndex);
                    
                    int closeAngle = BracketMatcher._g339(line, openAngle);
                    
                    if (closeAngle > -1)
                    {
                        typeArguments = TypeArgumentLists.Copyright_LorriVik_g1266(line.Substring(openAngle, 1 + closeAngle - openAngle));
                        
                        line = line.Substring(0, openAngle).TrimEnd() + line.Substring(closeAngle + 1).TrimStart();
                        
                        rest = line.Substring(newIndex + "new ".Length);
                    }
                    
                }
                
                if (rest.StartsWith(typeName + "[") || rest.StartsWith(typeName + " ["))
                {
                    int openBracket = line.IndexOf('[', newIndex);
                    
                    int closeBracket = BracketMatcher._g337(line, openBracket);
                    
                    if (LineScanner._g2015(line, closeBracket + 1) == '{')
                    {
                        int openBrace = LineScanner._g1999(line, '{', closeBracket + 1);
                        
                        int closeBrace = BracketMatcher.Copyright_LorriVik_g321(line, openBrace);
                        
                        if (closeBrace > -1)
                        {
                            string initializer = BracketMatcher._g318(line, openBrace, closeBrace);
                            
                            if (! string.IsNullOrWhiteSpace(initializer))
                            {
                                int nestedBrace = -1;
                                
                                while ((nestedBrace = LineScanner._g1999(initializer, '{', nestedBrace + 1)) > -1)
                                {
                                    char previousChar = LineScanner._g2017(initializer, nestedBrace - 1);
                                    
                                    if (previousChar != ']' && ! IdentifierScanning.Copyright_LorriVik_g1271(previousChar))
                                    {
                                        int nestedClose = BracketMatcher.Copyright_LorriVik_g321(initializer, nestedBrace);
                                        
                                        if (nestedClose > -1)
                                        {
                                            initializer = StringExtensions.ReplaceAt(initializer, nestedBrace, '[');
                                            
                                            initializer = StringExtensions.ReplaceAt(initializer, nestedClose, ']');
                                        }
                                        
                                    }
                                    
                                }
                                
                                line = StringExtensions.ReplaceRange(line, openBrace, 1 + closeBrace - openBrace, "[" + initializer.Trim() + "]");
                            }
                            else
                            {
                                string emptyArray;
                                
                                string arrayRank = line.Substring(openBracket, 1 + closeBracket - openBracket);
                                
                                Visitor.ConvertMultidimensionalIndexers(ref arrayRank);
                                
                                emptyArray = common.BuildArrayInitializer(arrayRank, PythonTypeLookup.DefaultValueFor(typeName, "", false));
                                
                                line = StringExtensions.ReplaceRange(line, openBrace, 1 + closeBrace - openBrace, emptyArray);
                            }
                            
                        }
                        
                        line = line.Remove(newIndex, openBrace - newIndex);
                        
                        if (LineScanner._g1977(line, newIndex - 1, "list(", true, true))
                        {
                            int listParen = line.LastIndexOf('(', newIndex);
                            
                            int listClose = BracketMatcher.Copyright_LorriVik_g321(line, listParen);
                            
                            if (listClose > -1)
                            {
                                int listIndex = StringExtensions.LastIndexOfOrdinal(line, "list", newIndex);
                                
                                line = line.Remove(listClose, 1);
                                
                                line = line.Remove(listIndex, "list(".Length);
                            }
                            
                        }
                        
                        LineScanner._g2003(ref line);
                        line = LineScanner._g1993(line, "=[", "= [", true, true);
                        line = LineScanner._g1993(line, "( [", "([", true, true);
                        
                    }
                    else
                    {
                        string arrayCreation;
                        
                        string bracketText = line.Substring(openBracket, 1 + closeBracket - openBracket);
                        
                        Visitor.ConvertMultidimensionalIndexers(ref bracketText);
                        
                        arrayCreation = common.BuildArrayInitializer(bracketText, PythonTypeLookup.DefaultValueFor(typeName, "", false));
                        
                        line = StringExtensions.ReplaceRange(line, newIndex, 1 + closeBracket - newIndex, arrayCreation);
                    }
                    
                }
                else
                {
                    int typeStart = newIndex + "new".Length;
                    
                    string constructedType;
                    
                    string creation = LineExpressions._g1787(line, typeStart, Precedence.None);
                    
                    string initializerText;
                    
                    if (creation.EndsWith('}'))
                    {
                        int initializerStart = BracketMatcher._g322(creation, creation.Length - 1);
                        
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
                        int argumentsOpen = BracketMatcher._g322(creation, creation.Length - 1);
                        
                        if (argumentsOpen > -1)
                        {
                            constructedType = creation.Substring(0, argumentsOpen).TrimEnd();
                            
                            int argumentsClose = BracketMatcher.Copyright_LorriVik_g321(creation, argumentsOpen);
                            
                            if (argumentsClose > -1)
                            {
                                int creationIndex = StringExtensions._g843(line, creation, typeStart);
                                
                                int creationEnd = creationIndex + creation.Length;
                                
                                if (constructedType == "String" || constructedType == "string" || constructedType == "System.String")
                                {
                                    System.Collections.Generic.List<string> stringArguments = LineScanner.Copyright_LorriVik_g1996(BracketMatcher._g317(creation, argumentsOpen, argumentsClose), ',', false);
                                    
                                    if (stringArguments.Count == 2)
                                    {
                                        line = StringExtensions.ReplaceRange(line, creationIndex, creation.Length, stringArguments[0].Trim() + " * " + stringArguments[1].Trim());
                                    }
                                    else
                                    {
                                        line = StringExtensions.ReplaceRange(line, creationIndex, constructedType.Length, "str");
                                    }
                                    
                                }
                                else if (LibraryConversion.IsListType(constructedType))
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
                                                CSToPyLogic.ApplyStringConversionToVariableDeclaration(ref line, typeArguments, VariableType.ListType, listBrace, ref listBraceEnd);
                                            }
                                            
                                            string listLiteral = "[" + line.Substring(listBrace + 1, listBraceEnd - listBrace - 1).Trim() + "]";
                                            
                                            line = StringExtensions.ReplaceRange(line, newIndex, 1 + listBraceEnd - newIndex, listLiteral);
                                        }
                                        else
                                        {
                                            line = StringExtensions.ReplaceRange(line, newIndex, creationEnd - newIndex, "[]");
                                        }
                                        
                                    }
                                    else
                                    {
                                        line = StringExtensions.ReplaceRange(line, creationIndex, constructedType.Length, "list");
                                    }
                                    
                                }
                                else if (LibraryConversion.IsDictionaryType(constructedType))
                                {
                                    if (creation == constructedType + "()")
                                    {
                                        handled = true;
                                        
                                        if (initializerText.Length > 0)
                                        {
                                            int dictionaryBrace = line.IndexOf('{', newIndex);
                                            
                                            int dictionaryBraceEnd = dictionaryBrace + initializerText.Length - 1;
                                            
                                            CSToPyLogic.ApplyStringConversionToVariableDeclaration(ref line, typeArguments, VariableType.DictionaryType, dictionaryBrace, ref dictionaryBraceEnd);
                                            
                                            System.Collections.Generic.List<string> entries = LineScanner.Copyright_LorriVik_g1996(line.Substring(dictionaryBrace + 1, dictionaryBraceEnd - dictionaryBrace - 1).Trim(), ',', false);
                                            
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
                                                    
                                                    System.Collections.Generic.List<string> pair = LineScanner.Copyright_LorriVik_g1996(entry, ',', false);
                                                    
                                                    if (pair.Count == 2)
                                                    {
                                                        dictionaryLiteral = dictionaryLiteral + pair[0].Trim() + ": " + pair[1].Trim();
                                                    }
                                                    
                                                }
                                                
                                            }
                                            
                                            dictionaryLiteral = dictionaryLiteral + " }";
                                            
                                            line = StringExtensions.ReplaceRange(line, newIndex, 1 + dictionaryBraceEnd - newIndex, dictionaryLiteral);
                                        }
                                        else
                                        {
                                            line = StringExtensions.ReplaceRange(line, newIndex, creationEnd - newIndex, "{}");
                                        }
                                        
                                    }
                                    else
                                    {
                                        line = StringExtensions.ReplaceRange(line, creationIndex, constructedType.Length, "dict");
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
                                int genericClose = BracketMatcher._g339(line, genericOpen);
                                
                                if (genericClose > -1)
                                {
                                    line = line.Remove(genericOpen, 1 + genericClose - genericOpen);
                                }
                                
                            }
                            
                        }
                        
                        if (LineScanner.Copyright_LorriVik_g1976(line, 0, "throw ", true, true))
                        {
                            int thrownTypeIndex = StringExtensions._g843(line, constructedType, typeStart);
                            
                            if (thrownTypeIndex > -1)
                            {
                                line = StringExtensions.ReplaceRange(line, thrownTypeIndex, constructedType.Length, UserSymbolTable._g2258.PythonTypeReference(constructedType));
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
        CSToPyLogic.ConvertIsPatterns(ref line);
        
        int isIndex = line.Length;
        
        while (isIndex > 0 && (isIndex = LineScanner._g2004(line, "is", isIndex - 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int afterIs = isIndex + "is".Length;
            
            bool isNegated;
            
            if (LineScanner.Copyright_LorriVik_g1976(line, afterIs, " not", false, true))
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
            
            string pattern = LineExpressions._g1787(line, afterIs, Precedence.None);
            
            if (pattern.Length == 0)
            {
                if (isNegated)
                {
                    line = line.Insert(afterIs, " not");
                }
            }
            else if (! CSToPyLogic.ConvertSimpleIsPattern(ref line, isIndex, pattern, isNegated))
            {
                if (LogicHeaders.IsUnsupportedPattern(pattern))
                {
                    if (isNegated)
                    {
                        line = line.Insert(afterIs, " not");
                    }
                    
                }
                else
                {
                    string typeName = pattern;
                    
                    int typeIndex = StringExtensions._g843(line, typeName, afterIs);
                    
                    string expression = LineExpressions.Copyright_LorriVik_g1786(line, isIndex, Precedence.None);
                    
                    if (expression.Trim() == AstConversionResources._g512)
                    {
                        if (isNegated)
                        {
                            line = StringExtensions.ReplaceRange(line, isIndex, "is".Length, "is not");
                        }
                        else
                        {
                            line = StringExtensions.ReplaceRange(line, isIndex, "is".Length, "==");
                        }
                        
                    }
                    else
                    {
                        int expressionStart;
                        
                        int typeEnd = typeIndex + typeName.Length;
                        
                        if (typeEnd < line.Length)
                        {
                            string patternVariable = IdentifierScanning._g1279(line, typeEnd);
                            
                            if (patternVariable.Length > 0 && ! AstConversionResources._g1370(patternVariable))
                            {
                                bool declared = false;
                                
                                if (lines != null && lineIndex > -1)
                                {
                                    string castSource = LineExpressions.Copyright_LorriVik_g1786(line, isIndex, Precedence.None).Trim();
                                    
                                    if (castSource.Length > 0 && ! LineScanner.Copyright_LorriVik_g1976(line, 0, AstConversionResources._g538, true, true))
                                    {
                                        BlockType enclosingBlock = LineExpressions._g1805(line);
                                        
                                        int variableIndex = StringExtensions._g843(line, patternVariable, typeEnd);
                                        
                                        int variableEnd = variableIndex + patternVariable.Length;
                                        
                                        if (enclosingBlock == BlockType.None && LineScanner._g2002(line, patternVariable, variableEnd, true) == -1 && ! LineScanner.Copyright_LorriVik_g1976(line, 0, "return", true, true))
                                        {
                                            line = line.Remove(variableIndex, patternVariable.Length);
                                            
                                            string declaration = typeName + " " + patternVariable + " = (" + typeName + ")" + castSource + ";";
                                            bool unusedFlag = false;
                                            
                                            LineExpressions._g1807(ref line, enclosingBlock, lines, lineIndex, declaration, ref unusedFlag, false);
                                            
                                            declared = true;
                                        }
                                        else
                                        {
                                            string tempName = OutputText._g2207;
                                            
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
                                            
                                            LineExpressions.Copyright_LorriVik_g1806(ref line, enclosingBlock, output, convertedTest, lines, lineIndex, out bool inserted, this, "", "");
                                            
                                            if (inserted)
                                            {
                                                enclosingBlock = BlockType.IfBlock;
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
                                            
                                            LineExpressions.Copyright_LorriVik_g1806(ref line, enclosingBlock, output, assignment, lines, lineIndex, out inserted, this, "", "");
                                            
                                            expressionStart = StringExtensions.LastIndexOfOrdinal(line, expression.Trim(), isIndex);
                                            
                                            variableIndex = StringExtensions._g843(line, patternVariable, typeEnd);
                                            
                                            variableEnd = variableIndex + patternVariable.Length;
                                            
                                            line = StringExtensions.ReplaceRange(line, expressionStart, variableEnd - expressionStart, tempName);
                                            
                                            string variableType;
                                            string variableTypeArguments;
                                            string variableArraySuffix;
                                            LineExpressions._g1765(typeName, out variableType, out variableTypeArguments, out variableArraySuffix);
                                            
                                            UserSymbolTable._g2258._g2513(patternVariable, variableTypeArguments, variableArraySuffix, false, variableType, false, _g2337.Count);
                                            continue;
                                        }
                                        
                                    }
                                    
                                }
                                
                                if (! declared)
                                {
                                    Copyright_LorriVik_g1416._g1438(IssueID.IsOperatorPatternVariable);
                                }
                                
                            }
                            
                        }
                        
                        expressionStart = StringExtensions.LastIndexOfOrdinal(line, expression, isIndex);
                        
                        if (isNegated)
                        {
                            line = line.Insert(typeIndex + typeName.Length, ")");
                            
                            line = line.Insert(expressionStart, "!(");
                            
                            expressionStart = expressionStart + "!(".Length;
                            
                            isIndex = isIndex + "!(".Length;
                            
                            typeEnd = typeEnd + "!(".Length;
                        }
                        
                        line = StringExtensions.ReplaceRange(line, expressionStart, typeEnd - expressionStart, "isinstance(" + expression.Trim() + ", " + UserSymbolTable._g2258.PythonTypeReference(typeName) + ")");
                    }
                    
                }
                
            }
        }
        
    }
    private void ConvertTryParseCalls(ref string line)
    {
        string prefix = HelperClasses.TryParseHelperClassName + ".";
        
        line = LineScanner._g1995(line, "bool.TryParse", prefix + "try_parse_bool", true, true);
        
        line = LineScanner._g1995(line, "Boolean.TryParse", prefix + "try_parse_bool", true, true);
        
        line = LineScanner._g1995(line, "System.Boolean.TryParse", prefix + "try_parse_bool", true, true);
        
        line = LineScanner._g1995(line, "float.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner._g1995(line, "Single.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner._g1995(line, "System.Single.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner._g1995(line, "double.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner._g1995(line, "Double.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner._g1995(line, "System.Double.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner._g1995(line, "int.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "Int32.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "System.Int32.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "uint.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "UInt32.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "System.UInt32.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "Byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "System.Byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "sbyte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "SByte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "System.SByte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "short.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "Int16.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "System.Int16.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "ushort.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "UInt16.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "System.UInt16.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "long.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "Int64.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "System.Int64.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "ulong.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "UInt64.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner._g1995(line, "System.UInt64.TryParse", prefix + "try_parse_int", true, true);
        
        if (StringExtensions._g843(line, HelperClasses.TryParseHelperClassName) > -1)
        {
            _g2302._g2314(HelperNames.TryParseHelper);
            
            _g2302._g2314(HelperNames.OutObject);
        }
        
    }
    private void ConvertObjectInitializers(ref string line, System.Collections.Generic.List<string> lines, ref int lineIndex, System.Text.StringBuilder output, bool isNested)
    {
        int newIndex = -1;
        
        while ((newIndex = LineScanner._g2002(line, AstConversionResources.Copyright_LorriVik_g511, newIndex + 1, true)) > -1)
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
                targetName = IdentifierScanning.Copyright_LorriVik_g1276(before.TrimEnd(new char[] {'=',' '}), -1);
                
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
            
            int braceIndex = LineExpressions._g1758(line, newIndex);
            
            int closeBrace = -1;
            
            if (braceIndex > -1)
            {
                int typeStart = newIndex + AstConversionResources.Copyright_LorriVik_g511.Length;
                
                string creation = line.Substring(typeStart, braceIndex - typeStart).Trim();
                
                if (creation.EndsWith(')'))
                {
                    int argumentsStart = BracketMatcher._g322(creation, creation.Length - 1);
                    
                    constructorArguments = creation.Substring(argumentsStart);
                }
                else
                {
                    creation = creation + "()";
                    
                    constructorArguments = "()";
                }
                
                int argumentsOpen = BracketMatcher._g322(creation, creation.Length - 1);
                
                if (LineScanner._g1977(creation, argumentsOpen - 1, '>', true))
                {
                    int closeAngle = creation.LastIndexOf('>', argumentsOpen);
                    
                    int openAngle = BracketMatcher._g322(creation, closeAngle);
                    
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
                
                closeBrace = BracketMatcher.Copyright_LorriVik_g321(line, braceIndex);
                
                if (closeBrace > -1)
                {
                    initializer = BracketMatcher._g318(line, braceIndex, closeBrace);
                    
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
                    
                    System.Collections.Generic.List<string> members = LineScanner.Copyright_LorriVik_g1996(initializer, ',', false);
                    
                    for (int memberIndex = 0; memberIndex < members.Count; memberIndex++)
                    {
                        string member = members[memberIndex].Trim();
                        
                        int equalsIndex = member.IndexOf('=');
                        
                        string memberName;
                        string memberValue;
                        if (equalsIndex == -1)
                        {
                            if (IdentifierScanning._g1274(member))
                            {
                                memberName = IdentifierScanning._g1275(member, -1);
                                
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
                    
                    string anonymousClassName = AnonymousTypeClasses.Copyright_LorriVik_g11;
                    
                    string indent = LineScanner.Copyright_LorriVik_g1971(line);
                    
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
                    
                    output.Append("\r\n" + indent + OutputText._g2194 + "def __init__(self, " + parameterList + "):");
                    
                    for (int index = 0; index < members.Count; index++)
                    {
                        output.Append("\r\n" + indent + OutputText._g2194 + OutputText._g2194 + "self." + memberNames[index] + " = " + parameterNames[index]);
                    }
                    
                    output.Append("\r\n");
                    
                    if (isAssignment && targetName.Length > 0)
                    {
                        AnonymousTypeClasses._g10(targetName);
                    }
                    
                    line = StringExtensions.ReplaceRange(line, newIndex, 1 + closeBrace - newIndex, anonymousClassName + "(" + argumentList + ")");
                    continue;
                }
                
            }
            
            if (initializer.Length == 0)
            {
                return;
            }
            
            bool allAssignments = true;
            
            System.Collections.Generic.List<string> assignments = new System.Collections.Generic.List<string>();
            
            System.Collections.Generic.List<string> parts = LineScanner.Copyright_LorriVik_g1996(initializer, ',', false);
            
            for (int partIndex = 0; partIndex < parts.Count; partIndex++)
            {
                string part = parts[partIndex].Trim();
                
                int partEquals = part.IndexOf('=');
                
                if (partEquals > -1 && ! BracketMatcher._g328(part, partEquals, BracketType.Curly) && ! part.Contains("=>"))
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
                if (closeBrace + 1 < line.Length && LineScanner._g2015(line, closeBrace + 1) == ',' && ! BracketMatcher._g328(line, closeBrace + 1, BracketType.Curly))
                {
                    trailing = line.Substring(closeBrace + 1).TrimEnd(';');
                }
                else
                {
                    trailing = "";
                }
                
                if (isAssignment)
                {
                    line = LineScanner.Copyright_LorriVik_g1971(line) + before + " new " + typeName + typeArguments + constructorArguments + trailing + ";";
                }
                else
                {
                    tempName = OutputText._g2207;
                    
                    line = LineScanner.Copyright_LorriVik_g1971(line) + typeName + typeArguments + " " + tempName + " = new " + typeName + typeArguments + constructorArguments + trailing + ";";
                }
                
                newIndex = LineScanner._g2002(line, AstConversionResources.Copyright_LorriVik_g511, 0, true);
                
                foreach (string assignment in assignments)
                {
                    int assignmentEquals = assignment.IndexOf('=');
                    
                    string propertyName = assignment.Substring(0, assignmentEquals).Trim();
                    
                    if (UserSymbolTable._g2258._g228(propertyName, typeName) || LibraryTypes._g2258._g228(propertyName, typeName))
                    {
                        string value = assignment.Substring(assignmentEquals + 1).Trim();
                        
                        lineIndex = lineIndex + 1;
                        
                        if (isAssignment)
                        {
                            lines.Insert(lineIndex, LineScanner._g1974 + targetName + "." + AstConversionResources._g524 + propertyName + "(" + value + ");");
                        }
                        else
                        {
                            lines.Insert(lineIndex, LineScanner._g1974 + tempName + "." + AstConversionResources._g524 + propertyName + "(" + value + ");");
                        }
                        
                    }
                    else
                    {
                        lineIndex = lineIndex + 1;
                        
                        if (isAssignment)
                        {
                            lines.Insert(lineIndex, LineScanner._g1974 + targetName + "." + assignment + ";");
                        }
                        else
                        {
                            lines.Insert(lineIndex, LineScanner._g1974 + tempName + "." + assignment + ";");
                        }
                        
                    }
                    
                }
                
                if (! isAssignment)
                {
                    originalLine = StringExtensions.ReplaceRange(originalLine, originalIndex, 1 + closeBrace - originalIndex, tempName);
                    
                    if (originalLine.Trim().TrimEnd(new char[] {';',' '}) == tempName)
                    {
                        originalLine = "";
                    }
                    else
                    {
                        lineIndex = lineIndex + 1;
                        
                        lines.Insert(lineIndex, LineScanner._g1974 + originalLine.TrimStart());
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
        
        while ((newIndex = LineScanner._g2002(line, AstConversionResources._g1377, newIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int afterNew = newIndex + AstConversionResources._g1377.Length;
            
            if (afterNew != line.Length)
            {
                char nextChar = LineScanner._g2015(line, afterNew);
                
                if (nextChar == '(' || nextChar == '=')
                {
                    continue;
                }
                
                string typeName = IdentifierScanning._g1279(line, afterNew + 1);
                
                if (typeName.Length != 0)
                {
                    int parenIndex = line.IndexOf('(', newIndex);
                    
                    if (parenIndex != -1)
                    {
                        string typeArguments;
                        
                        int argumentsOpen;
                        
                        int nameEnd = StringExtensions._g843(line, typeName, afterNew + 1) + typeName.Length;
                        
                        char afterName = LineScanner._g2015(line, nameEnd);
                        
                        if (afterName == '<')
                        {
                            int openAngle = line.IndexOf('<', nameEnd);
                            
                            int closeAngle = BracketMatcher._g339(line, openAngle);
                            
                            if (LineScanner._g2015(line, closeAngle + 1) != '(')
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
                        
                        if (LineExpressions.Copyright_LorriVik_g1781(ref line, ref newIndex, ref argumentsOpen, out int expressionStart, out int expressionEnd))
                        {
                            ExpressionTypeInfo typeInfo = new ExpressionTypeInfo(typeName, typeArguments, "", new TypeOptions(), false);
                            
                            int afterIndex = expressionEnd + 1;
                            
                            string memberName = IdentifierScanning._g1279(line, afterIndex + 1);
                            
                            int memberEnd = afterIndex + 1 + memberName.Length;
                            
                            bool isCall = memberEnd < line.Length && LineScanner._g2015(line, memberEnd) == '(';
                            
                            ExpressionTypeInfo._g2455(typeInfo, ref line, isCall, ref expressionStart, ref afterIndex, "", lines, ref lineIndex, this);
                        }
                        
                    }
                    
                }
                
            }
            
        }
        
    }
    private void ConvertEnumHeader(ref string line)
    {
        currentEnumName = LogicHeaders.GetNameBeforeColon(line);
        
        lastEnumValue = "-1";
        
        _g2248._g2249(ref line, TypeContext._g2258._g1617);
        
        int colonIndex = line.IndexOf(':');
        
        if (colonIndex > -1)
        {
            line = line.Substring(0, colonIndex);
        }
        
        Visitor.RemoveNewModifier(ref line);
        
        _g2248._g2250(ref line);
        
        line = LineScanner.Copyright_LorriVik_g1971(line) + "class " + currentEnumName + "(Enum):";
        
        _g2337.Push(new ConditionalBlock(BlockType.EnumBlock, LineScanner.Copyright_LorriVik_g1971(line)));
        
        if (NamingConventions._g1322(currentEnumName, out string renamedEnum))
        {
            line = LineScanner._g1995(line, currentEnumName, renamedEnum, false, true);
        }
        
    }
    private void ConvertEnumMembers(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, ref string trailingComment, out bool handled)
    {
        handled = false;
        
        if (! string.IsNullOrWhiteSpace(line) && line.Trim() != "{" && line.Trim() != "}")
        {
            string indent = LineScanner.Copyright_LorriVik_g1971(line);
            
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
            
            CSToPyLogic.RemoveCheckedExpressions(ref line, out unusedFlag);
            
            common.ConvertCastsAndParentheses(ref line);
            
            System.Collections.Generic.List<string> members = LineScanner.Copyright_LorriVik_g1996(line, ',', false);
            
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
                    Visitor.ExtractComments(ref member, out unusedAttributes);
                }
                
                string memberName = IdentifierScanning._g1278(member, 0);
                
                if (NamingConventions._g1332(memberName, out string renamedMember))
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
                    lastEnumValue = NumericLiterals.Copyright_LorriVik_g1531(lastEnumValue);
                    
                    memberLine = memberName + " = " + lastEnumValue;
                }
                else if (lastEnumValue.Length > 0)
                {
                    string nextValue = NumericLiterals.Copyright_LorriVik_g1531(lastEnumValue);
                    
                    memberLine = memberName + " = " + nextValue;
                    
                    lastEnumValue = nextValue;
                }
                else
                {
                    memberLine = memberName;
                }
                
                if (NamingConventions.Copyright_LorriVik_g1316 != PythonRenames.None)
                {
                    int unusedIndex = -1;
                    
                    UserSymbolTable._g2258._g2523(ref memberLine, false, "", null, null, ref unusedIndex, false, null);
                    
                    UserSymbolTable._g2258._g2518(ref memberLine, currentEnumName);
                }
                
                output.Append("\r\n" + indent + memberLine);
            }
            
            if (trailingComment.Length > 0)
            {
                output.Append(" " + LineComments._g344 + trailingComment);
                
                trailingComment = "";
            }
            
            handled = true;
        }
        
    }
    private ConditionalBlock PopBlock(System.Collections.Generic.List<string> lines, int lineIndex, bool requireClosingBrace, out bool isClass, out bool isStruct, out bool isMethod, out bool isEnum, out bool isInterface, out bool isNamespace)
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
        
        ConditionalBlock block = _g2337.Pop();
        
        if (requireClosingBrace && block.State != BlockState.WaitingForClosingBrace)
        {
            return null;
        }
        
        switch (block.Kind)
        {
            case BlockType.MethodBlock:
            case BlockType.ConstructorBlock:
            case BlockType.OperatorBlock:
                isMethod = true;
                break;
            case BlockType.EnumBlock:
                isEnum = true;
                break;
            case BlockType.InterfaceBlock:
                isInterface = true;
                break;
            case BlockType.ClassBlock:
                isClass = true;
                break;
            case BlockType.StructBlock:
                isStruct = true;
                break;
            case BlockType.NamespaceBlock:
                isNamespace = true;
                break;
        }
        
        return block;
    }
    private ConditionalBlock FindResourceBlock()
    {
        if (_g2337 != null && _g2337.Count > 0)
        {
            ConditionalBlock[] blocks = _g2337.ToArray();
            
            for (int index = 0; index < blocks.Length; index++)
            {
                BlockType blockType = blocks[index].Kind;
                
                if (blockType == BlockType.ForBlock || blockType == BlockType.ForEachBlock || blockType == BlockType.WhileBlock || blockType == BlockType.DoWhileBlock)
                {
                    return blocks[index];
                }
                
            }
            
        }
        
        return null;
    }
}
