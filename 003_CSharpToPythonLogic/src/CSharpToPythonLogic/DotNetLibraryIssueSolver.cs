/*
 * Resolves C# type names written in source against the public types exported by a fixed set of
 * .NET assemblies, to tell the converter whether a name is a reference type, a value type or a
 * delegate, whether it has a member, and what it refers to. Every query goes through FindType.
 * FindType strips "global::", a trailing '?' and any type arguments, maps C# keywords to full
 * names, then looks the name up in an index. The index maps arity-free full names, plus short
 * names for types in the common namespaces, to every type with that name. Array names are answered
 * without a lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

/// <summary>
/// Answers from the .NET libraries the converter runs on: the public types of the core, collection, LINQ, console,
/// numerics and regular-expression assemblies, found by full name, C# keyword, or short name in the common namespaces.
/// </summary>
internal sealed class DotNetLibraryIssueSolver : IssueSolver
{
    /// <summary>
    /// Types in these namespaces are also indexed by their name without the namespace, so "List"
    /// finds System.Collections.Generic.List`1.
    /// </summary>
    private static readonly HashSet<string> CommonNamespaces = new HashSet<string>
    {
        "System", "System.Collections", "System.Collections.Generic", "System.Collections.Concurrent", "System.Collections.ObjectModel",
        "System.Globalization", "System.IO", "System.Linq", "System.Numerics", "System.Text", "System.Text.RegularExpressions",
        "System.Threading", "System.Threading.Tasks"
    };

    /// <summary>
    /// "dynamic" maps to System.Object, so it counts as a reference type.
    /// </summary>
    private static readonly Dictionary<string, string> KeywordTypes = new Dictionary<string, string>
    {
        ["bool"] = "System.Boolean", ["byte"] = "System.Byte", ["sbyte"] = "System.SByte", ["char"] = "System.Char",
        ["decimal"] = "System.Decimal", ["double"] = "System.Double", ["float"] = "System.Single", ["int"] = "System.Int32",
        ["uint"] = "System.UInt32", ["long"] = "System.Int64", ["ulong"] = "System.UInt64", ["short"] = "System.Int16",
        ["ushort"] = "System.UInt16", ["nint"] = "System.IntPtr", ["nuint"] = "System.UIntPtr", ["object"] = "System.Object",
        ["string"] = "System.String", ["dynamic"] = "System.Object"
    };

    /// <summary>
    /// The assemblies are scanned only on the first lookup; later calls share the same index.
    /// </summary>
    private static readonly Lazy<Dictionary<string, List<Type>>> TypesByName = new Lazy<Dictionary<string, List<Type>>>(BuildTypeIndex);

    public override bool IsKnownReferenceType(string typeName, string pythonModule)
    {
        // Any name ending in ']' counts as an array, a reference type, before any lookup.
        if (IsArrayTypeName(typeName))
        {
            return true;
        }
        Type type = FindType(typeName, -1);
        return type != null && !type.IsValueType;
    }

    public override bool IsValueType(string typeName)
    {
        if (IsArrayTypeName(typeName))
        {
            return false;
        }
        // "int?" is a value type here because Int32 is not a reference type; an unknown name such
        // as "Foo?" also returns true, since it is not a known reference type.
        if (typeName.TrimEnd().EndsWith('?'))
        {
            return !IsKnownReferenceType(typeName, null);
        }
        Type type = FindType(typeName, -1);
        return type != null && type.IsValueType;
    }

    public override bool IsDelegate(string typeName, int genericArgumentCount)
    {
        Type type = FindType(typeName, genericArgumentCount);
        return type != null && type.IsSubclassOf(typeof(MulticastDelegate));
    }

    public override bool HasMember(string memberName, string pythonModule)
    {
        Type type = FindType(pythonModule, -1);
        // pythonModule is used as the type name whose public instance and static members are
        // searched.
        return type != null && type.GetMember(memberName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Length > 0;
    }

    public override ReferableSymbol GetReferableSymbol(string name, int lineIndex)
    {
        Type type = FindType(name, -1);
        // The symbol takes the full name without its backtick arity; nested types keep their '+'
        // here.
        return type == null ? null : new ReferableSymbol(name, WithoutArity(type.FullName ?? type.Name));
    }

    /// <summary>
    /// The type named <paramref name="typeName"/> (e.g. "int", "List&lt;string&gt;", "System.Text.StringBuilder"), with
    /// <paramref name="genericArgumentCount"/> type parameters if the name does not show them (-1: any count).
    /// </summary>
    private static Type FindType(string typeName, int genericArgumentCount)
    {
        string name = typeName.Trim();
        if (name.StartsWith("global::", StringComparison.Ordinal))
        {
            name = name.Substring("global::".Length);
        }
        // The trailing '?' is removed so that a nullable name finds its underlying type.
        name = name.TrimEnd('?').TrimEnd();

        int typeArgumentsIndex = name.IndexOf('<');
        // "Dictionary<string, List<int>>" gives a count of 2 and the name "Dictionary"; a name
        // starting with '<' is left whole.
        if (typeArgumentsIndex > 0)
        {
            genericArgumentCount = CountTypeArguments(name, typeArgumentsIndex);
            name = name.Substring(0, typeArgumentsIndex).TrimEnd();
        }

        if (KeywordTypes.TryGetValue(name, out string keywordType))
        {
            name = keywordType;
        }

        if (!TypesByName.Value.TryGetValue(name, out List<Type> candidates))
        {
            return null;
        }

        foreach (Type candidate in candidates)
        {
            if (genericArgumentCount < 0 || candidate.GetGenericArguments().Length == genericArgumentCount)
            {
                return candidate;
            }
        }
        // With no matching arity, a count of zero or less still takes the first candidate, e.g.
        // "Func" with count 0 returns some generic Func.
        return genericArgumentCount <= 0 ? candidates[0] : null;
    }

    private static int CountTypeArguments(string name, int openIndex)
    {
        int depth = 0;
        // The count starts at 1 because arguments are one more than the top-level commas at depth
        // 1. For "Func<int, (a, b), string>", the comma inside the parentheses is at depth 2 and
        // is skipped, giving 3.
        int count = 1;
        for (int i = openIndex; i < name.Length; i++)
        {
            char character = name[i];
            if (character == '<' || character == '(' || character == '[')
            {
                depth++;
            }
            else if (character == '>' || character == ')' || character == ']')
            {
                depth--;
                if (depth == 0)
                {
                    break;
                }
            }
            else if (character == ',' && depth == 1)
            {
                count++;
            }
        }
        return count;
    }

    private static bool IsArrayTypeName(string typeName)
    {
        return typeName.TrimEnd().EndsWith(']');
    }

    private static Dictionary<string, List<Type>> BuildTypeIndex()
    {
        Dictionary<string, List<Type>> index = new Dictionary<string, List<Type>>(StringComparer.Ordinal);
        Assembly[] assemblies =
        {
            typeof(object).Assembly, typeof(Stack<>).Assembly, typeof(Enumerable).Assembly, typeof(Console).Assembly,
            typeof(Regex).Assembly, typeof(System.Collections.Concurrent.ConcurrentBag<>).Assembly, typeof(System.Numerics.BigInteger).Assembly
        };

        // Distinct keeps an assembly from being indexed twice when several marker types live in
        // it.
        foreach (Assembly assembly in assemblies.Distinct())
        {
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.FullName == null)
                {
                    continue;
                }

                // '+' becomes '.' so a nested type is found as "Outer.Inner", and the arity is
                // dropped so "List" matches List`1.
                string fullName = WithoutArity(type.FullName.Replace('+', '.'));
                AddType(index, fullName, type);

                if (type.Namespace != null && CommonNamespaces.Contains(type.Namespace))
                {
                    // Cutting the namespace and its dot gives the short name; a nested type keeps
                    // its outer type prefix.
                    AddType(index, fullName.Substring(type.Namespace.Length + 1), type);
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Each name holds a list because types can differ only by arity, such as Action and Action`1.
    /// </summary>
    private static void AddType(Dictionary<string, List<Type>> index, string name, Type type)
    {
        if (!index.TryGetValue(name, out List<Type> types))
        {
            types = new List<Type>();
            index.Add(name, types);
        }
        types.Add(type);
    }

    private static string WithoutArity(string typeName)
    {
        // Every backtick-and-digits run is removed, including those inside nested generic names.
        return Regex.Replace(typeName, "`[0-9]+", "");
    }
}
