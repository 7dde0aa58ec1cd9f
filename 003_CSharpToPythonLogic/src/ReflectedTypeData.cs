using System;

/// <summary>The type of a member or parameter read by reflection, as the converter compares and writes it.</summary>
internal sealed class ReflectedTypeData
{
    /// <summary>The name with namespace and declaring types, without type arguments: "System.Collections.Generic.List".</summary>
    public string BaseName { get; }
    /// <summary>The type arguments: "&lt;System.Int32&gt;"; empty for a non-generic type.</summary>
    public string GenericArguments { get; }
    public string ArraySuffix { get; }
    public string Namespace { get; }
    public string AssemblyName { get; }
    public bool IsValueType { get; }
    public bool IsNullable { get; }
    private readonly Type _type;

    public ReflectedTypeData(Type type)
    {
        if (type.IsByRef)
        {
            type = type.GetElementType() ?? type;
        }
        ReflectionHelper.GetTypeNameParts(type, out string name, out string genericArguments, out string arraySuffix);
        BaseName = name;
        GenericArguments = genericArguments;
        ArraySuffix = arraySuffix;
        Namespace = type.IsGenericParameter ? "" : type.Namespace ?? "";
        try
        {
            AssemblyName = type.Assembly.GetName().Name ?? "";
        }
        catch (Exception)
        {
            AssemblyName = "";
        }
        IsValueType = type.IsValueType;
        IsNullable = type.IsGenericType && !type.IsGenericTypeDefinition && type.GetGenericTypeDefinition().FullName == "System.Nullable`1";
        _type = type;
    }

    /// <summary>An array, or a type with an indexer.</summary>
    public bool IsIndexable => _type.IsArray || (!_type.IsGenericParameter && ReflectionHelper.GetIndexerNames(_type).Count > 0);

    /// <summary>A primitive, an enum, or a type that implements IComparable.</summary>
    public bool IsComparable => _type.IsPrimitive || _type.IsEnum || ImplementsComparable(_type);

    public string GenericSuffix => GenericArguments;

    public string FullName => BaseName + GenericArguments + ArraySuffix;

    /// <summary>The name without its namespace, with type arguments and array suffix: "List&lt;System.Int32&gt;".</summary>
    public string TypeName
    {
        get
        {
            if (Namespace.Length > 0 && BaseName.StartsWith(Namespace + ".", StringComparison.Ordinal))
            {
                return BaseName.Substring(Namespace.Length + 1) + GenericArguments + ArraySuffix;
            }
            return FullName;
        }
    }

    private static bool ImplementsComparable(Type type)
    {
        if (type.IsArray || type.IsGenericParameter)
        {
            return false;
        }
        foreach (Type interfaceType in ReflectionHelper.GetInterfaces(type))
        {
            string interfaceName = interfaceType.IsGenericType ? interfaceType.GetGenericTypeDefinition().FullName : interfaceType.FullName;
            if (interfaceName == "System.IComparable" || interfaceName == "System.IComparable`1")
            {
                return true;
            }
        }
        return false;
    }
}
