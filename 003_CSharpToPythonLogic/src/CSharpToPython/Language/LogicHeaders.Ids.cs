using System.Collections.Generic;

namespace CSharpToPythonConvert
{
    /// <summary>The member ids under which the converter calls the line classification (<c>_g1023</c> is <see cref="LogicHeaders"/>).</summary>
    internal static partial class LogicHeaders
    {
        public static bool _g1025(string statement) => IsIncrementOperatorDeclaration(statement);

        public static bool Copyright_LorriVik_g1026(string statement) => IsCompoundAssignmentOperatorDeclaration(statement);

        public static void _g1029(string header, string typeName) => CheckForPrimaryConstructor(header, typeName);

        public static bool _g1032(string pattern) => IsUnsupportedPattern(pattern);

        public static void _g1033(string line, out bool hasDeclarationPattern, out bool hasTuplePattern) => ParseCaseLabel(line, out hasDeclarationPattern, out hasTuplePattern);

        public static bool _g1034(string statement, EventSubscriptionKind kind, bool singleArgumentSuffices) => IsEventSubscription(statement, kind, singleArgumentSuffices);

        public static bool _g1035(string statement) => IsDeconstruction(statement);

        public static void Copyright_LorriVik_g1036(string statement, bool bracesOnly, out bool isBlockKeyword, out bool isTry, out bool isCatch, out bool isFinally, out bool isElse, out bool isDo, out bool isChecked, out bool isUnchecked, out bool isUnsafe, out bool isOpenBrace, out bool isCloseBrace, out bool isBreak, out bool isContinue)
            => ParseBlockKeyword(statement, bracesOnly, out isBlockKeyword, out isTry, out isCatch, out isFinally, out isElse, out isDo, out isChecked, out isUnchecked, out isUnsafe, out isOpenBrace, out isCloseBrace, out isBreak, out isContinue);

        public static _g1022 _g1037(string statement, bool hasBlock, string className, bool isInsideType, out bool hasTupleType)
        {
            LogicalLineType lineType = GetLineType(statement, hasBlock, className, isInsideType, out hasTupleType);
            return lineType == LogicalLineType.MethodLogic ? _g1022.MethodLogic : (_g1022)lineType;
        }

        public static bool _g1038(_g1022 lineType) => lineType != _g1022.PropertyMethodHeader && IsMethodHeaderType((LogicalLineType)lineType);

        public static bool _g1039(string statement) => IsClassHeader(statement);

        public static bool _g1040(string statement) => IsStructureHeader(statement);

        public static bool _g1042(string statement) => IsInterfaceHeader(statement);

        public static bool _g1043(string statement) => IsEnumHeader(statement);

        public static bool _g1044(string statement) => IsEventDeclaration(statement);

        public static bool _g1045(string statement) => IsDelegateDeclaration(statement);

        public static bool Copyright_LorriVik_g1046(string statement) => IsAbstractMethodDeclaration(statement);

        public static bool _g1049(string statement, bool hasBlock) => IsPartialMethodDefinition(statement, hasBlock);

        public static bool Copyright_LorriVik_g1051(string statement, string className, out bool isConstructor, out bool isOperator, out bool isProperty) => IsMethodHeader(statement, className, out isConstructor, out isOperator, out isProperty);

        public static bool _g1052(string logicalLine) => IsParameterListAfterFirstParentheses(logicalLine);

        public static bool _g1053(string statement) => IsRefDeclaration(statement);

        public static void _g1054(string statement) => CheckForThrowExpression(statement);

        public static bool _g1057(string line) => IsAutoPropertyDeclaration(line);

        public static string _g1058(string statement) => GetAccessModifier(statement);

        public static string _g1063(string header) => GetClassName(header);

        public static string _g1064(string header) => GetStructName(header);

        public static string _g1065(string header) => GetInterfaceName(header);

        public static string Copyright_LorriVik_g1066(string statement) => GetNameBeforeColon(statement);

        public static string _g1067(string statement) => GetMethodNameBeforeLastParameterList(statement);

        public static string _g1068(string statement) => GetTypeParametersBeforeLastParameterList(statement);

        public static bool _g1069(string statement) => IsControlStatement(statement);

        public static string _g1077(string statement) => GetNamespaceName(statement);

        public static string _g1078(string statement) => GetNameBeforeParentheses(statement);

        public static string _g1079(string declaration) => GetName(declaration);

        public static string _g1079(string declaration, out bool isQualified, out string qualifier) => GetName(declaration, out isQualified, out qualifier);

        public static void _g1080(string header, out string nameAndModifiers, out string typeParameters, out string baseTypes, out string constraints) => SplitTypeHeader(header, out nameAndModifiers, out typeParameters, out baseTypes, out constraints);

        public static string _g1087(string statement, int openParenIndex, out int inKeywordIndex) => GetForEachVariablePart(statement, openParenIndex, out inKeywordIndex);

        public static bool _g1088(string statement) => IsUnsafe(statement);

        public static bool _g1089(string statement, out bool isAwaitForEach) => IsForEachStatement(statement, out isAwaitForEach);

        public static bool Copyright_LorriVik_g1091(string typeName, int typeArgumentCount) => IsInterfaceType(typeName, typeArgumentCount);

        public static string _g1094(string typeName) => GetResolvedTypeName(typeName);

        public static void Copyright_LorriVik_g1096(string header, out List<string> typeParameters, out Dictionary<string, List<string>> constraintsByTypeParameter) => GetTypeParametersAndConstraints(header, out typeParameters, out constraintsByTypeParameter);
    }
}
