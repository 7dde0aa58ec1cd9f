/// <summary>The kind of a declared or referenced type.</summary>
public enum TypeCategory
{
    None,
    ClassType,
    DotNetStructType,
    InterfaceType,
    EnumType,
    DelegateType
}
