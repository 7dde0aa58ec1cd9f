/*
 * Runs the console program's non-public static Main through reflection, feeding it console input
 * and command-line arguments, and checks its exit code, its printed messages and the Python files
 * it writes. Each test builds its sources in a fresh folder from TestSetup.NewFolder, calls Run,
 * and then reads the files back from disk. Run swaps the process-wide Console.In and Console.Out
 * for the duration of one call and restores them afterwards. Run's callers check a single file, a
 * folder tree, a project file, a project group from an options file, a one-run options file and
 * the cut made to a long file.
 */
using System.Reflection;
using Xunit;

namespace CSharpToPython.Tests;

public class ConsoleTests
{
    private static (int ExitCode, string Output) Run(string input, params string[] args)
    {
        // Main is looked up as a non-public static method and later invoked with the argument
        // array as its one parameter; the null-forgiving operator assumes it is there, so a
        // missing Main shows up as a NullReferenceException here.
        MethodInfo main = typeof(CSharpToPythonConsole.Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)!;
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        var output = new StringWriter();
        try
        {
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            // Main returns Task<int>, so blocking on GetResult makes sure all output has been
            // written before the StringWriter is read; an exception inside the task is rethrown
            // here.
            int exitCode = ((Task<int>)main.Invoke(null, new object[] { args })!).GetAwaiter().GetResult();
            return (exitCode, output.ToString());
        }
        finally
        {
            // Restoring in finally means a Main that throws still gives the real console back, so
            // later tests do not write into this test's StringWriter.
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }
    }

    /// <summary>
    /// The raw string literal drops the indentation of its closing quotes, so the file starts with
    /// "namespace Demo" at column zero; several tests write it as their C# source.
    /// </summary>
    private const string Greeter = """
        namespace Demo
        {
            public class Greeter
            {
                public string Greet(string name)
                {
                    return "Hello " + name;
                }
            }
        }
        """;

    [Fact]
    public void TheLoopAnswersHelpAndVersionAndEndsWithItsInput()
    {
        // With no arguments the input lines are read as commands; the loop is expected to end once
        // the reader runs out after "version", with exit code 0, the help text after a "> " prompt
        // and the version string.
        var (exitCode, output) = Run("help\nversion\n");

        Assert.Equal(0, exitCode);
        Assert.Contains("> Available commands:", output);
        Assert.Contains("TargetFolder", output);
        Assert.Contains("26.1.2608", output);
    }

    [Fact]
    public void ExitEndsTheLoopBeforeTheNextCommand()
    {
        // If "exit" stopped the loop, the following "help" line is never read, so no help text may
        // appear.
        var (_, output) = Run("exit\nhelp\n");

        Assert.DoesNotContain("Available commands:", output);
    }

    [Fact]
    public void AMissingFileGetsItsMessageAndNoConversion()
    {
        string folder = TestSetup.NewFolder("missing");
        // The path names a file that does not exist: exit code 1, a "was not found" message, and
        // the folder must stay empty, so no Python file was written.
        var (exitCode, output) = Run("", Path.Combine(folder, "Nothing.cs"));

        Assert.Equal(1, exitCode);
        Assert.Contains("was not found", output);
        Assert.Empty(Directory.GetFiles(folder));
    }

    [Fact]
    public void AFileIsConvertedIntoAPythonFileBesideIt()
    {
        string folder = TestSetup.NewFolder("file");
        string source = Path.Combine(folder, "Greeter.cs");
        File.WriteAllText(source, Greeter);

        // With only a source file as argument, the output is expected beside it with the same base
        // name and a .py extension.
        var (exitCode, _) = Run("", source);

        Assert.Equal(0, exitCode);
        string python = File.ReadAllText(Path.Combine(folder, "Greeter.py"));
        Assert.Contains("class Greeter:", python);
        Assert.Contains("def Greet(self, name", python);
    }

    [Fact]
    public void AFolderIsConvertedWithItsSubFoldersMirrored()
    {
        string source = TestSetup.NewFolder("src");
        Directory.CreateDirectory(Path.Combine(source, "Sub"));
        File.WriteAllText(Path.Combine(source, "Greeter.cs"), Greeter);
        File.WriteAllText(Path.Combine(source, "Sub", "Counter.cs"), "public class Counter\n{\n    public int Next(int n)\n    {\n        return n + 1;\n    }\n}\n");
        // The "py" target folder does not exist beforehand; the run is expected to create it and
        // mirror the Sub folder inside it.
        string target = Path.Combine(TestSetup.NewFolder("out"), "py");

        var (exitCode, output) = Run("", source, target);

        Assert.Equal(0, exitCode);
        Assert.Contains("class Greeter:", File.ReadAllText(Path.Combine(target, "Greeter.py")));
        Assert.Contains("def Next(self, n", File.ReadAllText(Path.Combine(target, "Sub", "Counter.py")));
        // The summary line counts both converted files, the one at the top and the one in Sub.
        Assert.Contains("2 files were converted", output);
    }

