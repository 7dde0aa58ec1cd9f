/*
 * Turns one C# member declaration line (method, constructor, operator, property or indexer) into a
 * Python "def" header, and rewrites or adds lines in the shared source list when a property
 * becomes getter and setter methods. ConvertHeader edits the header through its ref parameter. It
 * normalizes modifiers, strips generic type parameter lists and where clauses, then branches.
 * Properties either get accessor methods inserted after the header or have their accessor lines
 * rewritten in place by ConvertPropertyAccessors, and then return. Operators, constructors and
 * methods go on to have their parameter list rebuilt by ConvertParameters and get an optional
 * return type hint. Ref and out parameter names are gathered in lists on the ConversionContext,
 * which ConvertHeader clears before each member, and notes build up in the static ConversionNotes.
 */
using System.Collections.Generic;

internal static partial class MemberHeaderConverter
{
    /// <summary>
    /// The header is rewritten through the ref parameter, and lineIndex is its position in lines,
    /// so any new lines go in starting at lineIndex + 1. blockType is set on every return path. The
    /// early returns (static constructor, most properties, true/false operators) leave the header
    /// without the "def" prefix.
    /// </summary>
    public static void ConvertHeader(ref string header, string memberName, string containingTypeName, bool isOperator, bool isInterfaceMember, bool isAbstractMember, bool isAutoProperty, bool isExternMember, out BlockType blockType, System.Text.StringBuilder notesOutput, System.Collections.Generic.List<string> lines, int lineIndex, bool trackVariables, out ReturnTypeInfo returnTypeInfo, bool forcePublicAccessors, ConversionContext context, bool isConstructor)
    {
        // Stays null for constructors, void methods, properties and headers without a parameter
        // list; only the non-void method path below fills it.
        returnTypeInfo = null;
        
        if (context != null)
        {
            // ConvertParameters adds the current member's ref and out names to these lists, so
            // they are emptied first to keep names from the previous member out.
            context.RefParameterNames.Clear();
            context.OutParameterNames.Clear();
        }

        // Static headers are handled differently in three places: static constructors return at
        // once, auto-property backing fields are made static, and import tracking is limited to
        // them.
        bool ConvertOutsideOfType = MemberHeaderParser.IsStatic(header);

        // A static constructor returns before any rewriting, so its header comes back unchanged
        // and is only tagged as a constructor block.
        if (isConstructor && ConvertOutsideOfType)
        {
            blockType = BlockType.ConstructorBlock;

            if (containingTypeName.Length == 0)
                ConversionNotes.Add(NoteKind.ConstructorOutsideOfType);

            return;
        }
                
        // The readonly note is written to notesOutput at once, and the pending note list is then
        // cleared, so notes added later in this call are collected separately.
        if (ModifierRemover.RemoveReadOnlyModifier(ref header))
        {
            ConversionNotes.Add(NoteKind.NoEquivalentToReadOnlyStructMembers);
            ConversionNotes.AppendTo(notesOutput);
            ConversionNotes.Clear();
        }
        
        // These members have no body in the source, so a "{", "pass", "}" body is inserted after
        // the header at the end of this method.
        bool addBlankLinesAroundMethod = isInterfaceMember || isAbstractMember || isAutoProperty || isExternMember;
                        
        // Read from the header before generic stripping and modifier removal; it is later used as
        // the backing-field type and as the type of the setter's value parameter.
        string typeName = MemberHeaderParser.GetTypeName(header);

        // The virtual and abstract keywords are read now, before the modifiers are normalized or
        // removed, because ConvertPropertyAccessors still needs them to build accessor headers.
        bool virtualKeywordPresent = StringHelper.IndexOfWord(header, Keywords.Virtual, 0, true) > -1;
        bool abstractKeywordPresent = StringHelper.IndexOfWord(header, Keywords.Abstract, 0, true) > -1;
        
        string typeAccessor = MemberHeaderParser.GetAccessModifier(header);

        bool isEntryPoint = false;
                         
        // Treated as an entry point only when the method is static, not an interface member, named
        // Main, and returns void or int. Entry points skip the access-modifier defaulting below.
        if (ConvertOutsideOfType && !isInterfaceMember && memberName == "Main")
        {
            if (StringHelper.IndexOfWord(header, "void Main", 0, true) > -1 || StringHelper.IndexOfWord(header, "int Main", 0, true) > -1)
            {
                memberName = "Main";
                isEntryPoint = true;
            }
        }            

        // Members with no explicit access modifier are treated as private, which matches C# class
        // member defaults.
        if (!isInterfaceMember && !isEntryPoint)
        {
            if (typeAccessor.Length == 0)
                typeAccessor = Keywords.Private;

            AccessModifierConverter.NormalizeAccessModifiers(ref header, false);
        }

        // constraintIndex holds the position of the parameter list, or -1 when there is none, as
        // for properties; it anchors the search for a generic list just before the name.
        int constraintIndex = MemberHeaderParser.IndexOfParameterList(header);
                        
        int ogtIndex;
                
        // The last '>' before the parameter list (or in the whole header) and its matching '<'
        // bracket the generic type parameter list. For example, in "T Get<T>(T x)" this finds
        // "<T>" after Get.
        if (constraintIndex == -1)
            ogtIndex = StringHelper.LastIndexOfBefore(header, '>', -1);
        else
            ogtIndex = StringHelper.LastIndexOfBefore(header, '>', constraintIndex);

        int csltIndex;
        
        if (ogtIndex > -1)
            csltIndex = BracketHelper.FindOpeningBracket(header, ogtIndex);
        else
            csltIndex = -1;

        if (csltIndex > -1)
        {
            int nonSpaceIndex = BracketHelper.FindClosingBracket(header, csltIndex);

            if (nonSpaceIndex > -1)
            {
                // Implicit conversion operators keep their angle brackets untouched.
                if (!isOperator || TextSearch.IndexOfPhrase(header, "implicit operator") == -1)
                {
                    // The generic list ends right at the header end, or one or two characters
                    // before '(' (allowing one space). It is cut out together with any where
                    // clause, so "public T Get<T>(T x) where T : class" becomes "public T Get(T
                    // x)".
                    if (constraintIndex == -1 && nonSpaceIndex == header.Length - 1 || constraintIndex > -1 && (nonSpaceIndex == constraintIndex - 1 || nonSpaceIndex == constraintIndex - 2))
                    {
                        if (nonSpaceIndex != header.Length - 1)
                            header = header.Substring(0, csltIndex) + header.Substring(nonSpaceIndex + 1);
                        else
                            header = header.Substring(0, csltIndex);

                        int whereIndex = StringHelper.IndexOfWord(header, "where", 0, true);

                        if (whereIndex > -1)
                            header = header.Substring(0, whereIndex).TrimEnd();
                    }
                    else if (nonSpaceIndex + 1 < header.Length && header[nonSpaceIndex + 1] != ' ')
                    {
                        char nextChar = StringHelper.FirstNonSpaceCharAt(header, nonSpaceIndex + 1);
                    
                        // When the next segment is a single identifier followed by '(', '[' or the
                        // header end, the type arguments are dropped, so "IFoo<T>.Bar(" becomes
                        // "IFoo.Bar(".
                        if (nextChar == '.')
                        {
                            int periodIndex = header.IndexOf('.', nonSpaceIndex + 1);
                            string identifier = IdentifierHelper.GetIdentifierAt(header, periodIndex + 1);
                            // Index just past the identifier that follows the period; it is used
                            // to check what comes after the name.
                            int indexAfterIdentifier = periodIndex + identifier.Length + 1;
                        
                            if (indexAfterIdentifier == header.Length || StringHelper.FirstNonSpaceCharAt(header, indexAfterIdentifier) == '(' || StringHelper.FirstNonSpaceCharAt(header, indexAfterIdentifier) == '[')
                                header = header.Substring(0, csltIndex) + header.Substring(nonSpaceIndex + 1);
                        }
                        else if (nextChar != '[')
                            header = header.Insert(nonSpaceIndex + 1, " ");
                    }
                }
            }
        }

        // A second pass over the first '<' only: if its closing '>' runs straight into a name, a
        // space is inserted. For example, "List<int>Items" becomes "List<int> Items", while
        // "List<int>.X" and "List<int> Items" are left alone.
        if (header.IndexOf('<') > 0)
        {
            int leftTriangleBracketIndex = header.IndexOf('<');
            int leftTriangleBracketNonSpaceIndex = BracketHelper.FindClosingBracket(header, leftTriangleBracketIndex);

            if (leftTriangleBracketNonSpaceIndex > -1 && leftTriangleBracketNonSpaceIndex + 1 < header.Length && header[leftTriangleBracketNonSpaceIndex + 1] != ' ' && header[leftTriangleBracketNonSpaceIndex + 1] != '.')
                header = header.Insert(leftTriangleBracketNonSpaceIndex + 1, " ");
        }
                        
        // A property is any non-operator header with no void keyword and no parameter list.
        // Because of how the ternary groups, operators and void members always get false here.
        bool convertToProperty = !isOperator && StringHelper.IndexOfWord(header, Keywords.Void, 0, true) == -1 ? MemberHeaderParser.IndexOfParameterList(header) == -1 : false;

        // Saved before the header is rebuilt, because the rebuilt method header at the end starts
        // from this indentation.
        string headerLeadingSpace = StringHelper.GetLeadingSpace(header);
        
        if (convertToProperty)
        {
            blockType = BlockType.PropertyBlock;
                
            ModifierRemover.RemovePropertyModifiers(ref header);                
            
            bool containsPropertyGetOrSetter = false;
            
            // A '{' on the header line means the accessors are written inline, as in "public int X
            // { get; set; }". Otherwise the accessors are on the following lines and are handled
            // by ConvertPropertyAccessors.
            int curlyBraceIndex = header.IndexOf('{');
                
            if (curlyBraceIndex > -1)
            {
                int matchingIndex = BracketHelper.FindClosingBrace(header, curlyBraceIndex);
                                    
                if (matchingIndex > -1)
                {
                    bool hasGetter;
                    bool hasSetter;                    
                    // Only the text from the '{' to its matching '}' is searched for get and set
                    // accessors.
                    MemberHeaderParser.GetAccessorKinds(header.Substring(curlyBraceIndex, 1 + matchingIndex - curlyBraceIndex), out hasGetter, out hasSetter);

                    string getOrSetContent;

                    // Any initializer after an auto-property's closing brace is moved to the
                    // backing field. For "{ get; set; } = 5;" getOrSetContent becomes " = 5", and
                    // the header is cut back to end at the '}'.
                    if (isAutoProperty && matchingIndex < header.Length - 1)
                    {
                        getOrSetContent = header.Substring(matchingIndex + 1).TrimEnd(new char[] { ';', ' ' });
                        header = header.Substring(0, matchingIndex + 1).TrimEnd(' ');
                    }
                    else
                        getOrSetContent = "";

                    if (StringHelper.LastNonSpaceCharAt(header, curlyBraceIndex - 1) == ']') // Indexer property. 
                    {
                        // This finds the index of the ']' before the '{'; the next line then finds
                        // its matching '['.
                        int opnSquareBracketIndex = header.LastIndexOf(']', curlyBraceIndex);
                        int matchingSquareBracketIndex = BracketHelper.FindOpeningBracket(header, opnSquareBracketIndex);

                        if (matchingSquareBracketIndex > -1)
                        {
                            string identifier = IdentifierHelper.GetIdentifierBefore(header, matchingSquareBracketIndex - 1);
                        
                            // Only a "this[...]" indexer becomes separate get and set lines. Any
                            // other bracketed name sets containsPropertyGetOrSetter, so the header
                            // goes on to method conversion instead of returning.
                            if (TextSearch.IsWord(identifier, Keywords.This))
                            {
                                // insertIndex moves forward with each insert, so get goes directly
                                // after the header and set after get.
                                int insertIndex = lineIndex;                                
                                int typeNameIndex = TextSearch.LastIndexOfWordBefore(header, identifier, matchingSquareBracketIndex);                                
                            
                                string indexerParameter = BracketHelper.GetEnclosedText(header, matchingSquareBracketIndex, opnSquareBracketIndex);
                            
                                if (hasGetter)
                                {
                                    // Keeps the header text before "this" (modifiers and type) and
                                    // appends get. For example, "public int this[int i] { get;
                                    // set; }" gives "public int get(int i);".
                                    string getMethod = StringHelper.CurrentLeadingSpace + header.Substring(0, typeNameIndex).TrimStart() + "get(" + indexerParameter + ");";
                                
                                    insertIndex++;
                                    lines.Insert(insertIndex, getMethod);
                                }
                            
                                if (hasSetter)
                                {
                                    // Finds the type name before "this" so that only the modifiers
                                    // are kept in front of void. The example above gives "public
                                    // void set(int i, int value);".
                                    int setValueIndex = TextSearch.LastIndexOfWordBefore(header, typeName, typeNameIndex);                                
                                    
                                    string setMethod;
                                
                                    if (setValueIndex > -1)
                                        setMethod = StringHelper.CurrentLeadingSpace + header.Substring(0, setValueIndex).TrimStart() + Keywords.Void + " set(" + indexerParameter + ", " + typeName + " " + Keywords.Value + ");";
                                    else
                                        setMethod = header.Substring(0, typeNameIndex) + Keywords.Void + " set(" + indexerParameter + ", " + typeName + " " + Keywords.Value + ");";
                                
                                    insertIndex++;
                                    lines.Insert(insertIndex, setMethod);
                                }
                            }
                            else
                                containsPropertyGetOrSetter = true;
                        }
                    }
                    else
                    {                      
                        string identifier = IdentifierHelper.GetIdentifierBefore(header, curlyBraceIndex - 1);

                        // For a dotted name such as "IFoo.Name", only the last segment is kept and
                        // private is changed to public. The brace index is then looked up again
                        // because the header has become shorter.
                        if (identifier.IndexOf('.') > 0)
                        {
                            string nameWithoutInterface = IdentifierHelper.GetLastSegment(identifier, -1);

                            header = StringHelper.ReplaceWholeWord(header, identifier, nameWithoutInterface, false, true);
                            header = StringHelper.ReplaceWholeWord(header, Keywords.Private, Keywords.Public, false, true);                            

                            identifier = nameWithoutInterface;

                            curlyBraceIndex = header.IndexOf('{');
                        }
                        
                        int insertIndex = lineIndex;
                        string tempFieldName = "";

                        // An auto-property gets a backing field inserted after the header. A
                        // verbatim "@" is removed, and "_" is added when the bare name is reserved
                        // in Python. For example, "@Count" becomes
                        // "tempConverterPrivatePrefixCount" if Count is not reserved.
                        if (isAutoProperty)
                        {
                            string tempFieldIdentifier;

                            if (AccessorNaming.TryGetBackingFieldName(identifier, true, out tempFieldIdentifier))
                                tempFieldName = tempFieldIdentifier;
                            else if (identifier.StartsWith('@'))
                            {
                                if (PythonKeywords.IsReserved(identifier.TrimStart('@')))
                                    tempFieldName = "tempConverterPrivatePrefix" + identifier.TrimStart('@') + "_";
                                else
                                    tempFieldName = "tempConverterPrivatePrefix" + identifier.TrimStart('@');
                            }
                            else
                                tempFieldName = "tempConverterPrivatePrefix" + identifier;           
                                
                            insertIndex++;
                            // The field line uses private, plus static for a static header, then
                            // the property type, the field name and any moved initializer. For
                            // example: "private int tempConverterPrivatePrefixX = 5;".
                            lines.Insert(insertIndex, StringHelper.CurrentLeadingSpace + Keywords.Private + " " + (ConvertOutsideOfType ? Keywords.Static + " " : "") + typeName + " " + tempFieldName + getOrSetContent + ";");
                        }

                        // Despite its name, typeNameIndex is where the property name starts, so
                        // header.Substring(0, typeNameIndex) is the modifiers plus the type.
                        int typeNameIndex = TextSearch.LastIndexOfWordBefore(header, identifier, curlyBraceIndex);

                        if (hasGetter)
                        {
                            // For "public int X { get; }" this produces "public int " followed by
                            // GetterName("X") and "()".
                            string getMethod = StringHelper.CurrentLeadingSpace + header.Substring(0, typeNameIndex).TrimStart() + AccessorNaming.GetterName(identifier) + "()";
                        
                            // In an auto-property, an accessor-level "private get;" narrows the
                            // method to private, and "protected get;" turns public into protected.
                            // Non-auto accessors are given a ";" instead of a body.
                            if (isAutoProperty)
                            {
                                if (header.Contains("private get;"))
                                {
                                    getMethod = StringHelper.ReplaceWholeWord(getMethod, Keywords.Public, Keywords.Private, false, true);
                                    getMethod = StringHelper.ReplaceWholeWord(getMethod, Keywords.Protected, Keywords.Private, false, true);
                                    getMethod = StringHelper.ReplaceWholeWord(getMethod, Keywords.Internal, Keywords.Private, false, true);
                                }
                                else if (header.Contains("protected get;"))
                                {
                                    getMethod = StringHelper.ReplaceWholeWord(getMethod, Keywords.Public, Keywords.Protected, false, true);
                                }
                            }
                            else
                                getMethod += ";";
                            
                            insertIndex++;
                            lines.Insert(insertIndex, getMethod);

                            // The auto getter's body is added as C#-style brace lines around
                            // "return <field>;", indented one Indentation.Unit past the current
                            // leading space.
                            if (isAutoProperty)
                            {
                                insertIndex++;
                                lines.Insert(insertIndex, StringHelper.CurrentLeadingSpace + "{");
                         
                                insertIndex++;
                                lines.Insert(insertIndex, StringHelper.CurrentLeadingSpace + Indentation.Unit + Keywords.Return + " " + tempFieldName + ";");
                                
                                insertIndex++;
                                lines.Insert(insertIndex, StringHelper.CurrentLeadingSpace + "}");
                            }
                        }

                        if (hasSetter)
                        {
                            int setValueIndex = TextSearch.LastIndexOfWordBefore(header, typeName, typeNameIndex);
                            
                            // If the generic type isn't found as written, the search is retried
                            // with a space between '>' and '[', the other way an array of a
                            // generic type can be written.
                            if (setValueIndex == -1 && typeName.IndexOf('>') > -1) // the type has a generic. 
                               setValueIndex = TextSearch.LastIndexOfWordBefore(header, typeName.Replace(">[", "> ["), typeNameIndex);

                            string setMethod;
                        
                            if (setValueIndex > -1)
                            {
                                // For example, "public int X { set; }" gives "public void "
                                // followed by SetterName("X") and "(int value)". The type text
                                // before the property name is dropped and replaced with void.
                                setMethod = StringHelper.CurrentLeadingSpace + header.Substring(0, setValueIndex).TrimStart() + Keywords.Void + " " + AccessorNaming.SetterName(identifier) + "(" + typeName + " " + Keywords.Value + ")";
                            
                                if (isAutoProperty)
                                {
                                    // Same narrowing as the getter: "private set;" makes the
                                    // setter private, and "protected set;" turns public into
                                    // protected.
                                    if (header.Contains("private set;"))
                                    {
                                        setMethod = StringHelper.ReplaceWholeWord(setMethod, Keywords.Public, Keywords.Private, false, true);
                                        setMethod = StringHelper.ReplaceWholeWord(setMethod, Keywords.Protected, Keywords.Private, false, true);
                                        setMethod = StringHelper.ReplaceWholeWord(setMethod, Keywords.Internal, Keywords.Private, false, true);
                                    }
                                    else if (header.Contains("protected set;"))
                                    {
                                        setMethod = StringHelper.ReplaceWholeWord(setMethod, Keywords.Public, Keywords.Protected, false, true);
                                    }
                                }
                                else
                                    setMethod += ";";
                            }
                            else
                                setMethod = header.Substring(0, typeNameIndex) + Keywords.Void + " " + AccessorNaming.SetterName(identifier) + "(" + typeName + " " + Keywords.Value + ");";
                        
                            insertIndex++;
                            lines.Insert(insertIndex, setMethod);

                            // The auto setter's body assigns value to the backing field, inside
                            // brace lines in the same form as the getter's.
                            if (isAutoProperty)
                            {
                                insertIndex++;
                                lines.Insert(insertIndex, StringHelper.CurrentLeadingSpace + "{");
                         
                                insertIndex++;
                                lines.Insert(insertIndex, StringHelper.CurrentLeadingSpace + Indentation.Unit + tempFieldName + " = " + Keywords.Value + ";");
                                
                                insertIndex++;
                                lines.Insert(insertIndex, StringHelper.CurrentLeadingSpace + "}");
                            }
                        }
                    }
                }
            }
            else // Property without getter and setter bodies.
            {
                bool overrideKeywordPresent = StringHelper.IndexOfWord(header, Keywords.Override, 0, true) > -1;
                
                // forcePublicAccessors overrides the property's own access modifier for the
                // accessor methods made below.
                if (forcePublicAccessors)
                    typeAccessor = Keywords.Public;

                // "this [" is rewritten to "this[" so both spellings are found by the indexer
                // search on the next line.
                header = StringHelper.ReplaceWord(header, Keywords.This + " [", Keywords.This + "[", false, true);

                if (StringHelper.IndexOfText(header, Keywords.This + "[", 0, true) > -1)
                {
                    // startIndex points just past "this", at the '[', so the bracket contents
                    // become the indexer parameter text.
                    int startIndex = StringHelper.IndexOfText(header, Keywords.This + "[", 0, true) + Keywords.This.Length;
                    string indexerParameter = BracketHelper.GetSquareBracketContents(header, startIndex);

                    ConvertPropertyAccessors(lines, lineIndex, "this", typeName, indexerParameter, typeAccessor, StringHelper.CurrentLeadingSpace, overrideKeywordPresent, virtualKeywordPresent, abstractKeywordPresent, ConvertOutsideOfType);
                }
                else
                    ConvertPropertyAccessors(lines, lineIndex, memberName, typeName, "", typeAccessor, StringHelper.CurrentLeadingSpace, overrideKeywordPresent, virtualKeywordPresent, abstractKeywordPresent, ConvertOutsideOfType);
            }

            // Only a bracketed non-"this" name continues to method conversion. Every other
            // property returns here, because its output is the lines inserted or rewritten above
            // and not a def header.
            if (containsPropertyGetOrSetter)
                blockType = BlockType.MethodBlock;
            else
                return;
        }
        else if (isOperator)
        {
            blockType = BlockType.OperatorBlock;

            string operatorName = memberName;
            
            // The true and false operators get a note and an OperatorBlock type but no conversion;
            // the header is returned unchanged.
            if (operatorName == "true" || operatorName == "false")
            {
                ConversionNotes.Add(NoteKind.OperatorOverloadNotConverted);
                return;
            }
        
            OperatorConverter.ConvertOperator(ref header);
        
            // After the operator is rewritten, memberName is replaced with the method name read
            // from the new header, so the name check below compares against it.
            memberName = MemberHeaderParser.GetOperatorMethodName(header);
        }
        else if (isConstructor)
            blockType = BlockType.ConstructorBlock;
        else
            blockType = BlockType.MethodBlock;
        
        AttributeConverter.ConvertAttributes(ref header);
                
        // Parameter types needing imports are collected only for static headers while the
        // ImportTracker is enabled and not suppressed; otherwise null turns collection off in
        // ConvertParameters.
        List<string> typesRequiringImports = ConvertOutsideOfType && ImportTracker.Instance.IsEnabled && !ImportTracker.Instance.IsSuppressed ? new List<string>() : null;

        // Looked up again because the generic stripping, attribute and operator rewrites above may
        // have moved the '('.
        constraintIndex = MemberHeaderParser.IndexOfParameterList(header);
        
        if (constraintIndex > -1)
        {
            string precedingText = header.Substring(0, constraintIndex).TrimEnd().TrimStart();
                                 
            string csIdentifier = IdentifierHelper.GetIdentifierBefore(precedingText, -1);
            
            // When the identifier just before '(' differs from memberName, it is replaced with
            // memberName and private becomes public. The preceding text is then read again from
            // the new header.
            if (csIdentifier != memberName)
            {
                header = StringHelper.ReplaceWholeWord(header, Keywords.Private, Keywords.Public, false, true);
                header = StringHelper.ReplaceWord(header, csIdentifier, memberName, false, true);
            
                constraintIndex = MemberHeaderParser.IndexOfParameterList(header);

                precedingText = header.Substring(0, constraintIndex).Trim();
            }
            
            if (isConstructor && containingTypeName.Length == 0)
                ConversionNotes.Add(NoteKind.ConstructorOutsideOfType);

            // Everything before the name. For "public static int Add" this gives "public static
            // int"; the type "int" is then split off, leaving "public static" as the modifiers.
            string preIdentifierWord = precedingText.Substring(0, precedingText.Length - memberName.Length).Trim();
            
            string outputParameters;

            if (isConstructor)
            {
                typeName = "";
                // A constructor has no return type, so all of the text before its name is kept as
                // modifiers.
                outputParameters = preIdentifierWord.Substring(0, preIdentifierWord.Length).Trim();
            }
            else
            {
                typeName = TypeNameParser.GetTrailingTypeName(preIdentifierWord);
                outputParameters = preIdentifierWord.Substring(0, preIdentifierWord.Length - typeName.Length).Trim();
                
                if (typesRequiringImports != null && ImportTracker.Instance.RequiresImport(typeName))
                    typesRequiringImports.Add(typeName);
            }

            // Non-interface members that end up with no modifiers get private, so the rebuilt
            // header always carries an access word.
            if (outputParameters.Length == 0 && !isInterfaceMember)
                outputParameters = Keywords.Private; 

        
            string parameters = "";

            string extraLines = BracketHelper.GetEnclosedText(header, constraintIndex);

            if (extraLines.Length > 0)
            {
                // An extension method's "this " before its first parameter is dropped before the
                // parameters are converted.
                if (TextSearch.StartsWithText(extraLines, Keywords.This + " "))
                    extraLines = extraLines.Substring(Keywords.This.Length + 1);

                // Without a context, null name lists are passed, so ref and out names are not
                // recorded anywhere.
                if (context == null)
                {
                    int dummy;
                    parameters = ConvertParameters(extraLines, trackVariables, typesRequiringImports, null, null, out dummy, false, -1, null);
                }
                else
                {
                    int dummy;
                    parameters = ConvertParameters(extraLines, trackVariables, typesRequiringImports, context.RefParameterNames, context.OutParameterNames, out dummy, false, -1, context);
                }
            }
            
            string commentText = "";

            // Constructors get no return hint. Void methods get " -> None" when type hints are on.
            // Any other type is converted once, stored in returnTypeInfo for the caller, and
            // written as the hint.
            if (!isConstructor)
            {
                if (typeName == Keywords.Void)
                {
                    if (Options.Current.AddTypeHints)
                        commentText = " -> None";
                }
                else
                {
                    string convertedOverload;
                    string singleLineConvertedOverload;
                    string convertedAttribute;

                    TypeConverter.ConvertType(typeName, out convertedOverload, out singleLineConvertedOverload, out convertedAttribute);

                    returnTypeInfo = new ReturnTypeInfo(convertedOverload, singleLineConvertedOverload, convertedAttribute);
                    
                    if (Options.Current.AddTypeHints)
                        commentText = " -> " + TypeHintWriter.Write(convertedOverload, singleLineConvertedOverload, convertedAttribute, context, false);
                }
            }            
            
            // Rebuilt from scratch in the form leading space, modifiers, name, converted
            // parameters. For example: "    public static Add(a, b)", with the " -> ..." hint
            // added after it when hints are on.
            header = headerLeadingSpace + (outputParameters.Length > 0 ? outputParameters + " " : "") + memberName + "(" + parameters + ")";

            if (Options.Current.AddTypeHints)
                header = header + commentText;
        }

        // Interface members skip access-modifier conversion, matching how they skipped
        // normalization earlier.
        if (!isInterfaceMember)
            AccessModifierConverter.ConvertAccessModifiers(ref header);
        
        // The header becomes a def line with any trailing ';' removed and a ':' added. For
        // example, "    Foo(x);" becomes "    def Foo(x):".
        header = StringHelper.GetLeadingSpace(header) + "def " + header.TrimStart().TrimEnd(';') + ":";
                                                               
        // All three lines are inserted at the same index in reverse order, so they end up in the
        // order "{", pass, "}" directly after the header.
        if (addBlankLinesAroundMethod)
        {
            lines.Insert(lineIndex + 1, StringHelper.GetLeadingSpace(header) + "}");
            lines.Insert(lineIndex + 1, StringHelper.GetLeadingSpace(header) + Indentation.Unit + "pass");
            lines.Insert(lineIndex + 1, StringHelper.GetLeadingSpace(header) + "{");            
        }        
    }
           
