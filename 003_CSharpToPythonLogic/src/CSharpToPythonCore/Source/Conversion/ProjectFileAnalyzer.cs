/// <summary>
/// Reads the raw text of a project file with substring searches, not an XML parser, and records
/// what kind of project it describes. AnalyzeProjectFile sets the flags for a legacy project, SDK
/// style, .NET Core, WinForms, WPF and UWP, and reads the SDK name through GetAttributeValue.
/// IsSdkStyle, IsWpf and IsWinForms are only ever raised there, so Reset must run before another
/// file is analyzed. IsGeneratedDesignerFile then uses the source language from ProductFileType and
/// the names in DesignerFileNames to spot generated designer files.
/// </summary>
public abstract class ProjectFileAnalyzer
{
    private string _sdkName = "";
    public bool IsDotNetCore { get; private set; } = false;
    public bool IsSdkStyle { get; private set; } = false;
    public HashSet<string> KnownNames { get; } = new HashSet<string>();
    public bool IsWpf { get; private set; } = false;
    public bool IsWinForms { get; private set; } = false;
    public bool IsUwp { get; private set; } = false;
    public bool IsMarked { get; private set; } = false;
    public List<string> DesignerFileNames { get; private set; } = new List<string>();

    public void Mark()
    {
        IsMarked = true;
    }

    /// <summary>
    /// Besides clearing the flags, Reset calls LibraryTypes._g2258._g132. DesignerFileNames gets a
    /// new list, so a list fetched earlier keeps its items.
    /// </summary>
    public virtual void Reset()
    {
        LibraryTypes._g2258._g132();
        IsDotNetCore = false;
        IsSdkStyle = false;
        _sdkName = "";
        IsWpf = false;
        IsWinForms = false;
        IsUwp = false;
        IsMarked = false;
        DesignerFileNames = new List<string>();
    }

    public string GetAttributeValue(string text, string tag, int tagLocation)
    {
        // IndexOf with a count of 2 checks only the two characters right after the tag for '=',
        // and the next non-space character must be a double quote. For <Project
        // Sdk="Microsoft.NET.Sdk"> at index 0, '=' is found at 12 and Microsoft.NET.Sdk is
        // returned.
        int valueStartLocaion = text.IndexOf('=', tagLocation + tag.Length, 2);
        if (valueStartLocaion > -1 && LineScanner.NextNonSpaceChar(text, valueStartLocaion + 1) == '"')
        {
            int open = text.IndexOf('"', valueStartLocaion + 1);
            int close = text.IndexOf('"', open + 1);
            if (close > -1)
            {
                string value = text.Substring(open + 1, close - open - 1).Trim();
                // When _g839 matches the value against the MSBuild Escape prefix, the text between
                // its first pair of single quotes is returned without Unescape. If the closing
                // single quote is missing, control falls through to the empty result.
                if (StringExtensions._g839(value, "$([MSBuild]::Escape('"))
                {
                    int open2 = value.IndexOf('\'');
                    int close2 = value.IndexOf('\'', open2 + 1);
                    if (close2 > -1)
                        return value.Substring(open2 + 1, close2 - open2 - 1);
                }
                else
                    return Unescape(value);
            }
        }
        return "";
    }

    /// <summary>
    /// Returns the trimmed text between the end of tag and the closing tag made by turning "&lt;"
    /// into "&lt;/". For example, tag "&lt;OutputType&gt;" is closed by "&lt;/OutputType&gt;".
    /// Returns empty when no closing tag is found.
    /// </summary>
    public string GetElementValue(string text, string tag, int tagLocation)
    {
        int startLocaion = tagLocation + tag.Length;
        int stopLocaion = StringExtensions._g843(text, tag.Replace("<", "</"), startLocaion);
        if (stopLocaion > -1)
            return text.Substring(startLocaion, stopLocaion - startLocaion).Trim();
        return "";
    }

