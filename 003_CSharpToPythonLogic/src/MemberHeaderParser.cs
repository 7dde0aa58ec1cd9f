using CSharpToPythonConvert;

/// <summary>Reads member headers for their conversion: modifiers, types, parameter lists, accessors and parameters.</summary>
internal static class MemberHeaderParser
{
    public static bool IsStatic(string header) => LogicHeaders.IsStatic(header);

    /// <summary>The declared type of the member ("" for <c>void</c>).</summary>
    public static string GetTypeName(string header) => LogicHeaders.GetReturnType(header);

    public static string GetAccessModifier(string header) => LogicHeaders.GetAccessModifier(header);

    /// <summary>The index of the '(' of the header's parameter list; -1 for a property.</summary>
    public static int IndexOfParameterList(string header) => DeclarationParser.IndexOfParameterList(header);

    /// <summary>Which accessors an accessor list such as <c>{ get; private set; }</c> has.</summary>
    public static void GetAccessorKinds(string accessorList, out bool hasGetter, out bool hasSetter) => DeclarationParser.GetAccessors(accessorList, out hasGetter, out hasSetter);

    /// <summary>The method name of an operator header whose operator has been converted to its method name.</summary>
    public static string GetOperatorMethodName(string header) => LogicHeaders.GetName(header);

    /// <summary>
    /// Reads one parameter of a parameter list: its name, its full type and the type's name and type arguments, its modifiers (attribute
    /// sections first, then <c>ref</c>, <c>out</c>, <c>params</c>, <c>this</c>...), its default value, whether it is <c>__arglist</c> and
    /// whether it is a <c>params</c> array.
    /// </summary>
    public static void ParseParameter(string parameter, bool convertingPropertyToMethod, out string name, out string fullParameterType, out string parameterType, out string parameterTypeArgs, out string modifiers, out bool containsDefaultValue, out string defaultValue, out bool isArgList, out bool isGeneratorParameter)
    {
        // The attribute sections are split off before the declaration is taken apart, so the
        // declaration parser sees only modifiers, type, name and default value.
        string text = parameter.Trim();
        string attributes = "";
        if (text.StartsWith('['))
        {
            CSToPyLogic.RemoveAttributes(ref text, out List<string> attributeBlocks);
            // Several sections are joined with nothing between them, in their source order.
            attributes = string.Concat(attributeBlocks);
        }
        LogicHeaders.DeconstructDeclarationStatement(text, true, out name, out parameterTypeArgs, out parameterType, out string arraySpecifier, out string declaredModifiers, out _, out defaultValue, out isArgList, out _);
        // The full type is the three parts joined in this order: type name, type arguments, array
        // specifier.
        fullParameterType = parameterType + parameterTypeArgs + arraySpecifier;
        // Attribute sections go before the declared modifiers, as in "[In] ref". Trim drops the
        // space left over when either part is empty.
        modifiers = (attributes + " " + declaredModifiers).Trim();
        containsDefaultValue = defaultValue.Length > 0;
        // This is a whole-word match, so a modifier or attribute text that only contains "params"
        // inside a longer word does not count.
        isGeneratorParameter = LineScanner.IndexOfWord(declaredModifiers, "params", 0, true) > -1;
    }
}
