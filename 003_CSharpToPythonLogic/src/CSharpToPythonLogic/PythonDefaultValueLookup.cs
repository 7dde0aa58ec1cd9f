/*
 * Maps C# types to Python text in two ways: default-value expressions and typing-module hints such
 * as Optional[List[int]]. Type names are resolved first through TypeLookup to built-in ObjectType
 * values. Names it does not know fall back to solution types via ConversionContext and
 * SolutionTypes, then to the PythonIssueSolver solver lists. ConvertToTypeHint recurses into
 * generic arguments and, when a ConversionState is passed, records each typing name it emits in
 * that state's TypingImports.
 */
using System.Collections.Generic;

internal static partial class PythonTypeLookup {
  /// <summary>
  /// Gets the Python default value for the specified object type.
  /// </summary>
  public static string DefaultValueFor(ObjectType objectType) {
    // Integer types are tested before the switch, so each of them maps to "0". String, Object and
    // any type not listed give "None".
    if (TypeLookup.IsIntegerType(objectType))
      return "0";

    switch (objectType) {
      case ObjectType.String:
        return "None";
      case ObjectType.Double:
        return "0";
      case ObjectType.Float:
        return "0";
      case ObjectType.Boolean:
        return "False";
      case ObjectType.Object:
        return "None";
      case ObjectType.Char:
        // Char yields the text '\0', a one-character Python string holding NUL, because Python has
        // no separate char type.
        return "'\\0'";
      case ObjectType.Decimal:
        return "0";
      case ObjectType.IntPtr:
        return "0";
      case ObjectType.UIntPtr:
        return "0";
      case ObjectType.Date:
        return "new System.DateTime()";
      default:
        return "None";
    }
  }

  /// <summary>
  /// Gets the Python default value for the specified type.
  /// </summary>
  /// <param name="typeName">The type name.</param>
  /// <param name="genericPart">The generic part of the type name.</param>
  /// <param name="skipObjectTypeLookup">If set, the lookup of built-in object types is skipped.</param>
  /// <returns>The Python default value for the specified type.</returns>
  public static string DefaultValueFor(string typeName, string genericPart, bool skipObjectTypeLookup) {
    // With skipObjectTypeLookup false, any name TypeLookup maps to an ObjectType is answered by
    // the overload above, and the name checks below never run. With it true, those names go
    // through the checks instead and yield "None" unless one of the checks matches.
    if (skipObjectTypeLookup == false) {
      ObjectType objectType = TypeLookup.GetObjectType(typeName);

      if (objectType != ObjectType.None)
        return DefaultValueFor(objectType);
    }

    // BigInteger is matched by exact text only, with or without the System.Numerics prefix.
    if (typeName == "System.Numerics.BigInteger" || typeName == "BigInteger")
      return "0";
    else if (typeName == "System.Nullable" && genericPart.Length > 0)
      return "None";
    else if (ConversionContext.IsStructType(typeName))
      return "new " + typeName + "()";
    else if (ConversionContext.IsEnumType(typeName))
      return "0";
    return "None";
  }

