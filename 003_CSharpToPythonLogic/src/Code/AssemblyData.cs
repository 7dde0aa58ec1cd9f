/*
 * Looks up the types and members of one assembly for conversion, either a framework assembly known
 * only by name and loaded on demand, or an assembly the user supplied already loaded.
 * ReflectTypesAsync must run first: it loads the assembly if needed and extracts its types through
 * the base class, which calls OnTypeAdded for each added type to register names, delegates and
 * indexers. ReflectMembersAsync then fills the member tables through ExtractMembers. It only marks
 * the assembly as reflected once that step finishes. Equality and hashing use the assembly name
 * without regard to case.
 */
using System.Reflection;
using System.Threading.Tasks;

/// <summary>
/// An assembly whose types and members conversion looks up: one of the framework's, known by name and read from
/// the frameworks' folders (PackageCatalog) when first reflected, or one the user gave, already loaded.
/// </summary>
internal sealed class AssemblyData : ReferencedAssemblyBase
{
    /// <summary>
    /// Interface members are public instance members, so a narrower filter is enough when reading
    /// the members of extended interfaces.
    /// </summary>
    private const BindingFlags InterfaceMemberFlags = BindingFlags.Instance | BindingFlags.Public;

    public AssemblyData(string name) : base(name)
    {
    }

    public AssemblyData(Assembly assembly, string fileName, bool isSelected) : base(assembly, fileName, false)
    {
        FileName = fileName;
        IsSelected = isSelected;
    }

    public string FileName { get; } = "";
    public bool IsSelected { get; }
    /// <summary>No framework folder holds the assembly, or it can't be read.</summary>
    public bool LoadFailed { get; private set; }
    /// <summary>Its types and their members have been read.</summary>
    public bool IsReflected { get; private set; }

    public async Task ReflectTypesAsync()
    {
        // A framework assembly built from a name has no Assembly until this first load.
        if (Assembly == null)
        {
            Assembly assembly = PackageCatalog.LoadAssembly(Name);
            if (assembly == null)
            {
                // Types are not extracted after a failed load, so ReflectMembersAsync later finds
                // no Assembly and returns without setting IsReflected.
                LoadFailed = true;
                return;
            }
            SetAssembly(assembly);
        }
        await ExtractTypesAsync();
    }

    public async Task ReflectMembersAsync()
    {
        // Nothing was loaded, either because ReflectTypesAsync has not run or because its load
        // failed.
        if (Assembly == null)
        {
            return;
        }
        await ExtractMembersAsync();
        IsReflected = true;
    }

    protected override void OnTypeAdded(ReferencedType referencedType)
    {
        RegisterTypeName(referencedType.FullName, referencedType.Name);
        if (referencedType.Category == TypeCategory.DelegateType)
        {
            // The delegate entry keeps the generic parameter count so that delegates of the same
            // name but different arity stay apart.
            AddDelegate(referencedType.Name, new DelegateEntry(referencedType.FullName, referencedType.GenericParameterCount));
        }
        // Enums and delegates are skipped because they declare no indexers.
        if (referencedType.Category != TypeCategory.EnumType && referencedType.Category != TypeCategory.DelegateType)
        {
            ExtractIndexers(referencedType);
        }
    }

