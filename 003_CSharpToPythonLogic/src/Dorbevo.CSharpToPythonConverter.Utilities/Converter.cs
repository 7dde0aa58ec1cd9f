using System.Text;

/// <summary>
/// The main pass's converter of one unit of code (a file or a snippet). It sends the lines one by one through the
/// main-pass line converter (<see cref="LineConverter"/>), whose state (open blocks, the current method's return type, using
/// aliases...) carries from line to line, and writes the Python lines to the output.
/// </summary>
internal sealed class Converter
{
    private LineConverter lineConverter;

    /// <summary>
    /// A new converter starts with a new line converter and no carried state.
    /// </summary>
    public Converter()
        : this(new LineConverter())
    {
    }

    private Converter(LineConverter lineConverter)
    {
        this.lineConverter = lineConverter;
    }

    /// <summary>The helper classes and functions that the converted code needs, appended after it.</summary>
    public HelperCode Main_Helper_Functions => new HelperCode(this);

    /// <summary>The Python imports (math, enum, typing...) that the converted lines need.</summary>
    public PythonImports Imports => lineConverter.Imports;

    /// <summary>A copy of this converter with its state, for a later conversion (or a conditional-compilation branch) to continue from.</summary>
    public Converter SharedConverter => new Converter(lineConverter.Copy);

    /// <summary>Records a construct that the conversion met, as a note on the line being converted.</summary>
    public static void AddOccurrence(ConversionOccurrences occurrence) => ConversionNotes.Add(occurrence);

    /// <summary>
    /// Starts a unit with a fresh line converter; <paramref name="startsInMethodBody"/> tells whether the code is a list of
    /// statements (a method body) rather than declarations.
    /// </summary>
    public void SetupParser(bool startsInMethodBody)
    {
        // Replacing the line converter drops every block, alias and return type carried from an
        // earlier unit.
        lineConverter = new LineConverter();
        lineConverter.SetStartsInMethodBody(startsInMethodBody);
    }

    /// <summary>
    /// Converts the line at <paramref name="lineIndex"/> (with its trailing comment) and appends the result to
    /// <paramref name="output"/>, one line after another; a line that the conversion drops (a closing brace) adds nothing.
    /// The line converter may read the following lines and move <paramref name="lineIndex"/> past the ones it consumed.
    /// </summary>
    public void ProcessInlineComments(ref string line, List<string> lines, ref int lineIndex, StringBuilder output, bool fromSharedConverter,
        bool forSnippet, string uniqueID)
    {
        lineConverter.ConvertLine(ref line, lines, ref lineIndex, output, false, false, uniqueID);
    }

    /// <summary>
    /// Appends the helper classes and functions that the conversion found necessary (<see cref="HelperFunctions"/>) and
    /// puts the TypeVars that the file's type hints name and the imports that its code needs before it.
    /// </summary>
    internal sealed class HelperCode
    {
        private readonly Converter converter;

        public HelperCode(Converter converter)
        {
            this.converter = converter;
        }

        public void AppendHelperCode(StringBuilder output)
        {
            string helperCode = "";
            HelperFunctions.AppendHelperCode(ref helperCode);
            // Whatever line endings the helper code comes with, it is appended with "\r\n".
            output.Append(helperCode.ReplaceLineEndings("\r\n"));
            // The TypeVars are those the line converter gathered while converting the unit.
            LocalMethodInfo info = converter.lineConverter;
            common.InsertTypeVars(info, output);
            // The typing import for TypeVar is asked for only when there are TypeVars and type
            // hints are on.
            if (info.TypeVars.Count > 0 && Options.Current.IncludeTypeHints)
                ConversionState.Instance.TypingImports.RequireTypeVar();
            // This runs last, after the helper code and TypeVars are in output and the TypeVar
            // import has been requested.
            ConversionState.FinishOutput(output);
        }
    }
}
