using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace CSharpToPythonLogic;

internal abstract class TypeScopeConverter : ConverterBase
{
    public string ContextName { get; private set; }
    new public TypeScopeConverter? Clone => (TypeScopeConverter?)base.Clone;
    public IReadOnlyList<string>? CurrentDefinedBaseTypes { get { if (TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).DefinedBaseTypes; else return null; } }

    public void BeginContext(bool resetAll, string contextName)
    {
        ResetState(resetAll);
        ContextName = contextName;
    }

    public virtual void SetCurrentTypeName(string fullTypeName, string typeParameters) 
    {
        if (TypeStack != null && TypeStack.Count > 0)
            ((CompoundTypeDefinition)TypeStack.Peek()).SetTypeName(fullTypeName, typeParameters);
    }

    public string CurrentDeclaredTypeName { get { if (TypeStack != null && TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).DeclaredTypeName; else return ""; } }

    public string CurrentTypeName { get { if (TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).TypeName; else return ""; } }

    public string CurrentFullTypeName { get { if (TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).FullTypeName; else return ""; } }

    public IReadOnlyList<string>? CurrentTypeParameters { get { if (TypeStack != null && TypeStack.Count > 0) return ((CompoundTypeDefinition)TypeStack.Peek()).TypeParameterNames; else return null; } }

    public int CurrentTypeParameterCount
    {
        get
        {
            if (TypeStack != null && TypeStack.Count > 0 && ((CompoundTypeDefinition)TypeStack.Peek()).TypeParameterNames != null)
                return ((CompoundTypeDefinition)TypeStack.Peek()).TypeParameterNames!.Count;
            return 0;
        }
    }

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

