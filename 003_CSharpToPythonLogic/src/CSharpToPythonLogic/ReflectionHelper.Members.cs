using System;
using System.Collections.Generic;
using System.Reflection;

public static partial class ReflectionHelper
    {
        public static BindingFlags AllMembers => AllMembersFlags;

        /// <summary>The members a type provider reads: instance and static, public and non-public, inherited ones included.</summary>
        public static BindingFlags Flags => AllMembersFlags;

        /// <summary>The members searched for indexers (indexers are instance members).</summary>
        public static BindingFlags MemberBindingFlags => InstanceMembersFlags;

        internal static Type[] GetGenericArguments(Type type) => GetGenericArgumentsCached(type);

        internal static Type[] GetInterfaces(Type type) => GetInterfacesCached(type);

        /// <summary>The names of a type's indexers: the names its DefaultMemberAttribute gives, its base types' included.</summary>
        internal static HashSet<string> GetIndexerNames(Type type) => GetDefaultMemberNames(type);

        internal static bool IsDelegate(Type type, string name) => IsDelegateType(type, name);

        internal static bool TryGetAlternateNames(Type type, string name, string fullName, out string alternateName,
            out string alternateFullName) => TryGetNameWithoutUnderscore(type, name, fullName, out alternateName, out alternateFullName);

        internal static void GetPropertyAccessInfo(PropertyInfo property, out bool hasGetter, out bool hasSetter, out bool isStatic,
            out bool isProtected, out bool isAbstract) => GetPropertyAccess(property, out hasGetter, out hasSetter, out isStatic, out isProtected, out isAbstract);

        internal static void GetAccessors(PropertyInfo property, out bool hasGet, out bool hasSet, out bool isStatic,
            out bool isFamily, out bool isAbstract) => GetPropertyAccess(property, out hasGet, out hasSet, out isStatic, out isFamily, out isAbstract);

        /// <summary>Counts the arguments a call must pass: the parameters that are neither optional nor a params array.</summary>
        internal static void CountRequiredArguments(ParameterInfo[] parameters, Type[] methodGenericArguments, Type[] typeGenericArguments,
            out int requiredCount, out bool hasParamArray)
        {
            GetParameterDescriptors(parameters, typeGenericArguments, methodGenericArguments, out requiredCount, out hasParamArray);
        }

        /// <summary>
        /// Splits a type's C# name into its namespace qualifier ("System.Collections.Generic."), its name ("List") and
        /// its type arguments with array suffix ("&lt;System.Int32&gt;[]"); the three joined give the whole name.
        /// By-ref types give their element type. A generic parameter has no qualifier.
        /// </summary>
        internal static void GetMappedNameAndTypes(Type type, out string qualifier, out string name, out string types)
        {
            if (type.IsByRef)
            {
                type = type.GetElementType() ?? type;
            }
            GetTypeNameParts(type, out string fullName, out string genericArguments, out string arraySuffix);
            types = genericArguments + arraySuffix;
            int lastDot = type.IsGenericParameter ? -1 : LastDotOutsideBrackets(fullName);
            if (lastDot > -1)
            {
                qualifier = fullName.Substring(0, lastDot + 1);
                name = fullName.Substring(lastDot + 1);
            }
            else
            {
                qualifier = "";
                name = fullName;
            }
        }

        /// <summary>
        /// The generic parameters of the type or the method that a return type written as qualifier + name + types
        /// stands for, or null when it involves none.
        /// </summary>
        internal static GenericArguments MakeGenericArguments(Type[] objectTypeParameters, Type[] methodTypeParameters,
            string qualifier, string name, string types)
        {
            if (qualifier.Length > 0 && types.IndexOf('<') == -1)
            {
                return null;
            }
            SplitTypeArguments(types, out string genericArguments, out string arraySuffix);
            GenericParameterMatch match = MatchGenericParameter(methodTypeParameters, objectTypeParameters, name, genericArguments, arraySuffix);
            if (match.TypeIndex == -1 && match.TypeArgumentIndex == -1 && match.MethodIndex == -1 && match.MethodArgumentIndex == -1)
            {
                return null;
            }
            return new GenericArguments(match.TypeIndex > -1 ? match.TypeIndex : match.TypeArgumentIndex,
                match.MethodIndex > -1 ? match.MethodIndex : match.MethodArgumentIndex);
        }

        /// <summary>
        /// The parameters of a method, constructor or delegate as a type provider keeps them. requireOverload is true when
        /// a parameter is ref, out or a params array, which a plain call with positional arguments can't express.
        /// Null (with no required parameters) when there are none or a parameter is a function pointer.
        /// </summary>
        internal static List<MethodParameter> MakeParameters(ParameterInfo[] parameters, Type[] methodTypeParameters,
            Type[] objectTypeParameters, out int numOfNonOptionalParameters, out bool requireOverload)
        {
            requireOverload = false;
            List<ParameterDescriptor> descriptors = GetParameterDescriptors(parameters, objectTypeParameters, methodTypeParameters,
                out numOfNonOptionalParameters, out _);
            if (descriptors == null || descriptors.Count != parameters.Length)
            {
                numOfNonOptionalParameters = 0;
                return null;
            }
            var result = new List<MethodParameter>(descriptors.Count);
            for (int index = 0; index < descriptors.Count; index++)
            {
                ParameterDescriptor descriptor = descriptors[index];
                GetMappedNameAndTypes(parameters[index].ParameterType, out string qualifier, out string name, out string types);
                GenericParameterMatch match = descriptor.Match;
                var genericArguments = new GenericArguments(match.TypeIndex > -1 ? match.TypeIndex : match.TypeArgumentIndex,
                    match.MethodIndex > -1 ? match.MethodIndex : match.MethodArgumentIndex);
                if (descriptor.IsRef || descriptor.IsOut || descriptor.IsParams)
                {
                    requireOverload = true;
                }
                result.Add(new MethodParameter(descriptor.Name, qualifier, types, name, descriptor.DefaultValue, descriptor.IsRef,
                    descriptor.IsOut, genericArguments, descriptor.IsParams));
            }
            return result;
        }

        private static int LastDotOutsideBrackets(string name)
        {
            int depth = 0;
            for (int index = name.Length - 1; index >= 0; index--)
            {
                char c = name[index];
                if (c == '>' || c == ']')
                {
                    depth++;
                }
                else if (c == '<' || c == '[')
                {
                    depth--;
                }
                else if (c == '.' && depth == 0)
                {
                    return index;
                }
            }
            return -1;
        }

        private static void SplitTypeArguments(string types, out string genericArguments, out string arraySuffix)
        {
            int lastClose = types.LastIndexOf('>');
            if (lastClose > -1)
            {
                genericArguments = types.Substring(0, lastClose + 1);
                arraySuffix = types.Substring(lastClose + 1);
            }
            else
            {
                genericArguments = "";
                arraySuffix = types;
            }
        }
    }
