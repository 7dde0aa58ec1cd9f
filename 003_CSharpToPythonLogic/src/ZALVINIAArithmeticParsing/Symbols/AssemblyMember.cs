using System.Reflection;

/// <summary>A method, property or field of a type in a referenced assembly, as the symbol table records it.</summary>
internal sealed class AssemblyMember
{
    public string Name { get; }
    /// <summary>Public or protected: usable from code that derives from or uses the type.</summary>
    public bool IsAccessible { get; }
    /// <summary>A method's return type, a property's or a field's type.</summary>
    public ReflectedTypeData ReturnType { get; }
    public MemberSignature Descriptor { get; }

    public AssemblyMember(MethodInfo method)
    {
        Name = method.Name;
        IsAccessible = method.IsPublic || method.IsFamily || method.IsFamilyOrAssembly;
        ReturnType = new ReflectedTypeData(method.ReturnType);
        ParameterInfo[] parameters = method.GetParameters();
        ReflectionHelper.CountRequiredArguments(parameters, method.IsGenericMethod ? method.GetGenericArguments() : null,
            method.DeclaringType != null && method.DeclaringType.IsGenericType ? ReflectionHelper.GetGenericArguments(method.DeclaringType) : null,
            out int requiredCount, out bool hasParamArray);
        Descriptor = new MemberSignature(method.Name, method.ReturnType.FullName != "System.Void", false, false, parameters.Length, requiredCount,
            hasParamArray, method.IsStatic, method.IsSpecialName);
    }

    public AssemblyMember(PropertyInfo property)
    {
        Name = property.Name;
        ReflectionHelper.GetPropertyAccessInfo(property, out bool hasGetter, out bool hasSetter, out bool isStatic, out _, out _);
        IsAccessible = hasGetter || hasSetter;
        ReturnType = new ReflectedTypeData(property.PropertyType);
        int indexCount = property.GetIndexParameters().Length;
        Descriptor = new MemberSignature(property.Name, hasGetter, indexCount > 0, true, indexCount, indexCount, false, isStatic, false);
    }

    public AssemblyMember(FieldInfo field)
    {
        Name = field.Name;
        IsAccessible = field.IsPublic || field.IsFamily || field.IsFamilyOrAssembly;
        ReturnType = new ReflectedTypeData(field.FieldType);
        Descriptor = new MemberSignature(field.Name, true, false, false, 0, 0, false, field.IsStatic, field.IsSpecialName);
    }
}
