/*
 * Turns reflected .NET types into candidate records the converter later uses to rewrite C# member
 * access and calls. MakeTypeCandidate registers enums, structs, interfaces, delegates and ordinary
 * types, and records each mapped name against its original name so inheritance can be checked.
 * MakeType fills per-name tables of constructors, properties, methods and fields. The TryOutput
 * methods look up those tables by derived or base name and let each stored candidate try to emit
 * code in turn, stopping at the first that succeeds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace CSharpToPythonLogic
{
	internal sealed class DotNetTypeProvider : TypeProviderBase
	{
		/// <summary>
		/// Interface definitions keyed by mapped name; IsLengthMethod passes every stored item to
		/// the expression-name check.
		/// </summary>
		private readonly ConcurrentListDictionary<InterfaceDefinition> interfaces = new ConcurrentListDictionary<InterfaceDefinition>();
		/// <summary>
		/// Keyed by mapped name, holding the original names registered for interface, delegate and
		/// ordinary types; CPP_IsInheritedFrom reads it.
		/// </summary>
		private readonly ConcurrentListDictionary<string> derivedToBases = new ConcurrentListDictionary<string>();
		/// <summary>
		/// Static, so the index-parameter arrays cached here are shared by every provider instance;
		/// entries are never removed.
		/// </summary>
		private static readonly ConcurrentDictionary<PropertyInfo, ParameterInfo[]> propertyIndexParameters = new ConcurrentDictionary<PropertyInfo, ParameterInfo[]>();

		public DotNetTypeProvider(string logicDirectory) : base(logicDirectory)
		{
		}

		public DotNetTypeProvider(Assembly assembly, string logicDirectory, bool sDotNetHelperDll) : base(assembly, logicDirectory, sDotNetHelperDll)
		{
		}

		/// <summary>
		/// Looks up the names stored under baseType and returns true if type equals one or is a
		/// subtype of one; an unknown baseType gives false. For example, after an interface with
		/// mapped name M and name N is registered, CPP_IsInheritedFrom("N", "M") is true.
		/// </summary>
		public bool CPP_IsInheritedFrom(string type, string baseType)
		{
			if (derivedToBases.TryGetValue(baseType, out var bases))
			{
				foreach (var t in bases)
				{
					if (type == t) return true;
					if (Conversions.IsSubtypeOf(type, t)) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The result comes entirely from CommonUtilities.GetExpressionName, given the name, the
		/// count and all registered interfaces.
		/// </summary>
		public bool IsLengthMethod(string name, int count) =>
			CommonUtilities.GetExpressionName(name, count, interfaces.Items);
		/// <summary>
		/// Each handled case returns, so only kinds outside the switch reach the Type check at the
		/// end.
		/// </summary>
		protected override void MakeTypeCandidate(TypeCandidate value)
		{
			switch (value.type)
			{
				case TypeKinds.EnumType:
				{
					AddEnum(value.name, value.mappedName);
					return;
				}
				case TypeKinds.DotNetStructType:
				{
					AddStruct(value.name, value.mappedName);
					AddMethods(value);
					return;
				}
				case TypeKinds.InterfaceType:
				{
					derivedToBases.AddValue(value.mappedName, value.name);
					var cppInterface = new InterfaceDefinition(value.name, value.numOfGenericTypeParameters);
					interfaces.AddValue(value.mappedName, cppInterface);
					AddMethods(value);
					return;
				}
				case TypeKinds.DotNetDelegateType:
				{
					derivedToBases.AddValue(value.mappedName, value.name);
					// A delegate's signature is read from its Invoke method; if there is none,
					// nothing is registered beyond the inheritance entry.
					var invokeMethod = value.objectType.GetMethod("Invoke");
					if (invokeMethod is not null)
					{
						var parameters = new List<MethodParameter>();
						var invokeParameters = invokeMethod.GetParameters();
						// Reflection reports a void return as a type named "Void", so any other
						// name counts as a return value.
						bool hasReturnType = invokeMethod.ReturnType.Name != "Void";
						var numOfParameters = invokeParameters?.Length ?? 0;
						var numOfNonOptionalParameters = 0;
						string paramTypes = "(";
						string arguments = "(";
						// Starts from the reflected return type name or "void", then appends "
						// invoke(" and the parameters.
						string parameterAndArgumentTypeNames = (hasReturnType ? 
							invokeMethod.ReturnType.Name : "void") + " invoke(";
						if (invokeParameters is not null)
						{
							// The flag starts false and turns true after the first parameter, so
							// only later parameters are preceded by ", "; for parameters a and b,
							// arguments becomes "(a, b)".
							bool first = false;
							foreach (var param in invokeParameters)
							{
								if (!param.IsOptional) 
									numOfNonOptionalParameters++;

								ReflectionHelper.GetMappedNameAndTypes(param.ParameterType, out var qualifier, out var paramName, out var paramType);
								// Qualifier, mapped name and type text are joined directly, then a
								// space and the parameter name.
								var paramNameTypeQualifier = qualifier + paramName + paramType + " " + param.Name;
								if (first)
								{
									paramTypes += ", ";
									parameterAndArgumentTypeNames += ", ";
									arguments += ", ";
								}
								else
								{
									first = true;
								}

								paramTypes += paramNameTypeQualifier;
								parameterAndArgumentTypeNames += paramNameTypeQualifier;
								arguments += param.Name;
								parameters.Add(new MethodParameter(param.Name, qualifier, paramType, paramName,
									"", false, false, new GenericArguments(), false));
							}
						}
						paramTypes += ")";
						arguments += ")";
						parameterAndArgumentTypeNames += ")";

						var functionTypeParameters = "";
						// For two type arguments T1 and T2 this builds "<T1, T2>"; a string still
						// equal to "<" means no argument has been added yet, so no separator is
						// written.
						if (value.numOfGenericTypeParameters > 0)
						{
							functionTypeParameters += "<";
							foreach (var argument in value.typeArguments)
							{
								if (functionTypeParameters != "<")
									functionTypeParameters += ", ";
								functionTypeParameters += argument.Name;
							}
							functionTypeParameters += ">";
						}

						AddDelegateType(value.mappedName, new DelegateDefinition(value.name,
							value.numOfGenericTypeParameters, hasReturnType, functionTypeParameters,
							paramTypes, arguments, parameterAndArgumentTypeNames, numOfParameters,
							numOfNonOptionalParameters, parameters));
					}
					return;
				}
			}
			// Ordinary types other than System.String get an inheritance entry, their methods and
			// their public nested type names.
			if (value.type == TypeKinds.Type && value.baseName != CSharpToPythonLogic.Name.SystemString)
			{
				derivedToBases.AddValue(value.mappedName, value.name);
				AddMethods(value);
				var nestedTypes = value.objectType.GetNestedTypes(BindingFlags.Public);
				if (nestedTypes is not null)
				{
					TypeCandidate? type;
					// Generic types are looked up with their generic parameter count and others
					// with 0, so the key matches how the library type was registered.
					if (value.objectType.IsGenericType)
						type = GetSystemLibraryType(value.name, value.numOfGenericTypeParameters);
					else
						type = GetSystemLibraryType(value.name, 0);
					if (type is not null)
					{
						foreach (var nestedType in nestedTypes)
						{
							type.AddNestedType(nestedType.Name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Enums get only fields, interfaces only properties and methods, and every other kind gets
		/// constructors, properties, methods and fields.
		/// </summary>
		protected override void MakeType(Type type, TypeCandidate resolvedType, string baseName, string derivedName,
			Type[]? typeParameters, int numOfTypeParameters, bool madeFromShortcut)
		{
			if (resolvedType.type != TypeKinds.InterfaceType && resolvedType.type != TypeKinds.EnumType)
			{
				MakeConstructors(type, derivedName, baseName, numOfTypeParameters, typeParameters);
			}
			if (resolvedType.type != TypeKinds.EnumType)
			{
				MakeProperties(type, derivedName, baseName, numOfTypeParameters, resolvedType);
			}
			if (resolvedType.type != TypeKinds.EnumType)
			{
				MakeMethods(type, derivedName, baseName, numOfTypeParameters, typeParameters, resolvedType);
			}
			if (resolvedType.type != TypeKinds.InterfaceType)
			{
				MakeFields(type, derivedName, baseName, numOfTypeParameters, resolvedType);
			}
		}

		/// <summary>
		/// Parameterless constructors are skipped. Each constructor is its own candidate named
		/// after baseName and stored under baseName, and any exception while building one drops
		/// only that constructor.
		/// </summary>
		private void MakeConstructors(Type type, string derivedName, string baseName, int numOfTypeParameters,
			Type[]? typeParameters)
		{
			List<FeatureCandidate>? candidatesWithOverloads = null;
			var constructors = type.GetConstructors();
			foreach (var constructor in constructors)
			{
				try
				{
					var parameters = constructor.GetParameters();
					if (parameters.Length == 0)
						continue;
					var candidateParameters = ReflectionHelper.MakeParameters(parameters, typeParameters, null,
						out var numOfNonOptionalParameters, out _);
					var cppFunction = new FeatureCandidate(FeatureTypes.Methods, baseName, baseName, false, 
						constructor.IsStatic, baseName, derivedName, numOfTypeParameters, false, false, 
						"", "", candidateParameters, numOfNonOptionalParameters, null, false, 
						generateCompleteOutput, false, false);
					// Overloads are chained: the first candidate with parameter candidates starts
					// the list, and each later one is linked to all earlier ones before being
					// appended.
					if (cppFunction.parameterSet.numOfCandidates > 0)
					{
						if (candidatesWithOverloads is null)
							candidatesWithOverloads = new List<FeatureCandidate>();
						else
							cppFunction.AddOverloads(candidatesWithOverloads);
						candidatesWithOverloads.Add(cppFunction);
					}
					ConstructorsByBase.AddValue(baseName, cppFunction);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Properties that take index parameters are skipped; all others with a getter or setter
		/// become candidates. Protected ones are stored by base name only, while the rest also
		/// become accessible members, and unless the type is System.String, are listed under the
		/// derived name for TryOutputProperty.
		/// </summary>
		private void MakeProperties(Type type, string derivedName, string baseName, int numOfTypeParameters, TypeCandidate resolvedType)
		{
			var isString = resolvedType.baseName == CSharpToPythonLogic.Name.SystemString;
			var indexerNames = ReflectionHelper.GetIndexerNames(type);
			foreach (var prop in type.GetProperties(ReflectionHelper.Flags))
			{
				if (indexerNames.Contains(prop.Name))
				{
					// The index-parameter array is computed once per PropertyInfo and cached; if
					// two threads race, both compute it and only one is kept.
					if (!propertyIndexParameters.TryGetValue(prop, out var indexParameters))
					{
						indexParameters = prop.GetIndexParameters();
						propertyIndexParameters.TryAdd(prop, indexParameters);
					}
					if (indexParameters.Length > 0) 
						continue;
				}
				if (generateCompleteOutput || !IsMethodNameExcluded(prop.Name))
				{
					ReflectionHelper.GetAccessors(prop, out var hasGet, out var hasSet, out var isStatic, out var isFamily,
						out var isAbstract);
					if (hasGet || hasSet)
					{
						string identifier;
						// Reserved words get the "@" prefix so they remain usable identifiers in
						// C#.
						if (Keywords.IsReserved(prop.Name))
							identifier = "@" + prop.Name;
						else
							identifier = prop.Name;
						var propertyType = prop.PropertyType;
						ReflectionHelper.GetMappedNameAndTypes(propertyType, out var returnTypeQualifier, out var returnTypeName,
							out var returnTypeNameWithoutQualifier);
						try
						{
							var genericArguments = new GenericArguments(
								propertyType.IsGenericParameter ? propertyType.GenericParameterPosition : -1,
								-1);
							var cppProp = new FeatureCandidate(FeatureTypes.Properties, identifier, returnTypeQualifier, 
								isFamily, isStatic, baseName, derivedName, numOfTypeParameters, 
								hasGet, hasSet, returnTypeName, returnTypeNameWithoutQualifier, null, 0, 
								genericArguments, false, generateCompleteOutput, isAbstract, false);
							// Abstract properties are not stored by base name but can still become
							// accessible members below.
							if (!isAbstract)
								AddProperties(baseName, cppProp);
							if (isFamily)
								continue;
							AddAccessibleMember(cppProp);
							// Only static properties are registered on the resolved type itself.
							if (isStatic)
								resolvedType.AddProperty(identifier, returnTypeNameWithoutQualifier, 
									generateCompleteOutput ? AnnotationTypes.GenerateComplete : AnnotationTypes.Default);
							if (!isString)
								PropertiesInDerived.AddValue(derivedName, cppProp);
						}
						catch (Exception) { }
					}
				}
			}
		}

		/// <summary>
		/// Only public, protected or protected internal fields without special names are taken.
		/// Only IsFamily counts as protected here, so protected internal fields go through the
		/// accessible path too.
		/// </summary>
		private void MakeFields(Type type, string derivedName, string baseName, int numOfTypeParameters, TypeCandidate resolvedType)
		{
			var isString = resolvedType.baseName == CSharpToPythonLogic.Name.SystemString;
			foreach (var field in type.GetFields(ReflectionHelper.Flags))
			{
				if (field.IsPublic || field.IsFamily || field.IsFamilyOrAssembly)
				{
					if (!field.IsSpecialName)
					{
						if (generateCompleteOutput || !IsMethodNameExcluded(field.Name))
						{
							string identifier;
							if (Keywords.IsReserved(field.Name))
								identifier = "@" + field.Name;
							else
								identifier = field.Name;
							var returnType = field.FieldType;
							ReflectionHelper.GetMappedNameAndTypes(returnType, out var returnTypeQualifier, out var returnTypeName, 
								out var returnTypeNameWithoutQualifier);
							var isFamily = field.IsFamily;
							var genericArguments = new GenericArguments(returnType.IsGenericParameter? 
								returnType.GenericParameterPosition : -1, -1);
							var cppField = new FeatureCandidate(FeatureTypes.Fields, identifier, returnTypeQualifier, 
								isFamily, field.IsStatic, baseName, derivedName, numOfTypeParameters, 
								false, false, returnTypeName, returnTypeNameWithoutQualifier, null, 0, 
								genericArguments, false, generateCompleteOutput, false, false);
							AddFields(baseName, cppField);
							if (!isFamily)
							{
								AddAccessibleMember(cppField);
								// Unlike properties, fields are attached to the resolved type when
								// the candidate is a resolved type, whether static or not.
								if (cppField.isResolvedType)
									resolvedType.AddField(identifier, returnTypeNameWithoutQualifier, 
										generateCompleteOutput ? AnnotationTypes.GenerateComplete : 
											AnnotationTypes.Default);
								if (!isString)
									FieldsInDerived.AddValue(derivedName, cppField);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles public, protected and protected internal methods without special names. Names in
		/// ObjectMethods.Names are skipped except ToString on System.Convert, and each method is
		/// sorted into the tables that the TryOutput methods search.
		/// </summary>
		private void MakeMethods(Type objectType, string derivedName, string baseName, int numOfTypeParameters, 
			Type[]? objectTypeParameters, TypeCandidate resolvedType)
		{
			List<FeatureCandidate>? candidatesWithOverloads = null;
			var isTTConvert = resolvedType.baseName == CSharpToPythonLogic.Name.SystemConvert;
			foreach (var method in objectType.GetMethods(ReflectionHelper.Flags))
			{
				if (method.IsPublic || method.IsFamily || method.IsFamilyOrAssembly)
				{
					if (!method.IsSpecialName)
					{
						var isExcludedName = ObjectMethods.Names.Contains(method.Name);
						// For System.Convert, ToString is the only excluded name let through;
						// every other excluded name is skipped on every type.
						if (!isExcludedName || (isTTConvert && method.Name == "ToString"))
						{
							if (generateCompleteOutput || !IsMethodNameExcluded(method.Name))
							{
								string identifier;
								if (Keywords.IsReserved(method.Name))
									identifier = "@" + method.Name;
								else
									identifier = method.Name;

								var isFamily = method.IsFamily;
								var returnType = method.ReturnType;
								
								string retTypeQualifier, retTypeName, 
									retTypeWithoutQualifier;
								var hasReturnType = returnType.Name != "Void";
								if (hasReturnType)
									ReflectionHelper.GetMappedNameAndTypes(returnType, out retTypeQualifier, out retTypeName, out retTypeWithoutQualifier);
								else
								{
									retTypeQualifier = "";
									retTypeName = "";
									retTypeWithoutQualifier = "";
								}

								var methodParameters = method.GetParameters();
								var methodTypeParameters = method.GetGenericArguments();
								
								GenericArguments? genericArguments;
								// Void methods get no generic-argument record; the others combine
								// type and method generic parameters with the mapped return type.
								if (hasReturnType)
									genericArguments = ReflectionHelper.MakeGenericArguments(objectTypeParameters, methodTypeParameters, 
										retTypeQualifier, retTypeName, retTypeWithoutQualifier);
								else
									genericArguments = null;

								List<MethodParameter>? parameters;
								int numOfNonOptionalParameters;
								bool requireOverload;
								// With no parameters the method has zero required arguments and no
								// parameter list, so it never lands in MethodsInDerived below.
								if (methodParameters is null || methodParameters.Length == 0)
								{
									parameters = null;
									numOfNonOptionalParameters = 0;
									requireOverload = false;
								}
								else
								{
									parameters = ReflectionHelper.MakeParameters(methodParameters, methodTypeParameters, objectTypeParameters, 
										out numOfNonOptionalParameters, out requireOverload);
								}

								var numOfParameters = parameters is null ? 0 : parameters.Count;
								var numOfMethodGenericTypes = methodTypeParameters is not null && 0 < methodTypeParameters.Length;
								var isAbstract = method.IsAbstract;
								var cppMethod = new FeatureCandidate(FeatureTypes.Methods, identifier, retTypeQualifier, 
									isFamily, method.IsStatic, baseName, derivedName, numOfTypeParameters, false, false, 
									retTypeName, retTypeWithoutQualifier, parameters, numOfNonOptionalParameters, 
									genericArguments, hasReturnType, generateCompleteOutput, isAbstract, numOfMethodGenericTypes);
								// Same overload chaining as for constructors: each new candidate
								// is linked to all earlier ones in this type before it is added.
								if (cppMethod.parameterSet.numOfCandidates > 0)
								{
									if (candidatesWithOverloads is null)
										candidatesWithOverloads = new List<FeatureCandidate>();
									else
										cppMethod.AddOverloads(candidatesWithOverloads);
									candidatesWithOverloads.Add(cppMethod);
								}
								if (!isAbstract)
									AddMethods(baseName, cppMethod);
								if (!isFamily)
								{
									if (hasReturnType)
									{
										// Methods that return arrays are left out of the
										// accessible members but still listed as functions.
										if (!returnType.IsArray)
										{
											// The only excluded name reaching here is
											// Convert.ToString, so this keeps it out of the
											// accessible members while it is still listed as a
											// function.
											if (!isExcludedName || identifier != "ToString")
												AddAccessibleMember(cppMethod);
										}
										// Only methods that return a value can be found by
										// TryOutputFunction.
										FunctionsInDerived.AddValue(derivedName, cppMethod);
									}
									if (cppMethod.isResolvedType)
									{
										resolvedType.AddFunction(identifier, hasReturnType, numOfParameters, 
											numOfNonOptionalParameters, retTypeWithoutQualifier, 
											generateCompleteOutput ? AnnotationTypes.GenerateComplete : 
												AnnotationTypes.Default, numOfMethodGenericTypes);
									}
									if (numOfParameters > 0)
									{
										// With complete output on System.Convert, methods whose
										// names start with "To" (ToInt32, for example) are left
										// out of MethodsInDerived; in every other case a method
										// with parameters is added.
										if (!(generateCompleteOutput && isTTConvert) || !StringUtilities.StartsWith(identifier, "To"))
											MethodsInDerived.AddValue(derivedName, cppMethod);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries each constructor stored under name in insertion order and stops at the first that
		/// emits output; false if none does or the name is unknown.
		/// </summary>
		public bool TryOutputConstructor(ref string csc, StringBuilder outputStr, List<string> typesToAddDependenciesFor,
			ref int indentBy, InvocationFormat invocationFormat, string name, string type, int numOfParams)
		{
			if (ConstructorsByBase.TryGetValue(name, out var candidates))
			{
				foreach (var candidate in candidates)
				{
					// The start index is found again for each candidate in the current csc, which
					// every attempt receives by reference.
					int startIndex = StringUtilities.FindInvocationStart(csc, name, numOfParams);
					if (candidate.TryOutputConstructor(ref csc, startIndex, type, outputStr, typesToAddDependenciesFor,
						ref indentBy, invocationFormat, numOfParams))
						return true;
				}
			}
			return false;
		}

		public bool TryOutputMethod(ref string csc, TypeReference typeReference, StringBuilder outputStr,
			List<string> typesToAddDependenciesFor, ref int indentBy, bool isStatic, string objectName, string methodName,
			int numOfArguments, InvocationFormat invocationFormat, bool resolvedOnly)
		{
			// Candidates whose resolved flag differs from resolvedOnly are skipped, so a call sees
			// either resolved or unresolved candidates, never both; the first matching name that
			// emits output wins.
			if (MethodsInDerived.TryGetValue(typeReference.derivedName, out var candidates))
			{
				foreach (var candidate in candidates)
				{
					if (candidate.isResolvedType != resolvedOnly)
						continue;
					if (candidate.name == methodName && candidate.TryOutputMethod(ref csc, numOfArguments, objectName, isStatic,
						outputStr, typesToAddDependenciesFor, ref indentBy, generateCompleteOutput, invocationFormat))
						return true;
				}
			}
			return false;
		}

		public bool TryOutputProperty(ref string csc, TypeReference typeReference, bool isStatic, string objectName,
			StringBuilder outputStr, List<string> typesToAddDependenciesFor, ref int indentBy, string propertyName,
			ref int position, InvocationFormat invocationFormat, bool resolvedOnly)
		{
			// Same search as TryOutputMethod, over properties stored under the derived name, with
			// position passed through by reference.
			if (PropertiesInDerived.TryGetValue(typeReference.derivedName, out var candidates))
			{
				foreach (var candidate in candidates)
				{
					if (candidate.isResolvedType != resolvedOnly)
						continue;
					if (candidate.name == propertyName && candidate.TryOutputProperty(ref csc, isStatic, generateCompleteOutput,
						objectName, outputStr, typesToAddDependenciesFor, ref indentBy, ref position, invocationFormat))
						return true;
				}
			}
			return false;
		}

		public bool TryOutputFunction(ref string csc, TypeReference typeReference, bool isStatic, string objectName,
			List<string> typesToAddDependenciesFor, ref int indentBy, string functionName, ref int position,
			InvocationFormat invocationFormat, bool resolvedOnly)
		{
			// Searches the value-returning methods stored under the derived name with the same
			// resolved-only filter and first-success rule.
			if (FunctionsInDerived.TryGetValue(typeReference.derivedName, out var candidates))
			{
				foreach (var candidate in candidates)
				{
					if (candidate.isResolvedType != resolvedOnly)
						continue;
					if (candidate.name == functionName && candidate.TryOutputFunction(ref csc, isStatic, generateCompleteOutput,
						objectName, typesToAddDependenciesFor, ref indentBy, ref position, invocationFormat))
						return true;
				}
			}
			return false;
		}

		public bool TryOutputField(ref string csc, TypeReference typeReference, bool isStatic, string objectName,
			List<string> typesToAddDependenciesFor, ref int indentBy, string fieldName, ref int position,
			InvocationFormat invocationFormat, bool resolvedOnly)
		{
			// Searches fields stored under the derived name; protected fields were never added
			// there, so they cannot match.
			if (FieldsInDerived.TryGetValue(typeReference.derivedName, out var candidates))
			{
				foreach (var candidate in candidates)
				{
					if (candidate.isResolvedType != resolvedOnly)
						continue;
					if (candidate.name == fieldName && candidate.TryOutputField(ref csc, isStatic, generateCompleteOutput,
						objectName, typesToAddDependenciesFor, ref indentBy, ref position, invocationFormat))
						return true;
				}
			}
			return false;
		}
	}
}
