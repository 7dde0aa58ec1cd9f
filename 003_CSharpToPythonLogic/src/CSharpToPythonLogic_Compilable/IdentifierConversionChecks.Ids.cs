using System.Collections.Generic;

/// <summary>The members of <see cref="IdentifierConversionChecks"/> under the ids the converter passes use (_g1384).</summary>
internal static partial class IdentifierConversionChecks
{
    public static bool Copyright_LorriVik_g1396(string code, string identifier, int identifierIndex, _g360 scope, string typeName, int numArrays, IReadOnlyList<string> typeNames, out string bracketsBeforeIdentifier, out int afterIdentifierStartIndex, out int afterIdentifierEndIndex, out string typenameScope, bool skipTypeCheck, string memberIdentifier, _g372 tType, bool programOrFileIsVB, _g358 cSType, IReadOnlyList<_g2475> argTypes, bool isHandledScopedEnumDefinition, bool isArrayOrIndexerMethod, bool isHandledTypeListDefinition = false, bool isHandledTypeDefinition = false)
        => FindIdentifierToConvert(code, identifier, identifierIndex, scope, typeName, numArrays, typeNames, out bracketsBeforeIdentifier, out afterIdentifierStartIndex, out afterIdentifierEndIndex, out typenameScope, skipTypeCheck, memberIdentifier, tType, programOrFileIsVB, cSType, argTypes, isHandledScopedEnumDefinition, isArrayOrIndexerMethod, isHandledTypeListDefinition, isHandledTypeDefinition);
}
