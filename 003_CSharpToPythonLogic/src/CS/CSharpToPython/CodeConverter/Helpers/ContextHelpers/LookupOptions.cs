/// <summary>Options of a member lookup in a scope.</summary>
[Flags]
internal enum LookupOptions
{
    None = 0
}