    public void AddBaseTypes(IReadOnlyList<string>? baseTypes)
    {
        if (TypeStack.Count > 0 && baseTypes != null && baseTypes.Count > 0)
        {
            foreach (string baseType in baseTypes)
            {
                TypeNameHelper.SplitGenericName(baseType, out string name, out string typeArguments);
                int typeArgumentCount = typeArguments.Length > 0 ? TypeParameterParser.CountTypeParameters(typeArguments) : 0;
                TypeEntry? found = TypeRegistry.Instance.FindType(name, typeArgumentCount, out string foundName);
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
            if (definedBaseTypes == null)
                DefinedBaseTypes = Array.Empty<string>();
            else
                DefinedBaseTypes = definedBaseTypes;
        }

        public new CompoundTypeDefinition Clone { get { CompoundTypeDefinition newType = (CompoundTypeDefinition)base.Clone!; 
            newType.TypeParameterNames = TypeParameterNames.Clone(null);
            newType.DefinedBaseTypes = DefinedBaseTypes.Clone(null)!;
            return newType; } }

        public void SetTypeName(string declaredTypeName, string typeParameters)
        {
            DeclaredTypeName = declaredTypeName;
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

    public void BeginCompoundType(string typeName, IReadOnlyList<string>? typeParamList, IReadOnlyDictionary<string, List<string>>? typeParamConstraints, CodeLocation baseListLocation, IReadOnlyList<string>? definedBaseTypes)
    {
        if (TypeStack.Count > 0 && TypeStack.Peek().Name == typeName)
            return;//same as current

        var compoundType = new CompoundTypeDefinition(typeName, typeParamList, baseListLocation, definedBaseTypes, typeParamConstraints);
        TypeStack.Push(compoundType);
        BeginTypeScope();
        StartMemberTracking();
    }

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

            if (duplicate == null)
                AddBaseTypeChain(typeName, typeParameterCount, items);
            else if (duplicate.BaseType != null)
                AddBaseTypeChain(duplicate.BaseType.FullTypeName, duplicate.BaseType.TypeParameterCount, items);

            if (items.Count > 0)
                TypeStack.Peek().BaseTypeNames.AddRange(items);
        }
    }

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

    public bool HasMember(string name)
    {
        foreach (MemberDefinition member in Members)
        {
            if (member._name == name)
                return true;
        }
        return false;
    }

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

internal abstract class ClassInfoBase : TypeInfoBase
{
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

    public bool TryGetAttributes(out List<string> attributes)
    {
        attributes = _attributes;
        return _attributes.Count > 0;
    }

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

public static class StringExtensions
{
    [DebuggerStepThrough]
    public static int IndexOfSlash(this string text, int startIndex = 0) { if (text.IndexOf('/') > -1) return text.IndexOf('/', startIndex); return text.IndexOf('\\', startIndex); }

    [DebuggerStepThrough]
    public static int LastIndexOfSlash(this string text, int startIndex = -1)  
    {
        if (startIndex == -1) { if (text.IndexOf('/') > -1) return text.LastIndexOf('/', text.Length - 1); return text.LastIndexOf('\\', text.Length - 1); }

        if (text.IndexOf('/') > -1) return text.LastIndexOf('/', startIndex); return text.LastIndexOf('\\', startIndex); 
    }

    [DebuggerStepThrough]
    public static bool EqualsIgnoreCase(this string text, string value) { return String.Equals(text, value, StringComparison.OrdinalIgnoreCase); }
    [DebuggerStepThrough]
    public static bool EqualsIgnoreCase(this ReadOnlySpan<char> text, string value) { return text.Equals(value.AsSpan(), StringComparison.OrdinalIgnoreCase); }

    [DebuggerStepThrough]
    public static string RemoveSpaces(this string text)
    {
        return text.Trim().Replace(" ", "");
    }

    [DebuggerStepThrough]
    public static string ReplaceRange(this string text, int index, int count, string replacement) { if (index + count > text.Length) return text; return text.Remove(index, count).Insert(index, replacement); }

    [DebuggerStepThrough]
    public static string ReplaceRange(this string text, int index, int count, char replacement) { if (index + count > text.Length) return text; return text.Remove(index, count).Insert(index, replacement.ToString()); }

    [DebuggerStepThrough]
    public static string ReplaceAt(this string text, int index, char replacement) { if (index >= text.Length) return text; return text.Remove(index, 1).Insert(index, replacement.ToString()); }

    [DebuggerStepThrough]
    public static string ReplaceAt(this string text, int index, string replacement) { if (index >= text.Length) return text; return text.Remove(index, 1).Insert(index, replacement); }

    [DebuggerStepThrough]
    public static bool StartsWithOrdinal(this string text, string value) => text.StartsWith(value, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static bool StartsWithOrdinal(this ReadOnlySpan<char> text, string value) => text.StartsWith(value.AsSpan(), StringComparison.Ordinal);

    [DebuggerStepThrough]
    public static bool StartsWithIgnoreCase(this string text, string value) => text.StartsWith(value, StringComparison.OrdinalIgnoreCase);
    [DebuggerStepThrough]
    public static bool StartsWithIgnoreCase(this ReadOnlySpan<char> text, string value) => text.StartsWith(value.AsSpan(), StringComparison.OrdinalIgnoreCase);

    [DebuggerStepThrough]
    public static bool EndsWithOrdinal(this string text, string value) => text.EndsWith(value, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static bool EndsWithOrdinal(this ReadOnlySpan<char> text, string value) => text.EndsWith(value.AsSpan(), StringComparison.Ordinal);

    [DebuggerStepThrough]
    public static bool EndsWithIgnoreCase(this string text, string value) => text.EndsWith(value, StringComparison.OrdinalIgnoreCase);
    [DebuggerStepThrough]
    public static bool EndsWithIgnoreCase(this ReadOnlySpan<char> text, string value) => text.EndsWith(value.AsSpan(), StringComparison.OrdinalIgnoreCase);

    [DebuggerStepThrough]
    public static int IndexOfOrdinal(this string text, string value) => text.IndexOf(value, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static int IndexOfOrdinal(this string text, string value, int startIndex) => text.IndexOf(value, startIndex, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static int IndexOfOrdinal(this string text, string value, int startIndex, int count) => text.IndexOf(value, startIndex, count, StringComparison.Ordinal);

    [DebuggerStepThrough]
    public static int IndexOfIgnoreCase(this string text, string value) => text.IndexOf(value, StringComparison.OrdinalIgnoreCase);
    [DebuggerStepThrough]
    public static int IndexOfIgnoreCase(this string text, string value, int startIndex) => text.IndexOf(value, startIndex, StringComparison.OrdinalIgnoreCase);

    [DebuggerStepThrough]
    public static bool ContainsAny(this string text, IReadOnlyList<string> values)
    {
        foreach (string value in values)
        {
            if (text.IndexOf(value, StringComparison.Ordinal) > -1) //case-sensitive
                return true;
        }
        return false;
    }

    //use for contains ignore case with multiple items
    [DebuggerStepThrough]
    public static bool ContainsAnyIgnoreCase(this string text, IReadOnlyList<string> values)
    {
        foreach (string value in values)
        {
            if (text.IndexOf(value, StringComparison.OrdinalIgnoreCase) > -1)
                return true;
        }
        return false;
    }

    [DebuggerStepThrough]
    public static int IndexOfFirst(this string text, int start, IReadOnlyList<string> values)
    {
        int pos = -1;
        foreach (string value in values)
        {
            int testPos = text.IndexOf(value, start, StringComparison.Ordinal);
            if (testPos == start)
                return testPos;
            else if (testPos > 0)
            {
                if (pos == -1 || testPos < pos)
                    pos = testPos;
            }
        }
        
        return pos;
    }

    [DebuggerStepThrough]
    public static int IndexOfFirst(this string text, int start, IReadOnlyList<string> values, out string found)
    {
        found = "";
        int pos = -1;
        foreach (string value in values)
        {
            int testPos = text.IndexOf(value, start, StringComparison.Ordinal);
            if (testPos == start)
            {
                found = value;
                return testPos;
            }
            else if (testPos > 0)
            {
                if (pos == -1 || testPos < pos)
                {
                    pos = testPos;
                    found = value;
                }
            }
        }

        return pos;
    }

    [DebuggerStepThrough]
    public static int LastIndexOfOrdinal(this string text, string value) => text.LastIndexOf(value, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static int LastIndexOfOrdinal(this string text, string value, int startIndex) => text.LastIndexOf(value, startIndex, StringComparison.Ordinal);

    [DebuggerStepThrough]
    public static bool IsOneOf(this string text, params string[] values) { if (text == null) return values.Contains(null); 
        return values.Contains(text, StringComparer.FromComparison(StringComparison.Ordinal)); }

    [DebuggerStepThrough]
    public static bool IsOneOfIgnoreCase(this string text, params string[] values) { 
        if (text == null) return values.Contains(null);
        return values.Contains(text, StringComparer.FromComparison(StringComparison.OrdinalIgnoreCase)); }
}

public static class GlobalState
{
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

    public static void Shutdown()
    {
        OutputWriter.Shutdown();
    }

    internal static void BeginConversion()
    {
        TypeRegistry.Instance.BeginConversion();
        LocalTypeRegistry.Instance.BeginConversion();
    }

    internal static void EndConversion()
    {
        CommentTracker.EndConversion();
        SymbolTable.EndConversion();
        TypeRegistry.Instance.EndConversion();
        LocalTypeRegistry.Instance.EndConversion();
    }

    internal static void Cleanup()
    {
        ErrorLog.ClearAll();
        TypeRegistry.Instance.Cleanup();
        Session.Cleanup();
    }
}

internal static class CloneExtensions
{
    public static Stack<T>? Clone<T>(this Stack<T>? source, Func<T, T>? copyItem)  
    { 
        if (source == null) 
            return null;

        Stack<T> result = new Stack<T>();
        if (source.Count > 0)
        {
            T[] movingStack = source.ToArray();
            for (int j = movingStack.Length - 1; j >= 0; j--)
                if (copyItem == null)
                    result.Push(movingStack[j]);
                else
                    result.Push(copyItem.Invoke(movingStack[j]));
        }

        return result;
    }

    public static List<T>? Clone<T>(this List<T>? source, Func<T, T>? copyItem)
    {
        if (source == null)
            return null;
        if (copyItem == null)
            return new List<T>(source);

        List<T> result = new List<T>();
        for (int i = 0; i < source.Count; i++)
            result.Add(copyItem.Invoke(source[i]));

        return result;
    }

    public static IReadOnlyList<T>? Clone<T>(this IReadOnlyList<T>? source, Func<T, T>? copyItem)
    {
        if (source == null)
            return null;
        if (copyItem == null)
            return new List<T>(source);

        List<T> result = new List<T>();
        for (int i = 0; i < source.Count; i++)
            result.Add(copyItem.Invoke(source[i]));

        return result;
    }

    public static HashSet<T>? Clone<T>(this HashSet<T>? source, Func<T, T>? copyItem)
    {
        if (source == null)
            return null;
        if (copyItem == null)
            return new HashSet<T>(source);

        HashSet<T> result = new HashSet<T>();
        foreach (T item in source)
            result.Add(copyItem.Invoke(item));

        return result;
    }

    public static Dictionary<TKey, TValue>? Clone<TKey, TValue>(this Dictionary<TKey, TValue>? source) 
        where TKey : notnull where TValue : notnull
    {
        if (source == null)
            return null;

        return new Dictionary<TKey, TValue>(source);
    }

    public static Dictionary<TKey, TValue>? Clone<TKey, TValue>(this Dictionary<TKey, TValue>? source, Func<TValue, TValue>? copyValue) 
        where TKey : notnull where TValue : notnull
    {
        if (source == null)
            return null;

        if (copyValue == null)
            return new Dictionary<TKey, TValue>(source);

        Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
        foreach (TKey key in source.Keys)
            result.Add(key, copyValue.Invoke(source[key]));

        return result;
    }

    public static Dictionary<TKey, TValue>? Clone<TKey, TValue>(this Dictionary<TKey, TValue>? source, Func<TKey, TKey>? copyKey,
        Func<TValue, TValue>? copyValue) where TKey : notnull where TValue : notnull
    {
        if (source == null)
            return null;

        if (copyValue == null)
            return new Dictionary<TKey, TValue>(source);

        Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
        foreach (TKey key in source.Keys)
            result.Add(copyKey!.Invoke(key), copyValue.Invoke(source[key]));

        return result;
    }
}
