using System.Collections.Generic;
using System.Text;

/// <summary>
/// The state of a conversion run that the front ends and the passes share: the line being converted, the file, the
/// type being converted (as <see cref="TypeContext"/> follows it), the typing imports the type hints need, and the
/// Free Edition switch.
/// </summary>
internal sealed class ConversionState
{
    public static ConversionState Instance { get; } = new ConversionState();

    private ConversionState()
    {
    }

    #region Run

    /// <summary>
    /// The final pass limits and marks the output as the Free Edition. True unless the console's stored licence is valid
    /// and unexpired (ApplicationLicense.LoadLicense sets AppState.LimitedMode, which is this switch); no setting, date
    /// or option changes it.
    /// </summary>
    public static bool IsLimitedEdition { get; set; } = true;

    /// <summary>
    /// When true, the final pass leaves the Free Edition notice off the head of its output; the line limit still applies.
    /// False by default and after each reset.
    /// </summary>
    internal static bool LimitNoticeSuppressed { get; set; }

    /// <summary>The file being converted, or null between files.</summary>
    public static string CurrentFile => TypeContext.Instance.SourceName.Length > 0 ? TypeContext.Instance.SourceName : null;

    /// <summary>The line a pass is converting (for notes and error reports).</summary>
    public static string CurrentLine
    {
        get => ConversionStatus.CurrentLine;
        set => ConversionStatus.CurrentLine = value ?? "";
    }

    /// <summary>The code line (not a comment line) the final pass is converting.</summary>
    public static string CurrentCodeLine
    {
        get => CurrentLine;
        set => CurrentLine = value;
    }

    /// <summary>The line as it was read, before the pass changed it.</summary>
    public static string OriginalLine => ConversionStatus.CurrentSourceLine;

    /// <summary>
    /// Starts the converting passes of a run, after the analysis passes: no file, type or line is current and no
    /// typing import is needed yet. The symbol tables keep what the analysis passes recorded.
    /// </summary>
    public static void Reset()
    {
        TypeContext.Instance.Reset(false, "");
        ConversionStatus.CurrentLine = "";
        ConversionStatus.CurrentSourceLine = "";
        Instance.TypingImports = new PythonImports();
        LimitNoticeSuppressed = false;
    }

    /// <summary>
    /// Forgets everything earlier conversions recorded (symbol tables, registries, position), before a new snippet is
    /// converted. Loaded assemblies stay loaded.
    /// </summary>
    public static void SafeClearLists()
    {
        Reset();
        CSharpToPythonLogic.UserSymbolTable.Instance.Reset();
        TypeRegistry.Instance.Reset();
        LocalTypeRegistry.Instance.Clear();
        InheritanceGraph.Instance.Clear();
        ImportRegistry.ClearAll();
        ImportTracker.Reset();
        MemberRegistry.Instance.Reset();
        CurrentProjectTokenValues.Instance.Clear();
        UserDefinedTokenValues.Instance.Clear();
    }

    /// <summary>Puts the Python imports that the converted code needs before it.</summary>
    public static void FinishOutput(ref string output)
    {
        StringBuilder code = new StringBuilder(output ?? "");
        FinishOutput(code);
        output = code.ToString();
    }

    /// <summary>
    /// Puts the Python imports collected since the last call before the converted code of one file, so that the next
    /// file collects its own.
    /// </summary>
    public static void FinishOutput(StringBuilder code)
    {
        Instance.TypingImports.InsertImports(code);
        Instance.TypingImports = new PythonImports();
    }

    #endregion

    #region Current type

    /// <summary>The typing names (List, Dict, Callable, Optional) that type hints written so far use.</summary>
    public PythonImports TypingImports { get; private set; } = new PythonImports();

    /// <summary>The full name of the type being converted (namespace and outer types included).</summary>
    public string CurrentTypeName => TypeContext.Instance.FullTypeName;

    public string GetCurrentTypeName() => CurrentTypeName;

    /// <summary>The names of the open types only ("Outer.Inner").</summary>
    public string CurrentTypeHierarchy => TypeContext.Instance.QualifiedTypeName;

    public string CurrentNamespace => TypeContext.Instance.NamespaceName;

    public string BaseTypeName => TypeContext.Instance.BaseClassName;

    public IReadOnlyList<string> ImplementedInterfaces => TypeContext.Instance.ImplementedTypes;

    #endregion
}
