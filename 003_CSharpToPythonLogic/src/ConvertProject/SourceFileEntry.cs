/*
 * Holds a source file's path, whether it came from a folder, a processed flag, and its file name
 * cut at the last dot.
 */
namespace CSharpToPythonLogic.ConvertProject;

public sealed class SourceFileEntry {
	public string _filePath { get; }

	public string _filenameNoExtension { get; }

	public bool _isFromFolder { get; }

	public bool _isProcessed { get; set; }

	public SourceFileEntry(string _p, bool _p01) {
		_filePath = _p;
		_isFromFolder = _p01;

		int lastIndexOfSeparator = TextHelper.LastIndexOfDirectorySeparator(_p, -1);
		string fileName;
		if (lastIndexOfSeparator > -1) {
			fileName = _p.Substring(lastIndexOfSeparator + 1);
		}
		else {
			fileName = _p;
		}

		// "archive.tar.gz" gives "archive.tar"; a name with no dot stays whole, and ".gitignore"
		// gives an empty name.
		int lastIndexOfDot = fileName.LastIndexOf('.');
		if (lastIndexOfDot > -1) {
			_filenameNoExtension = fileName.Substring(0, lastIndexOfDot);
			return;
		}

		_filenameNoExtension = fileName;
	}
}
