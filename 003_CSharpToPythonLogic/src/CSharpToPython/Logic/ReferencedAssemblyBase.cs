/*
 * Builds a searchable catalog of the public types of one referenced assembly and answers
 * name-based questions about them. ExtractTypesAsync must run first: it walks the exported types,
 * classifies each one, stores it under its short name and under a full-name-plus-generic-count
 * key, and registers it with NamespaceCatalog. ExtractMembersAsync then resolves each type through
 * that key and hands it to the subclass's ExtractMembers, which fills the member, field, property,
 * method, constant and delegate tables through the protected Add methods. Indexers are gathered
 * per type on demand through ExtractIndexers. Lookups pick a candidate list by short name, then
 * narrow it by generic count and NameMatcher, and RecordMemberUse reports matched members to
 * UsageTracker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Subclasses supply member extraction and a per-type hook, while the base class owns the lookup
/// tables; subclasses write into those tables through the protected Add methods.
/// </summary>
internal abstract class ReferencedAssemblyBase
{
    /// <summary>
    /// Cached result of the ExportedTypes getter. Null means the types have not been read yet; an
    /// empty array can also mean that reading them failed.
    /// </summary>
    private Type[]? _exportedTypes;
    /// <summary>
    /// These two flags let AddType tag System.Convert and System.String at most once per instance.
    /// After the first hit, that name comparison is skipped.
    /// </summary>
    private bool _systemConvertFound;
    private bool _systemStringFound;
    /// <summary>
    /// Maps a short type name to every ReferencedType that shares it, across namespaces and generic
    /// arities; FindType narrows that list.
    /// </summary>
    private readonly ListDictionary<ReferencedType> _typesByName = new ListDictionary<ReferencedType>();
    /// <summary>
    /// Keyed by the full name with the generic parameter count appended as digits. For example,
    /// full name "A.B" with 2 parameters gives the key "A.B2". TryAdd keeps the first entry for a
    /// key.
    /// </summary>
    private readonly ConcurrentDictionary<string, ReferencedType> _typesByFullName = new ConcurrentDictionary<string, ReferencedType>();
    /// <summary>
    /// Maps a short name to full names; RegisterTypeName fills it and TryFindTypeName searches it.
    /// </summary>
    private readonly ListDictionary<string> _registeredTypeNames = new ListDictionary<string>();
    /// <summary>
    /// Same layout as the type-name table, used by RegisterAliasName and TryFindAliasName.
    /// </summary>
    private readonly ListDictionary<string> _registeredAliasNames = new ListDictionary<string>();
    /// <summary>
    /// Maps a type name to the TypeIndexers built by CollectIndexers, one per distinct full name
    /// and generic count.
    /// </summary>
    private readonly ListDictionary<TypeIndexers> _indexersByType = new ListDictionary<TypeIndexers>();
    /// <summary>
    /// The outer key is the type name given to AddConstant and the inner key is the constant's
    /// name. GetConstantValue reads it with a short type name.
    /// </summary>
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, ConstantInfo>> _constantsByType = new ConcurrentDictionary<string, ConcurrentDictionary<string, ConstantInfo>>();
    /// <summary>
    /// Member entries keyed by MemberEntry.TypeName. FindTypeMember looks them up by a
    /// TypeReference's BaseName, so both must use the same form of the name.
    /// </summary>
    private readonly ListDictionary<MemberEntry> _membersByType = new ListDictionary<MemberEntry>();
    /// <summary>
    /// Delegates by short name. Their full names are also kept in _delegateFullNames, used as a set
    /// whose values are always 0.
    /// </summary>
    private readonly ListDictionary<DelegateEntry> _delegatesByName = new ListDictionary<DelegateEntry>();
    private readonly ConcurrentDictionary<string, int> _delegateFullNames = new ConcurrentDictionary<string, int>();
    protected ListDictionary<MemberEntry> MethodMembers { get; } = new ListDictionary<MemberEntry>();
    protected ListDictionary<MemberEntry> PropertyMembers { get; } = new ListDictionary<MemberEntry>();
    protected ListDictionary<MemberEntry> FieldMembers { get; } = new ListDictionary<MemberEntry>();
    protected ListDictionary<MemberEntry> EventMembers { get; } = new ListDictionary<MemberEntry>();
    protected ListDictionary<MemberEntry> ConstructorMembers { get; } = new ListDictionary<MemberEntry>();
    /// <summary>
    /// These three tables are keyed by the first argument passed to AddField, AddProperty or
    /// AddMethod, and are read by RecordMemberUse and HasPropertyNamed.
    /// </summary>
    private readonly ListDictionary<MemberEntry> _fields = new ListDictionary<MemberEntry>();
    private readonly ListDictionary<MemberEntry> _properties = new ListDictionary<MemberEntry>();
    private readonly ListDictionary<MemberEntry> _methods = new ListDictionary<MemberEntry>();
    /// <summary>
    /// Called once per extracted type. It runs after the type and any alternate-name copy are
    /// stored and before the namespace is registered.
    /// </summary>
    protected abstract void OnTypeAdded(ReferencedType referencedType);
    /// <summary>
    /// Fills the member tables for one type under one name variant. fromInterface is true when the
    /// type passed is an interface inherited by owner rather than owner itself.
    /// </summary>
    protected abstract void ExtractMembers(System.Type type, ReferencedType owner, string name, string fullName, System.Type[]? genericArguments, int genericCount, bool fromInterface);
    public string Name { get; }
    public bool IsFrameworkLibrary { get; }
    protected bool UsesAlternateNames { get; }
    /// <summary>
    /// Framework constructor. No assembly is attached here, so both extraction passes return early
    /// until SetAssembly supplies one.
    /// </summary>
    protected ReferencedAssemblyBase(string name)
    {
        IsFrameworkLibrary = true;
        Name = name;
    }
    /// <summary>
    /// Non-framework constructor. The name comes from the assembly, and HasAssignedAssembly stays
    /// false because only SetAssembly sets it.
    /// </summary>
    protected ReferencedAssemblyBase(System.Reflection.Assembly assembly, string assemblyPath, bool usesAlternateNames)
    {
        IsFrameworkLibrary = false;
        Assembly = assembly;
        Name = Assembly.GetName().Name!;
        UsesAlternateNames = usesAlternateNames;
    }
    public Assembly Assembly { get; private set; }
    /// <summary>
    /// Set only by SetAssembly.
    /// </summary>
    public bool HasAssignedAssembly { get; private set; }
    public bool TypesExtracted { get; private set; }
    /// <summary>
    /// Replaces any assembly given to the constructor and marks it as assigned. The cached exported
    /// types are not reset, so call this before ExportedTypes is first read.
    /// </summary>
    public void SetAssembly(Assembly assembly)
    {
        Assembly = assembly;
        HasAssignedAssembly = true;
    }
    /// <summary>
    /// Applies only in metadata-only reflection mode and only to types that report IsClass: a
    /// direct base type named System.Enum marks the type as an enum. In any other mode it returns
    /// false, and GetTypeCategory relies on IsEnum alone.
    /// </summary>
    protected bool IsEnumByBaseName(Type type)
    {
        if (AppCore.ReflectionMode == ReflectionModeKind.MetadataOnly && type.IsClass)
        {
            if (type.BaseType != null && type.BaseType.FullName != null)
            {
                if (type.BaseType.FullName == "System.Enum")
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Same rule as IsEnumByBaseName, but with System.ValueType as the base, marking a struct.
    /// </summary>
    protected bool IsStructByBaseName(Type type)
    {
        if (AppCore.ReflectionMode == ReflectionModeKind.MetadataOnly && type.IsClass)
        {
            if (type.BaseType != null && type.BaseType.FullName != null)
            {
                if (type.BaseType.FullName == "System.ValueType")
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The checks run in a fixed order. Enums come before the value-type check because enums are
    /// value types. Primitive value types such as int get None, and other value types become
    /// structs. Interfaces come next, and classes split into delegates and plain classes. Anything
    /// that passes none of these checks gets None.
    /// </summary>
    protected TypeCategory GetTypeCategory(Type type, string name)
    {
        if (type.IsEnum)
        {
            return TypeCategory.EnumType;
        }
        if (IsEnumByBaseName(type))
        {
            return TypeCategory.EnumType;
        }
        if (type.IsValueType)
        {
            if (type.IsPrimitive)
            {
                return TypeCategory.None;
            }
            return TypeCategory.DotNetStructType;
        }
        if (IsStructByBaseName(type))
        {
            return TypeCategory.DotNetStructType;
        }
        if (type.IsInterface)
        {
            return TypeCategory.InterfaceType;
        }
        if (type.IsClass)
        {
            if (ReflectionHelper.IsDelegate(type, name))
            {
                return TypeCategory.DelegateType;
            }
            return TypeCategory.ClassType;
        }
        return TypeCategory.None;
    }
    /// <summary>
    /// Read lazily, once. If GetExportedTypes throws, an empty array is cached, so both extraction
    /// passes see no types and the read is not retried.
    /// </summary>
    protected System.Type[] ExportedTypes
    {
        get
        {
            if (_exportedTypes == null)
            {
                try
                {
                    _exportedTypes = Assembly.GetExportedTypes();
                }
                catch (Exception)
                {
                    _exportedTypes = [];
                }
            }
            return _exportedTypes;
        }
    }
    /// <summary>
    /// First pass, which registers every exported type. An exception from the batch is caught and
    /// the method returns normally; the message string is only assigned to a discard.
    /// </summary>
    public async Task ExtractTypesAsync()
    {
        try
        {
            // A framework instance built by name has no assembly until SetAssembly is called.
            // Returning here also skips the TypesExtracted assignment below.
            if (Assembly is null)
            {
                return;
            }
            // At most 20 types are in flight at once. Each task waits for a slot, extracts its
            // type, pauses 5 ms and releases the slot in finally, so a throw cannot keep a slot
            // taken.
            var throttler = new SemaphoreSlim(20);
            await Task.WhenAll(ExportedTypes.Select(async type =>
            {
                await throttler.WaitAsync();
                try
                {
                    ExtractType(type);
                    await Task.Delay(5);
                }
                finally
                {
                    throttler.Release();
                }
            }));

        }
        catch(Exception ex)
        {
            _ = "Could not extract types for " + Name + ".  Exception: " + ex.Message;
        }
        // Only framework libraries record completion here; for other assemblies TypesExtracted
        // stays false.
        if (IsFrameworkLibrary)
        {
            TypesExtracted = true;
        }
    }
    /// <summary>
    /// Builds one ReferencedType, plus an alternate-name copy when enabled, and registers the
    /// type's namespace. Any exception skips just this type.
    /// </summary>
    private void ExtractType(Type type)
    {
        try
        {
            // For non-framework assemblies, types whose name starts with a character above 'z' are
            // not catalogued (see StartsWithSpecialCharacter).
            if (!IsFrameworkLibrary)
            {
                if (StartsWithSpecialCharacter(type.Name))
                {
                    return;
                }
            }
            ReflectionHelper.GetTypeNames(type, out string name, out string fullName);
            // An empty full name from GetTypeNames means the type is not catalogued at all.
            if (fullName.Length == 0)
            {
                return;
            }
            System.Type[]? genericArguments;
            if (type.IsGenericType)
            {
                genericArguments = ReflectionHelper.GetGenericArguments(type);
            }
            else
            {
                genericArguments = null;
            }
            TypeCategory category = GetTypeCategory(type, name);
            // Only the primary entry records the base type. The alternate entry passes null, so it
            // gets interfaces but no base.
            ReferencedType referencedType = AddType(type, fullName, name, genericArguments, type.BaseType, category);
            if (UsesAlternateNames && ReflectionHelper.TryGetAlternateNames(type, name, fullName, out string alternateName, out string alternateFullName))
            {
                AddType(type, alternateFullName, alternateName, genericArguments, null, category);
            }
            // The hook receives only the primary entry, even when an alternate copy was added.
            OnTypeAdded(referencedType);
            string typeNamespace = type.Namespace == null ? "" : type.Namespace;
            string nameInNamespace;
            // Strips the namespace and its dot. For example, namespace "System.Text" with full
            // name "System.Text.StringBuilder" gives "StringBuilder". A type with no namespace
            // keeps its whole full name.
            if (typeNamespace.Length > 0)
            {
                nameInNamespace = fullName.Substring(typeNamespace.Length + 1);
            }
            else
            {
                nameInNamespace = fullName;
            }
            NamespaceCatalog.AddType(typeNamespace, nameInNamespace);
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Second pass. It must run after ExtractTypesAsync, because each type is resolved through
    /// FindTypeExact and skipped if it was not catalogued. Throttling and error handling match the
    /// first pass.
    /// </summary>
    public async Task ExtractMembersAsync()
    {
        try
        {
            if (Assembly is null)
            {
                return;
            }
            var throttler = new SemaphoreSlim(20);
            await Task.WhenAll(ExportedTypes.Select(async type =>
            {
                await throttler.WaitAsync();
                try
                {
                    ExtractTypeMembers(type);
                    await Task.Delay(5);
                }
                finally
                {
                    throttler.Release();
                }
            }));

        }
        catch(Exception ex)
        {
            _ = "Could not extract members for " + Name + ".  Exception: " + ex.Message;
        }
    }
    /// <summary>
    /// Resolves the catalogued entry for this type, then asks the subclass to extract members under
    /// the alternate name, if any, and under the primary name. Both sets attach to the same
    /// ReferencedType.
    /// </summary>
    private void ExtractTypeMembers(Type type)
    {
        try
        {
            if (!IsFrameworkLibrary)
            {
                if (StartsWithSpecialCharacter(type.Name))
                {
                    return;
                }
            }
            ReflectionHelper.GetTypeNames(type, out string name, out string fullName);
            if (fullName.Length == 0)
            {
                return;
            }
            System.Type[]? genericArguments;
            int genericCount;
            if (type.IsGenericType)
            {
                genericArguments = ReflectionHelper.GetGenericArguments(type);
                // This count comes from the generic argument array. FindTypeExact only succeeds if
                // it equals the ReferencedType.GenericParameterCount that AddType used in the key.
                genericCount = genericArguments.Length;
            }
            else
            {
                genericArguments = null;
                genericCount = 0;
            }
            ReferencedType? referencedType = FindTypeExact(fullName, genericCount);
            if (referencedType == null)
            {
                return;
            }
            if (UsesAlternateNames && ReflectionHelper.TryGetAlternateNames(type, name, fullName, out string alternateName, out string alternateFullName))
            {
                ExtractMembers(type, referencedType, alternateName, alternateFullName, genericArguments, genericCount, false);
            }
            ExtractMembers(type, referencedType, name, fullName, genericArguments, genericCount, false);
            // For interfaces, members of every inherited interface are also extracted with
            // fromInterface true. They use the owning interface's primary name, full name and
            // generic arguments.
            if (referencedType.Category == TypeCategory.InterfaceType)
            {
                foreach (System.Type item in ReflectionHelper.GetInterfaces(type))
                {
                    ExtractMembers(item, referencedType, name, fullName, genericArguments, genericCount, true);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure here skips only this type's members; the message is assigned to a discard.
            _ = "Could not extract members for " + Name + " / Type Failed: " + type.FullName + " / Exception: " + ex.Message;
        }
    }
    /// <summary>
    /// Returns false when the matching attempt flagged an exclusion, even if an entry came back.
    /// Otherwise it returns true exactly when FindTypeMember returns a method entry.
    /// </summary>
    public bool HasMemberMethod(string name, string qualifier, TypeReference typeReference, string memberName, bool isStatic)
    {
        MemberEntry? member = FindTypeMember(name, MemberKind.Methods, qualifier, typeReference, memberName, false, out bool excluded, isStatic);
        if (excluded)
        {
            return false;
        }
        if (member != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// isReadOnly stays false unless a property is found and not excluded.
    /// </summary>
    public bool HasMemberProperty(string name, string qualifier, TypeReference typeReference, string memberName, out bool isReadOnly, bool isStatic)
    {
        isReadOnly = false;
        MemberEntry? member = FindTypeMember(name, MemberKind.Properties, qualifier, typeReference, memberName, false, out bool excluded, isStatic);
        if (excluded)
        {
            return false;
        }
        if (member != null)
        {
            isReadOnly = member.IsReadOnly;
            return true;
        }
        return false;
    }
    /// <summary>
    /// MemberKind.None is passed for the kind, and the excluded flag is not consulted. With
    /// allowNullable, a nullable return type gives true before the value-type check. A member
    /// without a return type gives false.
    /// </summary>
    public bool MemberHasValueType(string name, string qualifier, string memberName, TypeReference typeReference, bool allowNullable, bool isStatic)
    {
        MemberEntry? member = FindTypeMember(name, MemberKind.None, qualifier, typeReference, memberName, allowNullable, out bool excluded, isStatic);
        if (member != null && member.HasReturnType)
        {
            if (allowNullable)
            {
                if (member.ReturnType.IsNullable)
                {
                    return true;
                }
            }
            return member.ReturnType.IsValueType;
        }
        return false;
    }
    /// <summary>
    /// Stores the entry under its own TypeName, the key FindTypeMember reads by.
    /// </summary>
    protected void AddTypeMember(MemberEntry member)
    {
        _membersByType.AddValue(member.TypeName, member);
    }
    protected void AddField(string typeName, MemberEntry member)
    {
        _fields.AddValue(typeName, member);
    }
    protected void AddProperty(string typeName, MemberEntry member)
    {
        _properties.AddValue(typeName, member);
    }
    protected void AddMethod(string typeName, MemberEntry member)
    {
        _methods.AddValue(typeName, member);
    }
    /// <summary>
    /// Exact lookup by full name and generic count. On a miss, names is set to null and false is
    /// returned.
    /// </summary>
    public bool TryGetGenericParameterNames(string fullName, int genericCount, out List<string> names)
    {
        ReferencedType? referencedType = FindTypeExact(fullName, genericCount);
        if (referencedType != null)
        {
            names = referencedType.GenericParameterNames;
            return true;
        }
        names = null;
        return false;
    }
    /// <summary>
    /// Same exact lookup as TryGetGenericParameterNames; on a miss constructors is null.
    /// </summary>
    public bool TryGetConstructors(string fullName, int genericCount, out List<ConstructorEntry> constructors)
    {
        ReferencedType? referencedType = FindTypeExact(fullName, genericCount);
        if (referencedType != null)
        {
            constructors = referencedType.Constructors;
            return true;
        }
        constructors = null;
        return false;
    }
    /// <summary>
    /// Creates the per-type dictionary on first use. A second constant with the same name under the
    /// same type is ignored, because TryAdd keeps the first.
    /// </summary>
    public void AddConstant(string typeName, ConstantInfo constant)
    {
        _ = _constantsByType.TryAdd(typeName, new ConcurrentDictionary<string, ConstantInfo>());
        _ = _constantsByType[typeName].TryAdd(constant._name, constant);
    }
    /// <summary>
    /// Creates and indexes a ReferencedType. It is appended to the short-name list on every call,
    /// but the full-name key keeps only the first entry. So a name and count added twice can be
    /// found twice by FindType but only once by FindTypeExact.
    /// </summary>
    private ReferencedType AddType(Type type, string fullName, string name, System.Type[]? genericArguments, System.Type? baseType, TypeCategory category)
    {
        SpecialType specialType = SpecialType.NothinSpecial;
        // Only classes from framework libraries are tagged. Once String is tagged in this call,
        // the Convert check is skipped.
        if (category == TypeCategory.ClassType)
        {
            if (_systemStringFound == false)
            {
                if (IsFrameworkLibrary)
                {
                    if (fullName == "System.String")
                    {
                        specialType = SpecialType.SystemString;
                        _systemStringFound = true;
                    }
                }
            }
            if (_systemConvertFound == false)
            {
                if (specialType == SpecialType.NothinSpecial)
                {
                    if (IsFrameworkLibrary)
                    {
                        if (fullName == "System.Convert")
                        {
                            specialType = SpecialType.SystemConvert;
                            _systemConvertFound = true;
                        }
                    }
                }
            }
        }
        ReferencedType referencedType = new ReferencedType(type, fullName, name, genericArguments, category, specialType);
        _typesByName.AddValue(name, referencedType);
        // Enums skip interface collection. Interfaces with an empty full name are dropped. Each
        // stored interface carries its own generic argument count, or 0 if it is not generic.
        if (category != TypeCategory.EnumType)
        {
            Type[]? interfaces = ReflectionHelper.GetInterfaces(type);
            if (interfaces != null)
            {
                foreach (Type item in interfaces)
                {
                    int interfaceGenericCount;
                    if (item.IsGenericType)
                    {
                        interfaceGenericCount = ReflectionHelper.GetGenericArguments(item).Length;
                    }
                    else
                    {
                        interfaceGenericCount = 0;
                    }
                    ReflectionHelper.GetTypeNames(item, out string interfaceName, out string interfaceFullName);
                    if (interfaceFullName.Length != 0)
                    {
                        referencedType.AddInterface(interfaceFullName, interfaceGenericCount);
                    }
                }
            }
        }
        // The base type is null for the alternate-name copy. Otherwise it is stored only when
        // GetTypeNames can name it.
        if (baseType != null)
        {
            Type[] baseGenericArguments = ReflectionHelper.GetGenericArguments(baseType);
            ReflectionHelper.GetTypeNames(baseType, out string baseName, out string baseFullName);
            if (baseFullName.Length != 0)
            {
                referencedType.SetBaseType(type, baseFullName, baseName, baseGenericArguments);
            }
        }
        string typeFullName = fullName;
        int genericCount = referencedType.GenericParameterCount;
        // For example, a full name "A.B" with GenericParameterCount 1 gives the key "A.B1";
        // FindTypeExact builds the same string.
        string key = typeFullName + genericCount;
        _ = _typesByFullName.TryAdd(key, referencedType);
        return referencedType;
    }
    /// <summary>
    /// Resolves the name through FindType, meaning the short-name list plus NameMatcher, not
    /// through the exact key. Returns null when no candidate fits.
    /// </summary>
    public HashSet<InterfaceReference>? GetInterfaces(string name, int genericCount)
    {
        ReferencedType? referencedType = FindType(name, genericCount);
        if (referencedType != null)
        {
            return referencedType.Interfaces;
        }
        return null;
    }
    /// <summary>
    /// Requires the same full name and generic count used at registration; no fuzzy name matching
    /// is tried.
    /// </summary>
    public ReferencedType? FindTypeExact(string fullName, int genericCount)
    {
        if (_typesByFullName.TryGetValue(fullName + genericCount, out ReferencedType referencedType))
        {
            return referencedType;
        }
        return null;
    }
    /// <summary>
    /// Reduces the name to its short form to choose a candidate list. NameMatcher.FindBest then
    /// picks among all types sharing that short name, using the full given name and the generic
    /// count.
    /// </summary>
    private ReferencedType? FindType(string name, int genericCount)
    {
        string shortName = TypeNameHelper.GetShortName(name);
        if (_typesByName.TryGetValue(shortName, out List<ReferencedType>? candidates))
        {
            return NameMatcher.FindBest(name, genericCount, candidates);
        }
        return null;
    }
    public ReferencedType? LookupType(string name, int genericCount)
    {
        return FindType(name, genericCount);
    }
    /// <summary>
    /// Returns an empty string when FindType finds nothing.
    /// </summary>
    public string GetTypeFullName(string name, int genericCount)
    {
        ReferencedType? referencedType = FindType(name, genericCount);
        if (referencedType != null)
        {
            return referencedType.FullName;
        }
        return "";
    }
    public bool TypeExists(string name, int genericCount)
    {
        return FindType(name, genericCount) != null;
    }
    public bool TypeExists(string name, int genericCount, out string fullName)
    {
        ReferencedType? referencedType = FindType(name, genericCount);
        if (referencedType != null)
        {
            fullName = referencedType.FullName;
            return true;
        }
        fullName = "";
        return false;
    }
    /// <summary>
    /// Compares interfaceName against each recorded interface with NameMatcher.NamesMatch. The
    /// interfaces' generic counts are not compared.
    /// </summary>
    public bool ImplementsInterface(string name, int genericCount, string interfaceName)
    {
        ReferencedType? referencedType = FindType(name, genericCount);
        if (referencedType != null)
        {
            if (referencedType.Interfaces != null)
            {
                foreach (InterfaceReference implemented in referencedType.Interfaces)
                {
                    if (NameMatcher.NamesMatch(interfaceName, implemented.FullName))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// When alternate names apply, they replace the primary names for indexers, whereas member
    /// extraction uses both. An interface also gathers indexers from every inherited interface
    /// under its own names, each with that inherited interface's generic arguments and count.
    /// </summary>
    public void ExtractIndexers(ReferencedType referencedType)
    {
        string name = referencedType.Name;
        string fullName = referencedType.FullName;
        if (UsesAlternateNames && ReflectionHelper.TryGetAlternateNames(referencedType.Type, name, fullName, out string alternateName, out string alternateFullName))
        {
            name = alternateName;
            fullName = alternateFullName;
        }
        CollectIndexers(referencedType.Type, name, fullName, referencedType.GenericArguments, referencedType.GenericParameterCount);
        if (referencedType.Category == TypeCategory.InterfaceType)
        {
            foreach (System.Type item in ReflectionHelper.GetInterfaces(referencedType.Type))
            {
                System.Type[]? genericArguments;
                int genericCount;
                if (item.IsGenericType)
                {
                    genericArguments = ReflectionHelper.GetGenericArguments(item);
                    genericCount = genericArguments.Length;
                }
                else
                {
                    genericArguments = null;
                    genericCount = 0;
                }
                CollectIndexers(item, name, fullName, genericArguments, genericCount);
            }
        }
    }
    /// <summary>
    /// Registers only instance indexers that have at least one accessor and at least one index
    /// parameter. They are grouped into one TypeIndexers per name, full name and generic count.
    /// </summary>
    private void CollectIndexers(Type type, string name, string fullName, System.Type[]? genericArguments, int genericCount)
    {
        HashSet<string> indexerNames = ReflectionHelper.GetIndexerNames(type);
        if (indexerNames.Count > 0)
        {
            System.Reflection.PropertyInfo[] properties = type.GetProperties(ReflectionHelper.MemberBindingFlags);
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                if (indexerNames.Contains(property.Name))
                {
                    ReflectionHelper.GetPropertyAccessInfo(property, out bool hasGetter, out bool hasSetter, out bool isStatic, out _, out _);
                    if (hasGetter || hasSetter)
                    {
                        if (!isStatic)
                        {
                            System.Reflection.ParameterInfo[] parameters = property.GetIndexParameters();
                            if (parameters != null)
                            {
                                if (parameters.Length > 0 == true)
                                {
                                    ReflectionHelper.GetTypeNameParts(property.PropertyType, out string typePrefix, out string typeName, out string typeSuffix);
                                    string propertyTypeName = typePrefix + typeName + typeSuffix;
                                    TypeIndexers? typeIndexers = null;
                                    if (_indexersByType.TryGetValue(name, out List<TypeIndexers>? existing))
                                    {
                                        // The search runs over a copy, so entries appended to the
                                        // stored list during the loop do not affect it.
                                        TypeIndexers[] snapshot = [.. existing];
                                        foreach (TypeIndexers candidate in snapshot)
                                        {
                                            if (candidate.GenericParameterCount == genericCount)
                                            {
                                                if (candidate.FullName == fullName)
                                                {
                                                    typeIndexers = candidate;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // The first indexer for this full name and count creates the
                                    // group; later ones reuse it.
                                    if (typeIndexers == null)
                                    {
                                        typeIndexers = new TypeIndexers(fullName, genericCount);
                                        _indexersByType.AddValue(name, typeIndexers);
                                    }
                                    // -1 marks a concrete property type. For an indexer that
                                    // returns a type parameter, this holds that parameter's
                                    // position, e.g. 0 for the first parameter of the declaring
                                    // type.
                                    int genericPosition = -1;
                                    if (property.PropertyType.IsGenericParameter)
                                    {
                                        genericPosition = property.PropertyType.GenericParameterPosition;
                                    }
                                    int parameterCount = parameters.Length;
                                    ReflectionHelper.CountRequiredArguments(parameters, null, genericArguments, out int requiredCount, out bool hasParamArray);
                                    // The required count is raised to at least 1, so every
                                    // recorded indexer demands one argument even when the counting
                                    // reports none required.
                                    if (requiredCount == 0)
                                    {
                                        requiredCount = 1;
                                    }
                                    typeIndexers.AddIndexer(new IndexerInfo(property.Name, parameterCount, requiredCount, propertyTypeName, genericPosition, hasParamArray, false));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Looks up by short name, then asks NameMatcher.FindBest using the full name and the count.
    /// </summary>
    public bool HasIndexers(string fullName, string name, int genericCount)
    {
        if (_indexersByType.TryGetValue(name, out List<TypeIndexers>? candidates))
        {
            if (NameMatcher.FindBest(fullName, genericCount, candidates) != null)
            {
                return true;
            }
        }
        return false;
    }
    public IReadOnlyList<IndexerInfo>? GetIndexers(string fullName, string name, int genericCount)
    {
        if (_indexersByType.TryGetValue(name, out List<TypeIndexers>? candidates))
        {
            TypeIndexers? typeIndexers = NameMatcher.FindBest(fullName, genericCount, candidates);
            if (typeIndexers != null)
            {
                return typeIndexers.Indexers;
            }
        }
        return null;
    }
    /// <summary>
    /// Derives the short-name key from the full name with NameHelper.GetLastPart, then searches
    /// like the three-argument overload.
    /// </summary>
    public IReadOnlyList<IndexerInfo>? GetIndexers(string fullName, int genericCount)
    {
        string name = NameHelper.GetLastPart(fullName, -1);
        if (_indexersByType.TryGetValue(name, out List<TypeIndexers>? candidates))
        {
            TypeIndexers? typeIndexers = NameMatcher.FindBest(fullName, genericCount, candidates);
            if (typeIndexers != null)
            {
                return typeIndexers.Indexers;
            }
        }
        return null;
    }
    /// <summary>
    /// Stored under the short name so TryFindTypeName can search by it.
    /// </summary>
    public void RegisterTypeName(string fullName, string name)
    {
        _registeredTypeNames.AddValue(name, fullName);
    }
    /// <summary>
    /// Candidates are tried in the order they were registered. Each is accepted on an exact match
    /// or on NameMatcher.NamesMatch, so the first acceptable one wins. match is empty on failure.
    /// </summary>
    public bool TryFindTypeName(string fullName, string name, out string match)
    {
        match = "";
        if (_registeredTypeNames.TryGetValue(name, out List<string>? candidates))
        {
            foreach (string candidate in candidates)
            {
                if (fullName == candidate)
                {
                    match = candidate;
                    return true;
                }
                if (NameMatcher.NamesMatch(fullName, candidate))
                {
                    match = candidate;
                    return true;
                }
            }

        }
        return false;
    }
    public void RegisterAliasName(string fullName, string name)
    {
        _registeredAliasNames.AddValue(name, fullName);
    }
    /// <summary>
    /// Same search as TryFindTypeName, but over the alias table.
    /// </summary>
    public bool TryFindAliasName(string fullName, string name, out string match)
    {
        match = "";
        if (_registeredAliasNames.TryGetValue(name, out List<string>? candidates))
        {
            foreach (string candidate in candidates)
            {
                if (fullName == candidate)
                {
                    match = candidate;
                    return true;
                }
                if (NameMatcher.NamesMatch(fullName, candidate))
                {
                    match = candidate;
                    return true;
                }
            }

        }
        return false;
    }
    /// <summary>
    /// Compares the first character's code with 122, the ASCII code of lowercase 'z'. For example,
    /// "Überblick" starts with code 220 and returns true, while "Zeta" (90) and "_x" (95) return
    /// false. An empty name returns false.
    /// </summary>
    public static bool StartsWithSpecialCharacter(string name)
    {
        if (name.Length > 0)
        {
            int firstCharacter = Convert.ToInt32(name[0]);
            if (firstCharacter > 122)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Reports uses of a member to UsageTracker and returns true when some owning type matched.
    /// Candidates come from the method, property, field and constant tables, in that order. Each
    /// must contain typeName as a word in its owner name, and all except constants must have the
    /// same generic count.
    /// </summary>
    public bool RecordMemberUse(string typeName, string memberName, string context, int genericCount)
    {
        // Latches the first owner name that passes NameMatcher.NamesMatch. After that, in this and
        // every later table, only entries whose owner name equals it exactly are recorded. For
        // example, if a method on owner A matched first, a property with that member name on owner
        // B is skipped.
        string matchedTypeName = "";
        if (_methods.TryGetValue(memberName, out List<MemberEntry>? methods))
        {
            foreach (MemberEntry item in methods)
            {
                if (item.IsHidden == false)
                {
                    // IndexOfWord filters first; the name comparison runs only on entries that
                    // pass it.
                    if (TextSearch.IndexOfWord(item.TypeName, typeName) > -1)
                    {
                        if (item.GenericParameterCount == genericCount)
                        {
                            bool isMatch;
                            if (matchedTypeName.Length > 0)
                            {
                                if (item.TypeName == matchedTypeName)
                                {
                                    isMatch = true;
                                }
                                else
                                {
                                    isMatch = false;
                                }
                            }
                            else if (NameMatcher.NamesMatch(typeName, item.TypeName))
                            {
                                isMatch = true;
                                matchedTypeName = item.TypeName;
                            }
                            else
                            {
                                isMatch = false;
                            }
                            if (isMatch)
                            {
                                UsageTracker.Instance.RecordMethodUse(item, context, IsFrameworkLibrary);
                            }
                        }
                    }
                }
            }
        }
        // Same latching rule as for methods, applied to properties that are not hidden.
        if (_properties.TryGetValue(memberName, out List<MemberEntry>? properties))
        {
            foreach (MemberEntry list in properties)
            {
                if (list.IsHidden == false)
                {
                    if (TextSearch.IndexOfWord(list.TypeName, typeName) > -1)
                    {
                        if (list.GenericParameterCount == genericCount)
                        {
                            bool isMatch;
                            if (matchedTypeName.Length > 0)
                            {
                                if (list.TypeName == matchedTypeName)
                                {
                                    isMatch = true;
                                }
                                else
                                {
                                    isMatch = false;
                                }
                            }
                            else if (NameMatcher.NamesMatch(typeName, list.TypeName))
                            {
                                isMatch = true;
                                matchedTypeName = list.TypeName;
                            }
                            else
                            {
                                isMatch = false;
                            }
                            if (isMatch)
                            {
                                UsageTracker.Instance.RecordPropertyUse(list, context, IsFrameworkLibrary);
                            }
                        }
                    }
                }
            }
        }
        // Unlike methods and properties, fields are not filtered by IsHidden.
        if (_fields.TryGetValue(memberName, out List<MemberEntry>? fields))
        {
            foreach (MemberEntry item in fields)
            {
                if (TextSearch.IndexOfWord(item.TypeName, typeName) > -1)
                {
                    if (item.GenericParameterCount == genericCount)
                    {
                        bool isMatch;
                        if (matchedTypeName.Length > 0)
                        {
                            if (item.TypeName == matchedTypeName)
                            {
                                isMatch = true;
                            }
                            else
                            {
                                isMatch = false;
                            }
                        }
                        else if (NameMatcher.NamesMatch(typeName, item.TypeName))
                        {
                            isMatch = true;
                            matchedTypeName = item.TypeName;
                        }
                        else
                        {
                            isMatch = false;
                        }
                        if (isMatch)
                        {
                            UsageTracker.Instance.RecordFieldUse(item, context, IsFrameworkLibrary);
                        }
                    }
                }
            }
        }
        // Constants follow the same owner rule using OwnerName, with no generic count check.
        if (_constantsByType.TryGetValue(memberName, out ConcurrentDictionary<string, ConstantInfo>? constants))
        {
            foreach (KeyValuePair<string, ConstantInfo> item in constants)
            {
                ConstantInfo constant = item.Value;
                if (TextSearch.IndexOfWord(constant.OwnerName, typeName) > -1)
                {
                    bool isMatch;
                    if (matchedTypeName.Length > 0)
                    {
                        if (constant.OwnerName == matchedTypeName)
                        {
                            isMatch = true;
                        }
                        else
                        {
                            isMatch = false;
                        }
                    }
                    else if (NameMatcher.NamesMatch(typeName, constant.OwnerName))
                    {
                        isMatch = true;
                        matchedTypeName = constant.OwnerName;
                    }
                    else
                    {
                        isMatch = false;
                    }
                    if (isMatch)
                    {
                        UsageTracker.Instance.RecordConstantUse(constant);
                    }
                }
            }
        }
        return matchedTypeName.Length > 0;
    }
    /// <summary>
    /// Returns the first entry under typeReference.BaseName whose static-ness equals isStatic,
    /// whose MemberName equals memberName and whose Matches accepts the request. excluded holds
    /// what the last Matches call reported, so it can be true even when null is returned. It stays
    /// false when no Matches call ran.
    /// </summary>
    public MemberEntry? FindTypeMember(string name, MemberKind kind, string qualifier, TypeReference typeReference, string memberName, bool allowNullable, out bool excluded, bool isStatic)
    {
        excluded = false;
        // An empty table or an empty name returns null with excluded still false.
        if (_membersByType.IsEmpty)
        {
            return null;
        }
        if (name.Length == 0)
        {
            return null;
        }
        if (_membersByType.TryGetValue(typeReference.BaseName, out List<MemberEntry>? members))
        {
            foreach (MemberEntry item in members)
            {
                // Static entries need isStatic true, and instance entries need it false.
                if (item.IsStatic)
                {
                    if (isStatic == false)
                    {
                        continue;
                    }
                }
                else if (isStatic)
                {
                    continue;
                }
                string wantedMemberName = memberName;
                if (item.MemberName == wantedMemberName)
                {
                    if (item.Matches(name, wantedMemberName, qualifier, kind, allowNullable, typeReference, out excluded))
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// name is the key into the property table and memberName is the property to find. Only an
    /// exact member name match counts.
    /// </summary>
    public bool HasPropertyNamed(string memberName, string name)
    {
        if (_properties.TryGetValue(name, out List<MemberEntry>? properties))
        {
            foreach (MemberEntry property in properties)
            {
                if (property.MemberName == memberName)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool HasPropertyNamed(string memberName, string name, out string propertyTypeName)
    {
        if (_properties.TryGetValue(name, out List<MemberEntry>? properties))
        {
            foreach (MemberEntry item in properties)
            {
                if (item.MemberName == memberName)
                {
                    // The type text joins base name, generic suffix and array suffix, taken from
                    // the first entry with that member name.
                    propertyTypeName = item.ReturnType.BaseName + item.ReturnType.GenericSuffix + item.ReturnType.ArraySuffix;
                    return true;
                }
            }
        }
        propertyTypeName = "";
        return false;
    }
    /// <summary>
    /// Indexes the entry by the given name and records its full name in the set; a repeated full
    /// name is ignored by TryAdd.
    /// </summary>
    protected void AddDelegate(string name, DelegateEntry delegateEntry)
    {
        _delegatesByName.AddValue(name, delegateEntry);
        _ = _delegateFullNames.TryAdd(delegateEntry.FullName, 0);
    }
    /// <summary>
    /// Returns ValuePrefix followed by Value. If the short-name table, the constant name or the
    /// owner-name match fails, it returns an empty string.
    /// </summary>
    public string GetConstantValue(string typeName, string constantName)
    {
        string shortName = TypeNameHelper.GetShortName(typeName);
        if (_constantsByType.TryGetValue(shortName, out ConcurrentDictionary<string, ConstantInfo>? constants))
        {
            if (constants.TryGetValue(constantName, out ConstantInfo? constant))
            {
                if (NameMatcher.NamesMatch(typeName, constant.OwnerName))
                {
                    return constant.ValuePrefix + constant.Value;
                }
            }
        }
        return "";
    }
    /// <summary>
    /// The generic count must match exactly. Among entries with that count, the first one matching
    /// by exact full name or by NamesMatch is returned.
    /// </summary>
    public DelegateEntry? FindDelegate(string name, int genericCount)
    {
        string shortName = TypeNameHelper.GetShortName(name);
        if (_delegatesByName.TryGetValue(shortName, out List<DelegateEntry>? candidates))
        {
            foreach (DelegateEntry item in candidates)
            {
                if (item.GenericParameterCount == genericCount)
                {
                    if (item.FullName == name)
                    {
                        return item;
                    }
                    if (NameMatcher.NamesMatch(name, item.FullName))
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Passes the count through unchanged, so -1 also acts as a wildcard here.
    /// </summary>
    public bool IsDelegateName(string name, int genericCount)
    {
        return IsDelegateName(name, genericCount, out _);
    }
    /// <summary>
    /// A genericCount of -1 accepts any generic count. fullName is empty on failure.
    /// </summary>
    public bool IsDelegateName(string name, int genericCount, out string fullName)
    {
        string shortName = TypeNameHelper.GetShortName(name);
        if (_delegatesByName.TryGetValue(shortName, out List<DelegateEntry>? candidates))
        {
            foreach (DelegateEntry item in candidates)
            {
                if (genericCount == -1 || item.GenericParameterCount == genericCount)
                {
                    if (item.FullName == name)
                    {
                        fullName = item.FullName;
                        return true;
                    }
                    if (NameMatcher.NamesMatch(name, item.FullName))
                    {
                        fullName = item.FullName;
                        return true;
                    }
                }
            }
        }
        fullName = "";
        return false;
    }
}
