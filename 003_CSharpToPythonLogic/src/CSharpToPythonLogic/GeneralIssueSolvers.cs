using System.Collections.Generic;

/// <summary>
/// The issue solvers for the types of the .NET libraries.
/// </summary>
internal static class GeneralIssueSolvers
{
    public static IReadOnlyList<IssueSolver> All { get; } = new IssueSolver[] { new DotNetLibraryIssueSolver() };
}
