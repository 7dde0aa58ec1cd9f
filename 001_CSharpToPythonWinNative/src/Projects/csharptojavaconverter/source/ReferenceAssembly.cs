/*
 * Represents a reference assembly file. The constructor derives Name from the path by taking the
 * text after the last path separator and cutting off the last extension, so a file named
 * "Foo.Bar.dll" gets the Name "Foo.Bar" and a name with no dot is kept whole. IsSelected is the
 * only property that can change after construction.
 */
namespace CSharpToPython;
public sealed class ReferenceAssembly {
    public string FilePath {
        get;
    }
    public string Name {
        get;
    }
    public bool IsDefault {
        get;
    }
    public bool IsSelected {
        get;
        set;
    }
    public ReferenceAssembly(string filePath, bool isDefault) {
        FilePath = filePath;
        IsDefault = isDefault;
        int separatorIndex = StringUtilities.LastIndexOfPathSeparator(filePath, -1);
        string fileName;
        if (separatorIndex > -1) {
            fileName = filePath.Substring(separatorIndex + 1);
        } else {
            fileName = filePath;
        }
        int dotIndex = fileName.LastIndexOf('.');
        if (dotIndex > -1) {
            Name = fileName.Substring(0, dotIndex);
        } else {
            Name = fileName;
        }
    }
}
