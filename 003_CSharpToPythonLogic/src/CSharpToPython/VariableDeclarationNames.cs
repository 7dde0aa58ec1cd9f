/// <summary>The name under which the converters ask for the Python name of a declared variable.</summary>
internal static class VariableDeclarationNames
{
    extension(VariableDeclaration variable)
    {
        /// <summary>The name the variable gets in Python when it differs from its C# name ("" otherwise).</summary>
        public string NewName => variable.AlternateName;
    }
}
