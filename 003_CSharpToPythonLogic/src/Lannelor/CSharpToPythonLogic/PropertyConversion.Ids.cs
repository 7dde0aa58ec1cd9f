using System.Collections.Generic;

namespace CSharpToPythonLogic
{
    /// <summary>The members of <see cref="PropertyConversion"/> under the ids the main pass uses (_g463).</summary>
    internal static partial class PropertyConversion
    {
        public static bool _g465(ref string line, List<string> lines, int cSkeleton_i, ref int cSkeleton_i2, bool cSkeleton_isInterface)
            => TrySplitDeclarationAssignment(ref line, lines, cSkeleton_i, ref cSkeleton_i2, cSkeleton_isInterface);
    }
}
