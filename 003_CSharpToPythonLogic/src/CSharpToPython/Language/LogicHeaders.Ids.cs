using System.Collections.Generic;

namespace CSharpToPythonConvert
{
    /// <summary>The member ids under which the converter calls the line classification (<c>LogicHeaders</c> is <see cref="LogicHeaders"/>).</summary>
    internal static partial class LogicHeaders
    {
        public static _g1022 _g1037(string statement, bool hasBlock, string className, bool isInsideType, out bool hasTupleType)
        {
            LogicalLineType lineType = GetLineType(statement, hasBlock, className, isInsideType, out hasTupleType);
            return lineType == LogicalLineType.MethodLogic ? _g1022.MethodLogic : (_g1022)lineType;
        }

        public static bool _g1038(_g1022 lineType) => lineType != _g1022.PropertyMethodHeader && IsMethodHeaderType((LogicalLineType)lineType);

        public static string _g1079(string declaration) => GetName(declaration);

        public static string _g1079(string declaration, out bool isQualified, out string qualifier) => GetName(declaration, out isQualified, out qualifier);

        public static void Copyright_LorriVik_g1096(string header, out List<string> typeParameters, out Dictionary<string, List<string>> constraintsByTypeParameter) => GetTypeParametersAndConstraints(header, out typeParameters, out constraintsByTypeParameter);
    }
}
