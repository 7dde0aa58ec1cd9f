/// <summary>
/// Keeps the parameter lists of overlapping parsed declarations of the same method or constructor
/// in step, and decides whether call arguments fit a signature. The two synchronize methods take
/// the declarations recorded under a file key and pair the given declaration with each one that has
/// the same header name and an overlapping header line range. They compare parameters position by
/// position, add each other's differing data types to AlternateDataTypes, and mark both sides as
/// changed. ArgumentsMismatch checks the argument count against the signature, then passes each
/// non-blank argument to IsArgumentCompatible. That method consults AlternateDataTypes through the
/// small helpers, so a numeric argument is refused for a parameter when another overload's type at
/// that position would take it with a closer conversion.
/// </summary>
internal static class ParameterCompatibility
{
    // synchronizes the parameters of a method declaration with the other parsed copies of the same declaration
    public static void SynchronizeMethodParameters(global::MethodDeclaration method_declaration, global::System.Collections.Generic.IReadOnlyDictionary<string,global::System.Collections.Generic.List<global::MethodDeclaration>> declarations_by_file, string file_name = "")
    {
        // Declarations without parameters are left alone, and candidates without parameters are
        // skipped below.
        if (method_declaration.Parameters != null && method_declaration.Parameters.Count > 0)
        {
            string file_key;
            // An empty file_name means the current file name from ConversionContext.Instance is
            // the key; a key with no entry means nothing happens.
            if (file_name.Length == 0) { file_key = global::ConversionContext.Instance.CurrentFileName; } else { file_key = file_name; }

            global::System.Collections.Generic.List<global::MethodDeclaration> method_declaration_herd;
            if (declarations_by_file.TryGetValue(file_key, out method_declaration_herd))
            {
                foreach (global::MethodDeclaration method_declaration_clone in method_declaration_herd)
                {
                    if (method_declaration_clone.Parameters != null && method_declaration_clone.Parameters.Count > 0 &&
                        method_declaration_clone.Header.EndLine >= method_declaration.Header.StartLine && method_declaration_clone.Header.StartLine <= method_declaration.Header.EndLine &&
                        method_declaration_clone.Header._name == method_declaration.Header._name)
                    {
                        bool anything_changed = false;

                        // Positions are compared only up to the shorter list; extra parameters on
                        // either side never set the flag.
                        for (int i = 0; i < method_declaration.Parameters.Count; i++)
                        {
                            if (i == method_declaration_clone.Parameters.Count)
                                break;

                            // Suffix, modifier and default-value differences only set the flag;
                            // because the chain is else-if, at most one of them is tested as
                            // different, with the same outcome.
                            if (method_declaration.Parameters[i].ArraySuffix != method_declaration_clone.Parameters[i].ArraySuffix)
                                anything_changed = true;
                            else if (method_declaration.Parameters[i].Modifier != method_declaration_clone.Parameters[i].Modifier)
                                anything_changed = true;
                            else if (method_declaration.Parameters[i].DefaultValue != method_declaration_clone.Parameters[i].DefaultValue)
                                anything_changed = true;

                            // A differing type name is checked on its own. When the DataTypes
                            // differ too, each side records the other's, so int against long
                            // leaves Long in the first's AlternateDataTypes and Int in the
                            // second's.
                            if (method_declaration.Parameters[i].TypeName != method_declaration_clone.Parameters[i].TypeName)
                            {
                                anything_changed = true;

                                if (method_declaration.Parameters[i].TypeInfo.DataType != method_declaration_clone.Parameters[i].TypeInfo.DataType)
                                {
                                    method_declaration.Parameters[i].AlternateDataTypes.Add(method_declaration_clone.Parameters[i].TypeInfo.DataType);
                                    method_declaration_clone.Parameters[i].AlternateDataTypes.Add(method_declaration.Parameters[i].TypeInfo.DataType);
                                }
                            }
                        }

                        if (anything_changed)
                        {
                            // Differences with equal return types mark only the parameters as
                            // changed on both sides; different return types mark the whole
                            // signature on both.
                            if (method_declaration_clone.Header.ReturnType == method_declaration.Header.ReturnType)
                            {
                                method_declaration.MarkParametersChanged();
                                method_declaration_clone.MarkParametersChanged();
                            }
                            else
                            {
                                method_declaration.MarkSignatureChanged();
                                method_declaration_clone.MarkSignatureChanged();
                            }
                        }
                    }
                }
            }
        }
    }

