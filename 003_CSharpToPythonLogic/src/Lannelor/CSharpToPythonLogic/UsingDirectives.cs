/*
 * Keeps process-wide static state about using directives: the namespaces imported so far, metadata
 * for usings that name a type, and a thread-safe map from namespace to registered member names.
 * AddUsing classifies a using target against that map and records it. RemoveNamespaceQualifiers,
 * ApplyUsingTypes and CompleteUsingTypes then rewrite text from what was recorded, so registration
 * and AddUsing must come first. Clear resets the imported list and metadata but keeps the
 * namespace map, which only RemoveNonFrameworkNamespaces prunes. PartialTypeCollector, in the same
 * file, scans source text for partial class, struct and interface declarations and merges them
 * into a caller-owned dictionary keyed by qualified name.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;

namespace CSharpToPythonLogic
{
    internal static partial class UsingDirectives
    {
        #region Member Fields

        /// <summary>
        /// Imported namespaces and using targets in the order added; AddUsing keeps each name once,
        /// and ImportedNamespaces exposes this same list.
        /// </summary>
        private static readonly List<string> importedNamespaces = new List<string>();
        /// <summary>
        /// Entries for usings that name a type, appended by TryAddTypeUsing and applied in
        /// insertion order by ApplyUsingTypes and CompleteUsingTypes.
        /// </summary>
        private static readonly List<IdentifierInfo> usingMetadata = new List<IdentifierInfo>();
        /// <summary>
        /// Maps each namespace to its registered member names, filled by RegisterNamespaceMember;
        /// Clear leaves it intact.
        /// </summary>
        private static readonly ConcurrentDictionary<string, MemberNameSet> namespaceMembers = new ConcurrentDictionary<string, MemberNameSet>();
        /// <summary>
        /// A string set built on a ConcurrentDictionary whose values are all 0; only the keys
        /// matter.
        /// </summary>
        private sealed class MemberNameSet
        {
            private readonly ConcurrentDictionary<string, int> memberNames = new ConcurrentDictionary<string, int>();

            /// <summary>
            /// This class is thread safe because it uses a thread safe 
            /// ConcurrentDictionary to store the member names.
            /// </summary>
            /// <param name="memberName">The member name to add to the class.</param>
            public void Add(string memberName)
            {
                // TryAdd leaves an existing name untouched, so adding a duplicate has no effect.
                memberNames.TryAdd(memberName, 0);
            }

            public bool Contains(string memberName)
            {
                return memberNames.ContainsKey(memberName);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Records the target for real, with checkOnly false, and discards every output.
        /// </summary>
        public static void AddUsing(string usingTarget)
        {
            AddUsing(usingTarget, false, out _, out _, out _, out _);
        }
        /// <summary>
        /// A target that is itself a known namespace is recorded as is; anything else goes to
        /// TryAddTypeUsing. checkOnly only stops changes to importedNamespaces: TryAddTypeUsing
        /// still receives it and may still append metadata.
        /// </summary>
        public static void AddUsing(string usingTarget, bool checkOnly, out bool isDuplicate, out bool isKnownNamespace, out bool isTypeUsing, out string namespaceName)
        {
            isDuplicate = false;
            isKnownNamespace = IsKnownNamespace(usingTarget);
            if (!isKnownNamespace)
                isTypeUsing = TryAddTypeUsing(usingTarget, checkOnly, out namespaceName);
            else
            {
                isTypeUsing = false;
                namespaceName = "";
            }
            if (!checkOnly)
            {
                if (isTypeUsing)
                {
                    // For a type using, duplication is judged by the containing namespace. With
                    // 'A.B' registered and holding 'C', target 'A.B.C' gives namespaceName 'A.B':
                    // if 'A.B' is already imported the call counts as a duplicate and adds
                    // nothing, otherwise both 'A.B' and 'A.B.C' are added. The fallback path
                    // yields an empty namespaceName, which is not added.
                    if (importedNamespaces.Contains(namespaceName))
                        isDuplicate = true;
                    else
                    {
                        if (namespaceName.Length > 0)
                            importedNamespaces.Add(namespaceName);
                        if (!importedNamespaces.Contains(usingTarget))
                            importedNamespaces.Add(usingTarget);
                    }
                }
                else
                {
                    if (importedNamespaces.Contains(usingTarget))
                        isDuplicate = true;
                    else
                        importedNamespaces.Add(usingTarget);
                }
            }
        }

        /// <summary>
        /// For each imported namespace outside System, drops the 'Namespace.' prefix before
        /// identifiers registered as its members. With 'MyLib' holding 'Helper', 'x =
        /// MyLib.Helper.Run();' becomes 'x = Helper.Run();', while unregistered identifiers stay
        /// qualified.
        /// </summary>
        public static void RemoveNamespaceQualifiers(ref string text)
        {
            foreach (string neSpace in importedNamespaces)
            {
                if (neSpace != "System" && !StringExtensions._g839(neSpace, "System."))
                {
                    int index1 = -1;
                    // After a removal the next search starts one past the removal point, which now
                    // holds the identifier that followed the prefix.
                    while ((index1 = LineScanner.IndexOfWord(text, neSpace + ".", index1 + 1, true)) > -1)
                    {
                        string staticMember = IdentifierScanning.IdentifierAt(text, index1 + (neSpace + ".").Length);
                        // The prefix is kept when no identifier follows it, or when
                        // LineScanner.EndsAt finds the member name followed by ' =' or '=' ending
                        // just before it.
                        if (!LineScanner.EndsAt(text, index1 - 1, staticMember + " =", true, true) && !LineScanner.EndsAt(text, index1 - 1, staticMember + "=", true, true) && staticMember.Length > 0)
                        {
                            if (namespaceMembers.ContainsKey(neSpace) && namespaceMembers[neSpace].Contains(staticMember))
                                text = text.Remove(index1, (neSpace + ".").Length);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands the text to every metadata entry in order, each working on the previous entry's
        /// result; option is passed through unchanged.
        /// </summary>
        public static void ApplyUsingTypes(ref string text, bool option)
        {
            for (int cSkeleton_i = 0; cSkeleton_i < usingMetadata.Count; cSkeleton_i++)
                usingMetadata[cSkeleton_i].Copyright_LorriVik_g451(ref text, option);
        }

        /// <summary>
        /// Runs each entry's UnqualifyMembers on the text in insertion order, so it only has effect
        /// after AddUsing has filled the metadata.
        /// </summary>
        public static void CompleteUsingTypes(ref string text)
        {
            for (int cSkeleton_i = 0; cSkeleton_i < usingMetadata.Count; cSkeleton_i++)
                usingMetadata[cSkeleton_i].UnqualifyMembers(ref text);
        }

        /// <summary>
        /// Decides whether a dotted using target names a type, splitting off any generic list
        /// first; 'MyLib.Tools.Cache', for example, gives namespace 'MyLib.Tools' and short name
        /// 'Cache'. If that namespace is registered, it is reported even when the short name is not
        /// registered. In that case the result is false and the fallback below is skipped.
        /// </summary>
        private static bool TryAddTypeUsing(string usingTarget, bool checkOnly, out string namespaceName)
        {
            namespaceName = "";
            LineExpressions.SplitGenericType(usingTarget, out string longClass, out string complexLongList);

            bool neSpaceProcessed = false;
            int lastDotIndex = longClass.LastIndexOf('.');
            if (lastDotIndex > -1)
            {
                string neSpace = longClass.Substring(0, lastDotIndex);
                if (namespaceMembers.ContainsKey(neSpace))
                {
                    neSpaceProcessed = true;
                    namespaceName = neSpace;
                    string classShortForm = longClass.Substring(lastDotIndex + 1);
                    if (namespaceMembers[neSpace].Contains(classShortForm))
                    {
                        // The generic argument count is 0 when the using has no generic list; it
                        // selects both the converters and the type arguments looked up for the
                        // entry.
                        int cSkeleton_count = complexLongList.Length > 0 ? TypeArgumentLists.Count(complexLongList) : 0;
                        IdentifierInfo cSkeleton_newUsingMetadata = new IdentifierInfo(classShortForm, complexLongList, HelperMethodsDeclAndRef.GetLocalUCObjInitConverters(neSpace, cSkeleton_count, classShortForm), GetTypeArguments(neSpace, cSkeleton_count, classShortForm), neSpace, checkOnly);
                        
                        // Only valid using metadata is kept.
                        if (cSkeleton_newUsingMetadata._g744)
                            usingMetadata.Add(cSkeleton_newUsingMetadata);

                        return true;
                    }
                }
            }

            // Otherwise check whether the using statement names a known reference type outside the System namespace.
            if (!neSpaceProcessed && !StringExtensions._g839(longClass, "System"))
            {
                int cSkeleton_count = complexLongList.Length > 0 ? TypeArgumentLists.Count(complexLongList) : 0;
                // The fallback accepts a type that the user symbol table knows with that argument
                // count, or a non-generic name that the ExpressionTypeInference _g2099 check
                // accepts. The entry is then built with an empty namespace and the full name.
                if (UserSymbolTable._g2258._g1655(longClass, cSkeleton_count) || (cSkeleton_count == 0 && ExpressionTypeInference._g2099(longClass)))
                {
                    IdentifierInfo cSkeleton_newUsingMetadata = new IdentifierInfo(longClass, complexLongList, HelperMethodsDeclAndRef.GetLocalUCObjInitConverters("", cSkeleton_count, longClass), GetTypeArguments("", cSkeleton_count, longClass), "", checkOnly);
                    
                    // Only valid using metadata is kept.
                    if (cSkeleton_newUsingMetadata._g744)
                        usingMetadata.Add(cSkeleton_newUsingMetadata);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the type's argument list under 'namespace.type', or just the type name when the
        /// namespace is empty. If the user symbol table has the type, its _g828 answer is final
        /// even when that gives null. The two LibraryTypes lookups are tried, in order, only when
        /// the symbol table has no entry.
        /// </summary>
        private static List<string> GetTypeArguments(string neSpace, int genericCount, string typeName)
        {
            List<string> cSkeleton_cSArgs;
            string cSkeleton_lookupName = (neSpace.Length > 0 ? neSpace + "." : "") + typeName;
            ConvertedTypeDetails cSkeleton_refMethod = UserSymbolTable._g2258._g1654(cSkeleton_lookupName, genericCount);
            if (cSkeleton_refMethod != null)
            {
                if (cSkeleton_refMethod._g828(out cSkeleton_cSArgs))
                    return cSkeleton_cSArgs;
                else
                    return null;
            }
            else
            {
                if (LibraryTypes._g2258._g139(cSkeleton_lookupName, genericCount, out cSkeleton_cSArgs))
                    return cSkeleton_cSArgs;
                else if (LibraryTypes._g2258._g138(cSkeleton_lookupName, genericCount, out cSkeleton_cSArgs))
                    return cSkeleton_cSArgs;
            }
            return null;
        }

        /// <summary>
        /// Resets per-file state; namespaceMembers is not touched, so registered members survive
        /// between calls.
        /// </summary>
        public static void Clear()
        {
            importedNamespaces.Clear();
            usingMetadata.Clear();
        }

        /// <summary>
        /// Keeps only namespaces that _g839 accepts with one of the four listed prefixes;
        /// afterwards IsKnownNamespace, TryAddTypeUsing and RemoveNamespaceQualifiers see nothing
        /// else.
        /// </summary>
        public static void RemoveNonFrameworkNamespaces()
        {
            // Collect namespaces to remove and store them in a separate HashSet.
            HashSet<string> namespacesToRemove = new HashSet<string>();

            foreach (string namespaceString in namespaceMembers.Keys)
            {
                // Only framework namespaces are kept.
                if (!StringExtensions._g839(namespaceString, "System") &&
                  !StringExtensions._g839(namespaceString, "Microsoft.Win32") &&
                  !StringExtensions._g839(namespaceString, "Microsoft.VisualBasic") &&
                  !StringExtensions._g839(namespaceString, "Microsoft.SqlServer"))
                {
                    namespacesToRemove.Add(namespaceString);
                }
            }

            // Remove the namespaces from the original dictionary separately.
            foreach (string namespaceToRemove in namespacesToRemove)
            {
                namespaceMembers.TryRemove(namespaceToRemove, out _);
            }
        }

        public static bool IsKnownNamespace(string neSpace)
        {
            return namespaceMembers.ContainsKey(neSpace);
        }

        /// <summary>
        /// A null or empty namespace is ignored. When two callers race to create the set, TryAdd
        /// keeps the first one stored and the indexer reads that stored set, so no name lands in a
        /// discarded set.
        /// </summary>
        public static void RegisterNamespaceMember(string neSpace, string staticMember)
        {
            if (neSpace == null || neSpace.Length == 0)
                return;
            if (!namespaceMembers.ContainsKey(neSpace))
                namespaceMembers.TryAdd(neSpace, new MemberNameSet());
            namespaceMembers[neSpace].Add(staticMember);
        }

        /// <summary>
        /// Scans from the end and removes only the last matching entry.
        /// </summary>
        public static void RemoveImportedNamespace(string neSpace)
        {
            for (int index1 = importedNamespaces.Count - 1; index1 >= 0; index1--)
            {
                if (importedNamespaces[index1] == neSpace)
                {
                    importedNamespaces.RemoveAt(index1);
                    break;
                }
            }
        }

        public static bool IsImported(string neSpace)
        {
            return importedNamespaces.Contains(neSpace);
        }

        /// <summary>
        /// A read-only view of the live list, so later AddUsing, RemoveImportedNamespace or Clear
        /// calls show through.
        /// </summary>
        public static IReadOnlyList<string> ImportedNamespaces
        {
            get { return importedNamespaces; }
        }

        #endregion
    }

    /// <summary>
    /// Removes partial type declarations from a file's text and gathers them into the caller's
    /// dictionary. Calling it once per file with the same dictionary merges the parts of each type
    /// across files.
    /// </summary>
    public static class PartialTypeCollector
    {
        #region Methods

        /// <summary>
        /// Collects the partial class, struct and interface declarations in <paramref name="text"/>
        /// into <paramref name="partialTypes"/>, keyed by their qualified type name.
        /// </summary>
        /// <param name="text">The text to process; it is replaced by the remaining text when that text is kept.</param>
        /// <param name="fileName">The file the text comes from.</param>
        /// <param name="encoding">The encoding of that file.</param>
        /// <param name="partialTypes">Partial type data, shared across calls.</param>
        /// <param name="partialTypesFound">True when a partial type was found.</param>
        /// <param name="removeWholeText">True when partial types were found and nothing else remains to be kept.</param>
        public static void CollectPartialTypes(ref string text, string fileName, Encoding encoding, Dictionary<string, CombinedSourceFile> partialTypes, out bool partialTypesFound, out bool removeWholeText)
        {
            partialTypesFound = false;
            removeWholeText = false;

            bool cSkeleton_isMatch = false;

            System.Text.StringBuilder cSkeleton_sBind = new System.Text.StringBuilder(text.Length);
            string cSkeleton_commentString = "";

            List<string> cSkeleton_linesAL = LineScanner.SplitLines(text);

            List<string> cSkeleton_attributes = new List<string>();
            List<string> cSkeleton_modifiers = new List<string>();
            Stack<string> cSkeleton_currentTypes = new Stack<string>();

            // A namespace line pushes its name and calls Push here. A line starting with '}' calls
            // SlashStarFound and pops both the name and the brackets when CurrentStarCount has
            // fallen to 0.
            CommentStar cSkeleton_brackets = new CommentStar();
            bool cSkeleton_collectModifiers = false;

            int cSkeleton_index1 = -1;
            while (cSkeleton_index1 < cSkeleton_linesAL.Count - 1)
            {
                // A set AppCore._g63 flag ends the scan at once, with text unchanged and both
                // outputs false.
                if (AppCore._g63)
                    return;

                cSkeleton_index1++;
                string cSkeleton_line2 = cSkeleton_linesAL[cSkeleton_index1];

                bool cSkeleton_processLine = true;
                // Once a header has set cSkeleton_collectModifiers, comment lines go to
                // cSkeleton_modifiers, blank lines go there only after something has been
                // collected, and the attribute branches below are not reached for later lines.
                if (cSkeleton_collectModifiers)
                {
                    if (LineScanner.OccursAt(cSkeleton_line2, 0, LineComments.Marker, true, true))
                    {
                        cSkeleton_modifiers.Add(cSkeleton_line2);
                        cSkeleton_processLine = false;
                    }
                    else if (cSkeleton_line2.Trim().Length == 0)
                    {
                        if (cSkeleton_modifiers.Count > 0)
                            cSkeleton_modifiers.Add(cSkeleton_line2);
                        cSkeleton_processLine = false;
                    }
                }
                else if (LineScanner.OccursAt(cSkeleton_line2, 0, AstConversionResources._g533 + " ", true, true))
                {
                    // Before any header, attribute, comment and blank lines are gathered for the
                    // next partial type and are still appended to the kept text below.
                    cSkeleton_attributes.Add(cSkeleton_line2);
                    cSkeleton_processLine = false;
                }
                else if (LineScanner.OccursAt(cSkeleton_line2, 0, LineComments.Marker, true, true))
                {
                    cSkeleton_attributes.Add(cSkeleton_line2);
                    cSkeleton_processLine = false;
                }
                else if (cSkeleton_line2.Trim().Length == 0)
                {
                    cSkeleton_attributes.Add(cSkeleton_line2);
                    cSkeleton_processLine = false;
                }

                if (cSkeleton_processLine)
                {
                    // The trailing comment is split off so the header tests see code only; it is
                    // reattached after LineComments.Marker when the line is kept.
                    LineComments.SplitComment(ref cSkeleton_line2, out cSkeleton_commentString);
                    if (cSkeleton_line2.Trim() == "{")
                        cSkeleton_brackets.LastStarSlashFound();
                    else if (cSkeleton_line2.TrimStart().StartsWith('}'))
                    {
                        if (cSkeleton_currentTypes.Count > 0)
                        {
                            cSkeleton_brackets.SlashStarFound();
                            if (cSkeleton_brackets.CurrentStarCount == 0)
                            {
                                cSkeleton_currentTypes.Pop();
                                cSkeleton_brackets.Pop();
                            }
                        }
                    }
                    else if (LogicHeaders.IsDelegateDeclaration(cSkeleton_line2) || LogicHeaders.IsEnumHeader(cSkeleton_line2))
                    {
                        // Delegates and enums, like non-partial classes, structs and interfaces,
                        // set cSkeleton_isMatch, marking that the file holds code that must be
                        // kept besides its partial types.
                        cSkeleton_isMatch = true;
                        cSkeleton_collectModifiers = true;
                    }
                    else if (LineBlocks.OpensBlock(cSkeleton_line2, cSkeleton_linesAL, cSkeleton_index1))
                    {
                        if (LineScanner.OccursAt(cSkeleton_line2, 0, AstConversionResources._g510 + " ", true, true))
                        {
                            cSkeleton_currentTypes.Push(LogicHeaders.GetNamespaceName(cSkeleton_line2));
                            cSkeleton_brackets.Push();
                            cSkeleton_collectModifiers = true;
                        }
                        else
                        {
                            bool cSkeleton_isClass = false;
                            bool cSkeleton_isStruct = false;
                            bool cSkeleton_isInterface = false;

                            if (LogicHeaders.IsClassHeader(cSkeleton_line2))
                                cSkeleton_isClass = true;
                            else if (LogicHeaders.IsStructureHeader(cSkeleton_line2))
                                cSkeleton_isStruct = true;
                            else if (LogicHeaders.IsInterfaceHeader(cSkeleton_line2))
                                cSkeleton_isInterface = true;

                            if (cSkeleton_isClass || cSkeleton_isStruct || cSkeleton_isInterface)
                            {
                                cSkeleton_collectModifiers = true;

                                if (LineScanner.IndexOfWord(cSkeleton_line2, "partial", 0, true) == -1)
                                    cSkeleton_isMatch = true;
                                else
                                {
                                    // The key prefix is the dotted list of names on the stack;
                                    // only namespaces are pushed, not type headers.
                                    string cSkeleton_neSpacePrefix = LineExpressions.DottedName(cSkeleton_currentTypes);
                                    string cSkeleton_typeName;
                                    TypeCategory cSkeleton_typeType;
                                    if (cSkeleton_isClass)
                                    {
                                        cSkeleton_typeName = LogicHeaders.GetClassName(cSkeleton_line2);
                                        cSkeleton_typeType = TypeCategory.ClassType;
                                    }
                                    else if (cSkeleton_isStruct)
                                    {
                                        cSkeleton_typeName = LogicHeaders.GetStructName(cSkeleton_line2);
                                        cSkeleton_typeType = TypeCategory.DotNetStructType;
                                    }
                                    else
                                    {
                                        cSkeleton_typeName = LogicHeaders.GetInterfaceName(cSkeleton_line2);
                                        cSkeleton_typeType = TypeCategory.InterfaceType;
                                    }

                                    LogicHeaders.SplitTypeHeader(cSkeleton_line2, out string attributes, out string complexGenericList, out string typesImplemented, out string genericContraints);

                                    string cSkeleton_typeKey;
                                    if (cSkeleton_neSpacePrefix.Length > 0)
                                        cSkeleton_typeKey = cSkeleton_neSpacePrefix + "." + cSkeleton_typeName;
                                    else
                                        cSkeleton_typeKey = cSkeleton_typeName;

                                    if (complexGenericList.Length > 0)
                                    {
                                        // The key tells generic types with the same name apart by their number of type parameters.
                                        int cSkeleton_count = LineScanner.SplitOutsideLiterals(BracketMatcher.Contents(complexGenericList, 0), ',', false).Count;
                                        // Example: 'partial class Repo<T, U>' inside namespace
                                        // 'App' gets the key 'App.Repo - generic 2'; with one type
                                        // parameter it would be 'App.Repo - generic'.
                                        if (cSkeleton_count == 1)
                                            cSkeleton_typeKey = cSkeleton_typeKey + " - generic";
                                        else
                                            cSkeleton_typeKey = cSkeleton_typeKey + " - generic " + cSkeleton_count.ToString();
                                    }

                                    // Member names come from the whole block. The loop then
                                    // resumes after the index BlockEndIndex returned, and the
                                    // continue skips the append below, so the partial type's lines
                                    // never reach the kept text.
                                    int cSkeleton_lineIndex = LineBlocks.BlockEndIndex(cSkeleton_linesAL, cSkeleton_index1 + 1);
                                    List<string> cSkeleton_declaredMemberNames = new List<string>();
                                    LineBlocks.AddDeclaredMemberNames(cSkeleton_linesAL, cSkeleton_index1, cSkeleton_declaredMemberNames);

                                    // A key seen before, in this or an earlier call, is merged
                                    // into the existing entry; otherwise a new CombinedSourceFile
                                    // records this part's file name and encoding.
                                    if (partialTypes.ContainsKey(cSkeleton_typeKey))
                                        partialTypes[cSkeleton_typeKey].Merge(attributes, complexGenericList, genericContraints, cSkeleton_attributes, cSkeleton_modifiers, typesImplemented, cSkeleton_declaredMemberNames);
                                    else
                                        partialTypes.Add(cSkeleton_typeKey, new CombinedSourceFile(cSkeleton_typeType, attributes, complexGenericList, genericContraints, cSkeleton_attributes, cSkeleton_modifiers, typesImplemented, cSkeleton_declaredMemberNames, cSkeleton_currentTypes, fileName, encoding));
                                    cSkeleton_modifiers.Clear();
                                    cSkeleton_declaredMemberNames.Clear();
                                    cSkeleton_index1 = cSkeleton_lineIndex;
                                    partialTypesFound = true;
                                    continue;
                                }
                            }
                        }
                    }
                }

                // Kept lines are joined with CRLF, the first without a leading break.
                if (cSkeleton_index1 == 0)
                    cSkeleton_sBind.Append(cSkeleton_line2);
                else
                    cSkeleton_sBind.Append("\r\n" + cSkeleton_line2);

                if (cSkeleton_commentString.Length > 0)
                {
                    cSkeleton_sBind.Append(" " + LineComments.Marker + cSkeleton_commentString);
                    cSkeleton_commentString = "";
                }
            }

            // Text changes only when a partial type was found. If other code matched, text becomes
            // the kept lines; if not, removeWholeText tells the caller the file held nothing else.
            if (partialTypesFound)
            {
                if (cSkeleton_isMatch)
                    text = cSkeleton_sBind.ToString();
                else
                    removeWholeText = true;
            }
        }
        
        #endregion
    }
}
