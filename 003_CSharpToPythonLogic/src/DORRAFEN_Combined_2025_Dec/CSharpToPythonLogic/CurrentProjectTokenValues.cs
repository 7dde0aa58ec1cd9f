using System.Collections.Generic;

/// <summary>
/// The types of the project being converted as the token-level helpers look them up (from what the analysis passes
/// recorded), and the references and relations between them that the helpers record while converting.
/// </summary>
internal sealed class CurrentProjectTokenValues
{
    /// <summary>A type of the project with the values that code importing it ("using static") names without it.</summary>
    public sealed class BuiltType
    {
        public BuiltType(string fullName, List<ObjectCreationConversion> objectCreationConverters)
        {
            FullName = fullName;
            ObjectCreationConverters = objectCreationConverters;
        }

        public string FullName { get; }

        /// <summary>Its static fields, constants and enum members, which Python reaches through the type.</summary>
        public List<ObjectCreationConversion> ObjectCreationConverters { get; }
    }

    private readonly Dictionary<string, List<TypeDeclarationInfo>> _relatedTypes = new Dictionary<string, List<TypeDeclarationInfo>>();
    private readonly Dictionary<string, List<StaticVariableDecl>> _staticFields = new Dictionary<string, List<StaticVariableDecl>>();

    public static CurrentProjectTokenValues Instance { get; } = new CurrentProjectTokenValues();

    private CurrentProjectTokenValues()
    {
    }

    private static CSharpToPythonLogic.UserSymbolTable Symbols => CSharpToPythonLogic.UserSymbolTable.Instance;

    #region Types

    /// <summary>The type whose declaration is being converted, or null outside types.</summary>
    public TypeDeclarationInfo CurrentType
    {
        get
        {
            TypeContext position = TypeContext.Instance;
            if (position.NestingLevel == 0)
                return null;
            RegisteredType registered = TypeRegistry.Instance.FindTypeExact(position.QualifiedTypeName, position.TypeParameterCount);
            TypeCategory kind = registered != null ? registered.Info.Kind : position.CurrentTypeKind;
            List<string> typeParameters = position.TypeParameters != null ? new List<string>(position.TypeParameters) : null;
            return new TypeDeclarationInfo(position.GetTypeName(), position.NamespaceName, kind, typeParameters);
        }
    }

    public TypeDeclarationInfo GetTypeDeclaration(string typeName, int typeParameterCount)
    {
        RegisteredType registered = TypeRegistry.Instance.FindType(typeName, typeParameterCount);
        return registered == null ? null : ToDeclaration(registered);
    }

    public bool IsDefinedType(string typeText) => Find(typeText) != null;

    public bool TryResolveTypeName(string typeText) => Find(typeText) != null;

    public bool TryResolveTypeName(string typeText, out string resolvedName)
    {
        RegisteredType registered = Find(typeText);
        resolvedName = registered != null ? registered.FullName : "";
        return registered != null;
    }

    /// <summary>True when the dotted text (or the type part of it) names a type of the project.</summary>
    public bool TryGetDotSegmentTypeInfo(string typeText, string lookupTypeText, int nameStart)
        => Find(typeText) != null || Find(lookupTypeText) != null;

    #endregion

    #region Members

    /// <summary>The class, struct or enum of the project with that name, with the values a "using static" imports; null if none.</summary>
    public BuiltType GetBuiltMemberByKey(string fullName, int nameStart)
    {
        RegisteredType registered = Find(fullName);
        if (registered == null || registered.Info.Kind != TypeCategory.ClassType && registered.Info.Kind != TypeCategory.DotNetStructType &&
            registered.Info.Kind != TypeCategory.EnumType)
            return null;
        List<ObjectCreationConversion> converters = new List<ObjectCreationConversion>();
        IReadOnlyList<VariableDeclaration> fields = Symbols.GetFields(registered.FullName);
        if (fields != null)
        {
            foreach (VariableDeclaration field in fields)
            {
                if (field.IsStatic || field.IsConstant)
                    converters.Add(new ObjectCreationConversion(field.Name));
            }
        }
        return new BuiltType(registered.FullName, converters);
    }

    /// <summary>True when the text names a property ("Type.Property", or a property of the current type); whether it is read-only.</summary>
    public bool TryGetProperty(string typeText, out bool isReadOnly)
    {
        isReadOnly = false;
        string text = (typeText ?? "").Trim();
        int dot = text.LastIndexOf('.');
        string propertyName = dot > -1 ? text.Substring(dot + 1) : text;
        string typeName = dot > -1 ? (Find(text.Substring(0, dot))?.FullName ?? text.Substring(0, dot)) : ConversionState.Instance.CurrentTypeName;
        IReadOnlyList<MemberDeclaration> methods = Symbols.GetMethods(typeName);
        if (methods == null)
            return false;
        foreach (MemberDeclaration method in methods)
        {
            if (method.Signature.IsProperty && method.Name == propertyName)
            {
                isReadOnly = !method.HasSetter;
                return true;
            }
        }
        return false;
    }

