using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace CSharpToPythonLogic;

/// <summary>
/// Base for converters that track the type currently being converted on the inherited TypeStack;
/// every accessor here casts the top entry to CompoundTypeDefinition, so each entry pushed onto
/// that stack is expected to be one.
/// </summary>
internal abstract class TypeScopeConverter : ConverterBase
{
    public string ContextName { get; private set; }
    /// <summary>
    /// Hides the base Clone so callers get the derived type; the cast yields null when the base
    /// returns null.
    /// </summary>
    new public TypeScopeConverter? Clone => (TypeScopeConverter?)base.Clone;
    /// <summary>
    /// Returns null when no type is open; otherwise the list passed to BeginCompoundType, which the
    /// constructor turns into an empty array when null was given.
    /// </summary>
    public IReadOnlyList<string>? CurrentDefinedBaseTypes { get { if (TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).DefinedBaseTypes; else return null; } }

    /// <summary>
    /// ResetState runs first, so the new context name is set on the freshly reset state and is not
    /// cleared by the reset.
    /// </summary>
    public void BeginContext(bool resetAll, string contextName)
    {
        ResetState(resetAll);
        ContextName = contextName;
    }

    /// <summary>
    /// Does nothing when no type is open, so names given outside a type declaration are silently
    /// dropped.
    /// </summary>
    public virtual void SetCurrentTypeName(string fullTypeName, string typeParameters) 
    {
        if (TypeStack != null && TypeStack.Count > 0)
            ((CompoundTypeDefinition)TypeStack.Peek()).SetTypeName(fullTypeName, typeParameters);
    }

    /// <summary>
    /// These name accessors return an empty string rather than null when no type is open, and stay
    /// empty until SetCurrentTypeName has run for the open type.
    /// </summary>
    public string CurrentDeclaredTypeName { get { if (TypeStack != null && TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).DeclaredTypeName; else return ""; } }

    public string CurrentTypeName { get { if (TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).TypeName; else return ""; } }

    public string CurrentFullTypeName { get { if (TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).FullTypeName; else return ""; } }

    public IReadOnlyList<string>? CurrentTypeParameters { get { if (TypeStack != null && TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).TypeParameterNames; else return null; } }

    /// <summary>
    /// Yields 0 both when no type is open and when the open type was named with an empty
    /// type-parameter string.
    /// </summary>
    public int CurrentTypeParameterCount
    {
        get
        {
            if (TypeStack != null && TypeStack.Count > 0 && ((CompoundTypeDefinition)TypeStack.Peek()).TypeParameterNames != null)
                return ((CompoundTypeDefinition)TypeStack.Peek()).TypeParameterNames!.Count;
            return 0;
        }
    }

    /// <summary>
    /// Returns an empty string when no type is open, when the type has no parameters, or when index
    /// is at or past the parameter count.
    /// </summary>
    public string GetCurrentTypeParameter(int index)
    {
        if (TypeStack != null && TypeStack.Count > 0)
        {
            IReadOnlyList<string>? typeParameters = ((CompoundTypeDefinition)TypeStack.Peek()).TypeParameterNames;
            if (typeParameters != null && index < typeParameters.Count)
                return typeParameters[index];
        }
        return "";
    }

    /// <summary>
    /// For each declared base, the generic arguments are split off and counted so the registry
    /// lookup matches on name and arity; a string with no arguments looks up arity 0.
    /// </summary>
    public void AddBaseTypes(IReadOnlyList<string>? baseTypes)
    {
        if (TypeStack.Count > 0 && baseTypes != null && baseTypes.Count > 0)
        {
            foreach (string baseType in baseTypes)
            {
                TypeNameHelper.SplitGenericName(baseType, out string name, out string typeArguments);
                int typeArgumentCount = typeArguments.Length > 0 ? TypeParameterParser.CountTypeParameters(typeArguments) : 0;
                TypeEntry? found = TypeRegistry.Instance.FindType(name, typeArgumentCount, out string foundName);
                // A registered type contributes its resolved name followed by its interface names;
                // an unregistered one contributes only the bare name, with its type arguments
                // dropped.
                if (found != null)
                {
                    TypeStack.Peek().BaseTypeNames.Add(foundName);
                    TypeRegistry.Instance.AddInterfaceNames(found.Interfaces!, TypeStack.Peek().BaseTypeNames);
                }
                else
                    TypeStack.Peek().BaseTypeNames.Add(name);
            }
        }
    }

