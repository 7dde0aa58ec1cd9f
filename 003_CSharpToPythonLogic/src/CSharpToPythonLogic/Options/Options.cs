namespace CSharpToPythonLogic;

/// <summary>
/// Options as the code of namespace CSharpToPythonLogic names them: traits of the source and target languages, and
/// the naming and generics option groups. Code outside this namespace reaches the other option groups
/// (Options.Current, Options.Conversion, Options.Formatting...) as classes of the namespace Options.
/// </summary>
internal static class Options
{
    /// <summary>A quote inside a source string literal is escaped with a backslash (C#, Java, C++).</summary>
    public static bool QuotesEscapedByBackslash => !ProductFileType.SourceIsVB;

    /// <summary>A quote inside a source string literal is escaped by doubling it (VB).</summary>
    public static bool QuotesEscapedByDoubling => ProductFileType.SourceIsVB;

    /// <summary>The target qualifies static members with "::" (C++).</summary>
    public static bool UsesDoubleColonScope => ProductFileType.TargetIsCPlus;

    /// <summary>The target refers to static members of the current class without qualification (Python cannot).</summary>
    public static bool UnqualifiesStaticMembers => ProductFileType.TargetIsCPlus || ProductFileType.TargetIsJava;

    /// <summary>Interpolated strings converted to format calls get a marker argument for a later pass (Java).</summary>
    public static bool MarksInterpolations => ProductFileType.TargetIsJava;

    /// <summary>The names given to declarations: the C# names, or their Python forms (see <see cref="PythonNames"/>).</summary>
    internal static class Naming
    {
        public static string GetLocalName(string name, string pythonName, bool renamed)
            => Choose(name, pythonName, renamed);

        public static string GetFieldName(string name, string pythonName, bool isStatic, bool renamed)
            => Choose(name, pythonName, renamed);

        public static string GetMethodName(string name, string pythonName, bool isStatic, bool renamed)
            => Choose(name, pythonName.Length > 0 ? pythonName : PythonNames.GetMethodName(name, isStatic), renamed);

        /// <summary>pythonName when the Python conventions are chosen or the name had to change, else the C# name (made a valid Python name).</summary>
        private static string Choose(string name, string pythonName, bool renamed)
            => PythonNames.Escape(renamed || PythonNames.UsesPythonConventions ? pythonName : name);
    }

    internal static class Generics
    {
        private const string GenericBaseKey = "generic_base_class";

        /// <summary>A generic class derives from typing.Generic[T...]; only with type hints, which declare the TypeVars.</summary>
        public static bool UseGenericBase
        {
            get => global::Options.Current.IncludeTypeHints && ConverterOptions.GetOption(GenericBaseKey, true);
            set => ConverterOptions.PutOption(GenericBaseKey, value);
        }
    }
}
