using System.IO;
using System.Linq;
using System.Reflection;

/// <summary>
/// Reads the public types of .NET assemblies and keeps what a derived provider makes of them: enums, structs,
/// delegates, and the constructors, methods, properties and fields of each type, by the type's .NET name
/// ("by base") and by the name converted code refers to it by ("in derived"). A type with a C# keyword
/// ("string", "int") is also kept under the keyword.
/// </summary>
internal abstract class TypeProviderBase
{
	private static readonly Dictionary<string, string> keywordAliases = new Dictionary<string, string>(StringComparer.Ordinal)
	{
		{ "System.Boolean", "bool" }, { "System.Byte", "byte" }, { "System.SByte", "sbyte" }, { "System.Char", "char" },
		{ "System.Decimal", "decimal" }, { "System.Double", "double" }, { "System.Single", "float" }, { "System.Int32", "int" },
		{ "System.UInt32", "uint" }, { "System.Int64", "long" }, { "System.UInt64", "ulong" }, { "System.Int16", "short" },
		{ "System.UInt16", "ushort" }, { "System.IntPtr", "nint" }, { "System.UIntPtr", "nuint" }, { "System.Object", "object" },
		{ "System.String", "string" }
	};

	/// <summary>Every member is kept and written, none is left out by IsMethodNameExcluded.</summary>
	protected readonly bool generateCompleteOutput;

	private readonly Dictionary<string, TypeCandidate> systemLibraryTypes = new Dictionary<string, TypeCandidate>(StringComparer.Ordinal);
	private readonly Dictionary<string, string> enums = new Dictionary<string, string>(StringComparer.Ordinal);
	private readonly Dictionary<string, string> structs = new Dictionary<string, string>(StringComparer.Ordinal);
	private readonly Dictionary<string, DelegateDefinition> delegates = new Dictionary<string, DelegateDefinition>(StringComparer.Ordinal);
	private readonly ListDictionary<FeatureCandidate> membersByBase = new ListDictionary<FeatureCandidate>();
	private readonly ListDictionary<FeatureCandidate> accessibleMembers = new ListDictionary<FeatureCandidate>();

	protected ListDictionary<FeatureCandidate> ConstructorsByBase { get; } = new ListDictionary<FeatureCandidate>();
	protected ListDictionary<FeatureCandidate> MethodsInDerived { get; } = new ListDictionary<FeatureCandidate>();
	protected ListDictionary<FeatureCandidate> FunctionsInDerived { get; } = new ListDictionary<FeatureCandidate>();
	protected ListDictionary<FeatureCandidate> PropertiesInDerived { get; } = new ListDictionary<FeatureCandidate>();
	protected ListDictionary<FeatureCandidate> FieldsInDerived { get; } = new ListDictionary<FeatureCandidate>();

	/// <summary>
	/// Reads the framework: its core library and the assemblies of the default SDK (ConverterOptions), from
	/// logicDirectory when that folder holds them, otherwise from the frameworks' folders (PackageCatalog).
	/// </summary>
	protected TypeProviderBase(string logicDirectory)
	{
		bool fromFolder = !string.IsNullOrEmpty(logicDirectory) && Directory.Exists(logicDirectory);
		var assemblyNames = new List<string> { AssemblyManager.SystemPrivateCoreLibName, "System.Runtime" };
		assemblyNames.AddRange(PackageCatalog.DefaultPackage.AssemblyNames);
		var read = new HashSet<Assembly>();
		foreach (string assemblyName in assemblyNames)
		{
			Assembly assembly = fromFolder ? PackageCatalog.LoadAssembly(assemblyName, logicDirectory) : PackageCatalog.LoadAssembly(assemblyName);
			if (assembly != null && read.Add(assembly))
			{
				ReadAssembly(assembly);
			}
		}
	}

	/// <summary>Reads one assembly; a .NET helper DLL (the user's own) is read completely.</summary>
	protected TypeProviderBase(Assembly assembly, string logicDirectory, bool sDotNetHelperDll)
	{
		generateCompleteOutput = sDotNetHelperDll;
		ReadAssembly(assembly);
	}

	/// <summary>Called for each public type read, after it is registered (GetSystemLibraryType finds it).</summary>
	protected abstract void MakeTypeCandidate(TypeCandidate value);

	/// <summary>Makes the members of a type under its .NET name (baseName) and the name code refers to it by (derivedName).</summary>
	protected abstract void MakeType(Type type, TypeCandidate resolvedType, string baseName, string derivedName, Type[] typeParameters,
		int numOfTypeParameters, bool madeFromShortcut);

