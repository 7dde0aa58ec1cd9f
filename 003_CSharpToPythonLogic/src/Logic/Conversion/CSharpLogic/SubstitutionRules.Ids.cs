using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="SubstitutionRules"/> under the ids the main pass uses (_g2583).</summary>
internal static partial class SubstitutionRules
{
    public static void _g2584(ref string declaration, ResourcesState? resources, List<string> typeParameters, out string baseClass, out int baseTypeArgumentCount, out bool hasBaseList, out bool isAbstractOrStatic, out List<string> baseTypes)
        => ConvertClassDeclaration(ref declaration, resources, typeParameters, out baseClass, out baseTypeArgumentCount, out hasBaseList, out isAbstractOrStatic, out baseTypes);

    public static void _g2585(ref string declaration, ResourcesState? resources, List<string> typeParameters, out bool hasBaseList, out List<string> baseTypes)
        => ConvertStructDeclaration(ref declaration, resources, typeParameters, out hasBaseList, out baseTypes);

    public static void Copyright_LorriVik_g2586(ref string declaration, ResourcesState? resources, List<string> typeParameters, out List<string> baseTypes)
        => ConvertInterfaceDeclaration(ref declaration, resources, typeParameters, out baseTypes);
}
