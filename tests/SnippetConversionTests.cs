/*
 * Converts snippets the way winMain's Convert command does and checks the Python that comes out.
 * ConvertAsWinMain waits until the assemblies have been read, builds the converter through
 * winMain.NewSnippetConverter and runs it on a pool thread. The checks cover a class with methods,
 * the free edition's length limit and named arguments of a library method. Each result is written
 * to the test output.
 */
using Dorbevo;
using Xunit;
using Xunit.Abstractions;

namespace CSharpToPython.Tests;

public class SnippetConversionTests
{
    private readonly ITestOutputHelper output;

    public SnippetConversionTests(ITestOutputHelper output) => this.output = output;

    private const string Counter = """
        public class Counter
        {
            private int count;

            public void Add(int amount)
            {
                count += amount;
            }

            public int Total()
            {
                return count;
            }
        }
        """;

    /// <summary>Converts as winMain's Convert does: after the assemblies are read, off the calling thread.</summary>
    private static async Task<string> ConvertAsWinMain(string code)
    {
        await MetadataReferenceExtensions.WaitForThreadFinishTaskAsync();
        SnippetConverter converter = winMain.NewSnippetConverter(code);
        await Task.Run(converter.Convert);
        return converter.ConvertedCode;
    }

    [Fact]
    public async Task AClassComesOutAsAPythonClassWithMethods()
    {
        string python = await ConvertAsWinMain(Counter);
        // Writing the converted text to the test output lets a failing regex be compared with the
        // actual text.
        output.WriteLine(python);

        Assert.Matches(@"(?m)^class Counter\b.*:", python);
        Assert.Matches(@"(?m)^\s+def \w+\(self\b", python);
        Assert.DoesNotContain("public ", python);
    }

    [Fact]
    public async Task ASnippetOverTheFreeEditionLimitIsCutAndMarked()
    {
        // Three hundred statements make the snippet go over the free edition's limit. The last
        // statement, total += 299, must be cut, and the marker comment must appear in its place.
        string body = string.Concat(Enumerable.Range(0, 300).Select(i => "        total += " + i + ";\n"));
        string python = await ConvertAsWinMain("public class Sum\n{\n    private int total;\n    public void Run()\n    {\n" + body + "    }\n}\n");

        Assert.Contains("# " + AppCore.ConversionLimitMessage, python);
        Assert.DoesNotContain("total += 299", python);
    }

    [Fact]
    public async Task NamedArgumentsOfALibraryMethodComeInItsOrderWithTheDefaultsOfThoseLeftOut()
    {
        string python = await ConvertAsWinMain("""
            public class Check
            {
                public bool Recent()
                {
                    return OperatingSystem.IsWindowsVersionAtLeast(major: 10, build: 5);
                }
            }
            """);

        // The named arguments major and build are put in their places, and minor and revision,
        // which were left out, get their default of 0.
        Assert.Contains("IsWindowsVersionAtLeast(10, 0, 5, 0)", python);
    }
}
