namespace CSharpToPythonConsole;

/// <summary>
/// The names the folder and project conversions call the pipeline by (CodeConverter, the instance ConversionLogic).
/// </summary>
internal sealed partial class ConversionProcess {

	public void SetProgress(IProgress<string> _p) => _SetProgress(_p);

	/// <summary>Reads the .NET assemblies the conversion needs (ConsoleServiceHost.Conversion), then converts the files.</summary>
	public async Task ConvertAsync() {
		await ((ConsoleServiceHost)ServiceHost._current).Conversion.ReadAsync();
		await PerformConversion();
	}

	public List<ConversionLogicResultConsole> OutputFiles => _convertResults;

	public List<ConversionLogicResultConsole> FileCopies => _convertResults;

	/// <summary>The number of files the last conversion produced (converted files and extracted modules).</summary>
	public int ConvertedCount => _convertResults.Count;

	public int ConvertedFileCount => ConvertedCount;
}
