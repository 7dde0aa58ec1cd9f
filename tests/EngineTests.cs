/*
 * Runs the C#-to-Python converter end to end: each test passes a C# snippet through the Convert
 * helper and checks the resulting Python text for expected fragments. Convert builds a
 * ConversionParams, runs PerformConversion and then reads the result field, so the conversion must
 * run before the field is read. Most checks are substring searches, which pin down particular
 * output lines without fixing the whole file; where line breaks matter, the text is normalized to
 * LF first. One test changes the static type replacements on ConverterOptions and puts them back
 * in a finally block, so the change does not carry over to later tests.
 */
using CSharpToPythonLogic;
using CSharpToPythonConsole;
using Xunit;

namespace CSharpToPython.Tests;

public class EngineTests
{
    /// <summary>
    /// Shared by every test here; it returns the whole converted Python text as one string, and the
    /// tests search that string rather than comparing it exactly.
    /// </summary>
    private static string Convert(string code)
    {
        var conversion = new ConversionParams(code, false, "Sample");
        conversion.PerformConversion();
        // The result field is only read after PerformConversion, since that call is what produces
        // the text.
        return conversion._pythonConversionResult;
    }

    /// <summary>
    /// Covers a field, an auto property, a constructor, a foreach with a nested if, an interpolated
    /// Console.WriteLine and a source comment, all in one class, each checked in its Python form.
    /// </summary>
    [Fact]
    public void AClassGoesThroughThePassesIntoPython()
    {
        string python = Convert("""
            using System;
            using System.Collections.Generic;

            public class Counter
            {
                private int total = 0;

                public string Name { get; set; }

                public Counter(string name)
                {
                    Name = name;
                }

                // Adds the positive numbers.
                public int Add(List<int> numbers)
                {
                    foreach (int n in numbers)
                    {
                        if (n > 0)
                        {
                            total += n;
                        }
                    }
                    Console.WriteLine($"Total for {Name}: {total}");
                    return total;
                }
            }
            """);

        Assert.Contains("class Counter:", python);
        Assert.Contains("def __init__(self, name", python);
        Assert.Contains("def Add(self, numbers", python);
        Assert.Contains("self.Name = name", python);
        Assert.Contains("for n in numbers:", python);
        Assert.Contains("self.total += n", python);
        // The interpolation holes are expected to become numbered placeholders, with the values
        // passed to format in order: Name goes to {0:} and total to {1:}.
        Assert.Contains("print(\"Total for {0:}: {1:}\".format(self.Name, self.total))", python);
        Assert.Contains("# Adds the positive numbers.", python);
    }

    /// <summary>
    /// Compares one multi-line block exactly, so it also checks indentation and the order of
    /// statements, not just that each one exists somewhere.
    /// </summary>
    [Fact]
    public void StatementsBecomePythonBlocksAndCalls()
    {
        string python = Convert("""
            class R
            {
                static int Pick(int a, List<int> xs, string s)
                {
                    int i = 0;
                    while (i < 3)
                    {
                        i++;
                    }
                    if (a > 1)
                    {
                        a = 2;
                    }
                    else if (a < 0)
                    {
                        a = 0;
                    }
                    else
                    {
                        a = 1;
                    }
                    switch (a)
                    {
                        case 1:
                            a = 5;
                            break;
                        default:
                            a = 6;
                            break;
                    }
                    xs.Add(Math.Max(a, 10));
                    bool ok = a == 1 && s != null || !(xs.Count > 0);
                    return s.Length + xs.Count;
                }
            }
            """);

        // The closing quotes are indented less than the content, so each expected line keeps four
        // leading spaces, the indentation of a method inside a class; the switch is expected to
        // turn into an if/else chain and its break lines to disappear.
        string expected = """
                @staticmethod
                def Pick(a: int, xs: Optional[List[int]], s: Optional[str]) -> int:
                    i: int = 0
                    while i < 3:
                        i += 1
                    if a > 1:
                        a = 2
                    elif a < 0:
                        a = 0
                    else:
                        a = 1
                    if a == 1:
                        a = 5
                    else:
                        a = 6
                    xs.append(max(a, 10))
                    ok: bool = a == 1 and s is not None or not (len(xs) > 0)
                    return len(s) + len(xs)
            """;
        // Both sides are normalized to LF so that the multi-line match does not depend on the
        // platform's line endings.
        Assert.Contains(expected.Replace("\r\n", "\n"), python.Replace("\r\n", "\n"));
    }

