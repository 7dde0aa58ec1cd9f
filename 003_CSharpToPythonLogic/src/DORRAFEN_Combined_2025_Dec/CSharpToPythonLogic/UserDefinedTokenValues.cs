using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The types of the assemblies that the project references, as the token-level helpers look them up (read by
/// reflection): their settable members for object initializers, properties, static fields and names; and the
/// switches for the temporary-variable form of dictionary key access.
/// </summary>
internal sealed class UserDefinedTokenValues
{
    /// <summary>A switch kept among the conversion options.</summary>
    public sealed class OptionSwitch
    {
        private readonly string _key;

        public OptionSwitch(string key)
        {
            _key = key;
        }

        public bool Enabled
        {
            get => ConverterOptions.GetOption(_key, false);
            set => ConverterOptions.PutOption(_key, value);
        }
    }

    private const BindingFlags PublicInstance = BindingFlags.Public | BindingFlags.Instance;
    private const BindingFlags PublicStatic = BindingFlags.Public | BindingFlags.Static;

    private readonly Dictionary<string, List<StaticVariableDecl>> _staticFields = new Dictionary<string, List<StaticVariableDecl>>();

    public static UserDefinedTokenValues Instance { get; } = new UserDefinedTokenValues();

    private UserDefinedTokenValues()
    {
    }

    /// <summary>Dictionary keys are read into a temporary variable before they are used (statements).</summary>
    public OptionSwitch TempDictionaryKeysCode { get; } = new OptionSwitch("temp_dictionary_keys_code");

    /// <summary>Dictionary keys are read into a temporary variable inside expressions too.</summary>
    public OptionSwitch TempDictionaryKeysCodeExp { get; } = new OptionSwitch("temp_dictionary_keys_code_expression");

    #region Types

    public bool IsDefinedType(string typeText) => Find(typeText) != null;

    public bool TryResolveTypeName(string typeText) => Find(typeText) != null;

    public bool TryResolveTypeName(string typeText, out string resolvedName)
    {
        ReferencedType type = Find(typeText);
        resolvedName = type != null ? type.FullName : "";
        return type != null;
    }

    public bool TryGetDotSegmentTypeInfo(string typeText, string lookupTypeText, int nameStart)
        => Find(typeText) != null || Find(lookupTypeText) != null;

    #endregion

    #region Members

    /// <summary>The values (static fields, constants, enum members) that a "using static" of a type of a referenced assembly imports.</summary>
    public bool TryGetUserClassObjectCreationConverters(string fullName, int nameStart, out List<ObjectCreationConversion> converters)
    {
        converters = null;
        System.Type type = Find(fullName)?.Type;
        if (type == null)
            return false;
        converters = ObjectCreationConverters(type);
        return true;
    }

    /// <summary>
    /// For a class of the project that derives from a class of a referenced assembly: the values that a "using static"
    /// of it imports from there.
    /// </summary>
    public bool TryGetBaseClassObjectCreationConverters(string fullName, int nameStart, out List<ObjectCreationConversion> converters)
    {
        converters = null;
        string plain = ExpressionHelpers.RemoveTypeArguments((fullName ?? "").Trim());
        RegisteredType projectType = TypeRegistry.Instance.FindType(plain, TypeReference.CountTypeArguments((fullName ?? "").Trim().Substring(plain.Length)));
        if (projectType == null)
            return false;
        projectType.GetBaseType(out string baseName, out string baseTypeArguments);
        System.Type baseType = baseName.Length > 0 ? LibraryTypes.Instance.FindUserReferencedType(baseName, TypeReference.CountTypeArguments(baseTypeArguments))?.Type : null;
        if (baseType == null)
            return false;
        converters = ObjectCreationConverters(baseType);
        return true;
    }

    /// <summary>True when the text names a property of a type of a referenced assembly ("Type.Property"); whether it is read-only.</summary>
    public bool TryGetProperty(string typeText, out bool isReadOnly)
    {
        isReadOnly = false;
        string text = (typeText ?? "").Trim();
        int dot = text.LastIndexOf('.');
        if (dot < 1)
            return false;
        System.Type type = Find(text.Substring(0, dot))?.Type;
        PropertyInfo property = type?.GetProperty(text.Substring(dot + 1), PublicInstance | BindingFlags.Static);
        if (property == null)
            return false;
        isReadOnly = property.SetMethod == null || !property.SetMethod.IsPublic;
        return true;
    }

    /// <summary>The public static fields of a type of a referenced assembly (the same entries each time); null if none.</summary>
    public IReadOnlyList<StaticVariableDecl> GetStaticFieldDefinitions(string classText, string lookupTypeText, int nameStart)
    {
        ReferencedType referenced = Find(classText) ?? Find(lookupTypeText);
        if (referenced?.Type == null)
            return null;
        if (_staticFields.TryGetValue(referenced.FullName, out List<StaticVariableDecl> staticFields))
            return staticFields;
        staticFields = new List<StaticVariableDecl>();
        foreach (FieldInfo field in referenced.Type.GetFields(PublicStatic))
            staticFields.Add(new StaticVariableDecl(field.Name, field.FieldType.Name, referenced.Name));
        if (staticFields.Count == 0)
            return null;
        _staticFields.Add(referenced.FullName, staticFields);
        return staticFields;
    }

    #endregion

    /// <summary>Forgets the static field entries (the referenced assemblies may change).</summary>
    public void Clear()
    {
        _staticFields.Clear();
    }

    private static List<ObjectCreationConversion> ObjectCreationConverters(System.Type type)
    {
        List<ObjectCreationConversion> converters = new List<ObjectCreationConversion>();
        foreach (FieldInfo field in type.GetFields(PublicStatic))
        {
            if (!field.IsSpecialName)
                converters.Add(new ObjectCreationConversion(field.Name));
        }
        return converters;
    }

    private static ReferencedType Find(string typeText)
    {
        string text = (typeText ?? "").Trim();
        if (text.Length == 0)
            return null;
        string plain = ExpressionHelpers.RemoveTypeArguments(text);
        return LibraryTypes.Instance.FindUserReferencedType(plain, TypeReference.CountTypeArguments(text.Substring(plain.Length)));
    }
}
