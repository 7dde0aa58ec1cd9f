/*
 * Answers type and member questions for the converter by asking the project being converted
 * (CurrentProjectTokenValues) first and the user-defined token values (UserDefinedTokenValues)
 * second, and returns the first hit. While CanReturnTempDictionaryReplacement is true,
 * TryGetDotSegmentTypeInfo, IsDefinedType and both TryResolveTypeName overloads skip the project
 * and ask only the user-defined values. It also holds fixed name sets for dictionary, list and
 * Object members, a parser that splits a composite format item into its parts, and two recorders
 * that add type references and relations for the file being converted.
 */
using System.Collections;


namespace CSharpToPythonLogic;

public static partial class HelperMethodsDeclAndRef
{
    /// <summary>
    /// Holds bare and namespace-qualified dictionary type names, without type arguments. The set
    /// uses the default comparer, so matching is case-sensitive even for VB source.
    /// </summary>
    public static HashSet<string> kDictionaryDecl { get; private set; } =
    [
        "Dictionary", "System.Collections.Generic.Dictionary",
        "IReadOnlyDictionary", "System.Collections.Generic.IReadOnlyDictionary",
        "IDictionary", "System.Collections.Generic.IDictionary",
        "SortedDictionary", "System.Collections.Generic.SortedDictionary",
        "ConcurrentDictionary", "System.Collections.Concurrent.ConcurrentDictionary"
    ];

    /// <summary>
    /// Matches kDictionaryDecl minus the IReadOnlyDictionary and IDictionary interface names.
    /// </summary>
    public static HashSet<string> kMutableDictionaryDecl { get; private set; } =
    [
        "Dictionary", "System.Collections.Generic.Dictionary",
        "SortedDictionary", "System.Collections.Generic.SortedDictionary",
        "ConcurrentDictionary", "System.Collections.Concurrent.ConcurrentDictionary"
    ];

    /// <summary>
    /// Lists four list types, each in bare and System.Collections.Generic-qualified form, using
    /// case-sensitive matching.
    /// </summary>
    public static HashSet<string> kArrayOrListDecl { get; private set; } =
    [
        "List", "System.Collections.Generic.List",
        "IReadOnlyList", "System.Collections.Generic.IReadOnlyList",
        "IList", "System.Collections.Generic.IList",
        "LinkedList", "System.Collections.Generic.LinkedList"
    ];

    /// <summary>
    /// Names of methods treated as returning a new object; the static constructor fills this set
    /// together with ObjectMethodNames.
    /// </summary>
    static readonly HashSet<string> kReturnsNewObject;
    internal static HashSet<string> ObjectMethodNames { get; }