    /// <summary>
    /// An expression-bodied property should become a getter method, and every numeric operand
    /// joined to a string should be wrapped in str().
    /// </summary>
    [Fact]
    public void PropertiesBecomeGettersAndNumbersAreMadeTextWhereJoinedToText()
    {
        string python = Convert("""
            public class Tally
            {
                private int count;
                private List<string> names = new List<string>();

                public int Count => count;

                public string Describe()
                {
                    return "Tally of " + names.Count + " names: " + count;
                }
            }
            """);

        Assert.Contains("def getCount(self) -> int:", python);
        Assert.Contains("return self.count", python);
        // names.Count turns into len(self.names), and both numbers are wrapped in str() so that
        // the Python + joins text with text.
        Assert.Contains("return \"Tally of \" + str(len(self.names)) + \" names: \" + str(self.count)", python);
    }

    /// <summary>
    /// Inside a namespace, a static member is reached through the namespace path, and each out
    /// argument goes through a temporary holder object whose value is copied back after the call.
    /// </summary>
    [Fact]
    public void TypesInANamespaceAreReachedByTheirPathAndOutArgumentsAreCopiedBack()
    {
        string python = Convert("""
            namespace Demo
            {
                public class Zoo
                {
                    public static int Made;

                    public int Size()
                    {
                        Made++;
                        return 3;
                    }
                }

                public class Keeper
                {
                    public int Count(string text)
                    {
                        int k;
                        int.TryParse(text, out k);
                        bool b;
                        bool.TryParse(text, out b);
                        b = b && bool.Parse(text);
                        Zoo z = new Zoo();
                        return k + z.Size();
                    }
                }
            }
            """);

        Assert.Contains("Demo.Zoo.Made += 1", python);
        // The TryParse call writes into temp_out_k, and the next line of output, indented by
        // twelve spaces, assigns its arg_value to k.
        Assert.Contains("TryParseHelper.try_parse_int(text, temp_out_k)\n            k = temp_out_k.arg_value", python.Replace("\r\n", "\n"));
        Assert.Contains("result.arg_value = {\"true\": True, \"false\": False}[s.strip().lower()]", python);
        // bool.Parse becomes an inline lambda that looks up the trimmed, lowercased text: for
        // "True" the index is 1, so the result is True.
        Assert.Contains("b = b and (lambda value: [\"false\", \"true\"].index(value.strip().lower()) == 1)(text)", python);
        // The local keeps the short name Zoo in its type hint, while the constructor call uses the
        // full path Demo.Zoo.
        Assert.Contains("z: Optional[Zoo] = Demo.Zoo()", python);
        Assert.Contains("class OutObject:", python);
    }

    /// <summary>
    /// Source shared by two tests; the replacement test appends one more class to it.
    /// </summary>
    private const string Shop = """
        namespace Shop
        {
            public enum Size { Small, Large }

            public class Item
            {
                private string name;
                public string Name { get { return name; } set { name = value; } }
                public int Price { get { return 4; } }
                public Size Kind;

                public int Total(int count)
                {
                    return 2 * count;
                }
            }

            public static class Rules
            {
                public static bool Allowed(int n)
                {
                    return n < 10;
                }
            }

            public class Program
            {
                public static void Main()
                {
                    Item item = new Item();
                    item.Name = "pen";
                    item.Kind = Size.Small;
                    Console.WriteLine(item.Name + " " + Rules.Allowed(5));
                    Console.WriteLine("Total " + item.Total(2) + " at " + item.Price);
                }
            }
        }
        """;

    /// <summary>
    /// Property sets and gets become setName, getName and getPrice calls, an enum member is reached
    /// through Shop.Size, and a bool result joined to text is wrapped in str().
    /// </summary>
    [Fact]
    public void CodeInANamespaceReachesItsOwnTypesPropertiesAndMethodResults()
    {
        string python = Convert(Shop);

        Assert.Contains("item.setName(\"pen\")", python);
        Assert.Contains("item.Kind = Shop.Size.Small", python);
        Assert.Contains("item.getName() + \" \" + str(Shop.Rules.Allowed(5))", python);
        Assert.Contains("print(\"Total \" + str(item.Total(2)) + \" at \" + str(item.getPrice()))", python);
    }

