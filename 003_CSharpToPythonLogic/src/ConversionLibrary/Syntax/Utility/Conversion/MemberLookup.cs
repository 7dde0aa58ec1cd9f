using System.IO;
using System.Reflection;

/// <summary>The members of a type named in the code: of a type of the project being converted, else of a type of the loaded assemblies.</summary>
internal static class MemberLookup
{
    /// <summary>
    /// The members of the project type named typeName with the type arguments, as the type scope converters define them;
    /// a type nested in the referencing type is found too. Null when the project has no such type.
    /// </summary>
    public static IReadOnlyList<MemberDefinition> Find(string typeName, string typeArguments, TypeReference referencingParent)
        => FindProjectType(typeName, TypeReference.CountTypeArguments(typeArguments), referencingParent)?.Members;

    /// <summary>
    /// The fields, properties and methods of the type named typeName with the type arguments, followed by those of
    /// baseType (the base type of a project type); null when neither is known.
    /// </summary>
    public static IReadOnlyList<TypeMemberInfo> GetMembers(string typeName, string typeArguments, TypeReference baseType)
    {
        List<TypeMemberInfo> members = new List<TypeMemberInfo>();
        AddMembers(typeName, TypeReference.CountTypeArguments(typeArguments), members);
        if (baseType != null)
            AddMembers(baseType.FullTypeName, baseType.TypeParameterCount, members);
        return members.Count > 0 ? members : null;
    }

    private static RegisteredType FindProjectType(string typeName, int typeParameterCount, TypeReference referencingParent)
    {
        RegisteredType type = TypeRegistry.Instance.FindType(typeName, typeParameterCount);
        if (type == null && referencingParent != null && referencingParent.FullTypeName.Length > 0)
            type = TypeRegistry.Instance.FindType(referencingParent.FullTypeName + "." + typeName, typeParameterCount);
        return type;
    }

    private static void AddMembers(string typeName, int typeParameterCount, List<TypeMemberInfo> members)
    {
        RegisteredType projectType = TypeRegistry.Instance.FindType(typeName, typeParameterCount);
        if (projectType != null)
        {
            AddProjectMembers(projectType, members);
            return;
        }

        ReferencedType libraryType = LibraryTypes.Instance.FindReferencedType(typeName, typeParameterCount);
        if (libraryType?.Type != null)
            AddLibraryMembers(libraryType.Type, members);
    }

    private static void AddProjectMembers(RegisteredType type, List<TypeMemberInfo> members)
    {
        IReadOnlyList<MemberDefinition> definitions = type.Members;
        for (int i = 0; i < definitions.Count; i++)
        {
            MemberDefinition definition = definitions[i];
            members.Add(new TypeMemberInfo(definition._name, false, definition.IsProperty, definition.IsStatic, definition.MaximumParameterCount,
                definition.MinimumParameterCount, definition.HasParamArray, type.Info.Members[i].HasReturnValue, definition.Access, definition.IsExtension));
        }

        IReadOnlyList<VariableDeclaration> fields = CSharpToPythonLogic.UserSymbolTable.Instance.GetFields(type.FullName);
        if (fields != null)
        {
            foreach (VariableDeclaration field in fields)
                members.Add(new TypeMemberInfo(field.Name, true, false, field.IsStatic, 0, 0, false, true, AccessOf(field.AccessModifier), false));
        }
    }

    /// <summary>The public members of a type of a loaded assembly (those it inherits included).</summary>
    private static void AddLibraryMembers(Type type, List<TypeMemberInfo> members)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        try
        {
            foreach (FieldInfo field in type.GetFields(flags))
                members.Add(new TypeMemberInfo(field.Name, true, false, field.IsStatic, 0, 0, false, true, MemberAccess.Public, false));

            foreach (PropertyInfo property in type.GetProperties(flags))
            {
                MethodInfo accessor = property.GetMethod ?? property.SetMethod;
                int parameterCount = property.GetIndexParameters().Length;
                members.Add(new TypeMemberInfo(property.Name, false, true, accessor != null && accessor.IsStatic, parameterCount, parameterCount, false, true,
                    MemberAccess.Public, false));
            }

            foreach (MethodInfo method in type.GetMethods(flags))
            {
                if (method.IsSpecialName)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                int required = 0;
                while (required < parameters.Length && !parameters[required].IsOptional && !IsParamArray(parameters[required]))
                    required++;
                bool hasParamsArray = parameters.Length > 0 && IsParamArray(parameters[parameters.Length - 1]);
                members.Add(new TypeMemberInfo(method.Name, false, false, method.IsStatic, parameters.Length, required, hasParamsArray,
                    method.ReturnType.FullName != "System.Void", MemberAccess.Public, false));
            }
        }
        catch (Exception exception) when (exception is FileNotFoundException or TypeLoadException)
        {
            // A member's type lives in an assembly that is not loaded: the members read so far are kept.
        }
    }

    private static bool IsParamArray(ParameterInfo parameter)
    {
        foreach (CustomAttributeData attribute in parameter.GetCustomAttributesData())
        {
            if (attribute.AttributeType.FullName == "System.ParamArrayAttribute")
                return true;
        }
        return false;
    }

    private static MemberAccess AccessOf(string accessModifier)
    {
        string modifiers = " " + accessModifier + " ";
        if (modifiers.Contains(" private ", StringComparison.Ordinal))
            return MemberAccess.Private;
        if (modifiers.Contains(" protected ", StringComparison.Ordinal))
            return MemberAccess.Protected;
        if (modifiers.Contains(" internal ", StringComparison.Ordinal))
            return MemberAccess.Internal;
        return MemberAccess.Public;
    }
}
