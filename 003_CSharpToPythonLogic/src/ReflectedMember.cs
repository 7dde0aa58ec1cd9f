/*
 * Describes a reflected field, method or property and decides whether a piece of source text uses
 * it. The constructor stores the metadata and derives a MemberSignature for methods and
 * properties. MarkOverloadConflicts compares a method with its overloads and flags both sides when
 * their parameters could be confused. IsMatch runs a chain of checks against the code and uses
 * that flag to refuse ambiguous calls. GetTypeInfo reports the type name, assembly and namespace
 * to use, and prefers an interface mapping when one exists.
 */
using System;

internal abstract class ReflectedMember
{
    public MemberKind Kind { get; }
    public bool IsValueAccessible { get; }
    public string Name { get; }
    public bool IsShared { get; }
    public string DeclaringTypeName { get; }
    public string ReturnTypeName { get; }
    public int GenericArgumentCount { get; }
    public bool IsPublic { get; }
    public MemberMapping Mapping { get; }
    public bool IsObsolete { get; }
    public MemberSignature Signature { get; }
    public System.Collections.Generic.IReadOnlyList<ParameterData> Parameters { get; }
    public bool IsAbstract { get; }
    public bool IsOverride { get; }
    /// <summary>
    /// Set only by MarkOverloadConflicts, on this member or on an overload it is compared with, and
    /// read by IsMatch.
    /// </summary>
    public bool HasOverloadConflicts { get; private set; } = false;
    public abstract ReflectedTypeData MemberType { get; }
    protected ReflectedMember(MemberKind kind, string name, bool isPublic, bool isShared, string declaringTypeName, string returnTypeName, int genericArgumentCount, bool isAbstract, bool isOverride, System.Collections.Generic.IReadOnlyList<ParameterData> parameters, int requiredParameterCount, MemberMapping mapping, bool allowsValueAccess, bool isObsolete, bool isSpecialName)
    {
        Name = name;
        IsPublic = isPublic;
        IsShared = isShared;
        DeclaringTypeName = declaringTypeName;
        ReturnTypeName = returnTypeName;
        GenericArgumentCount = genericArgumentCount;
        Mapping = mapping;
        Kind = kind;
        IsObsolete = isObsolete;
        Parameters = parameters;
        IsAbstract = isAbstract;
        IsOverride = isOverride;
        // Only methods and properties get a Signature; for any other kind it stays null.
        if (kind == MemberKind.Methods)
        {
            int paramsCount;
            bool hasParamsParam;
            if (Parameters != null)
            {
                paramsCount = Parameters.Count;
                // A params argument is recognised only in the last parameter position, and a null
                // parameter list counts as zero parameters.
                hasParamsParam = paramsCount > 0 && Parameters[paramsCount - 1].IsParams;
            }
            else
            {
                paramsCount = 0;
                hasParamsParam = false;
            }
            Signature = new MemberSignature(name, allowsValueAccess, false, false, paramsCount, requiredParameterCount, hasParamsParam, isShared, isSpecialName);
        }
        else if (kind == MemberKind.Properties)
        {
            Signature = new MemberSignature(name, false, false, true, 0, 0, false, isShared, false);
        }

        // Fields and properties are always value-accessible; methods are value-accessible only
        // when allowsValueAccess was passed.
        IsValueAccessible = allowsValueAccess || kind == MemberKind.Fields || kind == MemberKind.Properties;
    }
    public void MarkOverloadConflicts(System.Collections.Generic.List<ReflectedMethod> overloads)
    {
        // Only a member whose Signature has parameters is compared, and only against overloads
        // that also have parameters.
        if (Signature.ParameterCount > 0)
        {
            for (int i = 0; i < overloads.Count; i++)
            {
                if (overloads[i].Signature.ParameterCount > 0)
                {
                    // The parameter ranges must overlap. Take a member with 2 parameters (1
                    // required) and an overload with 1 parameter (1 required): 1 >= 1 and 1 <= 2
                    // both hold, so the pair is compared at index 0 only.
                    if (overloads[i].Signature.ParameterCount >= Signature.RequiredParameterCount && overloads[i].Signature.RequiredParameterCount <= Signature.ParameterCount)
                    {
                        // Shared and instance members are compared with each other only for Visual
                        // Basic source.
                        if (ConversionOptions.IsVisualBasicSource || overloads[i].IsShared == IsShared)
                        {
                            if (Name == overloads[i].Name)
                            {
                                bool hasDifferences = false;
                                for (int j = 0; j < Signature.ParameterCount; j++)
                                {
                                    // Stops at the shorter parameter list, so extra trailing
                                    // parameters never count as a difference.
                                    if (j == overloads[i].Parameters.Count)
                                    {
                                        break;
                                    }
                                    if (Parameters[j].IsByRef != overloads[i].Parameters[j].IsByRef)
                                    {
                                        hasDifferences = true;
                                    }
                                    else if (Parameters[j].IsOptional != overloads[i].Parameters[j].IsOptional)
                                    {
                                        hasDifferences = true;
                                    }
                                    else if (Parameters[j].Namespace != overloads[i].Parameters[j].Namespace)
                                    {
                                        hasDifferences = true;
                                    }
                                    // Unlike the by-ref, optional and namespace checks chained
                                    // above, the type name check always runs, so differing types
                                    // are recorded even after an earlier check set the flag.
                                    if (Parameters[j].TypeName != overloads[i].Parameters[j].TypeName)
                                    {
                                        hasDifferences = true;
                                        if (Parameters[j].TypeData.FullName != overloads[i].Parameters[j].TypeData.FullName)
                                        {
                                            // Each side records the other's full type name, so one
                                            // call updates the alternatives of both members.
                                            Parameters[j].AlternativeTypeNames.Add(overloads[i].Parameters[j].TypeData.FullName);
                                            overloads[i].Parameters[j].AlternativeTypeNames.Add(Parameters[j].TypeData.FullName);
                                        }
                                    }
                                }
                                if (hasDifferences)
                                {
                                    // Both members are flagged in the same step, so the comparison
                                    // need not be repeated from the overload's side.
                                    HasOverloadConflicts = true;
                                    overloads[i].HasOverloadConflicts = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// With an interface mapping whose text is non-empty, the text is split into type, assembly and
    /// namespace, and isInterfaceMapped is set. If that text is empty, only the member type's name
    /// is kept, with empty assembly and namespace. Without a mapping, all three values come from
    /// MemberType.
    /// </summary>
    public void GetTypeInfo(out string typeName, out string assemblyName, out string namespaceName, out bool isInterfaceMapped)
    {
        isInterfaceMapped = false;
        if (Mapping.InterfaceIndex > -1)
        {
            string interfaceStr = InterfaceMappings.Instance.GetInterfaceText(Mapping.InterfaceIndex);
            if (interfaceStr.Length > 0)
            {
                TextHelper.SplitQualifiedName(interfaceStr, out typeName, out assemblyName, out namespaceName);
                isInterfaceMapped = true;
            }
            else
            {
                typeName = MemberType.TypeName;
                assemblyName = "";
                namespaceName = "";
            }
        }
        else
        {
            typeName = MemberType.TypeName;
            assemblyName = MemberType.AssemblyName;
            namespaceName = MemberType.Namespace;
        }
    }
    /// <summary>
    /// Returns false at the first failing check. compareTypes becomes true only when every check
    /// passes and the usage analysis asked for a type comparison. Passing MemberKind.Undefined
    /// matches any kind.
    /// </summary>
    public bool IsMatch(string code, string followingText, string ownerName, MemberKind kind, bool requiresValueAccess, TypeReference typeReference, out bool compareTypes)
    {
        compareTypes = false;
        if (kind != MemberKind.Undefined && kind != Kind)
        {
            return false;
        }
        bool shouldCompareTypes = false;
        if (Kind == MemberKind.Fields)
        {
            if (!UsageAnalyzer.IsFieldUsage(code, out shouldCompareTypes))
            {
                return false;
            }
        }
        else if (Kind == MemberKind.Methods)
        {
            if (!UsageAnalyzer.IsMethodUsage(code, Signature.ParameterCount, Signature.RequiredParameterCount, Signature.HasParamsArray, out shouldCompareTypes))
            {
                return false;
            }
        }
        else if (Kind == MemberKind.Properties)
        {
            if (!UsageAnalyzer.IsPropertyUsage(code, followingText, out shouldCompareTypes))
            {
                return false;
            }
        }
        // Requested value access needs a value-accessible member whose type is indexable.
        if (requiresValueAccess)
        {
            if (!IsValueAccessible || !MemberType.IsIndexable)
            {
                return false;
            }
        }
        if (shouldCompareTypes)
        {
            if (!IsValueAccessible || !MemberType.IsComparable)
            {
                return false;
            }
        }
        // An instance member needs a known owner type. If that owner has no alias, members with an
        // interface or replacement mapping are rejected.
        if (!IsShared)
        {
            if (typeReference.TypeName.Length > 0)
            {
                if (typeReference.Alias.Length == 0 && (Mapping.InterfaceIndex > -1 || Mapping.ReplacementIndex > -1))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        if (Kind == MemberKind.Methods)
        {
            // Finds ownerName.Name as a word in code and takes the argument text after its opening
            // parenthesis. The match is rejected when the call passes a params array, or when this
            // member is flagged by MarkOverloadConflicts and the arguments are ambiguous between
            // overloads.
            if (Signature.ParameterCount > 0 && Parameters != null)
            {
                int index = TextHelper.IndexOfWord(code, 0, ownerName + "." + Name);
                if (index > -1)
                {
                    int start = ParenthesisHelper.FindOpeningParenthesis(code, index);
                    if (start > -1)
                    {
                        string temp = ParenthesisHelper.GetArguments(code, index, start);
                        if (temp.Length > 0)
                        {
                            ArgumentAnalyzer.AnalyzeArguments(ref temp, Signature.ParameterCount, Parameters, out _, out bool isParamsArray);
                            if (isParamsArray)
                            {
                                return false;
                            }
                            if (HasOverloadConflicts && OverloadResolver.HasAmbiguousArguments(StringSplitter.SplitOutsideBrackets(temp, ',', false), Signature, Parameters))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        compareTypes = shouldCompareTypes;
        return true;
    }
}