    /// <summary>
    /// Type entry for a type declaration; the three name properties stay empty until SetTypeName
    /// runs.
    /// </summary>
    protected class CompoundTypeDefinition : TypeDefinition
    {
        public bool IsImplicit { get; }
        public IReadOnlyList<string>? TypeParameterNames { get; private set; }
        public IReadOnlyList<string> DefinedBaseTypes { get; private set; }
        public string TypeName { get; private set; } = "";
        public string DeclaredTypeName { get; private set; } = "";
        public string FullTypeName { get; private set; } = "";

        public CompoundTypeDefinition(string name, IReadOnlyList<string>? typeParamList, CodeLocation baseListLocation, IReadOnlyList<string>? definedBaseTypes,
            IReadOnlyDictionary<string, List<string>>? typeParamConstraints) : base(name, typeParamList, baseListLocation, typeParamConstraints)
        {
            TypeName = "";
            DeclaredTypeName = "";
            FullTypeName = "";
            TypeParameterNames = null;
            // Normalising null here keeps DefinedBaseTypes non-null, which CurrentDefinedBaseTypes
            // relies on.
            if (definedBaseTypes == null)
                DefinedBaseTypes = Array.Empty<string>();
            else
                DefinedBaseTypes = definedBaseTypes;
        }

        /// <summary>
        /// Builds on the base clone, then replaces the two list properties with the results of
        /// their Clone(null) calls.
        /// </summary>
        public new CompoundTypeDefinition Clone { get { CompoundTypeDefinition newType = (CompoundTypeDefinition)base.Clone!; 
            newType.TypeParameterNames = TypeParameterNames.Clone(null);
            newType.DefinedBaseTypes = DefinedBaseTypes.Clone(null)!;
            return newType; } }

        /// <summary>
        /// Parses the parameter string, then looks up the declared name with that arity; a
        /// registered match supplies both short and qualified names, otherwise the namespace is
        /// stripped for TypeName and the declared name is kept as FullTypeName.
        /// </summary>
        public void SetTypeName(string declaredTypeName, string typeParameters)
        {
            DeclaredTypeName = declaredTypeName;
            // An empty parameter string gives null rather than an empty list, so the registry
            // lookup uses arity 0.
            TypeParameterNames = typeParameters.Length == 0 ? null : TypeParameterParser.SplitTypeParameters(typeParameters);
            int typeParamCount = TypeParameterNames != null ? TypeParameterNames.Count : 0;
            TypeEntry? duplicate = TypeRegistry.Instance.FindType(declaredTypeName, typeParamCount);
            if (duplicate != null)
            {
                TypeName = duplicate.Name;
                FullTypeName = duplicate.QualifiedName;
            }
            else
            {
                TypeName = TypeNameHelper.GetNameWithoutNamespace(declaredTypeName);
                FullTypeName = declaredTypeName;
            }
        }
    }

    /// <summary>
    /// Re-entering the type already on top of the stack returns early, so no second entry is pushed
    /// and no new type scope or member tracking is started.
    /// </summary>
    public void BeginCompoundType(string typeName, IReadOnlyList<string>? typeParamList, IReadOnlyDictionary<string, List<string>>? typeParamConstraints, CodeLocation baseListLocation, IReadOnlyList<string>? definedBaseTypes)
    {
        if (TypeStack.Count > 0 && TypeStack.Peek().Name == typeName)
            return;//same as current

        var compoundType = new CompoundTypeDefinition(typeName, typeParamList, baseListLocation, definedBaseTypes, typeParamConstraints);
        // The entry is pushed before BeginTypeScope and StartMemberTracking run, so both calls see
        // the new type on top of the stack.
        TypeStack.Push(compoundType);
        BeginTypeScope();
        StartMemberTracking();
    }

