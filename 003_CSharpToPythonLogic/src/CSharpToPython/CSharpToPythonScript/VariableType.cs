/// <summary>The collection kind of a variable whose initializer is converted.</summary>
internal enum VariableType
{
    /// <summary>
    /// The collection form the initializer is converted into.
    /// </summary>
    ArrayType,
    ListType,
    DictionaryType
}
