/*
 * Tracks what the converter learns about one converted type: trimmed instance-field lines, a
 * reference count and operator declarations. A second static field set is shared by every instance
 * and is emptied only by Reset, so Reset has to run before a new conversion or stale fields carry
 * over. The two insert methods write their set into an output line list below a given line and
 * advance the caller's index so that later inserts stay in order.
 */
using System;
using System.Collections.Generic;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

internal sealed partial class ConvertedTypeDetails : ClassInfoBase
{
    /// <summary>
    /// Shared by all instances; AddGlobalInstanceField fills it and only Reset empties it.
    /// </summary>
    private static readonly HashSet<string> _globalInstanceFields = [];
    private readonly HashSet<string> _instanceFields = new HashSet<string>();

    private List<CSharpDeclaration> _operators;

    public int ReferenceCount { get; private set; } = 0;

    public ConvertedTypeDetails(string nameArg, string parentNamespace, TypeCategory typeKind, IReadOnlyList<string> baseTypes) : base(
        nameArg, parentNamespace, typeKind, baseTypes)
    {
    }

    public static void Reset() => _globalInstanceFields.Clear();

    public void IncrementReferenceCount() => ReferenceCount++;

    /// <summary>
    /// Inserts after the line at lineIndex: a header, each field, then a blank line, leaving
    /// lineIndex on that blank line. For example, with lineIndex 4 and two fields, lines are
    /// inserted at 5, 6, 7 and 8, and lineIndex ends at 8. Field order follows the HashSet's
    /// enumeration.
    /// </summary>
    public void InsertInstanceFields(List<string> lines, ref int lineIndex, string indent)
    {
        lineIndex++;
        lines.Insert(lineIndex, indent + "// instance fields found by C# to Python Converter:");
        foreach (string field in _instanceFields)
        {
            lineIndex++;
            lines.Insert(lineIndex, indent + field);
        }
        lineIndex++;
        lines.Insert(lineIndex, "");
    }

    public static void InsertGlobalInstanceFields(List<string> lines, ref int lineIndex, string indent)
    {
        lineIndex++;
        lines.Insert(lineIndex, indent + "// instance fields found by C# to Python Converter:");
        foreach (string field in _globalInstanceFields)
        {
            lineIndex++;
            lines.Insert(lineIndex, indent + field);
        }
        lineIndex++;
        lines.Insert(lineIndex, "");
    }

    /// <summary>
    /// Trimming first means entries that differ only in surrounding whitespace end up as one entry.
    /// </summary>
    public void AddInstanceField(string field) => _instanceFields.Add(field.Trim());

    public static void AddGlobalInstanceField(string field) => _globalInstanceFields.Add(field.Trim());

    public bool HasInstanceFields => _instanceFields.Count > 0;
    public static bool HasGlobalInstanceFields => _globalInstanceFields.Count > 0;

    /// <summary>
    /// Null for any other category, and also null when no operator was ever recorded, because the
    /// list is created only on the first recorded operator.
    /// </summary>
    public IReadOnlyList<CSharpDeclaration> Operators => _g294 is TypeCategory.ClassType or TypeCategory.DotNetStructType ? _operators : null;

    public void AddOperator(string line)
    {
        // Lines classified as OpNotConverted are dropped. An explicit cast stores a type taken
        // from the line, and every other kind stores the operation kind itself.
        var about = CSharpToPythonLogic.Operators.GetLogicalOperationType(line);
        if (about != LogicalOperationType.OpNotConverted)
        {
            _operators ??= new List<CSharpDeclaration>();
            if (about == LogicalOperationType.OpExplicitCast)
            {
                var type = LogicHeaders._g1079(line);
                _operators.Add(new CSharpDeclaration(type));
            }
            else
            {
                _operators.Add(new CSharpDeclaration(about));
            }
        }
    }
}
