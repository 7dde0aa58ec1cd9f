/// <summary>
/// A type or member brought into a code file from an imported file: its name, full name, location and import key,
/// and whether it is marked as imported into the current file.
/// </summary>
internal sealed class ImportedElement
{
    /// <summary>
    /// A null name, full name or key becomes an empty string, so equality, hashing and ToString
    /// never see null.
    /// </summary>
    public ImportedElement(string name, string fullName, int location, string key, bool isGlobal, bool isPrivate)
    {
        Name = name ?? "";
        FullName = fullName ?? "";
        Location = location;
        Key = key ?? "";
        _g2399 = isGlobal;
        _g518 = isPrivate;
    }

    public string Name { get; }
    public string FullName { get; }
    public int Location { get; }
    public string Key { get; }

    /// <summary>Visible from every file (declared at global scope).</summary>
    public bool _g2399 { get; }

    /// <summary>Private to the file that declares it.</summary>
    public bool _g518 { get; }

    /// <summary>Marked as imported into the current code file.</summary>
    public bool IsImported { get; private set; }

    /// <summary>Marks the entry as imported into the current code file.</summary>
    public void _g2557() => IsImported = true;

    /// <summary>A copy of the entry for the file that imports it: its name, location, full name and key in that file.</summary>
    public static ImportedElement CopyForImport(ImportedElement source, string name, int location, string fullName, string key)
        => new ImportedElement(name, fullName, location, key, source._g2399, source._g518);

    /// <summary>
    /// Equality uses only FullName and Key. Name, Location and the two flags are ignored, so the
    /// Contains checks in MemberTracker skip a second copy with the same full name and key.
    /// GetHashCode must use the same pair.
    /// </summary>
    public override bool Equals(object obj)
        => obj is ImportedElement other && other.FullName == FullName && other.Key == Key;

    public override int GetHashCode()
        => HashCode.Combine(FullName, Key);

    public override string ToString() => FullName;
}
