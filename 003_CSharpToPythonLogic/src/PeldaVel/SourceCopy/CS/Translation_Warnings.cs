/*
 * Holds the static state a C# to Python conversion shares. This includes a counter and list for
 * generated anonymous type names, and a deduplicated set of library imports read from project file
 * text and turned into using lines. It also keeps conversion status flags and the free-edition,
 * help-mode and warning bookkeeping in AppCore. ProductFileType sets the source and target
 * language flags once, in its static constructor; other members read them to choose comment
 * markers and file extensions. Collections are emptied only by their class's Initialize method, so
 * entries from a previous run stay until it is called.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Hands out anonymous type names from a shared counter and keeps a separate list of names that can
/// be checked for duplicates.
/// </summary>
internal static class Translation_Warnings
{
    private const string DefaultAnonymousTypeName = "AnonymousType";

    /// <summary>
    /// Counts how many names the AnonymousTypeName getter has handed out since the last Initialize;
    /// zero means none yet.
    /// </summary>
    private static int nextNumber = 0;

    /// <summary>
    /// Resets both the counter and the name list, so the next name handed out is the unnumbered
    /// base name again.
    /// </summary>
    public static void Initialize()
    {
        nextNumber = 0;
        AnonymousTypeNameList.Clear();
    }

    /// <summary>
    /// Records a name for later IsDuplicateName checks; it does not affect the counter, and the
    /// same name can be added more than once.
    /// </summary>
    public static void AddEntry(string anonTypeName)
    {
        AnonymousTypeNameList.Add(anonTypeName);
    }

    /// <summary>
    /// Each read increments the counter, so reading the property twice gives two different names.
    /// The first read returns the bare base name and later reads append the count, giving
    /// AnonymousType, then AnonymousType2, AnonymousType3 and so on. The returned name is not added
    /// to the list and not checked against it.
    /// </summary>
    public static string AnonymousTypeName
    {
        get
        {
            nextNumber++;
            return DefaultAnonymousTypeName + (nextNumber > 1 ? nextNumber.ToString() : "");
        }
    }

    /// <summary>
    /// Matches names exactly and case-sensitively, and only against names passed to AddEntry.
    /// </summary>
    public static bool IsDuplicateName(string nameToCheck)
    {
        return AnonymousTypeNameList.Contains(nameToCheck);
    }

    private static readonly List<string> AnonymousTypeNameList = new List<string>();

}
/// <summary>
/// Holds one using directive found in a project file: the namespace, whether it is a static using,
/// and an optional alias, where an empty string means no alias.
/// </summary>
internal sealed class LibraryReference
{
    public string Source { get; }
    public bool Static { get; }
    public string Alias { get; }

    public LibraryReference(string text, bool staticText, string alias)
    {
        Source = text;
        Static = staticText;
        Alias = alias;
    }

    /// <summary>
    /// Builds the C# directive text. For example, Source System.IO with Static true and an empty
    /// alias gives "using static System.IO;", while alias IO with Static false gives "using IO =
    /// System.IO;". Alias must not be null, because its Length is read.
    /// </summary>
    public string LibraryText
    {
        get
        {
            return "using " + (Static ? "static " : "") + (Alias.Length > 0 ? Alias + " = " : "") + Source + ";";
        }
    }
}
/// <summary>
/// Collects the distinct using directives declared in project file text, including the implicit
/// ones the SDK would add, and writes them to the front of an import list.
/// </summary>
public static class ProjectFileReferenceGatherer
{
    /// <summary>
    /// A ConcurrentBag does not keep insertion order, so the order in which the references are
    /// enumerated, and later emitted, is not guaranteed to match the order they were added.
    /// </summary>
    private static readonly ConcurrentBag<LibraryReference> ProjectLibraryReferences = new ConcurrentBag<LibraryReference>();

    internal static void Initialize()
    {
        ProjectLibraryReferences.Clear();
    }

    /// <summary>
    /// Skips the add when a stored reference matches on all three fields. The same namespace with a
    /// different alias or static flag is kept as a separate entry.
    /// </summary>
    internal static void AddEntry(string projectFile, bool staticText, string alias)
    {
        bool isDuplicateEntry = false;
        foreach (LibraryReference reference in ProjectLibraryReferences)
        {
            if (reference.Source == projectFile && reference.Static == staticText && reference.Alias == alias)
            {
                isDuplicateEntry = true;
                break;
            }
        }
        if (!isDuplicateEntry)
        {
            ProjectLibraryReferences.Add(new LibraryReference(projectFile, staticText, alias));
        }
    }

    internal static bool HasLibraryReferences
    {
        get
        {
            return ProjectLibraryReferences.Count > 0;
        }
    }

    internal static ConcurrentBag<LibraryReference> LibraryReferenceList
    {
        get
        {
            return ProjectLibraryReferences;
        }
    }

    /// <summary>
    /// Inserts each directive at the next index from the start, so they stay together ahead of the
    /// existing lines. A blank line is inserted after them only when a line follows and it is not
    /// already a using line. For example, two references and ["import x"] give ["using A;", "using
    /// B;", "", "import x"]. An empty list gets no blank line, because index 2 is not less than the
    /// count of 2.
    /// </summary>
    internal static void LoadProjectLibraryText(List<string> importsCode)
    {
        if (ProjectLibraryReferences.Count > 0)
        {
            int index = 0;
            foreach (LibraryReference convertedLibrary in ProjectLibraryReferences)
            {
                importsCode.Insert(index, convertedLibrary.LibraryText);
                index++;
            }
            // Without this check, the new directives would run straight into the existing code; an
            // existing using line needs no gap.
            if (index < importsCode.Count && !importsCode[index].StartsWith("using "))
            {
                importsCode.Insert(index, "");
            }
        }
    }

    /// <summary>
    /// Scans the project text for each Using element and records its namespace, static flag and
    /// alias. It then adds the namespaces the SDK makes implicit when ImplicitUsings is enabled.
    /// Duplicates, including namespaces listed both explicitly and implicitly, are dropped by
    /// AddEntry.
    /// </summary>
    public static void ProcessProjectFileContents(string fileContents)
    {
        int position = -1;
        // Starting each search one character past the last match moves the scan forward and ends
        // the loop when IndexOf returns -1.
        while ((position = fileContents.IndexOf("<Using Include=", position + 1)) > -1)
        {
            string libraryName = Translation_Utilities.Substring(fileContents, "<Using Include", position);

            // The Static and Alias attributes count only when they appear before the next newline,
            // which keeps them on the same line as this Using element. If no newline follows,
            // endOfLinePos is -1, so no position is below it and the entry is recorded as
            // non-static with no alias.
            int endOfLinePos = fileContents.IndexOf('\n', position);
            int staticPos = fileContents.IndexOf("Static=\"True\"", position);
            bool staticIsPresent = false;
            if (staticPos > -1 && staticPos < endOfLinePos)
            {
                staticIsPresent = true;
            }

            string convertedAlias ;
            int aliasPos = fileContents.IndexOf("Alias=", position);
            if (aliasPos > -1 && aliasPos < endOfLinePos)
            {
                // Takes the alias text from the attribute found at aliasPos, rather than from the
                // start of the element.
                convertedAlias = Translation_Utilities.Substring(fileContents, "Alias", aliasPos);
            }
            else
            {
                // Uses an empty string, not null, because LibraryText and the duplicate check both
                // expect a string here.
                convertedAlias = "";
            }
            AddEntry(libraryName, staticIsPresent, convertedAlias);
        }

        //If implicit usings are indicated, then those will need to be indicated even if not being logically used.
        if (fileContents.IndexOf("<ImplicitUsings>enable</ImplicitUsings>") > -1 || fileContents.IndexOf("<ImplicitUsings>true</ImplicitUsings>") > -1)
        {
            // Each SDK name is matched anywhere in the text, and the Worker check comes first, so
            // only one of these two extra groups is added.
            if (fileContents.IndexOf("Microsoft.NET.Sdk.Worker") > -1)
            {
                AddEntry("Microsoft.Extensions.Configuration", false, "");
                AddEntry("Microsoft.Extensions.DependencyInjection", false, "");
                AddEntry("Microsoft.Extensions.Hosting", false, "");
                AddEntry("Microsoft.Extensions.Logging", false, "");
            }
            else if (fileContents.IndexOf("Microsoft.NET.Sdk.Web") > -1)
            {
                AddEntry("System.Net.Http.Json", false, "");
                AddEntry("Microsoft.AspNetCore.Builder", false, "");
                AddEntry("Microsoft.AspNetCore.Hosting", false, "");
                AddEntry("Microsoft.AspNetCore.Http", false, "");
                AddEntry("Microsoft.AspNetCore.Routing", false, "");
                AddEntry("Microsoft.Extensions.Configuration", false, "");
                AddEntry("Microsoft.Extensions.DependencyInjection", false, "");
                AddEntry("Microsoft.Extensions.Hosting", false, "");
                AddEntry("Microsoft.Extensions.Logging", false, "");
            }
            // These seven namespaces are added for every project with implicit usings enabled,
            // whatever its SDK.
            AddEntry("System", false, "");
            AddEntry("System.Collections.Generic", false, "");
            AddEntry("System.IO", false, "");
            AddEntry("System.Linq", false, "");
            AddEntry("System.Net.Http", false, "");
            AddEntry("System.Threading", false, "");
            AddEntry("System.Threading.Tasks", false, "");

            // Windows Forms namespaces are added only inside the implicit-usings branch, and
            // either spelling of the property enables them.
            if (fileContents.IndexOf("<UseWindowsForms>true</UseWindowsForms>") > -1 || fileContents.IndexOf("<UseWinForms>true</UseWinForms>") > -1)
            {
                AddEntry("System.Drawing", false, "");
                AddEntry("System.Windows.Forms", false, "");
            }
        }
    }
}
public static partial class ConversionStatus
{
    /// <summary>
    /// Shared mutable flags for the current conversion. IsTruncated chooses the wording and header
    /// in AppCore's free-edition messages, and LimitExceeded is set by ExceedsConversionLimit.
    /// </summary>
    public static string StatusMessage;
    public static bool IsCancelled;
    public static bool IsTruncated;
    public static bool LimitExceeded;
    public static string SourcePath = "";
    public static string TargetPath = "";
    public static bool ShowNotices = true;
}
public static partial class AppCore
{
    /// <summary>
    /// Compared with the loaded ConversionLimit in ExceedsConversionLimit.
    /// </summary>
    private const int DefaultConversionLimit = 250;
    public const string VersionNumber = "26.1.2608";
    private static bool HasConversionWarningOccurred;
    private static int conversionLimit;
    private static bool HelpFilesOpened;
    private static bool AttemptedToLaunchAppWithExpiredLicenseMechanism;

    /// <summary>
    /// Only LicenseTextToInclude and ProductVersionTooOld read this value, to tell the free edition
    /// apart from others.
    /// </summary>
    public static Versions CurrentVersion { get; private set; }

    public static void SetCurrentProduct(Versions val)
    {
        CurrentVersion = val;
    }

    /// <summary>
    /// Clears the help date, the warning flag and the three warning lists. It leaves
    /// HelpFilesOpened and the cached conversionLimit unchanged.
    /// </summary>
    public static void Initialize()
    {
        AttemptedToLaunchAppWithExpiredLicenseMechanism = false;
        HelpFilesOpenedDate = null;
        HasConversionWarningOccurred = false;
        nameList.Clear();
        uniqueNames.Clear();
        numberOfTimes.Clear();
    }

    /// <summary>
    /// The title comes from the fixed _currentProductEnum, not from CurrentVersion.
    /// </summary>
    public static string CurrentProductName
    {
        get
        {
            return LanguageList.GetConversionTitle(_currentProductEnum);
        }
    }

    /// <summary>
    /// Returns true when the help-file text equals the current product title or the all-products
    /// label. It also returns true when the text names a combo group whose listed titles include
    /// the current one. Any other text, including a known combo label that does not list the
    /// current title, falls through to false.
    /// </summary>
    public static bool UsesCombo(string productTextInHelpFile)
    {
        string currentProduct = CurrentProductName;
        if (productTextInHelpFile == currentProduct)
        {
            return true;
        }
        else if (productTextInHelpFile == "All Product Combo")
        {
            return true;
        }
        else if (productTextInHelpFile == "Python Target Combo")
        {
            if (currentProduct is "C++ to Python Converter" or "Java to Python Converter" or "C# to Python Converter")
            {
                return true;
            }
        }
        else if (productTextInHelpFile == "VB + C# Combo")
        {
            if (currentProduct is "Instant C#" or "Instant VB")
            {
                return true;
            }
        }
        else if (productTextInHelpFile == "Java + C# Combo")
        {
            if (currentProduct is "Java to C# Converter" or "C# to Java Converter")
            {
                return true;
            }
        }
        else if (productTextInHelpFile == "C# + C++ Combo")
        {
            if (currentProduct is "C++ to C# Converter" or "C# to C++ Converter")
            {
                return true;
            }
        }
        else if (productTextInHelpFile == "Java + C++ Combo")
        {
            if (currentProduct is "Java to C++ Converter" or "C++ to Java Converter")
            {
                return true;
            }
        }
        else if (productTextInHelpFile == "VB to C++ Combo")
        {
            if (currentProduct is "Instant C#" or "C# to C++ Converter")
            {
                return true;
            }
        }
        else if (productTextInHelpFile == "VB to Java Combo")
        {
            if (currentProduct is "Instant C#" or "C# to Java Converter")
            {
                return true;
            }
        }
        else if (productTextInHelpFile == "C++ to VB Combo")
        {
            if (currentProduct is "C++ to C# Converter" or "Instant VB")
            {
                return true;
            }
        }
        else if (productTextInHelpFile == "Java to VB Combo")
        {
            if (currentProduct is "Java to C# Converter" or "Instant VB")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks _currentProductEnum against four tools; with the fixed C# to Python value it returns
    /// false. This is separate from ProductFileType.IsJavaToCSharp.
    /// </summary>
    public static bool IsJavaToCSharp
    {
        get
        {
            return _currentProductEnum == ConversionTool.JavaToCSharpConverter || _currentProductEnum == ConversionTool.CSharpToJavaConverter || _currentProductEnum == ConversionTool.JavaToCPlusConverter || _currentProductEnum == ConversionTool.CSharpToCPlusConverter;
        }
    }

    public static DateTime ProductVersionDate
    {
        get
        {
            return new DateTime(ProductVersionDateTicks);
        }
    }

    public static long ProductVersionTicks
    {
        get
        {
            return ProductVersionDateTicks;
        }
    }

    public static string CompanyName
    {
        get
        {
            return "Sample Code Labs";
        }
    }

    /// <summary>
    /// Reads and parses the stored value on first use and caches it. Zero marks it as not yet
    /// loaded, so a stored value of zero would be read again on every access. int.Parse throws if
    /// the decoded text is not a number.
    /// </summary>
    [DebuggerHidden]
    private static int ConversionLimit
    {
        get
        {
            if (conversionLimit == 0)
            {
                conversionLimit = int.Parse(ResourceStore.Decode(ResourceStore.Load("utili.ybtime")));
            }
            return conversionLimit;
        }
    }

    [DebuggerHidden]
    public static string ConversionLimitMessage
    {
        get
        {
            // Built from LicenseMessages terms plus the product title and the limit, and ends with
            // a different unit term when the output was truncated.
            string message = "The " + LicenseMessages.FreeEditionTerm() + " of " + CurrentProductName + " " + LicenseMessages.LimitedToTerm() + " to " + ConversionLimit.ToString() + " ";
            if (ConversionStatus.IsTruncated)
            {
                return message + LicenseMessages.TruncatedUnitTerm() + ".";
            }
            return message + LicenseMessages.UnitTerm() + ".";
        }
    }

    /// <summary>
    /// Returns true at once if the loaded limit differs from DefaultConversionLimit. Otherwise only
    /// a count strictly above the limit counts as exceeded and sets LimitExceeded. With the limit
    /// at 250, a count of 300 returns true and sets the flag, while 250 returns false.
    /// </summary>
    [DebuggerHidden]
    internal static bool ExceedsConversionLimit(int lineCount)
    {
        if (ConversionLimit != DefaultConversionLimit)
        {
            return true;
        }
        if (lineCount > ConversionLimit)
        {
            ConversionStatus.LimitExceeded = true;
            return true;
        }
        return false;
    }

    [DebuggerHidden]
    internal static void AddFreeEditionNotice(StringBuilder code)
    {
        // Python output always uses "#", while other targets use the marker from CommentSyntax.
        // Each separator is the marker, a space and 100 '=' characters.
        string commentMarker = ProductFileType.TargetIsPython ? "#" : CommentSyntax.LineCommentMarker;
        string separatorLine = commentMarker + " " + new string('=', 100);
        string productUrl = LanguageList.GetPurchaseUrl(_currentProductEnum);

        // The header is prepended only for truncated output; the footer below is appended in every
        // case. Lines end in CRLF.
        if (ConversionStatus.IsTruncated)
        {
            string header = separatorLine + "\r\n"
                + commentMarker + " " + ConversionLimitMessage + "\r\n\r\n"
                + commentMarker + " " + LicenseMessages.PurchasePrompt() + ":\r\n"
                + commentMarker + " " + productUrl + "\r\n"
                + separatorLine + "\r\n\r\n";
            code.Insert(0, header);
        }

        string footer = "\r\n\r\n" + separatorLine + "\r\n"
            + commentMarker + " " + LicenseMessages.ProducedByPrompt() + " of " + CurrentProductName + ".\r\n\r\n"
            + commentMarker + " " + LicenseMessages.PurchasePrompt() + ":\r\n"
            + commentMarker + " " + productUrl + "\r\n"
            + separatorLine + "\r\n";
        code.Append(footer);
    }

    /// <summary>
    /// Builds the same framing as AddFreeEditionNotice, but uses fixed English text instead of
    /// LicenseMessages terms.
    /// </summary>
    [DebuggerHidden]
    public static string FreeEditionHeader
    {
        get
        {
            string commentMarker = ProductFileType.TargetIsPython ? "#" : CommentSyntax.LineCommentMarker;
            string separatorLine = commentMarker + " " + new string('=', 100);
            return separatorLine + "\r\n"
                + commentMarker + " Produced by the Free Edition of " + CurrentProductName + ".\r\n"
                + commentMarker + " Purchase a Premium Edition license at:\r\n"
                + commentMarker + " " + LanguageList.GetPurchaseUrl(_currentProductEnum) + "\r\n"
                + separatorLine + "\r\n\r\n";
        }
    }

    /// <summary>
    /// Sets only the flag and leaves HelpFilesOpenedDate alone; neither Initialize nor any other
    /// member here clears the flag.
    /// </summary>
    public static void HelpOpened()
    {
        HelpFilesOpened = true;
    }

    public static DateTime? HelpFilesOpenedDate
    {
        get
        {
            return helpFilesOpenedDate;
        }
        private set
        {
            helpFilesOpenedDate = value;
        }
    }

    /// <summary>
    /// Records the first time this happens: a date that is already set is kept, and only Initialize
    /// clears it.
    /// </summary>
    public static void AppBarConstructorFailedForExpiredLicense()
    {
        AttemptedToLaunchAppWithExpiredLicenseMechanism = true;
        if (!HelpFilesOpenedDate.HasValue)
        {
            HelpFilesOpenedDate = DateTime.Now;
        }
    }

    /// <summary>
    /// True once either HelpOpened or AppBarConstructorFailedForExpiredLicense has been called.
    /// </summary>
    public static bool IsInHelpMode
    {
        get
        {
            if (HelpFilesOpened || AttemptedToLaunchAppWithExpiredLicenseMechanism)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool HasWarnings
    {
        get
        {
            return HasConversionWarningOccurred;
        }
    }

    /// <summary>
    /// Despite its parameter names, this records one warning across three parallel lists. Entry i
    /// of NameList, UniqueNames and NumberOfTimes belong together, which holds only because the
    /// three lists are always added to together. Leading whitespace is trimmed from the first value
    /// only, and any call sets HasWarnings.
    /// </summary>
    internal static void AddEntry(string projectFile, string staticText, int alias)
    {
        HasConversionWarningOccurred = true;
        nameList.Add(projectFile.TrimStart());
        uniqueNames.Add(staticText);
        numberOfTimes.Add(alias);
    }

    public static IReadOnlyList<string> NameList
    {
        get
        {
            return nameList;
        }
    }

    public static IReadOnlyList<string> UniqueNames
    {
        get
        {
            return uniqueNames;
        }
    }

    public static IReadOnlyList<int> NumberOfTimes
    {
        get
        {
            return numberOfTimes;
        }
    }

    /// <summary>
    /// Gives the same formatted date with a different label, depending on whether the edition is
    /// free.
    /// </summary>
    public static string LicenseTextToInclude
    {
        get
        {
            if (CurrentVersion == Versions.Free)
            {
                return "Version date: " + new DateTime(ProductVersionDateTicks).ToLongDateString();
            }
            return "Installed version date: " + new DateTime(ProductVersionDateTicks).ToLongDateString();
        }
    }

    /// <summary>
    /// True when LicenseClock's current ticks are later than the build's stored ticks.
    /// </summary>
    [DebuggerHidden]
    public static bool PossibleLicenseTampering
    {
        get
        {
            return LicenseClock.CurrentTicks > ProductVersionDateTicks;
        }
    }

    /// <summary>
    /// Never true for the free edition. Otherwise it is true once LicenseClock passes three days
    /// after the stored version date.
    /// </summary>
    [DebuggerHidden]
    public static bool ProductVersionTooOld
    {
        get
        {
            if (CurrentVersion == Versions.Free)
            {
                return false;
            }
            DateTime productVersionDate = new DateTime(ProductVersionDateTicks);
            DateTime tooLongDateTicks = productVersionDate.AddDays(3);
            return LicenseClock.CurrentTicks > tooLongDateTicks.Ticks;
        }
    }

    private static readonly long ProductVersionDateTicks = 639050127661780972;
    /// <summary>
    /// A fixed value that drives the product title, purchase URL and tool checks in this class.
    /// </summary>
    public static ConversionTool _currentProductEnum { get; } = ConversionTool.CSharpToPythonConverter;
    private static readonly List<string> nameList = new List<string>();
    private static readonly List<string> uniqueNames = new List<string>();
    private static readonly List<int> numberOfTimes = new List<int>();
    private static DateTime? helpFilesOpenedDate = null;
}
public static partial class ProductFileType
{
    /// <summary>
    /// All flags not set in the static constructor stay false, so only the C# source and Python
    /// target flags, and the derived ProductIsCS, are true.
    /// </summary>
    public static bool IsInstantCSharp { get; }
    public static bool IsInstantVB { get; }
    public static bool IsJavaToCSharp { get; }
    public static bool IsCSharpToJava { get; }
    public static bool IsCPlusToCSharp { get; }
    public static bool IsCSharpToCPlus { get; }
    public static bool IsJavaToCPlus { get; }
    public static bool IsCPlusToJava { get; }
    public static bool IsCPlusToPython { get; }
    public static bool IsJavaToPython { get; }
    public static bool IsCSharpToPython { get; }
    public static bool SourceIsVB { get; }
    public static bool SourceIsCPlus { get; }
    public static bool SourceIsJava { get; }
    public static bool SourceIsCSharp { get; }
    public static bool TargetIsVB { get; }
    public static bool TargetIsCPlus { get; }
    public static bool TargetIsJava { get; }
    public static bool TargetIsCSharp { get; }
    public static bool TargetIsPython { get; }
    public static bool ProductIsVB { get; }
    public static bool ProductIsCPlus { get; }
    public static bool ProductIsJava { get; }
    public static bool ProductIsCS { get; }

    /// <summary>
    /// The Product flags combine the source and target flags, so they must be computed after those
    /// are assigned. Moving them earlier would leave ProductIsCS false.
    /// </summary>
    static ProductFileType()
    {
        IsCSharpToPython = true;
        SourceIsCSharp = true;
        TargetIsPython = true;
        ProductIsVB = SourceIsVB || TargetIsVB;
        ProductIsCPlus = SourceIsCPlus || TargetIsCPlus;
        ProductIsJava = SourceIsJava || TargetIsJava;
        ProductIsCS = SourceIsCSharp || TargetIsCSharp;
    }

    /// <summary>
    /// Both file types are fixed values that do not depend on the flags.
    /// </summary>
    public static ConversionTarget SourceCodeFileType
    {
        get
        {
            return ConversionTarget.PythonCode;
        }
    }

    public static ConversionTarget ProjectCodeFileType
    {
        get
        {
            return ConversionTarget.CSharpCode;
        }
    }

    public static string Source
    {
        get
        {
            if (SourceIsCSharp)
            {
                return "C#";
            }
            if (SourceIsVB)
            {
                return "VB";
            }
            if (SourceIsJava)
            {
                return "Java";
            }
            if (SourceIsCPlus)
            {
                return "C++";
            }
            return "";
        }
    }

    public static string Target
    {
        get
        {
            if (TargetIsCSharp)
            {
                return "C#";
            }
            if (TargetIsVB)
            {
                return "VB";
            }
            if (TargetIsJava)
            {
                return "Java";
            }
            if (TargetIsCPlus)
            {
                return "C++";
            }
            if (TargetIsPython)
            {
                return "Python";
            }
            return "";
        }
    }

    public static string SourceCodeExtension
    {
        get
        {
            if (SourceIsCSharp)
            {
                return ".cs";
            }
            if (SourceIsVB)
            {
                return ".vb";
            }
            if (SourceIsJava)
            {
                return ".java";
            }
            return "";
        }
    }

    /// <summary>
    /// The Python branch also requires the C++ target flag to be false. With the current flags it
    /// returns ".py".
    /// </summary>
    public static string TargetFileExtension
    {
        get
        {
            if (TargetIsCSharp)
            {
                return ".cs";
            }
            if (TargetIsVB)
            {
                return ".vb";
            }
            if (TargetIsJava)
            {
                return ".java";
            }
            if (!TargetIsCPlus && TargetIsPython)
            {
                return ".py";
            }
            return "";
        }
    }

    public static string ProjectExtension
    {
        get
        {
            if (SourceIsCSharp)
            {
                return ".csproj";
            }
            if (SourceIsVB)
            {
                return ".vbproj";
            }
            return "";
        }
    }

    /// <summary>
    /// Looks at the target language, unlike ProjectExtension, so with a Python target it returns an
    /// empty string.
    /// </summary>
    public static string ProjectExtensionDotNet
    {
        get
        {
            if (TargetIsCSharp)
            {
                return ".csproj";
            }
            if (TargetIsVB)
            {
                return ".vbproj";
            }
            return "";
        }
    }
}
