/*
 * Looks up replacement signatures for types and members in the shared
 * ConverterOptions.MemberReplacements dictionary and applies them to converted text. One kind of
 * lookup scans a caller-supplied dictionary for a member that an entry's own check accepts.
 * Another searches the shared dictionary by name and argument count. A third matches a call's
 * argument types, or a generic object's type arguments, against the argument list encoded in each
 * dictionary key. The Apply methods walk every key and hand the text to each entry by reference,
 * so every entry sees the text as earlier entries left it. TryApplyCallSignature takes a list
 * returned by those lookups and reports the first entry whose rewrite succeeds.
 */
using CSharpToPythonLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace CSharpToPythonLogic
{
    public static partial class MethodSignatureLookup
    {
        public const string InstanceKeyword = "instance";
        public const string NameManglePostfix = "ConverterNameManglePostfix";

        /// <summary>
        /// Removes every occurrence of NameManglePostfix from the text in place; text without it
        /// comes back unchanged.
        /// </summary>
        public static void RemoveNameManglePostfix(ref string text)
        {
            text = text.Replace(NameManglePostfix, "");
        }
        /// <summary>
        /// Looks only at the list stored under typeName and returns true at the first entry whose
        /// _g415 check accepts the member; an unknown typeName or an empty list gives false.
        /// </summary>
        public static bool HasMatchingSignature(Dictionary<string, List<MemberReplacement>> signaturesByType, string typeName, string memberName, bool firstOption, bool secondOption, bool thirdOption, int argumentCount)
        {
            List<MemberReplacement> cSkeleton_methodsList;
            if (signaturesByType.TryGetValue(typeName, out cSkeleton_methodsList))
            {
                foreach (MemberReplacement cSkeleton_m in cSkeleton_methodsList)
                {
                    // The options reach _g415 reordered: thirdOption comes before firstOption and
                    // secondOption, so the parameter order here differs from the callee's.
                    if (cSkeleton_m._g415(memberName, thirdOption, firstOption, secondOption, argumentCount))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Searches the shared dictionary, and only the list under a key equal to typeName, for the
        /// first entry that meets four conditions: the first flag is set, _g400 is clear, _g403
        /// equals argumentCount and _g399 equals memberName. A null dictionary or no such entry
        /// gives null.
        /// </summary>
        public static MemberReplacement FindSignature(string typeName, int argumentCount, string memberName)
        {
            if (ConverterOptions.MemberReplacements != null)
            {
                foreach (string cSkeleton_typeName in ConverterOptions.MemberReplacements.Keys)
                {
                    if (cSkeleton_typeName == typeName)
                    {
                        foreach (MemberReplacement cSkeleton_sig in ConverterOptions.MemberReplacements[cSkeleton_typeName])
                        {
                            if (cSkeleton_sig.Copyright_LorriVik_g401 && !cSkeleton_sig._g400 && cSkeleton_sig._g403 == argumentCount && cSkeleton_sig._g399 == memberName)
                            {
                                return cSkeleton_sig;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Passes no generic object, so only the argument-type pass of FindSignaturesForObject can
        /// match.
        /// </summary>
        public static IReadOnlyList<MemberReplacement> FindSignatures(string typeName, string argumentTypes)
        {
            return FindSignaturesForObject(typeName, argumentTypes, null);
        }
        /// <summary>
        /// Returns the whole replacement list of the first key, in enumeration order, that matches
        /// in either pass, so when several keys could match the one met first wins. Each key is
        /// split into a base name, a member name and an argument-type list; the member name is not
        /// compared here.
        /// </summary>
        internal static IReadOnlyList<MemberReplacement> FindSignaturesForObject(string typeName, string argumentTypes, GenericCallTarget genericObject)
        {
            List<string> cSkeleton_callArgTypes = TypeAndMemberReplacements.SplitTypeList(argumentTypes);
            List<string> cSkeleton_callTypeArgs;
            if (genericObject != null)
            {
                // These type arguments are compared in the second pass against the same key
                // argument list that the call arguments meet in the first.
                cSkeleton_callTypeArgs = TypeAndMemberReplacements.SplitTypeList(genericObject.TypeArguments);
            }
            else
            {
                cSkeleton_callTypeArgs = null;
            }
            foreach (string cSkeleton_typeName in ConverterOptions.MemberReplacements.Keys)
            {
                string cSkeleton_base, cSkeleton_mName;
                List<string> cSkeleton_sigArgTypes;
                TypeAndMemberReplacements.SplitSignatureKey(cSkeleton_typeName, out cSkeleton_base, out cSkeleton_mName, out cSkeleton_sigArgTypes);
                // The first pass runs only for keys whose base name the ExpressionTypeInference
                // name check accepts against typeName.
                if (ExpressionTypeInference.Copyright_LorriVik_g2141(typeName, cSkeleton_base))
                {
                    // 1. Method call arguments match the signature
                    bool cSkeleton_mismatch = false;
                    // Exactly one side null is a mismatch, while both null counts as a match
                    // without comparing anything, so a key with no argument list matches a call
                    // whose split list is null.
                    if (cSkeleton_sigArgTypes == null && cSkeleton_callArgTypes != null)
                    {
                        cSkeleton_mismatch = true;
                    }
                    else if (cSkeleton_sigArgTypes != null && cSkeleton_callArgTypes == null)
                    {
                        cSkeleton_mismatch = true;
                    }
                    else if (cSkeleton_sigArgTypes != null && cSkeleton_callArgTypes != null)
                    {
                        if (cSkeleton_sigArgTypes.Count == cSkeleton_callArgTypes.Count)
                        {
                            for (int cSkeleton_k = 0; cSkeleton_k < cSkeleton_sigArgTypes.Count; cSkeleton_k++)
                            {
                                string cSkeleton_sigArg = cSkeleton_sigArgTypes[cSkeleton_k].Trim();
                                string cSkeleton_callArg = cSkeleton_callArgTypes[cSkeleton_k].Trim();
                                // A '?' in the key matches any argument, and identical text
                                // matches directly; otherwise both names go through the
                                // ExpressionTypeInference DataType mapping and must agree. With
                                // key 'int, ?' and call 'int, string', position 0 matches by text
                                // and position 1 by the wildcard, so the key is taken.
                                if (cSkeleton_sigArg != "?" && cSkeleton_callArg != cSkeleton_sigArg)
                                {
                                    DataType cSkeleton_callEnum = ExpressionTypeInference.Copyright_LorriVik_g2101(cSkeleton_callArg);
                                    DataType cSkeleton_sigEnum = ExpressionTypeInference.Copyright_LorriVik_g2101(cSkeleton_sigArg);
                                    // A call type that maps to DataType.Empty never matches, even
                                    // when the key's type maps to Empty as well.
                                    if (cSkeleton_callEnum == DataType.Empty || cSkeleton_callEnum != cSkeleton_sigEnum)
                                    {
                                        cSkeleton_mismatch = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Lists of different length never match; no optional-argument or
                            // params handling is done here.
                            cSkeleton_mismatch = true;
                        }
                    }

                    if (!cSkeleton_mismatch)
                    {
                        return ConverterOptions.MemberReplacements[cSkeleton_typeName];
                    }
                }
                
                // 2. Generic type parameters (TypeArgs) match the signature
                if (genericObject != null && genericObject.BaseName == cSkeleton_base)
                {
                    // This pass is reached for every key, including ones whose base failed the
                    // name check. It needs the generic object's BaseName to equal the key's base
                    // exactly, then applies the same null, wildcard and DataType rules to the
                    // object's type arguments.
                    bool cSkeleton_mismatchTypeArgs = false;
                    if (cSkeleton_sigArgTypes == null && cSkeleton_callTypeArgs != null)
                    {
                        cSkeleton_mismatchTypeArgs = true;
                    }
                    else if (cSkeleton_sigArgTypes != null && cSkeleton_callTypeArgs == null)
                    {
                        cSkeleton_mismatchTypeArgs = true;
                    }
                    else if (cSkeleton_sigArgTypes != null && cSkeleton_callTypeArgs != null)
                    {
                        if (cSkeleton_sigArgTypes.Count == cSkeleton_callTypeArgs.Count)
                        {
                            for (int cSkeleton_k = 0; cSkeleton_k < cSkeleton_sigArgTypes.Count; cSkeleton_k++)
                            {
                                string cSkeleton_sigArg = cSkeleton_sigArgTypes[cSkeleton_k].Trim();
                                string cSkeleton_callArg = cSkeleton_callTypeArgs[cSkeleton_k].Trim();
                                if (cSkeleton_sigArg != "?" && cSkeleton_callArg != cSkeleton_sigArg)
                                {
                                    DataType cSkeleton_callEnum = ExpressionTypeInference.Copyright_LorriVik_g2101(cSkeleton_callArg);
                                    DataType cSkeleton_sigEnum = ExpressionTypeInference.Copyright_LorriVik_g2101(cSkeleton_sigArg);
                                    if (cSkeleton_callEnum == DataType.Empty || cSkeleton_callEnum != cSkeleton_sigEnum)
                                    {
                                        cSkeleton_mismatchTypeArgs = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            cSkeleton_mismatchTypeArgs = true;
                        }
                    }

                    if (!cSkeleton_mismatchTypeArgs)
                    {
                        return ConverterOptions.MemberReplacements[cSkeleton_typeName];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Works like FindSignaturesForObject but tries each generic object in the list, skipping
        /// null ones, and ends with a fallback for bare container names when no key matched.
        /// </summary>
        internal static IReadOnlyList<MemberReplacement> FindSignaturesForObjects(string typeName, string argumentTypes, IReadOnlyList<GenericCallTarget> genericObjects)
        {
            List<string> cSkeleton_callArgTypes = TypeAndMemberReplacements.SplitTypeList(argumentTypes);
            foreach (string cSkeleton_typeName in ConverterOptions.MemberReplacements.Keys)
            {
                string cSkeleton_base, cSkeleton_mName;
                List<string> cSkeleton_sigArgTypes;
                TypeAndMemberReplacements.SplitSignatureKey(cSkeleton_typeName, out cSkeleton_base, out cSkeleton_mName, out cSkeleton_sigArgTypes);
                if (ExpressionTypeInference.Copyright_LorriVik_g2141(typeName, cSkeleton_base))
                {
                    // 1. Method call arguments match the signature
                    bool cSkeleton_mismatch = false;
                    if (cSkeleton_sigArgTypes == null && cSkeleton_callArgTypes != null)
                    {
                        cSkeleton_mismatch = true;
                    }
                    else if (cSkeleton_sigArgTypes != null && cSkeleton_callArgTypes == null)
                    {
                        cSkeleton_mismatch = true;
                    }
                    else if (cSkeleton_sigArgTypes != null && cSkeleton_callArgTypes != null)
                    {
                        if (cSkeleton_sigArgTypes.Count == cSkeleton_callArgTypes.Count)
                        {
                            for (int cSkeleton_k = 0; cSkeleton_k < cSkeleton_sigArgTypes.Count; cSkeleton_k++)
                            {
                                string cSkeleton_sigArg = cSkeleton_sigArgTypes[cSkeleton_k].Trim();
                                string cSkeleton_callArg = cSkeleton_callArgTypes[cSkeleton_k].Trim();
                                if (cSkeleton_sigArg != "?" && cSkeleton_callArg != cSkeleton_sigArg)
                                {
                                    DataType cSkeleton_callEnum = ExpressionTypeInference.Copyright_LorriVik_g2101(cSkeleton_callArg);
                                    DataType cSkeleton_sigEnum = ExpressionTypeInference.Copyright_LorriVik_g2101(cSkeleton_sigArg);
                                    if (cSkeleton_callEnum == DataType.Empty || cSkeleton_callEnum != cSkeleton_sigEnum)
                                    {
                                        cSkeleton_mismatch = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            cSkeleton_mismatch = true;
                        }
                    }

                    if (!cSkeleton_mismatch)
                    {
                        return ConverterOptions.MemberReplacements[cSkeleton_typeName];
                    }
                }

                // 2. Generic type parameters (TypeArgs) match the signature
                if (genericObjects != null)
                {
                    foreach (GenericCallTarget cSkeleton_obj in genericObjects)
                    {
                        if (cSkeleton_obj != null && cSkeleton_obj.BaseName == cSkeleton_base)
                        {
                            // Each object's type arguments are split on their own, since objects
                            // with the same base can carry different arguments.
                            List<string> cSkeleton_callTypeArgs = TypeAndMemberReplacements.SplitTypeList(cSkeleton_obj.TypeArguments);
                            bool cSkeleton_mismatchTypeArgs = false;
                            if (cSkeleton_sigArgTypes == null && cSkeleton_callTypeArgs != null)
                            {
                                cSkeleton_mismatchTypeArgs = true;
                            }
                            else if (cSkeleton_sigArgTypes != null && cSkeleton_callTypeArgs == null)
                            {
                                cSkeleton_mismatchTypeArgs = true;
                            }
                            else if (cSkeleton_sigArgTypes != null && cSkeleton_callTypeArgs != null)
                            {
                                if (cSkeleton_sigArgTypes.Count == cSkeleton_callTypeArgs.Count)
                                {
                                    for (int cSkeleton_k = 0; cSkeleton_k < cSkeleton_sigArgTypes.Count; cSkeleton_k++)
                                    {
                                        string cSkeleton_sigArg = cSkeleton_sigArgTypes[cSkeleton_k].Trim();
                                        string cSkeleton_callArg = cSkeleton_callTypeArgs[cSkeleton_k].Trim();
                                        if (cSkeleton_sigArg != "?" && cSkeleton_callArg != cSkeleton_sigArg)
                                        {
                                            DataType cSkeleton_callEnum = ExpressionTypeInference.Copyright_LorriVik_g2101(cSkeleton_callArg);
                                            DataType cSkeleton_sigEnum = ExpressionTypeInference.Copyright_LorriVik_g2101(cSkeleton_sigArg);
                                            if (cSkeleton_callEnum == DataType.Empty || cSkeleton_callEnum != cSkeleton_sigEnum)
                                            {
                                                cSkeleton_mismatchTypeArgs = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    cSkeleton_mismatchTypeArgs = true;
                                }
                            }

                            if (!cSkeleton_mismatchTypeArgs)
                            {
                                return ConverterOptions.MemberReplacements[cSkeleton_typeName];
                            }
                        }
                    }
                }
            }

            // Fallback after every key failed: 'string' is retried as 'std::string' only with an
            // empty argument list, and each listed container name is retried with the prefix and
            // the same arguments, so 'vector' with 'int' becomes a lookup of 'std::vector' with
            // 'int'. The retry goes through FindSignatures, which has no such fallback, so it
            // recurses at most once.
            switch (typeName)
            {
                case "string":
                    if (argumentTypes.Length == 0)
                    {
                        return FindSignatures("std::" + typeName, "");
                    }
                    break;
                case "vector":
                case "map":
                case "set":
                case "unordered_map":
                case "unordered_set":
                case "list":
                case "pair":
                case "stack":
                case "queue":
                    return FindSignatures("std::" + typeName, argumentTypes);
            }
            return null;
        }
        /// <summary>
        /// Runs every entry with _g402 set against the text, first under its full key; entries are
        /// applied in dictionary order, each on the text the previous ones produced.
        /// </summary>
        public static void ApplyTypeSignatures(ref string text)
        {
            foreach (string cSkeleton_typeName in ConverterOptions.MemberReplacements.Keys)
            {
                foreach (MemberReplacement cSkeleton_signature in ConverterOptions.MemberReplacements[cSkeleton_typeName])
                {
                    if (cSkeleton_signature._g402)
                    {
                        cSkeleton_signature.Copyright_LorriVik_g416(ref text, cSkeleton_typeName);
                        // A dotted key such as 'System.Text.StringBuilder' is applied a second
                        // time under the part after the last dot, 'StringBuilder', but only when
                        // the ExpressionTypeInference name check accepts that short name against
                        // the full key.
                        int cSkeleton_dotIndex = cSkeleton_typeName.LastIndexOf('.');
                        if (cSkeleton_dotIndex > -1)
                        {
                            string cSkeleton_shortName = cSkeleton_typeName.Substring(cSkeleton_dotIndex + 1);
                            if (ExpressionTypeInference.Copyright_LorriVik_g2141(cSkeleton_shortName, cSkeleton_typeName))
                            {
                                cSkeleton_signature.Copyright_LorriVik_g416(ref text, cSkeleton_shortName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies only entries with neither _g400 nor _g402 set, since _g402 entries are handled
        /// by ApplyTypeSignatures and _g400 entries by TryApplyCallSignature. A null or empty
        /// dictionary returns at once.
        /// </summary>
        public static void ApplyMemberSignatures(ref string text, List<string> lines, int lineIndex)
        {
            if (ConverterOptions.MemberReplacements == null || ConverterOptions.MemberReplacements.Count == 0)
            {
                return;
            }

            foreach (string cSkeleton_typeName in ConverterOptions.MemberReplacements.Keys)
            {
                // Each key's origin starts as Project and is passed, with the surrounding lines
                // and the current line index, to every entry under that key.
                SymbolOrigin cSkeleton_appliesTo = SymbolOrigin.Project;
                
                // Type names in the System namespace belong to core .NET.
                if (StringExtensions._g839(cSkeleton_typeName, "System."))
                {
                    cSkeleton_appliesTo = SymbolOrigin.DotNet;
                }

                foreach (MemberReplacement cSkeleton_signature in ConverterOptions.MemberReplacements[cSkeleton_typeName])
                {
                    if (!cSkeleton_signature._g400 && !cSkeleton_signature._g402)
                    {
                        cSkeleton_signature._g417(ref text, cSkeleton_typeName, lines, lineIndex, cSkeleton_appliesTo);
                    }
                }
            }
        }

        /// <summary>
        /// Tries the entries in list order, skipping those without _g400, and stops at the first
        /// whose _g419 call reports success, returning it through matchedSignature. startIndex and
        /// endIndex go by reference into each attempt, so the caller sees whatever the successful
        /// entry left in them. A null or empty list gives false with matchedSignature null.
        /// </summary>
        internal static bool TryApplyCallSignature(ref string text, IReadOnlyList<MemberReplacement> signatures, string memberName, ref int startIndex, ref int endIndex, out MemberReplacement matchedSignature, LineConverter context)
        {
            matchedSignature = null;
            if (signatures == null || signatures.Count == 0)
            {
                return false;
            }

            foreach (MemberReplacement cSkeleton_signature in signatures)
            {
                if (cSkeleton_signature._g400)
                {
                    if (cSkeleton_signature._g419(ref text, memberName, ref startIndex, ref endIndex, context))
                    {
                        matchedSignature = cSkeleton_signature;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
