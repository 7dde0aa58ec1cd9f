/// <summary>
/// Base of <see cref="PythonIssueSolver"/>: the questions about a type that the registered issue solvers answer together.
/// </summary>
public abstract class IssueSolverBase
{
    /// <summary>
    /// True if a registered solver knows <paramref name="typeName"/> as a value type (struct or enum).
    /// </summary>
    internal bool IsValueType(string typeName)
    {
        foreach (IssueSolver issueSolver in GeneralIssueSolvers.All)
        {
            if (issueSolver.IsValueType(typeName))
            {
                return true;
            }
        }

        foreach (IssueSolver issueSolver in InternalIssueSolvers.All)
        {
            if (issueSolver.IsValueType(typeName))
            {
                return true;
            }
        }

        return false;
    }
}
