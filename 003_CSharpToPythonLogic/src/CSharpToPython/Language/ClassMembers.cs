using System.Collections.Generic;

/// <summary>The members of the class being converted, and the kinds of the project's types, as the header logic asks for them.</summary>
internal sealed class ClassMembers
{
    public static ClassMembers Instance { get; } = new ClassMembers();

    private ClassMembers()
    {
    }

    private static CSharpToPythonLogic.UserSymbolTable Symbols => CSharpToPythonLogic.UserSymbolTable.Instance;

    /// <summary>True when the current class has a field, property or method of that name.</summary>
    public bool HasMemberNamed(string name) => Symbols.IsField(name) || Symbols.FindMember(name) != null;

    /// <summary>
    /// A property name that FindMethod returns does not count as a method.
    /// </summary>
    public bool IsMethodName(string name) => IsMethodName(name, out _);

    /// <summary>True when the name is a method (not a property) of the current class; the method found.</summary>
    public bool IsMethodName(string name, out MemberDeclaration member)
    {
        member = Symbols.FindMethod(name);
        if (member != null && member.Signature.IsProperty)
            member = null;
        return member != null;
    }

    public bool IsInterface(string typeName, int typeArgumentCount)
        => TypeRegistry.Instance.FindType(typeName, typeArgumentCount)?.Info.Kind == TypeCategory.InterfaceType;

    public bool IsClass(string typeName, int typeArgumentCount)
        => TypeRegistry.Instance.FindType(typeName, typeArgumentCount)?.Info.Kind == TypeCategory.ClassType;

    /// <summary>
    /// The member of the current class that the name refers to, unless a parameter of the current method
    /// (<paramref name="isParameter"/>) or a local variable (<paramref name="isLocal"/>) of that name hides it.
    /// </summary>
    public MemberDeclaration FindMember(string name, bool checkArguments, out bool isLocal, out bool isParameter)
    {
        // A parameter takes precedence over a local of the same name, so isLocal is false whenever
        // isParameter is true.
        isParameter = IsParameterOfCurrentMethod(name);
        isLocal = !isParameter && Symbols.IsLocalVariable(name);
        if (isParameter || isLocal)
            return null;
        // Only reached when neither a parameter nor a local hides the name.
        return Symbols.FindMember(name, checkArguments);
    }

    /// <summary>The parts of a type of the project: the qualifier (namespace and outer types, with the dot), the name and the type arguments.</summary>
    public bool TryGetTypeNameParts(string typeName, out string qualifier, out string name, out string typeArguments)
    {
        qualifier = "";
        name = "";
        typeArguments = "";
        string text = (typeName ?? "").Trim();
        // E.g. "Ns.Outer.List<int>" gives plain "Ns.Outer.List" and typeArguments "<int>", whose
        // count picks the registered type.
        string plain = ExpressionHelpers.RemoveTypeArguments(text);
        typeArguments = text.Substring(plain.Length);
        RegisteredType registered = TypeRegistry.Instance.FindType(plain, TypeReference.CountTypeArguments(typeArguments));
        // typeArguments is already set when this returns false.
        if (registered == null)
            return false;
        name = registered.Name;
        // The full name minus the short name, keeping the dot: FullName "Ns.Outer.List" with Name
        // "List" gives "Ns.Outer.".
        qualifier = registered.FullName.Substring(0, registered.FullName.Length - registered.Name.Length);
        return true;
    }

    private static bool IsParameterOfCurrentMethod(string name)
    {
        TypeContext position = TypeContext.Instance;
        if (!position.InMethod || string.IsNullOrEmpty(name))
            return false;
        // The innermost open scope is taken to be the method header.
        string header = position.OpenScopes[position.OpenScopes.Count - 1];
        int open = header.IndexOf('(');
        int close = open > -1 ? BracketMatcher.FindClose(header, open) : -1;
        if (close < 0)
            return false;
        // Splitting outside literals keeps a comma inside a default string value from splitting
        // the parameter.
        foreach (string parameter in LineScanner.SplitOutsideLiterals(header.Substring(open + 1, close - open - 1), ',', true))
        {
            string declaration = parameter;
            int equals = declaration.IndexOf('=');
            if (equals > -1)
                declaration = declaration.Substring(0, equals).TrimEnd();
            // A default value is cut off first, so the name is the last space-separated word: "ref
            // int count = 0" gives "count".
            int space = declaration.LastIndexOf(' ');
            if ((space > -1 ? declaration.Substring(space + 1) : declaration) == name)
                return true;
        }
        return false;
    }
}