    /// <summary>
    /// Collects the inherited names for the open type: the registered type and its interfaces, then
    /// each duplicate entry with its interfaces, then a base chain; nothing is added when the list
    /// stays empty.
    /// </summary>
    public void AddInheritedTypes(string typeName, int typeParameterCount)
    {
        if (TypeStack.Count > 0 && typeName.Length > 0)
        {
            TypeEntry? duplicate = null;
            List<string> items = new();
            TypeEntry? found = TypeRegistry.Instance.FindType(typeName, typeParameterCount);
            if (found != null)
            {
                items.Add(found.QualifiedName);
                TypeRegistry.Instance.AddInterfaceNames(found.Interfaces!, items);

                foreach (TypeEntry duplicateLocal in TypeRegistry.Instance.GetDuplicates(found))
                {
                    items.Add(duplicateLocal.QualifiedName);
                    TypeRegistry.Instance.AddInterfaceNames(duplicateLocal.Interfaces!, items);
                    duplicate = duplicateLocal;
                }
            }

            // With no duplicates the chain starts from typeName itself; otherwise it starts from
            // the base of the last duplicate visited, and a last duplicate without a base adds no
            // chain.
            if (duplicate == null)
                AddBaseTypeChain(typeName, typeParameterCount, items);
            else if (duplicate.BaseType != null)
                AddBaseTypeChain(duplicate.BaseType.FullTypeName, duplicate.BaseType.TypeParameterCount, items);

            if (items.Count > 0)
                TypeStack.Peek().BaseTypeNames.AddRange(items);
        }
    }

    /// <summary>
    /// Walks a base chain recursively, stopping at System.Object. For local types C : B : A where A
    /// has no declared base, items receives C, B, A in that order. External types add one name and
    /// do not recurse. Unknown names are added as given.
    /// </summary>
    private void AddBaseTypeChain(string typeName, int typeParameterCount, List<string> items)
    {
        if (typeName == "System.Object")
            return;

        LocalTypeEntry? localDef = LocalTypeRegistry.Instance.FindLocalType(typeName, typeParameterCount);
        if (localDef != null)
        {
            items.Add(localDef.QualifiedName);
            if (localDef.BaseType != null)
            {
                // With SkipBaseTypeChain set, only the first local type is added and its bases are
                // not followed.
                if (AppCore.SkipBaseTypeChain)
                    return;
                else
                    AddBaseTypeChain(localDef.BaseType.QualifiedName, localDef.BaseType.TypeParameterCount, items);
            }
            else
                return;
        }
        else
        {
            localDef = LocalTypeRegistry.Instance.FindExternalType(typeName, typeParameterCount);
            if (localDef != null)
            {
                // With SkipBaseTypeChain set, an external type adds nothing at all.
                if (AppCore.SkipBaseTypeChain)
                    return;
                else
                    items.Add(localDef.QualifiedName);
                return;
            }

            //not defined - keep the original name
            items.Add(typeName);
        }
    }
}

internal abstract class TypeInfoBase : SymbolBase
{
    public string Name { get; }
    public CodeLocation Location { get; }
    public IReadOnlyList<string>? TypeParameters { get; }
    public int TypeParameterCount { get; }
    public string QualifiedName { get; }
    public List<MemberDefinition> Members { get; } = new();

    /// <summary>
    /// TypeParameterCount is fixed at construction: the list length, or 0 when no list is given.
    /// </summary>
    protected TypeInfoBase(string name, string qualifiedName, CodeLocation location, IReadOnlyList<string>? typeParameters)
    {
        Name = name;
        QualifiedName = qualifiedName;
        Location = location;
        TypeParameters = typeParameters;
        if (TypeParameters != null)
            TypeParameterCount = TypeParameters.Count;
        else
            TypeParameterCount = 0;
    }

