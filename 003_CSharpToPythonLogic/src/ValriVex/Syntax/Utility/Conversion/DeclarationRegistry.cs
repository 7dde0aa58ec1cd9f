using System.Collections.Generic;

/// <summary>The class declarations of the project as the argument checks compare them: name, base class and interfaces.</summary>
internal sealed class DeclarationRegistry
{
    /// <summary>A type named by a declaration (a base class or interface), with its number of type arguments.</summary>
    public sealed class TypeName
    {
        public TypeName(string name, int genericArgumentCount)
        {
            Name = name;
            GenericArgumentCount = genericArgumentCount;
        }

        public string Name { get; }

        public int GenericArgumentCount { get; }
    }

    /// <summary>A class declaration: its full name, its base class (or null) and its interfaces.</summary>
    public sealed class ClassDeclaration
    {
        public ClassDeclaration(string fullName, TypeName baseType, IReadOnlyList<TypeName> interfaces)
        {
            FullName = fullName;
            BaseType = baseType;
            Interfaces = interfaces;
        }

        public string FullName { get; }

        public TypeName BaseType { get; }

        public IReadOnlyList<TypeName> Interfaces { get; }
    }

    public static DeclarationRegistry Instance { get; } = new DeclarationRegistry();

    private DeclarationRegistry()
    {
    }

    /// <summary>The declaration of a class of the project (by the name it is referred to with), or null.</summary>
    public ClassDeclaration FindClass(string name, int typeArgumentCount)
    {
        RegisteredType registered = TypeRegistry.Instance.FindType(name, typeArgumentCount);
        if (registered == null || registered.Info.Kind != TypeCategory.ClassType)
            return null;
        registered.GetBaseType(out string baseName, out string baseTypeArguments);
        TypeName baseType = null;
        if (baseName.Length > 0)
        {
            int baseArity = TypeReference.CountTypeArguments(baseTypeArguments);
            RegisteredType known = TypeRegistry.Instance.FindType(baseName, baseArity);
            baseType = new TypeName(known != null ? known.FullName : baseName, baseArity);
        }
        List<TypeName> interfaces = new List<TypeName>();
        foreach (TypeReference implemented in registered.Info.Interfaces)
        {
            RegisteredType known = TypeRegistry.Instance.FindType(implemented.QualifiedName, implemented.TypeArgumentCount);
            interfaces.Add(new TypeName(known != null ? known.FullName : implemented.FullTypeName, implemented.TypeArgumentCount));
        }
        return new ClassDeclaration(registered.FullName, baseType, interfaces);
    }

    /// <summary>True when the expression names a method of the project ("Method" of the current class, or "Type.Method").</summary>
    public bool ContainsMethod(string expression)
    {
        string text = (expression ?? "").Trim();
        if (text.Length == 0)
            return false;
        CSharpToPythonLogic.UserSymbolTable symbols = CSharpToPythonLogic.UserSymbolTable.Instance;
        if (symbols.IsMethod(text))
            return true;
        int dot = text.LastIndexOf('.');
        if (dot < 1)
            return false;
        RegisteredType registered = TypeRegistry.Instance.FindType(text.Substring(0, dot), 0);
        IReadOnlyList<MemberDeclaration> methods = registered != null ? symbols.GetMethods(registered.FullName) : null;
        if (methods == null)
            return false;
        string methodName = text.Substring(dot + 1);
        foreach (MemberDeclaration method in methods)
        {
            if (method.Name == methodName && !method.Signature.IsProperty)
                return true;
        }
        return false;
    }
}
