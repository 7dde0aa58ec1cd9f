internal sealed partial class LineConverter
{
    public const string _g2325 = "tempDorbevoPrivatePrefix";
    /// <summary>
    /// Method-body flag. Method, constructor and operator headers set it, as do
    /// SetStartsInMethodBody and each statement header that opens a block (if, else if, for,
    /// foreach, while, switch, case, default, lock, using, try, do, checked, unchecked, unsafe,
    /// fixed). EndMethod clears it, and so does a header that turns out to be a property. While it
    /// is true, a lone ';' becomes "pass", target-typed new is not completed, interface-member
    /// handling is skipped, non-header lines take the MethodLogic path and local variable
    /// declarations are recognised.
    /// </summary>
    public bool _g2339 {get;private set;}
    private bool isStaticMethod;
    /// <summary>
    /// Built from the header's TypeSplit only when the converted header is a MethodBlock. It is
    /// null for constructors, operators and properties, and after EndMethod. While it is set, each
    /// return statement's value is passed through its _g2465 conversion.
    /// </summary>
    private TypeCast currentReturnType;
    /// <summary>
    /// Aliases from using directives that stay in the output, mapped to their namespace. Every
    /// statement line is passed through CSToPyLogic._g1019 and, near the end of ConvertLine,
    /// through _g1020 with this map. TryAdd keeps the first mapping when an alias is repeated.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> usingAliases = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Joined from the three parts of the header's TypeSplit. Constructor and operator headers set
    /// it to null, and EndMethod sets it to "".
    /// </summary>
    private string currentReturnTypeName = "";
    /// <summary>
    /// Aliases whose using directive is dropped from the output. Lines still pass through
    /// CSToPyLogic._g1019 with this map, but not through the later _g1020 step, which gets only the
    /// kept aliases.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> droppedUsingAliases = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Stack of open blocks, top first. Headers push entries, and a closing brace pops one through
    /// PopBlock. Its Count serves as the scope depth when variables are registered: loop and
    /// foreach variables use Count + 1 because their block is pushed after registration.
    /// </summary>
    public System.Collections.Generic.Stack<ConditionalBlock> Blocks {get;private set;} = new System.Collections.Generic.Stack<ConditionalBlock>();
    /// <summary>
    /// Name of the enum whose members are being converted. It is passed to the symbol table when
    /// members are renamed, and cleared when the enum block closes.
    /// </summary>
    private string currentEnumName = "";
    /// <summary>
    /// Nesting depth of open do-while loops. A do header increments it before choosing the flag
    /// name, and the matching tail uses the same name before decrementing. Example: outer do at
    /// depth 1 uses "loop_condition", inner do at depth 2 uses "loop_condition2", so nested loops
    /// never share a flag.
    /// </summary>
    private int doWhileDepth = 0;
    /// <summary>
    /// Last value given to an enum member, as text. It starts at "-1" and is reset to "-1" at each
    /// enum header and when the enum block closes. Each member without an explicit value gets
    /// NumericLiterals.NextEnumValue of it.
    /// </summary>
    private string lastEnumValue = "-1";
    /// <summary>
    /// Set by an enum header. While it is true, every non-brace line goes to ConvertEnumMembers
    /// instead of the normal classification. It is cleared when the enum block's closing brace is
    /// popped.
    /// </summary>
    private bool isInEnum = false;
    /// <summary>
    /// Set when a method header ends with "InitializeComponent()" and contains the _g537 keyword
    /// resource. It is passed to the event-subscription checks, and EndMethod clears it.
    /// </summary>
    private bool isInInitializeComponent = false;
    /// <summary>
    /// Set by a static constructor. EndMethod then writes a call to "_static_initializer()" one
    /// indentation level out from the closing line, and clears the flag so the call is written
    /// once.
    /// </summary>
    private bool hasStaticInitializer = false;
    /// <summary>
    /// Imports the converted file needs. Enum headers add Enum, field declarations add ClassVar
    /// when the option is on, and "math." uses add math.
    /// </summary>
    public PythonImports RequiredImports {get;private set;} = new PythonImports();
    /// <summary>
    /// Runs parallel to the SwitchBlock entries of Blocks. A switch header pushes one, a closing
    /// brace that pops a SwitchBlock pops one, and case and default labels are converted by the top
    /// entry.
    /// </summary>
    public System.Collections.Generic.Stack<SwitchConversion> Switches {get;private set;} = new System.Collections.Generic.Stack<SwitchConversion>();
    /// <summary>
    /// Set of type-parameter names. Class, struct and interface headers fill it through
    /// common.AddTypeHintsFromList; member headers go through common.AddTypeHintsFromLocalMethods.
    /// </summary>
    public System.Collections.Generic.HashSet<string> Copyright_LorriVik_g2341 {get;private set;} = new System.Collections.Generic.HashSet<string>();
    /// <summary>
    /// Exposed as RefTempCounts: per ref argument, how many temporaries were made, for unique
    /// names. EndMethod clears it.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, int> _g2342 {get;private set;} = new System.Collections.Generic.Dictionary<string, int>();
    /// <summary>
    /// Exposed as OutTempCounts: the same counts for out arguments. EndMethod clears it.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, int> _g2343 {get;private set;} = new System.Collections.Generic.Dictionary<string, int>();
    /// <summary>
    /// Exposed as RefParameterNames: the current method's ref parameters. Every later statement
    /// rewrites each one to name.&lt;RefArgValueFieldName&gt;. When the list is non-empty, a header
    /// requests the RefObject helper text. EndMethod clears it.
    /// </summary>
    public System.Collections.Generic.List<string> _g2344 {get;private set;} = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Exposed as OutParameterNames: the out parameters of the current method, rewritten to
    /// name.&lt;OutArgValueFieldName&gt; in each statement. When the list is non-empty, a header
    /// requests the OutObject helper text. EndMethod clears it.
    /// </summary>
    public System.Collections.Generic.List<string> _g2345 {get;private set;} = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Exposed as DoWhileTrailingLines. When a do-while tail is converted, each entry is written on
    /// its own line after the tail and the list is emptied.
    /// </summary>
    public System.Collections.Generic.List<string> Copyright_LorriVik_g2346 {get;private set;} = new System.Collections.Generic.List<string>();
    
    /// <summary>
    /// Sets the method-body flag directly, so later lines are classified as statements (or not)
    /// without waiting for a header to set it.
    /// </summary>
    public void SetStartsInMethodBody(bool value)
    {
        _g2339 = value;
    }
    /// <summary>
    /// A copy whose state can change without touching this converter. MemberwiseClone copies the
    /// scalar fields and references. Each collection is then replaced by its own clone, with blocks
    /// and switch conversions copied one by one. RequiredImports is not replaced, so the copy and
    /// the original share one PythonImports object.
    /// </summary>
    public LineConverter Copy
    {
    get
    {
        var v = (LineConverter)MemberwiseClone();
        v.Copyright_LorriVik_g2346 = CloneExtensions.Clone<string>(Copyright_LorriVik_g2346, null);
        v.Blocks = CloneExtensions.Clone(Blocks, (ConditionalBlock block) => block.Copy);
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
    /// <summary>
    /// Converts one C# line in place and appends the Python text to output, after any notes and
    /// extra lines that earlier steps wrote. The line may be written, rewritten, commented out or
    /// dropped: a return before the end writes nothing. Helpers may insert C# lines after lineIndex
    /// into lines; those are converted when the caller reaches them. A nested call (isNested) keeps
    /// the current notes and the recorded original line.
    /// </summary>
    public void ConvertLine(ref string line, System.Collections.Generic.List<string> lines, ref int lineIndex, System.Text.StringBuilder output, bool isNested, bool resetIndent, string unusedArgument)
    {
        // Helpers that insert or consume lines take currentIndex, a local copy, by ref. The
        // caller's lineIndex changes only through the default-label conversion, which receives
        // lineIndex itself.
        int currentIndex = lineIndex;
        
        // Only a top-level call starts a fresh note list and records the raw line. LineState._g29
        // keeps the raw text for extension blocks. LineState._g28 is later replaced by the line
        // after alias and signature rewrites, for attribute indentation, the tuple-switch comment
        // and the Main check.
        if (! isNested)
        {
            ConversionNotes.Clear();
            LineState._g28 = line;
            LineState._g29 = line;
        }
        
        // A nested call keeps the indentation of the line that invoked it unless resetIndent is
        // set.
        if (! isNested || resetIndent)
        {
            LineScanner.CurrentIndentation = LineScanner.Indentation(line);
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
            // Recomputes the indentation from the converter's open blocks. Blank lines, lines
            // starting with '#' and note lines keep their own text.
            if (!isNested && ! string.IsNullOrWhiteSpace(line) && ! LineScanner.OccursAt(line, 0, '#', true) && ! ConversionNotes.IsNoteLine(line))
            {
                line = common.GetIndentationLevel(line, this) + line.TrimStart();
            }
            
            // "pass" and lines already starting with the comment marker skip all conversion and go
            // straight to output.
            if (line.TrimStart() == "pass" || LineScanner.OccursAt(line, 0, LineComments.Marker, true, true))
            {
            }
            else if (LineScanner.OccursAt(line, 0, '#', true))
            {
                // Preprocessor lines become comments. When skipLine comes back true (region lines
                // under RemoveRegion), nothing is written.
                ConvertPreprocessorDirective(ref line, out bool skipLine);
                
                if (skipLine)
                {
                    return;
                }
                
            }
            else if (! string.IsNullOrWhiteSpace(line))
            {
                // A fixed statement: its header text is written unchanged, but a FixedBlock is
                // pushed so the closing brace of its body pops the right entry.
                if (StringExtensions._g839(StringExtensions.RemoveSpaces(line), "fixed("))
                {
                    _g2339 = true;
                    
                    Blocks.Push(new ConditionalBlock(BlockType.FixedBlock, LineScanner.Indentation(line)));
                    ConversionNotes.Add(IssueID.NoEquivalentToFixedBlocks);
                }
                else if (LineScanner.OccursAt(line, 0, "extern alias", true, true))
                {
                    // extern alias lines get a note and are otherwise written as they are.
                    ConversionNotes.Add(IssueID.NoEquivalentToExternAlias);
                }
                else
                {
                    
                    // Statement lines start here: the trailing comment is split off so later steps
                    // see only code, and it is appended again after the converted line.
                    GlobalState.BeginStatement();
                    LineComments.SplitComment(ref line, out trailingComment);
                    
                    // With the statement option that also requests ClassVar for fields, a trailing
                    // comment starting with the type-hint prefix is not kept as a comment. The
                    // text after the prefix becomes typeHint, which is inserted into the output
                    // line before its '='.
                    if (trailingComment.Length > 0 && Options.StatementOptions.Copyright_LorriVik_g1246 && StringExtensions._g839(trailingComment, "Dorbevo type hint: "))
                    {
                        typeHint = trailingComment.Substring("Dorbevo type hint: ".Length);
                        trailingComment = "";
                    }
                    
                    // Alias names are substituted using both alias maps before any signature or
                    // type lookup sees the line.
                    CSToPyLogic._g1019(ref line, usingAliases);
                    CSToPyLogic._g1019(ref line, droppedUsingAliases);
                    
                    // A plain using directive (starting with "using " and without '(') skips
                    // signature and type replacement, so its namespace text is not rewritten. A
                    // using statement with parentheses still goes through.
                    if (!LineScanner.OccursAt(line, 0, "using ", true, true) || line.IndexOf('(') != -1)
                    {
                        MethodSignatureLookup.ApplyMemberSignatures(ref line, lines, lineIndex);
                        MethodSignatureLookup.ApplyTypeSignatures(ref line);
                        TypeAndMemberReplacements.ReplaceTypes(ref line);
                    }
                    
                    // May fold an auto-property spread over several lines into this one; the
                    // trailing comment is passed by ref so it can follow the folded text.
                    CSToPyLogic.CollapseAutoProperty(ref line, lines, lineIndex, ref trailingComment);
                    
                    if (! _g2339)
                    {
                        ControlStatements.CompleteTargetTypedNew(ref line, out bool unusedConverted);
                    }
                    
                    // "as" expressions are turned into isinstance forms before classification, for
                    // every kind of line.
                    ConvertAsOperator(ref line);
                    
                    // A leading '[' means attributes. They are taken off the line, a note is
                    // written at once so it comes before the member, and a line holding only
                    // attributes is written empty.
                    if (LineScanner.OccursAt(line, 0, '[', true))
                    {
                        if (! isNested)
                        {
                            LineState._g28 = line;
                        }
                        
                        Visitor.ExtractComments(ref line, out attributes);
                        
                        if (attributes.Length > 0)
                        {
                            ConversionNotes.Add(IssueID.Attributes);
                            ConversionNotes.AppendTo(output);
                            ConversionNotes.Clear();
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
                    
                    // Nullable reference annotations are removed before the block-keyword check,
                    // so headers and statements are read without them.
                    CSToPyLogic.ConvertNullableReferenceTypes(ref line);
                    
                    // Braces and keyword-only lines (try, else, do, finally, break and the like)
                    // are handled here. finished means the line produced its own output or none at
                    // all. handled without finished sends the line straight to output.
                    ConvertBlockStatement(ref line, out bool handled, out bool finished, isNested, output, lines, lineIndex, ref trailingComment);
                    
                    if (finished)
                    {
                        return;
                    }
                    
                    if (! handled)
                    {
                        bool endsWithSemicolon = line.EndsWith(';');
                        
                        // An empty statement inside a method body becomes "pass", keeping the
                        // Python body non-empty (a while loop with a ';' body relies on this).
                        // Outside a body the line becomes empty.
                        if (endsWithSemicolon && line.Trim() == ";")
                        {
                            if (_g2339)
                            {
                                line = LineScanner.Indentation(line) + "pass";
                            }
                            else
                            {
                                line = "";
                            }
                            
                        }
                        else
                        {
                            // Stays None for plain statements. Later steps check it to decide
                            // which conversions run: None gets the full statement chain,
                            // FieldDeclaration a subset, and header kinds only the
                            // using-directive, ref/out and alias steps.
                            LogicalLineKind lineType = LogicalLineKind.None;
                            
                            if (isInEnum)
                            {
                                // Enum members are written by ConvertEnumMembers, one output line
                                // each. When it reports handled, nothing else runs and the source
                                // line itself is not written.
                                ConvertEnumMembers(ref line, output, lines, lineIndex, ref trailingComment, out bool enumHandled);
                                
                                if (enumHandled)
                                {
                                    return;
                                }
                                
                            }
                            else if (TypeContext._g2258._g1598 == TypeCategory.InterfaceType && !_g2339)
                            {
                                line = line.TrimEnd();
                                
                                lineType = LogicHeaders._g1037(line, LineBlocks.OpensBlock(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex), "", true, out bool isTupleField);
                                
                                if (lineType == LogicalLineKind.FieldDeclaration)
                                {
                                    if (isTupleField)
                                    {
                                        ConversionNotes.Add(IssueID.TupleField);
                                        goto L14;
                                    }
                                    
                                    CSToPyLogic.ConvertConstantDeclaration(ref line);
                                    
                                    VariableDeclarations.ReadFieldDeclaration(ref line, false, lines, ref currentIndex, this, out bool stopInterfaceField, out typeHint);
                                }
                                else
                                {
                                    // && binds tighter than ||: a standard method header, or a
                                    // property header that is not an auto-property.
                                    if (lineType == LogicalLineKind.StandardMethodHeader || lineType == LogicalLineKind.PropertyMethodHeader && !LogicHeaders.IsAutoPropertyDeclaration(line))
                                    {
                                        // A non-abstract interface member is a default
                                        // implementation. When it has no access modifier, the
                                        // _g519 keyword is added first so it converts like a class
                                        // method. After conversion that keyword is removed again,
                                        // and control jumps to L1 with a header kind, so the
                                        // statement steps are skipped.
                                        if (!LogicHeaders.IsAbstractMethodDeclaration(line))
                                        {
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            else
                                            {
                                                if (LogicHeaders.GetAccessModifier(line).Length == 0)
                                                {
                                                    line = LineScanner.Indentation(line) + AstConversionResources._g519 + " " + line.TrimStart();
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
                                            
                                            // The removal runs after ConvertMethodHeader, so the
                                            // added modifier never reaches the output.
                                            line = LineScanner.ReplaceWord(line, AstConversionResources._g519 + " ", "", false, true);
                                            
                                            goto L1;
                                        }
                                    }
                                    
                                    // Unsafe and event members of an interface are commented out,
                                    // with a note for events.
                                    if (LogicHeaders.IsUnsafe(line))
                                    {
                                        line = LineComments.CommentOut(line);
                                        goto L14;
                                    }
                                    else if (LogicHeaders.IsEventDeclaration(line))
                                    {
                                        line = LineComments.CommentOut(line);
                                        ConversionNotes.Add(IssueID.EventCannotBeConvertedToPython);
                                        goto L14;
                                    }
                                    else if (!LogicHeaders._g1038(lineType))
                                    {
                                        
                                        if (LogicHeaders.IsParameterListAfterFirstParentheses(line))
                                        {
                                            ConversionNotes.Add(IssueID.TupleReturningMethod);
                                            
                                            line = LineComments.CommentOut(line);
                                            goto L14;
                                        }
                                        
                                        if (LogicHeaders.IsRefDeclaration(line))
                                        {
                                            ConversionNotes.Add(IssueID.IsRefDeclaration);
                                            
                                            line = LineComments.CommentOut(line);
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
                                        
                                        // A property header is written by the header conversion
                                        // itself, so this line is not written again.
                                        if (interfaceBlockType == BlockType.PropertyBlock)
                                        {
                                            return;
                                        }
                                        
                                        // When the symbol table reports a rename for the member,
                                        // the name is replaced only where it is directly followed
                                        // by '('.
                                        if (UserSymbolTable._g2258._g1684(out string interfaceRenamed))
                                        {
                                            line = LineScanner.ReplaceWord(line, interfaceMethodName + "(", interfaceRenamed + "(", false, true);
                                        }
                                        
                                        // Adds "self" as the first parameter. Example: "def f()"
                                        // gives "def f(self)", and "def f(int a)" gives "def
                                        // f(self, int a)".
                                        int selfParenIndex = line.IndexOf('(');
                                        
                                        if (selfParenIndex > -1)
                                        {
                                            if (LineScanner.NextNonSpaceChar(line, selfParenIndex + 1) == ')')
                                            {
                                                line = line.Insert(selfParenIndex + 1, "self");
                                            }
                                            else
                                            {
                                                line = line.Insert(selfParenIndex + 1, "self, ");
                                            }
                                            
                                        }
                                        
                                        // Interface methods continue as StandardMethodHeader, so
                                        // the L1 statement branch skips them.
                                        if (lineType != LogicalLineKind.PropertyMethodHeader)
                                        {
                                            lineType = LogicalLineKind.StandardMethodHeader;
                                        }
                                        
                                    }
                                }
                            }
                            
                            // Lines that are not members of an interface. FieldDeclaration and
                            // header kinds were already handled above, so the condition lets only
                            // those skip this branch.
                            L1:
                            if (lineType != LogicalLineKind.FieldDeclaration && lineType != LogicalLineKind.StandardMethodHeader && lineType != LogicalLineKind.PropertyMethodHeader)
                            {
                                line = line.TrimEnd();
                                
                                CSToPyLogic.RemoveLambdaAttributes(ref line);
                                
                                ConvertLambdaParameters(ref line);
                                
                                // Inside a method body, or on a blank line, the line is a
                                // statement (MethodLogic). Object and anonymous-type initializers
                                // are expanded first, which may insert C# lines after it.
                                if (_g2339 || string.IsNullOrWhiteSpace(line))
                                {
                                    lineType = LogicalLineKind.MethodLogic;
                                    
                                    ConvertObjectInitializers(ref line, lines, ref currentIndex, output, isNested);
                                }
                                else
                                {
                                    
                                    // Whether a '{' follows on this or the next code line is
                                    // passed to the classifier. The semicolon recorded before
                                    // trimming is re-appended to the tested text, so a bodiless
                                    // declaration reads as one.
                                    bool hasBody = LineBlocks.OpensBlock(line + (endsWithSemicolon ? ";" : ""), (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex);
                                    
                                    lineType = LogicHeaders._g1037(line, hasBody, TypeContext._g2258._g1605(), false, out bool isTuple);
                                    
                                    // Abstract members are excluded from auto-property handling,
                                    // because their header has no accessor bodies to drop.
                                    bool isAbstract = (lineType == LogicalLineKind.StandardMethodHeader || lineType == LogicalLineKind.PropertyMethodHeader) && LogicHeaders.IsAbstractMethodDeclaration(line);
                                    
                                    bool isAutoProperty = lineType == LogicalLineKind.PropertyMethodHeader && !isAbstract && TypeContext._g2258._g1598 != TypeCategory.InterfaceType && LogicHeaders.IsAutoPropertyDeclaration(line);
                                    
                                    // When an auto-property can be written as a plain field,
                                    // lineType is changed (by ref) and the FieldDeclaration case
                                    // handles the line.
                                    if (isAutoProperty && PropertyConversion.TryConvertAutoPropertyToField(ref line, ref lineType, TypeContext._g2258._g804))
                                    {
                                        isAutoProperty = false;
                                    }
                                    
                                    switch (lineType)
                                    {
                                    // The extension block is commented out from the raw text kept
                                    // in LineState._g29, not from the rewritten line.
                                    case LogicalLineKind.ExtensionBlock:
                                        line = LineState._g29;
                                        LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                        ConversionNotes.Add(IssueID.ExtensionBlock);
                                        goto L14;
                                    case LogicalLineKind.APIDeclaration:
                                        line = LineComments.CommentOut(line);
                                        ConversionNotes.Add(IssueID.UnmanagedDLLAccess);
                                        goto L14;
                                    case LogicalLineKind.ClassHeader:
                                        {
                                            // Class header, in this order: the unsafe check; name,
                                            // type parameters and constraints read from the
                                            // untouched header; then the header rewrite. Only then
                                            // is the ClassBlock pushed and the type registered, so
                                            // the base-type and interface calls that follow record
                                            // against this class.
                                            GlobalState.BeginOrEndType();
                                            
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            string className = LogicHeaders.GetClassName(line);
                                            
                                            LogicHeaders.CheckForPrimaryConstructor(line, className);
                                            
                                            LogicHeaders.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> classTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> classConstraints);
                                            
                                            // The class's type parameters become type-hint names
                                            // for its members.
                                            common.AddTypeHintsFromList(Copyright_LorriVik_g2341, classTypeParameters);
                                            
                                            // Whether the static keyword resource appears as a
                                            // word in the header; passed to TypeContext when the
                                            // type is registered.
                                            bool isStaticClass = LineScanner.IndexOfWord(line, AstConversionResources.Copyright_LorriVik_g376, 0, true) > -1;
                                            
                                            SubstitutionRules.ConvertClassDeclaration(ref line, this, classTypeParameters, out string baseTypeText, out int extraCount, out bool extraFlag, out bool classFlag, out System.Collections.Generic.List<string> implementedTypes);
                                            
                                            Blocks.Push(new ConditionalBlock(BlockType.ClassBlock, LineScanner.Indentation(line)));
                                            
                                            // A header without type parameters gives a null list,
                                            // counted as zero.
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
                                            LineExpressions.SplitGenericType(baseTypeText, out baseName, out baseTypeArguments);
                                            
                                            // Registers the class as the current type with its
                                            // parameters, constraints, static flag and interfaces.
                                            // The base-type calls that follow attach to it.
                                            TypeContext._g2258._g2488(className, classTypeParameters, classConstraints, TypeCategory.ClassType, typeParameterCount, false, isStaticClass, classFlag, implementedTypes);
                                            
                                            TypeContext._g2258._g808(baseName, baseTypeArguments);
                                            
                                            TypeContext._g2258._g817(baseName, TypeArgumentLists.Count(baseTypeArguments));
                                            
                                            TypeContext._g2258._g815(implementedTypes);
                                            
                                            // The class is recorded with its own type-parameter
                                            // list, and the base type with its arguments when
                                            // there is one, so TypeAndMemberReplacements can
                                            // resolve inherited members.
                                            TypeAndMemberReplacements.RecordBaseType(className, TypeArgumentLists.TypeParameterList(classTypeParameters));
                                            
                                            if (baseName.Length > 0)
                                            {
                                                TypeAndMemberReplacements.RecordBaseType(baseName, baseTypeArguments);
                                            }
                                            
                                            if (implementedTypes != null)
                                            {
                                                TypeAndMemberReplacements.RecordInterfaces(implementedTypes);
                                            }
                                            
                                            // Must run before the body's lines are read: it
                                            // inserts C# constructor text after the opening brace,
                                            // and that text is then converted like any other line.
                                            InsertDefaultConstructor(line, lines, lineIndex);
                                            
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            // The class name is replaced only when
                                            // NamingConventions._g1322 reports a new name; all
                                            // later references use the symbol table.
                                            if (NamingConventions._g1322(className, out string renamedClass))
                                            {
                                                line = LineScanner.ReplaceWord(line, className, renamedClass, false, true);
                                            }
                                            
                                            break;
                                        }
                                    case LogicalLineKind.PartialConstructorDefinition:
                                        ConversionNotes.Add(IssueID.PartialConstructors);
                                        line = LineComments.CommentOut(line);
                                        goto L14;
                                    case LogicalLineKind.ConstructorMethodHeader:
                                        {
                                            // "partial" counts as a modifier only when no '('
                                            // comes before it, so a parameter or type named
                                            // partial is left alone.
                                            int partialIndex = LineScanner.IndexOfWord(line, "partial ", 0, true);
                                            
                                            if (partialIndex > -1 && line.LastIndexOf('(', partialIndex) == -1)
                                            {
                                                line = line.Remove(partialIndex, "partial ".Length);
                                                
                                                ConversionNotes.Add(IssueID.PartialConstructors);
                                            }
                                            
                                            // An unsafe constructor is commented out with its
                                            // whole body.
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            // When skipToOutput comes back true (static
                                            // constructors), the header is already final and later
                                            // steps are skipped.
                                            ConvertConstructorHeader(ref line, output, lines, lineIndex, out bool skipConstructor);
                                            
                                            if (skipConstructor)
                                            {
                                                goto L14;
                                            }
                                            
                                            break;
                                        }
                                    case LogicalLineKind.OperatorMethodHeader:
                                        {
                                            // Operator forms with no direct Python equivalent are
                                            // commented out with their bodies, each with its own
                                            // note: compound assignment, increment/decrement,
                                            // implicit conversion, tuple-returning, ref-returning
                                            // and unsafe.
                                            if (LogicHeaders.IsCompoundAssignmentOperatorDeclaration(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                ConversionNotes.Add(IssueID.CompoundAssignmentOperator);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsIncrementOperatorDeclaration(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                ConversionNotes.Add(IssueID.NonStaticIncrementOrDecrementOperator);
                                                goto L14;
                                            }
                                            
                                            // A plain text test: any header containing "implicit
                                            // operator" takes this branch.
                                            if (line.Contains("implicit operator"))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                ConversionNotes.Add(IssueID.OperatorOverloadNotConverted);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsParameterListAfterFirstParentheses(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                ConversionNotes.Add(IssueID.TupleReturningMethod);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsRefDeclaration(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                ConversionNotes.Add(IssueID.IsRefDeclaration);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            // Remaining operators become static methods through
                                            // ConvertOperatorHeader.
                                            ConvertOperatorHeader(ref line, output, lines, lineIndex);
                                            
                                            break;
                                        }
                                    case LogicalLineKind.StandardMethodHeader:
                                    case LogicalLineKind.PropertyMethodHeader:
                                        {
                                            // A property header first goes through
                                            // ConvertStandardFieldDeclaration with the line,
                                            // lines, index and output.
                                            if (lineType == LogicalLineKind.PropertyMethodHeader)
                                            {
                                                CSToPyLogic.ConvertStandardFieldDeclaration(line, lines, lineIndex, output);
                                            }
                                            
                                            // Unsafe members with a body lose the body too;
                                            // otherwise only the line is commented out.
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                if (hasBody)
                                                {
                                                    LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                    goto L14;
                                                }
                                                
                                                line = LineComments.CommentOut(line);
                                                goto L14;
                                            }
                                            
                                            // An auto-property that stayed a property is written
                                            // entirely by the header conversion. Notes are flushed
                                            // after it and the source line is not written.
                                            if (isAutoProperty)
                                            {
                                                string propertyName = LogicHeaders._g1079(line);
                                                
                                                MemberHeaderConverter.ConvertHeader(ref line, propertyName, TypeContext._g2258._g1605(), false, false, false, true, false, out BlockType propertyBlockType, output, lines, lineIndex, false, out TypeSplit propertyReturnType, false, this, false);
                                                
                                                ConversionNotes.AppendTo(output);
                                                return;
                                            }
                                            
                                            // A partial method declaration without its
                                            // implementation is commented out.
                                            if (LogicHeaders.IsPartialMethodDefinition(line, hasBody))
                                            {
                                                ConversionNotes.Add(IssueID.PartialMethods);
                                                
                                                line = LineComments.CommentOut(line);
                                                goto L14;
                                            }
                                            
                                            // Tuple-returning and ref-returning members are
                                            // commented out, with their body when they have one.
                                            if (LogicHeaders.IsParameterListAfterFirstParentheses(line))
                                            {
                                                if (hasBody)
                                                {
                                                    LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                }
                                                else
                                                {
                                                    line = LineComments.CommentOut(line);
                                                }
                                                
                                                ConversionNotes.Add(IssueID.TupleReturningMethod);
                                                goto L14;
                                            }
                                            
                                            if (LogicHeaders.IsRefDeclaration(line))
                                            {
                                                if (hasBody)
                                                {
                                                    LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                }
                                                else
                                                {
                                                    line = LineComments.CommentOut(line);
                                                }
                                                
                                                ConversionNotes.Add(IssueID.IsRefDeclaration);
                                                goto L14;
                                            }
                                            
                                            // Abstract members are converted like interface
                                            // members, but no block is pushed: they have no body,
                                            // so no closing brace will pop one. The "abstract "
                                            // word is then removed and self inserted.
                                            if (LogicHeaders.IsAbstractMethodDeclaration(line))
                                            {
                                                TypeContext._g2258._g1618(line);
                                                
                                                common.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
                                                
                                                string abstractMethodName = LogicHeaders._g1079(line);
                                                
                                                MemberHeaderConverter.ConvertHeader(ref line, abstractMethodName, TypeContext._g2258._g1605(), false, false, true, false, false, out BlockType abstractBlockType, output, lines, lineIndex, false, out TypeSplit abstractReturnType, false, this, false);
                                                
                                                TypeContext._g2258._g1582();
                                                
                                                // A property header is written by the header
                                                // conversion itself.
                                                if (abstractBlockType == BlockType.PropertyBlock)
                                                {
                                                    return;
                                                }
                                                
                                                if (UserSymbolTable._g2258._g1684(out string renamedMethod))
                                                {
                                                    line = LineScanner.ReplaceWord(line, abstractMethodName + "(", renamedMethod + "(", false, true);
                                                }
                                                
                                                line = LineScanner.ReplaceWord(line, "abstract ", "", false, true);
                                                
                                                int abstractParenIndex = line.IndexOf('(');
                                                
                                                if (abstractParenIndex > -1)
                                                {
                                                    if (LineScanner.NextNonSpaceChar(line, abstractParenIndex + 1) == ')')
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
                                                // For standard methods, a leading "partial" modifier
                                                // is removed with a note; one after a '(' is left,
                                                // as for constructors.
                                                if (lineType == LogicalLineKind.StandardMethodHeader)
                                                {
                                                    int methodPartialIndex = LineScanner.IndexOfWord(line, "partial ", 0, true);
                                                    
                                                    if (methodPartialIndex > -1 && line.LastIndexOf('(', methodPartialIndex) == -1)
                                                    {
                                                        ConversionNotes.Add(IssueID.PartialMethods);
                                                        
                                                        line = line.Remove(methodPartialIndex, "partial ".Length);
                                                    }
                                                    
                                                }
                                                
                                                // stopMethod means the header was a property,
                                                // already written. skipMethodOutput means the line
                                                // is final (finalizers).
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
                                        // An unsafe delegate declaration is commented out.
                                        if (LogicHeaders.IsUnsafe(line))
                                        {
                                            line = LineComments.CommentOut(line);
                                            goto L14;
                                        }
                                        
                                        // The delegate is looked up by name and type-parameter
                                        // count. An unknown delegate leaves the line unchanged for
                                        // output.
                                        string delegateName = LogicHeaders.GetMethodNameBeforeLastParameterList(line);
                                        
                                        string delegateTypeParameters = LogicHeaders.GetTypeParametersBeforeLastParameterList(line);
                                        
                                        DelegateSymbol delegateInfo = UserSymbolTable._g2258._g2534(delegateName, TypeArgumentLists.Count(delegateTypeParameters));
                                        
                                        if (delegateInfo == null)
                                        {
                                            goto L14;
                                        }
                                        
                                        string delegateIndent = LineScanner.Indentation(line);
                                        
                                        // The delegate becomes a class holding the target method
                                        // and an optional instance. invoke calls the method
                                        // directly when the instance is None, and otherwise passes
                                        // the instance as the first argument. "return " is added
                                        // only when the symbol reports a return value.
                                        output.Append("\r\n" + delegateIndent + "class " + delegateName + ":");
                                        
                                        output.Append("\r\n" + delegateIndent + OutputText.Indent + "def __init__(self, method, instance):");
                                        
                                        output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + "self._method = method");
                                        
                                        output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + "self._instance = instance");
                                        
                                        output.Append("\r\n");
                                        
                                        // Both parameter texts come wrapped in parentheses, which
                                        // are trimmed. Example: with declared "(a, b)" and call
                                        // "(a, b)", invoke is "def invoke(self, a, b):" and its
                                        // calls are "self._method(a, b)" and
                                        // "self._method(self._instance, a, b)".
                                        string callArguments = delegateInfo._g2410.TrimStart('(').TrimEnd(')');
                                        
                                        string declaredParameters = delegateInfo._g2409.TrimStart('(').TrimEnd(')');
                                        
                                        if (declaredParameters.Length > 0)
                                        {
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + "def invoke(self, " + declaredParameters + "):");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + "if self._instance is None:");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + OutputText.Indent + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(" + callArguments + ")");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + "else:");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + OutputText.Indent + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(self._instance, " + callArguments + ")");
                                        }
                                        else
                                        {
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + "def invoke(self):");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + "if self._instance is None:");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + OutputText.Indent + (delegateInfo.HasReturnValue ? "return " : "") + "self._method()");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + "else:");
                                            
                                            output.Append("\r\n" + delegateIndent + OutputText.Indent + OutputText.Indent + OutputText.Indent + (delegateInfo.HasReturnValue ? "return " : "") + "self._method(self._instance)");
                                        }
                                        
                                        // The generated class was written directly; the
                                        // declaration line itself is not written.
                                        return;
                                        
                                        
                                    case LogicalLineKind.StructureHeader:
                                        {
                                            // Struct headers follow the class sequence, with no
                                            // base type. The struct is registered as
                                            // DotNetStructType, using the count TypeContext
                                            // already reports.
                                            GlobalState.BeginOrEndType();
                                            
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            string structName = LogicHeaders.GetStructName(line);
                                            
                                            LogicHeaders.CheckForPrimaryConstructor(line, structName);
                                            
                                            LogicHeaders.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> structTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> structConstraints);
                                            
                                            common.AddTypeHintsFromList(Copyright_LorriVik_g2341, structTypeParameters);
                                            
                                            SubstitutionRules.ConvertStructDeclaration(ref line, this, structTypeParameters, out bool structFlag, out System.Collections.Generic.List<string> structImplementedTypes);
                                            
                                            Blocks.Push(new ConditionalBlock(BlockType.StructBlock, LineScanner.Indentation(line)));
                                            
                                            int structCount = TypeContext._g2258.Copyright_LorriVik_g1596;
                                            
                                            TypeContext._g2258._g2488(structName, structTypeParameters, structConstraints, TypeCategory.DotNetStructType, structCount, true, false, true, structImplementedTypes);
                                            
                                            TypeContext._g2258._g815(structImplementedTypes);
                                            
                                            InsertDefaultConstructor(line, lines, lineIndex);
                                            
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            if (NamingConventions._g1322(structName, out string renamedStruct))
                                            {
                                                line = LineScanner.ReplaceWord(line, structName, renamedStruct, false, true);
                                            }
                                            
                                            break;
                                        }
                                    case LogicalLineKind.InterfaceHeader:
                                        {
                                            // Interface headers are registered before their block
                                            // is pushed and, unlike classes and structs, do not
                                            // call GlobalState.BeginOrEndType. The closing-brace
                                            // handling mirrors this.
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                                goto L14;
                                            }
                                            
                                            LogicHeaders.Copyright_LorriVik_g1096(line, out System.Collections.Generic.List<string> interfaceTypeParameters, out System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> interfaceConstraints);
                                            
                                            common.AddTypeHintsFromList(Copyright_LorriVik_g2341, interfaceTypeParameters);
                                            
                                            string interfaceName = LogicHeaders.GetInterfaceName(line);
                                            
                                            SubstitutionRules.ConvertInterfaceDeclaration(ref line, this, interfaceTypeParameters, out System.Collections.Generic.List<string> baseInterfaces);
                                            
                                            TypeContext._g2258._g2488(interfaceName, interfaceTypeParameters, interfaceConstraints, TypeCategory.InterfaceType, 0, false, false, true, null);
                                            
                                            Blocks.Push(new ConditionalBlock(BlockType.InterfaceBlock, LineScanner.Indentation(line)));
                                            
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            if (NamingConventions._g1322(interfaceName, out string renamedInterface))
                                            {
                                                line = LineScanner.ReplaceWord(line, interfaceName, renamedInterface, false, true);
                                            }
                                            
                                            break;
                                        }
                                    // Records are not converted: a note, then the line, or the
                                    // whole block when it has a body, is commented out.
                                    case LogicalLineKind.RecordHeader:
                                        ConversionNotes.Add(IssueID.RecordsNotConverted);
                                        if (hasBody)
                                        {
                                            LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                            goto L14;
                                        }
                                        line = LineComments.CommentOut(line);
                                        goto L14;
                                    case LogicalLineKind.EnumHeader:
                                        // From here until the enum block closes, member lines go
                                        // to ConvertEnumMembers, and the file gets the Enum
                                        // import.
                                        isInEnum = true;
                                        RequiredImports.RequireEnum();
                                        ConvertEnumHeader(ref line);
                                        break;
                                    // Field-like events are commented out; events with accessor
                                    // blocks lose the whole block.
                                    case LogicalLineKind.EventDeclaration:
                                        line = LineComments.CommentOut(line);
                                        ConversionNotes.Add(IssueID.EventCannotBeConvertedToPython);
                                        goto L14;
                                    case LogicalLineKind.CustomEventHeader:
                                        ConversionNotes.Add(IssueID.EventCannotBeConvertedToPython);
                                        LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                        goto L14;
                                    case LogicalLineKind.FieldDeclaration:
                                        {
                                            // Unsafe fields are commented out.
                                            if (LogicHeaders.IsUnsafe(line))
                                            {
                                                line = LineComments.CommentOut(line);
                                                goto L14;
                                            }
                                            
                                            // A fixed-size buffer, where "fixed" appears as a word
                                            // and the declaration ends in ']' after trailing ';'
                                            // and spaces are trimmed, gets a note and is written
                                            // unchanged.
                                            if (LineScanner.IndexOfWord(line, "fixed", 0, true) > -1 && line.TrimEnd(new char[] {';',' '}).EndsWith(']'))
                                            {
                                                ConversionNotes.Add(IssueID.FixedSizeBuffers);
                                                goto L14;
                                            }
                                            
                                            // Tuple fields get a note and are written unchanged.
                                            if (isTuple)
                                            {
                                                ConversionNotes.Add(IssueID.TupleField);
                                                goto L14;
                                            }
                                            
                                            CSToPyLogic.RemoveCheckedExpressions(ref line, out bool unusedFieldFlag);
                                            
                                            // isDeclaration tells later conversions that the line
                                            // declares storage. ReadFieldDeclaration may read
                                            // following lines through currentIndex. stopField
                                            // means it wrote everything itself.
                                            isDeclaration = true;
                                            
                                            VariableDeclarations.ReadFieldDeclaration(ref line, false, lines, ref currentIndex, this, out bool stopField, out typeHint);
                                            
                                            if (stopField)
                                            {
                                                return;
                                            }
                                            
                                            if (Options.StatementOptions.Copyright_LorriVik_g1246)
                                            {
                                                RequiredImports.RequireClassVar();
                                            }
                                            
                                            break;
                                        }
                                    // Using directives. Kept aliases go to usingAliases. For a
                                    // dropped alias the line is removed after the alias is
                                    // recorded. Directives for System, System.* and Microsoft.*
                                    // namespaces are not written. Any other directive is written
                                    // as converted.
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
                                            
                                            // A dotted namespace whose next code line is '{' is
                                            // rewritten in lines into nested namespaces. Example:
                                            // "namespace A.B" with body gives "namespace A", "{",
                                            // "namespace B", "{", body, "}", "}" after the header
                                            // line. The header line itself is not written. Without
                                            // that brace, as in a file-scoped namespace, nothing
                                            // is written and nothing is pushed.
                                            if (namespaceName.IndexOf('.') > -1)
                                            {
                                                int openIndex = LineExpressions.NextCodeLineIndex(lines, lineIndex + 1, true);
                                                
                                                if (openIndex > -1 && LineScanner.OccursAt(lines[openIndex], 0, '{', true))
                                                {
                                                    int closeIndex = LineBlocks.BlockEndIndex(lines, openIndex);
                                                    
                                                    if (closeIndex > -1)
                                                    {
                                                        System.Collections.Generic.List<string> namespaceParts = new System.Collections.Generic.List<string>();
                                                        
                                                        int dotIndex = -1;
                                                        
                                                        string remaining = namespaceName;
                                                        
                                                        // Splits the name at each '.': "A.B.C" gives A, B,
                                                        // C.
                                                        for (; (dotIndex = remaining.IndexOf('.', 0)) > -1 ; remaining = remaining.Substring(dotIndex + 1))
                                                        {
                                                            namespaceParts.Add(remaining.Substring(0, dotIndex));
                                                        }
                                                        
                                                        namespaceParts.Add(remaining);
                                                        
                                                        // Each part inserts its header and '{' before the
                                                        // original '{', and its '}' before the original '}'.
                                                        // Both indexes advance with every insert, so
                                                        // closeIndex always points at the original '}'.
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
                                                        
                                                        // The original braces go last, the closing one
                                                        // first, so removing it does not shift openIndex.
                                                        lines.RemoveAt(closeIndex);
                                                        
                                                        lines.RemoveAt(openIndex);
                                                    }
                                                    
                                                }
                                                
                                                return;
                                                
                                            }
                                            
                                            // A simple namespace becomes a class of the same name.
                                            // It is pushed as a NamespaceBlock so its closing
                                            // brace updates TypeContext, and the line gets a fixed
                                            // trailing comment, replacing any comment it had.
                                            Blocks.Push(new ConditionalBlock(BlockType.NamespaceBlock, LineScanner.Indentation(line)));
                                            
                                            TypeContext._g2258._g1602(namespaceName);
                                            
                                            line = LineScanner.Indentation(line) + "class " + namespaceName + ":";
                                            
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                            
                                            trailingComment = "this class replaces the original namespace '" + namespaceName + "'";
                                            goto L14;
                                        }
                                    }
                                    
                                }
                            }
                            
                            // Steps shared by statements and field declarations: nameof,
                            // multidimensional indexers, a sizeof note and identity comparisons.
                            // The loop only checks AppCore._g63 at each sizeof( occurrence,
                            // returning when it is set.
                            if (lineType == LogicalLineKind.None || lineType == LogicalLineKind.FieldDeclaration)
                            {
                                CSToPyLogic.ConvertNameOf(ref line);
                                
                                Visitor.ConvertMultidimensionalIndexers(ref line);
                                
                                int sizeofIndex = -1;
                                
                                while ((sizeofIndex = LineScanner.IndexOfWord(line, "sizeof(", sizeofIndex + 1, true)) > -1)
                                {
                                    if (AppCore._g63)
                                    {
                                        return;
                                    }
                                }
                                
                                if (LineScanner.IndexOfWord(line, "sizeof", 0, true) > -1)
                                {
                                    ConversionNotes.Add(IssueID.NoEquivalentToSizeOf);
                                }
                                
                                common.ConvertIdentityComparisons(ref line);
                                
                            }
                            
                            // Plain statements, from here to the end of the statement chain.
                            if (lineType == LogicalLineKind.None)
                            {
                                CSToPyLogic.RemoveRefKeywords(ref line);
                                
                                // with-expressions are commented out with a note.
                                if (LineScanner.IndexOfWord(line, "with {", 0, true) > -1 || LineScanner.IndexOfWord(line, "with{", 0, true) > -1)
                                {
                                    ConversionNotes.Add(IssueID.WithExpressions);
                                    
                                    line = LineComments.CommentOut(line);
                                    goto L14;
                                }
                                
                                bool isTupleVariable = false;
                                
                                // Local declarations are recognised only inside a method body. The
                                // result is also passed to the symbol table's _g690 step.
                                bool isLocalDeclaration = _g2339 && LineExpressions.IsVariableDeclaration(line, out isTupleVariable);
                                
                                UserSymbolTable._g2258._g690(ref line, isLocalDeclaration);
                                
                                CSToPyLogic.RemoveCheckedExpressions(ref line, out bool unusedLocalFlag);
                                
                                // Tuple declarations get a note and are written unchanged; others
                                // go to ConvertLocalDeclaration, which may also produce a type
                                // hint.
                                if (isLocalDeclaration)
                                {
                                    isDeclaration = true;
                                    if (isTupleVariable)
                                    {
                                        ConversionNotes.Add(IssueID.TupleVariable);
                                        goto L14;
                                    }
                                    
                                    VariableDeclarations.ConvertLocalDeclaration(ref line, lines, ref currentIndex, this, out typeHint);
                                }
                                else if (ControlStatements.IsIfHeader(line))
                                {
                                    _g2339 = true;
                                    LineBlocks.AddBraces(lines, lineIndex);
                                    common.RemoveExtraParen(ref line);
                                    line = line + ":";
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    Blocks.Push(new ConditionalBlock(BlockType.IfBlock, LineScanner.Indentation(line)));
                                }
                                else if (ControlStatements.IsElseIfHeader(line))
                                {
                                    _g2339 = true;
                                    // else if becomes elif only outside string and char literals.
                                    line = LineScanner.ReplaceOutsideLiterals(line, "else if", "elif", false, true);
                                    common.RemoveExtraParen(ref line);
                                    line = line + ":";
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    Blocks.Push(new ConditionalBlock(BlockType.ElseIfBlock, LineScanner.Indentation(line)));
                                }
                                else if (ControlStatements.IsForHeader(line))
                                {
                                    // A for header is split into initializer, condition and
                                    // iterator. When it does not fit a counted range, it becomes a
                                    // while loop whose extra text from ConvertForToWhile is kept
                                    // in the WhileBlock.
                                    _g2339 = true;
                                    LineBlocks.AddBraces(lines, lineIndex);
                                    ControlStatements.SplitForHeader(line, out string loopInitializer, out string loopCondition, out string loopIterator);
                                    common.AnalyzeRangeLoop(loopInitializer, loopCondition, loopIterator, lines, lineIndex, out bool isWhileLoop, out string loopLimit, out string loopStep, out string loopVariable, out string loopStart, out string loopVariableType, out string loopCollection);
                                    
                                    if (isWhileLoop)
                                    {
                                        string loopSuffix;
                                        
                                        common.ConvertForToWhile(ref line, output, Blocks.Count, out loopSuffix);
                                        
                                        ConditionalBlock whileBlock = new ConditionalBlock(BlockType.WhileBlock, LineScanner.Indentation(line), loopSuffix);
                                        
                                        if (loopSuffix.Length == 0)
                                        {
                                            common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                        }
                                        
                                        Blocks.Push(whileBlock);
                                        
                                    }
                                    else
                                    {
                                        // The loop variable is registered one level deeper than
                                        // the current blocks, because its ForBlock is pushed
                                        // afterwards. For "var", its type is inferred from the
                                        // start value, or stays "var".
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
                                                LineExpressions.SplitType(loopVariableType, out loopTypeName, out loopTypeArguments, out loopArraySuffix);
                                            }
                                            
                                            UserSymbolTable._g2258._g2513(loopVariable, loopTypeArguments, loopArraySuffix, false, loopTypeName, false, Blocks.Count + 1);
                                        }
                                        
                                        
                                        // A loop from "0" by "+1" to a limit ending in ".Count"
                                        // over a known collection becomes enumerate. Example:
                                        // variable i over items gives "for i, _ in
                                        // enumerate(items):".
                                        if (loopCollection.Length > 0 && loopStep == "+1" && loopStart == "0" && StringExtensions.EndsWithOrdinal(loopLimit, ".Count"))
                                        {
                                            line = LineScanner.Indentation(line) + "for " + loopVariable + ", _ in enumerate(" + loopCollection + "):";
                                        }
                                        else
                                        {
                                            // Otherwise range: start "0", limit "10", step "2"
                                            // gives "for i in range(0, 10, 2):". A step of "+1" is
                                            // left out, giving "range(0, 10)".
                                            line = LineScanner.Indentation(line) + "for " + loopVariable + " in range(" + loopStart + ", " + loopLimit;
                                            
                                            if (loopStep != "+1")
                                            {
                                                line = line + ", " + loopStep;
                                            }
                                            
                                            line = line + "):";
                                        }
                                        
                                        common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                        
                                        Blocks.Push(new ConditionalBlock(BlockType.ForBlock, LineScanner.Indentation(line)));
                                    }
                                    
                                }
                                else if (LogicHeaders.IsForEachStatement(line, out bool isAwaitForEach))
                                {
                                    // foreach: braces added, header rewritten by
                                    // ConvertForEachHeader, then the ForEachBlock pushed. With
                                    // await, "await " is placed before the rewritten header.
                                    _g2339 = true;
                                    LineBlocks.AddBraces(lines, lineIndex);
                                    
                                    ConditionalBlock forEachBlock = new ConditionalBlock(BlockType.ForEachBlock, LineScanner.Indentation(line));
                                    
                                    ConvertForEachHeader(ref line);
                                    
                                    Blocks.Push(forEachBlock);
                                    
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    if (isAwaitForEach)
                                    {
                                        line = LineScanner.Indentation(line) + "await " + line.TrimStart();
                                    }
                                    
                                }
                                else if (ControlStatements.IsWhileHeaderOrDoWhileTail(line, out bool isWhileHeader, out isDoWhileTail))
                                {
                                    _g2339 = true;
                                    
                                    if (isWhileHeader)
                                    {
                                        // A while with an empty statement body ("while (x);") gets
                                        // a ';' line one indentation deeper inserted after it, and
                                        // loses its own ';'. That inserted line later becomes
                                        // "pass" as the loop body.
                                        if (line.EndsWith(';'))
                                        {
                                            //insert while condition after loop body
                                            lines.Insert(lineIndex + 1, LineScanner.Indentation(line) + OutputText.Indent + ";");
                                            
                                            line = line.TrimEnd(';');
                                        }
                                        
                                        LineBlocks.AddBraces(lines, lineIndex);
                                        
                                        Blocks.Push(new ConditionalBlock(BlockType.WhileBlock, LineScanner.Indentation(line)));
                                        
                                        common.RemoveExtraParen(ref line);
                                        
                                        line = line + ":";
                                        
                                        common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    }
                                    else if (isDoWhileTail && Blocks.Count > 0 && Blocks.Peek().Kind == BlockType.DoWhileBlock)
                                    {
                                        closeDoWhile = true;
                                        
                                        int conditionParenIndex = line.IndexOf('(');
                                        
                                        if (conditionParenIndex > -1)
                                        {
                                            string condition = BracketMatcher.TrimmedContents(line, conditionParenIndex);
                                            
                                            if (condition.Length > 0)
                                            {
                                                // "while (true)": the line becomes "ignore" and the
                                                // depth drops. The loop flag set by the do header
                                                // then stays True, and the block is still popped.
                                                if (condition == "true")
                                                {
                                                    doWhileDepth--;
                                                    
                                                    line = "ignore";
                                                    
                                                    goto L14;
                                                }
                                                
                                                // The flag name is chosen before the depth drops,
                                                // matching the do header. Example: "} while (x <
                                                // 3);" at depth 1 gives "loop_condition = x < 3", so
                                                // the loop runs again only when the condition holds.
                                                if (doWhileDepth > 1)
                                                {
                                                    line = LineScanner.Indentation(line) + "loop_condition" + doWhileDepth.ToString() + " = " + condition;
                                                }
                                                else
                                                {
                                                    line = LineScanner.Indentation(line) + "loop_condition = " + condition;
                                                }
                                                
                                            }
                                            
                                        }
                                        
                                        doWhileDepth--;
                                    }
                                    
                                }
                                else if (LineScanner.OccursAt(line, 0, AstConversionResources._g522, true, true))
                                {
                                    // return statements convert their value to the current
                                    // method's return type when one is known. The rewritten line
                                    // keeps a ';', which is trimmed on output.
                                    if (currentReturnType != null)
                                    {
                                        int returnIndex = StringExtensions._g843(line, AstConversionResources._g522);
                                        
                                        if (returnIndex > -1)
                                        {
                                            string returnValue = line.Substring(returnIndex + AstConversionResources._g522.Length).TrimStart().TrimEnd(new char[] {';',' '});
                                            
                                            if (currentReturnType._g2465(ref returnValue, "", false, false))
                                            {
                                                line = LineScanner.Indentation(line) + AstConversionResources._g522 + " " + returnValue + ";";
                                            }
                                            
                                        }
                                        
                                    }
                                    
                                }
                                else if (LineScanner.OccursAt(line, 0, AstConversionResources._g488, true, true))
                                {
                                    // catch: ConvertCatchHeader builds the except line and
                                    // registers the exception variable, then a CatchBlock is
                                    // pushed.
                                    ConvertCatchHeader(ref line, lines, lineIndex);
                                    
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    Blocks.Push(new ConditionalBlock(BlockType.CatchBlock, LineScanner.Indentation(line)));
                                }
                                else if (LineScanner.OccursAt(line, 0, AstConversionResources._g527, true, true))
                                {
                                    _g2339 = true;
                                    
                                    //switch statement
                                    int switchParenIndex = line.IndexOf('(');
                                    
                                    // switch: the expression between the parentheses decides the
                                    // path. A comma outside literals means a tuple pattern: the
                                    // original line and the switch body are commented out with a
                                    // note.
                                    string switchExpression = BracketMatcher.TrimmedContents(line, switchParenIndex);
                                    
                                    if (LineScanner.SplitOutsideLiterals(switchExpression, ',', false).Count > 1)
                                    {
                                        //switching on tuple pattern
                                        ConversionNotes.Add(IssueID.SwitchOnTuplePattern);
                                        
                                        line = LineComments.CommentOut(LineState._g28);
                                        
                                        LineBlocks.CommentOutBlockBody(lines, lineIndex);
                                        
                                        goto L14;
                                    }
                                    
                                    string switchIndent = LineScanner.Indentation(line);
                                    
                                    // Without the match-statement option, a switch on a call or on
                                    // an expression that the symbol table's check accepts is first
                                    // assigned to a new temporary. The assignment is written
                                    // before the switch, which then names only the temporary.
                                    if (! Options.StatementOptions._g1244)
                                    {
                                        if (StringExtensions.EndsWithOrdinal(switchExpression, "()") || UserSymbolTable._g2258.Copyright_LorriVik_g1701(switchExpression))
                                        {
                                            string switchTempName = OutputText.NewTempVariable;
                                            
                                            string switchAssignment = switchIndent + switchTempName + " = " + switchExpression;
                                            
                                            output.Append("\r\n" + StatementConverter.Convert(switchAssignment, true, null, false));
                                            
                                            line = switchIndent + "switch (" + switchTempName + ")";
                                        }
                                        
                                    }
                                    
                                    ConditionalBlock switchBlock = new ConditionalBlock(BlockType.SwitchBlock, switchIndent);
                                    
                                    Blocks.Push(switchBlock);
                                    
                                    // The SwitchConversion reads the following lines from
                                    // lineIndex. The header is written as a match statement only
                                    // when the option is on and CanBeMatchStatement holds;
                                    // otherwise this line writes nothing.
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
                                else if (LineScanner.OccursAt(line, 0, AstConversionResources._g487, true, true))
                                {
                                    _g2339 = true;
                                    
                                    // case labels: pattern variables, positional patterns and when
                                    // clauses each get a note. A label ending in ':' is converted
                                    // by the innermost switch; stopCase means that conversion
                                    // already produced the output.
                                    LogicHeaders.ParseCaseLabel(line, out bool isPatternVariable, out bool isPositionalPattern);
                                    
                                    if (isPatternVariable)
                                    {
                                        ConversionNotes.Add(IssueID.CasePatternVariable);
                                    }
                                    else if (isPositionalPattern)
                                    {
                                        ConversionNotes.Add(IssueID.CasePositionalPattern);
                                    }
                                    else if (LineScanner.IndexOfWord(line, "when", 0, true) > -1)
                                    {
                                        ConversionNotes.Add(IssueID.CaseWhenKeyword);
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
                                else if (LineScanner.OccursAt(line, 0, "lock", true, true))
                                {
                                    // lock: braces added, a note, and a LockBlock pushed so the
                                    // body's brace is paired. The header text itself is not
                                    // rewritten here.
                                    _g2339 = true;
                                    
                                    LineBlocks.AddBraces(lines, lineIndex);
                                    
                                    ConversionNotes.Add(IssueID.LockBlock);
                                    
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    ConditionalBlock lockBlock = new ConditionalBlock(BlockType.LockBlock, LineScanner.Indentation(line));
                                    
                                    Blocks.Push(lockBlock);
                                }
                                else if (LineScanner.OccursAt(line, 0, AstConversionResources._g533, true, true))
                                {
                                    _g2339 = true;
                                    
                                    // using statement or declaration: braces are added before
                                    // testing for a body, so a single embedded statement counts as
                                    // a block.
                                    CSToPyLogic.ConvertUsingDeclaration(ref line, lines, lineIndex);
                                    
                                    LineBlocks.AddBraces(lines, lineIndex);
                                    
                                    bool usingHasBody = LineBlocks.OpensBlock(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex);
                                    
                                    int usingOpenIndex;
                                    int usingCloseIndex;
                                    
                                    // "using (null)": the body's braces become "ignore" lines, so
                                    // the body stays at its place without the braces, and the
                                    // header is not written.
                                    if (StringExtensions.RemoveSpaces(line) == "using(null)")
                                    {
                                        if (usingHasBody)
                                        {
                                            usingOpenIndex = LineExpressions.NextCodeLineIndex(lines, lineIndex + 1, true);
                                            
                                            usingCloseIndex = LineBlocks.BlockEndIndex(lines, usingOpenIndex);
                                            
                                            if (usingCloseIndex > -1)
                                            {
                                                lines[usingOpenIndex] = "ignore";
                                                
                                                lines[usingCloseIndex] = "ignore";
                                            }
                                            
                                        }
                                        
                                        return;
                                        
                                    }
                                    
                                    // Other using statements become "with ... :" lines through
                                    // ConvertUsingStatement, with a UsingBlock pushed.
                                    ConvertUsingStatement(ref line);
                                    
                                    common.Copyright_LorriVik_g776(lines, lineIndex, false);
                                    
                                    ConditionalBlock usingBlock = new ConditionalBlock(BlockType.UsingBlock, LineScanner.Indentation(line));
                                    
                                    Blocks.Push(usingBlock);
                                }
                                else if (Blocks.Count > 0 && Blocks.Peek().Kind != BlockType.None && LineBlocks.OpensBlock(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex) && LogicHeaders.IsMethodHeader(line, "", out bool localFlag1, out bool localFlag2, out bool localFlag3))
                                {
                                    ConversionNotes.Add(IssueID.LocalFunction);
                                    
                                    LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
                                    
                                    isLocalFunction = true;
                                    
                                    goto L14;
                                }
                                
                                // Deconstructions are written unchanged here.
                                if (LogicHeaders.IsDeconstruction(line))
                                {
                                    goto L14;
                                }
                                
                                // The TypeContext qualifier prefix, when present, is removed from
                                // names on the line.
                                string qualifierPrefix = TypeContext._g2258.Copyright_LorriVik_g811;
                                
                                if (qualifierPrefix.Length > 0)
                                {
                                    NamespacePrefixes.Remove(ref line, qualifierPrefix);
                                }
                                
                                // A query expression gets a note; the line is still converted.
                                if (IsLinqQuery(line) || LibraryConversion.ContainsLinqQuery(line))
                                {
                                    ConversionNotes.Add(IssueID.NoEquivalentToLINQQueries);
                                }
                                
                                // A goto statement (the _g505 keyword resource) gets a note and
                                // the line is written unchanged.
                                if (LineScanner.IndexOfWord(line, AstConversionResources._g505, 0, true) > -1)
                                {
                                    //goto statement
                                    ConversionNotes.Add(IssueID.NoGoto);
                                    goto L14;
                                }
                                
                                // Event subscriptions and removals get a note and are written
                                // unchanged. Inside InitializeComponent they are detected with
                                // that flag set.
                                if (LogicHeaders.IsEventSubscription(line, EventSubscriptionKind.AddHandlerStatement, isInInitializeComponent) || LogicHeaders.IsEventSubscription(line, EventSubscriptionKind.RemoveHandlerStatement, isInInitializeComponent))
                                {
                                    ConversionNotes.Add(IssueID.EventWireups);
                                    goto L14;
                                }
                                
                                // Ref and out parameters of the current method are read through
                                // their value fields in every statement.
                                ReplaceRefParameters(ref line, _g2344);
                                
                                ReplaceOutParameters(ref line, _g2345);
                                
                                ConvertNewExpressionCalls(ref line, lines, lineIndex);
                                
                                ConvertCasts(ref line, lines, ref currentIndex);
                                
                            }
                            
                            // Every kind except None (and the kinds that left earlier) goes
                            // through the using-directive step, with isDeclaration.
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
                            
                            // An unsigned-shift note and a throw-expression check for statements
                            // and fields.
                            if (lineType == LogicalLineKind.None || lineType == LogicalLineKind.FieldDeclaration)
                            {
                                CheckUnsignedRightShift(ref line);
                                
                                LogicHeaders.CheckForThrowExpression(line);
                            }
                            
                            if (lineType == LogicalLineKind.None || lineType == LogicalLineKind.FieldDeclaration)
                            {
                                int defaultIndex = -1;
                                
                                // Each "default(T)" with a single type argument is replaced by its
                                // Python default value, covering the keyword through the closing
                                // parenthesis. Example: keyword at 4 and ')' at 15 replaces 1 + 15
                                // - 4 = 12 characters. The search resumes one character past the
                                // start.
                                while ((defaultIndex = LineScanner.IndexOfWord(line, AstConversionResources._g492 + "(", defaultIndex + 1, true)) > -1)
                                {
                                    if (AppCore._g63)
                                    {
                                        return;
                                    }
                                    
                                    int defaultOpenParen = line.IndexOf('(', defaultIndex);
                                    
                                    int defaultCloseParen = BracketMatcher.FindClose(line, defaultOpenParen);
                                    
                                    if (defaultCloseParen > -1)
                                    {
                                        string defaultTypeName = BracketMatcher.TrimmedContents(line, defaultOpenParen, defaultCloseParen);
                                        
                                        if (defaultTypeName.Length > 0 && LineScanner.SplitOutsideLiterals(defaultTypeName, ',', false).Count == 1)
                                        {
                                            string defaultValue = PythonTypeLookup.DefaultValueFor(defaultTypeName, "", false);
                                            
                                            line = StringExtensions.ReplaceRange(line, defaultIndex, 1 + defaultCloseParen - defaultIndex, defaultValue);
                                        }
                                        
                                    }
                                    
                                }
                                
                                // A declaration with assignment may be split across lines here.
                                // When that happens, the do-while pop is cancelled for this line.
                                if (PropertyConversion.TrySplitDeclarationAssignment(ref line, lines, lineIndex, ref currentIndex, isDeclaration))
                                {
                                    closeDoWhile = false;
                                }
                                
                                // is expressions, logical operators and array initializers come
                                // before the symbol-table member steps, which then see the
                                // rewritten text.
                                ConvertIsOperator(ref line, output, lines, lineIndex);
                                
                                Operators.ManuallyConvertLogicalExpressions(ref line, lines, ref currentIndex);
                                
                                CSToPyLogic.ConvertArrayInitializers(ref line);
                                
                                string currentClassName = TypeContext._g2258._g1605();
                                
                                // The symbol table's member conversions run in a fixed order. Each
                                // may write extra lines to output or insert lines, moving
                                // currentIndex.
                                UserSymbolTable._g2258._g2505(ref line, output, currentClassName, false, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                UserSymbolTable._g2258.Copyright_LorriVik_g2506(ref line, output, currentClassName, false, lines, lineIndex, ref currentIndex, isDeclaration, this);
                                
                                UserSymbolTable._g2258._g2507(ref line, output, lines, ref currentIndex, isDeclaration, this);
                                
                                UserSymbolTable._g2258._g2508(ref line, output, currentClassName, lines, ref currentIndex, isDeclaration, this);
                                
                                if (LineScanner.IndexOfWord(line, "stackalloc", 0, true) > -1)
                                {
                                    ConversionNotes.Add(IssueID.StackAlloc);
                                }
                                
                                // Named arguments are converted. skipMemberCalls then stops the
                                // library member-call conversion for this line.
                                CSToPyLogic.ConvertNamedArguments(ref line, out bool skipMemberCalls);
                                
                                // When the ?? conversion inserted lines, the line is not written:
                                // the inserted C# lines replace it and are converted in turn.
                                ConvertNullCoalescing(ref line, output, lines, lineIndex, out bool linesInserted);
                                
                                if (linesInserted)
                                {
                                    //suppress other changes
                                    return;
                                }
                                
                                // Library member conversions run only when the line has a call or
                                // a member access.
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
                                
                                // Statements only: a further symbol-table step, then increments
                                // and decrements. On a do-while tail these may leave a deferred
                                // statement to write after the line.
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
                                
                                // Runs after the ?? conversion, which leaves C# conditional
                                // expressions.
                                common.TernaryCorrection(ref line);
                                
                                AddImplicitArrayType(ref line);
                                
                                LibraryConversion.ConvertParseMethods(ref line);
                                
                            }
                            
                            // Ref and out arguments are converted for every remaining kind,
                            // headers included.
                            ConvertRefOutArguments(ref line, output, lines, ref currentIndex);
                            
                            if (lineType == LogicalLineKind.None)
                            {
                                ConvertTryParseCalls(ref line);
                            }
                            
                            if (lineType == LogicalLineKind.None)
                            {
                                // The symbol table's per-statement step _g2502 runs only for
                                // top-level lines.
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
                            
                            // Kept aliases are applied again after conversion, and
                            // NamingConventions._g1339 renames on the final text.
                            CSToPyLogic._g1020(ref line, usingAliases);
                            NamingConventions._g1339(ref line);
                            
                            // Casts, object creation and angle brackets come last, after the
                            // symbol-table steps have read the typed C# forms.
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
                                
                                // The math import is required when some "math." word on the line
                                // is not "math.pow(". The loop stops at the first such use, so a
                                // line using only math.pow adds no import.
                                while ((mathIndex = LineScanner.IndexOfWord(line, "math.", mathIndex + 1, true)) > -1)
                                {
                                    if (! LineScanner.OccursAt(line, mathIndex, "math.pow(", false, true))
                                    {
                                        RequiredImports.RequireMath();
                                        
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
            
            // Output stage, also reached by every goto L14. The type hint goes before the first
            // '=': with hint H, "a = b" gives "a" + H + " = b". Without '=', the hint is appended.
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
            
            // Notes collected for this line are written before the line itself.
            if (! isNested)
            {
                ConversionNotes.AppendTo(output);
            }
            
            if (isLocalFunction && attributes.Length > 0)
            {
                output.Append("\r\n" + LineComments.CommentOut(LineScanner.Indentation(LineState._g28) + attributes));
            }
            
            // All trailing semicolons are dropped. A line break is added only when output already
            // holds text, so the first output line has none.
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
                output.Append(" " + LineComments.Marker + trailingComment);
            }
            
            // After a do-while tail: first the statement deferred by the increment conversion,
            // converted and given the tail's indentation, then every queued trailing line, after
            // which the queue is emptied.
            if (isDoWhileTail)
            {
                if (deferredStatement.Length > 0)
                {
                    string deferredLine = LineScanner.Indentation(line) + StatementConverter.Convert(deferredStatement, true, null, false).TrimStart();
                    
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
            
            // The DoWhileBlock is popped without requiring a brace state, and the symbol table is
            // told that the scope one deeper than the remaining blocks has ended.
            if (closeDoWhile && Blocks.Count > 0)
            {
                PopBlock(lines, lineIndex, false, out bool poppedClass, out bool poppedStruct, out bool poppedMethod, out bool poppedEnum, out bool poppedInterface, out bool poppedNamespace);
                UserSymbolTable._g2258._g467(Blocks.Count + 1);
            }
            
        }
        catch (System.Exception ex)
        {
            // Any exception while converting this line is reported through the notes into output,
            // together with whatever was already written.
            ConversionNotes.AppendException(output, isNested, ex);
        }
        
    }
    private void ConvertMethodHeader(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, out bool stopProcessing, out bool skipToOutput)
    {
        stopProcessing = false;
        skipToOutput = false;
        
        // The _g498 keyword resource is removed before the header is read.
        line = LineScanner.ReplaceWord(line, AstConversionResources._g498 + " ", "", false, true);
        
        _g2339 = true;
        
        isStaticMethod = LineScanner.IndexOfWord(line, AstConversionResources.Copyright_LorriVik_g376, 0, true) > -1;
        
        BlockType blockType;
        
        string methodName = LogicHeaders._g1079(line, out bool methodFlag, out string unusedNameSuffix);
        
        int parameterCount;
        int unusedCount;
        bool unusedFlag;
        System.Collections.Generic.List<Parameter> parameterInfos;
        // Parameter count and details come from the symbol table; the count is used for the final
        // method rename.
        UserSymbolTable._g2258._g2509(line, false, out parameterCount, out unusedCount, out unusedFlag, out parameterInfos);
        
        // A '~' marks a finalizer, which becomes "def finalizer(self):" with a MethodBlock and
        // needs no further header processing.
        if (LineScanner.IndexOf(line, '~', 0) > -1)
        {
            blockType = BlockType.MethodBlock;
            line = LineScanner.Indentation(line) + "def finalizer(self):";
            
            Blocks.Push(new ConditionalBlock(blockType, LineScanner.Indentation(line)));
            
            common.Copyright_LorriVik_g776(lines, lineIndex, false);
            
            skipToOutput = true;
            return;
        }
        
        // The method is recorded in TypeContext and its type parameters become type-hint names
        // before the header is converted.
        TypeContext._g2258._g1618(line);
        
        common.AddTypeHintsFromLocalMethods(Copyright_LorriVik_g2341);
        
        MemberHeaderConverter.ConvertHeader(ref line, methodName, TypeContext._g2258._g1605(), false, false, false, false, false, out blockType, output, lines, lineIndex, true, out TypeSplit returnType, methodFlag, this, false);
        
        if (returnType != null)
        {
            currentReturnTypeName = returnType._g365 + returnType.TypeArguments + returnType.Copyright_LorriVik_g386;
        }
        
        // A name the symbol table counts more than once is overloaded and gets a note; properties
        // are excluded.
        if (blockType != BlockType.PropertyBlock && methodName.Length > 0 && UserSymbolTable._g2258._g1687(methodName) > 1)
        {
            ConversionNotes.Add(IssueID.MethodOverloads);
        }
        
        line = LineScanner.ReplaceWord(line, "override ", "", false, true);
        line = LineScanner.ReplaceWord(line, "sealed ", "", false, true);
        
        // A property header ends method-body mode at once, since the property's own lines are not
        // a method body.
        if (blockType == BlockType.PropertyBlock)
        {
            _g2339 = false;
            
            stopProcessing = true;
            return;
        }
        
        // Only real methods get a return-type converter for their return statements.
        if (returnType != null && blockType == BlockType.MethodBlock)
        {
            currentReturnType = new TypeCast(returnType._g365, returnType.TypeArguments, returnType.Copyright_LorriVik_g386);
        }
        else
        {
            currentReturnType = null;
        }
        
        bool isMainMethod = false;
        
        // Main is detected from the original line: static void or int Main taking nothing or one
        // array parameter. When the option is on, the helper text that calls main is added with
        // that parameter count.
        if (isStaticMethod && methodName == "Main")
        {
            string originalLine = LineState._g28;
            
            if (LineScanner.IndexOfWord(originalLine, "static void Main(", 0, true) > -1 || LineScanner.IndexOfWord(originalLine, "static int Main(", 0, true) > -1)
            {
                int mainParenIndex = originalLine.IndexOf('(');
                
                if (BracketMatcher.FindClose(originalLine, mainParenIndex) > -1)
                {
                    string mainParameters = BracketMatcher.TrimmedContents(originalLine, mainParenIndex);
                    
                    if (mainParameters.Length > 0)
                    {
                        int mainParameterCount = LineScanner.SplitOutsideLiterals(mainParameters, ',', false).Count;
                        
                        if (mainParameterCount == 1 && mainParameters.Contains("[]"))
                        {
                            isMainMethod = true;
                            
                            if (Options._g2469._g2474)
                            {
                                HelperFunctions.AddMainFunctionText(mainParameterCount);
                            }
                            
                        }
                        
                    }
                    else
                    {
                        isMainMethod = true;
                        
                        if (Options._g2469._g2474)
                        {
                            HelperFunctions.AddMainFunctionText(0);
                        }
                        
                    }
                    
                }
                
            }
            
        }
        
        common.AddTypeHintsFromLocalMethods(TypeVarNames);
        
        // The symbol table may rename the method. A non-None reason is recorded with _g2530. Main
        // is never renamed here.
        if (! isMainMethod && blockType != BlockType.PropertyBlock && UserSymbolTable._g2258._g1684(out string newName, out RenameReason renameKind))
        {
            if (renameKind != RenameReason.None)
            {
                UserSymbolTable._g2258._g2530(methodName, renameKind);
            }
            
            line = LineScanner.ReplaceWord(line, methodName, newName, false, true);
            
            methodName = newName;
        }
        
        // Methods with ref or out parameters need the matching helper text.
        if (_g2344.Count > 0)
        {
            HelperFunctions.DetermineIfHelperTextNeeded(HelperNames.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            HelperFunctions.DetermineIfHelperTextNeeded(HelperNames.OutObject);
        }
        
        // The block is pushed with the converted header's indentation, so statements and the
        // closing brace pair with it.
        Blocks.Push(new ConditionalBlock(blockType, LineScanner.Indentation(line)));
        
        if (LineScanner.EndsAt(line, line.Length - 1, "InitializeComponent()", true, true) && LineScanner.IndexOfWord(line.Trim(), AstConversionResources._g537, 0, true) > -1)
        {
            isInInitializeComponent = true;
        }
        
        // Static methods get an "@staticmethod" line written before the header, and lose "static
        // "; instance methods get "self" as the first parameter.
        if (isStaticMethod)
        {
            output.Append("\r\n" + LineScanner.Indentation(line) + "@staticmethod");
            
            line = LineScanner.ReplaceWord(line, "static ", "", false, true);
        }
        else
        {
            int selfIndex = line.IndexOf('(');
            
            if (selfIndex > -1)
            {
                if (LineScanner.NextNonSpaceChar(line, selfIndex + 1) == ')')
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
        
        // Runs after self is inserted. The not-static flag is passed, so instance methods count
        // the extra parameter.
        TypeAndMemberReplacements.RenameReplacedMethod(ref line, ref methodName, parameterCount, ! isStaticMethod);
        
    }
    /// <summary>
    /// Converts a constructor header. A static constructor becomes "_static_initializer", called
    /// once after its method ends. An instance constructor becomes "__init__", and the type's
    /// instance-field initializers are inserted into its body or called through a generated method.
    /// </summary>
    private void ConvertConstructorHeader(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, out bool skipToOutput)
    {
        skipToOutput = false;
        
        line = LineScanner.ReplaceWord(line, AstConversionResources._g498 + " ", "", false, true);
        
        _g2339 = true;
        
        isStaticMethod = LineScanner.IndexOfWord(line, AstConversionResources.Copyright_LorriVik_g376, 0, true) > -1;
        
        // Constructors have no return type to convert.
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
            HelperFunctions.DetermineIfHelperTextNeeded(HelperNames.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            HelperFunctions.DetermineIfHelperTextNeeded(HelperNames.OutObject);
        }
        
        Blocks.Push(new ConditionalBlock(blockType, LineScanner.Indentation(line)));
        
        // Static constructor: flag the initializer call for EndMethod, write "@staticmethod" and
        // replace the header.
        if (isStaticMethod)
        {
            hasStaticInitializer = true;
            
            output.Append("\r\n" + LineScanner.Indentation(line) + "@staticmethod");
            
            line = LineScanner.Indentation(line) + "def _static_initializer():";
            
            common.Copyright_LorriVik_g776(lines, lineIndex, false);
            
            skipToOutput = true;
            return;
        }
        
        // Field initializers are placed only when the next code line is '{'. Indentation drops one
        // unit when the TypeContext count also tested in InsertDefaultConstructor is positive.
        int braceIndex = LineExpressions.NextCodeLine(lines, lineIndex + 1);
        
        if (braceIndex > -1 && LineScanner.OccursAt(lines[braceIndex], 0, '{', true))
        {
            string indent = LineScanner.Indentation(line);
            
            if (TypeContext._g2258.Copyright_LorriVik_g1601 > 0 && indent.Length > OutputText.Indent.Length)
            {
                indent = indent.Substring(OutputText.Indent.Length);
            }
            
            ConvertedTypeDetails constructors = UserSymbolTable._g2258.Copyright_LorriVik_g1651;
            
            if (constructors != null && constructors.HasInstanceFields)
            {
                // With one constructor, the field initializations go straight into its body. With
                // several, each constructor calls the shared initializer method that
                // InsertDefaultConstructor created at the type header.
                if (constructors.ReferenceCount == 1)
                {
                    constructors.InsertConstructorInstanceFields(lines, ref braceIndex, indent);
                }
                else if (constructors.ReferenceCount > 1)
                {
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "this." + OutputText.FieldInitializerMethod + "();");
                }
                
            }
            
        }
        
        if (isStaticMethod)
        {
            line = LineScanner.ReplaceWord(line, "static ", "", false, true);
        }
        else
        {
            // The header's name is replaced by "__init__": the class name when one is current,
            // otherwise the header's name. A note is added when the type has more than one
            // constructor.
            if (className.Length > 0)
            {
                ConvertedTypeDetails classConstructors = UserSymbolTable._g2258.Copyright_LorriVik_g1651;
                
                if (classConstructors != null && classConstructors.ReferenceCount > 1)
                {
                    ConversionNotes.Add(IssueID.MultipleConstructors);
                }
                
                line = LineScanner.ReplaceWord(line, className, "__init__", false, true);
            }
            else
            {
                line = LineScanner.ReplaceWord(line, constructorName, "__init__", false, true);
            }
            
            int selfIndex = line.IndexOf('(');
            
            if (selfIndex > -1)
            {
                if (LineScanner.NextNonSpaceChar(line, selfIndex + 1) == ')')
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
    /// <summary>
    /// Converts an operator header into a static method with an OperatorBlock. The block kind is
    /// fixed whatever kind the header conversion reports, so its closing brace ends a method.
    /// </summary>
    private void ConvertOperatorHeader(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        _g2339 = true;
        
        isStaticMethod = true;
        
        currentReturnTypeName = null;
        
        currentReturnType = null;
        
        line = LineScanner.ReplaceWord(line, AstConversionResources._g498 + " ", "", false, true);
        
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
            HelperFunctions.DetermineIfHelperTextNeeded(HelperNames.RefObject);
        }
        
        if (_g2345.Count > 0)
        {
            HelperFunctions.DetermineIfHelperTextNeeded(HelperNames.OutObject);
        }
        
        Blocks.Push(new ConditionalBlock(BlockType.OperatorBlock, LineScanner.Indentation(line)));
        
        output.Append("\r\n" + LineScanner.Indentation(line) + "@staticmethod");
        line = LineScanner.ReplaceWord(line, "static ", "", false, true);
        
        common.Copyright_LorriVik_g776(lines, lineIndex, false);
        
    }
    /// <summary>
    /// Turns a preprocessor line into a comment at its indentation: indentation + marker + trimmed
    /// text. #else, #elif and #endif get no note. Region lines depend on the option: RemoveRegion
    /// drops them, Default notes them, any other mode only comments them. All other directives get
    /// a note.
    /// </summary>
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
                    ConversionNotes.Add(IssueID.NoPreprocessor);
                }
                
            }
            else
            {
                ConversionNotes.Add(IssueID.NoPreprocessor);
            }
            
        }
        
        line = LineScanner.Indentation(line) + LineComments.Marker + line.Trim();
    }
    /// <summary>
    /// Handles braces and keyword-only lines. isBlockStatement: the line was one of these.
    /// finished: the line produced its own output or must produce none. A block statement that is
    /// not finished is written by ConvertLine as it now stands.
    /// </summary>
    private void ConvertBlockStatement(ref string line, out bool isBlockStatement, out bool finished, bool isNested, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, ref string trailingComment)
    {
        finished = false;
        
        LogicHeaders.ParseBlockKeyword(line, isInEnum, out isBlockStatement, out bool isTry, out bool isCatchAll, out bool isFinally, out bool isElse, out bool isDo, out bool isChecked, out bool isUnchecked, out bool isUnsafe, out bool isOpeningBrace, out bool isClosingBrace, out bool isBreak, out bool needsBlockSuffix);
        
        if (isBlockStatement)
        {
            line = line.TrimEnd();
            
            // Each '{' is paired with a stack entry. A header that left its block waiting for a
            // type is switched to waiting for the closing brace; otherwise an UnknownBlock is
            // pushed. The brace line writes nothing.
            if (isOpeningBrace)
            {
                ConditionalBlock topBlock;
                
                if (Blocks.Count > 0)
                {
                    topBlock = Blocks.Peek();
                }
                else
                {
                    topBlock = new ConditionalBlock(BlockType.UnknownBlock, "");
                }
                
                if (Blocks.Count == 0 || topBlock.State != BlockState.WaitingForBlockType)
                {
                    Blocks.Push(new ConditionalBlock(BlockType.UnknownBlock, BlockState.WaitingForClosingBrace, LineScanner.Indentation(line)));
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
                if (Blocks.Count > 0)
                {
                    // Closing a switch also pops its SwitchConversion, keeping the two stacks
                    // aligned.
                    if (Blocks.Peek().Kind == BlockType.SwitchBlock && Switches.Count > 0)
                    {
                        Switches.Pop();
                    }
                    
                    // Flags from the popped block drive the cleanup: enum state reset, method end,
                    // namespace exit, type end. The block then writes its closing text.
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
                        ConversionNotes.AppendTo(output);
                    }
                    
                    if (closedBlock != null)
                    {
                        closedBlock.AppendLine(line, output, _g2339, ref trailingComment);
                    }
                    
                    // The symbol table is told that the scope one deeper than the remaining blocks
                    // has ended.
                    UserSymbolTable._g2258._g467(Blocks.Count + 1);
                    
                    
                    finished = true;
                    return;
                }
                
                // A '}' with no open block ends no scope in the stacks; it is written as it is.
                UserSymbolTable._g2258._g467(Blocks.Count + 1);
                
                return;
            }
            
            if (isElse)
            {
                line = line + ":";
                
                common.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                Blocks.Push(new ConditionalBlock(BlockType.ElseBlock, LineScanner.Indentation(line)));
                
                return;
            }
            else if (isBreak)
            {
                // Stack.ToArray lists the top first. A break directly inside a switch, or inside a
                // None-kind block directly within one, writes nothing. Any other break is written.
                ConditionalBlock[] blocks = Blocks.ToArray();
                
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
                // The innermost loop block's Prefix text, when it has any, is written before the
                // statement; ConvertLine still writes the statement.
                ConditionalBlock suffixBlock = FindResourceBlock();

                if (suffixBlock != null && suffixBlock.Prefix.Length > 0)
                {
                    output.Append("\r\n" + LineScanner.Indentation(line) + suffixBlock.Prefix.TrimStart());
                    return;
                }
                
            }
            else if (isTry)
            {
                _g2339 = true;
                line = line + ":";
                
                common.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                Blocks.Push(new ConditionalBlock(BlockType.TryBlock, LineScanner.Indentation(line)));
                
                return;
            }
            else if (isCatchAll)
            {
                // A catch without a parenthesized type becomes a bare except.
                line = LineScanner.Indentation(line) + "except:";
                
                common.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                Blocks.Push(new ConditionalBlock(BlockType.CatchBlock, LineScanner.Indentation(line)));
                
                return;
            }
            else if (isFinally)
            {
                line = line + ":";
                
                common.Copyright_LorriVik_g776(lines, lineIndex, false);
                
                Blocks.Push(new ConditionalBlock(BlockType.FinallyBlock, LineScanner.Indentation(line)));
                
                return;
            }
            else if (isDo)
            {
                // do: braces added, the depth raised, a True loop flag written before the loop,
                // and the header turned into a while on that flag. The tail later assigns the real
                // condition.
                _g2339 = true;
                LineBlocks.AddBraces(lines, lineIndex);
                
                ++doWhileDepth;
                
                string indent = LineScanner.Indentation(line);
                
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
                
                Blocks.Push(new ConditionalBlock(BlockType.DoWhileBlock, LineScanner.Indentation(line)));
                
                return;
            }
            else if (isChecked)
            {
                // checked and unchecked blocks are kept with a note; their block is pushed so the
                // braces pair.
                _g2339 = true;
                
                Blocks.Push(new ConditionalBlock(BlockType.CheckedBlock, LineScanner.Indentation(line)));
                
                ConversionNotes.Add(IssueID.NoCheckedBlocks);
                
                return;
            }
            else if (isUnchecked)
            {
                _g2339 = true;
                
                Blocks.Push(new ConditionalBlock(BlockType.UncheckedBlock, LineScanner.Indentation(line)));
                
                ConversionNotes.Add(IssueID.NoUncheckedBlocks);
                
                return;
            }
            else if (isUnsafe)
            {
                // unsafe blocks are commented out with their body.
                _g2339 = true;
                
                ConversionNotes.Add(IssueID.CSharpUnsafeCode);
                
                LineBlocks.CommentOutBlock(ref line, lines, lineIndex);
            }
            
        }
        
    }
    /// <summary>
    /// Converts the parameter lists of lambdas written "(...) =&gt;" with a body on the same line.
    /// Parameters declared ref or out are read through their value fields in the body. The body is
    /// rewritten before the parameters because it lies after them, so openParen and closeParen stay
    /// valid.
    /// </summary>
    private void ConvertLambdaParameters(ref string line)
    {
        int arrowIndex = -1;
        
        while ((arrowIndex = LineScanner.IndexOf(line, "=>", arrowIndex + 1, true)) > 0)
        {
            if (AppCore._g63)
            {
                return;
            }

            if (LineScanner.PreviousNonSpaceChar(line, arrowIndex - 1) == ')')
            {
                int closeParen = line.LastIndexOf(')', arrowIndex - 1);
                
                int openParen = BracketMatcher.FindOpen(line, closeParen);
                
                if (openParen > -1)
                {
                    string parameters = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                    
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
                        
                        // The arrow moves by the length change of the parameter text, so the next
                        // search starts just past this arrow.
                        arrowIndex = arrowIndex + converted.Length - parameters.Length;
                    }
                    
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Resets all per-method state when a method, constructor or operator block closes: body flag,
    /// static flag, return type, temporary counts and ref/out names. A pending static initializer
    /// call is written one indentation unit out from the closing line.
    /// </summary>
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
            output.Append("\r\n\r\n" + LineScanner.Outdent(LineScanner.Indentation(line), OutputText.Indent.Length) + "_static_initializer()");
            
            hasStaticInitializer = false;
        }
        
        GlobalState._g9();
    }
    /// <summary>
    /// True when "from" begins a query: it is followed by something other than '(', '.' or '{', and
    /// the symbol table knows no member or variable called from in any of its four lookups.
    /// Example: "from x in xs" is true, "from.Length" is false.
    /// </summary>
    private bool IsLinqQuery(string line)
    {
        int fromIndex = LineScanner.IndexOfWord(line, "from", 0, true);
        
        if (fromIndex > -1)
        {
            int afterIndex = fromIndex + "from".Length;
            
            if (afterIndex < line.Length)
            {
                char nextChar = LineScanner.NextNonSpaceChar(line, afterIndex);
                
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
    /// <summary>
    /// At a class or struct header with instance fields and '{' on the next code line, inserts C#
    /// text after the brace. With no constructor, a public parameterless constructor holding the
    /// field initializations. With several, a method named FieldInitializerMethod that each
    /// constructor calls. With exactly one, nothing: ConvertConstructorHeader places the fields in
    /// it.
    /// </summary>
    private void InsertDefaultConstructor(string line, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        ConvertedTypeDetails constructors = UserSymbolTable._g2258.Copyright_LorriVik_g1651;
        
        if (constructors != null && constructors.HasInstanceFields)
        {
            int braceIndex = LineExpressions.NextCodeLine(lines, lineIndex + 1);
            
            if (braceIndex > -1 && LineScanner.OccursAt(lines[braceIndex], 0, '{', true))
            {
                string indent = LineScanner.Indentation(line) + OutputText.Indent;
                
                if (TypeContext._g2258.Copyright_LorriVik_g1601 > 0 && indent.Length > OutputText.Indent.Length)
                {
                    indent = indent.Substring(OutputText.Indent.Length);
                }
                
                if (constructors.ReferenceCount == 0)
                //default constructor
                {
                    // Each insert first advances braceIndex, so the lines come out in order after
                    // the brace. The closing '}' is inserted after the field lines.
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
                    lines.Insert(braceIndex, indent + "public void " + OutputText.FieldInitializerMethod + "()");
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "{");
                    
                    constructors.InsertConstructorInstanceFields(lines, ref braceIndex, indent);
                    
                    braceIndex++;
                    lines.Insert(braceIndex, indent + "}");
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Adds a note at the first "&gt;&gt;&gt;" that is not the end of a type-argument list, such as
    /// nested generics; one note per line at most.
    /// </summary>
    private void CheckUnsignedRightShift(ref string line)
    {
        int shiftIndex = -1;
        
        while ((shiftIndex = LineScanner.IndexOf(line, ">>>", shiftIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            if (BracketMatcher.FindTypeArgumentsOpen(line, shiftIndex + 2) <= -1)
            {
                ConversionNotes.Add(IssueID.UnsignedRightShift);
                return;
            }
            
        }
        
    }
    /// <summary>
    /// Converts a catch header. "catch (T e)" registers e with type T at the current depth and
    /// becomes "except T as e:". "catch (T)" becomes "except T:". A when or if filter on the next
    /// code line is joined to the header and that line is marked "ignore", with a note; the header
    /// is then not rewritten.
    /// </summary>
    private void ConvertCatchHeader(ref string line, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        int parenIndex = line.IndexOf('(');
        
        if (parenIndex > -1)
        {
            string exceptionDeclaration = BracketMatcher.TrimmedContents(line, parenIndex);
            
            if (exceptionDeclaration.Contains(' '))
            {
                string variableName = IdentifierScanning.IdentifierBefore(exceptionDeclaration, -1);
                
                int spaceIndex = exceptionDeclaration.LastIndexOf(' ');
                
                string typeName;
                string typeArguments;
                string arraySuffix;
                LineExpressions.SplitType(exceptionDeclaration.Substring(0, spaceIndex).TrimEnd(), out typeName, out typeArguments, out arraySuffix);
                
                UserSymbolTable._g2258._g2513(variableName, typeArguments, arraySuffix, false, typeName, false, Blocks.Count);
                
                int nextIndex = LineExpressions.NextCodeLineIndex(lines, lineIndex + 1, true);
                
                if (nextIndex > -1)
                {
                    string nextLine = lines[nextIndex].Trim();
                    
                    if (LineScanner.OccursAt(nextLine, 0, "when (", true, true) || LineScanner.OccursAt(nextLine, 0, "when(", true, true) || ControlStatements.IsIfHeader(nextLine))
                    {
                        line = line + " " + nextLine;
                        
                        ConversionNotes.Add(IssueID.CatchFilter);
                        
                        lines[nextIndex] = "ignore";
                        return;
                    }
                    
                }
                
                line = LineScanner.Indentation(line) + "except " + UserSymbolTable._g2258.PythonTypeReference(typeName) + " as " + variableName + ":";
                return;
            }
            
            line = LineScanner.Indentation(line) + "except " + UserSymbolTable._g2258.PythonTypeReference(exceptionDeclaration) + ":";
        }
        
    }
    /// <summary>
    /// Rewrites ref and out arguments, out first. A keyword counts when it starts an argument
    /// inside a call's parentheses. Arguments whose variable type is known go to
    /// Visitor.ProcessReferenceArgument, which may change the line or insert lines; the parenthesis
    /// positions are then found again. Unknown types stay and get one note per keyword.
    /// </summary>
    private void ConvertRefOutArguments(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, ref int lineIndex)
    {
        string[] keywords = new string[] {"out", "ref"};
        
        foreach (string keyword in keywords)
        {
            bool hasUnresolved = false;
            
            int keywordIndex = -1;
            
            while ((keywordIndex = LineScanner.IndexOfWord(line, keyword, keywordIndex + 1, true)) > -1)
            {
                if (AppCore._g63)
                {
                    return;
                }

                if (BracketMatcher.IsInside(line, keywordIndex, BracketType.Round))
                {
                    char previousChar = LineScanner.PreviousNonSpaceChar(line, keywordIndex - 1);
                    
                    if (previousChar == '(' || previousChar == ',')
                    {
                        int openParen = BracketMatcher.EnclosingOpen(line, keywordIndex, BracketType.Round);
                        
                        if (openParen > -1)
                        {
                            int closeParen = BracketMatcher.FindClose(line, openParen);
                            
                            if (closeParen > -1)
                            {
                                // The parentheses belong to a lambda's parameter list, not a call:
                                // a note and no rewrite.
                                if (closeParen + 1 < line.Length && LineScanner.OccursAt(line, closeParen + 1, "=>", true, true))
                                {
                                    ConversionNotes.Add(IssueID.UnresolvedKeywordInLambda, keyword);
                                }
                                else
                                {
                                    string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
                                    
                                    if (arguments.Length > 0)
                                    {
                                        System.Collections.Generic.List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                                        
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
                                                // Four characters are dropped: the keyword and its
                                                // space.
                                                string expression = argument.Substring(4);
                                                
                                                string variable = IdentifierScanning.QualifiedIdentifierAt(expression, 0);
                                                
                                                // A variable already rewritten as a ref or out
                                                // parameter (name plus its value-field suffix) is
                                                // looked up by its bare name.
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
                                                        openParen = BracketMatcher.EnclosingOpen(line, keywordIndex, BracketType.Round);
                                                        
                                                        if (openParen == -1)
                                                        {
                                                            return;
                                                        }
                                                        
                                                        closeParen = BracketMatcher.FindClose(line, openParen);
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
                    ConversionNotes.Add(IssueID.UnresolvedRefKeyword);
                }
                else if (keyword == "out")
                {
                    ConversionNotes.Add(IssueID.UnresolvedOutKeyword);
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Gives implicitly typed array creations an element type. The element type is inferred from
    /// the first initializer item. When that fails, it is taken from the type arguments of an
    /// enclosing generic call that builds or takes a sequence, else "Object". Nested braces such as
    /// "{ {1}, {2} }" are read from the innermost opening brace of the leading run.
    /// </summary>
    private void AddImplicitArrayType(ref string line)
    {
        line = LineScanner.ReplaceWord(line, AstConversionResources._g1377 + " [", AstConversionResources._g1377 + "[", true, true);
        
        int newIndex = -1;
        
        while ((newIndex = LineScanner.IndexOfWord(line, AstConversionResources._g1377 + "[", newIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeBracket = BracketMatcher.FindCloseAfterIndexGroups(line, newIndex + AstConversionResources.Copyright_LorriVik_g511.Length);
            
            if (closeBracket != -1 && LineScanner.NextNonSpaceChar(line, closeBracket + 1) == '{')
            {
                int braceIndex;
                
                for (int position = (braceIndex = LineScanner.IndexOf(line, '{', closeBracket)) + 1; position < line.Length; ++position)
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
                
                string initializer = BracketMatcher.TrimmedContents(line, braceIndex);
                
                if (initializer.Length > 0)
                {
                    string typeName;
                    string typeArguments;
                    string arraySuffix;
                    if (! ExpressionTypeInference._g164(LineScanner.SplitOutsideLiterals(initializer, ',', false)[0].Trim(), out typeName, out typeArguments, out arraySuffix, false, false))
                    {
                        if (StringExtensions.EndsWithOrdinal(StringExtensions.RemoveSpaces(line.Substring(0, newIndex)), ">("))
                        {
                            int closeAngle = line.LastIndexOf('>', newIndex);
                            
                            int openAngle = BracketMatcher.FindOpen(line, closeAngle);
                            
                            if (openAngle > -1)
                            {
                                string methodName = IdentifierScanning.QualifiedIdentifierBefore(line, openAngle - 1);
                                
                                if (LineExpressions.IsSequenceConstructedCollection(methodName) || LineExpressions.TakesSequenceOfTypeArgument(methodName))
                                {
                                    typeName = BracketMatcher.TrimmedContents(line, openAngle, closeAngle);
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
    /// <summary>
    /// Removes declarations from out arguments: "out int n" becomes "out n", and n is registered
    /// with type "int". In a control-statement header the block is already pushed, so the variable
    /// goes one level shallower. Only three-part arguments change; "out n" stays as it is.
    /// </summary>
    private void ConvertOutVariableDeclarations(ref string line)
    {
        int openParen = -1;
        
        while ((openParen = LineScanner.IndexOf(line, '(', openParen + 1)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeParen = BracketMatcher.FindClose(line, openParen);
            
            if (closeParen == -1)
            {
                return;
            }
            
            string arguments = BracketMatcher.TrimmedContents(line, openParen, closeParen);
            
            if (arguments.Length > 0)
            {
                bool changed = false;
                string result = "";
                System.Collections.Generic.List<string> argumentList = LineScanner.SplitOutsideLiterals(arguments, ',', false);
                
                for (int argumentIndex = 0; argumentIndex < argumentList.Count; argumentIndex++)
                {
                    if (argumentIndex > 0)
                    {
                        result += ", ";
                    }
                    
                    string argument = argumentList[argumentIndex].Trim();
                    
                    if (StringExtensions._g839(argument, AstConversionResources._g515 + " "))
                    {
                        System.Collections.Generic.List<string> parts = LineScanner.SplitOutsideLiterals(argument, ' ', false);
                        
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
                                depth = Blocks.Count - 1;
                            }
                            else
                            {
                                depth = Blocks.Count;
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
    /// <summary>
    /// Rewrites each "x as T". Followed by "!= null" it becomes "isinstance(x, T)"; otherwise the
    /// conditional "x if isinstance(x, T) else None", with T as the symbol table's Python
    /// reference. Example: "var s = o as Foo;" becomes "var s = o if isinstance(o, Foo) else
    /// None;". A space goes before the expression unless it follows '(', and after unless ';', ','
    /// or ')' follows.
    /// </summary>
    private void ConvertAsOperator(ref string line)
    {
        int asIndex = -1;
        
        while ((asIndex = LineScanner.IndexOfWord(line, "as", asIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            string expression = LineExpressions.OperandBefore(line, asIndex, Precedence.None).Trim();
            
            string typeName = LineExpressions.OperandAfter(line, asIndex + 2, Precedence.None).Trim();
            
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
    /// <summary>
    /// Looks at each "((" as a parenthesized cast. A cast to an identifier or dotted type name is
    /// rewritten through ExpressionTypeInfo._g2455 with the cast's range. The scan stops at the
    /// first unmatched parenthesis.
    /// </summary>
    private void ConvertCasts(ref string line, System.Collections.Generic.List<string> lines, ref int lineIndex)
    {
        if (line.IndexOf('(') == -1)
        {
            return;
        }
        
        int castIndex = -1;
        
        while ((castIndex = LineScanner.IndexOf(line, "((", castIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int closeParen = BracketMatcher.FindClose(line, castIndex);
            
            if (closeParen == -1)
            {
                break;
            }
            
            int castEnd;
            string castType;
            string castExpression;
            if (ControlStatements.IsCast(ref line, castIndex + 1, out castEnd, out castType, out castExpression))
            {
                int afterIndex = closeParen + 1;
                
                string typeName;
                string typeArguments;
                string arraySuffix;
                LineExpressions.SplitType(castType, out typeName, out typeArguments, out arraySuffix);
                
                if (typeName.Length > 0 && IdentifierScanning.IsIdentifierOrDottedName(typeName))
                {
                    ExpressionTypeInfo._g2455(new ExpressionTypeInfo(typeName, typeArguments, arraySuffix, new TypeOptions(), false), ref line, false, ref castIndex, ref afterIndex, "", lines, ref lineIndex, this);
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Turns a using statement into a with statement, one resource per comma-separated item. A bare
    /// name stays; "x = GetReader()" becomes "GetReader() as x"; a new expression stays; a typed
    /// declaration gives "value as name", taking the name after the type or after its closing
    /// '&gt;'. Example: "using (x = GetReader())" gives "with GetReader() as x:".
    /// </summary>
    private void ConvertUsingStatement(ref string line)
    {
        int parenIndex = line.IndexOf('(');
        
        if (parenIndex > -1)
        {
            string resources = "";
            
            System.Collections.Generic.List<string> declarations = LineScanner.SplitOutsideLiterals(BracketMatcher.TrimmedContents(line, parenIndex), ',', false);
            
            for (int declarationIndex = 0; declarationIndex < declarations.Count; declarationIndex++)
            {
                if (declarationIndex > 0)
                {
                    resources = resources + ", ";
                }
                
                string declaration = declarations[declarationIndex].Trim();
                
                string identifier = IdentifierScanning.QualifiedIdentifierAt(declaration, 0);
                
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
                else if (LineScanner.OccursAt(declaration, 0, AstConversionResources.Copyright_LorriVik_g511, false, true))
                {
                    resources = resources + declaration;
                }
                else
                {
                    string variableName;
                    
                    if (StringExtensions._g839(declaration, identifier + "<"))
                    {
                        int openAngle = declaration.IndexOf('<');
                        
                        int closeAngle = BracketMatcher.FindTypeArgumentsClose(declaration, openAngle);
                        
                        if (closeAngle > -1)
                        {
                            variableName = IdentifierScanning.IdentifierAt(declaration.Substring(closeAngle + 1), 0);
                            
                        }
                        else
                        {
                            variableName = "";
                        }
                        
                    }
                    else
                    {
                        variableName = IdentifierScanning.IdentifierAt(declaration.Substring(identifier.Length), 0);
                        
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
            
            line = LineScanner.Indentation(line) + "with " + resources + ":";
        }
        
    }
    /// <summary>
    /// Turns a foreach header into "for name in collection:". The collection is the text after "in"
    /// minus the closing parenthesis: "(var x in items)" gives "items". For var, the element type
    /// comes from the collection's type: array element, IEnumerable argument, KeyValuePair for
    /// dictionaries, char for strings, else the type of collection[0]. The variable is registered
    /// one block deeper.
    /// </summary>
    private void ConvertForEachHeader(ref string line)
    {
        int openParen = line.IndexOf('(');
        
        int closeParen = BracketMatcher.FindClose(line, openParen);
        
        string declaration = LogicHeaders.GetForEachVariablePart(line, openParen, out int inIndex);
        
        // Deconstructing foreach: the targets replace the declaration, the header's parentheses
        // are removed, the _g503 keyword becomes _g502, and ':' is added.
        if (LogicHeaders.IsDeconstruction(declaration + "=foo;"))
        {
            line = line.Substring(0, openParen + 1) + StatementConverter.DeconstructionTargets(declaration) + " " + line.Substring(inIndex);
            closeParen = BracketMatcher.FindClose(line, openParen);
            line = line.Remove(closeParen, 1);
            line = line.Remove(openParen, 1);
            line = LineScanner.ReplaceOutsideLiterals(line, AstConversionResources._g503, AstConversionResources._g502, false, true);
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
        if (VariableDeclarations.TryParse(declaration, false, out unusedDeclaration, out typeName, out arraySuffix, out variableNames, out unusedNames, out typeArguments, out isVar))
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
                    
                    line = LineScanner.ReplaceWord(line, "var", typeName, false, true);
                }
                else if (inferredTypeArguments.Length > 0 && (inferredType == "IEnumerable" || inferredType == "System.Collections.Generic.IEnumerable"))
                {
                    string elementType;
                    string elementTypeArguments;
                    string elementArraySuffix;
                    LineExpressions.SplitType(TypeArgumentLists.WithoutBrackets(inferredTypeArguments), out elementType, out elementTypeArguments, out elementArraySuffix);
                    typeName = elementType;
                    
                    typeArguments = elementTypeArguments;
                    
                    arraySuffix = elementArraySuffix;
                    
                    line = LineScanner.ReplaceWord(line, "var", elementType + elementTypeArguments + elementArraySuffix, false, true);
                }
                else if (inferredTypeArguments.Length > 0 && HelperMethodsDeclAndRef.kDictionaryDecl.Contains(inferredType))
                {
                    typeName = "KeyValuePair";
                    
                    typeArguments = inferredTypeArguments;
                    
                    line = LineScanner.ReplaceWord(line, "var", typeName + inferredTypeArguments, false, true);
                }
                else if (inferredTypeArguments.Length == 0 && ExpressionTypeInference.Copyright_LorriVik_g2101(inferredType) == DataType.String)
                {
                    typeName = "char";
                    
                    line = LineScanner.ReplaceWord(line, "var", typeName, false, true);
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
                        
                        line = LineScanner.ReplaceWord(line, "var", typeName + itemTypeArguments + itemArraySuffix, false, true);
                    }
                    
                }
                
            }
            
            UserSymbolTable._g2258._g2513(variableNames[0], typeArguments, arraySuffix, true, typeName, false, Blocks.Count + 1);
        }
        
        line = LineScanner.Indentation(line) + "for " + variableNames[0] + " in " + collection + ":";
        
    }
    /// <summary>
    /// Each parameter name, as a whole word, becomes name.&lt;RefArgValueFieldName&gt;. Example:
    /// "count" becomes "count.&lt;field&gt;".
    /// </summary>
    private void ReplaceRefParameters(ref string line, System.Collections.Generic.List<string> parameterNames)
    {
        foreach (string parameterName in parameterNames)
        {
            line = LineScanner.ReplaceWord(line, parameterName, parameterName + "." + HelperClasses.RefArgValueFieldName, true, true);
        }
        
    }
    private void ReplaceOutParameters(ref string line, System.Collections.Generic.List<string> parameterNames)
    {
        foreach (string parameterName in parameterNames)
        {
            line = LineScanner.ReplaceWord(line, parameterName, parameterName + "." + HelperClasses.OutArgValueFieldName, true, true);
        }
        
    }
    /// <summary>
    /// Rewrites each "a ?? b" into "a is not null ? a : b", left in C# conditional form for later
    /// steps. Spaces are added around "??" so the final replace finds "left ?? right". A call on
    /// the left is first assigned to a temporary, so it runs once, except in switch, do-while and
    /// other statements. The search starts at -2 so the first scan begins at index 0.
    /// </summary>
    private void ConvertNullCoalescing(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, out bool linesInserted)
    {
        linesInserted = false;
        
        int operatorIndex = -2;
        
        while ((operatorIndex = LineScanner.IndexOfToken(line, "??", operatorIndex + 2, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            string left = LineExpressions.OperandBefore(line, operatorIndex, Precedence.None).Trim();
            
            if (left.Length > 0)
            {
                string right = LineExpressions.OperandAfter(line, operatorIndex + 1, Precedence.None).Trim();
                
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
                    
                    if (LineExpressions.IsCompound(left))
                    {
                        leftExpression = "(" + left + ")";
                        
                    }
                    else
                    {
                        leftExpression = left;
                    }
                    
                    int leftStart = StringExtensions.LastIndexOfOrdinal(line, left, operatorIndex);
                    
                    BlockType enclosingBlock = LineExpressions.StatementKind(line);
                    
                    string tempName = "";
                    
                    // "x = a ?? throw ..." in a method body becomes C# lines inserted after this
                    // one: "if (a != null)", "x = a;", "else", the throw. A call result is stored
                    // in a temporary first. The line itself is then not written.
                    if (_g2339 && enclosingBlock == BlockType.None && StringExtensions._g839(right, "throw ") && leftStart > 0 && LineScanner.PreviousNonSpaceChar(line, leftStart - 1) == '=')
                    {
                        int equalsIndex = line.LastIndexOf('=', leftStart - 1);
                        
                        // A compound assignment such as "+=" is excluded: the character before '='
                        // must not be an operator character.
                        if (! LineExpressions.IsOperatorChar(LineScanner.PreviousNonSpaceChar(line, equalsIndex - 1)))
                        {
                            string target = line.Substring(0, equalsIndex).Trim();
                            
                            string indent = LineScanner.Indentation(line);
                            
                            if (left.EndsWith(')'))
                            {
                                string tempVariable = OutputText.NewTempVariable;
                                
                                lines.Insert(lineIndex + 1, indent + "var " + tempVariable + " = " + left + ";");
                                
                                lines.Insert(lineIndex + 2, indent + "if (" + tempVariable + " != null)");
                                
                                lines.Insert(lineIndex + 3, indent + OutputText.Indent + target + " = " + tempVariable + ";");
                                
                                lines.Insert(lineIndex + 4, indent + "else");
                                
                                lines.Insert(lineIndex + 5, indent + OutputText.Indent + right + ";");
                            }
                            else
                            {
                                lines.Insert(lineIndex + 1, indent + "if (" + left + " != null)");
                                
                                lines.Insert(lineIndex + 2, indent + OutputText.Indent + target + " = " + left + ";");
                                
                                lines.Insert(lineIndex + 3, indent + "else");
                                
                                lines.Insert(lineIndex + 4, indent + OutputText.Indent + right + ";");
                            }
                            
                            linesInserted = true;
                            return;
                        }
                        
                    }
                    
                    bool canHoist = enclosingBlock != BlockType.SwitchBlock && enclosingBlock != BlockType.DoWhileBlock && enclosingBlock != BlockType.OtherBlock;
                    
                    if (left.EndsWith(')') && BracketMatcher.FindOpen(left, left.Length - 1) != 0 && output != null && canHoist)
                    {
                        tempName = OutputText.NewTempVariable;
                        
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
                        
                        string convertedDeclaration = StatementConverter.Convert(declaration, _g2339, this, false);
                        
                        LineExpressions.Copyright_LorriVik_g1806(ref line, enclosingBlock, output, convertedDeclaration, lines, lineIndex, out bool unusedInserted, this, assignment, "");
                    }
                    
                    // Parenthesized when the left operand follows ':', as inside another
                    // conditional's else branch.
                    bool needsParens = leftStart > 0 && LineScanner.PreviousNonSpaceChar(line, leftStart - 1) == ':';
                    
                    string replacement;
                    if (tempName.Length > 0)
                    {
                        replacement = tempName + " is not null ? " + tempName + " : " + right;
                    }
                    else if (LineExpressions.IsCompound(leftExpression))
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
                    
                    line = LineScanner.ReplaceOutsideLiterals(line, left + " ?? " + right, replacement, false, true);
                    
                    continue;
                }
                
            }
            
            // A ?? without both operands gets a note and stops the scan.
            ConversionNotes.Add(IssueID.CoalesceOperator);
            return;
        }
        
    }
    /// <summary>
    /// Converts each "new" creation. Array creations become Python lists: with an initializer, its
    /// braces become brackets; without one, the list comes from BuildArrayInitializer. "new
    /// string(c, n)" becomes "c * n". Empty lists and dictionaries become "[]" and "{}", with
    /// initializers as literals. Other creations lose "new " and their type arguments.
    /// </summary>
    private void ConvertObjectCreation(ref string line)
    {
        int newIndex = -1;
        
        while ((newIndex = LineScanner.IndexOfWord(line, "new ", newIndex + 1, true)) > -1)
        {
            string rest = line.Substring(newIndex + "new ".Length);
            
            string typeName = IdentifierScanning.QualifiedIdentifierAt(rest, 0);
            
            if (typeName.Length != 0)
            {
                string typeArguments = "";
                
                // Type arguments are cut from the line and kept in typeArguments for the list and
                // dictionary literals.
                if (rest.StartsWith(typeName + "<") || rest.StartsWith(typeName + " <"))
                {
                    int openAngle = LineScanner.IndexOf(line, '<', newIndex);
                    
                    int closeAngle = BracketMatcher.FindTypeArgumentsClose(line, openAngle);
                    
                    if (closeAngle > -1)
                    {
                        typeArguments = TypeArgumentLists.WithoutBrackets(line.Substring(openAngle, 1 + closeAngle - openAngle));
                        
                        line = line.Substring(0, openAngle).TrimEnd() + line.Substring(closeAngle + 1).TrimStart();
                        
                        rest = line.Substring(newIndex + "new ".Length);
                    }
                    
                }
                
                if (rest.StartsWith(typeName + "[") || rest.StartsWith(typeName + " ["))
                {
                    int openBracket = line.IndexOf('[', newIndex);
                    
                    int closeBracket = BracketMatcher.FindCloseAfterIndexGroups(line, openBracket);
                    
                    if (LineScanner.NextNonSpaceChar(line, closeBracket + 1) == '{')
                    {
                        int openBrace = LineScanner.IndexOf(line, '{', closeBracket + 1);
                        
                        int closeBrace = BracketMatcher.FindClose(line, openBrace);
                        
                        if (closeBrace > -1)
                        {
                            string initializer = BracketMatcher.TrimmedContents(line, openBrace, closeBrace);
                            
                            if (! string.IsNullOrWhiteSpace(initializer))
                            {
                                int nestedBrace = -1;
                                
                                // Inner brace groups not preceded by ']' or an identifier become
                                // brackets: "{ {1, 2}, {3} }" gives "[[1, 2], [3]]".
                                while ((nestedBrace = LineScanner.IndexOf(initializer, '{', nestedBrace + 1)) > -1)
                                {
                                    char previousChar = LineScanner.PreviousNonSpaceChar(initializer, nestedBrace - 1);
                                    
                                    if (previousChar != ']' && ! IdentifierScanning.IsIdentifierChar(previousChar))
                                    {
                                        int nestedClose = BracketMatcher.FindClose(initializer, nestedBrace);
                                        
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
                        
                        // Everything from "new" up to the converted initializer is removed, and a
                        // "list(...)" that wrapped the creation is unwrapped.
                        line = line.Remove(newIndex, openBrace - newIndex);
                        
                        if (LineScanner.EndsAt(line, newIndex - 1, "list(", true, true))
                        {
                            int listParen = line.LastIndexOf('(', newIndex);
                            
                            int listClose = BracketMatcher.FindClose(line, listParen);
                            
                            if (listClose > -1)
                            {
                                int listIndex = StringExtensions.LastIndexOfOrdinal(line, "list", newIndex);
                                
                                line = line.Remove(listClose, 1);
                                
                                line = line.Remove(listIndex, "list(".Length);
                            }
                            
                        }
                        
                        LineScanner.CollapseWhiteSpace(ref line);
                        line = LineScanner.ReplaceOutsideLiterals(line, "=[", "= [", true, true);
                        line = LineScanner.ReplaceOutsideLiterals(line, "( [", "([", true, true);
                        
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
                    
                    string creation = LineExpressions.OperandAfter(line, typeStart, Precedence.None);
                    
                    string initializerText;
                    
                    if (creation.EndsWith('}'))
                    {
                        int initializerStart = BracketMatcher.FindOpen(creation, creation.Length - 1);
                        
                        initializerText = creation.Substring(initializerStart, creation.Length - initializerStart);
                        
                        creation = creation.Substring(0, initializerStart).TrimEnd();
                        
                        // An initializer without an argument list gets "()" before its brace, so
                        // every creation ends in a call.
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
                        int argumentsOpen = BracketMatcher.FindOpen(creation, creation.Length - 1);
                        
                        if (argumentsOpen > -1)
                        {
                            constructedType = creation.Substring(0, argumentsOpen).TrimEnd();
                            
                            int argumentsClose = BracketMatcher.FindClose(creation, argumentsOpen);
                            
                            if (argumentsClose > -1)
                            {
                                int creationIndex = StringExtensions._g843(line, creation, typeStart);
                                
                                int creationEnd = creationIndex + creation.Length;
                                
                                if (constructedType == "String" || constructedType == "string" || constructedType == "System.String")
                                {
                                    System.Collections.Generic.List<string> stringArguments = LineScanner.SplitOutsideLiterals(BracketMatcher.Contents(creation, argumentsOpen, argumentsClose), ',', false);
                                    
                                    // string(char, count) becomes repetition; other string
                                    // constructors keep their arguments with the type renamed
                                    // "str".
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
                                    // Only a parameterless creation becomes a literal; one with
                                    // arguments keeps them, with the type renamed list or dict.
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
                                            
                                            // Dictionary entries written "{key, value}" become
                                            // "key: value". An entry in any other form adds only
                                            // its separator.
                                            System.Collections.Generic.List<string> entries = LineScanner.SplitOutsideLiterals(line.Substring(dictionaryBrace + 1, dictionaryBraceEnd - dictionaryBrace - 1).Trim(), ',', false);
                                            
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
                                                    
                                                    System.Collections.Generic.List<string> pair = LineScanner.SplitOutsideLiterals(entry, ',', false);
                                                    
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
                                int genericClose = BracketMatcher.FindTypeArgumentsClose(line, genericOpen);
                                
                                if (genericClose > -1)
                                {
                                    line = line.Remove(genericOpen, 1 + genericClose - genericOpen);
                                }
                                
                            }
                            
                        }
                        
                        // In a throw statement the exception type is replaced by its Python
                        // reference.
                        if (LineScanner.OccursAt(line, 0, "throw ", true, true))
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
    /// <summary>
    /// Rewrites "x is T" as "isinstance(x, T)", scanning from the end so rewrites do not shift
    /// earlier positions. " not" is removed first and put back when the pattern is left. A pattern
    /// variable ("o is Foo f") gets a declaration inserted when the variable appears only once;
    /// otherwise it is set from a bool temporary, which then replaces the test.
    /// </summary>
    private void ConvertIsOperator(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        CSToPyLogic.ConvertIsPatterns(ref line);
        
        int isIndex = line.Length;
        
        while (isIndex > 0 && (isIndex = LineScanner.LastIndexOfWord(line, "is", isIndex - 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int afterIs = isIndex + "is".Length;
            
            bool isNegated;
            
            if (LineScanner.OccursAt(line, afterIs, " not", false, true))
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
            
            string pattern = LineExpressions.OperandAfter(line, afterIs, Precedence.None);
            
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
                    
                    string expression = LineExpressions.OperandBefore(line, isIndex, Precedence.None);
                    
                    // When the operand before "is" is the _g512 keyword resource, "is" becomes
                    // "==", or "is not" when negated.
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
                            string patternVariable = IdentifierScanning.QualifiedIdentifierAt(line, typeEnd);
                            
                            if (patternVariable.Length > 0 && ! AstConversionResources._g1370(patternVariable))
                            {
                                bool declared = false;
                                
                                if (lines != null && lineIndex > -1)
                                {
                                    string castSource = LineExpressions.OperandBefore(line, isIndex, Precedence.None).Trim();
                                    
                                    if (castSource.Length > 0 && ! LineScanner.OccursAt(line, 0, AstConversionResources._g538, true, true))
                                    {
                                        BlockType enclosingBlock = LineExpressions.StatementKind(line);
                                        
                                        int variableIndex = StringExtensions._g843(line, patternVariable, typeEnd);
                                        
                                        int variableEnd = variableIndex + patternVariable.Length;
                                        
                                        // Simple case: the statement opens no block, the variable
                                        // is not used again on the line, and the line is not a
                                        // return. The variable is removed and "Foo f = (Foo)o;" is
                                        // inserted as its own statement.
                                        if (enclosingBlock == BlockType.None && LineScanner.IndexOfWord(line, patternVariable, variableEnd, true) == -1 && ! LineScanner.OccursAt(line, 0, "return", true, true))
                                        {
                                            line = line.Remove(variableIndex, patternVariable.Length);
                                            
                                            string declaration = typeName + " " + patternVariable + " = (" + typeName + ")" + castSource + ";";
                                            bool unusedFlag = false;
                                            
                                            LineExpressions._g1807(ref line, enclosingBlock, lines, lineIndex, declaration, ref unusedFlag, false);
                                            
                                            declared = true;
                                        }
                                        else
                                        {
                                            // Otherwise a bool temporary holds the test, "Foo f =
                                            // tmp ? (Foo)o : null;" follows, and the span "o is
                                            // Foo f" becomes the temporary. Negation flips the
                                            // test and the assignment.
                                            string tempName = OutputText.NewTempVariable;
                                            
                                            string testDeclaration;
                                            if (isNegated)
                                            {
                                                testDeclaration = "bool " + tempName + " = !(" + expression.Trim() + " is " + typeName + ");";
                                            }
                                            else
                                            {
                                                testDeclaration = "bool " + tempName + " = " + expression.Trim() + " is " + typeName + ";";
                                            }
                                            
                                            string convertedTest = StatementConverter.Convert(testDeclaration, true, null, false);
                                            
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
                                            
                                            assignment = StatementConverter.Convert(assignment, true, null, false);
                                            
                                            LineExpressions.Copyright_LorriVik_g1806(ref line, enclosingBlock, output, assignment, lines, lineIndex, out inserted, this, "", "");
                                            
                                            expressionStart = StringExtensions.LastIndexOfOrdinal(line, expression.Trim(), isIndex);
                                            
                                            variableIndex = StringExtensions._g843(line, patternVariable, typeEnd);
                                            
                                            variableEnd = variableIndex + patternVariable.Length;
                                            
                                            line = StringExtensions.ReplaceRange(line, expressionStart, variableEnd - expressionStart, tempName);
                                            
                                            string variableType;
                                            string variableTypeArguments;
                                            string variableArraySuffix;
                                            LineExpressions.SplitType(typeName, out variableType, out variableTypeArguments, out variableArraySuffix);
                                            
                                            UserSymbolTable._g2258._g2513(patternVariable, variableTypeArguments, variableArraySuffix, false, variableType, false, Blocks.Count);
                                            continue;
                                        }
                                        
                                    }
                                    
                                }
                                
                                if (! declared)
                                {
                                    ConversionNotes.Add(IssueID.IsOperatorPatternVariable);
                                }
                                
                            }
                            
                        }
                        
                        expressionStart = StringExtensions.LastIndexOfOrdinal(line, expression, isIndex);
                        
                        // Negation wraps the call: ")" after the type, "!(" before the expression,
                        // with positions moved by two.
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
    /// <summary>
    /// Replaces each TryParse of the bool, floating and integer types with the helper class's
    /// try_parse_bool, try_parse_float or try_parse_int; single and double share one helper, and
    /// every integer width shares one. When the helper class appears, both its text and the
    /// out-object helper are requested.
    /// </summary>
    private void ConvertTryParseCalls(ref string line)
    {
        string prefix = HelperClasses.TryParseHelperClassName + ".";
        
        line = LineScanner.ReplaceWord(line, "bool.TryParse", prefix + "try_parse_bool", true, true);
        
        line = LineScanner.ReplaceWord(line, "Boolean.TryParse", prefix + "try_parse_bool", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.Boolean.TryParse", prefix + "try_parse_bool", true, true);
        
        line = LineScanner.ReplaceWord(line, "float.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner.ReplaceWord(line, "Single.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.Single.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner.ReplaceWord(line, "double.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner.ReplaceWord(line, "Double.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.Double.TryParse", prefix + "try_parse_float", true, true);
        
        line = LineScanner.ReplaceWord(line, "int.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "Int32.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.Int32.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "uint.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "UInt32.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.UInt32.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "Byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.Byte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "sbyte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "SByte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.SByte.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "short.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "Int16.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.Int16.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "ushort.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "UInt16.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.UInt16.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "long.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "Int64.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.Int64.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "ulong.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "UInt64.TryParse", prefix + "try_parse_int", true, true);
        
        line = LineScanner.ReplaceWord(line, "System.UInt64.TryParse", prefix + "try_parse_int", true, true);
        
        if (StringExtensions._g843(line, HelperClasses.TryParseHelperClassName) > -1)
        {
            HelperFunctions.DetermineIfHelperTextNeeded(HelperNames.TryParseHelper);
            
            HelperFunctions.DetermineIfHelperTextNeeded(HelperNames.OutObject);
        }
        
    }
    /// <summary>
    /// Expands initializers after "new" on a method-body line. An anonymous type becomes a
    /// generated class written to output, called with the values. A typed creation whose items are
    /// all assignments becomes a plain creation, followed by one inserted C# line per property: a
    /// setter call when the symbol table or library reports _g228, else an assignment.
    /// </summary>
    private void ConvertObjectInitializers(ref string line, System.Collections.Generic.List<string> lines, ref int lineIndex, System.Text.StringBuilder output, bool isNested)
    {
        int newIndex = -1;
        
        while ((newIndex = LineScanner.IndexOfWord(line, AstConversionResources.Copyright_LorriVik_g511, newIndex + 1, true)) > -1)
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
                targetName = IdentifierScanning.QualifiedIdentifierBefore(before.TrimEnd(new char[] {'=',' '}), -1);
                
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
            
            // The creation text is what lies between "new" and the brace. Without an argument list
            // it gets "()". Type arguments are split off when '>' precedes the arguments.
            int braceIndex = LineExpressions.InitializerOpenIndex(line, newIndex);
            
            int closeBrace = -1;
            
            if (braceIndex > -1)
            {
                int typeStart = newIndex + AstConversionResources.Copyright_LorriVik_g511.Length;
                
                string creation = line.Substring(typeStart, braceIndex - typeStart).Trim();
                
                if (creation.EndsWith(')'))
                {
                    int argumentsStart = BracketMatcher.FindOpen(creation, creation.Length - 1);
                    
                    constructorArguments = creation.Substring(argumentsStart);
                }
                else
                {
                    creation = creation + "()";
                    
                    constructorArguments = "()";
                }
                
                int argumentsOpen = BracketMatcher.FindOpen(creation, creation.Length - 1);
                
                if (LineScanner.EndsAt(creation, argumentsOpen - 1, '>', true))
                {
                    int closeAngle = creation.LastIndexOf('>', argumentsOpen);
                    
                    int openAngle = BracketMatcher.FindOpen(creation, closeAngle);
                    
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
                
                closeBrace = BracketMatcher.FindClose(line, braceIndex);
                
                if (closeBrace > -1)
                {
                    initializer = BracketMatcher.TrimmedContents(line, braceIndex, closeBrace);
                    
                    if (initializer.Length == 0)
                    {
                        continue;
                    }
                    
                }
                else
                {
                    return;
                }
                
                // No type name means an anonymous type, handled only for top-level lines with an
                // output. A bare member such as "p.Name" takes its last identifier as the name.
                // Example: "new { Id = 1, p.Name }" gives __init__(self, _Id, _Name) and a call
                // with (1, p.Name).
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
                    
                    System.Collections.Generic.List<string> members = LineScanner.SplitOutsideLiterals(initializer, ',', false);
                    
                    for (int memberIndex = 0; memberIndex < members.Count; memberIndex++)
                    {
                        string member = members[memberIndex].Trim();
                        
                        int equalsIndex = member.IndexOf('=');
                        
                        string memberName;
                        string memberValue;
                        if (equalsIndex == -1)
                        {
                            if (IdentifierScanning.IsIdentifierOrDottedName(member))
                            {
                                memberName = IdentifierScanning.IdentifierBefore(member, -1);
                                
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
                    
                    string indent = LineScanner.Indentation(line);
                    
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
                    
                    output.Append("\r\n" + indent + OutputText.Indent + "def __init__(self, " + parameterList + "):");
                    
                    for (int index = 0; index < members.Count; index++)
                    {
                        output.Append("\r\n" + indent + OutputText.Indent + OutputText.Indent + "self." + memberNames[index] + " = " + parameterNames[index]);
                    }
                    
                    output.Append("\r\n");
                    
                    if (isAssignment && targetName.Length > 0)
                    {
                        AnonymousTypeClasses.RecordVariable(targetName);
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
            
            System.Collections.Generic.List<string> parts = LineScanner.SplitOutsideLiterals(initializer, ',', false);
            
            for (int partIndex = 0; partIndex < parts.Count; partIndex++)
            {
                string part = parts[partIndex].Trim();
                
                int partEquals = part.IndexOf('=');
                
                // Only assignments count; one '=' inside braces or a lambda marks a collection
                // initializer, which is left alone.
                if (partEquals > -1 && ! BracketMatcher.IsInside(part, partEquals, BracketType.Curly) && ! part.Contains("=>"))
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
                // Text after the closing brace that starts with ',' outside braces, such as more
                // declarators, is kept on the creation line.
                if (closeBrace + 1 < line.Length && LineScanner.NextNonSpaceChar(line, closeBrace + 1) == ',' && ! BracketMatcher.IsInside(line, closeBrace + 1, BracketType.Curly))
                {
                    trailing = line.Substring(closeBrace + 1).TrimEnd(';');
                }
                else
                {
                    trailing = "";
                }
                
                // An assignment target keeps its statement. Otherwise a temporary is declared:
                // "list.Add(new Foo { A = 1 });" becomes "Foo tmp = new Foo();", "tmp.A = 1;",
                // "list.Add(tmp);".
                if (isAssignment)
                {
                    line = LineScanner.Indentation(line) + before + " new " + typeName + typeArguments + constructorArguments + trailing + ";";
                }
                else
                {
                    tempName = OutputText.NewTempVariable;
                    
                    line = LineScanner.Indentation(line) + typeName + typeArguments + " " + tempName + " = new " + typeName + typeArguments + constructorArguments + trailing + ";";
                }
                
                newIndex = LineScanner.IndexOfWord(line, AstConversionResources.Copyright_LorriVik_g511, 0, true);
                
                foreach (string assignment in assignments)
                {
                    int assignmentEquals = assignment.IndexOf('=');
                    
                    string propertyName = assignment.Substring(0, assignmentEquals).Trim();
                    
                    if (UserSymbolTable._g2258._g228(propertyName, typeName) || LibraryTypes._g2258._g228(propertyName, typeName))
                    {
                        string value = assignment.Substring(assignmentEquals + 1).Trim();
                        
                        // Each inserted line advances lineIndex, so the following inserts and the
                        // caller's index stay after them.
                        lineIndex = lineIndex + 1;
                        
                        if (isAssignment)
                        {
                            lines.Insert(lineIndex, LineScanner.CurrentIndentation + targetName + "." + AstConversionResources._g524 + propertyName + "(" + value + ");");
                        }
                        else
                        {
                            lines.Insert(lineIndex, LineScanner.CurrentIndentation + tempName + "." + AstConversionResources._g524 + propertyName + "(" + value + ");");
                        }
                        
                    }
                    else
                    {
                        lineIndex = lineIndex + 1;
                        
                        if (isAssignment)
                        {
                            lines.Insert(lineIndex, LineScanner.CurrentIndentation + targetName + "." + assignment + ";");
                        }
                        else
                        {
                            lines.Insert(lineIndex, LineScanner.CurrentIndentation + tempName + "." + assignment + ";");
                        }
                        
                    }
                    
                }
                
                if (! isAssignment)
                {
                    originalLine = StringExtensions.ReplaceRange(originalLine, originalIndex, 1 + closeBrace - originalIndex, tempName);
                    
                    // A statement that reduces to the temporary alone is dropped; otherwise it is
                    // inserted after the assignments.
                    if (originalLine.Trim().TrimEnd(new char[] {';',' '}) == tempName)
                    {
                        originalLine = "";
                    }
                    else
                    {
                        lineIndex = lineIndex + 1;
                        
                        lines.Insert(lineIndex, LineScanner.CurrentIndentation + originalLine.TrimStart());
                    }
                    
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Finds creations followed by member access, such as "new Foo().Bar()". It passes each to
    /// ExpressionTypeInfo._g2455 with the created type and whether the member is called. "new(" and
    /// "new =" are skipped, and lines without '.' are left at once.
    /// </summary>
    private void ConvertNewExpressionCalls(ref string line, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        if (line.IndexOf('.') == -1)
        {
            return;
        }
        
        int newIndex = -1;
        
        while ((newIndex = LineScanner.IndexOfWord(line, AstConversionResources._g1377, newIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
            {
                return;
            }

            int afterNew = newIndex + AstConversionResources._g1377.Length;
            
            if (afterNew != line.Length)
            {
                char nextChar = LineScanner.NextNonSpaceChar(line, afterNew);
                
                if (nextChar == '(' || nextChar == '=')
                {
                    continue;
                }
                
                string typeName = IdentifierScanning.QualifiedIdentifierAt(line, afterNew + 1);
                
                if (typeName.Length != 0)
                {
                    int parenIndex = line.IndexOf('(', newIndex);
                    
                    if (parenIndex != -1)
                    {
                        string typeArguments;
                        
                        int argumentsOpen;
                        
                        int nameEnd = StringExtensions._g843(line, typeName, afterNew + 1) + typeName.Length;
                        
                        char afterName = LineScanner.NextNonSpaceChar(line, nameEnd);
                        
                        if (afterName == '<')
                        {
                            int openAngle = line.IndexOf('<', nameEnd);
                            
                            int closeAngle = BracketMatcher.FindTypeArgumentsClose(line, openAngle);
                            
                            if (LineScanner.NextNonSpaceChar(line, closeAngle + 1) != '(')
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
                        
                        if (LineExpressions.IsCreationFollowedByMemberAccess(ref line, ref newIndex, ref argumentsOpen, out int expressionStart, out int expressionEnd))
                        {
                            ExpressionTypeInfo typeInfo = new ExpressionTypeInfo(typeName, typeArguments, "", new TypeOptions(), false);
                            
                            int afterIndex = expressionEnd + 1;
                            
                            string memberName = IdentifierScanning.QualifiedIdentifierAt(line, afterIndex + 1);
                            
                            int memberEnd = afterIndex + 1 + memberName.Length;
                            
                            bool isCall = memberEnd < line.Length && LineScanner.NextNonSpaceChar(line, memberEnd) == '(';
                            
                            ExpressionTypeInfo._g2455(typeInfo, ref line, isCall, ref expressionStart, ref afterIndex, "", lines, ref lineIndex, this);
                        }
                        
                    }
                    
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Turns an enum header into "class Name(Enum):". Modifiers and the underlying type after ':'
    /// are removed: "public enum Color : byte" gives "class Color(Enum):". The member counter is
    /// reset and an EnumBlock is pushed.
    /// </summary>
    private void ConvertEnumHeader(ref string line)
    {
        currentEnumName = LogicHeaders.GetNameBeforeColon(line);
        
        lastEnumValue = "-1";
        
        CharClassCore.RemoveModifiers(ref line, TypeContext._g2258._g1617);
        
        int colonIndex = line.IndexOf(':');
        
        if (colonIndex > -1)
        {
            line = line.Substring(0, colonIndex);
        }
        
        Visitor.RemoveNewModifier(ref line);
        
        CharClassCore.CleanUp(ref line);
        
        line = LineScanner.Indentation(line) + "class " + currentEnumName + "(Enum):";
        
        Blocks.Push(new ConditionalBlock(BlockType.EnumBlock, LineScanner.Indentation(line)));
        
        if (NamingConventions._g1322(currentEnumName, out string renamedEnum))
        {
            line = LineScanner.ReplaceWord(line, currentEnumName, renamedEnum, false, true);
        }
        
    }
    /// <summary>
    /// Writes each comma-separated member on its own output line. An explicit value is kept and
    /// becomes the last value. Other members get NextEnumValue of the last one: "A, B = 5, C" gives
    /// A from "-1", B = 5, C from "5". A trailing comment follows the last member.
    /// </summary>
    private void ConvertEnumMembers(ref string line, System.Text.StringBuilder output, System.Collections.Generic.List<string> lines, int lineIndex, ref string trailingComment, out bool handled)
    {
        handled = false;
        
        if (! string.IsNullOrWhiteSpace(line) && line.Trim() != "{" && line.Trim() != "}")
        {
            string indent = LineScanner.Indentation(line);
            
            bool hasExplicitValues = line.IndexOf('=') > -1;
            
            // Without '=' on this line, when the line ends in ',', later lines up to one holding
            // '}' are searched for an explicit value.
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
            
            System.Collections.Generic.List<string> members = LineScanner.SplitOutsideLiterals(line, ',', false);
            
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
                
                string memberName = IdentifierScanning.IdentifierAt(member, 0);
                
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
                    lastEnumValue = NumericLiterals.NextEnumValue(lastEnumValue);
                    
                    memberLine = memberName + " = " + lastEnumValue;
                }
                else if (lastEnumValue.Length > 0)
                {
                    string nextValue = NumericLiterals.NextEnumValue(lastEnumValue);
                    
                    memberLine = memberName + " = " + nextValue;
                    
                    lastEnumValue = nextValue;
                }
                else
                {
                    memberLine = memberName;
                }
                
                // When a rename mode is set, member names and their references go through the
                // symbol table's renaming with the enum's name.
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
                output.Append(" " + LineComments.Marker + trailingComment);
                
                trailingComment = "";
            }
            
            handled = true;
        }
        
    }
    /// <summary>
    /// Pops the top block and reports what kind of scope ended. With requireClosingBrace, a block
    /// not waiting for its brace is still removed, but null is returned and every flag stays false.
    /// </summary>
    private ConditionalBlock PopBlock(System.Collections.Generic.List<string> lines, int lineIndex, bool requireClosingBrace, out bool isClass, out bool isStruct, out bool isMethod, out bool isEnum, out bool isInterface, out bool isNamespace)
    {
        isClass = false;
        
        isStruct = false;
        
        isMethod = false;
        
        isEnum = false;
        
        isInterface = false;
        
        isNamespace = false;
        
        if (Blocks.Count == 0)
        {
            return null;
        }
        
        ConditionalBlock block = Blocks.Pop();
        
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
    /// <summary>
    /// The innermost open loop (for, foreach, while or do-while), found top first; null when none
    /// is open.
    /// </summary>
    private ConditionalBlock FindResourceBlock()
    {
        if (Blocks != null && Blocks.Count > 0)
        {
            ConditionalBlock[] blocks = Blocks.ToArray();
            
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