    /// <summary>
    /// A replacement named for a type that the code itself declares, Item, is expected to leave
    /// that type alone, while Exception, which the code does not declare, becomes Error in the base
    /// list.
    /// </summary>
    [Fact]
    public void ATypeReplacementLeavesATypeTheCodeDeclares()
    {
        // The value held here is written back in the finally block even when an assertion fails.
        Dictionary<string, string> replacements = ConverterOptions.CopyTypeReplacements;
        try
        {
            ConverterOptions.SetTypeReplacements(new Dictionary<string, string> { ["Item"] = "Article", ["Exception"] = "Error" });
            string python = Convert(Shop + "\nclass Failure : Exception { }\n");

            Assert.Contains("class Item:", python);
            Assert.Contains("item.setName(\"pen\")", python);
            Assert.Contains("class Failure(Error):", python);
        }
        finally
        {
            ConverterOptions.SetTypeReplacements(replacements);
        }
    }

    /// <summary>
    /// Only the parameterless override turns into __str__; the overload with a parameter keeps the
    /// name ToString, and the call inside the override goes to it through self.
    /// </summary>
    [Fact]
    public void AToStringOverrideBecomesStrAndAnOverloadKeepsItsName()
    {
        string python = Convert("""
            public class Money
            {
                private int cents = 250;

                public string ToString(string unit)
                {
                    return cents + unit;
                }

                public override string ToString()
                {
                    return ToString("c");
                }
            }
            """);

        Assert.Contains("def __str__(self)", python);
        Assert.Contains("def ToString(self, unit", python);
        Assert.Contains("return self.ToString(\"c\")", python);
    }

    /// <summary>
    /// Both the class type parameter T and the method type parameter U need TypeVar lines, and the
    /// import line must include TypeVar.
    /// </summary>
    [Fact]
    public void TheTypeParametersThatHintsNameAreDeclaredAsTypeVars()
    {
        string python = Convert("""
            public class Box<T>
            {
                private T item;

                public U Pick<U>(U other)
                {
                    return other;
                }
            }
            """).Replace("\r\n", "\n");

        Assert.Matches(@"(?m)^from typing import .*\bTypeVar\b", python);
        // This check guarantees that both IndexOf calls on the next line find their text, so the
        // comparison really tests order: T must be declared before the class header that uses it.
        Assert.Contains("U = TypeVar(\"U\")\nT = TypeVar(\"T\")\n", python);
        Assert.True(python.IndexOf("T = TypeVar", StringComparison.Ordinal) < python.IndexOf("class Box(Generic[T]):", StringComparison.Ordinal));
        Assert.Contains("def Pick(self, other: Optional[U]) -> Optional[U]:", python);
    }

    /// <summary>
    /// Library exceptions map to Python built-ins: ArgumentException is raised as ValueError,
    /// DivideByZeroException is caught as ZeroDivisionError, and InvalidOperationException is
    /// caught as RuntimeError, keeping its variable name.
    /// </summary>
    [Fact]
    public void LibraryExceptionsAreRaisedAndCaughtAsPythons()
    {
        string python = Convert("""
            public class Guard
            {
                public static int Half(int n)
                {
                    try
                    {
                        if (n < 0)
                            throw new ArgumentException("negative");
                        return 10 / n;
                    }
                    catch (DivideByZeroException)
                    {
                        return 0;
                    }
                    catch (InvalidOperationException e)
                    {
                        return -1;
                    }
                }
            }
            """);

        Assert.Contains("raise ValueError(\"negative\")", python);
        Assert.Contains("except ZeroDivisionError:", python);
        Assert.Contains("except RuntimeError as e:", python);
    }

    [Fact]
    public void TextJoinedToAConditionalConvertsAndEndsAndAMembershipTestStaysInItsCondition()
    {
        string python = "";
        // The conversion runs on a task with a 60-second limit, so a conversion that never
        // finishes makes ended false and fails the test instead of blocking the test run.
        bool ended = Task.Run(() => python = Convert("""
            using System.Collections.Generic;

            public class Join
            {
                private Dictionary<string, int> counts = new Dictionary<string, int>();

                static string Label(string a, string b, bool f)
                {
                    return (a ?? b) + "." + (f ? 1 : 2);
                }

                int Count(string key)
                {
                    return counts.ContainsKey(key) ? counts[key] : 0;
                }
            }
            """)).Wait(TimeSpan.FromSeconds(60));

        Assert.True(ended);
        Assert.Contains("return (a if a is not None else b) + \".\" + str(1 if f else 2)", python);
        // ContainsKey becomes an in test on keys(), and it has to stay inside the conditional
        // expression rather than being split out.
        Assert.Contains("return self.counts[key] if key in self.counts.keys() else 0", python);
    }

