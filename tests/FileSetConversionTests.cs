/*
 * Drives the file-set conversion and the desktop dialogs that follow it, on real files in
 * temporary folders. ConvertFolder copies what File > Convert Folder does: it collects the .cs
 * files, clears the shared conversion state, runs a FileSetConverter off the calling thread and
 * writes each converted file itself. Two tests reuse that output. One checks the layout of the
 * converted folder; the other builds the compare window on the UI thread of the shared session.
 * The project test swaps Cinnamon.PromptUser for a stub that captures the unresolved references,
 * restores it in a finally block, and then checks that the resolution window lists exactly those
 * references.
 */
using Avalonia.Controls;
using CSharpToPythonLogic;
using CSharpToPythonLogic.ConvertProject;
using Dorbevo;
using Xunit;

namespace CSharpToPython.Tests;

public class FileSetConversionTests
{
    /// <summary>
    /// Each generated class sits in the namespace Demo.Sub and has one method, Twice, so two calls
    /// give two small, distinct files.
    /// </summary>
    private static string Class(string name) => "namespace Demo.Sub\n{\n    public class " + name + "\n    {\n        public int Twice(int value)\n        {\n            return value * 2;\n        }\n    }\n}\n";

    /// <summary>A folder with two C# files in its sub-folder Sub, converted into a new folder as File > Convert Folder does.</summary>
    private static async Task<(string Source, string Target, FileSetConverter Converter)> ConvertFolder()
    {
        string source = TestSetup.NewFolder("folder");
        Directory.CreateDirectory(Path.Combine(source, "Sub"));
        File.WriteAllText(Path.Combine(source, "Sub", "Alpha.cs"), Class("Alpha"));
        File.WriteAllText(Path.Combine(source, "Sub", "Beta.cs"), Class("Beta"));
        string target = TestSetup.NewFolder("folder-py");
        List<string> files = new List<string>();
        ApplicationConsoleCommon.CollectFiles(source, "*.cs", files, false);
        // The conversion lists and the cancel flag are static. They are reset before each run so a
        // run from an earlier test cannot change this one or stop it early.
        ConversionState.SafeClearLists();
        AppCore.IsCancelled = false;
        FileSetConverter converter = new FileSetConverter(files, source, target, null, true);
        await Task.Run(converter.Convert);
        // The converter only collects the results in ConvertedFiles. Writing them to disk here is
        // what the later checks and the compare window read.
        foreach (CodeInfo file in converter.ConvertedFiles)
            ApplicationConsoleCommon.WriteFile(file.FilePath, file.Code, file.FileEncoding);
        return (source, target, converter);
    }

    [Fact]
    public async Task AFolderOfTwoFilesInASubFolderIsConvertedIntoTheSameSubFolder()
    {
        var (_, target, converter) = await ConvertFolder();

        Assert.Equal(new[] { "Alpha.py", "Beta.py" }, converter.ConvertedFiles.Select(f => Path.GetRelativePath(Path.Combine(target, "Sub"), f.FilePath)).Order());
        Assert.Matches(@"(?m)^\s*class Alpha:", File.ReadAllText(Path.Combine(target, "Sub", "Alpha.py")));
        Assert.Matches(@"(?m)^\s+def Twice\(self, value\b", File.ReadAllText(Path.Combine(target, "Sub", "Beta.py")));
        // No .tmp files may be left anywhere in the target tree once the conversion is done.
        Assert.Empty(Directory.GetFiles(target, "*.tmp", SearchOption.AllDirectories));
    }