    /// <summary>
    /// Linear scan on the exact member name; it matches fields, properties and methods alike, so
    /// overloads or a field sharing the name all count.
    /// </summary>
    public bool HasMember(string name)
    {
        foreach (MemberDefinition member in Members)
        {
            if (member._name == name)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Each Add call appends without checking for an existing name, so overloads become separate
    /// entries; the second and third constructor arguments are the field and property flags, both
    /// false for a method.
    /// </summary>
    public void AddMethod(string name, bool hasParamArray, int minParamCount, int maxParamCount, bool isReadOnly, AccessModifier access, bool isStatic, bool isExtension)
    {
        Members.Add(new MemberDefinition(name, false, false, hasParamArray, minParamCount, maxParamCount, isStatic, isReadOnly, access, isExtension));
    }

    public void AddProperty(string name, bool isReadOnly, AccessModifier access, bool isStatic)
    {
        Members.Add(new MemberDefinition(name, false, true, false, 0, 0, isStatic, isReadOnly, access, false));
    }

    public void AddField(string name, bool isReadOnly, AccessModifier access, bool isStatic)
    {
        Members.Add(new MemberDefinition(name, true, false, false, 0, 0, isStatic, isReadOnly, access, false));
    }
}

internal abstract partial class ClassInfoBase : TypeInfoBase
{
    /// <summary>
    /// Stays null until the first AddInterface call, so readers must handle null as well as empty.
    /// </summary>
    public List<TypeReference>? Interfaces { get; private set; }
    public TypeReference? BaseType { get; private set; }
    private readonly List<string> _attributes = new();

    protected ClassInfoBase(string name, string qualifiedName, CodeLocation location, IReadOnlyList<string>? typeParameters)
        : base(name, qualifiedName, location, typeParameters)
    {
    }

    public void AddAttribute(string attribute)
    {
        _attributes.Add(attribute);
    }

    /// <summary>
    /// Hands back the internal list itself, even when it is empty; the result is true only when at
    /// least one attribute was added.
    /// </summary>
    public bool TryGetAttributes(out List<string> attributes)
    {
        attributes = _attributes;
        return _attributes.Count > 0;
    }

    /// <summary>
    /// Replaces any earlier base type; the short name is the given name with its namespace
    /// stripped.
    /// </summary>
    public void SetBaseType(string name, string fullTypeName, string nameSpace)
    {
        BaseType = new TypeReference(TypeNameHelper.GetNameWithoutNamespace(name), name, fullTypeName, nameSpace);
    }

    public void AddInterface(TypeReference interfaceType)
    {
        if (Interfaces == null)
            Interfaces = new List<TypeReference>();

        Interfaces.Add(interfaceType);
    }

    /// <summary>
    /// Copies non-private members of the direct base only, using an exact registry lookup; members
    /// of further ancestors appear only if they were already in the base's Members at call time,
    /// and each call appends again.
    /// </summary>
    public void AddBaseTypeMembers()
    {
        if (BaseType != null)
        {
            var declaredType = TypeRegistry.Instance.FindTypeExact(BaseType.FullTypeName, BaseType.TypeParameterCount);
            if (declaredType != null)
            {
                foreach (MemberDefinition defn in declaredType.Members)
                {
                    if (!defn.IsPrivate)
                        Members.Add(defn.InheritedCopy);
                }
            }
        }
    }
}
public static partial class GlobalState
{
    /// <summary>
    /// Clears each piece of global converter state in turn so a new run starts from defaults.
    /// </summary>
    public static void Reset()
    {
        AppCore.Reset();
        TypeRegistry.Instance.Reset();
        TypeNameMapper.Reset();
        KeywordMapper.Reset();
        MemberRegistry.Instance.Reset();
        TypeEntry.Reset();
        ImportTracker.Reset();
        OutputWriter.Reset();
        Settings.Reset();
    }

    /// <summary>
    /// Only the output writer needs shutting down; the other state is left as is.
    /// </summary>
    public static void Shutdown()
    {
        OutputWriter.Shutdown();
    }

    /// <summary>
    /// Opens a conversion in both type registries; EndConversion closes them.
    /// </summary>
    internal static void BeginConversion()
    {
        TypeRegistry.Instance.BeginConversion();
        LocalTypeRegistry.Instance.BeginConversion();
    }

    /// <summary>
    /// Comment and symbol tracking are finished before the two type registries close their
    /// conversion.
    /// </summary>
    internal static void EndConversion()
    {
        CommentTracker.EndConversion();
        SymbolTable.EndConversion();
        TypeRegistry.Instance.EndConversion();
        LocalTypeRegistry.Instance.EndConversion();
    }

    /// <summary>
    /// Clears logged errors, the type registry and the session.
    /// </summary>
    internal static void Cleanup()
    {
        ErrorLog.ClearAll();
        TypeRegistry.Instance.Cleanup();
        Session.Cleanup();
    }
}