    /// <summary>
    /// A custom delegate becomes a class wrapping the method, Func fields and lambdas become plain
    /// callables, and as becomes an isinstance check that yields None when the object does not
    /// match.
    /// </summary>
    [Fact]
    public void DelegatesAreCallablesOrTheCodesOwnClassesAndAsNamesTheTypeByItsPath()
    {
        string python = Convert("""
            namespace Calls
            {
                public delegate void Say(string s);

                public class Shape { }

                public class Program
                {
                    private Func<int, int> op;

                    public Program(Func<int, int> f)
                    {
                        op = f;
                    }

                    static void Loud(string s)
                    {
                        Console.WriteLine(s);
                    }

                    public static void Main()
                    {
                        Say a = Loud;
                        a("hi");
                        Func<int, int, int> add = (x, y) => x + y;
                        object o = new Shape();
                        Shape sh = o as Shape;
                    }
                }
            }
            """);

        // The field typed as Func starts as None in the generated init code, and the constructor
        // body then assigns f to it.
        Assert.Contains("self.op = None", python);
        Assert.Contains("self.op = f", python);
        // Assigning the method group Loud builds a Calls.Say from the method reached by its full
        // path, with None as the second argument.
        Assert.Contains(" = Calls.Say(Calls.Program.Loud, None)", python);
        Assert.Contains("a.invoke(\"hi\")", python);
        Assert.Contains("self._method(s)", python);
        Assert.Contains(" = lambda x, y : x + y", python);
        // o as Shape gives o when isinstance holds and None otherwise, and Shape is named through
        // the Calls namespace.
        Assert.Contains(" = o if isinstance(o, Calls.Shape) else None", python);
    }

    /// <summary>
    /// Each default value follows the parameter's type hint, and enum members without a value keep
    /// counting from the last one set.
    /// </summary>
    [Fact]
    public void DefaultValuesFollowTheirHintsAndEnumMembersCountOn()
    {
        string python = Convert("""
            using System;

            enum Level { Low = 5, Mid, High }

            class Calc
            {
                static int Add(int a, int b = 5, string s = "x")
                {
                    return a + b;
                }
            }
            """);

        Assert.Contains("def Add(a: int, b: int=5, s: Optional[str]=\"x\") -> int:", python);
        Assert.Contains("Mid = 6", python);
        // Low is set to 5, so Mid becomes 6 and High becomes 7.
        Assert.Contains("High = 7", python);
    }

    [Fact]
    public void ALaterCaseADeconstructingLoopBoundsSignsRemaindersAlignmentAndAnOpenHoleAtALineEndConvert()
    {
        string python = Convert("""
            class Flow
            {
                static string Name(int n)
                {
                    switch (n)
                    {
                        case 1:
                            return "one";
                        default:
                            return "many";
                        case 2:
                            return "two";
                    }
                }

                static void Show(List<(int, string)> pairs, int[,] grid, double d, int @is)
                {
                    foreach (var (n, s) in pairs)
                        Console.WriteLine(s);
                    for (int j = 0; j <= grid.GetUpperBound(1); j++)
                        Console.WriteLine(j);
                    Console.WriteLine(Math.Sign(d));
                    Console.WriteLine(d % 2 + @is % 3);
                    Console.WriteLine($"[{d,8:F2}]");
                    string text = $@"Value: {
            d} end";
                    int z = @is;
                }
            }
            """);

        // Since default comes before case 2, its branch is guarded by the negation of the later
        // case: for n = 2 the elif not (n == 2) branch is skipped, and n == 2 returns "two".
        Assert.Contains("elif not (n == 2):\n            return \"many\"\n        elif n == 2:", python.Replace("\r\n", "\n"));
        Assert.Contains("for (n, s) in pairs:", python);
        // The for loop becomes a while loop, and GetUpperBound(1) becomes an expression that gives
        // -1 for an empty grid; for a grid whose first row has 3 items it gives 2.
        Assert.Contains("while j <= (-1 if len(grid) == 0 else len(grid[0]) - 1):", python);
        // Math.Sign becomes a lambda that subtracts two comparisons: for d = -3.5 it gives 0 - 1 =
        // -1, and for 0 it gives 0.
        Assert.Contains("print((lambda value: (value > 0) - (value < 0))(d))", python);
        // % becomes math.fmod, and the int operand is wrapped in int(); @is becomes is_ because is
        // is a reserved word in Python.
        Assert.Contains("print(math.fmod(d, 2) + int(math.fmod(is_, 3)))", python);
        // The C# alignment 8 with format F2 maps to the Python spec >8.2F, that is, right-aligned
        // in eight characters with two decimals.
        Assert.Contains("print(\"[{0:>8.2F}]\".format(d))", python);
        // The escaped identifier keeps the same renamed form wherever it is used, not only in the
        // parameter list.
        Assert.Contains("z: int = is_", python);
    }
}
