using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

public static partial class AppCore
{
    /// <summary>
    /// The one cancel flag of a conversion (<see cref="ConversionStatus.IsCancelled"/>): the front end sets it, every pass polls it.
    /// </summary>
    public static bool IsCancelled
    {
        get
        {
            return ConversionStatus.IsCancelled;
        }
        set
        {
            ConversionStatus.IsCancelled = value;
        }
    }

    internal static bool _g63 => IsCancelled;
    internal static bool CancelRequested => IsCancelled;
    internal static bool CancellationRequested => IsCancelled;
    internal static bool IsCancellationRequested => IsCancelled;
    internal static bool EncounteredUserCancel => IsCancelled;
    internal static bool SignalExit => IsCancelled;
    internal static bool NoFilesOpenToConvert => IsCancelled;
    public static bool Cancelled => IsCancelled;
    public static bool IsCanceled => IsCancelled;
    public static bool _cancelActions => IsCancelled;

    /// <summary>
    /// Stops the symbol tables from following base types across files (faster, less exact).
    /// </summary>
    internal static bool QuickMode { get; set; }

    /// <summary>
    /// Stops the local type registry from adding the base types of a base type.
    /// </summary>
    internal static bool SkipBaseTypeChain { get; set; }

    /// <summary>
    /// Resolves the type arguments of inherited members through the base types that declare them.
    /// </summary>
    internal static bool ResolveInheritedMembers { get; set; } = true;

    /// <summary>
    /// Assemblies are loaded for their metadata only (both programs load them through a MetadataLoadContext).
    /// </summary>
    internal static ReflectionModeKind ReflectionMode { get; set; } = ReflectionModeKind.MetadataOnly;

    internal static ParserKind ParserKind { get; set; }

    internal static NetCoreVersion NetCoreVersion { get; set; } = NetCoreVersion.None;

    /// <summary>
    /// Array type names may use the VB.NET form, which is only so when the source language is VB.
    /// </summary>
    internal static bool _g48 => ProductFileType.SourceIsVB;

    /// <summary>
    /// Clears what one conversion leaves behind: the cancel flag, the truncation state and the interrupted-statement reports.
    /// </summary>
    internal static void Reset()
    {
        Initialize();
        ConversionStatus.IsCancelled = false;
        ConversionStatus.IsTruncated = false;
        ConversionStatus.LimitExceeded = false;
        ConversionStatus.CurrentLine = "";
        ConversionStatus.CurrentSourceLine = "";
        ProgressReporter.Reset();
    }

    public static UIType ConversionUIType { get; private set; } = UIType.Desktop;

    public static void SetConversionUIType(UIType uiType)
    {
        ConversionUIType = uiType;
    }

    /// <summary>
    /// Progress is written as text only when a console drives the conversion.
    /// </summary>
    public static bool ShowProgress => ConversionUIType == UIType.HeadlessCLI;

    public static bool ShowNotice => ConversionStatus.ShowNotices;

    public static string _versionNumber => VersionNumber;

    public static DateTime BuildDate => ProductVersionDate;

    public static HostPlatform Platform
    {
        get
        {
            if (OperatingSystem.IsWindows())
            {
                return HostPlatform.Windows;
            }
            if (OperatingSystem.IsMacOS())
            {
                return HostPlatform.MacOS;
            }
            return HostPlatform.Linux;
        }
    }

    /// <summary>
    /// When the program last ran (ticks), as the front end stored it; the licence clock never goes back before it.
    /// </summary>
    public static long LastRunTicks { get; set; }

    /// <summary>
    /// Records a statement that a preprocessor directive splits, which cannot be converted (<paramref name="lineIndex"/> is 0-based).
    /// </summary>
    internal static void ReportUnconvertible(string statement, string filePath, int lineIndex)
    {
        AddEntry(statement, filePath ?? "", lineIndex + 1);
    }

    public static IReadOnlyList<string> StatementsInterruptedByPreprocessor => NameList;

    public static IReadOnlyList<string> FilesWithInterruptedStatements => UniqueNames;

    public static IReadOnlyList<int> LineNumbersOfInterruptedStatements => NumberOfTimes;

    /// <summary>
    /// True once <paramref name="convertedLineCount"/> code lines exceed the Free Edition limit (or the limit resource was altered).
    /// </summary>
    [DebuggerHidden]
    internal static bool LineLimitReached(int convertedLineCount)
    {
        return ExceedsConversionLimit(convertedLineCount);
    }

    /// <summary>
    /// Marks the output as truncated and ends it with the Free Edition limit notice.
    /// </summary>
    [DebuggerHidden]
    internal static void AppendLineLimitNotice(StringBuilder output)
    {
        ConversionStatus.IsTruncated = true;
        string separatorLine = "# " + new string('=', 100);
        output.Append("\r\n\r\n" + separatorLine + "\r\n"
            + "# " + ConversionLimitMessage + "\r\n"
            + "# " + LicenseMessages.PurchasePrompt() + ":\r\n"
            + "# " + LanguageList.GetPurchaseUrl(_currentProductEnum) + "\r\n"
            + separatorLine);
    }

    /// <summary>
    /// The header that the final pass puts before Free Edition output.
    /// </summary>
    [DebuggerHidden]
    internal static string LimitedEditionNotice => FreeEditionHeader;
}
