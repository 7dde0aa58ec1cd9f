/*
 * Classifies a C# type, given as a name, generic-argument text and array suffix, and rewrites
 * initializer, default or argument text for Python output to fit that classification.
 * GeneralStatement works out every flag once in its constructor, and ProcessGeneralStatement then
 * tries its rewrite rules in a fixed order, recursing into conditional halves. ProcessedCache
 * keeps a variable's name and type parts and rebuilds its GeneralStatement whenever those parts
 * change. ProcessedFrameManager keeps a stack of frames, each with its own deferred statements,
 * members and async/static flags, and exposes it through a static Instance that SetInstance
 * replaces. ProcessedCacheHandler finds a keyword-led call in a statement, passes the text inside
 * its parentheses to ArgumentConverter, and splices the result back in while shifting the caller's
 * indexes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CSharpToPythonLogic;
/// <summary>
/// Holds the classification of one type; after the constructor finishes nothing in the class
/// changes its own state, because its methods only rewrite the statement passed in by ref.
/// </summary>
internal sealed class GeneralStatement
{
    private readonly string _typeName;
    private readonly string _arrayLevels;
    private readonly string _genericName;
    private readonly bool _isList;
    private readonly bool _isDictionary;
    /// <summary>
    /// Number of '[' characters in the array suffix, so "[][]" gives 2; it stays 0 when there is no
    /// suffix.
    /// </summary>
    private readonly int _arrayDepth;
    private readonly bool _isNumeric;
    /// <summary>
    /// When the constructor finds this mapping it returns at once, so _typeMapping stays null
    /// whenever this one is set.
    /// </summary>
    private readonly global::CSharpToPythonLogic.TypeMapping _primaryTypeMapping;
    private readonly global::CSharpToPythonLogic.TypeMapping _typeMapping;
    private readonly bool _isNullable;

    /// <summary>
    /// None for arrays, generic types and names ending in '&gt;' or ']'; for a nullable type whose
    /// last argument is primitive it holds that argument's kind instead.
    /// </summary>
    public global::CSharpToPythonLogic.PrimitiveType _primitiveType
    {
        get;
    }
    /// <summary>
    /// Only computed for non-array types that are neither primitive nor list nor dictionary; true
    /// when either registry returned a mapping.
    /// </summary>
    public bool _hasTypeMapping
    {
        get;
    }

    /// <summary>
    /// All three arguments are read through .Length or EndsWith, so each must be non-null; use
    /// empty strings when a part is absent.
    /// </summary>
    public GeneralStatement(string typeName, string genericName, string arrayLevels)
    {
        this._typeName = typeName;
        this._genericName = genericName;
        this._arrayLevels = arrayLevels;

        // Also catches a whole type text passed as the name alone, such as "int[][]" with an empty
        // suffix, so it is never looked up as a primitive.
        if (_arrayLevels.Length > 0 || _genericName.Length > 0 || this._typeName.EndsWith('>') || this._typeName.EndsWith(']'))
            this._primitiveType = global::CSharpToPythonLogic.PrimitiveType.None;    //Example types -> "IstructureType<int>" "int[][]" 
        else
            this._primitiveType = global::CSharpToPythonLogic.PrimitiveTypeHelper.GetPrimitiveType(this._typeName);

        // Nullable detection is tried only for non-array generic types that are not already
        // primitive, because it needs generic text to take an argument from.
        if (_arrayLevels.Length == 0 && this._primitiveType == global::CSharpToPythonLogic.PrimitiveType.None && this._genericName.Length > 0)
            this._isNullable = global::CSharpToPythonLogic.PrimitiveTypeHelper.IsNullableType(_typeName);

        if (this._isNullable)
        {
            // If the last type argument is primitive, the type collapses to that primitive and the
            // generic text is cleared, so the later steps treat it as a plain primitive while
            // _isNullable stays true; ProcessGeneralStatement then turns "default" into None
            // rather than the primitive's default.
            string ls_new_type_name = global::CSharpToPythonLogic.GenericTypeHelper.GetLastTypeArgument(this._genericName);
            this._primitiveType = global::CSharpToPythonLogic.PrimitiveTypeHelper.GetPrimitiveType(ls_new_type_name);
            if (this._primitiveType != global::CSharpToPythonLogic.PrimitiveType.None)
            {
                this._typeName = ls_new_type_name;
                this._genericName = "";
            }
        }

        // Array types skip every registry lookup; only their depth is recorded.
        if (_arrayLevels.Length == 0)
        {
            if (this._primitiveType == global::CSharpToPythonLogic.PrimitiveType.None)
            {
                // Lists and dictionaries are recognised only when generic text is present; a type
                // marked as either one gets no mapping lookup.
                if (this._genericName.Length > 0 && global::CSharpToPythonLogic.CollectionTypeHelpers.IsListType(this._typeName))
                    this._isList = true;
                else if (this._genericName.Length > 0 && global::CSharpToPythonLogic.CollectionTypeHelpers.IsDictionaryType(this._typeName))
                    this._isDictionary = true;
                else
                {
                    // The argument count lets the registries tell apart generic types that share a
                    // name but differ in arity; it is 0 for non-generic names.
                    int li_argument_count = this._genericName.Length > 0 ? global::CSharpToPythonLogic.GenericTypeHelper.GetTypeArgumentCount(this._genericName) : 0;

                    // The project registry is asked first unless IsUncaughtScriptProject is set,
                    // and a hit there stops the constructor before TypeMappingRegistry is queried.
                    if (global::CSharpToPythonLogic.CSScriptHelpers.IsUncaughtScriptProject == false)
                    {
                        this._primaryTypeMapping = global::CSharpToPythonLogic.ProjectTypeRegistry.Instance.GetPrimaryTypeMapping(this._typeName, li_argument_count);
                        if (this._primaryTypeMapping != null)
                        {
                            //Example: new StringReader(value) where StringReader is a subclass of TextReader and TextReader is a primary type
                            this._hasTypeMapping = true;
                            return;
                        }
                    }
                    this._typeMapping = global::CSharpToPythonLogic.TypeMappingRegistry.Instance.GetTypeMapping(this._typeName, li_argument_count);
                    this._hasTypeMapping = this._typeMapping != null;
                }
            }
            else if (global::CSharpToPythonLogic.PrimitiveTypeHelper.IsNumericType(this._primitiveType))
                this._isNumeric = true;
        }
        else
            this._arrayDepth = global::CSharpToPythonLogic.TextHelper.CountOf(_arrayLevels, '[');
    }

    /// <summary>
    /// Returns true only when the statement was rewritten. The rules are tried in order
    /// (conditional halves, tuple call, empty brackets, array braces, default, mapped identifier)
    /// and the first rule that applies ends the call.
    /// </summary>
    public bool ProcessGeneralStatement(ref string statement, string argumentName, bool isMethodInvocation, bool afterComma)
    {
        // A conditional is handled by rewriting each half on its own; when neither half changes,
        // the whole statement goes on to the rules below.
        if (ProcessConditionalParts(ref statement, argumentName, isMethodInvocation))
            return true;

        if (statement == global::CSharpToPythonLogic.PythonKeywords.Tuple + "()")   //Example: tuple()
        {
            // Keeps the tuple keyword and puts the full C# type text before the parentheses; a
            // name Foo with generic text <int> becomes the keyword, a space, then "Foo<int>()".
            statement = global::CSharpToPythonLogic.PythonKeywords.Tuple + " " + this._typeName + this._genericName + this._arrayLevels + "()";
            return true;
        }

        if (statement.StartsWith('[') && statement.EndsWith(']'))
        {
            // Only the literal "[]" becomes "{}" for a dictionary; bracket text with content falls
            // through to the later rules.
            if (this._isDictionary)
            {
                if (statement == "[]")
                {
                    statement = "{}";
                    return true;
                }
            }
            else if (this._arrayLevels.Length > 0 && this._arrayDepth > 1)
            {
                if (statement == "[]")
                {
                    // Builds one pair of brackets per array level, so depth 3 turns "[]" into
                    // "[[[]]]".
                    statement = global::CSharpToPythonLogic.TextHelper.Repeat(_arrayDepth, "[") + global::CSharpToPythonLogic.TextHelper.Repeat(_arrayDepth, "]");
                    return true;
                }
            }
        }

        // Text that contains "{{}}" is left alone; otherwise every brace becomes a bracket, so
        // "{1, 2}" becomes "[1, 2]". True is returned even when the text had no braces, so no
        // later rule is reached for array types.
        if (this._arrayLevels.Length > 0 && global::CSharpToPythonLogic.TextHelper.Contains(statement, "{{}}") == false)
        {
            statement = statement.Replace('{', '[').Replace('}', ']');
            return true;
        }

        // When the default text for the primitive kind is empty, the statement is left as
        // "default" and the mapping rule may still apply.
        if (statement == global::CSharpToPythonLogic.CSharpKeywords.Default)
        {
            string ls_result;
            if (this._isNullable)
                ls_result = global::CSharpToPythonLogic.PythonKeywords.None;
            else
                ls_result = global::CSharpToPythonLogic.DefaultValueHelper.GetDefaultValue(_primitiveType);

            if (ls_result.Length > 0)
            {
                statement = ls_result;
                return true;
            }
        }

        // The wrapping applies only to a plain identifier that the project registry knows as a
        // variable; other text passes through and the method returns false.
        if (_hasTypeMapping)
        {
            if (global::CSharpToPythonLogic.IdentifierHelpers.IsIdentifier(statement) && global::CSharpToPythonLogic.ProjectTypeRegistry.Instance.ContainsVariable(statement))
            {
                // The explicit argument name, if any, takes the place of the generic text; for
                // example, with no generic text, a mapping full name A.B and the statement "value"
                // give "new A.B(value)".
                string ls_argument = argumentName.Length > 0 ? argumentName : this._genericName;
                if (this._primaryTypeMapping != null)
                {
                    // A primary mapping inside the current namespace prefix is written with the C#
                    // type name; any other primary mapping is written with its full name.
                    if (global::CSharpToPythonLogic.StringHelper.StartsWith(this._primaryTypeMapping._fullName, global::CSharpToPythonLogic.ProcessedFrameManager.Instance._namespacePrefix + "."))
                        statement = "new " + this._typeName + ls_argument + "(" + statement + ")";
                    else
                        statement = "new " + this._primaryTypeMapping._fullName + ls_argument + "(" + statement + ")";
                }
                else if (this._typeMapping != null)
                {
                    // A registry mapping with an empty full name falls back to the C# type name.
                    if (this._typeMapping._fullName.Length > 0)
                        statement = "new " + this._typeMapping._fullName + ls_argument + "(" + statement + ")";
                    else
                        statement = "new " + this._typeName + ls_argument + "(" + statement + ")";
                }
                else
                    statement = "new " + this._typeName + ls_argument + "(" + statement + ")";
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Processes the two branches of a conditional separately. The branch after the comma is
    /// spliced in first: it lies later in the string, so changing it does not move
    /// li_start_of_parens_index, which the splice of the earlier branch relies on. Null literals
    /// are never rewritten.
    /// </summary>
    private bool ProcessConditionalParts(ref string statement, string argumentName, bool isMethodInvocation)
    {
        if (global::CSharpToPythonLogic.StatementHelper.TrySplitConditional(statement, out int li_start_of_parens_index, out string ls_before_comma_statement, out int li_index_after_comma, out string ls_after_comma_statement))
        {
            bool lb_after_comma_converted = false;
            if (global::CSharpToPythonLogic.StatementHelper.IsNullLiteral(ls_after_comma_statement) == false)
            {
                int li_length = ls_after_comma_statement.Length;
                // The length is taken before the recursive call because the call may change the
                // text, and the splice must replace exactly the original span.
                if (ProcessGeneralStatement(ref ls_after_comma_statement, argumentName, isMethodInvocation, false))
                {
                    lb_after_comma_converted = true;
                    statement = global::CSharpToPythonLogic.StringHelper.ReplaceAt(statement, li_index_after_comma, li_length, ls_after_comma_statement);
                }
            }

            bool lb_before_comma_converted = false;
            if (global::CSharpToPythonLogic.StatementHelper.IsNullLiteral(ls_before_comma_statement) == false)
            {
                int li_length = ls_before_comma_statement.Length;
                if (ProcessGeneralStatement(ref ls_before_comma_statement, argumentName, isMethodInvocation, false))
                {
                    lb_before_comma_converted = true;
                    statement = global::CSharpToPythonLogic.StringHelper.ReplaceAt(statement, li_start_of_parens_index, li_length, ls_before_comma_statement);
                }
            }

            // Either half changing counts as a conversion, so the caller stops trying the other
            // rules on the whole statement.
            if (lb_before_comma_converted || lb_after_comma_converted)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Rewrites the operand on one side of a cast or call whose parentheses are at openParenIndex
    /// and closeParenIndex. An operator after the closing parenthesis is handled first; otherwise
    /// an operator before the opening parenthesis is used. Only the second case moves text ahead of
    /// the parentheses, so only that case shifts the two ref indexes.
    /// </summary>
    public void ProcessGeneralMethodCallStatements(ref string statement, string argumentName, ref int openParenIndex, ref int closeParenIndex)
    {
        if (openParenIndex > 0 && TextHelper.GetCharBefore(statement, openParenIndex - 1) == ')')    //statement -> "Console.WriteLine(((string)array.GetValue(0)).Substring(0))" and is already being processed
            return;

        // Once an operator is found after the closing parenthesis, the method returns whether or
        // not it rewrote anything, so the before-operator branch is never tried in that case.
        if (closeParenIndex < statement.Length)
        {
            string ls_operator = global::CSharpToPythonLogic.StatementHelper.GetOperatorAfter(statement, closeParenIndex, out bool lb_after_comma);
            if (ls_operator.Length > 0)
            {
                // li_index points just past the operator; the text after it is read from li_index
                // - 1.
                int li_index = global::CSharpToPythonLogic.StringHelper.IndexOf(statement, ls_operator, closeParenIndex) + ls_operator.Length;
                string ls_value = global::CSharpToPythonLogic.StatementHelper.GetTextAfter(statement, li_index - 1, global::CSharpToPythonLogic.ScanType.None).Trim();
                int li_value_length = ls_value.Length;
                if (li_value_length == 0)
                    return;
                // The value is searched for from just after the operator, so an earlier copy of
                // the same text in the statement is not the one replaced.
                int li_value_index = global::CSharpToPythonLogic.StringHelper.IndexOf(statement, ls_value, li_index);
                if (ProcessGeneralStatement(ref ls_value, argumentName, false, lb_after_comma))
                    statement = global::CSharpToPythonLogic.StringHelper.ReplaceAt(statement, li_value_index, li_value_length, ls_value);
                return;
            }
        }
        
        if (openParenIndex > 0)
        {
            if (closeParenIndex < statement.Length && global::CSharpToPythonLogic.TextHelper.GetCharAfter(statement, closeParenIndex) == '.')    //statement -> "Console.WriteLine((((List<int>)array1)[0]).ToString())" and is already being processed
                return;

            // Looks at whatever operator text comes right before the opening parenthesis; if there
            // is none, nothing changes.
            string ls_closing_parentheses = global::CSharpToPythonLogic.StatementHelper.GetOperatorBefore(statement, openParenIndex);
            if (ls_closing_parentheses.Length > 0)
            {
                // Searched backward from just before the opening parenthesis, so the match found
                // is the nearest one on its left.
                int li_index = global::CSharpToPythonLogic.StringHelper.LastIndexOf(statement, ls_closing_parentheses, openParenIndex - 1);
                string ls_value = global::CSharpToPythonLogic.StatementHelper.GetTextBefore(statement, li_index, global::CSharpToPythonLogic.ScanType.None).Trim();
                int li_value_length = ls_value.Length;
                if (li_value_length == 0)
                    return;
                // The backward search finds the nearest copy of the value before the operator,
                // which is the span that gets spliced.
                int li_value_index = global::CSharpToPythonLogic.StringHelper.LastIndexOf(statement, ls_value, li_index);
                if (ProcessGeneralStatement(ref ls_value, argumentName, false, true))
                {
                    statement = global::CSharpToPythonLogic.StringHelper.ReplaceAt(statement, li_value_index, li_value_length, ls_value);
                    // The replaced value lies before both parentheses, so both indexes move by the
                    // change in length; "x" becoming "new T(x)" moves each one right by 7.
                    openParenIndex = openParenIndex + (ls_value.Length - li_value_length);
                    closeParenIndex = closeParenIndex + (ls_value.Length - li_value_length);
                }
            }
        }
    }
}
/// <summary>
/// Describes one declared variable: its name, declaration text, flags and type parts, along with a
/// GeneralStatement built from those parts.
/// </summary>
internal sealed class ProcessedCache
{
    public string _name { get; }
    public string _declaration { get; }
    public bool _isCache { get; }
    public bool _isPrimaryType { get; }
    public bool _isCatchParameter { get; }
    public global::CSharpToPythonLogic.TypeLookup _typeLookup { get; private set; }
    public string _typeName { get; private set; }
    public string _genericName { get; private set; }
    public string _arrayLevels { get; private set; }
    public global::CSharpToPythonLogic.GeneralStatement _statement { get; private set; }
    /// <summary>
    /// Starts empty on each new instance and is given its own copy in Copy, so a copy never shares
    /// the set with its source.
    /// </summary>
    public System.Collections.Generic.HashSet<global::CSharpToPythonLogic.PrimitiveType> _primitiveTypes { get; private set; } = new System.Collections.Generic.HashSet<global::CSharpToPythonLogic.PrimitiveType>();

    public ProcessedCache(
        string name, string typeName, string arrayLevels, 
        string genericName, string declaration, bool isCache, 
        bool isPrimaryType, global::CSharpToPythonLogic.TypeLookup typeLookup, bool isCatchParameter)
    {
        // A script project keeps the type name as given, and so does an empty name; otherwise a
        // class example registered for the name and arity replaces it with that example's full
        // name.
        if (global::CSharpToPythonLogic.CSScriptHelpers.IsUncaughtScriptProject)
            this._typeName = typeName;
        else if (typeName.Length == 0)
            this._typeName = typeName;
        else
        {
            int li_argument_count = genericName.Length > 0 ? global::CSharpToPythonLogic.GenericTypeHelper.GetTypeArgumentCount(genericName) : 0;

            if (global::CSharpToPythonLogic.ProjectTypeRegistry.Instance.TryGetClassExample(typeName, li_argument_count, out global::CSharpToPythonLogic.ClassInstanceExample lt_example))
                this._typeName = lt_example._fullName;
            else
                this._typeName = typeName;
        }
        this._arrayLevels = arrayLevels;
        this._genericName = genericName;
        this._typeLookup = typeLookup;
        this._name = name;
        this._isCache = isCache;
        this._isPrimaryType = isPrimaryType;
        this._declaration = declaration;
        this._isCatchParameter = isCatchParameter;
        // Runs last so that the statement is built from the type name already resolved above.
        CreateStatement();
    }

    /// <summary>
    /// MemberwiseClone is shallow; the set and the type lookup are replaced so that changes to a
    /// copy stay in that copy. _statement stays shared, which holds because GeneralStatement is
    /// never changed after construction and ResolveTypeLookup assigns a new one instead.
    /// </summary>
    public global::CSharpToPythonLogic.ProcessedCache Copy
    {
        get
        {
            global::CSharpToPythonLogic.ProcessedCache lt_layer_group = (global::CSharpToPythonLogic.ProcessedCache)MemberwiseClone();

            if (this._primitiveTypes != null)
                lt_layer_group._primitiveTypes = global::CSharpToPythonLogic.CollectionHelper.Copy(this._primitiveTypes);

            if (this._typeLookup != null)
                lt_layer_group._typeLookup = this._typeLookup.Copy;

            return lt_layer_group;
        }
    }

    /// <summary>
    /// _typeLookup must be non-null here. An index above -1 marks a pending type; once its text is
    /// non-empty the index is cleared so the lookup resolves only once, and the type parts and
    /// statement are rebuilt. Empty text leaves it pending for a later call.
    /// </summary>
    public void ResolveTypeLookup()
    {
        if (this._typeLookup._typeIndex > -1)
        {
            string ls_value = global::CSharpToPythonLogic.ProcessedFrameManager.Instance.GetTypeText(_typeLookup._typeIndex);
            if (ls_value.Length > 0)
            {
                this._typeLookup.ClearTypeIndex();
                global::CSharpToPythonLogic.StatementHelper.SplitTypeName(ls_value, out string ls_type_name, out string ls_argument_name, out string ls_arraylevels);
                this._typeName = ls_type_name;
                this._genericName = ls_argument_name;
                this._arrayLevels = ls_arraylevels;
                CreateStatement();
            }
        }
    }

    private void CreateStatement()
    {
        _statement = new global::CSharpToPythonLogic.GeneralStatement(_typeName, _genericName, _arrayLevels);
    }
}
/// <summary>
/// The private constructor means instances come only from the initial Instance value and from Copy.
/// </summary>
internal sealed class ProcessedFrameManager : global::CSharpToPythonLogic.FrameManager
{
    private ProcessedFrameManager() { }

    /// <summary>
    /// Instance becomes a copy of the top manager, so later changes through Instance do not reach
    /// the manager on the given stack.
    /// </summary>
    public static void SetInstance(global::System.Collections.Generic.Stack<ProcessedFrameManager> frameManagers)
    {
        Instance = frameManagers.Peek().Copy;
    }

    public new ProcessedFrameManager Copy
    {
        get
        {
            return (ProcessedFrameManager)base.Copy;
        }
    }

    /// <summary>
    /// Returns the top frame's deferred statements, or null when no frame has been pushed.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<DeferredStatement> _deferredStatements {
        get {
            if (this._frames.Count > 0)
                return ((ProcessedFrame)this._frames.Peek())._deferredStatements;
            else
                return null;
        }
    }

    /// <summary>
    /// Unlike the getter above, this does not check for an empty frame stack, so call it only after
    /// a frame is pushed.
    /// </summary>
    public void AddDeferredStatements(System.Collections.Generic.IReadOnlyList<DeferredStatement> deferredStatements)
    {
        ((ProcessedFrame)this._frames.Peek())._deferredStatements.AddRange(deferredStatements);
    }

    /// <summary>
    /// A key equal to the top frame's key is ignored, with no push and no update. Otherwise the new
    /// frame is pushed before UpdateCurrentFrame and UpdateCaches run, so both of them see it as
    /// the top.
    /// </summary>
    public void PushFrame(
        string key, System.Collections.Generic.IReadOnlyList<string> usings, 
        System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.List<string>> aliases, 
        FrameKind kind, int memberIndex, 
        bool isAsync, bool isIterator, bool isStatic, System.Collections.Generic.IReadOnlyList<string> namespaces)
    {
        if (this._frames.Count > 0 && this._frames.Peek()._key == key)
            return; //This fixes issues of inconsistent frames perhaps due to Razor

        ProcessedFrame lt_processed_frame = new ProcessedFrame(key, usings, kind, memberIndex, isAsync, isIterator, isStatic, namespaces, aliases);
        this._frames.Push((ScopeManager.Scope)lt_processed_frame);
        this.UpdateCurrentFrame();
        this.UpdateCaches();
    }

    /// <summary>
    /// False when no frame has been pushed.
    /// </summary>
    public bool _isStaticFrame
    {
        get
        {
            return this._frames.Count > 0 && ((ProcessedFrame)this._frames.Peek())._isStatic;
        }
    }

    /// <summary>
    /// False when no frame has been pushed.
    /// </summary>
    public bool _isAsyncFrame
    {
        get
        {
            return this._frames.Count > 0 && ((ProcessedFrame)this._frames.Peek())._isAsync;
        }
    }

    /// <summary>
    /// Null when no frame has been pushed.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<global::MemberDefinition> _frameMembers
    {
        get
        {
            if (this._frames.Count > 0)
                return ((ProcessedFrame)this._frames.Peek())._members;
            else
                return null;
        }
    }

    /// <summary>
    /// Starts as a fresh empty manager and is replaced only through SetInstance.
    /// </summary>
    public static global::CSharpToPythonLogic.ProcessedFrameManager Instance { get; private set; } = new global::CSharpToPythonLogic.ProcessedFrameManager();

    /// <summary>
    /// Adds async, iterator and static flags, the frame's members and a deferred-statement list to
    /// the base frame.
    /// </summary>
    private sealed class ProcessedFrame : global::CSharpToPythonLogic.FrameManager.Frame
    {
        public bool _isAsync { get; }
        public bool _isIterator
        {
            get;
        }
        public bool _isStatic
        {
            get;
        }
        public System.Collections.Generic.IReadOnlyList<global::MemberDefinition> _members { get; private set; }
        public System.Collections.Generic.List<global::CSharpToPythonLogic.DeferredStatement> _deferredStatements { get; private set; } = new System.Collections.Generic.List<global::CSharpToPythonLogic.DeferredStatement>();

        public ProcessedFrame(string key, System.Collections.Generic.IReadOnlyList<string> usings, global::CSharpToPythonLogic.FrameKind kind, int memberIndex, bool isAsync, bool isIterator, bool isStatic, System.Collections.Generic.IReadOnlyList<string> namespaces, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.List<string>> aliases) : base(key, usings, kind, namespaces, aliases)
        {
            this._isAsync = isAsync;
            this._isIterator = isIterator;
            this._isStatic = isStatic;
            // Members are fetched from the project registry using the frame key, passed twice, and
            // the member index.
            this._members = global::CSharpToPythonLogic.ProjectTypeRegistry.Instance.GetMembers(_key, _key, memberIndex);
        }

        /// <summary>
        /// The member list is copied so a copied frame does not share it with the original.
        /// </summary>
        public new ProcessedFrameManager.ProcessedFrame Copy
        {
            get
            {
                ProcessedFrameManager.ProcessedFrame lt_processed_frame = (ProcessedFrameManager.ProcessedFrame)base.Copy;
                lt_processed_frame._members = global::CSharpToPythonLogic.CollectionHelper.Copy(this._members);
                return lt_processed_frame;
            }
        }
    }
}

/// <summary>
/// A single shared instance behind a private constructor; all of its behaviour comes from
/// TypeMappingsBase.
/// </summary>
public sealed class PythonTypeMappings : global::CSharpToPythonLogic.TypeMappingsBase
{
    private PythonTypeMappings()
    {
    }

    public static PythonTypeMappings Instance
    {
        get;
    } = new PythonTypeMappings();
}
/// <summary>
/// Wraps one text block and a list of caches. Each public entry point first calls
/// TextConversionHelpers.Convert and, only if that succeeds, UpdateStatements; the &amp;&amp; stops
/// at the first false, so a failed Convert leaves the statement untouched.
/// </summary>
internal sealed class ProcessedCacheHandler
{
    private readonly string _identifier;
    public System.Collections.Generic.IReadOnlyList<global::CSharpToPythonLogic.ProcessedCache> _caches { get; }
    public bool _isPrimaryCache { get; }
    public global::CSharpToPythonLogic.TextBlock _text { get; }
    /// <summary>
    /// False until AfterPrimaryConversion is called; it is passed to every Convert call afterwards.
    /// </summary>
    private bool _afterConversion;

    public ProcessedCacheHandler(string text, string identifier, bool isPrimaryCache, int startIndex, int endIndex, global::System.Collections.Generic.IReadOnlyList<ProcessedCache> caches, bool startsOut)
    {
        this._caches = caches;
        this._text = new global::CSharpToPythonLogic.TextBlock(text, false, true, false, startIndex, endIndex, startsOut, false, false);
        this._isPrimaryCache = isPrimaryCache;
        this._identifier = identifier;
    }

    public void AfterPrimaryConversion()
    {
        this._afterConversion = true;
    }

    /// <summary>
    /// Uses ConvertKey starting at statementOffsetIndex; that index is a by-value parameter here,
    /// so changes UpdateStatements makes to the key start do not reach the caller.
    /// </summary>
    public bool Process(ref string statement, int statementOffsetIndex, global::System.Text.StringBuilder currentConversion, global::System.Collections.Generic.List<string> variableTypes, ref int index, bool afterPeriod, global::CSharpToPythonLogic.ProcessedState processedState)
    {
        return 
            global::CSharpToPythonLogic.TextConversionHelpers.Convert(statement, global::CSharpToPythonLogic.CSharpKeywords.ConvertKey, statementOffsetIndex, out string ls_next_convertor_string, out int li_convert_type_start_index, out int li_convert_type_end_index, afterPeriod, this._text, this._caches, this._afterConversion, false) &&
            this.UpdateStatements(ref statement, global::CSharpToPythonLogic.CSharpKeywords.ConvertKey, ls_next_convertor_string, currentConversion, variableTypes, ref index, ref statementOffsetIndex, ref li_convert_type_end_index, processedState);
    }

    /// <summary>
    /// Runs only when the identifier matches the one this handler was created with;
    /// statementOffsetIndex is by ref here, so the caller sees the key start that UpdateStatements
    /// moves.
    /// </summary>
    public bool ProcessOnIdentifier(ref string statement, ref int statementOffsetIndex, StringBuilder currentConversion, string identifier, List<string> variableTypes, ref int index, bool afterPeriod, ProcessedState processedState)
    {
        return _identifier == identifier &&
            TextConversionHelpers.Convert(statement, CSharpKeywords.ExtraConvertKey, statementOffsetIndex, out string ls_next_convertor_string, out int li_convert_type_start_index, out int li_convert_type_end_index, afterPeriod, _text, _caches, _afterConversion, false) &&
            UpdateStatements(ref statement, CSharpKeywords.ExtraConvertKey, ls_next_convertor_string, currentConversion, variableTypes, ref index, ref statementOffsetIndex, ref li_convert_type_end_index, processedState);
    }

    /// <summary>
    /// Finds the key from startIndex onward and uses that position both for Convert and as the key
    /// start for UpdateStatements.
    /// </summary>
    public bool ProcessAt(ref string statement, string key, int startIndex, global::System.Text.StringBuilder currentConversion, global::System.Collections.Generic.List<string> variableTypes, ref int index, bool afterPeriod, global::CSharpToPythonLogic.ProcessedState processedState)
    {
        //statement -> "new TupleSyntax_S(SyntaxToken.CreateWithValue(SyntaxKind.OpenParenToken, "(", ThreeSpaces), statement, SyntaxToken.CreateWithValue(SyntaxKind.CloseParenToken, ")", default(GreenNode)))"
        int li_convert_type_start_index = global::CSharpToPythonLogic.StringHelper.IndexOf(statement, key, startIndex);
        
        return
            global::CSharpToPythonLogic.TextConversionHelpers.Convert(statement, key, li_convert_type_start_index, out string ls_next_convertor_string, out int li_convert_location_index, out int li_convert_type_end_index, afterPeriod, this._text, this._caches, this._afterConversion, false) &&
            this.UpdateStatements(ref statement, key, ls_next_convertor_string, currentConversion, variableTypes, ref index, ref li_convert_type_start_index, ref li_convert_type_end_index, processedState);
    }

    /// <summary>
    /// Returns false only when a parenthesis cannot be found or the argument conversion fails or is
    /// refused. When caches are null or the key is not at keyStartIndex, nothing happens and true
    /// is returned.
    /// </summary>
    private bool UpdateStatements(ref string statement, string key, string nextConverterString, global::System.Text.StringBuilder currentConversion, global::System.Collections.Generic.List<string> variableTypes, ref int index, ref int keyStartIndex, ref int keyEndIndex, global::CSharpToPythonLogic.ProcessedState processedState)
    {
        //keyStartIndex is when the next extra conversion type key begins
        //keyEndIndex is when the next extra conversion type key ends

        if (this._caches != null && keyStartIndex < statement.Length && global::CSharpToPythonLogic.TextHelper.IsWordAt(statement, keyStartIndex, key, false, true))
        {
            // ls_index is filled here and passed on to ArgumentConverter.
            int li_open_parenthesis_index = global::CSharpToPythonLogic.StatementHelper.FindOpenParenthesis(statement, keyStartIndex, key, out string ls_index);
            if (li_open_parenthesis_index == -1)
                return false;

            int li_close_parenthesis_index = global::CSharpToPythonLogic.ParenthesesHelper.FindClosingParenthesis(statement, li_open_parenthesis_index);
            if (li_close_parenthesis_index == -1)
                return false;

            // Empty argument text means nothing needs converting, and the method returns true.
            string ls_argument_text = global::CSharpToPythonLogic.ParenthesesHelper.GetTextBetween(statement, li_open_parenthesis_index, li_close_parenthesis_index);
            if (ls_argument_text.Length > 0)
            {
                // The original length is kept because ConvertArguments may rewrite the statement
                // by ref, and the splice below must replace exactly the old argument span.
                int li_original_length = ls_argument_text.Length;
                string ls_next_text = global::CSharpToPythonLogic.ArgumentConverter.ConvertArguments(ref statement, this._text, this._caches, ls_argument_text, currentConversion, variableTypes, ref index, nextConverterString, ls_index, out bool lb_startout_convert, out bool lb_periodfinal, out bool lb_varfinav, processedState);
                if (ls_next_text.Length == 0)
                    return false;

                if (lb_varfinav)
                    return false; //Example -> "\"TupleSyntax_S\" >> \"IEnumerable\"" to "\"tuple\" >> \"list\""

                // When either flag is set, the statement may have moved, so the key is found again
                // from the start of the statement and both parentheses are located again, with
                // keyEndIndex set to one past the closing parenthesis.
                if (lb_startout_convert || lb_periodfinal)
                {
                    keyStartIndex = global::CSharpToPythonLogic.TextHelper.IndexOfWord(statement, key, 0, true);
                    if (keyStartIndex == -1)
                        return false;

                    li_open_parenthesis_index = global::CSharpToPythonLogic.StatementHelper.FindOpenParenthesis(statement, keyStartIndex, key, out ls_index);
                    keyEndIndex = global::CSharpToPythonLogic.ParenthesesHelper.FindClosingParenthesis(statement, li_open_parenthesis_index) + 1;
                }

                // Replaces the text just inside the opening parenthesis, then shifts keyEndIndex
                // by the change in length; ten characters of arguments becoming fourteen moves it
                // right by 4.
                statement = global::CSharpToPythonLogic.StringHelper.ReplaceAt(statement, li_open_parenthesis_index + 1, li_original_length, ls_next_text);
                keyEndIndex = keyEndIndex + (ls_next_text.Length - li_original_length);
            }
        }

        return true;
    }
}
