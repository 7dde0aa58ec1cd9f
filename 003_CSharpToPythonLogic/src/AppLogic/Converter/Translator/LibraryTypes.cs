/*
 * Finds types, delegates, indexers, interfaces and constants in the loaded assemblies and uses
 * them to rewrite converted lines. Every lookup walks the framework assemblies first and then the
 * project's referenced ones, and the first assembly that answers wins. One shared instance holds
 * both assembly managers and a cache of delegate symbols. _g132 empties the user assemblies and
 * that cache, so it is called before a new project is converted. The three conversions at the end
 * each rewrite one line in place. They scan it dot by dot, and each returns early as soon as
 * AppCore.CancelRequested is set.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The symbol table of the .NET library: the types, delegates, indexers, interfaces and constants of the assemblies
/// that are loaded for the conversion (the framework assemblies and the user's referenced assemblies), and the
/// conversions of the main pass that need them.
/// </summary>
internal sealed class LibraryTypes
{
    /// <summary>
    /// Used only when the value is an array. The last segment of the target name must be one of
    /// these for IsAssignableTo to answer true; for example, "System.Collections.Generic.IList" is
    /// reduced to "IList", which matches.
    /// </summary>
    private static readonly string[] ArrayInterfaces = { "Array", "IEnumerable", "ICollection", "IList", "IReadOnlyList", "IReadOnlyCollection", "ICloneable" };

    /// <summary>
    /// Keyed "name`count", for example "Action`2". A miss is stored as null too, so a failed lookup
    /// is answered from the cache until _g132 clears it.
    /// </summary>
    private readonly Dictionary<string, DelegateSymbol> _delegates = new Dictionary<string, DelegateSymbol>();

    /// <summary>
    /// The private constructor leaves this as the only instance; Current and _g2258 return the same
    /// object.
    /// </summary>
    public static LibraryTypes Instance { get; } = new LibraryTypes();

    public static LibraryTypes Current => Instance;

    public static LibraryTypes _g2258 => Instance;

    private LibraryTypes()
    {
    }

    /// <summary>The framework and core assemblies; the front ends initialize it with their assembly loader.</summary>
    public AssemblyManager Assemblies { get; } = new AssemblyManager();

    /// <summary>The assemblies that the project being converted references.</summary>
    public UserAssemblyManager UserAssemblies { get; } = new UserAssemblyManager();

    /// <summary>
    /// An iterator that is re-run on every read, so it reflects the current assembly lists. Because
    /// the framework assemblies are yielded first, a framework type shadows a user type of the same
    /// name.
    /// </summary>
    private IEnumerable<AssemblyData> LoadedAssemblies
    {
        get
        {
            foreach (AssemblyData assembly in Assemblies.Assemblies)
                yield return assembly;
            foreach (AssemblyData assembly in UserAssemblies.Assemblies)
                yield return assembly;
        }
    }

    #region Types

    /// <summary>A type of the loaded assemblies by its full or short name and number of type parameters; null if none has it.</summary>
    public ReferencedType FindReferencedType(string name, int typeParameterCount)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        // Type arguments are stripped, since the arity is passed separately: "List<int>" with
        // count 1 is looked up as "List".
        string plain = ExpressionHelpers.RemoveTypeArguments(name.Trim());
        foreach (AssemblyData assembly in LoadedAssemblies)
        {
            // Within each assembly the exact full name is tried before LookupType, so an exact
            // match in an assembly takes precedence over its other match.
            ReferencedType type = assembly.FindTypeExact(plain, typeParameterCount) ?? assembly.LookupType(plain, typeParameterCount);
            if (type != null)
                return type;
        }
        return null;
    }

    /// <summary>A type of the assemblies that the project references (not of the framework), or null.</summary>
    public ReferencedType FindUserReferencedType(string name, int typeParameterCount)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        string plain = ExpressionHelpers.RemoveTypeArguments(name.Trim());
        // Same search as FindReferencedType but limited to the project's referenced assemblies.
        foreach (AssemblyData assembly in UserAssemblies.Assemblies)
        {
            ReferencedType type = assembly.FindTypeExact(plain, typeParameterCount) ?? assembly.LookupType(plain, typeParameterCount);
            if (type != null)
                return type;
        }
        return null;
    }

    public bool TypeExists(string name, int typeParameterCount) => FindReferencedType(name, typeParameterCount) != null;

    public bool TypeExists(string name, int typeParameterCount, out string fullName)
    {
        ReferencedType type = FindReferencedType(name, typeParameterCount);
        // The out name is "" whenever the type is not found.
        fullName = type != null ? type.FullName : "";
        return type != null;
    }

    /// <summary>A library type named exactly or by its short name (classes, structs, interfaces, enums alike).</summary>
    public LibraryType GetClass(string name, int typeParameterCount) => ToLibraryType(FindReferencedType(name, typeParameterCount));

    public LibraryType FindClass(string name, int typeParameterCount) => FindOfCategory(name, typeParameterCount, TypeCategory.ClassType);

    public LibraryType FindStruct(string name, int typeParameterCount) => FindOfCategory(name, typeParameterCount, TypeCategory.DotNetStructType);

    private LibraryType FindOfCategory(string name, int typeParameterCount, TypeCategory category)
    {
        ReferencedType type = FindReferencedType(name, typeParameterCount);
        // Only the first type found for the name is checked. If its category differs, the result
        // is null even if a later assembly holds a type of the wanted category.
        return type != null && type.Category == category ? ToLibraryType(type) : null;
    }

    /// <summary>
    /// Category becomes TypeKind through a plain enum cast, that is, by underlying number.
    /// </summary>
    private static LibraryType ToLibraryType(ReferencedType type) => type == null ? null : new LibraryType(type.FullName, (TypeKind)type.Category);

    /// <summary>The interfaces that a library type implements, or null when the type is not loaded.</summary>
    public HashSet<InterfaceReference> GetInterfaces(string name, int typeParameterCount)
    {
        // The name is passed to each assembly as given, without resolving it first, and the first
        // non-null set is returned.
        foreach (AssemblyData assembly in LoadedAssemblies)
        {
            HashSet<InterfaceReference> interfaces = assembly.GetInterfaces(name, typeParameterCount);
            if (interfaces != null)
                return interfaces;
        }
        return null;
    }

    /// <summary>The indexers of a library type, or null.</summary>
    public IReadOnlyList<IndexerInfo> GetIndexers(string name, int typeParameterCount)
    {
        // The name is resolved first so that the assemblies are asked by full name. A type that is
        // not loaded gives null without asking them.
        ReferencedType type = FindReferencedType(name, typeParameterCount);
        if (type == null)
            return null;
        foreach (AssemblyData assembly in LoadedAssemblies)
        {
            IReadOnlyList<IndexerInfo> indexers = assembly.GetIndexers(type.FullName, typeParameterCount);
            if (indexers != null)
                return indexers;
        }
        return null;
    }

    public IReadOnlyList<IndexerInfo> GetClassIndexers(string name, int typeParameterCount) => GetIndexers(name, typeParameterCount);

    public IReadOnlyList<IndexerInfo> GetStructIndexers(string name, int typeParameterCount) => GetIndexers(name, typeParameterCount);

    /// <summary>The names of the type parameters of a library type of the category, if it is loaded.</summary>
    public bool TryGetTypeParameterNames(string name, int typeParameterCount, TypeCategory category, out List<string> names)
    {
        names = null;
        ReferencedType type = FindReferencedType(name, typeParameterCount);
        // A wrong category gives false with names left null, just as a missing type does.
        if (type == null || type.Category != category)
            return false;
        names = type.GenericParameterNames;
        return true;
    }

    /// <summary>
    /// True when a library type derives from, or implements, the other type (the nesting level of user
    /// declarations does not apply to library types).
    /// </summary>
    public bool InheritsFrom(string typeName, int nestingLevel, string baseTypeName)
    {
        // The arity comes from the angle-bracket part of the name: "Dictionary<string, int>"
        // passes "<string, int>" to CountTypeArguments. The visited set stops the walk if a base
        // type repeats.
        ReferencedType type = FindReferencedType(typeName, TypeReference.CountTypeArguments(TypeArgumentsOf(typeName)));
        HashSet<ReferencedType> visited = new HashSet<ReferencedType>();
        while (type != null && visited.Add(type))
        {
            // At each level of the chain the implemented interfaces are checked before the base
            // class, and then the walk moves up to that base.
            foreach (InterfaceReference implemented in type.Interfaces)
            {
                if (ExpressionTypeInference.TypeNamesMatch(implemented.FullName, baseTypeName))
                    return true;
            }
            if (type.BaseType != null && ExpressionTypeInference.TypeNamesMatch(type.BaseType.FullName, baseTypeName))
                return true;
            type = type.BaseType;
        }
        return false;
    }

    /// <summary>True when a value of the library type (with the array rank) can be used as the other type.</summary>
    public bool IsAssignableTo(string typeName, int arrayRank, string targetTypeName)
    {
        // For example, "System.Collections.Generic.IList<int>" becomes
        // "System.Collections.Generic.IList". If the name has no dot, LastIndexOf gives -1 and the
        // whole name is kept.
        string target = ExpressionHelpers.RemoveTypeArguments(targetTypeName.Trim());
        if (arrayRank > 0)
            return System.Array.IndexOf(ArrayInterfaces, target.Substring(target.LastIndexOf('.') + 1)) > -1;
        // A value that is not an array is assignable when the names match or when the type derives
        // from, or implements, the target. The -1 nesting level has no effect for library types.
        return ExpressionTypeInference.TypeNamesMatch(typeName, targetTypeName) || InheritsFrom(typeName, -1, targetTypeName);
    }

    /// <summary>True when the base class of the current type is a library type with a property of that name and type.</summary>
    public bool HasPropertyOfType(string propertyName, string typeName)
    {
        // The base class of the type being converted comes from TypeContext; a type without one
        // gives false at once.
        string baseClass = TypeContext.Instance.BaseClassName;
        if (baseClass.Length == 0)
            return false;
        ReferencedType type = FindReferencedType(baseClass, TypeReference.CountTypeArguments(TypeContext.Instance.BaseTypeArguments));
        if (type == null)
            return false;
        foreach (AssemblyData assembly in LoadedAssemblies)
        {
            // The first assembly that knows the property decides the answer. Both type names lose
            // their type arguments, so "List<int>" and "List<string>" count as the same type.
            if (assembly.HasPropertyNamed(propertyName, type.FullName, out string propertyTypeName))
                return ExpressionTypeInference.TypeNamesMatch(ExpressionHelpers.RemoveTypeArguments(propertyTypeName), ExpressionHelpers.RemoveTypeArguments(typeName));
        }
        return false;
    }

    /// <summary>The value of a constant of a library type as C# writes it ("" when it is none).</summary>
    public string GetConstantValue(string typeName, string constantName)
    {
        // The first non-empty value wins, and "" means that no assembly has the constant.
        foreach (AssemblyData assembly in LoadedAssemblies)
        {
            string value = assembly.GetConstantValue(typeName, constantName);
            if (value.Length > 0)
                return value;
        }
        return "";
    }

    private static string TypeArgumentsOf(string typeName)
    {
        // "List<int>" gives "<int>", while a name without '<' gives "".
        int angle = typeName.IndexOf('<');
        return angle > -1 ? typeName.Substring(angle) : "";
    }

    #endregion

    #region Delegates

    /// <summary>A delegate type of the loaded assemblies with its call shape (read from its Invoke method), or null.</summary>
    public DelegateSymbol FindDelegate(string name, int typeParameterCount)
    {
        string key = name + "`" + typeParameterCount;
        // A cached null is also returned from here, so a delegate that was not found is not
        // searched for again.
        if (_delegates.TryGetValue(key, out DelegateSymbol symbol))
            return symbol;
        foreach (AssemblyData assembly in LoadedAssemblies)
        {
            DelegateEntry entry = assembly.FindDelegate(name, typeParameterCount);
            if (entry == null)
                continue;
            // The delegate's reflected type is fetched to read its Invoke signature. If it is not
            // found, type?.Type passes null and the symbol gets empty lists.
            ReferencedType type = assembly.FindTypeExact(entry.FullName, typeParameterCount);
            symbol = ToDelegateSymbol(entry, type?.Type);
            break;
        }
        _delegates[key] = symbol;
        return symbol;
    }

    public DelegateSymbol GetClassDelegate(string name, int typeParameterCount) => FindDelegate(name, typeParameterCount);

    public DelegateSymbol GetStructDelegate(string name, int typeParameterCount) => FindDelegate(name, typeParameterCount);

    private static DelegateSymbol ToDelegateSymbol(DelegateEntry entry, System.Type type)
    {
        // When there is no type or no Invoke method, both lists stay "()", the counts stay zero
        // and the symbol reports no return value.
        System.Reflection.MethodInfo invoke = type?.GetMethod("Invoke");
        List<Parameter> parameters = new List<Parameter>();
        StringBuilder parameterList = new StringBuilder("(");
        StringBuilder argumentList = new StringBuilder("(");
        int requiredCount = 0;
        if (invoke != null)
        {
            foreach (System.Reflection.ParameterInfo parameter in invoke.GetParameters())
            {
                string parameterType = TypeText(parameter.ParameterType, out string typeArguments, out string arraySuffix);
                bool isOut = parameter.IsOut;
                // Reflection marks out parameters as ByRef as well, so IsOut is tested first to
                // keep out parameters from also being tagged ref.
                bool isRef = !isOut && parameter.ParameterType.IsByRef;
                // Parameters without a name get "arg1", "arg2" and so on, by their position.
                string name = parameter.Name ?? "arg" + (parameters.Count + 1);
                parameters.Add(new Parameter(name, parameterType, arraySuffix, typeArguments, "", isRef, isOut, new TypeReference(parameterType, typeArguments), false));
                if (parameters.Count > 1)
                {
                    parameterList.Append(", ");
                    argumentList.Append(", ");
                }
                // For Invoke(int x, out string s) this builds "(System.Int32 x, out System.String
                // s)", while the argument list becomes "(x, s)".
                parameterList.Append((isRef ? "ref " : isOut ? "out " : "") + parameterType + typeArguments + arraySuffix + " " + name);
                argumentList.Append(name);
                // Optional parameters are left out of requiredCount, so callers can tell how many
                // arguments a call must supply.
                if (!parameter.IsOptional)
                    requiredCount++;
            }
        }
        parameterList.Append(')');
        argumentList.Append(')');
        bool hasReturnValue = invoke != null && invoke.ReturnType.FullName != "System.Void";
        string typeParameters = "";
        // Only an open generic definition lists its type parameters. For example, Func`2 gives
        // "<T, TResult>".
        if (type != null && type.IsGenericTypeDefinition)
        {
            List<string> names = new List<string>();
            foreach (System.Type argument in type.GetGenericArguments())
                names.Add(argument.Name);
            typeParameters = "<" + string.Join(", ", names) + ">";
        }
        return new DelegateSymbol(entry.FullName, entry.GenericParameterCount, hasReturnValue, typeParameters, parameterList.ToString(), argumentList.ToString(),
            "", parameters.Count, requiredCount, parameters);
    }

    /// <summary>The C# name of a reflected type, its type argument list and its array suffix.</summary>
    private static string TypeText(System.Type type, out string typeArguments, out string arraySuffix)
    {
        typeArguments = "";
        arraySuffix = "";
        // A ref or out parameter's ByRef type is unwrapped, so the element type is reported.
        if (type.IsByRef)
            type = type.GetElementType();
        // Ranks are appended from the outermost array inward, which matches C# notation. int[][,]
        // gives "[]" followed by "[,]", because a rank of 2 adds one comma.
        while (type.IsArray)
        {
            arraySuffix += "[" + new string(',', type.GetArrayRank() - 1) + "]";
            type = type.GetElementType();
        }
        // Generic parameters keep their bare name ("T"), while other types get their namespace
        // prefix.
        string name = type.IsGenericParameter ? type.Name : (type.Namespace != null ? type.Namespace + "." : "") + type.Name;
        int tick = name.IndexOf('`');
        // This removes the arity marker, so "List`1" becomes "List".
        if (tick > -1)
            name = name.Substring(0, tick);
        if (type.IsGenericType)
        {
            List<string> arguments = new List<string>();
            // Each type argument is rendered recursively with its own arguments and suffix. For
            // example, List<int[]> gives typeArguments "<System.Int32[]>".
            foreach (System.Type argument in type.GetGenericArguments())
                arguments.Add(TypeText(argument, out string nested, out string nestedSuffix) + nested + nestedSuffix);
            typeArguments = "<" + string.Join(", ", arguments) + ">";
        }
        return name;
    }

    #endregion

    #region Conversions of the main pass

    /// <summary>Calls of a delegate through its Invoke method ("handler.Invoke(x)") become plain calls ("handler(x)").</summary>
    public void ConvertDelegateInvocations(ref string line)
    {
        int index = -1;
        // Each ".Invoke(" is examined in turn, and the next search starts just past the last hit.
        // A hit at index 0 is not taken, because a target must stand before it.
        while ((index = LineScanner.IndexOf(line, ".Invoke(", index + 1, true)) > 0)
        {
            if (AppCore.CancelRequested)
                return;
            string target = ExpressionBefore(line, index);
            // A target is skipped when its type is not a delegate or cannot be inferred.
            if (target.Length == 0 || !IsDelegateExpression(target))
                continue;
            // Only ".Invoke" is cut out and the "(" stays, so "handler.Invoke(x)" becomes
            // "handler(x)".
            line = line.Substring(0, index) + line.Substring(index + ".Invoke".Length);
        }
    }

    /// <summary>Uses of a library indexer by its name ("list.get_Item(i)", "list.Item(i)") become subscripts ("list[i]").</summary>
    public void ConvertIndexerCalls(ref string line)
    {
        int index = -1;
        while ((index = LineScanner.IndexOf(line, '.', index + 1)) > 0)
        {
            if (AppCore.CancelRequested)
                return;
            string member = IdentifierScanning.IdentifierAt(line, index + 1);
            // "get_Item" is compared as "Item", and any other member name is compared as it is.
            string indexerName = member.StartsWith("get_", System.StringComparison.Ordinal) ? member.Substring(4) : member;
            if (indexerName.Length == 0)
                continue;
            string target = ExpressionBefore(line, index);
            // Arrays are skipped, and so are targets whose type cannot be inferred.
            if (target.Length == 0 || !ExpressionTypeInference.TryInferType(target, out string typeName, out string typeArguments, out string arraySuffix, false, false) || arraySuffix.Length > 0)
                continue;
            IReadOnlyList<IndexerInfo> indexers = GetIndexers(typeName, TypeReference.CountTypeArguments(typeArguments));
            if (indexers == null)
                continue;
            foreach (IndexerInfo indexer in indexers)
            {
                if (indexer.Name != indexerName)
                    continue;
                // The span runs from the start of the target to just past the closing bracket of
                // the call.
                int start = index - target.Length;
                int open = index + 1 + member.Length;
                // The member must be followed directly by "(" or "["; otherwise this dot is left
                // unconverted.
                if (open >= line.Length || line[open] != '(' && line[open] != '[')
                    break;
                int end = BracketMatcher.FindClose(line, open) + 1;
                // FindClose gives -1 for an unmatched bracket, which makes end 0 and ends the
                // attempt.
                if (end <= 0)
                    break;
                indexer.Convert(ref line, line.Substring(start, end - start), ref start, ref end);
                // Scanning resumes from the start of the rewritten expression, because the
                // converted text may have a different length.
                index = start;
                break;
            }
        }
    }

    /// <summary>References to the constants of library types ("int.MaxValue", "Math.PI") become their values.</summary>
    public void ConvertConstantReferences(ref string line)
    {
        int index = -1;
        while ((index = LineScanner.IndexOf(line, '.', index + 1)) > 0)
        {
            if (AppCore.CancelRequested)
                return;
            string member = IdentifierScanning.IdentifierAt(line, index + 1);
            if (member.Length == 0)
                continue;
            int after = index + 1 + member.Length;
            // Calls, further member access and generic names are skipped, so "Math.Max(" is never
            // treated as a constant.
            if (after < line.Length && (line[after] == '(' || line[after] == '.' || line[after] == '<'))
                continue;
            string owner = ExpressionBefore(line, index);
            // A dotted chain that names a variable is skipped, so a local that shares a type's
            // name is not taken for the type.
            if (owner.Length == 0 || CSharpToPythonLogic.UserSymbolTable.Instance.IsVariable(owner))
                continue;
            string knownName = MemberAccessSymbolService.LookupKnownTypeName(owner);
            // When LookupKnownTypeName has a name for the owner, that name is used for the lookups
            // that follow.
            if (knownName.Length > 0)
                owner = knownName;
            // Only types looked up with zero type parameters are considered.
            if (!TypeExists(owner, 0))
                continue;
            string value = GetConstantValue(owner, member);
            if (value.Length == 0)
                continue;
            int start = index - ExpressionBefore(line, index).Length;
            // The whole chain, such as "Math.PI", is replaced by the constant's value text.
            line = line.Substring(0, start) + value + line.Substring(after);
            // Scanning resumes after the inserted value, so any dot inside a value such as a
            // decimal number is not scanned again.
            index = start + value.Length - 1;
        }
    }

    private bool IsDelegateExpression(string expression)
    {
        if (!ExpressionTypeInference.TryInferType(expression, out string typeName, out string typeArguments, out string arraySuffix, false, false) || arraySuffix.Length > 0)
            return false;
        int count = TypeReference.CountTypeArguments(typeArguments);
        // User-declared delegates are checked first, then library delegates, and finally TypeInfo
        // decides.
        if (CSharpToPythonLogic.UserSymbolTable.Instance.IsDelegate(typeName, count) || FindDelegate(typeName, count) != null)
            return true;
        return new TypeInfo(typeName, typeArguments, "", new TypeName(typeName, typeArguments), false).IsDelegate;
    }

    /// <summary>The dotted identifier chain that ends just before the index ("this.handler" in "this.handler.Invoke(").</summary>
    private static string ExpressionBefore(string line, int index)
    {
        int start = index;
        // The walk goes back over letters, digits, '_', '.' and '@'. It stops at ')', so
        // "f().Invoke(" yields "", while "this.handler.Invoke(" yields "this.handler".
        while (start > 0 && (char.IsLetterOrDigit(line[start - 1]) || line[start - 1] == '_' || line[start - 1] == '.' || line[start - 1] == '@'))
            start--;
        return line.Substring(start, index - start).Trim('.');
    }

    #endregion

    #region Obfuscated names

    /// <summary>Starts a new project: its referenced assemblies and the delegates read from them are forgotten.</summary>
    public void _g132()
    {
        // Framework assemblies stay loaded; only the project's references and the delegate cache
        // are reset.
        UserAssemblies.Clear();
        _delegates.Clear();
    }

    public AssemblyManager Copyright_LorriVik_g136 => Assemblies;

    /// <summary>
    /// Struct category; _g139 below asks the same question for classes.
    /// </summary>
    public bool _g138(string name, int typeParameterCount, out List<string> typeParameterNames) => TryGetTypeParameterNames(name, typeParameterCount, TypeCategory.DotNetStructType, out typeParameterNames);
    public bool _g139(string name, int typeParameterCount, out List<string> typeParameterNames) => TryGetTypeParameterNames(name, typeParameterCount, TypeCategory.ClassType, out typeParameterNames);

    /// <summary>The full name of a library type written with exactly that name.</summary>
    public bool Copyright_LorriVik_g146(string name, int typeParameterCount, out string fullName) => TypeExists(name, typeParameterCount, out fullName);

    /// <summary>The full name of a library type whose name is the given one in Pascal case ("string" finds System.String).</summary>
    public bool _g147(string name, int typeParameterCount, out string fullName)
    {
        fullName = "";
        // A name whose last segment already starts with an upper-case letter gives false, because
        // the case change would give the same name.
        if (string.IsNullOrEmpty(name) || char.IsUpper(name[name.LastIndexOf('.') + 1]))
            return false;
        int last = name.LastIndexOf('.') + 1;
        // Only the first letter of the last segment is raised: "string" is looked up as "String",
        // and "System.string" as "System.String".
        return TypeExists(name.Substring(0, last) + char.ToUpperInvariant(name[last]) + name.Substring(last + 1), typeParameterCount, out fullName);
    }

    public bool _g160(string typeName, int arrayRank, string targetTypeName) => IsAssignableTo(typeName, arrayRank, targetTypeName);
    public bool _g228(string propertyName, string typeName) => HasPropertyOfType(propertyName, typeName);
    /// <summary>
    /// These three accept the main pass's full parameter list, but pass only the line to the
    /// conversion.
    /// </summary>
    public void _g2264(ref string line, StringBuilder output, List<string> lines, ref int insertedLines, ConversionContext context) => ConvertDelegateInvocations(ref line);
    public void _g2265(ref string line, StringBuilder output, List<string> lines, ref int insertedLines, bool isTopLevel, string className, ConversionContext context) => ConvertIndexerCalls(ref line);
    public void Copyright_LorriVik_g2266(ref string line, bool isTopLevel, string className, StringBuilder output, List<string> lines, ref int insertedLines, ConversionContext context) => ConvertConstantReferences(ref line);

    #endregion
}