    [Fact]
    public async Task AProjectsUnfoundReferencesAreWhatTheAssemblyResolutionDialogLists()
    {
        string folder = TestSetup.NewFolder("project");
        string project = Path.Combine(folder, "Demo.csproj");
        File.WriteAllText(project, """
            <Project Sdk="Microsoft.NET.Sdk">
              <PropertyGroup><TargetFramework>net8.0</TargetFramework></PropertyGroup>
              <ItemGroup>
                <PackageReference Include="No.Such.Package" Version="1.0.0" />
                <ProjectReference Include="..\NoSuchLib\NoSuchLib.csproj" />
              </ItemGroup>
            </Project>
            """);
        File.WriteAllText(Path.Combine(folder, "Program.cs"), Class("Program"));
        List<UnresolvedAssembly> shown = new List<UnresolvedAssembly>();
        Func<List<UnresolvedAssembly>, Task<bool>> promptUser = Cinnamon.PromptUser;
        // The stub records every unresolved reference and answers true instead of opening a
        // dialog. The original delegate is saved just above and restored in finally, so later
        // tests see the real prompt.
        Cinnamon.PromptUser = unresolved => { shown.AddRange(unresolved); return Task.FromResult(true); };
        ProjectState state = (ProjectState)ProjectStateProvider.Instance;
        try
        {
            // The project state is cleared before the parse and ended in finally, so its state
            // does not carry over into other tests.
            state.ClearProjectState(project);
            List<string> files = new List<string>();
            Cinnamon.ParseProjectFileProjects(folder, File.ReadAllText(project), out string contents, files, new List<string>(), out bool legacy);
            Assert.False(legacy);
            Assert.Equal(new[] { Path.Combine(folder, "Program.cs") }, files);
            // Neither the package nor the referenced project exists, so both must reach the stub.
            Assert.True(await Cinnamon.FindAssemblyReferences(folder, contents, project + ".user", false, project));
        }
        finally
        {
            Cinnamon.PromptUser = promptUser;
            state.EndProjectConversion();
        }

        List<string> listed = new List<string>();
        // The window is an Avalonia object, so it is created and read on the session's UI thread.
        // Only the strings are copied out for the check that follows.
        await DesktopSession.Run(() =>
        {
            winAssemblyResolution resolution = new winAssemblyResolution(folder, "Demo.csproj", shown, out bool nothingToResolve);
            Assert.False(nothingToResolve);
            listed.AddRange(resolution.FindControl<ListBox>("lsbUnresolved")!.Items.Cast<ListBoxItem>().Select(item => (string)item.Content!));
        });
        // The package is listed by its id and the project reference by its file name without the
        // folder or the .csproj extension.
        Assert.Equal(new[] { "No.Such.Package", "NoSuchLib" }, listed);
    }

    [Fact]
    public async Task TheCompareListsTheOriginalAndConvertedFilesOfThatFolderAndPairsThem()
    {
        var (source, target, _) = await ConvertFolder();
        List<string> originals = new List<string>();
        List<string> converted = new List<string>();
        file_utilities.addQualifyingFilesRecurse(source, "*.cs", originals, searchSubfoldersForFiles: false);
        file_utilities.addQualifyingFilesRecurse(target, "*.py", converted, searchSubfoldersForFiles: false);
        Assert.Equal(new[] { "Alpha.cs", "Beta.cs" }, originals.Select(Path.GetFileName).Order());
        Assert.Equal(new[] { "Alpha.py", "Beta.py" }, converted.Select(Path.GetFileName).Order());

        await DesktopSession.Run(() =>
        {
            winCompareNonSynced compare = new winCompareNonSynced(originals, converted);
            ComboBox original = compare.FindControl<ComboBox>("cboOriginal")!;
            // Selecting Beta.cs in the original list must make the window select the matching
            // Beta.py and load its converted text.
            original.SelectedIndex = originals.FindIndex(f => f.EndsWith("Beta.cs"));
            Assert.Equal("Beta.cs", ((ComboBoxItem)original.SelectedItem!).Content);
            Assert.Equal("Beta.py", ((ComboBoxItem)compare.FindControl<ComboBox>("cboConverted")!.SelectedItem!).Content);
            Assert.Contains("class Beta", compare.FindControl<TextBox>("txtConverted")!.Text);
        });
    }
}