    //Directory path could have been escaped with % so we might need to revert.
    public string Unescape(string value)
    {
        // "%25" is replaced after the other codes, so "%2527" comes out as "%27" and not as an
        // apostrophe. Replace is case-sensitive, so only the hex casings written here are decoded.
        return value.Replace("%27", "'").Replace("%28", "(").Replace("%29", ")").Replace("%3b", ";").Replace("%40", "@").Replace("%24", "$").
            Replace("%25", "%").Replace("%3F", "?").Replace("%2A", "*");
    }

    public void AnalyzeProjectFile(string text, out bool isLegacyProject)
    {
        if (StringExtensions.IndexOfIgnoreCase(text, "<VisualStudioProject") > -1)
        {
            isLegacyProject = true;
            return;
        }
        isLegacyProject = false;
        int Project_Sdk_Location = StringExtensions.IndexOfIgnoreCase(text, "<Project Sdk");
        if (Project_Sdk_Location > -1)
        {
            IsSdkStyle = true;
            _sdkName = GetAttributeValue(text, "<Project Sdk", Project_Sdk_Location);
            // A version after '/' is dropped, so Microsoft.NET.Sdk/1.0 keeps Microsoft.NET.Sdk.
            int forwardSlashLocaion = _sdkName.IndexOf('/');
            if (forwardSlashLocaion > -1)
                _sdkName = _sdkName.Substring(0, forwardSlashLocaion);
        }
        else
        {
            int Sdk_Name_Location = StringExtensions.IndexOfIgnoreCase(text, "<Sdk Name");
            if (Sdk_Name_Location > -1)
            {
                IsSdkStyle = true;
                _sdkName = GetAttributeValue(text, "<Sdk Name", Sdk_Name_Location);
            }
        }

        // Only projects with an SDK name count, and for them any "netcoreapp" anywhere in the text
        // is enough.
        IsDotNetCore = _sdkName.Length > 0 && StringExtensions.IndexOfIgnoreCase(text, "netcoreapp") > -1;

        if (!IsDotNetCore && _sdkName.Length > 0)
        {
            //This is needed for: <Sdk Name="Microsoft.NET.Sdk" Version="1.0.0">
            int TargetFrameworkLocation = StringExtensions.IndexOfIgnoreCase(text, "<TargetFramework");
            if (TargetFrameworkLocation > -1)
            {
                int startTagEndBracketLocation = text.IndexOf('>', TargetFrameworkLocation);
                if (startTagEndBracketLocation > -1)
                {
                    int endTagStartBracketLocation = text.IndexOf('<', startTagEndBracketLocation + 1);
                    if (endTagStartBracketLocation > -1)
                    {
                        string TagValue = text.Substring(startTagEndBracketLocation + 1, endTagStartBracketLocation - startTagEndBracketLocation - 1);
                        int netLocaion = StringExtensions.IndexOfIgnoreCase(TagValue, "net");
                        // The search for <TargetFramework also matches <TargetFrameworks. Only the
                        // first "net" in the value is tested, and it must open the value or follow
                        // a ';'.
                        if (netLocaion == 0 || (netLocaion > 0 && TagValue[netLocaion - 1] == ';'))
                        {
                            // After "net" there must be a digit, then a '.' either next or after
                            // one more digit. So net5.0 and net10.0 set IsDotNetCore, while net48,
                            // net472 and netstandard2.0 do not.
                            if (netLocaion + 3 < TagValue.Length && char.IsDigit(TagValue[netLocaion + 3]) && netLocaion + 4 < TagValue.Length)
                            {
                                char fourthChar = TagValue[netLocaion + 4];
                                if (fourthChar == '.')
                                    IsDotNetCore = true;
                                else if (char.IsDigit(fourthChar) && netLocaion + 5 < TagValue.Length && TagValue[netLocaion + 5] == '.')
                                    IsDotNetCore = true;
                            }
                        }
                    }
                }
            }
        }

        // Checks run in priority order and stop at the first hit: explicit WinForms markers, then
        // the GUID or UseWPF, then a System.Windows.Forms reference, then the WPF assemblies. A
        // project with both UseWindowsForms and UseWPF true therefore gets only IsWinForms. The
        // Use... properties count only for SDK-style or .NET Core projects.
        if (StringExtensions.IndexOfIgnoreCase(text, "<MyType>WindowsForms</MyType>") > -1 || ((IsSdkStyle || IsDotNetCore) && (StringExtensions.IndexOfIgnoreCase(text, "<UseWinForms>true") > -1) || ((IsSdkStyle || IsDotNetCore) && StringExtensions.IndexOfIgnoreCase(text, "<UseWindowsForms>true") > -1)))
            IsWinForms = true;
        else if (StringExtensions.IndexOfIgnoreCase(text, "60dc8134-eba5-43b8-bcc9-bb4bc16c2548") > -1 || ((IsSdkStyle || IsDotNetCore) && StringExtensions.IndexOfIgnoreCase(text, "<UseWPF>true") > -1))
            IsWpf = true;
        else if (StringExtensions.IndexOfIgnoreCase(text, "System.Windows.Forms") > -1)
            IsWinForms = true;
        else if (StringExtensions.IndexOfIgnoreCase(text, "WindowsBase") > -1 || StringExtensions.IndexOfIgnoreCase(text, "PresentationCore") > -1 || StringExtensions.IndexOfIgnoreCase(text, "PresentationFramework") > -1)
            IsWpf = true;

        //WPF does not exist in UWP.
        IsUwp = false;
        // UWP is only tested when neither WinForms nor WPF was found. SDK-style projects need a
        // target framework starting with uap; others need the UAP platform identifier or the GUID.
        if (!IsWpf && !IsWinForms)
        {
            if (IsSdkStyle)
            {
                if (StringExtensions.IndexOfIgnoreCase(text, "<TargetFramework>uap") > -1 || StringExtensions.IndexOfIgnoreCase(text, "<TargetFrameworks>uap") > -1)
                    IsUwp = true;
            }
            else
            {
                if (StringExtensions.IndexOfIgnoreCase(text, "<TargetPlatformIdentifier>UAP</TargetPlatformIdentifier>") > -1)
                    IsUwp = true;
                else if (StringExtensions.IndexOfIgnoreCase(text, "A5A43C5B-DE2A-4C0C-9213-0A381AF9435A") > -1)
                    IsUwp = true;
            }
        }
    }