    /// <summary>
    /// Runs once, on first use of the class, so the source language read here fixes the comparers
    /// for the rest of the process. VB source gets OrdinalIgnoreCase sets because VB names are
    /// case-insensitive; other languages get the default case-sensitive comparer.
    /// </summary>
    static HelperMethodsDeclAndRef()
    {
        if (Languages.IsSourceVB)
        {
            ObjectMethodNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "GetType", "GetHashCode", "ToString", "ReferenceEquals", "Equals", "MemberwiseClone" };
            kReturnsNewObject = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Clone", "GetObject", "MemberwiseClone" };
        }
        else
        {
            ObjectMethodNames = ["GetType", "GetHashCode", "ToString", "ReferenceEquals", "Equals", "MemberwiseClone"];
            kReturnsNewObject = ["Clone", "GetObject", "MemberwiseClone"];
        }
    }

    public static bool CanReturnTempDictionaryReplacement
    {
        get
        {
            // True when either the TempDictionaryKeysCode or the TempDictionaryKeysCodeExp token
            // value is enabled.
            return UserDefinedTokenValues.Instance.TempDictionaryKeysCode.Enabled || UserDefinedTokenValues.Instance.TempDictionaryKeysCodeExp.Enabled;
        }
    }

    public static bool OptionalTempDictionaryAccessResult
    {
        get
        {
            // Always the negation of TempDictionaryValuesCodeOnly: false only when
            // TempDictionaryValuesCode is on and TempDictionaryValuesCodeExp is off.
            return !ConversionOptions.Instance.TempDictionaryValuesCode || ConversionOptions.Instance.TempDictionaryValuesCodeExp;
        }
    }
    public static bool TempDictionaryValuesCodeOnly
    {
        get
        {
            return ConversionOptions.Instance.TempDictionaryValuesCode && !ConversionOptions.Instance.TempDictionaryValuesCodeExp;
        }
    }

    /// <summary>
    /// Returns whether the name starting at currentNameStart in sourceString may be remapped. It
    /// refuses a name used as a typeof( or GetType( argument. It also refuses a name followed by
    /// '.' and a member that is neither called nor indexed, unless that member is one of the listed
    /// exceptions. Everything else passes.
    /// </summary>
    internal static bool RemapNameCondition(string sourceString, string currentName, int currentNameStart)
    {
        if (Languages.IsSourceCSharp)
        {
            // Only the text just before the name is checked, so for typeof(A.B) the name A is
            // refused but B is not, since the text before B ends in "typeof(A.".
            string textUpToCurrentName = StringUtilities.RemoveSpaces(sourceString.Substring(0, currentNameStart));
            if (StringUtilities.EndsWithText(textUpToCurrentName, "typeof("))
                return false;
        }
        else if (Languages.IsSourceVB &&
            StringUtilities.EndsWithText(StringUtilities.RemoveSpaces(sourceString.Substring(0, currentNameStart)), "GetType("))
        {
            return false;
        }

        int currentNameExclusiveEnd = currentNameStart + currentName.Length;
        // A name that ends the string, or is followed by anything but '.', skips this block and
        // passes.
        if (currentNameExclusiveEnd + 1 < sourceString.Length && sourceString[currentNameExclusiveEnd] == '.')
        {
            string identifierImmediatelyAfter = Utilities.GetFirstIdentifierToken(sourceString, currentNameExclusiveEnd + 1);

            if (Languages.IsSourceJava)
            {
                // For Java source, forValue or valueOf after the dot refuses the remap even when
                // the member is called.
                if (identifierImmediatelyAfter == "forValue" || identifierImmediatelyAfter == "valueOf")
                    return false;
            }

            int identifierEnd = currentNameExclusiveEnd + 1 + identifierImmediatelyAfter.Length;
            // The member counts as a plain access when the next character exists and is neither
            // '(' nor '['. For example, in "Color.Red)" the name Color is followed by Red and then
            // ')', so false is returned. "Color.Red(", or a member that ends the string, lets true
            // through.
            if (identifierEnd < sourceString.Length && sourceString[identifierEnd] != '(' && sourceString[identifierEnd] != '[')
            {
                // Java getValue and compareTo, and the listed members such as HasFlag or ToString,
                // are accepted as plain accesses and still return true.
                if (Languages.IsSourceJava && (identifierImmediatelyAfter == "getValue" || identifierImmediatelyAfter == "compareTo"))
                {
                    // let it fall through
                }
                else if (identifierImmediatelyAfter != "HasFlag" && identifierImmediatelyAfter != "HasValue" && identifierImmediatelyAfter != "CompareTo" &&
                    identifierImmediatelyAfter != "Equals" && identifierImmediatelyAfter != "GetHashCode" && identifierImmediatelyAfter != "GetType"
                    && identifierImmediatelyAfter != "GetTypeCode" && identifierImmediatelyAfter != "ToString")
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Builds the key by prefixing definedInClassName with methodContainingClass and a dot when
    /// that is non-empty, so "Outer" and "Inner" give "Outer.Inner". It returns the converters from
    /// the first source that has the key: the project's built member, then the user class
    /// converters, then the base class converters. A built member found in the project ends the
    /// search. A miss everywhere, or any exception during the lookups, yields null.
    /// </summary>
    internal static List<ObjectCreationConversion>? GetLocalUCObjInitConverters(string methodContainingClass, int definedInClassNameStart, string definedInClassName)
    {
        try
        {
            var fullContainingName = (methodContainingClass.Length > 0 ? methodContainingClass + '.' : "") + definedInClassName;
            var currentClass = CurrentProjectTokenValues.Instance.GetBuiltMemberByKey(fullContainingName, definedInClassNameStart);
            if (currentClass != null)
                return currentClass.ObjectCreationConverters;
            else if (UserDefinedTokenValues.Instance.TryGetUserClassObjectCreationConverters(fullContainingName, definedInClassNameStart, out var userConverters))
                return userConverters;
            else if (UserDefinedTokenValues.Instance.TryGetBaseClassObjectCreationConverters(fullContainingName, definedInClassNameStart, out var baseConverters))
                return baseConverters;
        }
        catch { }
        return null;
    }
    /// <summary>
    /// The project's answer wins. The user-defined one is used only when the project has no such
    /// property, and a miss in both returns false with isReadOnlyValue false.
    /// </summary>
    internal static bool HasPropertyValue(string typeText, out bool isReadOnlyValue)
    {
        if (CurrentProjectTokenValues.Instance.TryGetProperty(typeText, out isReadOnlyValue))
            return true;
        else if (UserDefinedTokenValues.Instance.TryGetProperty(typeText, out var isClassReadOnlyValue))
        {
            isReadOnlyValue = isClassReadOnlyValue;
            return true;
        }
        isReadOnlyValue = false;
        return false;
    }

    internal static bool TryGetDotSegmentTypeInfo(string typeText, int idStart)
    {
        // Intrinsic types are refused before any lookup. Type arguments are then stripped, and
        // both the stripped text and its name from TypeNameUtilities.GetNameOfType go to each
        // lookup.
        if (KnownTypes.IsIntrinsicType(typeText))
            return false;

        if (Languages.IsSourceVB)
        {
            // For VB, everything from "(Of " on is cut and trailing space trimmed, so "List(Of
            // Integer)" becomes "List". For C#, RemoveTypeArguments edits the text in place.
            int genericStart = StringUtilities.IndexOfText(typeText, "(Of ");
            if (genericStart > -1)
                typeText = typeText.Substring(0, genericStart).TrimEnd();
        }
        else if (Languages.IsSourceCSharp)
        {
            GenericTypeUtilities.RemoveTypeArguments(ref typeText);
        }
        string lookupTypeText = TypeNameUtilities.GetNameOfType(typeText);
        if (!CanReturnTempDictionaryReplacement && CurrentProjectTokenValues.Instance.TryGetDotSegmentTypeInfo(typeText, lookupTypeText, idStart))
            return true;
        if (UserDefinedTokenValues.Instance.TryGetDotSegmentTypeInfo(typeText, lookupTypeText, idStart))
            return true;
        return false;
    }

    /// <summary>
    /// Strips type arguments as TryGetDotSegmentTypeInfo does. Returns the project's list when it
    /// is non-null and otherwise the user-defined one, which may also be null. Unlike the lookups
    /// above, the project is asked even while CanReturnTempDictionaryReplacement is true.
    /// </summary>
    internal static IReadOnlyList<StaticVariableDecl>? GetStaticFieldDefinitions(string classNamespaceText, int classNamespaceNameStart)
    {
        if (Languages.IsSourceVB)
        {
            int genericStart = StringUtilities.IndexOfText(classNamespaceText, "(Of ");
            if (genericStart > -1)
                classNamespaceText = classNamespaceText.Substring(0, genericStart).TrimEnd();
        }
        else if (Languages.IsSourceCSharp)
        {
            GenericTypeUtilities.RemoveTypeArguments(ref classNamespaceText);
        }
        string lookupTypeText = TypeNameUtilities.GetNameOfType(classNamespaceText);
        return CurrentProjectTokenValues.Instance.GetStaticFieldDefinitions(classNamespaceText, lookupTypeText, classNamespaceNameStart)
            ?? UserDefinedTokenValues.Instance.GetStaticFieldDefinitions(classNamespaceText, lookupTypeText, classNamespaceNameStart);
    }

    /// <summary>
    /// Appends "()" to each name in kReturnsNewObject and tests it against methodName at its last
    /// character through TextUtilities.MatchesAt. IsNewObjectMethodName, by contrast, compares the
    /// bare name exactly.
    /// </summary>
    internal static bool ReturnsNewObject(string methodName)
    {
        foreach (var kvp in kReturnsNewObject)
        {
            if (TextUtilities.MatchesAt(methodName, methodName.Length - 1, kvp + "()", false, true))
                return true;
        }
        return false;
    }
    internal static bool IsNewObjectMethodName(string methodName)
    {
        // An exact set lookup, case-insensitive only for VB source.
        return kReturnsNewObject.Contains(methodName);
    }
    internal static bool IsObjectMethodName(string methodName)
    {
        return ObjectMethodNames.Contains(methodName);
    }

    internal static bool IsDefinedType(string typeText)
    {
        if (!CanReturnTempDictionaryReplacement && CurrentProjectTokenValues.Instance.IsDefinedType(typeText))
            return true;
        if (UserDefinedTokenValues.Instance.IsDefinedType(typeText))
            return true;
        return false;
    }
    internal static bool TryResolveTypeName(string typeText)
    {
        if (!CanReturnTempDictionaryReplacement && CurrentProjectTokenValues.Instance.TryResolveTypeName(typeText))
            return true;
        if (UserDefinedTokenValues.Instance.TryResolveTypeName(typeText))
            return true;
        return false;
    }
    /// <summary>
    /// When the result is false, resolvedName holds whatever the user-defined lookup wrote, because
    /// that call runs last on every failing path.
    /// </summary>
    internal static bool TryResolveTypeName(string typeText, out string resolvedName)
    {
        if (!CanReturnTempDictionaryReplacement && CurrentProjectTokenValues.Instance.TryResolveTypeName(typeText, out resolvedName))
            return true;
        if (UserDefinedTokenValues.Instance.TryResolveTypeName(typeText, out resolvedName))
            return true;
        return false;
    }

    /// <summary>
    /// Sets ownerName on each static field that GetStaticFieldDefinitions finds for the class,
    /// iterating the list from CollectionUtilities.CopyList; when that yields null, nothing
    /// changes.
    /// </summary>
    internal static void UpdateStaticFieldOwners(string classNamespaceText, string ownerName, int classNamespaceNameStart)
    {
        IReadOnlyList<StaticVariableDecl>? staticFields = CollectionUtilities.CopyList<StaticVariableDecl>(GetStaticFieldDefinitions(classNamespaceText, classNamespaceNameStart), null);
        if (staticFields != null)
        {
            foreach (StaticVariableDecl staticField in staticFields)
            {
                staticField.SetOwnerName(ownerName);
            }
        }
    }

    /// <summary>
    /// Parses an item in .NET composite-format syntax, index[,alignment][:format]. Take "0,-10:F2":
    /// the first loop stops at ',' with argumentIndex 0 and leaves "-10:F2". The second loop sets
    /// isLeftAligned, collects alignment "10", turns on afterColon at ':', takes 'F' as
    /// formatSpecifier and collects precision "2". Outputs that are never reached keep the defaults
    /// set below.
    /// </summary>
    internal static void ParseFormatItem(string formatItem, out bool isZeroFormat, out int argumentIndex, out string alignment, out string precision, out bool isLeftAligned, out char formatSpecifier)
    {
        isZeroFormat = false;
        argumentIndex = -1;
        alignment = "";
        precision = "";
        formatSpecifier = '\0';
        isLeftAligned = false;

        // Digits are skipped until a separator. The index is the text before ',' (removed with it)
        // or ':' (kept for the second loop), or the whole text when it ends in a digit. Reaching
        // any other character leaves argumentIndex at -1 and the text unchanged.
        for (int i = 0; i < formatItem.Length; i++)
        {
            if (char.IsWhiteSpace(formatItem[i]))
                continue;
            if (char.IsDigit(formatItem[i]))
            {
                if (i != formatItem.Length - 1)
                    continue;
                argumentIndex = NumberUtilities.ToInt(formatItem.Substring(0, i + 1));
                formatItem = formatItem.Remove(0, i + 1);
            }
            else if (formatItem[i] == ',')
            {
                argumentIndex = NumberUtilities.ToInt(formatItem.Substring(0, i));
                formatItem = formatItem.Remove(0, i + 1);
            }
            else if (formatItem[i] == ':')
            {
                argumentIndex = NumberUtilities.ToInt(formatItem.Substring(0, i));
                formatItem = formatItem.Remove(0, i);
            }
            break;
        }

        bool inAlignment = true;
        bool afterColon = false;
        bool inPrecision = false;
        for (int i = 0; i < formatItem.Length; i++)
        {
            char ch = formatItem[i];
            if (char.IsWhiteSpace(ch))
                continue;

            // A character that is not '-' or a digit ends the alignment and falls through to the
            // ':' test, so ":" switches straight to the format part.
            if (inAlignment)
            {
                if (ch == '-')
                {
                    isLeftAligned = true;
                    continue;
                }
                if (char.IsDigit(ch))
                {
                    alignment += ch;
                    continue;
                }
                inAlignment = false;
            }
            else if (inPrecision)
            {
                if (char.IsDigit(ch))
                {
                    precision += ch;
                    continue;
                }
                inPrecision = false;
            }
            else if (afterColon)
            {
                // A '0' right after the colon ends parsing. An all-zero rest such as "000" only
                // sets isZeroFormat. Otherwise formatSpecifier becomes 'd', alignment "0" and
                // precision the length of the rest, so "00.0" gives "4".
                if (ch == '0')
                {
                    if (TextUtilities.ConsistsOnlyOf(formatItem.Substring(i), "0"))
                    {
                        isZeroFormat = true;
                        return;
                    }
                    int remainingLength = formatItem.Length - i;
                    formatSpecifier = 'd';
                    alignment = "0";
                    precision = remainingLength.ToString();
                    return;
                }
                // Any other character becomes the format specifier, and the digits after it become
                // its precision, so "X8" gives 'X' and "8".
                afterColon = false;
                inPrecision = true;
                formatSpecifier = ch;
                continue;
            }

            if (ch == ':')
                afterColon = true;
        }
    }

    /// <summary>
    /// Acts only while the type being declared is an interface, and ignores a use of that interface
    /// under its own short name. The used type is looked up by name and type-argument count, with 0
    /// when typeArguments is empty. When it is found, a reference and a relation without type
    /// parameters are added for the current file, both naming the interface.
    /// </summary>
    internal static void RecordInterfaceUsage(string typeName, string shortTypeName, string typeArguments)
    {
        TypeDeclarationInfo? currentType = CurrentProjectTokenValues.Instance.CurrentType;
        if (currentType == null || currentType.Kind != DeclarationKind.InterfaceType)
            return;
        if (currentType.Name == shortTypeName)
            return;

        int typeArgumentCount = typeArguments.Length > 0 ? GenericTypeUtilities.CountTypeArguments(typeArguments) : 0;
        TypeDeclarationInfo? usedType = CurrentProjectTokenValues.Instance.GetTypeDeclaration(typeName, typeArgumentCount);
        if (usedType == null)
            return;

        string fileName = ConversionContext.Instance.CurrentFileName;
        string filePath = ConversionContext.Instance.CurrentFilePath;
        CurrentProjectTokenValues.Instance.AddTypeReference(usedType.Key, fileName, filePath, currentType.Name);
        CurrentProjectTokenValues.Instance.AddTypeRelation(usedType.Key, null, currentType.Name, currentType.Namespace, filePath, fileName);
    }

    /// <summary>
    /// Skips null and interface types. Adds a relation naming typeInfo for each type that
    /// GetRelatedTypes returns; only the first related type passes its TypeParameters, and all
    /// later ones pass null.
    /// </summary>
    internal static void RecordTypeRelations(TypeDeclarationInfo typeInfo)
    {
        if (typeInfo == null)
            return;
        if (typeInfo.Kind == DeclarationKind.InterfaceType)
            return;

        bool isFirst = true;
        foreach (TypeDeclarationInfo relatedType in CurrentProjectTokenValues.Instance.GetRelatedTypes(typeInfo))
        {
            IReadOnlyList<string>? typeParameters;
            if (isFirst)
            {
                typeParameters = relatedType.TypeParameters;
                isFirst = false;
            }
            else
            {
                typeParameters = null;
            }
            CurrentProjectTokenValues.Instance.AddTypeRelation(relatedType.Key, typeParameters, typeInfo.Name, typeInfo.Namespace, ConversionContext.Instance.CurrentFilePath, ConversionContext.Instance.CurrentFileName);
        }
    }
}
