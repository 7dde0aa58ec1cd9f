using System.Collections.Generic;
using System.Text;

/// <summary>The members of <see cref="MemberHeaderConverter"/> under the ids the main pass uses (_g2380).</summary>
internal static partial class MemberHeaderConverter
{
    public static void Copyright_LorriVik_g2381(ref string header, string memberName, string containingTypeName, bool isOperator, bool isInterfaceMember, bool isAbstractMember, bool isAutoProperty, bool isExternMember, out BlockType blockType, StringBuilder notesOutput, List<string> lines, int lineIndex, bool trackVariables, out ReturnTypeInfo returnTypeInfo, bool forcePublicAccessors, ConversionContext context, bool isConstructor)
        => ConvertHeader(ref header, memberName, containingTypeName, isOperator, isInterfaceMember, isAbstractMember, isAutoProperty, isExternMember, out blockType, notesOutput, lines, lineIndex, trackVariables, out returnTypeInfo, forcePublicAccessors, context, isConstructor);

    public static string _g2382(string parameterText, bool trackVariables, List<string> typesRequiringImports, List<string> refParameterNames, List<string> outParameterNames, out int defaultValueCount, bool convertingPropertyToMethod, int declarationLineIndex, ConversionContext context)
        => ConvertParameters(parameterText, trackVariables, typesRequiringImports, refParameterNames, outParameterNames, out defaultValueCount, convertingPropertyToMethod, declarationLineIndex, context);
}
