/*
 * Holds the option category names as display strings and decides which categories apply to the
 * current product. Categories builds a fresh read-only list of 11 of these names on every access.
 * IsApplicable hides a category only when it matches one of five specific names and the related
 * Product flag is set; it lets any other string through, including unknown ones.
 */
using System.Collections.Generic;
namespace CSharpToPython;
internal static class OptionCategories {
    /// <summary>
    /// The constants are the display text itself, and IsApplicable compares against them by value,
    /// so changing a string changes which category matches.
    /// </summary>
    public const string CustomStringReplacements = "Custom String Replacements";
    public const string WhiteSpaceFormattingOptions = "White Space Formatting Options";
    public const string ConversionMessageOptions = "Conversion Message Options";
    public const string AdditionsAndOmissions = "Additions and Omissions";
    public const string TypeAndMemberReplacements = "Type and Member Replacements";
    public const string NamingConventions = "Naming Conventions";
    public const string PackageAndFileOptions = "Package and File Options";
    public const string LibraryFreeFunctionReplacements = "Library Free Function Replacements";
    public const string HeaderFileOptions = "Header File Options";
    public const string SystemHeaders = "System Headers";
    public const string AdditionalStackAllocationTypes = "Additional Stack Allocation Types";
    /// <summary>
    /// Same text as HeaderFileOptions, so a category string equal to one also equals the other.
    /// </summary>
    public const string HeaderFileOptionsAlternate = "Header File Options";
    public const string MemoryManagement = "Memory Management";
    public const string StandardLibraryOptions = "Standard Library Options";
    public const string ProjectConversionGroups = "Project Conversion Groups";
    public const string SnippetAndFolderConversionAssemblies = "Snippet and Folder Conversion Assemblies";
    public const string AssumedImportedNamespaces = "Assumed Imported Namespaces for Snippets";
    public const string IgnoredAssemblies = "Ignored Assemblies for Project Conversion";
    public const string ProjectConversionOptions = "Project Conversion Options";
    public const string OmitTypesFromConversion = "Omit Types from Conversion";
    public const string MiscellaneousOptions = "Miscellaneous Options";
    public const string CppTypesToStructs = "C++ Types to Convert to C# Structs";
    public const string DotNetToJavaLibraryOptions = ".NET to Java Class Library Options";
    public const string JavaLibraryToDotNetOptions = "Java Class Library to .NET Options";
    public const string VbSyntaxOptions = "VB Syntax Options";
    public const string RegionOptions = "Preprocessor #region Options";
    public const string EnhancementOptions = "Enhancement Options";
    public const string VisualBasicNamespaceOptions = "Microsoft.VisualBasic Namespace Options";
    /// <summary>
    /// A new array and wrapper on each access; the 11 names are in alphabetical order of their
    /// text, and categories such as PackageAndFileOptions or SystemHeaders are not in this list.
    /// </summary>
    public static IReadOnlyList<string> Categories => new ReadOnlyItemList<string>(new string[11] {
        AdditionsAndOmissions,
        AssumedImportedNamespaces,
        ConversionMessageOptions,
        CustomStringReplacements,
        IgnoredAssemblies,
        MiscellaneousOptions,
        NamingConventions,
        ProjectConversionGroups,
        SnippetAndFolderConversionAssemblies,
        TypeAndMemberReplacements,
        WhiteSpaceFormattingOptions
    });
    /// <summary>
    /// Returns false only for a hidden category; for example ProjectConversionGroups is hidden when
    /// either NoProjectSupport or NoAssemblySupport is set.
    /// </summary>
    public static bool IsApplicable(string category) {
        if (Product.HidePackageOptions && category == PackageAndFileOptions) {
            return false;
        }
        if (Product.HideSystemHeaders && category == SystemHeaders) {
            return false;
        }
        if ((Product.NoProjectSupport || Product.NoAssemblySupport) && category == ProjectConversionGroups) {
            return false;
        }
        if ((Product.NoProjectOptions || Product.NoProjectOptionsAlternate) && category == ProjectConversionOptions) {
            return false;
        }
        // IgnoredAssemblies is hidden under the same pair of flags as ProjectConversionGroups.
        if ((Product.NoProjectSupport || Product.NoAssemblySupport) && category == IgnoredAssemblies) {
            return false;
        }
        return true;
    }
}
