/*
 * Checks that UnresolvedAssembly.add_if_new keeps one entry per name, whether the name is given as
 * an assembly or as a project. The same name given twice as an assembly and once as a project adds
 * one entry, and MyLib adds a second. That second entry is read back to show its assembly is empty
 * and its project is MyLib.
 */
using CSharpToPythonLogic.ConvertProject;
using Xunit;

namespace CSharpToPython.Tests;

public class UnresolvedAssemblyTests
{
    [Fact]
    public void AnAssemblyIsListedOnceWhetherNamedByAssemblyOrByProject()
    {
        var list = new List<UnresolvedAssembly>();
        UnresolvedAssembly.add_if_new(list, "Newtonsoft.Json", "", false);
        UnresolvedAssembly.add_if_new(list, "Newtonsoft.Json", "", false);
        UnresolvedAssembly.add_if_new(list, "", "Newtonsoft.Json", false);
        UnresolvedAssembly.add_if_new(list, "", "MyLib", false);

        Assert.Equal(2, list.Count);
        list[1].get_values(out string assembly, out string project, out _);
        Assert.Equal("", assembly);
        Assert.Equal("MyLib", project);
    }
}
