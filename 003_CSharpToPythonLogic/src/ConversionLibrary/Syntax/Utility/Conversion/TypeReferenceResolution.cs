/// <summary>
/// Works out, from a TypeDescriptor and the text of the expression that references it, the type
/// name, generic argument text and array suffix the expression yields, and looks up member
/// definitions for an identifier. TryResolveTypeParts passes the descriptor's parts, plus either
/// the expression's qualifier or its base name, through GenericTypeUtility.ResolveTypeParameters.
/// TryGetTypeParts counts the trailing index groups on the expression and then peels array ranks,
/// opens generic arguments, or asks the descriptor's indexer and overloads, recursing into the
/// element type when indexing goes past the array ranks. FindMembers either calls MemberLookup
/// directly or first expands the identifier into candidates, depending on a flag on
/// ConversionContext.Instance. The class keeps no state of its own.
/// </summary>
internal static class TypeReferenceResolution
{
    // resolves the type name, generic part, and array suffix of a type from the expression it's referenced in
    public static bool TryResolveTypeParts(global::TypeDescriptor descriptor, string obj_ref_expr, out string type_name, out string generic_part, out string array_suffix, bool allow_partial = false)
    {
        // Only descriptors that resolve from an identifier or a qualifier are handled here; any
        // other descriptor falls through to the empty outputs and false.
        if (descriptor.Resolution.ResolvesFromIdentifier || descriptor.Resolution.ResolvesFromQualifier)
        {
            string reference_identifier = "";
            string other_info = "";
            // The qualifier wins when qualifier resolution applies and the expression has a dot.
            // With no dot, the identifier path is used if allowed. Otherwise both strings stay
            // empty and the resolver is still called with them.
            if (descriptor.Resolution.ResolvesFromQualifier && obj_ref_expr.IndexOf('.') > -1)
            {
                other_info = global::TypeNameParser.GetQualifier(obj_ref_expr);
            }
            else if (descriptor.Resolution.ResolvesFromIdentifier)
            {
                reference_identifier = global::GenericTypeUtility.GetBaseName(obj_ref_expr);
            }

            // The descriptor's own parts are the starting values. ResolveTypeParameters may
            // rewrite them through ref, and they reach the outputs only when it returns true.
            string reference_data = descriptor.TypeName;
            string reference_str = descriptor.GenericPart;
            string absoprefix = descriptor.ArraySuffix;
            if (global::GenericTypeUtility.ResolveTypeParameters(reference_identifier, descriptor.Resolution, other_info, ref reference_data, ref reference_str, ref absoprefix, allow_partial))
            {
                type_name = reference_data;
                generic_part = reference_str;
                array_suffix = absoprefix;

                return true;
            }
        }

        type_name = "";
        generic_part = "";
        array_suffix = "";

        return false;
    }

