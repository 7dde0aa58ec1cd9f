/// <summary>The kinds of .NET type a type provider tells apart.</summary>
internal enum TypeKinds
{
	Type,
	EnumType,
	InterfaceType,
	DotNetStructType,
	DotNetDelegateType
}