    [Fact]
    public void EachFileOfAFolderStartsWithItsOwnImports()
    {
        string source = TestSetup.NewFolder("imports");
        // Only Greeter has a using directive and only Root calls Math.Sqrt, so each file's imports
        // must come from its own code: Greeter gets typing's Optional and a star import of
        // Demo.Models, Root gets "import math" and nothing from typing. The Contains checks expect
        // CRLF line endings.
        File.WriteAllText(Path.Combine(source, "Greeter.cs"), "using Demo.Models;\n\n" + Greeter);
        File.WriteAllText(Path.Combine(source, "Root.cs"), "public class Root\n{\n    public static double Of(double x)\n    {\n        return Math.Sqrt(x);\n    }\n}\n");
        string target = Path.Combine(TestSetup.NewFolder("imports-out"), "py");

        Run("", source, target);

        string greeter = File.ReadAllText(Path.Combine(target, "Greeter.py"));
        string root = File.ReadAllText(Path.Combine(target, "Root.py"));
        Assert.Contains("from typing import Optional\r\n", greeter);
        Assert.Matches(@"(?m)^from Demo\.Models import \*\r?$", greeter);
        Assert.DoesNotContain("import math", greeter);
        Assert.Contains("import math\r\n", root);
        Assert.DoesNotContain("from typing", root);
    }

    [Fact]
    public void ATargetInsideTheSourceIsRefused()
    {
        string source = TestSetup.NewFolder("inside");
        File.WriteAllText(Path.Combine(source, "Greeter.cs"), Greeter);

        // A target folder inside the source folder is refused with exit code 1, and the run must
        // not create that folder.
        var (exitCode, output) = Run("", source, Path.Combine(source, "out"));

        Assert.Equal(1, exitCode);
        Assert.Contains("cannot be within", output);
        Assert.False(Directory.Exists(Path.Combine(source, "out")));
    }

    [Fact]
    public void AProjectConvertsItsFilesAndReportsAnUnresolvedPackage()
    {
        string folder = TestSetup.NewFolder("proj");
        Directory.CreateDirectory(Path.Combine(folder, "Models"));
        // The project references a package that cannot be resolved; the run still ends with exit
        // code 0, names the package in its output and mirrors the Models folder into the target.
        File.WriteAllText(Path.Combine(folder, "App.csproj"), """
            <Project Sdk="Microsoft.NET.Sdk">
              <PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>
              <ItemGroup><PackageReference Include="Contoso.Missing.Package" Version="1.0.0" /></ItemGroup>
            </Project>
            """);
        File.WriteAllText(Path.Combine(folder, "Models", "Greeter.cs"), Greeter);
        File.WriteAllText(Path.Combine(folder, "Models", "Person.cs"), "public class Person\n{\n    public string Name { get; set; }\n}\n");
        string target = TestSetup.NewFolder("projout");

        var (exitCode, output) = Run("", Path.Combine(folder, "App.csproj"), target);

        Assert.Equal(0, exitCode);
        Assert.Contains("Contoso.Missing.Package", output);
        Assert.Contains("class Greeter:", File.ReadAllText(Path.Combine(target, "Models", "Greeter.py")));
        Assert.Contains("class Person:", File.ReadAllText(Path.Combine(target, "Models", "Person.py")));
    }

    [Fact]
    public void AProjectWhoseConversionStopsEarlyEndsInAFailureWithoutASummary()
    {
        string folder = TestSetup.NewFolder("linked");
        Directory.CreateDirectory(Path.Combine(folder, "App"));
        Directory.CreateDirectory(Path.Combine(folder, "Shared"));
        // The Compile item links a file from a sibling folder outside the project folder; this is
        // expected to stop the conversion with exit code 1 and the "cannot have any path in
        // common" message, before any summary line is printed.
        File.WriteAllText(Path.Combine(folder, "App", "App.csproj"),
            "<Project Sdk=\"Microsoft.NET.Sdk\">\n  <ItemGroup><Compile Include=\"../Shared/Greeter.cs\" Link=\"Greeter.cs\" /></ItemGroup>\n</Project>\n");
        File.WriteAllText(Path.Combine(folder, "Shared", "Greeter.cs"), Greeter);

        var (exitCode, output) = Run("", Path.Combine(folder, "App", "App.csproj"), Path.Combine(folder, "out"));

        Assert.Equal(1, exitCode);
        Assert.Contains("cannot have any path in common", output);
        Assert.DoesNotContain("files were converted", output);
    }