    /// <summary>The static fields of a class of the project (the same entries each time, so that their owner can be set); null if none.</summary>
    public IReadOnlyList<StaticVariableDecl> GetStaticFieldDefinitions(string classText, string lookupTypeText, int nameStart)
    {
        RegisteredType registered = Find(classText) ?? Find(lookupTypeText);
        if (registered == null)
            return null;
        if (_staticFields.TryGetValue(registered.FullName, out List<StaticVariableDecl> staticFields))
            return staticFields;
        IReadOnlyList<VariableDeclaration> fields = Symbols.GetFields(registered.FullName);
        if (fields == null)
            return null;
        staticFields = new List<StaticVariableDecl>();
        foreach (VariableDeclaration field in fields)
        {
            if (field.IsStatic || field.IsConstant)
                staticFields.Add(new StaticVariableDecl(field.Name, field.DeclaredType, registered.Name));
        }
        if (staticFields.Count == 0)
            return null;
        _staticFields.Add(registered.FullName, staticFields);
        return staticFields;
    }

    #endregion

    #region Relations

    /// <summary>Records that a type of the project uses the type registered under the key.</summary>
    public void AddTypeReference(string key, string fileName, string filePath, string referencingTypeName)
    {
        RegisteredType referencing = Find(referencingTypeName);
        if (referencing != null)
            AddRelated(key, ToDeclaration(referencing));
    }

    /// <summary>Records that the type (name and namespace) relates to the type registered under the key.</summary>
    public void AddTypeRelation(string key, IReadOnlyList<string> typeParameters, string name, string typeNamespace, string filePath, string fileName)
    {
        string fullName = string.IsNullOrEmpty(typeNamespace) ? name : typeNamespace + "." + name;
        RegisteredType related = Find(fullName) ?? Find(name);
        TypeCategory kind = related != null ? related.Info.Kind : TypeCategory.ClassType;
        AddRelated(key, new TypeDeclarationInfo(name, typeNamespace, kind, typeParameters));
    }

    /// <summary>The types a type relates to: its base type and interfaces, and the types recorded as related to it.</summary>
    public IEnumerable<TypeDeclarationInfo> GetRelatedTypes(TypeDeclarationInfo type)
    {
        List<TypeDeclarationInfo> related = new List<TypeDeclarationInfo>();
        RegisteredType registered = TypeRegistry.Instance.FindType(type.Namespace.Length > 0 ? type.Namespace + "." + type.Name : type.Name, type.TypeParameters?.Count ?? 0);
        if (registered != null)
        {
            registered.GetBaseType(out string baseName, out string baseTypeArguments);
            RegisteredType baseType = baseName.Length > 0 ? TypeRegistry.Instance.FindType(baseName, TypeReference.CountTypeArguments(baseTypeArguments)) : null;
            if (baseType != null)
                related.Add(ToDeclaration(baseType));
            foreach (TypeReference implemented in registered.Info.Interfaces)
            {
                RegisteredType interfaceType = TypeRegistry.Instance.FindType(implemented.QualifiedName, implemented.TypeArgumentCount);
                if (interfaceType != null)
                    related.Add(ToDeclaration(interfaceType));
            }
        }
        if (_relatedTypes.TryGetValue(type.Key, out List<TypeDeclarationInfo> recorded))
            related.AddRange(recorded);
        return related;
    }

    private void AddRelated(string key, TypeDeclarationInfo type)
    {
        if (!_relatedTypes.TryGetValue(key, out List<TypeDeclarationInfo> related))
        {
            related = new List<TypeDeclarationInfo>();
            _relatedTypes.Add(key, related);
        }
        foreach (TypeDeclarationInfo existing in related)
        {
            if (existing.Key == type.Key)
                return;
        }
        related.Add(type);
    }

    #endregion

    /// <summary>Forgets the recorded relations and static field entries.</summary>
    public void Clear()
    {
        _relatedTypes.Clear();
        _staticFields.Clear();
    }

    private static RegisteredType Find(string typeText)
    {
        string text = (typeText ?? "").Trim();
        if (text.Length == 0)
            return null;
        string plain = ExpressionHelpers.RemoveTypeArguments(text);
        return TypeRegistry.Instance.FindType(plain, TypeReference.CountTypeArguments(text.Substring(plain.Length)));
    }

    private static TypeDeclarationInfo ToDeclaration(RegisteredType registered)
    {
        IReadOnlyList<TypeParameter> parameters = Symbols.GetTypeParameters(registered.FullName, registered.TypeParameterCount);
        List<string> typeParameters = null;
        if (parameters != null && parameters.Count > 0)
        {
            typeParameters = new List<string>();
            foreach (TypeParameter parameter in parameters)
                typeParameters.Add(parameter.Name);
        }
        return new TypeDeclarationInfo(registered.Name, NamespaceOf(registered.FullName, registered.QualifiedName), registered.Info.Kind, typeParameters);
    }

    private static string NamespaceOf(string fullName, string qualifiedName)
        => fullName.Length > qualifiedName.Length + 1 && fullName.EndsWith("." + qualifiedName, System.StringComparison.Ordinal) ? fullName.Substring(0, fullName.Length - qualifiedName.Length - 1) : "";
}