    // synchronizes the parameters of a constructor declaration with the other parsed copies of the same declaration
    public static void SynchronizeConstructorParameters(global::ConstructorDeclaration constructor_declaration, global::System.Collections.Generic.IReadOnlyDictionary<string,global::System.Collections.Generic.List<global::ConstructorDeclaration>> declarations_by_file)
    {
        if (constructor_declaration.Parameters != null && constructor_declaration.Parameters.Count > 0)
        {
            // Unlike the method version, the key is always the current file name, and any
            // difference marks only the parameters as changed; no return type is compared.
            string file_key = global::ConversionContext.Instance.CurrentFileName;

            global::System.Collections.Generic.List<global::ConstructorDeclaration> cs_constructor_declaration_herd;
            if (declarations_by_file.TryGetValue(file_key, out cs_constructor_declaration_herd))
            {
                foreach (global::ConstructorDeclaration cs_constructor_declaration_clone in cs_constructor_declaration_herd)
                {
                    if (cs_constructor_declaration_clone.Parameters != null && cs_constructor_declaration_clone.Parameters.Count > 0 &&
                        cs_constructor_declaration_clone.Header.EndLine >= constructor_declaration.Header.StartLine && cs_constructor_declaration_clone.Header.StartLine <= constructor_declaration.Header.EndLine &&
                        cs_constructor_declaration_clone.Header._name == constructor_declaration.Header._name)
                    {
                        bool anything_changed = false;

                        for (int i = 0; i < constructor_declaration.Parameters.Count; i++)
                        {
                            if (i == cs_constructor_declaration_clone.Parameters.Count)
                                break;

                            if (constructor_declaration.Parameters[i].ArraySuffix != cs_constructor_declaration_clone.Parameters[i].ArraySuffix)
                                anything_changed = true;
                            else if (constructor_declaration.Parameters[i].Modifier != cs_constructor_declaration_clone.Parameters[i].Modifier)
                                anything_changed = true;
                            else if (constructor_declaration.Parameters[i].DefaultValue != cs_constructor_declaration_clone.Parameters[i].DefaultValue)
                                anything_changed = true;

                            if (constructor_declaration.Parameters[i].TypeName != cs_constructor_declaration_clone.Parameters[i].TypeName)
                            {
                                anything_changed = true;

                                // As for methods, the two sides exchange DataTypes only when both
                                // the type name and the DataType differ.
                                if (constructor_declaration.Parameters[i].TypeInfo.DataType != cs_constructor_declaration_clone.Parameters[i].TypeInfo.DataType)
                                {
                                    constructor_declaration.Parameters[i].AlternateDataTypes.Add(cs_constructor_declaration_clone.Parameters[i].TypeInfo.DataType);
                                    cs_constructor_declaration_clone.Parameters[i].AlternateDataTypes.Add(constructor_declaration.Parameters[i].TypeInfo.DataType);
                                }
                            }
                        }

                        if (anything_changed)
                        {
                            constructor_declaration.MarkParametersChanged();
                            cs_constructor_declaration_clone.MarkParametersChanged();
                        }
                    }
                }
            }
        }
    }

