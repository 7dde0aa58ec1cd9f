using System.Collections.Generic;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

internal sealed partial class ConvertedTypeDetails
{
    /// <summary>
    /// Puts the instance field assignments at the start of the constructor whose body opens at
    /// <paramref name="lineIndex"/>. In a type with a base class they are followed, as in C#, by the call of the base
    /// constructor, unless the constructor calls a base or another constructor of its own ("base(...);" or
    /// "this(...);" opening its body).
    /// </summary>
    public void InsertConstructorInstanceFields(List<string> lines, ref int lineIndex, string indent)
    {
        int bodyIndex = lineIndex + 1;
        // Read before any insertion, while the line after the body opening is still the
        // constructor's first statement.
        bool callsConstructor = bodyIndex < lines.Count && (LineScanner.OccursAt(lines[bodyIndex], 0, "base(", true, true) || LineScanner.OccursAt(lines[bodyIndex], 0, "this(", true, true));
        // A preceding line containing void marks a method, so no base call is added there.
        bool isConstructor = lineIndex > 0 && LineScanner.IndexOfWord(lines[lineIndex - 1], "void", 0, true) == -1;
        InsertInstanceFields(lines, ref lineIndex, indent);
        if (isConstructor && !callsConstructor && TypeContext.Instance.BaseClassName.Length > 0)
        {
            // lineIndex sits on the blank line InsertInstanceFields ended with, so base() goes
            // after it and lineIndex ends on base().
            lineIndex++;
            lines.Insert(lineIndex, indent + "base();");
        }
    }
}
