/// <summary>Whether a member name is searched for where the member is declared or where it is used.</summary>
internal enum MemberMatchMode
{
    /// <summary>
    /// Declaration matches the name where the member is declared; Usage matches it where it is
    /// used.
    /// </summary>
    Declaration,
    Usage
}
