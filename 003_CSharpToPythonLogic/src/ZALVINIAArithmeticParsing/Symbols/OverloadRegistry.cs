using System.Collections.Generic;

/// <summary>
/// Keeps the method and constructor tables of the user symbol table free of duplicates (a declaration read again
/// replaces the earlier one) and marks the methods that have overloads.
/// </summary>
internal static class OverloadRegistry
{
    /// <summary>
    /// Prepares the registration of a method of the type (the current type when <paramref name="typeName"/> is
    /// empty): an earlier entry with the same parameter types is removed, and methods of the same name are marked as
    /// overloaded, the new one included.
    /// </summary>
    public static void RegisterMethod(MethodSymbol method, Dictionary<string, List<MethodSymbol>> methodsByType, string typeName)
    {
        string key = typeName.Length > 0 ? typeName : ConversionState.Instance.CurrentTypeName;
        if (!methodsByType.TryGetValue(key, out List<MethodSymbol> methods))
            return;
        for (int i = methods.Count - 1; i >= 0; i--)
        {
            MethodSymbol existing = methods[i];
            if (existing.Name != method.Name || existing.Signature.IsProperty != method.Signature.IsProperty)
                continue;
            if (CSharpToPythonLogic.UserSymbolTable.ParameterTypesMatch(existing.Parameters, method.Parameters))
                methods.RemoveAt(i);
            else
            {
                existing.HasOverloads = true;
                method.HasOverloads = true;
            }
        }
    }

    /// <summary>Prepares the registration of a constructor: an earlier entry with the same parameter types is removed.</summary>
    public static void RegisterConstructor(ConstructorSymbol constructor, Dictionary<string, List<ConstructorSymbol>> constructorsByType)
    {
        if (!constructorsByType.TryGetValue(constructor.DeclaringTypeName, out List<ConstructorSymbol> constructors))
            return;
        for (int i = constructors.Count - 1; i >= 0; i--)
        {
            if (constructors[i].IsStatic == constructor.IsStatic && CSharpToPythonLogic.UserSymbolTable.ParameterTypesMatch(constructors[i].Parameters, constructor.Parameters))
                constructors.RemoveAt(i);
        }
    }
}