    /// <summary>
    /// Records the public and protected methods, properties (indexers aside), fields, constants, events and
    /// constructors of a type under its name (the type's own or its alternate name), or, for an interface, the
    /// members of one of the interfaces it extends.
    /// </summary>
    protected override void ExtractMembers(Type type, ReferencedType owner, string name, string fullName, Type[] genericArguments,
        int genericCount, bool fromInterface)
    {
        BindingFlags flags = fromInterface ? InterfaceMemberFlags : ReflectionHelper.AllMembersFlags;
        // Constructors belong only to the type recorded under its own name, not to an alternate
        // name or an inherited interface.
        bool ownName = name == owner.Name && !fromInterface;
        if (ownName && owner.Category != TypeCategory.InterfaceType)
        {
            ExtractConstructors(type, owner, genericArguments);
        }
        foreach (MethodInfo method in type.GetMethods(flags))
        {
            // Special-name methods such as property and event accessors and operators are skipped,
            // as are private and internal methods; IsFamily is protected and IsFamilyOrAssembly is
            // protected internal.
            if (method.IsSpecialName || !(method.IsPublic || method.IsFamily || method.IsFamilyOrAssembly))
            {
                continue;
            }
            // A void method is recorded with a null result type.
            bool isVoid = method.ReturnType.FullName == "System.Void";
            var member = new MemberEntry(fullName, method.Name, MemberKind.Methods, method.IsStatic,
                isVoid ? null : new ReflectedTypeData(method.ReturnType), genericCount, false, IsHidden(method, method.IsFamily));
            AddTypeMember(member);
            AddMethod(name, member);
        }
        foreach (PropertyInfo property in type.GetProperties(flags))
        {
            ReflectionHelper.GetPropertyAccessInfo(property, out bool hasGetter, out bool hasSetter, out bool isStatic, out bool isProtected, out _);
            // Indexers are skipped because OnTypeAdded records them separately.
            if ((!hasGetter && !hasSetter) || property.GetIndexParameters().Length > 0)
            {
                continue;
            }
            var member = new MemberEntry(fullName, property.Name, MemberKind.Properties, isStatic, new ReflectedTypeData(property.PropertyType),
                genericCount, !hasSetter, IsHidden(property, isProtected));
            AddTypeMember(member);
            AddProperty(name, member);
        }
        foreach (FieldInfo field in type.GetFields(flags))
        {
            if (field.IsSpecialName || !(field.IsPublic || field.IsFamily || field.IsFamilyOrAssembly))
            {
                continue;
            }
            // A field is read-only when it is readonly (IsInitOnly) or const (IsLiteral).
            var member = new MemberEntry(fullName, field.Name, MemberKind.Fields, field.IsStatic, new ReflectedTypeData(field.FieldType),
                genericCount, field.IsInitOnly || field.IsLiteral, IsHidden(field, field.IsFamily));
            AddTypeMember(member);
            AddField(name, member);
            // Constants are recorded only from the type's own fields, never from an extended
            // interface.
            if (field.IsLiteral && !fromInterface)
            {
                ConstantInfo constant = ConstantInfo.FromField(fullName, field);
                if (constant != null)
                {
                    AddConstant(name, constant);
                }
            }
        }
        foreach (EventInfo eventInfo in type.GetEvents(flags))
        {
            MethodInfo adder = eventInfo.AddMethod;
            // An event's accessibility is taken from its add accessor, and the event goes only
            // into the type's member list, with no per-name table.
            if (adder == null || !(adder.IsPublic || adder.IsFamily || adder.IsFamilyOrAssembly) || eventInfo.EventHandlerType == null)
            {
                continue;
            }
            AddTypeMember(new MemberEntry(fullName, eventInfo.Name, MemberKind.None, adder.IsStatic, new ReflectedTypeData(eventInfo.EventHandlerType),
                genericCount, false, IsHidden(eventInfo, adder.IsFamily)));
        }
    }

    private static void ExtractConstructors(Type type, ReferencedType owner, Type[] genericArguments)
    {
        // NonPublic is requested so that protected constructors are found; the filter below then
        // drops private and internal ones.
        foreach (ConstructorInfo constructor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!(constructor.IsPublic || constructor.IsFamily || constructor.IsFamilyOrAssembly))
            {
                continue;
            }
            List<ParameterDescriptor> parameters = ReflectionHelper.GetParameterDescriptors(constructor.GetParameters(), genericArguments, null,
                out int requiredCount, out bool hasParamArray);
            // The IsFamily flag marks a constructor that only derived types can call.
            owner.Constructors.Add(new ConstructorEntry(parameters, requiredCount, hasParamArray, constructor.IsFamily));
        }
    }

    /// <summary>Protected, or marked [EditorBrowsable(EditorBrowsableState.Never)].</summary>
    private static bool IsHidden(MemberInfo member, bool isProtected)
    {
        if (isProtected)
        {
            return true;
        }
        // Reading attribute data can throw when an attribute's type can't be resolved, and in that
        // case the member is treated as not hidden.
        try
        {
            foreach (CustomAttributeData attribute in member.CustomAttributes)
            {
                // EditorBrowsableState.Never has the value 1, so a member marked Never is hidden,
                // while Always and Advanced are not.
                if (attribute.AttributeType.FullName == "System.ComponentModel.EditorBrowsableAttribute" &&
                    attribute.ConstructorArguments.Count == 1 && Convert.ToInt32(attribute.ConstructorArguments[0].Value) == 1)
                {
                    return true;
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        // Assemblies with the same name in different casing count as one, and GetHashCode uses the
        // same comparer to stay consistent.
        return obj is AssemblyData other && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    }

    public override int GetHashCode()
    {
        return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
    }
}
