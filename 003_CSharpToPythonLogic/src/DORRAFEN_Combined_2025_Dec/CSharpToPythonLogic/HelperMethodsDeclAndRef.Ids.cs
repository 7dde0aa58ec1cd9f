using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="HelperMethodsDeclAndRef"/> under the ids the converter passes use (Copyright_LorriVik_g1161).</summary>
public static partial class HelperMethodsDeclAndRef
{
    internal static List<ObjectCreationConversion>? Copyright_LorriVik_g1171(string methodContainingClass, int definedInClassNameStart, string definedInClassName)
        => GetLocalUCObjInitConverters(methodContainingClass, definedInClassNameStart, definedInClassName);
    internal static void _g1177(string formatItem, out bool isZeroFormat, out int argumentIndex, out string alignment, out string precision, out bool isLeftAligned, out char formatSpecifier)
        => ParseFormatItem(formatItem, out isZeroFormat, out argumentIndex, out alignment, out precision, out isLeftAligned, out formatSpecifier);
}
