/*
 * Exposes the line classification and header-name helpers of LogicHeaders under fixed member ids,
 * and converts between LogicalLineType and LogicalLineKind where the two meet.
 */
using System.Collections.Generic;

namespace CSharpToPythonConvert
{
    /// <summary>The member ids under which the converter calls the line classification (<c>LogicHeaders</c> is <see cref="LogicHeaders"/>).</summary>
    internal static partial class LogicHeaders
    {
        public static LogicalLineKind _g1037(string statement, bool hasBlock, string className, bool isInsideType, out bool hasTupleType)
        {
            LogicalLineType lineType = GetLineType(statement, hasBlock, className, isInsideType, out hasTupleType);
            // Only MethodLogic is mapped by name. Each other value is cast, which relies on the
            // two enums sharing numeric values for those kinds.
            return lineType == LogicalLineType.MethodLogic ? LogicalLineKind.MethodLogic : (LogicalLineKind)lineType;
        }

        /// <summary>
        /// A property header never counts as a method header here, whatever IsMethodHeaderType
        /// says. Other kinds are cast back to LogicalLineType and checked.
        /// </summary>
        public static bool _g1038(LogicalLineKind lineType) => lineType != LogicalLineKind.PropertyMethodHeader && IsMethodHeaderType((LogicalLineType)lineType);

        public static string _g1079(string declaration) => GetName(declaration);

        public static string _g1079(string declaration, out bool isQualified, out string qualifier) => GetName(declaration, out isQualified, out qualifier);

        public static void Copyright_LorriVik_g1096(string header, out List<string> typeParameters, out Dictionary<string, List<string>> constraintsByTypeParameter) => GetTypeParametersAndConstraints(header, out typeParameters, out constraintsByTypeParameter);
    }
}
