/*
 * Turns reflection metadata into source-style name text and flags for conversion. It splits type
 * names into a base name, a generic argument list and an array suffix, renders parameter default
 * values, and classifies properties, parameters and types. Most lookups check a process-wide
 * ConcurrentDictionary keyed by the reflection object, compute on a miss, and store with TryAdd,
 * so when threads race the first stored result wins and later callers read it.
 * GetParameterDescriptors ties the helpers together: for each parameter it calls GetTypeNameParts,
 * FindParameterGenericIndices, GetParameterModifiers, GetDefaultValueText and IsParamArray. Long
 * parses poll AppCore.CancelRequested and return early with partial, uncached results.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

public static partial class ReflectionHelper
    {
#region private members

        /// <summary>
        /// Holds IsParamArray answers, including the false stored when reading attributes throws,
        /// so a failing parameter is not retried.
        /// </summary>
        private static readonly ConcurrentDictionary<ParameterInfo, bool> paramArrayCache = new();
        /// <summary>
        /// Holds the split produced by GetTypeNameParts; generic types are stored with an empty
        /// array suffix, and a cancelled parse stores nothing.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, TypeNameParts> typeNamePartsCache = new();
        /// <summary>
        /// Holds rendered default text, including the null literal stored when reading the raw
        /// default value throws.
        /// </summary>
        private static readonly ConcurrentDictionary<ParameterInfo, string> defaultValueCache = new();
        /// <summary>
        /// Filled only for properties with at least one public, protected or protected internal
        /// accessor; properties with neither return early without an entry and are recomputed on
        /// every call.
        /// </summary>
        private static readonly ConcurrentDictionary<PropertyInfo, PropertyAccessInfo> propertyAccessCache = new();
        /// <summary>
        /// Values here have '+' and '/' already turned into '.' and generic arity removed, as
        /// GetTypeNames builds them.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, TypeNames> typeNamesCache = new();
        private static readonly ConcurrentDictionary<Type, Type[]> interfacesCache = new();
        private static readonly ConcurrentDictionary<Type, Type[]> genericArgumentsCache = new();
        /// <summary>
        /// Stores the CustomAttributes enumerable itself, so every caller enumerates that same
        /// object.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IEnumerable<CustomAttributeData>> customAttributesCache = new();
        private static readonly ConcurrentDictionary<ParameterInfo, ParameterModifiers> parameterModifiersCache = new();
        /// <summary>
        /// Each set includes names inherited from base types; GetDefaultMemberNames neither reads
        /// nor writes it while ReflectionSettings.DisableMemberCache is set.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, HashSet<string>> defaultMembersCache = new();

        /// <summary>
        /// Immutable snapshot of one GetPropertyAccess computation, so a cache hit returns the same
        /// accessors and flags without touching reflection again.
        /// </summary>
        private sealed class PropertyAccessInfo
        {
            public MethodInfo Getter { get; }
            public MethodInfo Setter { get; }
            public bool IsReadable { get; }
            public bool IsWritable { get; }
            public bool IsStatic { get; }
            public bool IsProtected { get; }
            public bool IsAbstract { get; }

            public PropertyAccessInfo(MethodInfo getter, MethodInfo setter, bool isReadable,
                         bool isWritable, bool isStatic, bool isProtected, bool isAbstract)
            {
                Getter = getter;
                Setter = setter;
                IsReadable = isReadable;
                IsWritable = isWritable;
                IsStatic = isStatic;
                IsProtected = isProtected;
                IsAbstract = isAbstract;
            }
        }

        /// <summary>
        /// Name and dotted full name pair that GetTypeNames caches per type.
        /// </summary>
        private sealed class TypeNames
        {
            public string Name { get; }
            public string FullName { get; }

            public TypeNames(string name, string fullName)
            {
                Name = name;
                FullName = fullName;
            }
        }

        /// <summary>
        /// Cached result of GetParameterModifiers; at most one of the two flags is true.
        /// </summary>
        private sealed class ParameterModifiers
        {
            public bool IsRef { get; }
            public bool IsOut { get; }

            public ParameterModifiers(bool isRef, bool isOut)
            {
                IsRef = isRef;
                IsOut = isOut;
            }
        }
#endregion

#region public members

        #region Name helpers

        /// <summary>
        /// Cuts assembly qualification from type text, e.g. "System.Int32, mscorlib" gives
        /// "System.Int32"; text without a comma is returned unchanged, and null text throws.
        /// </summary>
        public static string TrimAtFirstComma(string text)
        {
            int commaIndex = text.IndexOf(',');
            if (commaIndex > -1)
                return text.Substring(0, commaIndex).TrimEnd();
            else
                return text;
        }
        #endregion

        /// <summary>
        /// A C# static class is emitted as an abstract sealed class, so this metadata test also
        /// accepts any other class that is both abstract and sealed.
        /// </summary>
        internal static bool IsStaticClass(Type type)
        {
            return type.IsClass && type.IsSealed && type.IsAbstract;
        }

        /// <summary>
        /// Compares by name text and generic arity instead of Type identity. It checks the type
        /// itself, then its base chain, then every interface from GetInterfaces, which includes
        /// inherited ones. Example: a class deriving from List&lt;int&gt;, with target
        /// "System.Collections.Generic.List" and count 1, matches at its base, because GetTypeNames
        /// strips "`1[[...]]" and GetGenericArgumentsCached reports one argument.
        /// </summary>
        internal static bool InheritsFrom(Type type, string typeFullName, int typeParameterCount,
            string targetFullName, int targetParameterCount)
        {
            if (typeFullName == targetFullName && typeParameterCount == targetParameterCount)
            {
                return true;
            }

            for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                var baseFullName = baseType.FullName;
                // The walk stops at System.Object, so Object is never matched as a base.
                if (baseFullName != null && baseFullName == "System.Object")
                {
                    break;
                }
                // Only the dotted full name is compared; the short base name is not used.
                GetTypeNames(baseType, out var baseName, out var baseQualifiedName);
                if (baseQualifiedName.Length > 0)
                {
                    int baseParameterCount = baseType.IsGenericType ? GetGenericArgumentsCached(baseType).Length : 0;
                    if (baseQualifiedName == targetFullName && baseParameterCount == targetParameterCount)
                    {
                        return true;
                    }
                }
                else
                {
                    // RemoveGenericArity gives an empty name for a type nested inside a generic
                    // type, and the base walk ends there instead of looking further up.
                    break;
                }
            }
            Type[] interfaces = GetInterfacesCached(type);
            if (interfaces != null)
            {
                foreach (Type interfaceType in interfaces)
                {
                    GetTypeNames(interfaceType, out var interfaceName, out var interfaceQualifiedName);
                    // Unlike the base walk, an interface with an empty name is skipped and the
                    // search goes on.
                    if (interfaceQualifiedName.Length > 0)
                    {
                        int interfaceParameterCount = interfaceType.IsGenericType ? GetGenericArgumentsCached(interfaceType).Length : 0;
                        if (interfaceQualifiedName == targetFullName && interfaceParameterCount == targetParameterCount)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Searches the declaring type's generic arguments first and the method's only when the
        /// type gives no hit, the reverse of the order FindParameterGenericIndices uses. Unmatched
        /// indices stay -1.
        /// </summary>
        internal static GenericParameterMatch MatchGenericParameter(Type[] methodGenericArguments, Type[] typeGenericArguments, string name,
            string genericArguments, string arraySuffix)
        {
            int typeIndex, typeArgumentIndex;
            FindGenericParameterIndex(typeGenericArguments, name, genericArguments, arraySuffix, out typeIndex, out typeArgumentIndex);

            int methodIndex = -1, methodArgumentIndex = -1;
            if (typeIndex == -1 && typeArgumentIndex == -1)
            {
                FindGenericParameterIndex(methodGenericArguments, name, genericArguments, arraySuffix, out methodIndex, out methodArgumentIndex);
            }

            return new GenericParameterMatch(typeIndex, typeArgumentIndex, methodIndex, methodArgumentIndex);
        }

        /// <summary>
        /// Sets directIndex when the name itself is a generic parameter (a bare T, or T with an
        /// array suffix), and argumentIndex when T appears inside the generic argument text, e.g.
        /// List&lt;T&gt;. It stops at the first candidate that matches and returns false with both
        /// indices at -1 for a null array.
        /// </summary>
        private static bool FindGenericParameterIndex(Type[] candidates, string name,
            string genericArguments, string arraySuffix, out int directIndex, out int argumentIndex)
        {
            directIndex = -1;
            argumentIndex = -1;
            if (candidates == null)
            {
                return false;
            }

            for (int index = 0; index < candidates.Length; index++)
            {
                // A bare generic parameter has no generic argument text of its own, so the name
                // must equal the candidate's Name, such as "T".
                if (candidates[index].IsGenericParameter && genericArguments.Length == 0 && name == candidates[index].Name)
                {
                    directIndex = index;
                    return true;
                }
                if (candidates[index].ContainsGenericParameters)
                {
                    if (genericArguments.Length > 0)
                    {
                        // Each name split out of the argument text by TypeNameParser is compared
                        // with the candidate; the first equal one wins.
                        foreach (var argumentName in TypeNameParser.GetGenericArgumentNames(genericArguments))
                        {
                            if (argumentName == candidates[index].Name)
                            {
                                argumentIndex = index;
                                return true;
                            }
                        }
                    }
                    else if (arraySuffix.Length > 0)
                    {
                        // With an array suffix and no generic arguments the base name is compared
                        // directly, as for T[].
                        if (name == candidates[index].Name)
                        {
                            directIndex = index;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The attribute is matched by its full name text, and any exception while reading
        /// attributes makes the answer false. The C# compiler puts ExtensionAttribute on classes
        /// that declare extension methods.
        /// </summary>
        internal static bool IsExtensionContainer(Type type)
        {
            try
            {
                var attributes = GetCustomAttributesCached(type);
                if (attributes != null)
                {
                    foreach (var attribute in attributes)
                    {
                        if (attribute is not null && attribute.AttributeType.FullName == "System.Runtime.CompilerServices.ExtensionAttribute")
                        {
                            return true;
                        }
                    }
                }
            }
            catch(Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Same name-based ExtensionAttribute test as IsExtensionContainer, applied to one method;
        /// exceptions also give false.
        /// </summary>
        internal static bool IsExtensionMethod(MethodInfo method)
        {
            try
            {
                if (method.CustomAttributes != null)
                {
                    foreach (var attribute in method.CustomAttributes)
                    {
                        if (attribute is not null && attribute.AttributeType.FullName == "System.Runtime.CompilerServices.ExtensionAttribute")
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// A C# params parameter carries ParamArrayAttribute. An attribute that throws while being
        /// read is skipped, and any other failure falls through to caching false.
        /// </summary>
        internal static bool IsParamArray(ParameterInfo parameter)
        {
            try
            {
                if (paramArrayCache.TryGetValue(parameter, out var cached))
                {
                    return cached;
                }

                if (parameter.CustomAttributes != null)
                {
                    foreach (var attribute in parameter.CustomAttributes)
                    {
                        try
                        {
                            if (attribute is not null && attribute.AttributeType.FullName == "System.ParamArrayAttribute")
                            {
                                paramArrayCache.TryAdd(parameter, true);
                                return true;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            paramArrayCache.TryAdd(parameter, false);
            return false;
        }

        /// <summary>
        /// The name argument is tested, not type.Name. Only the direct base is inspected, so a
        /// delegate type is recognised by deriving straight from MulticastDelegate, as compiled
        /// delegate types do.
        /// </summary>
        internal static bool IsDelegateType(Type type, string name)
        {
            if (type.IsClass)
            {
                if (name == "Delegate")
                {
                    return true;
                }
                GetBaseTypeNames(type, out var baseName, out var baseFullName);
                return baseName == "MulticastDelegate";
            }
            return false;
        }

        /// <summary>
        /// For an interface whose name starts with '_', e.g. name "_Foo" and fullName "Ns._Foo", it
        /// yields "Foo" and "Ns.Foo". A full name without a dot still returns true, but with an
        /// empty trimmed full name.
        /// </summary>
        internal static bool TryGetNameWithoutUnderscore(Type type, string name, string fullName, out string trimmedName,
            out string trimmedFullName)
        {
            if (type.IsInterface && name.StartsWith('_'))
            {
                trimmedName = name.Substring(1);
                int lastDot = fullName.LastIndexOf('.');
                if (lastDot > -1)
                {
                    trimmedFullName = fullName.Substring(0, lastDot) + "." + trimmedName;
                }
                else
                {
                    trimmedFullName = "";
                }
                return true;
            }
            trimmedName = "";
            trimmedFullName = "";
            return false;
        }

        /// <summary>
        /// Splits a type into base name, generic argument text such as "&lt;System.Int32&gt;" and
        /// an array suffix. Generic types parse FullName, or ToString when FullName is null, and
        /// drop any by-ref '&amp;'. Other types use ToString with nested '+' turned into '.', then
        /// examine trailing bracket groups for an array suffix. Results are cached except when
        /// cancellation interrupts the bracket walk.
        /// </summary>
        public static void GetTypeNameParts(Type type, out string name, out string genericArguments,
            out string arraySuffix)
        {
            if (typeNamePartsCache.TryGetValue(type, out var cached))
            {
                name = cached.Name;
                genericArguments = cached.GenericArguments;
                arraySuffix = cached.ArraySuffix;
                return;
            }

            genericArguments = "";
            arraySuffix = "";
            if (type.IsGenericType)
            {
                // The type parameter count from the parse is discarded; only the name and argument
                // text are kept.
                ParseGenericTypeName(type.FullName ?? type.ToString(), out var baseName, out genericArguments, out int parameterCount);
                name = RemoveGenericArity(baseName).TrimEnd('&');
                typeNamePartsCache.TryAdd(type, new TypeNameParts(name, genericArguments, string.Empty));
                return;
            }
            else
            {
                // The '&' of a by-ref type is trimmed here, so a ref T parameter yields the name
                // "T" that FindParameterGenericIndices compares.
                string typeText = type.ToString().Replace('+', '.');
                typeText = typeText.TrimEnd('&');
                if (typeText.EndsWith(']'))
                {
                    // Starts at the bracket that opens the final group, found by matching
                    // backwards from the last character.
                    int openIndex = BracketHelper.FindOpeningBracket(typeText, typeText.Length - 1);
                    if (openIndex > -1)
                    {
                        bool splitAtBracket = true;
                        int bracketIndex = openIndex;
                        // The loop follows consecutive bracket groups while each begins with an
                        // array-rank character. Reaching a group that has no '[' after it clears
                        // splitAtBracket, so the whole text is handed to ParseGenericTypeName.
                        while (SyntaxChars.IsArrayRankChar(typeText[bracketIndex + 1]))  // Possible multi-dimensional comma(s)
                        {
                            // Cancellation returns an empty name and leaves the cache untouched.
                            if (AppCore.CancelRequested)
                            { name = ""; return; }

                            int closeIndex = BracketHelper.FindClosingBracket(typeText, bracketIndex);
                            if (closeIndex > -1)
                            {
                                if (closeIndex + 1 < typeText.Length && typeText[closeIndex + 1] == '[')
                                {
                                    bracketIndex = typeText.IndexOf('[', closeIndex + 1);  // jagged array is type[][]
                                }
                                else
                                {
                                    splitAtBracket = false;
                                    break;
                                }
                            }
                        }
                        // When the split holds, everything from the current bracket on becomes the
                        // suffix, and only the text before it is parsed for a base name and
                        // generic arguments.
                        if (splitAtBracket)
                        {
                            int suffixStart = bracketIndex;
                            arraySuffix = typeText.Substring(suffixStart);
                            ParseGenericTypeName(typeText.Substring(0, suffixStart).TrimEnd(), out var elementBaseName,
                                out genericArguments, out _);
                            name = RemoveGenericArity(elementBaseName);
                        }
                        else
                        {
                            ParseGenericTypeName(typeText, out var wholeBaseName,
                                out var wholeGenericArguments, out _);
                            name = RemoveGenericArity(wholeBaseName);
                            genericArguments = wholeGenericArguments;
                        }
                    }
                    else
                    {
                        // Text ending in ']' with no matching opening bracket is kept whole as the
                        // name.
                        name = typeText;
                    }
                }
                else
                {
                    name = typeText;
                }
            }
            typeNamePartsCache.TryAdd(type, new TypeNameParts(name, genericArguments, arraySuffix));
        }

        /// <summary>
        /// Rewrites reflection generic syntax into angle-bracket form. Example:
        /// "Ns.Outer`1+Inner`1[[System.Int32, mscorlib],[System.String, mscorlib]]" splits into the
        /// parts "Ns.Outer`1" and "Inner`1". Outer consumes argument one, giving
        /// "Ns.Outer&lt;System.Int32&gt;", and Inner consumes argument two. The result is baseName
        /// "Ns.Outer&lt;System.Int32&gt;.Inner", genericArguments "&lt;System.String&gt;" and count
        /// 1. Text without both '[' and '`' only has '+' replaced by '.'.
        /// </summary>
        private static void ParseGenericTypeName(string typeName, out string baseName, out string genericArguments,
            out int typeParameterCount)
        {
            baseName = "";
            genericArguments = "";
            typeParameterCount = 0;

            try
            {
                int bracketStart = typeName.IndexOf('[');
                if (bracketStart > -1 && typeName.IndexOf('`') > -1)
                {
                    // With no matching closing bracket every output stays empty or zero.
                    int bracketEnd = BracketHelper.FindClosingBracket(typeName, bracketStart);
                    if (bracketEnd == -1)
                    {
                        return;
                    }
                    string argumentsText = typeName.Substring(bracketStart, 1 + bracketEnd - bracketStart);
                    string outerText = typeName.Substring(0, bracketStart).TrimEnd();
                    // Arguments are split at top-level commas only, so an argument's own assembly
                    // qualification stays with it.
                    List<string> arguments = StringHelper.SplitTopLevel(BracketHelper.GetInnerText(argumentsText, 0, argumentsText.Length - 1), ',', false);
                    List<string> nameParts = StringHelper.SplitTopLevel(outerText, '+', false);
                    int argumentIndex = 0;
                    string builtName = "";
                    string lastGenericArguments = "";
                    for (int partIndex = 0; partIndex < nameParts.Count; partIndex++)
                    {
                        string part = nameParts[partIndex].Trim();
                        if (builtName.Length > 0)
                        {
                            builtName += ".";
                        }
                        int tickIndex = part.IndexOf('`');
                        if (tickIndex > -1)
                        {
                            int count;
                            string afterTick = part.Substring(tickIndex + 1);
                            // Digits after the tick are read up to a following '.', if any;
                            // non-numeric text makes Convert.ToInt32 throw, and the exception
                            // reaches the caller.
                            int dotIndex = afterTick.IndexOf('.');
                            if (dotIndex > -1)
                            {
                                count = Convert.ToInt32(afterTick.Substring(0, dotIndex));
                            }
                            else
                            {
                                count = Convert.ToInt32(afterTick);
                            }
                            string argumentList = "<";
                            for (int position = 1; position <= count; position++)
                            {
                                // argumentIndex runs across all name parts, so each nested part
                                // takes the next unused arguments; asking for more than exist
                                // throws an out-of-range exception.
                                argumentIndex++;
                                if (position > 1)
                                {
                                    argumentList += ", ";
                                }
                                string argument = arguments[argumentIndex - 1].Trim();
                                if (argument.StartsWith('['))
                                {
                                    // A bracketed argument is unwrapped. Its assembly part is then
                                    // cut at the first comma when the argument has no inner
                                    // bracket or the comma comes first.
                                    argument = argument.Substring(1, argument.Length - 2);
                                    int commaIndex = argument.IndexOf(',');
                                    if (commaIndex > -1)
                                    {
                                        int innerBracket = argument.IndexOf('[');
                                        if (innerBracket == -1)
                                        {
                                            argument = argument.Substring(0, commaIndex).TrimEnd();
                                        }
                                        else if (commaIndex < innerBracket)
                                        {
                                            argument = argument.Substring(0, commaIndex).TrimEnd();
                                        }
                                        else if (SyntaxChars.IsIdentifierText(argument.Substring(0, innerBracket)))  // ignore commas in multi-dimensional array type declarations
                                        {
                                            argument = argument.Substring(0, commaIndex).TrimEnd();
                                        }
                                    }
                                }
                                if (AppCore.CancelRequested)
                                { return; }

                                // Each argument is parsed recursively, so nested generic arguments
                                // come out in angle-bracket form too.
                                ParseGenericTypeName(argument, out var argumentName,
                                    out var argumentGenerics, out int argumentCount);
                                argumentList = argumentList + argumentName + argumentGenerics;
                            }
                            argumentList += ">";
                            builtName += part.Substring(0, tickIndex).TrimEnd();
                            if (partIndex == nameParts.Count - 1)  // Use the number of type parameters from the last part, for nested generics.
                            {
                                lastGenericArguments = argumentList;
                                typeParameterCount = count;
                            }
                            else
                            {
                                // Outer parts keep their arguments inline in the name; only the
                                // last part's arguments go to genericArguments.
                                builtName += argumentList;
                            }
                        }
                        else
                        {
                            builtName += part;
                        }
                    }
                    // If the parts did not consume exactly the available arguments, baseName and
                    // genericArguments stay empty.
                    if (argumentIndex != arguments.Count)
                    {
                        return;
                    }
                    baseName = builtName;
                    genericArguments = lastGenericArguments;
                }
                else
                {
                    baseName = typeName.Replace('+', '.');
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Strips the backtick and everything after it and turns '+' into '.'. Example:
        /// "List`1[[System.Int32, mscorlib]]" gives "List". It returns "" when the arity text
        /// contains '+' or '.', as in "Outer`1+Inner", a type nested in a generic type; null also
        /// gives "".
        /// </summary>
        public static string RemoveGenericArity(string typeName)
        {
            try
            {
                if (typeName == null)
                    return "";
                int tickIndex = typeName.IndexOf('`');
                if (tickIndex > -1)
                {
                    int bracketIndex = typeName.IndexOf('[', tickIndex);
                    if (bracketIndex > -1)
                    {
                        string arityText = typeName.Substring(tickIndex + 1, bracketIndex - tickIndex - 1);
                        if (arityText.IndexOf('+') > -1 || arityText.IndexOf('.') > -1)
                        {
                            return "";
                        }
                    }
                    else if (typeName.AsSpan().Slice(tickIndex).IndexOf('+') > -1 || typeName.AsSpan().Slice(tickIndex).IndexOf('.') > -1)
                    {
                        return "";
                    }
                    return typeName.Substring(0, tickIndex).TrimEnd().Replace('+', '.');
                }
                else
                {
                    return typeName.Replace('+', '.');
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Renders a parameter's raw default value as source text. Null gives the language null
        /// literal. String and char values are wrapped in double quotes, Missing and DateTime
        /// follow ConversionOptions, and Boolean "True"/"False" becomes lowercase. Anything else
        /// uses ToString, so an enum default, which RawDefaultValue reports as its underlying
        /// value, appears as a number.
        /// </summary>
        internal static string GetDefaultValueText(ParameterInfo parameter)
        {
            if (defaultValueCache.TryGetValue(parameter, out var cached))
                return cached;

            string result;

            try
            {
                if (parameter.RawDefaultValue == null)
                {
                    result = LanguageKeywords.NullLiteral;
                }
                else
                {
                    string typeName;
                    Type parameterType = parameter.ParameterType;
                    if (parameterType.IsGenericType)
                    {
                        // Only the type name's base is needed for the string, char and DateTime
                        // checks below, so generic arity is removed.
                        typeName = RemoveGenericArity(parameterType.ToString().Replace('+', '.')).TrimEnd('&');
                    }
                    else
                    {
                        typeName = parameterType.ToString().Replace('/', '.').TrimEnd('&');
                    }
                    string defaultText = parameter.RawDefaultValue.ToString();
                    if (typeName == "System.String" || typeName == "System.Char")
                    {
                        result = "\"" + defaultText + "\"";
                    }
                    else if (defaultText == "System.Reflection.Missing")
                    {
                        // Missing means no usable default; the option flags choose between
                        // emitting Missing.Value and the null literal.
                        if (ConversionOptions.UseReflectionDefaults || ConversionOptions.UseFrameworkDefaults)
                        {
                            result = "System.Reflection.Missing.Value";
                        }
                        else
                        {
                            result = LanguageKeywords.NullLiteral;
                        }
                    }
                    else if (!ConversionOptions.KeepRawDateTimeDefaults && typeName == "System.DateTime")
                    {
                        if (ConversionOptions.UseReflectionDefaults || ConversionOptions.UseFrameworkDefaults)
                        {
                            result = "System.DateTime.Parse(\"" + defaultText + "\")";
                        }
                        else
                        {
                            result = "\"" + defaultText + "\"";
                        }
                    }
                    else if (defaultText == "True")
                    {
                        result = "true";
                    }
                    else if (defaultText == "False")
                    {
                        result = "false";
                    }
                    else
                    {
                        result = defaultText;
                    }
                }
            }
            catch 
            {
                // Any failure is cached as the null literal, so it is not retried.
                result = LanguageKeywords.NullLiteral;
            }

            defaultValueCache.TryAdd(parameter, result);
            return result;
        }

        /// <summary>
        /// Cheaper overload for callers that need only the flags. On a miss it delegates to the
        /// full overload, which fills the cache and discards the accessor methods.
        /// </summary>
        public static void GetPropertyAccess(PropertyInfo property, out bool isReadable, out bool isWritable,
            out bool isStatic, out bool isProtected, out bool isAbstract)
        {
            if (propertyAccessCache.TryGetValue(property, out var cached))
            {
                isReadable = cached.IsReadable;
                isWritable = cached.IsWritable;
                isStatic = cached.IsStatic;
                isProtected = cached.IsProtected;
                isAbstract = cached.IsAbstract;
                return;
            }
            GetPropertyAccess(property, out _, out _, out isReadable, out isWritable, out isStatic, out isProtected, out isAbstract);
        }

        /// <summary>
        /// A property is readable or writable only if that accessor exists and is public, protected
        /// or protected internal; private and internal-only accessors count as missing. Static,
        /// protected and abstract come from the getter whenever one exists, even a private getter,
        /// and otherwise from the setter. isProtected uses IsFamily, so protected internal is not
        /// reported as protected.
        /// </summary>
        public static void GetPropertyAccess(PropertyInfo property, out MethodInfo getter,
            out MethodInfo setter, out bool isReadable, out bool isWritable, out bool isStatic,
            out bool isProtected, out bool isAbstract)
        {
            if (propertyAccessCache.TryGetValue(property, out var cached))
            {
                getter = cached.Getter;
                setter = cached.Setter;
                isReadable = cached.IsReadable;
                isWritable = cached.IsWritable;
                isStatic = cached.IsStatic;
                isProtected = cached.IsProtected;
                isAbstract = cached.IsAbstract;
                return;
            }

            getter = property.GetMethod;
            setter = property.SetMethod;

            isReadable = getter is not null &&
                (getter.IsPublic || getter.IsFamily || getter.IsFamilyOrAssembly);

            isWritable = setter is not null && (setter.IsPublic || setter.IsFamily || setter.IsFamilyOrAssembly);

            if (!isReadable && !isWritable)
            {
                // With no visible accessor, every flag is false and nothing is cached.
                isStatic = isProtected = isAbstract = false;
                return;
            }
            if (getter is not null)
            {
                isStatic = getter.IsStatic;
                isProtected = getter.IsFamily;
                isAbstract = getter.IsAbstract;
            }
            else if (setter is not null)
            {
                isStatic = setter.IsStatic;
                isProtected = setter.IsFamily;
                isAbstract = setter.IsAbstract;
            }
            else
            {
                isStatic = isProtected = isAbstract = false;
            }
            propertyAccessCache.TryAdd(property, new(getter, setter, isReadable, isWritable, isStatic, isProtected, isAbstract));
        }

        /// <summary>
        /// Name and full name drop generic arity and use '.' for nesting. Example:
        /// Dictionary&lt;int,string&gt; gives "Dictionary" and
        /// "System.Collections.Generic.Dictionary". When FullName is null, as for a generic
        /// parameter T, the full name becomes the namespace plus "." plus "T", or just "T" without
        /// a namespace.
        /// </summary>
        internal static void GetTypeNames(Type type, out string name, out string fullName)
        {
            if (typeNamesCache.TryGetValue(type, out var cached))
            {
                name = cached.Name;
                fullName = cached.FullName;
                return;
            }

            if (type.IsGenericType)
                name = RemoveGenericArity(type.Name);
            else
                name = type.Name;

            if (type.FullName == null)
            {
                string typeNamespace = type.Namespace;
                fullName = typeNamespace is not null && typeNamespace.Length > 0 ? typeNamespace + "." + name : name;
            }
            else if (type.IsGenericType)
                fullName = RemoveGenericArity(type.FullName.Replace('+', '.'));
            else
                fullName = type.FullName.Replace('+', '.');

            fullName = fullName.Replace('/', '.');
            typeNamesCache.TryAdd(type, new(name, fullName));
        }

        /// <summary>
        /// Types without a base, such as interfaces and System.Object, get two empty strings.
        /// </summary>
        private static void GetBaseTypeNames(Type type, out string name, out string fullName)
        {
            var baseType = type.BaseType;
            if (baseType is not null)
                GetTypeNames(baseType, out name, out fullName);
            else
            {
                name = "";
                fullName = "";
            }
        }

        /// <summary>
        /// Matches on the name "IEnumerable`1" in any namespace. GetInterfaces includes inherited
        /// interfaces but not the type itself, so IEnumerable&lt;T&gt; queried directly returns
        /// false.
        /// </summary>
        internal static bool ImplementsGenericEnumerable(Type type)
        {
            Type[] ifaces = GetInterfacesCached(type);
            foreach (Type interfaceType in ifaces)
            {
                if (interfaceType.IsGenericType && interfaceType.Name == "IEnumerable`1")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same name-based test as ImplementsGenericEnumerable, for "IQueryable`1".
        /// </summary>
        internal static bool ImplementsGenericQueryable(Type type)
        {
            Type[] ifaces = GetInterfacesCached(type);
            foreach (Type interfaceType in ifaces)
            {
                if (interfaceType.IsGenericType && interfaceType.Name == "IQueryable`1")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every caller receives the same cached array instance, so writing into it would change
        /// the result for all later callers.
        /// </summary>
        internal static Type[] GetInterfacesCached(Type type)
        {
            if (interfacesCache.TryGetValue(type, out var cached))
            {
                return cached;
            }

            Type[] interfaces = type.GetInterfaces();
            interfacesCache.TryAdd(type, interfaces);
            return interfaces;
        }

        /// <summary>
        /// The cached array is shared in the same way; for a non-generic type it is empty.
        /// </summary>
        internal static Type[] GetGenericArgumentsCached(Type type)
        {
            if (genericArgumentsCache.TryGetValue(type, out var cached))
            {
                return cached;
            }

            Type[] args = type.GetGenericArguments();
            genericArgumentsCache.TryAdd(type, args);
            return args;
        }

        internal static IEnumerable<CustomAttributeData> GetCustomAttributesCached(Type type)
        {
            if (customAttributesCache.TryGetValue(type, out var cached))
            {
                return cached;
            }

            IEnumerable<CustomAttributeData> attributes = type.CustomAttributes;
            customAttributesCache.TryAdd(type, attributes);
            return attributes;
        }

        /// <summary>
        /// A parameter counts as out only when it is IsOut without IsIn, so an [In, Out] by-ref
        /// parameter is reported as ref. Any other by-ref parameter type, including C# in
        /// parameters, is reported as ref.
        /// </summary>
        internal static void GetParameterModifiers(ParameterInfo parameter, out bool isRef, out bool isOut)
        {
            if (parameterModifiersCache.TryGetValue(parameter, out var cached))
            {
                isRef = cached.IsRef;
                isOut = cached.IsOut;
                return;
            }

            if (parameter.IsOut && !parameter.IsIn)
            {
                isOut = true;
                isRef = false;
            }
            else
            {
                isOut = false;
                isRef = parameter.ParameterType.IsByRef;
            }

            parameterModifiersCache.TryAdd(parameter, new(isRef, isOut));
        }

        /// <summary>
        /// Makes two passes, first over the method's generic arguments and then over the type's,
        /// and reports the first hit in the matching pair of indices; all stay -1 when nothing
        /// matches. Its tests read the parameter's own type flags, while the loop picks which
        /// candidate name to compare.
        /// </summary>
        internal static bool FindParameterGenericIndices(ParameterInfo parameter, string name, string genericArguments, string arraySuffix,
            Type[] typeGenericArguments, Type[] methodGenericArguments, out int typeIndex, out int typeArgumentIndex, out int methodIndex,
            out int methodArgumentIndex)
        {
            typeIndex = -1;
            typeArgumentIndex = -1;
            methodIndex = -1;
            methodArgumentIndex = -1;

            for (int pass = 0; ; pass++)
            {
                Type[] candidates;
                if (pass % 2 == 0)
                    candidates = methodGenericArguments;
                else candidates = typeGenericArguments;

                if (candidates != null)
                {
                    for (int index = 0; index < candidates.Length; index++)
                    {
                        Type parameterType = parameter.ParameterType;
                        // A bare T matches by name with no argument text. A by-ref T is not itself
                        // a generic parameter, so it is handled by the ref/out branch below.
                        if (parameterType.IsGenericParameter && genericArguments.Length == 0 && name == candidates[index].Name)
                        {
                            if (pass % 2 == 0)
                                methodIndex = index;
                            else typeIndex = index;
                            return true;
                        }
                        if (parameterType.ContainsGenericParameters)
                        {
                            if (genericArguments.Length > 0)
                            {
                                    // The element type name from the argument text, trimmed of
                                    // ',', '[' and ']', must equal the candidate's name.
                                    var toCheck = TypeNameParser.GetElementTypeName(genericArguments).TrimEnd(new char[] { ',', '[', ']' });
                                    if (toCheck == candidates[index].Name)
                                    {
                                        if (pass % 2 == 0)
                                            methodArgumentIndex = index;
                                        else typeArgumentIndex = index;
                                        return true;
                                    }
                            }
                            else if (arraySuffix.Length > 0)
                            {
                                if (name == candidates[index].Name)
                                {
                                    if (pass % 2 == 0)
                                    {
                                        methodIndex = index;
                                    }
                                    else
                                    {
                                        typeIndex = index;
                                    }
                                    return true;
                                }
                            }
                            else
                            {
                                // Example: for ref T, ParameterType is T&, which contains generic
                                // parameters but has no argument text or array suffix. isRef is
                                // true, and the name "T", with its '&' trimmed by
                                // GetTypeNameParts, matches candidate "T".
                                GetParameterModifiers(parameter, out var isRef, out var isOut);
                                if ((isRef || isOut) && name == candidates[index].Name)
                                {
                                    if (pass % 2 == 0)
                                    {
                                        methodIndex = index;
                                    }
                                    else
                                    {
                                        typeIndex = index;
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                }
                if (pass % 2 != 0)  // loop twice: first for the method's arguments, then the type's
                {
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the names from DefaultMemberAttribute, which C# emits for types with an indexer
        /// ("Item" by default). It adds names from base types recursively up to System.Object. The
        /// returned set is the cached instance, so callers must not modify it. An exception leaves
        /// the set partly filled, and that partial set is still cached.
        /// </summary>
        internal static HashSet<string> GetDefaultMemberNames(Type type)
        {
            HashSet<string> names, cached;
            if (!ReflectionSettings.DisableMemberCache && defaultMembersCache.TryGetValue(type, out cached))
            {
                return cached;
            }

            names = new HashSet<string>();
            try
            {
                var attributes = GetCustomAttributesCached(type);
                // Attributes are scanned only when GetDefaultMembers reports at least one default
                // member.
                if (attributes != null && type.GetDefaultMembers().Length > 0)
                {
                    foreach (var attribute in attributes)
                    {
                        try
                        {
                            if (attribute is not null && attribute.AttributeType.FullName == "System.Reflection.DefaultMemberAttribute")
                            {
                                foreach (CustomAttributeTypedArgument argument in attribute.ConstructorArguments)
                                {
                                    string memberName = argument.Value.ToString();
                                    if (!names.Contains(memberName))
                                    {
                                        names.Add(memberName);
                                    }
                                }
                                // Only the first DefaultMemberAttribute found is used.
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                if (type.BaseType != null && type.BaseType.FullName != "System.Object")
                {
                    try
                    {
                        if (type.BaseType is not null)
                        {
                            var baseNames = GetDefaultMemberNames(type.BaseType);
                            if (baseNames.Count > 0)
                            {
                                foreach (string baseName in baseNames)
                                {
                                    names.Add(baseName);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            if (!ReflectionSettings.DisableMemberCache)
            {
                defaultMembersCache.TryAdd(type, names);
            }
            return names;
        }

        /// <summary>
        /// Builds one descriptor per parameter and counts required ones. Example: (int a, int b =
        /// 1, params int[] rest) gives a as required (count 1), b with default "1", and rest
        /// counted and then subtracted as params. The result is requiredCount 1 and hasParamArray
        /// true. Null or empty input returns null with zero counts.
        /// </summary>
        internal static List<ParameterDescriptor> GetParameterDescriptors(ParameterInfo[] parameters, Type[] typeGenericArguments,
            Type[] methodGenericArguments, out int requiredCount, out bool hasParamArray)
        {
            requiredCount = 0;
            hasParamArray = false;
            if (parameters == null || parameters.Length == 0)
            {
                return null;
            }

            var descriptors = new List<ParameterDescriptor>();
            foreach (ParameterInfo parameter in parameters)
            {
                var parameterType = parameter.ParameterType;
                if (parameterType.IsFunctionPointer)
                {
                    // Any function-pointer parameter discards the whole list, even descriptors
                    // already built.
                    return null;
                }

                GetTypeNameParts(parameterType, out string typeName, out string genericArguments, out string arraySuffix);
                FindParameterGenericIndices(parameter, typeName, genericArguments, arraySuffix, typeGenericArguments, methodGenericArguments, out int typeIndex,
                    out int typeArgumentIndex, out int methodIndex, out int methodArgumentIndex);

                GenericParameterMatch match = new(typeIndex, typeArgumentIndex, methodIndex, methodArgumentIndex);

                GetParameterModifiers(parameter, out bool isRef, out bool isOut);
                string defaultValue;
                if (parameter.IsOptional)
                {
                    defaultValue = GetDefaultValueText(parameter);
                }
                else
                {
                    defaultValue = "";
                    requiredCount += 1;
                }

                bool isParams;
                if (IsParamArray(parameter))
                {
                    isParams = true;
                    hasParamArray = true;
                    // A params array is never optional, so it was counted above and is taken back
                    // out here.
                    requiredCount -= 1;
                }
                else
                {
                    isParams = false;
                }

                // If building a descriptor throws, that parameter is left out of the list, but it
                // has still been counted in requiredCount and hasParamArray.
                try
                {
                    ParameterDescriptor descriptor = new(parameter.Name, typeName, arraySuffix, genericArguments, defaultValue, isRef, isOut, match, isParams);
                    descriptors.Add(descriptor);
                }
                catch (Exception)
                {
                }
            }
            return descriptors;
        }

        /// <summary>
        /// With FlattenHierarchy, inherited public and protected static members are included as
        /// well; private static members of base types still are not.
        /// </summary>
        public static BindingFlags AllMembersFlags
        {
            get
            {
                return BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | 
                    BindingFlags.FlattenHierarchy;
            }
        }

        /// <summary>
        /// Instance lookups with these flags already include inherited public and protected
        /// instance members.
        /// </summary>
        public static BindingFlags InstanceMembersFlags
        {
            get
            {
                return BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            }
        }

        /// <summary>
        /// Without FlattenHierarchy, only static members declared on the type itself are returned.
        /// </summary>
        public static BindingFlags StaticMembersFlags
        {
            get
            {
                    return BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            }
        }

#endregion
    }
