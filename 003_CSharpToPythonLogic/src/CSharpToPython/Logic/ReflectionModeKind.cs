/// <summary>
/// How assemblies are read: loaded into the runtime, or read as metadata only (System.Reflection.MetadataLoadContext),
/// where enums and structs are told by their base type's name.
/// </summary>
public enum ReflectionModeKind
{
    Runtime,
    MetadataOnly
}
