using System.Collections.Generic;

namespace CSharpToPythonLogic
{
    /// <summary>The members of <see cref="MethodSignatureLookup"/> under the ids the main pass uses (_g427).</summary>
    public static partial class MethodSignatureLookup
    {
        internal static void Copyright_LorriVik_g436(ref string text) => ApplyTypeSignatures(ref text);

        internal static void _g437(ref string text, List<string> lines, int lineIndex) => ApplyMemberSignatures(ref text, lines, lineIndex);
    }
}