  /// <summary>
  /// Builds a hint bottom-up. For a list type with one string argument, the recursive call gives
  /// "str", or "Optional[str]" when SimplifiedTypeHints is off. The outer call then gives
  /// "Optional[List[str]]" or "Optional[List[Optional[str]]]". Typing names are added to state only
  /// when state is not null, so passing null produces the same text without recording imports.
  /// </summary>
  public static string ConvertToTypeHint(string typeName, string genericPart, string arraySuffix, ConversionState state, bool isGenericArgument = false) {
    // Only the integer, floating-point and boolean cases clear this flag. Strings, chars and every
    // other type are treated as possibly None.
    bool wrapInOptional = true;
    string toReturn;

    switch (typeName) {
      case "string":
      case "String":
      case "System.String":
      case "char":
      case "Char":
      case "System.Char":
        toReturn = "str";
        break;
      case "Int32":
      case "Int64":
      case "UInt32":
      case "UInt64":
      case "UInt16":
      case "ushort":
      case "uint":
      case "long":
      case "byte":
      case "Byte":
      case "System.Byte":
      case "int":
      case "ulong":
      case "short":
      case "Int16":
      case "sbyte":
      case "SByte":
      case "System.Int32":
      case "System.Int64":
      case "System.UInt32":
      case "System.UInt64":
      case "System.UInt16":
      case "System.Int16":
      case "System.SByte":
        wrapInOptional = false;
        toReturn = "int";
        break;
      case "Single":
      case "Double":
      case "double":
      case "System.Single":
      case "System.Double":
      case "float":
        wrapInOptional = false;
        toReturn = "float";
        break;
      case "Boolean":
      case "bool":
      case "System.Boolean":
        wrapInOptional = false;
        toReturn = "bool";
        break;
      default:
        // Each generic argument is split into name, generic part and array suffix, then converted
        // by a recursive call with isGenericArgument true. Nested generics are therefore handled
        // at any depth, and the results are joined with ", ".
        var genericArgumentsStr = "";

        if (genericPart.Length > 0) {
          IReadOnlyList<string> genericArguments = GenericParser.GetGenericArguments(genericPart);

          for (int i = 0; i < genericArguments.Count; ++i) {
            if (i > 0)
              genericArgumentsStr += ", ";

            string typeInHere, genericSuffix, argumentArraySuffix;

            PythonNameHelpers.SplitTypeName(genericArguments[i], out typeInHere, out genericSuffix, out argumentArraySuffix);

            genericArgumentsStr += ConvertToTypeHint(typeInHere, genericSuffix, argumentArraySuffix, state, true);
          }
        }

        if (CollectionTypes.IsListType(typeName)) {
          toReturn = "List";

          if (state != null)
            state.TypingImports.AddList();
        }
        else if (CollectionTypes.IsDictionaryType(typeName)) {
          toReturn = "Dict";

          if (state != null)
            state.TypingImports.AddDict();
        }
        else if (TypeLookup.IsNullableType(typeName)) {
          // A nullable type is replaced by its converted argument text, and clearing
          // genericArgumentsStr stops that text being bracketed again. A nullable int becomes
          // "int" here and "Optional[int]" after the wrapping step below.
          toReturn = genericArgumentsStr;
          genericArgumentsStr = "";
        }
        else if (IsDelegate(typeName, GenericParser.GetGenericArgumentCount(genericPart))) {
          toReturn = "Callable";

          if (state != null)
            state.TypingImports.AddCallable();
        }
        else
          toReturn = typeName;

        // Names matching no case pass through as written, with any converted arguments appended in
        // brackets.
        if (genericArgumentsStr.Length > 0)
          toReturn = toReturn + "[" + genericArgumentsStr + "]";
        break;
    }

    if (wrapInOptional) {
      if (isGenericArgument == false || Options.Conversion.SimplifiedTypeHints == false) {
        if (arraySuffix.Length == 0 || Options.Conversion.SimplifiedTypeHints == false) {
          // This check avoids producing Optional[Optional[...]] when the text, such as an
          // unwrapped nullable argument, already begins with Optional[.
          if (TextHelpers.StartsWith(toReturn, "Optional[") == false) {
            toReturn = "Optional[" + toReturn + "]";

            if (state != null)
              state.TypingImports.AddOptional();
          }
        }
      }
    }

    // Arrays become List, wrapped in Optional unless this is a generic argument under simplified
    // hints. For example, int with suffix "[]" gives "Optional[List[int]]", while string with "[]"
    // gives "Optional[List[str]]" when hints are simplified and "Optional[List[Optional[str]]]"
    // when they are not.
    if (arraySuffix.Length > 0) {
      if (isGenericArgument && Options.Conversion.SimplifiedTypeHints)
        toReturn = "List[" + toReturn + "]";
      else {
        toReturn = "Optional[List[" + toReturn + "]]";

        if (state != null)
          state.TypingImports.AddOptional();
      }

      if (state != null)
        state.TypingImports.AddList();
    }

    return toReturn;
  }

  /// <summary>
  /// Returns true if this type is a known reference type.
  /// </summary>
  ///  <returns>Returns true if this type is reference type and false if value type (or unknown).</returns>
  public static bool IsReferenceType(string typeName) {
    // Names that NameParser does not accept as type names get false, the same answer as value
    // types and unknown types.
    if (!NameParser.IsTypeName(typeName))
      return false;

    ObjectType objectType = TypeLookup.GetObjectType(typeName);

    switch (objectType) {
      case ObjectType.String:
        return true;
      // For names with no built-in ObjectType, nullable types count as value types. Outside
      // snippet conversion, a type found in the solution decides the answer: category None or
      // InterfaceType means a reference type. The issue solvers are asked only when that lookup is
      // skipped or fails. Other ObjectType values, such as the numeric ones, reach the final
      // false.
      case ObjectType.None:
        if (TypeLookup.IsNullableType(typeName))
          return false;

        TypeResultData typeResultData;

        if (!ConversionContext.IsSnippetConversion && SolutionTypes.Instance.TryGetType(typeName, out typeResultData))
          return typeResultData.Category == TypeCategory.None || typeResultData.Category == TypeCategory.InterfaceType;
        else if (PythonIssueSolver.Instance.IsKnownReferenceType(typeName))
          return true;
        break;
      case ObjectType.Object:
        return true;
    }

    return false;
  }

  /// <summary>
  /// Solution types are consulted first, except during snippet conversion. The issue solvers decide
  /// whenever that lookup is skipped or says no.
  /// </summary>
  public static bool IsDelegate(string typeName, int genericArgumentCount) {
    if (!ConversionContext.IsSnippetConversion && SolutionTypes.Instance.IsDelegate(typeName, genericArgumentCount))
      return true;
    return PythonIssueSolver.Instance.IsDelegate(typeName, genericArgumentCount);
  }

  /// <summary>
  /// This uses the same two-stage lookup as IsDelegate, applied to value types.
  /// </summary>
  public static bool IsValueType(string typeName) {
    if (!ConversionContext.IsSnippetConversion && SolutionTypes.Instance.IsValueType(typeName))
      return true;
    return PythonIssueSolver.Instance.IsValueType(typeName);
  }
}
