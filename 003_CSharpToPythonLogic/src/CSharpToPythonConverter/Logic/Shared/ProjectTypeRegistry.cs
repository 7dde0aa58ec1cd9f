using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>
/// The project's types as the statement converters see them: their members, the variables in scope, and the Python
/// type mapping they get from the nearest mapped type they derive from.
/// </summary>
internal sealed class ProjectTypeRegistry
{
    private const int MaximumBaseDepth = 32;

    public static ProjectTypeRegistry Instance { get; } = new ProjectTypeRegistry();

    private ProjectTypeRegistry()
    {
    }

    /// <summary>
    /// The mapping of the nearest base type that has one, for a type of the project or of the library that has no
    /// mapping itself ("StringReader" derives from the mapped "TextReader"); null if there is none.
    /// </summary>
    public TypeMapping GetPrimaryTypeMapping(string typeName, int typeArgumentCount)
    {
        string name = typeName;
        int arity = typeArgumentCount;
        for (int depth = 0; depth < MaximumBaseDepth; depth++)
        {
            if (!TryGetBaseType(name, arity, out string baseName, out int baseArity))
                return null;
            TypeMapping mapping = TypeMappingRegistry.Instance.GetTypeMapping(baseName, baseArity);
            if (mapping != null)
                return mapping;
            name = baseName;
            arity = baseArity;
        }
        return null;
    }

    /// <summary>True when the name is a variable in scope (local, field or primary constructor parameter).</summary>
    public bool ContainsVariable(string name) => UserSymbolTable.Instance.IsVariable(name);

    /// <summary>A class of the project named so, as an example of the type the converted value has.</summary>
    public bool TryGetClassExample(string typeName, int typeArgumentCount, out ClassInstanceExample example)
    {
        RegisteredType registered = TypeRegistry.Instance.FindType(typeName, typeArgumentCount);
        example = registered != null && registered.Info.Kind == TypeCategory.ClassType ? new ClassInstanceExample(registered.FullName) : null;
        return example != null;
    }

    /// <summary>
    /// The members of the project type (found by its key, else by its qualified name); with a member index, the
    /// overloads of the member at that index.
    /// </summary>
    public IReadOnlyList<MemberDefinition> GetMembers(string typeKey, string qualifiedName, int memberIndex)
    {
        RegisteredType registered = TypeRegistry.Instance.FindTypeExact(typeKey, 0) ?? TypeRegistry.Instance.FindType(qualifiedName, 0);
        if (registered == null)
            return null;
        IReadOnlyList<MemberDefinition> members = registered.Members;
        if (memberIndex < 0 || memberIndex >= members.Count)
            return members;
        List<MemberDefinition> overloads = new List<MemberDefinition>();
        foreach (MemberDefinition member in members)
        {
            if (member._name == members[memberIndex]._name)
                overloads.Add(member);
        }
        return overloads;
    }

    private static bool TryGetBaseType(string typeName, int typeArgumentCount, out string baseName, out int baseArity)
    {
        RegisteredType registered = TypeRegistry.Instance.FindType(typeName, typeArgumentCount);
        if (registered != null)
        {
            registered.GetBaseType(out baseName, out string baseTypeArguments);
            baseArity = TypeReference.CountTypeArguments(baseTypeArguments);
            return baseName.Length > 0;
        }
        ReferencedType library = LibraryTypes.Instance.FindReferencedType(typeName, typeArgumentCount);
        if (library?.BaseType != null && library.BaseType.FullName != "System.Object")
        {
            baseName = library.BaseType.FullName;
            baseArity = library.BaseType.GenericParameterCount;
            return true;
        }
        baseName = "";
        baseArity = 0;
        return false;
    }
}