    /// <summary>
    /// The fixed Resources, Settings and (for VB) Application designer names match with either path
    /// separator. Any other .Designer file matches only when its path ends with a name from
    /// DesignerFileNames: with SourceCodeExtension ".cs" and "Form1" listed, src/Form1.Designer.cs
    /// returns true.
    /// </summary>
    public bool IsGeneratedDesignerFile(string filePath)
    {
        if (ProductFileType.SourceIsVB)
        {
            if (StringExtensions.EndsWithIgnoreCase(filePath, "\\Resources.Designer.vb") || StringExtensions.EndsWithIgnoreCase(filePath, "/Resources.Designer.vb") || StringExtensions.EndsWithIgnoreCase(filePath, "\\Settings.Designer.vb") || StringExtensions.EndsWithIgnoreCase(filePath, "/Settings.Designer.vb")
                || StringExtensions.EndsWithIgnoreCase(filePath, "\\Application.Designer.vb") || StringExtensions.EndsWithIgnoreCase(filePath, "/Application.Designer.vb"))
            {
                return true;
            }
        }
        else if (ProductFileType.SourceIsCSharp)
        {
            if (StringExtensions.EndsWithIgnoreCase(filePath, "\\Resources.Designer.cs") || StringExtensions.EndsWithIgnoreCase(filePath, "/Resources.Designer.cs") || StringExtensions.EndsWithIgnoreCase(filePath, "\\Settings.Designer.cs") || StringExtensions.EndsWithIgnoreCase(filePath, "/Settings.Designer.cs"))
            {
                return true;
            }
        }

        string extension = ProductFileType.SourceCodeExtension;
        if (StringExtensions.EndsWithIgnoreCase(filePath, ".Designer" + extension))
        {
            foreach (string fileName in DesignerFileNames)
            {
                if (StringExtensions.EndsWithIgnoreCase(filePath, fileName + ".Designer" + extension))
                    return true;
            }
        }

        return false;
    }
}