    /// <summary>
    /// Creates a folder holding a minimal SDK project and a class of the same name, and returns the
    /// path of the project file so it can go into an options file.
    /// </summary>
    private static string Project(string folder, string name)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, name + ".csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\">\n</Project>\n");
        File.WriteAllText(Path.Combine(folder, name + ".cs"), "public class " + name + "\n{\n    public int Size()\n    {\n        return 1;\n    }\n}\n");
        return Path.Combine(folder, name + ".csproj");
    }

    [Fact]
    public void AProjectGroupInAnOptionsFileConvertsEachProjectIntoItsTarget()
    {
        string folder = TestSetup.NewFolder("group");
        string first = Project(Path.Combine(folder, "First"), "First");
        string second = Project(Path.Combine(folder, "Second"), "Second");
        string options = Path.Combine(folder, "groups.opt");
        // The interpolated raw string puts the two project paths and their target folders into one
        // group named Both.
        File.WriteAllText(options, $"""
            <options>
              <project_groups>
                <group>
                  <group_name>Both</group_name>
                  <project_items>
                    <project_item>
                      <source_project>{first}</source_project>
                      <target_folder>{folder}/out/First</target_folder>
                    </project_item>
                    <project_item>
                      <source_project>{second}</source_project>
                      <target_folder>{folder}/out/Second</target_folder>
                    </project_item>
                  </project_items>
                </group>
              </project_groups>
            </options>
            """);

        // The arguments are the group name and the options file; each project item is expected to
        // be converted into its own target folder.
        var (exitCode, _) = Run("", "Both", options);

        Assert.Equal(0, exitCode);
        Assert.Contains("class First:", File.ReadAllText(Path.Combine(folder, "out", "First", "First.py")));
        Assert.Contains("class Second:", File.ReadAllText(Path.Combine(folder, "out", "Second", "Second.py")));
    }

    [Fact]
    public void AnOptionsFileChangesTheConversionForThatRunOnly()
    {
        string folder = TestSetup.NewFolder("opt");
        string source = Path.Combine(folder, "Greeter.cs");
        File.WriteAllText(source, Greeter);
        string options = Path.Combine(folder, "rename.opt");
        // A whole-word, case-sensitive replacement of Greet with greet_person, applied after
        // conversion, inside neither string literals nor comments.
        File.WriteAllText(options, """
            <options>
              <string_replacements>
                <replacement>
                  <find>Greet</find>
                  <replace>greet_person</replace>
                  <active>true</active>
                  <regex>false</regex>
                  <match_case>true</match_case>
                  <match_in_string_literals>false</match_in_string_literals>
                  <match_in_comments>false</match_in_comments>
                  <match_whole_word>true</match_whole_word>
                  <post_conversion>true</post_conversion>
                </replacement>
              </string_replacements>
            </options>
            """);

        Run("", source, options);
        Assert.Contains("def greet_person(self, name", File.ReadAllText(Path.Combine(folder, "Greeter.py")));

        // A second run without the options file must give the original method name again, so the
        // first run's options did not last beyond that run.
        Run("", source);
        Assert.Contains("def Greet(self, name", File.ReadAllText(Path.Combine(folder, "Greeter.py")));
    }

    [Fact]
    public void TheFreeEditionCutsALongFileAndSaysSo()
    {
        string folder = TestSetup.NewFolder("long");
        var code = new System.Text.StringBuilder("public class Big\n{\n");
        // 300 one-line methods plus the class lines are more than 250 lines; the output is
        // expected to carry the edition notice and the truncation message, keep the early F10 and
        // lose the last method, F299.
        for (int i = 0; i < 300; i++)
            code.Append("    public int F").Append(i).Append("() { return ").Append(i).Append("; }\n");
        File.WriteAllText(Path.Combine(folder, "Big.cs"), code.Append("}\n").ToString());

        Run("", Path.Combine(folder, "Big.cs"));

        string python = File.ReadAllText(Path.Combine(folder, "Big.py"));
        Assert.Contains("Produced by the Free Edition", python);
        Assert.Contains("limited to 250 lines of code per conversion, so the output was truncated", python);
        Assert.Contains("def F10(", python);
        Assert.DoesNotContain("def F299(", python);
    }
}
