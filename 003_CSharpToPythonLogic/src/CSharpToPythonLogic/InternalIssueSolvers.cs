using System.Collections.Generic;

/// <summary>
/// The issue solvers for the types the converter itself adds to its output (its helper classes).
/// </summary>
internal static class InternalIssueSolvers
{
    public static IReadOnlyList<IssueSolver> All { get; } = new IssueSolver[] { new HelperClassIssueSolver() };
}