    // gets the type name, generic part, and array suffix of the type produced by the expression
    public static bool TryGetTypeParts(global::TypeDescriptor descriptor, string obj_ref_expr, bool allow_inference, out string type_name, out string generic_part, out string array_suffix, bool strict = false)
    {
        // Number of index groups applied at the end of the expression; an expression that does not
        // end with ']' counts as one.
        int param_required = 1;

        if (obj_ref_expr.EndsWith(']'))
        {
            int par_bracket_index = global::BracketUtility.FindStartOfTrailingBrackets(obj_ref_expr, obj_ref_expr.Length - 1);
            if (par_bracket_index > -1)
            {
                string other_info = obj_ref_expr.Substring(par_bracket_index);
                // Groups are counted by their "][" joins, so "x[0][1]" gives 2, while "m[i, j]"
                // gives 1.
                param_required = 1 + global::TextUtility.CountOccurrences(other_info, "][");
            }
        }

        if (descriptor.ArraySuffix.Length > 0)
        {
            // Ranks are counted the same way: "[][]" gives 2, and "[,]" gives 1.
            int member_required = 1 + global::TextUtility.CountOccurrences(descriptor.ArraySuffix, "][");

            // When more groups are applied than the array has ranks, the extra groups index into
            // the element. For example, "a[0][1]" on a one-rank suffix gives 2 > 1, so the loop
            // strips "[1]" and the recursion resolves "a[0]" against ElementType with inference
            // allowed.
            if (param_required > member_required)
            {
                string test_str = obj_ref_expr;
                bool success = true;
                for (int i = 1; i <= member_required; i++)
                {
                    int end = test_str.Length - 1; // -1 because it starts with the last "]"
                    int open_prefix = global::BracketUtility.FindMatchingOpen(test_str, end);
                    // A group with no matching open bracket abandons the recursion.
                    if (open_prefix == -1)
                    {
                        success = false;
                        break;
                    }
                    test_str = test_str.Substring(0, open_prefix).TrimEnd();
                }

                if (success && TryGetTypeParts(descriptor.ElementType, test_str, true, out type_name, out generic_part, out array_suffix, strict))
                {
                    return true;
                }
            }

            // Without recursion, or when it fails, the result is the descriptor's name and generic
            // part with the array suffix dropped. This still returns true, even when fewer groups
            // than ranks were applied.
            type_name = descriptor.TypeName;
            generic_part = descriptor.GenericPart;
            array_suffix = "";

            return true;
        }
        else if (descriptor.GenericPart.Length > 0)
        {
            // For a generic descriptor, the indexed result is read from the text inside its
            // generic argument list; empty inner text falls through to false.
            string reference_str = global::GenericTypeUtility.GetInnerText(descriptor.GenericPart);

            if (reference_str.Length > 0)
            {
                try
                {
                    if (param_required == 1)
                    {
                        global::TypeNameParser.SplitTypeName(reference_str, out type_name, out generic_part, out array_suffix);
                    }
                    else // need to dig into the brackets to get to the type
                    {

                        type_name = "";
                        generic_part = "";
                        array_suffix = "";

                        // Each extra index group descends one level. An array suffix is dropped as
                        // a whole, a generic part is opened to its inner text, and the loop stops
                        // early when the current type has neither, keeping the last split.
                        string test_str = reference_str;

                        for (int i = 1; i <= param_required; i++)
                        {
                            global::TypeNameParser.SplitTypeName(test_str, out type_name, out generic_part, out array_suffix);

                            if (i < param_required)
                            {
                                if (array_suffix.Length > 0)
                                    test_str = type_name + generic_part;
                                else if (generic_part.Length > 0)
                                    test_str = global::GenericTypeUtility.GetInnerText(generic_part);
                                else
                                    break;
                            }
                        }
                    }

                    return true;
                }
                catch
                {
                    // If splitting throws, the raw inner text becomes the type name and the call
                    // still succeeds.
                    type_name = reference_str;
                    generic_part = "";
                    array_suffix = "";

                    return true;
                }
            }
        }
        else if (allow_inference && descriptor.IsInferred)
        {
            // The text inside the final bracket or parenthesis pair is taken as the argument list.
            // An expression ending in neither, or an empty pair such as "()", leaves it empty, and
            // no inference is made.
            string args_end;

            bool isCollector = false;

            if (obj_ref_expr.EndsWith(']'))
            {
                int open_bracket_index = global::BracketUtility.FindMatchingOpen(obj_ref_expr, obj_ref_expr.Length - 1);
                args_end = global::BracketUtility.GetTextBetween(obj_ref_expr, open_bracket_index, obj_ref_expr.Length - 1);

                // Marks chained indexing such as "a[0][1]", where the final group directly follows
                // another bracket group.
                if (open_bracket_index > 0 && obj_ref_expr[open_bracket_index - 1] == ']')
                    isCollector = true;
            }
            else if (obj_ref_expr.EndsWith(')'))
            {
                int open_paren_index = global::BracketUtility.FindMatchingOpen(obj_ref_expr, obj_ref_expr.Length - 1);
                args_end = global::BracketUtility.GetTextBetween(obj_ref_expr, open_paren_index, obj_ref_expr.Length - 1);
            }
            else
            {
                args_end = "";
            }

            if (args_end.Length > 0)
            {
                if (descriptor.TryGetIndexedType(isCollector, out type_name, out generic_part, out array_suffix))
                {
                    return true;
                }

                // Otherwise the argument count picks the first overload, in list order, whose
                // AcceptsArgumentCount accepts it, and its ResultTypeName is split into the
                // outputs.
                var args = global::TextUtility.SplitOutsideBrackets(args_end, ',', false);

                if (descriptor.Overloads != null)
                {
                    foreach (global::OverloadInfo overload in descriptor.Overloads)
                    {
                        if (overload.AcceptsArgumentCount(args.Count))
                        {
                            string overload_type_name, overload_generic_part, overload_array_suffix;
                            global::TypeNameParser.SplitTypeName(overload.ResultTypeName, out overload_type_name, out overload_generic_part, out overload_array_suffix);

                            type_name = overload_type_name;
                            generic_part = overload_generic_part;
                            array_suffix = overload_array_suffix;

                            return true;
                        }
                    }
                }
            }
        }

        type_name = "";
        generic_part = "";
        array_suffix = "";

        return false;
    }

    public static global::System.Collections.Generic.IReadOnlyList<global::MemberDefinition> FindMembers(string member_identifier, string other_info, global::TypeReference referencing_parent)
    {
        if (global::ConversionContext.Instance.UseDirectLookup)
        {
            return global::MemberLookup.Find(member_identifier, other_info, referencing_parent);
        }
        else
        {
            // Without direct lookup, the identifier is first expanded into candidate identifiers
            // from GenericResolver.
            global::System.Collections.Generic.IReadOnlyList<string> acknowledged_generic_indicators = global::GenericResolver.GetCandidateIdentifiers(member_identifier, other_info);

            if (acknowledged_generic_indicators.Count > 0)
            {
                global::System.Collections.Generic.List<global::MemberDefinition> acknowledged_generic_indicator_members = new global::System.Collections.Generic.List<global::MemberDefinition>();
                foreach (string acknowledged_generic_identifier in acknowledged_generic_indicators)
                {
                    // A candidate such as "Foo<int>" is looked up as "Foo" with "<int>" as the
                    // other info. A candidate that ends with '>' but has no '<' is skipped.
                    if (acknowledged_generic_identifier.EndsWith('>'))
                    {
                        int open_index = acknowledged_generic_identifier.IndexOf('<');
                        if (open_index > -1)
                        {
                            string actual_member_identifier = acknowledged_generic_identifier.Substring(0, open_index).TrimEnd();
                            string actual_other_info = acknowledged_generic_identifier.Substring(open_index);

                            acknowledged_generic_indicator_members.AddRange(global::MemberLookup.Find(actual_member_identifier, actual_other_info, referencing_parent) ?? global::System.Array.Empty<global::MemberDefinition>());
                        }
                    }
                    else
                    {
                        acknowledged_generic_indicator_members.AddRange(global::MemberLookup.Find(acknowledged_generic_identifier, "", referencing_parent) ?? global::System.Array.Empty<global::MemberDefinition>());
                    }
                }

                // When candidates exist but none yields members, null is returned and the direct
                // lookup below is not tried.
                return acknowledged_generic_indicator_members.Count > 0 ? acknowledged_generic_indicator_members : null;
            }

            // Only reached when there are no candidates; the original identifier and info are used
            // unchanged.
            return global::MemberLookup.Find(member_identifier, other_info, referencing_parent);
        }
    }
}
