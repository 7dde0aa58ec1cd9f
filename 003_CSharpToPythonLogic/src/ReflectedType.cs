/*
 * Holds the reflected shape of one CLR type: its name, namespace, category, generic arguments and
 * parameters, base type, implemented interfaces and a flat list of member descriptions. Reflection
 * code fills it through the Add methods and SetBaseType after construction. The collections are
 * also exposed directly, so callers can change them.
 */
using System;

internal sealed class ReflectedType : ReflectedItem
{
    public System.Collections.Generic.List<TypeMemberInfo> Members { get; } = new System.Collections.Generic.List<TypeMemberInfo>();
    public System.Collections.Generic.List<string> Interfaces { get; } = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.HashSet<GenericParameter> GenericParameters { get; } = new System.Collections.Generic.HashSet<GenericParameter>();
    public TypeCategory Category { get; }
    public System.Type[] GenericArguments { get; }
    public int GenericArgumentCount { get; }
    public string TypeName { get; }
    public string NamespaceName { get; }
    public System.Type ClrType { get; }
    public SpecialTypeKind SpecialKind { get; }
    public ReflectedType BaseType { get; private set; } = null;
    public ReflectedType(System.Type clrType, string typeName, string namespaceName, System.Type[] genericArguments, TypeCategory category, SpecialTypeKind specialKind)
    {
        ClrType = clrType;
        TypeName = typeName;
        NamespaceName = namespaceName;
        GenericArguments = genericArguments;
        // A null generic argument array gives a count of zero.
        GenericArgumentCount = genericArguments == null ? 0 : genericArguments.Length;
        Category = category;
        SpecialKind = specialKind;
    }
    /// <summary>
    /// Builds a fresh ReflectedType for the base, always with the class category and no special
    /// kind, and replaces any earlier base. The new base has no members or interfaces of its own.
    /// </summary>
    public void SetBaseType(System.Type clrType, string typeName, string namespaceName, System.Type[] genericArguments)
    {
        BaseType = new ReflectedType(clrType, typeName, namespaceName, genericArguments, TypeCategory.ClassType, SpecialTypeKind.NothinSpecial);
    }
    /// <summary>
    /// Duplicates are dropped only as far as GenericParameter equality allows, and the Add result
    /// is discarded.
    /// </summary>
    public void AddGenericParameter(string name, int position)
    {
        _ = GenericParameters.Add(new GenericParameter(name, position));
    }
    public void AddInterface(string interfaceName)
    {
        Interfaces.Add(interfaceName);
    }
    public void AddMember(TypeMemberInfo member)
    {
        Members.Add(member);
    }
    /// <summary>
    /// The member, property and field helpers differ only in the leading flags passed to
    /// TypeMemberInfo. Each also passes whether a non-empty return or type name was supplied.
    /// </summary>
    public void AddMember(string name, bool isShared, int parameterCount, int requiredParameterCount, string returnTypeName, MemberAccess access, bool isExtension)
    {
        Members.Add(new TypeMemberInfo(name, false, false, isShared, parameterCount, requiredParameterCount, false, returnTypeName.Length > 0, access, isExtension));
    }
    public void AddProperty(string name, string typeName, MemberAccess access)
    {
        Members.Add(new TypeMemberInfo(name, false, true, false, 0, 0, false, typeName.Length > 0, access, false));
    }
    public void AddField(string name, string typeName, MemberAccess access)
    {
        Members.Add(new TypeMemberInfo(name, true, false, false, 0, 0, false, typeName.Length > 0, access, false));
    }
}