    // returns 'true' if the argument expression can be passed for the specified parameter
    private static bool IsArgumentCompatible(string arg_expression, global::Parameter parameter)
    {
        // An empty argument or an empty parameter type name is never compatible.
        if (arg_expression.Length == 0 || parameter.TypeName.Length == 0)
            return false;

        // For a delegate-typed parameter, an argument whose text is a method name known to
        // DeclarationRegistry is accepted before any type parsing.
        if (parameter.TypeInfo != null && parameter.TypeInfo.IsDelegate && global::DeclarationRegistry.Instance.ContainsMethod(arg_expression))
            return true;

        // remove a leading 'out', 'ref', or 'in' modifier
        bool arg_expression_is_out = false;
        // Only an 'out' prefix is remembered, for the inline-declaration check further down.
        if (global::StringUtility.StartsWith(arg_expression, "out "))
        {
            arg_expression_is_out = true;
            arg_expression = arg_expression.Substring("out ".Length);
        }
        else if (global::StringUtility.StartsWith(arg_expression, "ref "))
        {
            arg_expression = arg_expression.Substring("ref ".Length);
        }
        else if (global::StringUtility.StartsWith(arg_expression, "in "))
        {
            arg_expression = arg_expression.Substring("in ".Length);
        }

        if (arg_expression == global::Keywords.Null)
        {
            // null can't be passed for a value type parameter
            if (parameter.GenericPart.Length == 0 && parameter.ArraySuffix.Length == 0 && parameter.TypeInfo.DataType != global::DataType.None)
            {
                if (parameter.TypeInfo.DataType == global::DataType.Boolean)
                {
                    return false;
                }
                else if (parameter.TypeInfo.DataType == global::DataType.Char)
                {
                    return false;
                }
                else if (parameter.TypeInfo.DataType == global::DataType.IntPtr)
                {
                    return false;
                }
                else if (parameter.TypeInfo.DataType == global::DataType.UIntPtr)
                {
                    return false;
                }
                else if (parameter.TypeInfo.DataType == global::DataType.Date)
                {
                    return false;
                }
                else if (global::TypeUtility.IsNumericType(parameter.TypeInfo.DataType))
                {
                    return false;
                }
            }

            return true;
        }

        string arg_expression_type_name;
        string arg_expression_generic_part;
        string arg_expression_array_suffix;
        // An 'out' argument that is more than a bare name is read as an inline declaration: the
        // text before the declared name is its type. For "out List<int> items", if the declared
        // name is "items", the type text is "List<int>".
        if (arg_expression_is_out && !global::DeclarationParser.IsSimpleIdentifier(arg_expression))
        {
            string arg_expression_declared_name = global::DeclarationParser.GetDeclaredName(arg_expression, -1);

            if (arg_expression_declared_name.Length > 0)
            {
                int delimiter_index = global::StringUtility.IndexOfWord(arg_expression, arg_expression_declared_name);

                string arg_expression_data_type_name = arg_expression.Substring(0, delimiter_index).Trim();

                // an implicitly typed 'out' variable matches any parameter type
                if (arg_expression_data_type_name == "var")
                    return true;

                global::TypeNameParser.SplitTypeName(arg_expression_data_type_name, out arg_expression_type_name, out arg_expression_generic_part, out arg_expression_array_suffix);
            }
            else
            {
                // An 'out' argument that is neither a bare name nor yields a declared name is
                // incompatible.
                return false;
            }
        }
        else
        {
            // Other arguments get their type from ParseTypeExpression. One it cannot type still
            // matches an Object parameter, and nothing else.
            global::TypeUtility.ParseTypeExpression(arg_expression, out arg_expression_type_name, out arg_expression_generic_part, out arg_expression_array_suffix, false, false);

            if (arg_expression_type_name.Length == 0)
            {
                if (parameter.TypeInfo.DataType == global::DataType.Object)
                    return true;

                return false;
            }
        }

        // Array shape must agree. A non-array argument fails an array parameter unless that
        // parameter is a params array, and an array argument never fits a non-array parameter.
        if (arg_expression_array_suffix.Length == 0 && parameter.ArraySuffix.Length > 0 && !parameter.IsParamArray)
        {
            return false;
        }

        if (arg_expression_array_suffix.Length > 0 && parameter.ArraySuffix.Length == 0)
        {
            return false;
        }

        // Generic shape must agree too, with one exception. A plain argument fits a parameter
        // whose type name IsNullableType accepts when its first generic argument equals the
        // argument's type name.
        if (arg_expression_generic_part.Length == 0 && parameter.GenericPart.Length > 0)
        {
            if (global::TypeUtility.IsNullableType(parameter.TypeName) && global::GenericTypeUtility.GetArgument(parameter.GenericPart, 0) == arg_expression_type_name)
                return true;

            return false;
        }

        if (arg_expression_generic_part.Length > 0 && parameter.GenericPart.Length == 0)
        {
            return false;
        }

        global::DataType parameter_data_type = parameter.TypeInfo.DataType;

        global::DataType arg_expression_data_type;

        // Array and generic argument types get DataType.None, so they skip the numeric rules and
        // go to the named-type comparison.
        if (arg_expression_array_suffix.Length > 0 || arg_expression_generic_part.Length > 0)
        {
            arg_expression_data_type = global::DataType.None;
        }
        else
        {
            arg_expression_data_type = global::TypeUtility.GetDataType(arg_expression_type_name);
        }

        // When both DataTypes are known, an exact match is accepted. Otherwise, numeric
        // conversions are refused whenever AlternateDataTypes, the types other overloads take at
        // this position, holds a closer target.
        if (arg_expression_data_type != global::DataType.None && parameter_data_type != global::DataType.None)
        {
            if (arg_expression_data_type == parameter_data_type)
                return true;

            if (global::TypeUtility.IsIntegral(parameter_data_type))
            {
                if (global::TypeUtility.IsIntegral(arg_expression_data_type))
                {
                    // For example, take a long parameter with Int among its alternates: a short
                    // argument that converts implicitly to int is refused here, leaving it to the
                    // int overload.
                    if (IsBestIntegralConversion(arg_expression_data_type, parameter_data_type, parameter.AlternateDataTypes))
                        return true;
                }
                else if (arg_expression_data_type == global::DataType.Char) // can't use char as argument for "int" type param if there's an overload that accepts "char"
                {
                    // A char argument is judged as if it were an unsigned short, and only when no
                    // alternate takes char itself.
                    if (!ContainsDataType(global::DataType.Char, parameter.AlternateDataTypes) && IsBestIntegralConversion(global::DataType.UnsignedShort, parameter_data_type, parameter.AlternateDataTypes))
                        return true;
                }
            }
            else if (parameter_data_type == global::DataType.Float)
            {
                if (global::TypeUtility.IsIntegral(arg_expression_data_type))
                {
                    // can't use integral types as arguments for "float" type param if there's an integral overload they convert to
                    if (!HasWideningIntegralOverload(arg_expression_data_type, parameter.AlternateDataTypes))
                        return true;
                }
                else if (arg_expression_data_type == global::DataType.Char) // can't use char as argument for "float" type param if there's an overload that accepts "char" or a wider integral type
                {
                    // Here the wide integral check ignores the argument and refuses char whenever
                    // any alternate is unsigned short or a wider integral type.
                    if (!ContainsDataType(global::DataType.Char, parameter.AlternateDataTypes) && !HasWideIntegralOverload(parameter.AlternateDataTypes))
                        return true;
                }
            }
            else if (parameter_data_type == global::DataType.Double)
            {
                if (global::TypeUtility.IsIntegral(arg_expression_data_type))
                {
                    // can't use integral types as arguments for "double" type param if there's an integral or "float" overload
                    if (!HasWideningIntegralOverload(arg_expression_data_type, parameter.AlternateDataTypes) && !ContainsDataType(global::DataType.Float, parameter.AlternateDataTypes))
                        return true;
                }
                else if (arg_expression_data_type == global::DataType.Float)
                {
                    // A float argument passes to a double parameter unless an alternate accepts
                    // float exactly.
                    if (!ContainsDataType(global::DataType.Float, parameter.AlternateDataTypes))
                        return true;
                }
                else if (arg_expression_data_type == global::DataType.Char) // can't use char as argument for "double" type param if there's an overload that accepts "char", a wider integral type, or "float"
                {
                    if (!ContainsDataType(global::DataType.Char, parameter.AlternateDataTypes) && !HasWideIntegralOverload(parameter.AlternateDataTypes) && !ContainsDataType(global::DataType.Float, parameter.AlternateDataTypes))
                        return true;
                }
            }
            else if (parameter_data_type == global::DataType.Object)
            {
                if (global::TypeUtility.IsIntegral(arg_expression_data_type))
                {
                    // For an Object parameter, numeric arguments are refused when an integral,
                    // float or double alternate would take them.
                    if (!HasWideningIntegralOverload(arg_expression_data_type, parameter.AlternateDataTypes) && !ContainsDataType(global::DataType.Float, parameter.AlternateDataTypes) && !ContainsDataType(global::DataType.Double, parameter.AlternateDataTypes))
                        return true;
                }
                else if (arg_expression_data_type == global::DataType.Float)
                {
                    if (!ContainsDataType(global::DataType.Float, parameter.AlternateDataTypes) && !ContainsDataType(global::DataType.Double, parameter.AlternateDataTypes))
                        return true;
                }
                else if (arg_expression_data_type == global::DataType.Double)
                {
                    if (!ContainsDataType(global::DataType.Double, parameter.AlternateDataTypes))
                        return true;
                }
                else if (arg_expression_data_type == global::DataType.Char)
                {
                    if (!ContainsDataType(global::DataType.Char, parameter.AlternateDataTypes) && !HasWideIntegralOverload(parameter.AlternateDataTypes) && !ContainsDataType(global::DataType.Float, parameter.AlternateDataTypes) && !ContainsDataType(global::DataType.Double, parameter.AlternateDataTypes))
                        return true;
                }
                else
                {
                    // Any other known DataType reaches Object only when no alternate has exactly
                    // that DataType.
                    if (!ContainsDataType(arg_expression_data_type, parameter.AlternateDataTypes))
                        return true;
                }
            }
        }
        // an expression without a known data type matches an "object" parameter, or a parameter of the same or a related type
        else if (arg_expression_data_type == global::DataType.None)
        {
            // An Object parameter accepts any argument whose DataType is unknown.
            if (parameter_data_type == global::DataType.Object)
                return true;
            else if (parameter_data_type == global::DataType.None)
            {
                // Names of equal length must be identical. With different lengths, the shorter may
                // be a qualified form of the longer per IsQualifiedFormOf, or equal the longer
                // one's unqualified name when it contains a dot. For example, "List" against
                // "System.Collections.Generic.List" matches through the unqualified tail.
                if (arg_expression_type_name.Length == parameter.TypeName.Length)
                {
                    if (arg_expression_type_name == parameter.TypeName)
                        return true;
                }
                else if (arg_expression_type_name.Length < parameter.TypeName.Length)
                {
                    if (global::TypeUtility.IsQualifiedFormOf(arg_expression_type_name, parameter.TypeName))
                        return true;

                    if (parameter.TypeName.IndexOf('.') > -1 && global::TypeNameParser.GetUnqualifiedName(parameter.TypeName) == arg_expression_type_name)
                        return true;
                }
                else if (arg_expression_type_name.Length > parameter.TypeName.Length)
                {
                    if (global::TypeUtility.IsQualifiedFormOf(parameter.TypeName, arg_expression_type_name))
                        return true;

                    if (arg_expression_type_name.IndexOf('.') > -1 && global::TypeNameParser.GetUnqualifiedName(arg_expression_type_name) == parameter.TypeName)
                        return true;
                }


                // Generic argument counts, zero without a generic part, select the right arity in
                // the lookups below.
                int arg_generic_count;
                int param_generic_count;

                if (arg_expression_generic_part.Length > 0)
                    arg_generic_count = global::GenericTypeUtility.CountArguments(arg_expression_generic_part);
                else
                    arg_generic_count = 0;

                if (parameter.GenericPart.Length > 0)
                    param_generic_count = global::GenericTypeUtility.CountArguments(parameter.GenericPart);
                else
                    param_generic_count = 0;

                bool isEnum;
                // Enums are looked up before other registry types. When the argument is an enum,
                // the parameter is only looked up as an enum, so an enum argument never matches a
                // non-enum registry type.
                global::TypeDefinition type_context = global::TypeRegistry.Instance.FindEnum(arg_expression_type_name, arg_generic_count);
                if (type_context == null)
                {
                    isEnum = false;
                    type_context = global::TypeRegistry.Instance.FindType(arg_expression_type_name, arg_generic_count);
                }
                else
                    isEnum = true;

                if (type_context != null)
                {
                    global::TypeDefinition param_type_context = global::TypeRegistry.Instance.FindEnum(parameter.TypeName, param_generic_count);
                    if (param_type_context == null && !isEnum)
                        param_type_context = global::TypeRegistry.Instance.FindType(parameter.TypeName, param_generic_count);

                    if (param_type_context != null)
                    {
                        // Accepted only for the same full name, the direct base type (one level
                        // only), or a directly listed interface.
                        if (type_context.FullName == param_type_context.FullName)
                            return true;

                        if (type_context.BaseType != null && type_context.BaseType.FullName == param_type_context.FullName)
                            return true;

                        // check the implemented interfaces
                        if (type_context.Interfaces != null)
                        {
                            foreach (global::InterfaceDefinition type_interface in type_context.Interfaces)
                            {
                                if (type_interface.FullName == param_type_context.FullName)
                                    return true;
                            }
                        }
                    }

                    // Once the argument type is found in the registry, a miss here is final; class
                    // declarations are not consulted.
                    return false;
                }
                else // otherwise, try the class declarations
                {
                    // An argument type found in neither registry nor declarations falls through to
                    // the final false.
                    var class_declaration = global::DeclarationRegistry.Instance.FindClass(arg_expression_type_name, arg_generic_count);
                    if (class_declaration != null)
                    {
                        var param_class_declaration = global::DeclarationRegistry.Instance.FindClass(parameter.TypeName, param_generic_count);

                        global::TypeDefinition param_type_context;
                        if (param_class_declaration != null)
                        {
                            // Declaration base types and interfaces are compared by Name against
                            // the parameter's FullName. The base class's own interfaces are also
                            // checked, one level up.
                            if (class_declaration.FullName == param_class_declaration.FullName)
                                return true;

                            if (class_declaration.BaseType != null)
                            {
                                if (class_declaration.BaseType.Name == param_class_declaration.FullName)
                                    return true;

                                var base_class_declaration = global::DeclarationRegistry.Instance.FindClass(class_declaration.BaseType.Name, class_declaration.BaseType.GenericArgumentCount);
                                if (base_class_declaration != null)
                                {
                                    foreach (var base_interface in base_class_declaration.Interfaces)
                                    {
                                        if (base_interface.Name == param_class_declaration.FullName)
                                            return true;
                                    }
                                }
                            }

                            if (class_declaration.Interfaces != null)
                            {
                                foreach (var class_interface in class_declaration.Interfaces)
                                {
                                    if (class_interface.Name == param_class_declaration.FullName)
                                        return true;
                                }
                            }

                            return false;
                        }
                        else
                        {
                            // When the parameter type is not a declared class, it is looked up in
                            // the registry, and the argument class's direct base and interfaces
                            // are compared by name with its FullName.
                            param_type_context = global::TypeRegistry.Instance.FindEnum(parameter.TypeName, param_generic_count);
                            if (param_type_context == null)
                                param_type_context = global::TypeRegistry.Instance.FindType(parameter.TypeName, param_generic_count);

                            // check the base type and the implemented interfaces
                            if (param_type_context != null)
                            {
                                if (class_declaration.BaseType != null && class_declaration.BaseType.Name == param_type_context.FullName)
                                    return true;

                                if (class_declaration.Interfaces != null)
                                {
                                    foreach (var class_interface in class_declaration.Interfaces)
                                    {
                                        if (class_interface.Name == param_type_context.FullName)
                                            return true;
                                    }
                                }
                            }

                            return false;
                        }
                    }
                }
            }
        }


        // Known but unrelated types, and every case not accepted above, are incompatible.
        return false;
    }

