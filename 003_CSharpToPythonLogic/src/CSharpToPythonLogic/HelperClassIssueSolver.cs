/*
 * Answers the issue-solver questions for the converter's own helper classes from one table that
 * maps each helper class name to the names of its members. Type and symbol lookups check only the
 * table's keys, while member lookups first find the class by the module name and then search its
 * member list. No helper class ever counts as a value type or a delegate.
 */
using System.Collections.Generic;

/// <summary>
/// Answers for the helper classes the converter adds to its output (RefObject, OutObject, TryParseHelper, Disposable).
/// They are all classes with the members written in LorriVik.HelperClasses.
/// </summary>
internal sealed class HelperClassIssueSolver : IssueSolver
{
    private static readonly Dictionary<string, string[]> MembersByHelperClass = new Dictionary<string, string[]>
    {
        [LorriVik.HelperClasses.RefObjectClassName] = new[] { LorriVik.HelperClasses.RefArgValueFieldName },
        [LorriVik.HelperClasses.OutObjectClassName] = new[] { LorriVik.HelperClasses.OutArgValueFieldName },
        [LorriVik.HelperClasses.TryParseHelperClassName] = new[] { "try_parse_int", "try_parse_float", "try_parse_bool" },
        [LorriVik.HelperClasses.DisposableInterfaceClassName] = new[] { "dispose" }
    };

    public override bool IsKnownReferenceType(string typeName, string pythonModule)
    {
        return MembersByHelperClass.ContainsKey(typeName.Trim());
    }

    public override bool IsValueType(string typeName)
    {
        return false;
    }

    public override bool IsDelegate(string typeName, int genericArgumentCount)
    {
        return false;
    }

    public override bool HasMember(string memberName, string pythonModule)
    {
        // The module name is trimmed, but the member name is compared exactly and
        // case-sensitively, so "Dispose" does not match "dispose".
        return MembersByHelperClass.TryGetValue(pythonModule.Trim(), out string[] members) && System.Array.IndexOf(members, memberName) >= 0;
    }

    public override ReferableSymbol GetReferableSymbol(string name, int lineIndex)
    {
        // Unlike IsKnownReferenceType, this does not trim the name, so " RefObject" with a leading
        // space finds no symbol.
        return MembersByHelperClass.ContainsKey(name) ? new ReferableSymbol(name, name) : null;
    }
}
