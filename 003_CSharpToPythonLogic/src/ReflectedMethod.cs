/*
 * Wraps a reflected MethodInfo as a ReflectedMember of kind Methods. The public constructor builds
 * the return type and the parameter list once and hands them to a private constructor. That way
 * the base call stores the same list it counts the required parameters from. Static helpers work
 * out the other base arguments: the name without an interface prefix, the declaring type, the
 * override and obsolete flags, and the interface mapping.
 */
using System;
using System.Reflection;

/// <summary>A method read from an assembly by reflection.</summary>
internal sealed class ReflectedMethod : ReflectedMember
{
    private readonly ReflectedTypeData _returnType;

    public ReflectedMethod(MethodInfo method)
        : this(method, new ReflectedTypeData(method.ReturnType), MakeParameters(method.GetParameters()))
    {
    }

    /// <summary>
    /// A void method gets an empty return type name and false for the value flag, and a non-generic
    /// method gets a type-argument count of 0.
    /// </summary>
    private ReflectedMethod(MethodInfo method, ReflectedTypeData returnType, List<ParameterData> parameters)
        : base(MemberKind.Methods, GetName(method), method.IsPublic, method.IsStatic, GetDeclaringTypeName(method),
            IsVoid(method) ? "" : returnType.FullName, method.IsGenericMethod ? method.GetGenericArguments().Length : 0,
            method.IsAbstract, IsOverride(method), parameters, CountRequired(parameters), GetMapping(method), !IsVoid(method),
            IsObsolete(method), method.IsSpecialName)
    {
        _returnType = returnType;
    }

    public override ReflectedTypeData MemberType => _returnType;

    private static List<ParameterData> MakeParameters(ParameterInfo[] parameters)
    {
        var result = new List<ParameterData>(parameters.Length);
        foreach (ParameterInfo parameter in parameters)
        {
            result.Add(new ParameterData(parameter));
        }
        return result;
    }

    /// <summary>
    /// Optional parameters and a params array are left out of the count, so M(int a, int b = 0,
    /// params int[] c) gives 1.
    /// </summary>
    private static int CountRequired(List<ParameterData> parameters)
    {
        int count = 0;
        foreach (ParameterData parameter in parameters)
        {
            if (!parameter.IsOptional && !parameter.IsParams)
            {
                count++;
            }
        }
        return count;
    }

    private static bool IsVoid(MethodInfo method) => method.ReturnType.FullName == "System.Void";

    /// <summary>The method's name; for an explicit interface implementation ("System.IDisposable.Dispose") the part after the interface.</summary>
    private static string GetName(MethodInfo method)
    {
        int lastDot = method.Name.LastIndexOf('.');
        return lastDot > -1 ? method.Name.Substring(lastDot + 1) : method.Name;
    }

    private static string GetDeclaringTypeName(MethodInfo method)
    {
        if (method.DeclaringType == null)
        {
            return "";
        }
        ReflectionHelper.GetTypeNames(method.DeclaringType, out _, out string fullName);
        return fullName;
    }

    private static bool IsOverride(MethodInfo method)
    {
        // A virtual method without NewSlot reuses a slot it inherits, which is how an override
        // shows in metadata. A virtual method that starts a new slot is not counted as an
        // override.
        return method.IsVirtual && (method.Attributes & MethodAttributes.NewSlot) == 0;
    }

    private static bool IsObsolete(MethodInfo method)
    {
        // Any exception while reading the attributes is taken to mean the method is not obsolete.
        try
        {
            foreach (CustomAttributeData attribute in method.CustomAttributes)
            {
                if (attribute.AttributeType.FullName == "System.ObsoleteAttribute")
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

    /// <summary>An explicit interface implementation maps to its interface, kept as "Namespace.Interface, Assembly".</summary>
    private static MemberMapping GetMapping(MethodInfo method)
    {
        int lastDot = method.Name.LastIndexOf('.');
        // lastDot > 0 requires a prefix before the dot. Only private methods are checked, so a
        // public method whose name has a dot gets no mapping.
        if (lastDot > 0 && method.IsPrivate && method.DeclaringType != null)
        {
            string interfaceName = method.Name.Substring(0, lastDot);
            // Type arguments are cut off, so "System.IEquatable<T>.Equals" compares its prefix
            // "System.IEquatable" with each interface's full name.
            int typeArgumentsStart = interfaceName.IndexOf('<');
            string interfaceBaseName = typeArgumentsStart > -1 ? interfaceName.Substring(0, typeArgumentsStart) : interfaceName;
            foreach (Type interfaceType in ReflectionHelper.GetInterfaces(method.DeclaringType))
            {
                ReflectionHelper.GetTypeNames(interfaceType, out _, out string interfaceFullName);
                if (interfaceFullName == interfaceBaseName)
                {
                    // The first interface that matches is stored once in the shared
                    // InterfaceMappings table, and the replacement index stays -1.
                    string assemblyName = interfaceType.Assembly.GetName().Name ?? "";
                    return new MemberMapping(InterfaceMappings.Instance.GetIndex(interfaceFullName + ", " + assemblyName), -1);
                }
            }
        }
        // (-1, -1) marks a method with neither an interface nor a replacement.
        return new MemberMapping(-1, -1);
    }
}