	/// <summary>A type read, by its full name without type parameters and its number of type parameters; null when none.</summary>
	protected TypeCandidate GetSystemLibraryType(string name, int numOfGenericTypeParameters)
	{
		return systemLibraryTypes.TryGetValue(name + "`" + numOfGenericTypeParameters, out TypeCandidate type) ? type : null;
	}

	/// <summary>Member names that are only written with complete output: operators, accessors, explicit interface implementations, compiler-made names.</summary>
	protected static bool IsMethodNameExcluded(string name)
	{
		return name.Length == 0 || name[0] == '<' || name[0] == '_' || name.IndexOf('.') > -1 || name.StartsWith("op_", StringComparison.Ordinal) ||
			name.StartsWith("get_", StringComparison.Ordinal) || name.StartsWith("set_", StringComparison.Ordinal) ||
			name.StartsWith("add_", StringComparison.Ordinal) || name.StartsWith("remove_", StringComparison.Ordinal);
	}

	protected void AddEnum(string name, string mappedName)
	{
		enums[name] = mappedName;
	}

	protected void AddStruct(string name, string mappedName)
	{
		structs[name] = mappedName;
	}

	protected void AddDelegateType(string mappedName, DelegateDefinition delegateDefinition)
	{
		delegates[mappedName] = delegateDefinition;
	}

	/// <summary>Makes the members of a type, and again under its C# keyword where it has one.</summary>
	protected void AddMethods(TypeCandidate value)
	{
		Type[] typeParameters = value.numOfGenericTypeParameters > 0 ? value.typeArguments : null;
		MakeType(value.objectType, value, value.baseName, value.mappedName, typeParameters, value.numOfGenericTypeParameters, false);
		if (keywordAliases.TryGetValue(value.name, out string keyword))
		{
			MakeType(value.objectType, value, keyword, keyword, typeParameters, value.numOfGenericTypeParameters, true);
		}
	}

	protected void AddMethods(string baseName, FeatureCandidate method)
	{
		membersByBase.AddValue(baseName, method);
	}

	protected void AddProperties(string baseName, FeatureCandidate property)
	{
		membersByBase.AddValue(baseName, property);
	}

	protected void AddFields(string baseName, FeatureCandidate field)
	{
		membersByBase.AddValue(baseName, field);
	}

	/// <summary>Keeps a public member by its name, for lookups by member name alone.</summary>
	protected void AddAccessibleMember(FeatureCandidate member)
	{
		accessibleMembers.AddValue(member.name, member);
	}

	private void ReadAssembly(Assembly assembly)
	{
		Type[] types;
		try
		{
			types = assembly.GetExportedTypes();
		}
		catch (Exception)
		{
			return;
		}
		foreach (Type type in types)
		{
			try
			{
				ReadType(type);
			}
			catch (Exception)
			{
			}
		}
	}

	private void ReadType(Type type)
	{
		if (type.Name.Length == 0 || type.Name[0] > 'z')
		{
			return;
		}
		ReflectionHelper.GetTypeNames(type, out string shortName, out string fullName);
		if (fullName.Length == 0)
		{
			return;
		}
		TypeKinds kind;
		if (type.IsEnum)
		{
			kind = TypeKinds.EnumType;
		}
		else if (type.IsInterface)
		{
			kind = TypeKinds.InterfaceType;
		}
		else if (ReflectionHelper.IsDelegate(type, shortName))
		{
			kind = TypeKinds.DotNetDelegateType;
		}
		else if (type.IsValueType)
		{
			kind = TypeKinds.DotNetStructType;
		}
		else
		{
			kind = TypeKinds.Type;
		}
		Type[] typeArguments = type.IsGenericType ? ReflectionHelper.GetGenericArguments(type) : Type.EmptyTypes;
		string baseName = typeArguments.Length > 0 ? fullName + "`" + typeArguments.Length : fullName;
		string mappedName = typeArguments.Length > 0 ? fullName + "<" + string.Join(", ", typeArguments.Select(argument => argument.Name)) + ">" : fullName;
		var candidate = new TypeCandidate(kind, fullName, mappedName, baseName, type, typeArguments);
		systemLibraryTypes[fullName + "`" + typeArguments.Length] = candidate;
		if (type.BaseType != null)
		{
			ReflectionHelper.GetTypeNames(type.BaseType, out _, out string baseTypeName);
			Conversions.AddBaseType(fullName, baseTypeName);
		}
		foreach (Type interfaceType in ReflectionHelper.GetInterfaces(type))
		{
			ReflectionHelper.GetTypeNames(interfaceType, out _, out string interfaceName);
			Conversions.AddBaseType(fullName, interfaceName);
		}
		MakeTypeCandidate(candidate);
	}
}
