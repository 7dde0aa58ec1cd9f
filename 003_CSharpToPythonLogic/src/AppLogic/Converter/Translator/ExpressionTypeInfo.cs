internal sealed partial class ExpressionTypeInfo
{
	/// <summary>
	/// Created at the end of the constructor from the final Name, TypeArguments and ArraySuffix,
	/// after any alias or ResolveType rewrite. ConvertExpression uses it to rewrite the type's name
	/// inside an expression. The list append and insert handling uses the element type's replacer
	/// the same way.
	/// </summary>
	private readonly TypeNameReplacer typeNameReplacer;
	/// <summary>
	/// True only when one of the delegate lookups in the constructor returned a non-null
	/// DelegateInfo. Types that resolved to a struct, and arrays, leave it false.
	/// </summary>
	private readonly bool isDelegate;
	/// <summary>
	/// Set only when ResolveType found neither a library class nor a library struct name, so it is
	/// looked up by the project-side Name.
	/// </summary>
	private readonly DelegateInfo projectDelegate;
	private readonly DelegateInfo libraryDelegate;
	private readonly bool isPrimitive;
	private readonly bool isString;
	private readonly bool isObject;
	/// <summary>
	/// Set when ResolveType found a library type. ConvertExpression then skips per-indexer
	/// conversion, so only indexers of project or unresolved types are rewritten.
	/// </summary>
	private readonly bool isLibraryType;
	/// <summary>
	/// AddConversions overwrites this each time it meets an explicit-cast operator. When the type,
	/// its bases and its interfaces all declare one, the one processed last is kept.
	/// </summary>
	private OperatorInfo explicitCastOperator;
	private readonly System.Collections.Generic.IReadOnlyList<TypeMemberInfo> members;
	/// <summary>
	/// Number of '[' characters in the normalized suffix, so a normalized suffix of "[][]" gives 2.
	/// NextAccessType requires exactly this many indexes before it yields ArrayElementType.
	/// </summary>
	private readonly int arrayRank;
	private readonly int typeArgumentCount;
	/// <summary>
	/// Set by ResolveElementType for generic indexed collections. Together with indexerType and
	/// ArraySuffix it keeps the access loop in ConvertExpression walking into element types.
	/// </summary>
	private bool isIndexedCollection;
	/// <summary>
	/// These collection flags are only ever set to true, by AddConversions, so they accumulate
	/// across the type, its bases and its interfaces.
	/// </summary>
	private bool isDictionary;
	private bool isHashtable;
	private bool isConcurrentDictionary;
	private bool isList;
	private bool isCollection;
	private bool isEnumerable;
	/// <summary>
	/// Built only for generic indexed collections, from the last type argument, and returned by
	/// NextAccessType when an index or .get( call follows.
	/// </summary>
	private ExpressionTypeInfo elementType;
	/// <summary>
	/// Type of the first indexer of a non-generic type. It lets NextAccessType continue through
	/// ".get(" calls whose type is not given by type arguments.
	/// </summary>
	private ExpressionTypeInfo indexerType;
	/// <summary>
	/// True for list and dictionary types. It suppresses the project indexer conversion in
	/// ConvertExpression, since CollectionConverter handles their access instead.
	/// </summary>
	private bool isBuiltInCollection;

	public bool IsFullyQualified { get; }
	public bool IsStruct { get; }
	public bool IsEnumerator { get; }
	public bool IsEnum { get; }
	public string ArraySuffix { get; } = "";
	public System.Collections.Generic.IReadOnlyList<IndexerInfo> Indexers { get; }
	public string Name { get; private set; } = "";
	public string TypeArguments { get; private set; } = "";
	public TypeOptions Options { get; }
	public ExpressionTypeInfo ArrayElementType { get; }
	public bool HasIndexer { get; private set; }
	public bool HasIncrementOperator { get; private set; }
	public bool HasDecrementOperator { get; private set; }

	/// <summary>
	/// Classification runs in a fixed order: alias substitution, then arity and array rank, then
	/// ResolveType lookups, then member and kind flags. Element type resolution and the name
	/// replacer come last, because each step reads the Name and TypeArguments left by the one
	/// before.
	/// </summary>
	public ExpressionTypeInfo(string name, string typeArguments, string arraySuffix, TypeOptions options, bool isFullyQualified)
	{
		IsFullyQualified = isFullyQualified;

		// An alias replaces the name or the type arguments only where its part is non-empty. A
		// resolved alias also skips ResolveType, so such a type gets no project or library lookup.
		bool resolvedAlias = TypeAliases.TryResolve(name, typeArguments, out string aliasName, out string aliasTypeArguments);

		if (resolvedAlias)
		{
			if (aliasName.Length > 0)
			{
				name = aliasName;
			}

			if (aliasTypeArguments.Length > 0)
			{
				typeArguments = aliasTypeArguments;
			}
		}

		Options = options;

		// typeArgumentCount stays 0 for non-generic names and is the arity key passed to every
		// project and library lookup below.
		if (typeArguments.Length > 0)
		{
			TypeArguments = typeArguments;
			typeArgumentCount = TypeArgumentHelper.Count(TypeArguments);
		}

		if (arraySuffix.Length > 0)
		{
			string suffix = arraySuffix;
			ArraySuffixHelper.Normalize(ref suffix);
			ArraySuffix = suffix;
			arrayRank = TextUtils.CountChar(ArraySuffix, '[');
		}

		// Name must be set before ResolveType, which reads it and may replace it with the project
		// type's full name or an alias target.
		Name = name;

		ProjectType projectType = null;
		LibraryType libraryType = null;
		string libraryClassName = "";
		string libraryStructName = "";

		if (!resolvedAlias)
		{
			ResolveType(isFullyQualified, out projectType, out libraryType, out libraryClassName, out libraryStructName);
		}

		TypeReference baseType = null;

		if (projectType != null)
		{
			baseType = projectType.BaseType;
		}

		// Array types skip all classification here; what indexing them yields is described by
		// ArrayElementType, built at the end.
		if (ArraySuffix.Length == 0)
		{
			members = MemberLookup.GetMembers(Name, TypeArguments, baseType);

			isLibraryType = libraryType != null;

			bool isNumeric = false;

			// The first matching branch wins. Numeric is tested before simple so numeric names
			// also set isNumeric, which only feeds the IsStruct decision below.
			if (BuiltInTypes.IsNumeric(Name))
			{
				isNumeric = true;
				isPrimitive = true;
			}
			else if (BuiltInTypes.IsSimple(Name))
			{
				isPrimitive = true;
			}
			else if (libraryType != null && libraryType.Kind == TypeKind.EnumType)
			{
				IsEnum = true;
			}
			else if (projectType != null && projectType.Kind == TypeKind.EnumType)
			{
				IsEnum = true;
			}
			else if (Name == "IEnumerator" || Name == "System.Collections.Generic.IEnumerator" || Name == "System.Collections.IEnumerator")
			{
				IsEnumerator = true;
			}
			else if (libraryClassName.Length > 0 && libraryClassName == "System.Nullable")
			{
				if (TypeArguments.Length > 0)
				{
					isNumeric = BuiltInTypes.IsNumeric(TypeArgumentHelper.GetLast(TypeArguments));
				}
			}
			else if (libraryClassName == "System.String")
			{
				isString = true;
			}
			else
			{
				// Only this fall-through branch gathers collection flags and operators, so
				// primitives, strings, enums, enumerators and Nullable get none of them.
				AddConversions(Name, typeArgumentCount);

				// Base types and interfaces are walked only when the type did not resolve to a
				// library class: project types, library structs and unresolved names.
				if (libraryClassName.Length == 0)
				{
					AddInheritedConversions(baseType, Name, typeArgumentCount, projectType != null);
				}
			}

			// isObject holds for everything except strings, primitives and enums, including
			// enumerators, collections and delegates.
			if (!isString && !isPrimitive && !IsEnum)
			{
				isObject = true;
			}

			// Numerics, simple types, value types known to BuiltInTypes and enums are never
			// treated as structs here, so IsStruct marks only project or library struct types.
			if (isNumeric || isPrimitive || BuiltInTypes.IsValueType(Name))
			{
				IsStruct = false;
			}
			else if (IsEnum)
			{
				IsStruct = false;
			}
			else
			{
				// A library struct counts only when ResolveType recorded libraryStructName, that
				// is when it was found through FindStruct rather than by a fully-qualified class
				// lookup.
				if (libraryType != null && libraryType.Kind == TypeKind.DotNetStructType)
				{
					if (libraryStructName.Length > 0)
					{
						IsStruct = true;
					}
					else
					{
						IsStruct = false;
					}
				}
				else if (ProjectTypes.Instance.IsStruct(Name))
				{
					IsStruct = true;
				}

				// Delegate lookup follows the same precedence as resolution: library class name,
				// then library struct name, then the project Name.
				if (!IsStruct)
				{
					if (libraryClassName.Length > 0)
					{
						libraryDelegate = LibraryTypes.Instance.GetClassDelegate(libraryClassName, typeArgumentCount);
						isDelegate = libraryDelegate != null;
					}
					else if (libraryStructName.Length > 0)
					{
						libraryDelegate = LibraryTypes.Instance.GetStructDelegate(libraryStructName, typeArgumentCount);
						isDelegate = libraryDelegate != null;
					}
					else
					{
						projectDelegate = ProjectTypes.Instance.GetDelegate(Name, typeArgumentCount);
						isDelegate = projectDelegate != null;
					}
				}

				// Delegates get neither indexers nor an element type, so the access loop in
				// ConvertExpression never walks past them.
				if (!isDelegate)
				{
					if (libraryClassName.Length > 0)
					{
						Indexers = LibraryTypes.Instance.GetClassIndexers(libraryClassName, typeArgumentCount);
					}
					else if (libraryStructName.Length > 0)
					{
						Indexers = LibraryTypes.Instance.GetStructIndexers(libraryStructName, typeArgumentCount);
					}
					else if (projectType != null)
					{
						Indexers = ProjectTypes.Instance.GetIndexers(projectType.FullName, typeArgumentCount);
					}

					HasIndexer = Indexers != null && Indexers.Count > 0;

					// Must run after Indexers and HasIndexer are set, because the non-generic
					// branch of ResolveElementType reads them.
					ResolveElementType(isFullyQualified);
				}
			}
		}

		typeNameReplacer = new TypeNameReplacer(Name, TypeArguments, ArraySuffix);

		// The element type is built from the resolved Name with no suffix at all, so for "int[][]"
		// it describes "int", not "int[]". NextAccessType only yields it once all arrayRank
		// indexes are present.
		if (ArraySuffix.Length > 0)
		{
			ArrayElementType = new ExpressionTypeInfo(Name, typeArguments, "", Options, isFullyQualified);
		}
	}

	/// <summary>
	/// Strings, arrays and any type with an indexer, including generic indexed collections that
	/// ResolveElementType marked, count as indexable.
	/// </summary>
	public bool IsIndexable
	{
		get
		{
			return isString || ArraySuffix.Length > 0 || HasIndexer;
		}
	}

	/// <summary>
	/// A fully-qualified name goes straight to the library class lookup. Otherwise the order is:
	/// built-in system name, project type, library struct, then library class. When none of these
	/// matches, a project alias is tried.
	/// </summary>
	void ResolveType(bool fullyQualified, out ProjectType projectType, out LibraryType libraryType, out string libraryClassName, out string libraryStructName)
	{
		projectType = null;
		libraryType = null;
		libraryClassName = "";
		libraryStructName = "";

		string typeName = Name;

		if (fullyQualified)
		{
			// libraryClassName is set even if GetClass finds nothing, so later branches treat any
			// fully-qualified name as a library class. That covers inherited conversions, delegate
			// and indexer lookup.
			libraryClassName = typeName;
			libraryType = LibraryTypes.Instance.GetClass(libraryClassName, typeArgumentCount);
		}
		else
		{
			string systemName = BuiltInTypes.GetSystemName(typeName);

			// When BuiltInTypes gives a different system name, that name is looked up as a library
			// class. A mapping to "System.String" is what later sets isString.
			if (systemName != typeName)
			{
				libraryClassName = systemName;
				libraryType = LibraryTypes.Instance.GetClass(libraryClassName, typeArgumentCount);
			}
			else if (!ProjectTypes.Instance.TryGetType(typeName, typeArgumentCount, out projectType))
			{
				libraryType = LibraryTypes.Instance.FindStruct(typeName, typeArgumentCount);

				if (libraryType != null)
				{
					libraryStructName = libraryType.FullName;
				}
				else
				{
					libraryType = LibraryTypes.Instance.FindClass(typeName, typeArgumentCount);

					if (libraryType != null)
					{
						libraryClassName = libraryType.FullName;
					}
				}
			}
		}

		// Only unqualified names are rewritten. A project type replaces Name with its full name,
		// so later lookups by Name use the qualified form.
		if (!fullyQualified)
		{
			if (projectType != null)
			{
				Name = projectType.FullName;
			}
			else if (libraryClassName.Length == 0 && libraryStructName.Length == 0)
			{
				ResolveAlias();
			}
		}
	}

	/// <summary>
	/// Replaces Name, and TypeArguments when the target has them, with the alias target from
	/// ConversionContext. An alias whose last type argument equals Name is ignored. For example,
	/// Name "T" aliased to "Foo&lt;T&gt;" is left as "T", so a name is never replaced by a type
	/// that wraps it.
	/// </summary>
	bool ResolveAlias()
	{
		string aliasTarget = ConversionContext.Instance.GetAliasTarget(Name);

		if (aliasTarget.Length > 0)
		{
			GenericTypes.Split(aliasTarget, out string targetName, out string targetTypeArguments, out string targetArraySuffix);

			if (!(targetTypeArguments.Length > 0 && Name == TypeArgumentHelper.GetLast(targetTypeArguments)))
			{
				Name = targetName;

				if (targetTypeArguments.Length > 0)
				{
					TypeArguments = targetTypeArguments;
				}

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A project delegate takes precedence over a library delegate. Both out paths give null and
	/// false when the type is not a delegate.
	/// </summary>
	public bool TryGetDelegate(out DelegateInfo delegateInfo)
	{
		if (isDelegate)
		{
			if (projectDelegate != null)
			{
				delegateInfo = projectDelegate;
				return true;
			}
			else if (libraryDelegate != null)
			{
				delegateInfo = libraryDelegate;
				return true;
			}
			else
			{
				delegateInfo = null;
				return false;
			}
		}
		else
		{
			delegateInfo = null;
			return false;
		}
	}

	/// <summary>
	/// Walks up the base chain recursively, adding conversions for each base. A project base adds
	/// its implemented types and recurses on its own base; a non-project base adds its library
	/// interfaces. A base named "System." contributes only its own name. Recursion stops at a null
	/// base or when AppCore reports cancellation.
	/// </summary>
	void AddInheritedConversions(TypeReference baseType, string typeName, int argumentCount, bool isProjectType)
	{
		if (baseType != null)
		{
			AddConversions(baseType.Name, baseType.TypeArgumentCount);

			if (!StringHelpers.StartsWith(baseType.Name, "System."))
			{
				if (ProjectTypes.Instance.TryGetType(baseType.Name, baseType.TypeArgumentCount, out ProjectType baseProjectType))
				{
					System.Collections.Generic.HashSet<TypeReference> implementedTypes = [];
					ProjectTypes.Instance.AddImplementedTypes(baseProjectType.FullName, baseProjectType.TypeArgumentCount, implementedTypes);

					foreach (TypeReference implementedType in implementedTypes)
					{
						AddConversions(implementedType.Name, implementedType.TypeArgumentCount);
					}

					if (AppCore.IsCancelled)
					{
						return;
					}

					AddInheritedConversions(baseProjectType.BaseType, baseProjectType.FullName, baseProjectType.TypeArgumentCount, true);
				}
				else
				{
					System.Collections.Generic.HashSet<InterfaceReference> interfaces = LibraryTypes.Instance.GetInterfaces(baseType.Name, baseType.TypeArgumentCount);

					if (interfaces != null)
					{
						foreach (InterfaceReference implementedInterface in interfaces)
						{
							AddConversions(implementedInterface.FullName, implementedInterface.TypeArgumentCount);
						}
					}
				}
			}
		}

		// After the base chain, the type's own interfaces are added. A project type uses its
		// implemented types plus their library interfaces. Any other non-System name uses the
		// library's interface list directly.
		if (isProjectType)
		{
			System.Collections.Generic.HashSet<TypeReference> implementedTypes = [];
			ProjectTypes.Instance.AddImplementedTypesByName(typeName, argumentCount, implementedTypes);

			foreach (TypeReference implementedType in implementedTypes)
			{
				AddConversions(implementedType.Name, implementedType.TypeArgumentCount);

				if (!StringHelpers.StartsWith(implementedType.Name, "System."))
				{
					System.Collections.Generic.HashSet<InterfaceReference> interfaces = LibraryTypes.Instance.GetInterfaces(implementedType.Name, implementedType.TypeArgumentCount);

					if (interfaces != null)
					{
						foreach (InterfaceReference implementedInterface in interfaces)
						{
							AddConversions(implementedInterface.FullName, implementedInterface.TypeArgumentCount);
						}
					}
				}
			}
		}
		else if (!StringHelpers.StartsWith(typeName, "System."))
		{
			System.Collections.Generic.HashSet<InterfaceReference> interfaces = LibraryTypes.Instance.GetInterfaces(typeName, argumentCount);

			if (interfaces != null)
			{
				foreach (InterfaceReference implementedInterface in interfaces)
				{
					AddConversions(implementedInterface.FullName, implementedInterface.TypeArgumentCount);
				}
			}
		}
	}

	/// <summary>
	/// Adds to the flags without clearing them, so calls for a type, its bases and its interfaces
	/// combine. Lists and dictionaries return early, so their operators are never read. A name
	/// matching IsList is never tested as a dictionary.
	/// </summary>
	void AddConversions(string typeName, int argumentCount)
	{
		if (CollectionConverter.IsList(typeName))
		{
			isList = true;
			isBuiltInCollection = true;
			return;
		}

		if (CollectionConverter.IsDictionary(typeName))
		{
			isDictionary = true;
			isBuiltInCollection = true;

			// Hashtable and ConcurrentDictionary keep isDictionary but also set their own flag.
			// ConvertDictionaryAccess receives both flags and can treat them differently.
			if (typeName == "Hashtable" || typeName == "System.Collections.Hashtable")
			{
				isHashtable = true;
			}
			else if (typeName == "ConcurrentDictionary" || typeName == "System.Collections.Concurrent.ConcurrentDictionary")
			{
				isConcurrentDictionary = true;
			}

			return;
		}

		switch (typeName)
		{
			case "ICollection" or "System.Collections.Generic.ICollection":
			isCollection = true;
			return;
			case "IEnumerable" or "System.Collections.Generic.IEnumerable" or "System.Collections.IEnumerable":
			isEnumerable = true;
			return;
		}

		// Only project-declared operators are scanned; explicit casts, increment and decrement are
		// recorded and other kinds ignored.
		if (ProjectTypes.Instance.GetOperators(typeName, argumentCount) is System.Collections.Generic.IReadOnlyList<OperatorInfo> operators)
		{
			foreach (OperatorInfo operatorInfo in operators)
			{
				if (operatorInfo.Kind == OperatorKind.OpExplicitCast)
				{
					explicitCastOperator = operatorInfo;
				}
				else if (operatorInfo.Kind == OperatorKind.OpIncrement)
				{
					HasIncrementOperator = true;
				}
				else if (operatorInfo.Kind == OperatorKind.OpDecrement)
				{
					HasDecrementOperator = true;
				}
			}
		}
	}

	public bool ElementHasIndexer
	{
		get
		{
			return elementType != null && elementType.HasIndexer;
		}
	}

	public bool ElementIsEnum
	{
		get
		{
			return elementType != null && elementType.IsEnum;
		}
	}

	/// <summary>
	/// With nested set, it reaches two levels down: the indexer type's own indexer type, falling
	/// back to the first level when that is null. arraySuffix is always returned empty.
	/// </summary>
	public bool TryGetIndexerType(bool nested, out string typeName, out string typeArguments, out string arraySuffix)
	{
		if (indexerType != null)
		{
			if (nested && indexerType.indexerType != null)
			{
				typeName = indexerType.indexerType.Name;
				typeArguments = indexerType.indexerType.TypeArguments;
				arraySuffix = "";
			}
			else
			{
				typeName = indexerType.Name;
				typeArguments = indexerType.TypeArguments;
				arraySuffix = "";
			}

			return true;
		}
		else
		{
			typeName = "";
			typeArguments = "";
			arraySuffix = "";
			return false;
		}
	}

	/// <summary>
	/// Generic types get an element type from their last type argument when GenericTypes calls them
	/// indexed collections. Non-generic types with indexers get indexerType from their first
	/// indexer.
	/// </summary>
	void ResolveElementType(bool fullyQualified)
	{
		if (TypeArguments.Length > 0)
		{
			isIndexedCollection = GenericTypes.IsIndexedCollection(Name);

			if (isIndexedCollection)
			{
				// The element is the last type argument, so type arguments "string, Foo" give
				// "Foo". An empty result or a parenthesized cast disables indexing.
				string elementTypeName = TypeArgumentHelper.GetLast(TypeArguments);

				if (elementTypeName.Length == 0)
				{
					isIndexedCollection = false;
					return;
				}

				// A cast of an array index with the opening paren included isn't expected,
				// so for now just exclude it rather than trying to include it.
				if (elementTypeName.StartsWith('('))
				{
					isIndexedCollection = false;
					return;
				}

				// HasIndexer is set even though Indexers may be null, so IsIndexable and
				// ElementHasIndexer see generic collections as indexable.
				HasIndexer = true;

				GenericTypes.Split(elementTypeName, out string elementName, out string elementTypeArguments, out string elementArraySuffix);

				// Recursive construction, so nested generics such as a list of lists build a chain
				// of element types that the access loop can follow level by level.
				elementType = new ExpressionTypeInfo(elementName, elementTypeArguments, elementArraySuffix, new TypeOptions(), fullyQualified);
			}
		}
		else if (HasIndexer && !resolvingIndexerType && Indexers != null)
		{
			// Get the type of this extension-method/property/indexer.
			string indexerName;
			string indexerTypeArguments;
			string indexerArraySuffix;
			// Only the first indexer's declared type is used, split into name, type arguments and
			// array suffix.
			GenericTypes.Split(Indexers[0].TypeName, out indexerName, out indexerTypeArguments, out indexerArraySuffix);

			string shortName = GenericTypes.GetShortName(indexerName);

			// The static guard is raised when the indexer returns this same type by short name,
			// for example Name "My.Node" with an indexer typed "Node". Constructing that type then
			// skips its own indexer branch instead of recursing again.
			resolvingIndexerType = Name == shortName || StringHelpers.EndsWith(Name, '.' + shortName);

			try
			{
				indexerType = new ExpressionTypeInfo(indexerName, indexerTypeArguments, indexerArraySuffix, new TypeOptions(), fullyQualified);
			}
			finally
			{
				// Reset in finally so the shared flag is cleared even if the nested constructor
				// throws.
				resolvingIndexerType = false;
			}
		}
	}

	/// <summary>
	/// Static, so it is shared by every instance and every nested construction, not kept per type.
	/// </summary>
	static bool resolvingIndexerType = false;

	/// <summary>
	/// Consumes one index access starting at position, which is the current end of the access. It
	/// appends the consumed text to accessText, advances position and returns the type of the
	/// result. A null return, with kind None, ends the access loop in ConvertExpression.
	/// </summary>
	ExpressionTypeInfo NextAccessType(ref string expression, ref string accessText, ref int position, out AccessKind kind)
	{
		kind = AccessKind.None;

		if (ArraySuffix.Length > 0)
		{
			if (position < expression.Length && TextUtils.NextNonSpace(expression, position) == '[')
			{
				int openIndex = expression.IndexOf('[', position);
				char nextChar = TextUtils.NextNonSpace(expression, openIndex + 1);

				// Brackets directly followed by ']', ',' or '[' are not an index, such as "[]" or
				// "[,]", so no element access is taken.
				if (nextChar != ']' && nextChar != ',' && nextChar != '[')
				{
					int closeIndex = Brackets.FindArrayIndexEnd(expression, openIndex, arrayRank, out int indexCount);

					if (closeIndex > -1)
					{
						// position advances past the brackets even when the index count differs
						// from arrayRank, but then no element type is returned.
						position = closeIndex + 1;

						if (indexCount == arrayRank)
						{
							accessText = accessText + expression.Substring(openIndex, 1 + closeIndex - openIndex);

							if (ArrayElementType != null)
							{
								kind = AccessKind.ArrayObjectType;

								return ArrayElementType;
							}
						}
					}
				}
			}
		}
		else if (isIndexedCollection)
		{
			if (elementType == null)
			{
				return null;
			}

			// Indexed collections accept both a C# style "[...]" index and an already-converted
			// ".get(...)" call, and both yield elementType.
			if (position < expression.Length)
			{
				if (TextUtils.NextNonSpace(expression, position) == '[')
				{
					int openIndex = expression.IndexOf('[', position);
					int closeIndex = Brackets.FindClosing(expression, openIndex);

					if (closeIndex > -1)
					{
						accessText = accessText + expression.Substring(position, 1 + closeIndex - position);
						position = closeIndex + 1;
						kind = AccessKind.GenericTypeWithIndexer;
						return elementType;
					}
				}
				else if (TextUtils.NextTokenIs(expression, position, ".get(", false, true))
				{
					int openIndex = expression.IndexOf('(', position);
					int closeIndex = Brackets.FindClosing(expression, openIndex);

					if (closeIndex > -1)
					{
						accessText = accessText + expression.Substring(position, 1 + closeIndex - position);
						position = closeIndex + 1;
						kind = AccessKind.GenericTypeWithIndexer;
						return elementType;
					}
				}
			}
		}
		else if (indexerType != null)
		{
			// Non-generic indexer types follow only a ".get(" call with a non-empty argument list.
			if (position < expression.Length && TextUtils.NextTokenIs(expression, position, ".get(", false, true))
			{
				int openIndex = expression.IndexOf('(', position);

				if (TextUtils.NextNonSpace(expression, openIndex + 1) != ')')
				{
					int closeIndex = Brackets.FindClosing(expression, openIndex);

					if (closeIndex > -1)
					{
						accessText = accessText + expression.Substring(position, 1 + closeIndex - position);
						position = closeIndex + 1;
						kind = AccessKind.NonGenericTypeWithIndexer;
						return indexerType;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// start and end bound the access text of a value of this type within expression. Each
	/// converter rewrites expression in place and moves the bounds to match. A negative memberIndex
	/// turns off member conversion. isTopLevel only affects argument replacement in list appends
	/// and inserts.
	/// </summary>
	public static void ConvertExpression(ExpressionTypeInfo type, ref string expression, bool isTopLevel, ref int start, ref int end, string ownerName, System.Collections.Generic.List<string> usedNames, ref int memberIndex, ConversionState state)
	{
		bool parenthesized = GenericTypes.IsParenthesized(expression, start, end);

		// Widens the bounds to include enclosing parentheses; the finally block narrows them by
		// one on each side again.
		if (parenthesized)
		{
			end++;
			start--;
		}

		try
		{
			string accessText = expression.Substring(start, end - start);

			if (AppCore.IsCancelled)
			{
				return;
			}

			// Any inner nested access is converted first. Because that rewrite can shift text, the
			// original access text is searched for again from start. If it is no longer at start,
			// the bounds move to where it was found, or stay if it is gone, and this call stops.
			if (NestedAccess.TryFind(expression, start, end, out int innerStart, out int innerLast))
			{
				int innerEnd = innerLast + 1;

				ConvertExpression(type, ref expression, false, ref innerStart, ref innerEnd, ownerName, usedNames, ref memberIndex, state);

				int foundIndex = TextUtils.FindWord(expression, accessText, start, true);

				if (foundIndex != start)
				{
					if (foundIndex > -1)
					{
						start = foundIndex;
						end = start + accessText.Length;
					}

					return;
				}
			}

			bool first = true;

			// The first pass always runs for the given type. Later passes run only while the
			// current type can be indexed further, stepping from a list or array to its element
			// type via NextAccessType.
			while (first || type.isIndexedCollection || type.indexerType != null || type.ArraySuffix.Length > 0)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					type = type.NextAccessType(ref expression, ref accessText, ref end, out AccessKind kind);

					if (type == null)
					{
						return;
					}
				}

				type.typeNameReplacer.Replace(ref expression, ownerName, ref start, ref end);

				if (type.ArraySuffix.Length > 0)
				{
					CollectionConverter.ConvertArrayAccess(ref expression, accessText, ref start, ref end);
				}
				else
				{
					// A successful member conversion ends the whole conversion, so no collection
					// or object rewriting follows it.
					if (type.members != null && memberIndex > -1 && MemberAccessConverter.TryConvert(ref expression, type.members, accessText, ref start, ref end, out TypeMemberInfo member, state))
					{
						return;
					}

					if (type.HasIndexer && type.Indexers != null && !type.isLibraryType && !type.isBuiltInCollection)
					{
						foreach (IndexerInfo indexer in type.Indexers)
						{
							indexer.Convert(ref expression, accessText, ref start, ref end);
						}
					}

					// Delegates never get an element or indexer type and never reach here as
					// arrays, so continue leaves the loop after the assignment and invoke checks.
					if (type.isDelegate)
					{
						if (type.projectDelegate != null || type.libraryDelegate != null)
						{
							if (TryConvertDelegateAssignment(ref expression, start, end, type, type.Name, type.TypeArguments))
							{
								return;
							}

							// A direct call on a project delegate gets ".invoke" inserted at end,
							// so "handler(x)" becomes "handler.invoke(x)".
							if (type.projectDelegate != null && end < expression.Length && TextUtils.NextNonSpace(expression, end) == '(')
							{
								expression = expression.Insert(end, ".invoke");
								return;
							}

							continue;
						}
					}
					
					// A cast operator, the object conversion and at most one collection conversion
					// can all apply to the same access, in this order.
					if (type.explicitCastOperator != null)
					{
						type.explicitCastOperator.ConvertCast(ref expression, type.Name, accessText, ref start, ref end);
					}

					if (type.isObject)
					{
						ObjectAccessConverter.Convert(ref expression, accessText, ref start, ref end);
					}

					if (type.isString)
					{
						CollectionConverter.ConvertStringAccess(ref expression, accessText, ref start, ref end);
					}
					else if (type.isList)
					{
						CollectionConverter.ConvertListAccess(ref expression, accessText, ref start, ref end);

						// A single-argument append has that argument rewritten with the element
						// type's name replacer, and the argument list is replaced only when the
						// replacer reports a change.
						if (end < expression.Length && TextUtils.NextTokenIs(expression, end, ".append(", false, true))
						{
							int openIndex = expression.IndexOf('(', end);
							int closeIndex = Brackets.FindClosing(expression, openIndex);

							if (closeIndex > -1)
							{
								string arguments = Brackets.GetContents(expression, openIndex, closeIndex);

								if (arguments.Length > 0)
								{
									System.Collections.Generic.List<string> parts = TextUtils.SplitTopLevel(arguments, ',', false);

									if (parts.Count == 1)
									{
										if (type.elementType != null)
										{
											string argument = arguments;

											if (argument.Length > 0 && type.elementType.typeNameReplacer.ReplaceInArgument(ref argument, ownerName, isTopLevel, false))
											{
												expression = StringHelpers.ReplaceRange(expression, 1 + openIndex, closeIndex - openIndex - 1, argument);
											}
										}
									}
								}
							}
						}
						else if (end < expression.Length && TextUtils.NextTokenIs(expression, end, ".insert(", false, true))
						{
							int openIndex = expression.IndexOf('(', end);
							int closeIndex = Brackets.FindClosing(expression, openIndex);

							if (closeIndex > -1)
							{
								string arguments = Brackets.GetContents(expression, openIndex, closeIndex);

								if (arguments.Length > 0)
								{
									System.Collections.Generic.List<string> parts = TextUtils.SplitTopLevel(arguments, ',', false);

									if (parts.Count == 2)
									{
										if (type.elementType != null)
										{
											string argument = parts[1].Trim();

											if (argument.Length > 0 && type.elementType.typeNameReplacer.ReplaceInArgument(ref argument, ownerName, isTopLevel, false))
											{
												expression = StringHelpers.ReplaceRange(expression, 1 + openIndex, closeIndex - openIndex - 1, parts[0].Trim() + ", " + argument);
											}
										}
									}
								}
							}
						}
					}
					else if (type.isEnumerable)
					{
						CollectionConverter.ConvertEnumerableAccess(ref expression, accessText, ref start, ref end);
					}
					else if (type.isDictionary)
					{
						CollectionConverter.ConvertDictionaryAccess(ref expression, accessText, ref start, ref end, type.isConcurrentDictionary, type.isHashtable);
					}
					else if (type.isCollection)
					{
						CollectionConverter.ConvertCollectionAccess(ref expression, accessText, ref start, ref end);
					}
				}
			}
		}
		finally
		{
			if (parenthesized)
			{
				start++;
				end--;
			}
		}
	}

	/// <summary>
	/// Handles "name = rhs" when the text before start is empty or only the declared type name with
	/// its type arguments. Comparisons with "==" are rejected. The right side is classified as a
	/// "new" delegate creation, a parenthesized or single-parameter lambda, or a method group known
	/// to DeclarationRegistry. It is rewritten to a call of the delegate type with the target and
	/// self or None.
	/// </summary>
	static bool TryConvertDelegateAssignment(ref string expression, int start, int end, ExpressionTypeInfo type, string name, string typeArguments)
	{
		if (end < expression.Length && TextUtils.NextNonSpace(expression, end) == '=')
		{
			int equalsIndex = expression.IndexOf('=', end);

			if (expression[equalsIndex + 1] == '=')
			{
				return false;
			}
			else if (!string.IsNullOrWhiteSpace(expression[..start]) && expression[..start].Trim() != name + typeArguments)
			{
				return false;
			}

			if (TextUtils.NextNonSpace(expression, 1 + equalsIndex) == '(')
			{
				int openIndex = expression.IndexOf('(', 1 + equalsIndex);
				int closeIndex = Brackets.FindClosing(expression, openIndex);

				if (closeIndex > 0)	
				{
					// Outer parentheses are stripped only when they close the expression or
					// precede a final ';', for example "d = (x => x);" becomes "d = x => x;". The
					// close paren is removed first so openIndex stays valid.
					if (closeIndex + 1 == expression.Length || (expression[closeIndex + 1] == ';' && closeIndex + 2 == expression.Length))
					{
						expression = expression.Remove(closeIndex, 1);
						expression = expression.Remove(openIndex, 1);
					}
				}
			}

			string word = Identifiers.GetWordAt(expression, 1 + equalsIndex);
			int arrowIndex = -1;
			string lambdaBody = "";
			bool hasLambdaBody = false;
			bool isDelegateCreation = false;
			string targetMethod = "";
			bool isMethodGroup = false;
			string lambdaParameters = "";

			if (word == "new")
			{
				int newIndex = StringHelpers.IndexOfWord(expression, "new", 1 + equalsIndex);

				// DelegateCreation.Parse supplies either a target method or a lambda. A "new"
				// expression with neither is not treated as a delegate assignment.
				DelegateCreation.Parse(expression, newIndex, out targetMethod, out isMethodGroup, out _, out int argumentsIndex, out int bodyIndex, out bool isLambda);

				if (targetMethod.Length > 0)
				{
					isDelegateCreation = true;
				}
				else if (isLambda)
				{
					arrowIndex = StringHelpers.IndexOfWord(expression, "=>", argumentsIndex);

					if (bodyIndex > -1)
					{
						hasLambdaBody = true;
					}
				}
				else
				{
					return false;
				}
			}
			else if (targetMethod.Length == 0)
			{
				if (word.Length == 0)
				{
					if (TextUtils.NextNonSpace(expression, 1 + equalsIndex) == '(')
					{
						int openIndex = expression.IndexOf('(', 1 + equalsIndex);
						int closeIndex = Brackets.FindClosing(expression, openIndex);

						if (closeIndex > -1 && closeIndex < expression.Length - 1)
						{
							if (TextUtils.NextTokenIs(expression, 1 + closeIndex, "=>", true, true))
							{
								arrowIndex = StringHelpers.IndexOfWord(expression, "=>", 1 + closeIndex);
								// A body needs at least two characters after "=>"; for "(a) => b"
								// the arrow is followed by " b", so hasLambdaBody is true.
								hasLambdaBody = arrowIndex + 2 < expression.Length - 1;

								string parameterList = expression.Substring(1 + openIndex, closeIndex - openIndex - 1);

								if (parameterList.Length > 0)
								{
									System.Collections.Generic.List<string> parameters = TextUtils.SplitTopLevel(parameterList, ',', false);
									lambdaParameters = "";

									// Each parameter name goes through Identifiers.ToPythonName. A
									// default value after '=' is kept and appended as " = value",
									// and parameters are joined with ", ".
									for (int index = 0; index < parameters.Count; index++)
									{
										if (index > 0)
										{
											lambdaParameters = lambdaParameters + ", ";
										}

										string defaultValue;
										int assignIndex = parameters[index].IndexOf('=');
										string parameterName;

										if (assignIndex > -1)
										{
											defaultValue = parameters[index][(assignIndex + 1)..].TrimStart();
											parameterName = Identifiers.ToPythonName(parameters[index][..assignIndex].Trim(), -1);
										}
										else
										{
											defaultValue = "";
											parameterName = Identifiers.ToPythonName(parameters[index].Trim(), -1);
										}

										if (defaultValue.Length > 0)
										{
											lambdaParameters = lambdaParameters + parameterName + " = " + defaultValue;
										}
										else
										{
											lambdaParameters = lambdaParameters + parameterName;
										}
									}
								}
							}
							else
							{
								// A parenthesized right side not followed by "=>" is an ordinary
								// expression, not a lambda.
								return false;
							}
						}
					}
				}
				else
				{
					// A single word followed by "=>" is a one-parameter lambda whose parameter
					// text is that word unchanged.
					int afterWord = StringHelpers.IndexOfWord(expression, word, 1 + equalsIndex) + word.Length;

					if (TextUtils.NextTokenIs(expression, afterWord, "=>", true, true))
					{
						arrowIndex = StringHelpers.IndexOfWord(expression, "=>", afterWord);
						hasLambdaBody = arrowIndex + 2 < expression.Length - 1;
						lambdaParameters = word;
					}
				}

				// A method group is a word that DeclarationRegistry knows as a method and that
				// ends the right side once trailing spaces and ';' are trimmed, as in "d =
				// OnTick;".
				if (arrowIndex == -1 && global::DeclarationRegistry.Instance.ContainsMethod(word) && StringHelpers.EndsWith(expression[(1 + equalsIndex)..].TrimEnd(" ;".ToCharArray()), word))
				{
					targetMethod = word;
					isMethodGroup = true;
					isDelegateCreation = true;
				}
			}

			// Without a body after the arrow, isDelegateCreation stays false and the method
			// returns false.
			if (arrowIndex > -1)
			{
				if (hasLambdaBody)
				{
					GetLambdaBody(expression, arrowIndex, out lambdaBody);
					isDelegateCreation = true;
				}
			}

			if (isDelegateCreation)
			{
				string delegateName;

				// The delegate's full name is preferred; the plain name is used only when neither
				// delegate lookup succeeded.
				if (type.projectDelegate != null)
				{
					delegateName = type.projectDelegate.FullName;
				}
				else if (type.libraryDelegate != null)
				{
					delegateName = type.libraryDelegate.FullName;
				}
				else
				{
					delegateName = name;
				}

				if (targetMethod.Length > 0)
				{
					string currentClassName = ConversionContext.Instance.GetCurrentClassName();

					// A bare identifier is qualified with the current class's Python type
					// reference; a "this." prefix is replaced by the current class name, or
					// dropped when there is none.
					if (!targetMethod.Contains('.'))
					{    
						if (currentClassName.Length > 0 && Identifiers.IsIdentifier(targetMethod))
						{
							targetMethod = CSharpToPythonLogic.UserSymbolTable.Instance.PythonTypeReference(currentClassName) + "." + targetMethod;
						}
					}
					else if (StringHelpers.StartsWith(targetMethod, "this."))
					{
						if (currentClassName.Length > 0)
						{
							targetMethod = currentClassName + "." + targetMethod["this.".Length..];
						}
						else
						{
							targetMethod = targetMethod["this.".Length..];
						}
					}

					// Only static method groups are bound with None; other targets, including
					// those from "new" creations, are bound with self.
					if (isMethodGroup && ProjectTypes.Instance.IsStaticMethod(targetMethod))
					{
						expression = expression[..(1 + equalsIndex)] + " " + delegateName + "(" + targetMethod + ", None)";
					}
					else
					{
						expression = expression[..(1 + equalsIndex)] + " " + delegateName + "(" + targetMethod + ", self)";
					}
				}
				else if (lambdaBody.Length > 0)
				{
					// Lambdas are always bound with None. Their parameters, if any, go between
					// "lambda" and the colon.
					if (lambdaParameters.Length > 0)
					{
						expression = expression[..(1 + equalsIndex)] + " " + delegateName + "(lambda " + lambdaParameters + " : " + lambdaBody + ", None)";
					}
					else
					{
						expression = expression[..(1 + equalsIndex)] + " " + delegateName + "(lambda : " + lambdaBody + ", None)";
					}
				}

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// When the arrow sits inside round brackets, for example as a call argument, the body ends at
	/// the matching close and only the first top-level comma part is taken. Otherwise it runs to
	/// the end of the expression, trimmed and without a trailing ';'.
	/// </summary>
	static void GetLambdaBody(string expression, int arrowIndex, out string body)
	{
		int bodyStart = arrowIndex + 2;

		if (Brackets.IsEnclosed(expression, arrowIndex, BracketKind.Round))
		{
			int openIndex = Brackets.FindEnclosingOpen(expression, arrowIndex, BracketKind.Round);
			int closeIndex = Brackets.FindClosing(expression, openIndex);

			if (closeIndex > -1)
			{
				System.Collections.Generic.List<string> parts = TextUtils.SplitTopLevel(expression[bodyStart..closeIndex].Trim(), ',', false);
				body = parts[0];
			}
			else
			{
				body = expression[bodyStart..].Trim().TrimEnd(';');
			}
		}
		else
		{
			body = expression[bodyStart..].Trim().TrimEnd(';');
		}
	}
}
