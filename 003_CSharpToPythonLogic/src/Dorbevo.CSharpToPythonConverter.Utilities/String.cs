/// <summary>
/// Converts C# source text line by line. LanguageConversion places the given converter's
/// SharedConverter in a static field for the duration of one call and always clears it afterwards.
/// LanguageConversionImpl can therefore reuse that converter instead of building and configuring a
/// new parser. The Impl splits the code into a list of lines, and on a non-cached pass it resets
/// global conversion state and may inject an __init__ method. It then walks the list by index,
/// handing each line to the converter, which can move the index or edit the list. Non-cached passes
/// finish by caching the converter, appending helper code and clearing the namespace string.
/// </summary>
public static class String
{
	/// <summary>
	/// Static and shared by all callers; it is set only inside LanguageConversion.
	/// </summary>
	private static Converter? sharedConverter;

	internal static string LanguageConversion(string code, bool createCacheFilesFromCachedParsers = true, Converter? converter = null, bool forSnippet = false)
	{
		string convertedLines;

		try
		{
			// A null converter leaves the field null, so the Impl creates a fresh Converter.
			sharedConverter = converter == null ? null : converter.SharedConverter;

			convertedLines = LanguageConversionImpl(code, true, forSnippet, createCacheFilesFromCachedParsers, "");
		}
		finally
		{
			// Cleared even when conversion throws, so a later call cannot pick up a stale
			// converter.
			sharedConverter = null;
		}

		return convertedLines;
	}

	public static string LanguageConversionImpl(string code, bool createCacheFilesFromCachedParsers, bool forSnippet, bool parserOption, string uniqueID)
	{
		int tickCountAtStart = Environment.TickCount;

		System.Text.StringBuilder convertedLines = new(code.Length);

		Converter converter;

		// Reuse requires both the flag and a shared instance; otherwise a new converter is
		// configured with parserOption.
		if (createCacheFilesFromCachedParsers && sharedConverter != null)
		{
			converter = sharedConverter;
		}
		else
		{
			converter = new Converter();
			converter.SetupParser(parserOption);
		}

		// StoreIf receives these stacks and the converter by ref, so it can swap the active
		// converter for the lines that follow.
		Stack<Converter> intermediateInstances = [];
		Stack<ConversionMetrics> previousConversionMetrics = [];

		List<string> lines = Lines.SmarterSplit(code);

		bool debugMode;

		// Global symbol tables and state are reset only on a non-cached pass.
		if (!createCacheFilesFromCachedParsers)
		{
			_ = ConversionMetrics.Instance.IsHeaderParse(false, uniqueID);
			Utilities.ClearAllSetupStructures();
			Utilities.ClearSymbolTables();
			Utilities.ClearConversionState();

			StringProcessor.ProcessFakeEnumsAndUsingStatics(lines);

			if (Environment_Constants.IsPythonScript && ConvertStaticIIFE_Methods.NestedAllowedInPython)
			{
				converter.SetupParser(false);
				// Inserting at index 0 puts the injected method ahead of all source lines.
				// InsertMemberSetting advances functionPosition by ref, so the closing brace lands
				// after whatever member lines it added.
				int functionPosition = 0;
				// Putting special logic for setting members to None on the first code line of class __init__()
				lines.Insert(functionPosition, ConversionCore.NumberOfIndentSpaces + "public void __init__()");
				functionPosition++;
				lines.Insert(functionPosition, ConversionCore.NumberOfIndentSpaces + "{");
				ConvertStaticIIFE_Methods.InsertMemberSetting(lines, ref functionPosition, ConversionCore.NumberOfIndentSpaces + ConversionCore.NumberOfIndentSpaces);
				functionPosition++;
				lines.Insert(functionPosition, ConversionCore.NumberOfIndentSpaces + "}");
			}
		}

		debugMode = Diagnostics.DebugMode;

		// Starts at -1 because the index is incremented before each read; the loop stops once the
		// last index has been processed.
		int position = -1;

		while (position < lines.Count - 1)
		{
			// If every open file is closed mid-run, the partial result is discarded.
			if (AppCore.NoFilesOpenToConvert)
			{
				return "";
			}

			position++;

			string currentLine = lines[position];

			// Lines already replaced with the marker "ignore" produce no output.
			if (currentLine == "ignore")
			{
				continue;
			}

			if (debugMode)
			{
				Diagnostics.OutputCodeBlock(currentLine, "MainPass.Execute", uniqueID, createCacheFilesFromCachedParsers);
			}


			// If this line is a PP directive, send it on to StoreIf()
			if (Lines.IsPreprocessorDirective(currentLine, 0, '#', trimLine: true))
			{
				// After StoreIf, directive lines still fall through to ProcessInlineComments
				// below.
				ConversionCore.StoreIf(currentLine.TrimStart(), lines, position, intermediateInstances, ref converter, previousConversionMetrics);
			}

			// Send each line through Converter.ProcessInlineComments():
			converter.ProcessInlineComments(ref currentLine, lines, ref position, convertedLines, createCacheFilesFromCachedParsers, forSnippet, uniqueID);
		}

		// Only the non-cached pass caches the converter and appends helper code.
		if (!createCacheFilesFromCachedParsers)
		{
			// Cache this instance of the Converter class in order to help performance:
			CacheInfo.ConverterCache(converter, convertedLines);
			converter.Main_Helper_Functions.AppendHelperCode(convertedLines);
		}

		if (!createCacheFilesFromCachedParsers)
		{
			// Clears the namespace string so it does not carry over into the next conversion.
			Environment_Constants.NameSpaceString = "";
		}

		if (debugMode)
		{
			// Elapsed milliseconds are computed as the difference of the two TickCount readings.
			Diagnostics.OutputTimeElapsed(uniqueID, Environment.TickCount - tickCountAtStart, "MP");
		}
		return convertedLines.ToString();
	}
}
