/*
 * Maps the names of built-in types to their .NET full names in two ways: GetTypeName switches over
 * the DataType enum, and LookupKnownTypeName looks a source name up in a fixed table. Both return
 * "" when nothing matches, so callers test for an empty result, not null. The class keeps no state
 * beyond that read-only table, so the order of calls does not matter.
 */
using System.Collections.Generic;

/// <summary>The .NET names of the built-in types, which the member access lookups resolve type names to.</summary>
internal static class MemberAccessSymbolService
{
    /// <summary>
    /// The table holds both the C# keywords and the short System names, so "int" and "Int32" both
    /// give System.Int32; "dynamic" gives System.Object, and "DateTime" has no keyword form. The
    /// default comparer is case sensitive, so "INT" is not found, but the lookup trims first, so "
    /// int " matches.
    /// </summary>
    private static readonly Dictionary<string, string> KnownTypeNames = new Dictionary<string, string>
    {
        ["bool"] = "System.Boolean", ["byte"] = "System.Byte", ["sbyte"] = "System.SByte", ["char"] = "System.Char",
        ["decimal"] = "System.Decimal", ["double"] = "System.Double", ["float"] = "System.Single", ["int"] = "System.Int32",
        ["uint"] = "System.UInt32", ["nint"] = "System.IntPtr", ["nuint"] = "System.UIntPtr", ["long"] = "System.Int64",
        ["ulong"] = "System.UInt64", ["short"] = "System.Int16", ["ushort"] = "System.UInt16", ["object"] = "System.Object",
        ["string"] = "System.String", ["dynamic"] = "System.Object",
        ["Boolean"] = "System.Boolean", ["Byte"] = "System.Byte", ["SByte"] = "System.SByte", ["Char"] = "System.Char",
        ["Decimal"] = "System.Decimal", ["Double"] = "System.Double", ["Single"] = "System.Single", ["Int32"] = "System.Int32",
        ["UInt32"] = "System.UInt32", ["IntPtr"] = "System.IntPtr", ["UIntPtr"] = "System.UIntPtr", ["Int64"] = "System.Int64",
        ["UInt64"] = "System.UInt64", ["Int16"] = "System.Int16", ["UInt16"] = "System.UInt16", ["Object"] = "System.Object",
        ["String"] = "System.String", ["DateTime"] = "System.DateTime"
    };

    /// <summary>The .NET name of a built-in data type ("" for None).</summary>
    public static string GetTypeName(DataType dataType) => dataType switch
    {
        DataType.Boolean => "System.Boolean",
        DataType.Char => "System.Char",
        DataType.String => "System.String",
        DataType.Int => "System.Int32",
        DataType.UnsignedShort => "System.UInt16",
        DataType.UnsignedInt => "System.UInt32",
        DataType.Long => "System.Int64",
        DataType.UnsignedLong => "System.UInt64",
        DataType.Float => "System.Single",
        DataType.Double => "System.Double",
        DataType.Decimal => "System.Decimal",
        DataType.Object => "System.Object",
        DataType.IntPtr => "System.IntPtr",
        DataType.UIntPtr => "System.UIntPtr",
        DataType.Date => "System.DateTime",
        _ => ""
    };

    /// <summary>The .NET name of a C# type keyword or of a built-in type's short name ("" for other names).</summary>
    public static string LookupKnownTypeName(string name)
        => name != null && KnownTypeNames.TryGetValue(name.Trim(), out string fullName) ? fullName : "";
}