    /// <summary>
    /// Builds the Python parameter text for one C# parameter list and returns it joined with ", ".
    /// Along the way it counts parameters that have defaults, records ref and out names in the
    /// given lists, and registers parameters with VariableTracker. A __arglist parameter replaces
    /// the whole result with "__arglist".
    /// </summary>
    public static string ConvertParameters(string parameterText, bool trackVariables, List<string> typesRequiringImports, List<string> refParameterNames, List<string> outParameterNames, out int defaultValueCount, bool convertingPropertyToMethod, int declarationLineIndex, ConversionContext context)
    {
        defaultValueCount = 0;
        
        List<string> parameterStrings = StringHelper.SplitTopLevel(parameterText, ',', false);

        string statementsConvertedParameters = "";

        for (int i = 0; i < parameterStrings.Count; i++)
        {
            parameterStrings[i] = parameterStrings[i].Trim();

            string name;
            string fullParameterType;
            string parameterType;
            string parameterTypeArgs;
            string modifiers;
            bool containsDefaultValue;
            string defaultValue;
            bool isArgList;
            bool isGeneratorParameter;

            MemberHeaderParser.ParseParameter(parameterStrings[i], convertingPropertyToMethod, out name, out fullParameterType, out parameterType, out parameterTypeArgs, out modifiers, out containsDefaultValue, out defaultValue, out isArgList, out isGeneratorParameter);
            
            // Lambda-style parameters with no type get "object" for tracking purposes and are
            // written as a bare name.
            bool addDummyObjectType = convertingPropertyToMethod && parameterType.Length == 0;

            if (addDummyObjectType)
                parameterType = "object";

            if (typesRequiringImports != null && ImportTracker.Instance.RequiresImport(parameterType))
                typesRequiringImports.Add(parameterType);
            
            // Any text built for earlier parameters is discarded, and no later parameters are
            // processed.
            if (isArgList)
            {
                statementsConvertedParameters = "__arglist";
                ConversionNotes.Add(NoteKind.ArgListKeyword);
                break;
            }

            // A default value is converted against the parameter's type, and any "default(...)"
            // result becomes None. The text is only placed into the output later, after the hint
            // when hints are on.
            if (defaultValue.Length > 0)
            {
                int initializerIndex = parameterStrings[i].IndexOf('=');                
                defaultValueCount += 1;
                
                DefaultValueConverter cdt = new DefaultValueConverter(parameterType, fullParameterType, parameterTypeArgs);
                cdt.Convert(ref defaultValue, "", false, false);

                if (TextSearch.StartsWithText(defaultValue, "default("))
                    defaultValue = "None";
                
                parameterStrings[i] = parameterStrings[i].Substring(0, initializerIndex).TrimEnd();
            }
            
            bool referenceParameter = false;
            bool outParameter = false;

            // The out keyword counts only when the modifiers don't start with an [Out] or
            // [System.Runtime.InteropServices.Out] attribute. The keyword is then removed, so it
            // never reaches the Python output.
            if (StringHelper.IndexOfWord(modifiers, Keywords.Out, 0, true) > -1 && !StringHelper.StartsWithAt(modifiers, 0, "[Out", false, true) && !StringHelper.StartsWithAt(modifiers, 0, "[System.Runtime.InteropServices.Out", false, true))
            {
                outParameter = true;
                
                modifiers = StringHelper.ReplaceWholeWord(modifiers, Keywords.Out, "", false, true);
                StringHelper.NormalizeSpaces(ref modifiers);
            }
            else if (StringHelper.IndexOfWord(modifiers, Keywords.Ref, 0, true) > -1)
            {
                referenceParameter = true;
                
                modifiers = StringHelper.ReplaceWholeWord(modifiers, Keywords.Ref, "", false, true);
                StringHelper.NormalizeSpaces(ref modifiers);
            }

            // Leading attributes are pulled out of the modifiers before the params check, and a
            // note is added.
            if (modifiers.StartsWith('['))
            {
                string parameterAttributes;
                AttributeConverter.ExtractAttributes(ref modifiers, out parameterAttributes);
                ConversionNotes.Add(NoteKind.Attributes);
            }

            // A params parameter becomes a star argument, for example "params int[] xs" gives
            // "*xs". In that case the modifiers and default value are left out.
            if (StringHelper.IndexOfWord(modifiers, "params", 0, true) > -1)
            {
                modifiers = StringHelper.ReplaceWholeWord(modifiers, "params", "", false, true);
                isGeneratorParameter = true;
            }
            else
                isGeneratorParameter = false;

            string convertedParameter = "";

            if (isGeneratorParameter)
                convertedParameter = convertedParameter + "*" + name;
            else if (addDummyObjectType)
                convertedParameter = convertedParameter + name;
            else
            {
                convertedParameter = convertedParameter + (modifiers.Length > 0 ? modifiers + " " : "") + name;

                // With type hints on, the default is held back here and added after the annotation
                // at the end of the loop. For example, "int x = 5" gives "x=5" without hints and
                // "x: <hint>=5" with them.
                if (defaultValue.Length > 0)                
                    convertedParameter = convertedParameter + (Options.Current.AddTypeHints && !convertingPropertyToMethod ? "" : "=" + defaultValue);

                if (referenceParameter || outParameter)
                {
                    string valueToSet;

                    if (referenceParameter)
                    {
                        if (refParameterNames != null)
                            refParameterNames.Add(name);

                        // Ref and out values are tracked under "name.<field>", naming the value
                        // field of the helper wrapper object that stands in for the by-reference
                        // argument.
                        valueToSet = name + "." + HelperClasses.RefArgValueFieldName;
                    }
                    else
                    {
                        if (outParameterNames != null)
                            outParameterNames.Add(name);

                        valueToSet = name + "." + HelperClasses.OutArgValueFieldName;
                    }
                    
                    VariableTracker.Instance.AddVariable(valueToSet, fullParameterType, parameterTypeArgs, false, parameterType, false, convertingPropertyToMethod ? declarationLineIndex : 0);                    
                }
            }

            // The tracker may give the variable a new name; if so, every whole-word use of the old
            // name in this parameter's text is swapped for it.
            if (trackVariables)
            {
                var tempDeclarator = VariableTracker.Instance.AddVariable(name, fullParameterType, parameterTypeArgs, false, parameterType, false, convertingPropertyToMethod ? declarationLineIndex : 0);
                
                if (tempDeclarator != null && tempDeclarator.NewName.Length > 0)                
                    convertedParameter = StringHelper.ReplaceWholeWord(convertedParameter, name, tempDeclarator.NewName, false, true);
            }
            
            // The annotation below is added to the running string after this join, so it lands
            // directly after the parameter just added.
            if (i == 0)
                statementsConvertedParameters = convertedParameter;
            else
                statementsConvertedParameters = statementsConvertedParameters + ", " + convertedParameter;

            if (Options.Current.AddTypeHints && !convertingPropertyToMethod) // the main pass converts a lambda's parameters with convertingPropertyToMethod; Python lambdas take no annotations
            {
                string typeCommentText;

                // Ref and out parameters are hinted as their helper wrapper classes, with the
                // parameter type as the generic argument. All other parameters are hinted with
                // their own type.
                if (referenceParameter)                
                    typeCommentText = ": " + TypeHintWriter.Write(HelperClasses.RefObjectClassName, "<" + parameterType + parameterTypeArgs + ">", "", context, false);
                else if (outParameter)                
                    typeCommentText = ": " + TypeHintWriter.Write(HelperClasses.OutObjectClassName, "<" + parameterType + parameterTypeArgs + ">", "", context, false);
                else
                    typeCommentText = ": " + TypeHintWriter.Write(parameterType, fullParameterType, parameterTypeArgs, context, false);
                
                // The held-back default goes after the annotation. It is skipped for params
                // parameters, which never took a default.
                statementsConvertedParameters += typeCommentText + (defaultValue.Length > 0 && !isGeneratorParameter ? "=" + defaultValue : "");
            }                        
        }

        return statementsConvertedParameters;
    }

    
    /// <summary>
    /// Rewrites the lines after a property header whose accessors are on their own lines. The
    /// block's closing brace and the first "{" become "ignore", each get or set line becomes a
    /// method header, and the lines below them are shifted left. For example, "        get" under "
    /// public int X" becomes "    public int " plus GetterName("X") and "()".
    /// </summary>
    private static void ConvertPropertyAccessors(List<string> lines, int headerIndex, string propertyName, string propertyTypeName, string indexerParameter, string typeAccessor, string leadingSpace, bool overrideKeywordPresent, bool virtualKeywordPresent, bool abstractKeywordPresent, bool isStatic)
    {
        bool hasIndexerParameter = indexerParameter.Length > 0;

        // If no block end is found, endIndex is -1 and the loop below never runs, so the lines are
        // left unchanged.
        int blockEndIndex = BlockFinder.FindBlockEnd(lines, headerIndex);

        if (blockEndIndex > -1)
            lines[blockEndIndex] = "ignore";
        
        int headerLeadingSpaceCount = leadingSpace.Length;

        int indentationCorrection = 0;

        // Each modifier keyword present is followed by a space, in the order static, override,
        // virtual, abstract; the string is placed between the access word and the type.
        string getSetModifiers = (isStatic ? Keywords.Static + " " : "") + (overrideKeywordPresent ? Keywords.Override + " " : "") + (virtualKeywordPresent ? Keywords.Virtual + " " : "") + (abstractKeywordPresent ? Keywords.Abstract + " " : "");

        bool convertedToFirstBrace = false;
        bool convertedToGetter = false;
        bool convertedToSetter = false;

        int endIndex = blockEndIndex;
        // The closing line of the block is left out because it was already replaced with "ignore".
        for (int i = headerIndex + 1; i < endIndex; i++)
        {
            string line = lines[i].TrimEnd();

            // Comment lines are only re-indented. After an accessor has been found, they are
            // shifted left by the same amount as code lines. Before that, any comment indented
            // more than 4 spaces is moved 4 to the left.
            if (StringHelper.StartsWithAt(line, 0, CommentHelper.LineCommentStart, true, true))
            {
                if (indentationCorrection > headerLeadingSpaceCount)
                {
                    // Example: header at 4 spaces and accessor at 8 gives a correction of 4, so a
                    // comment at 12 spaces moves to 8. Lines indented less than the correction are
                    // left unchanged.
                    int currentLeadingSpaceCount = line.Length - line.TrimStart().Length;      
                    int totalCorrections = indentationCorrection - headerLeadingSpaceCount;
                
                    if (currentLeadingSpaceCount >= totalCorrections)
                    {
                        int remainingLeadingCount = currentLeadingSpaceCount - totalCorrections;
                        lines[i] = new string(' ', remainingLeadingCount) + lines[i].TrimStart();
                    }
                }
                else if (!convertedToGetter && !convertedToSetter) // Convert comments to match property level convention. 
                {     
                    string remainingLine = line.TrimStart();
                    
                    if (remainingLine.StartsWith('/'))
                    {
                        int currentLeadingSpaceCount = line.Length - remainingLine.Length;

                        if (currentLeadingSpaceCount > 4)
                        {
                            int remainingLeadingCount = currentLeadingSpaceCount - 4; // lead by 4 spaces. 
                            lines[i] = new string(' ', remainingLeadingCount) + remainingLine;
                        }
                    }
                }
                
                continue;
            }
            else
            {
                string conversionComment;
                // The trailing comment is removed only from the local copy, so the exact "{", get
                // and set matches below still work; lines[i] keeps it unless it is rewritten.
                CommentHelper.RemoveTrailingComment(ref line, out conversionComment);
            }

            // Only the first lone "{" is dropped; later braces belong to accessor bodies and are
            // kept.
            if (!convertedToFirstBrace && line.Trim() == "{")
            {
                lines[i] = "ignore";
                convertedToFirstBrace = true;
                continue;
            }

            bool convertedGetOrSet = false;

            // A bare "get" takes the property's access modifier. A get with its own modifier, such
            // as "protected get", uses that modifier instead.
            if (!convertedToGetter && line.Trim() == Keywords.Get)
            {
                string line1 = leadingSpace + typeAccessor + " " + getSetModifiers + propertyTypeName + " ";
                
                lines[i] = line1;
                convertedGetOrSet = true;
            }
            else if (!convertedToGetter && StringHelper.IndexOfWord(line, Keywords.Get, 0, true) > -1)
            {
                string lineAccessor = MemberHeaderParser.GetAccessModifier(line);
                
                string line1 = leadingSpace + lineAccessor + " " + getSetModifiers + propertyTypeName + " ";
                lines[i] = line1;
                convertedGetOrSet = true;
            }
            
            if (convertedGetOrSet)
            {
                convertedToGetter = true;
                // The accessor line's indentation becomes the amount to remove from later lines,
                // so their bodies sit relative to the header again.
                indentationCorrection = StringHelper.GetLeadingSpace(line).Length;

                // An indexer gets get(param), with the bracket contents passed in; any other
                // property gets its named getter with no parameters.
                if (hasIndexerParameter)
                    lines[i] += "get(" + indexerParameter + ")";
                else
                    lines[i] += AccessorNaming.GetterName(propertyName) + "()";
            } 
            else
            {
                convertedGetOrSet = false;

                // Setter matching runs only on lines that weren't taken as a getter. The access
                // modifier is chosen the same way as for get, and the return type is void.
                if (!convertedToSetter && line.Trim() == Keywords.Set)
                {
                    string line1 = leadingSpace + typeAccessor + " " + getSetModifiers + Keywords.Void + " ";
                    
                    lines[i] = line1;
                    convertedGetOrSet = true;
                }
                else if (!convertedToSetter && StringHelper.IndexOfWord(line, Keywords.Set, 0, true) > -1)
                {
                    string lineAccessor = MemberHeaderParser.GetAccessModifier(line);
                    string line1 = leadingSpace + lineAccessor + " " + getSetModifiers + Keywords.Void + " ";
                    
                    lines[i] = line1;
                    convertedGetOrSet = true;
                }
                    
                if (convertedGetOrSet)
                {
                    convertedToSetter = true;
            
                    indentationCorrection = StringHelper.GetLeadingSpace(line).Length;

                    // The setter takes the indexer parameter (if any) followed by a value
                    // parameter of the property type, for example set(int i, int value).
                    if (hasIndexerParameter)                    
                        lines[i] += "set(" + indexerParameter + ", " + propertyTypeName + " " + Keywords.Value + ")";                    
                    else
                        lines[i] += AccessorNaming.SetterName(propertyName) + "(" + propertyTypeName + " " + Keywords.Value + ")";
                }
                else if (indentationCorrection > headerLeadingSpaceCount)
                {
                    // Body lines below an accessor are shifted left by the accessor's indent minus
                    // the header's indent. Lines indented less than that amount are left
                    // unchanged.
                    int currentLeadingSpaceCount = line.Length - line.TrimStart().Length;      
                    int totalCorrections = indentationCorrection - headerLeadingSpaceCount;
                    
                    if (currentLeadingSpaceCount >= totalCorrections)
                    {
                        int remainingLeadingCount = currentLeadingSpaceCount - totalCorrections;
                        lines[i] = new string(' ', remainingLeadingCount) + lines[i].TrimStart();
                    }
                }
            }
        }
    }
}