    // returns 'true' if the overload data types contain the specified data type
    private static bool ContainsDataType(global::DataType arg_expression_data_type, global::System.Collections.Generic.HashSet<global::DataType> overload_data_types)
    {
        // A null set contains nothing, so the result is false.
        if (overload_data_types != null)
        {
            foreach (global::DataType type in overload_data_types)
            {
                if (type == arg_expression_data_type)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // returns 'true' if there's an overload taking an integral type wider than a byte
    private static bool HasWideIntegralOverload(global::System.Collections.Generic.HashSet<global::DataType> overload_data_types)
    {
        if (overload_data_types != null)
        {
            foreach (global::DataType type in overload_data_types)
            {
                // Only these five DataTypes count. Any other, or a null set, gives false.
                if (type == global::DataType.UnsignedShort || type == global::DataType.Int || type == global::DataType.UnsignedInt || type == global::DataType.Long || type == global::DataType.UnsignedLong)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // returns 'true' if there's an integral overload that the argument data type converts to
    private static bool HasWideningIntegralOverload(global::DataType arg_expression_data_type, global::System.Collections.Generic.HashSet<global::DataType> overload_data_types)
    {
        if (overload_data_types != null)
        {
            foreach (global::DataType type in overload_data_types)
            {
                // For example, an int argument with alternates {Long} returns true when int
                // converts implicitly to long.
                if (global::TypeUtility.IsIntegral(type) && global::TypeUtility.CanConvertImplicitly(arg_expression_data_type, type))
                {
                    return true;
                }
            }
        }

        return false;
    }

    // returns 'true' if the argument data type converts to the parameter data type and no other overload is a closer match
    private static bool IsBestIntegralConversion(global::DataType arg_expression_data_type, global::DataType parameter_data_type, global::System.Collections.Generic.HashSet<global::DataType> overload_data_types)
    {
        // An argument that cannot convert implicitly to the parameter type is refused outright.
        if (global::TypeUtility.CanConvertImplicitly(arg_expression_data_type, parameter_data_type))
        {
            if (overload_data_types != null)
            {
                // An alternate is closer when it is integral, GetWiderType of it and the parameter
                // returns the parameter's type, and the argument converts to it. For example, a
                // short argument for a long parameter with Int among the alternates is refused.
                foreach (global::DataType type in overload_data_types)
                {
                    if (global::TypeUtility.IsIntegral(type) && global::TypeUtility.GetWiderType(type, parameter_data_type) == parameter_data_type && global::TypeUtility.CanConvertImplicitly(arg_expression_data_type, type))
                    {
                        // another overload can be matched with a smaller conversion, so this overload is not compatible
                        return false;
                    }
                }
            }

            return true;
        }

        return false;
    }

    // returns 'true' if the arguments don't match the method signature
    public static bool ArgumentsMismatch(global::System.Collections.Generic.List<string> arguments, global::MethodSignature signature, global::System.Collections.Generic.IReadOnlyList<global::Parameter> method_group_parameters)
    {
        int arg_exprs_count = arguments.Count;

        // If the number of args doesn't match, check to see
        // if there are optional parameters and, if so, make
        // sure there's enough args to match the required ones.
        // If there are too many args, there is no match.
        if (signature.HasParamArray)
        {
            // With a params array, only the minimum count is enforced; any number of extra
            // arguments is allowed.
            if (arg_exprs_count < signature.MinimumArgumentCount)
                return true;
        }
        else
        {
            if (arg_exprs_count > signature.MaximumArgumentCount)
                return true;

            // Without a params array, the count must fall within the range from minimum to
            // maximum, inclusive.
            if (arg_exprs_count < signature.MinimumArgumentCount)
                return true;
        }

        for (int i = 0; i < arg_exprs_count; i++)
        {
            if (signature.HasParamArray)
            {
                // With a params array, arguments at or past MaximumArgumentCount are not
                // type-checked; with a maximum of 2 and 4 arguments, only the first two are
                // checked.
                if (i >= signature.MaximumArgumentCount)
                    break;
            }

            string arg_expr_trimmed = arguments[i].Trim();

            // Blank arguments are not checked and count as matching.
            if (arg_expr_trimmed.Length > 0)
            {
                // Arguments and parameters are paired by index, so method_group_parameters must
                // hold an entry for each argument checked.
                if (!IsArgumentCompatible(arg_expr_trimmed, method_group_parameters[i]))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
