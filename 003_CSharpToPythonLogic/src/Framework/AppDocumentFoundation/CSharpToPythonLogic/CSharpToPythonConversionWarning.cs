/*
 * Registers the C# to Python conversion problem reports, adding one ProblemReport per
 * ConversionProblem key to the caller's dictionary. Each report carries a message prefix, a
 * severity and a boolean flag, and some messages include the current product name. Dictionary.Add
 * throws on a key that is already present, so this runs once per dictionary.
 */
using System.Collections.Generic;

namespace CSharpToPythonLogic;

internal static class CSharpToPythonConversionWarning
{
    public static void AddProblemReports(Dictionary<ConversionProblem, ProblemReport> reports)
    {
        reports.Add(ConversionProblem.MethodOverloads, new ProblemReport("Python does not allow method overloads:", ProblemSeverity.Task, false));
        reports.Add(ConversionProblem.MultipleConstructors, new ProblemReport("There is no Python equivalent to multiple constructors:", ProblemSeverity.Task, true));
        // The message gives the truncating Python form because integer operands cannot be detected
        // here.
        reports.Add(ConversionProblem.PossibleIntegerDivision, new ProblemReport(AppCore.CurrentProductName + " cannot determine whether both operands of this division are integer types - if they are then you should change 'lhs / rhs' to 'math.trunc(lhs / float(rhs))':", ProblemSeverity.Task, false));
        reports.Add(ConversionProblem.BlockLambda, new ProblemReport("Only expression lambdas are converted by " + AppCore.CurrentProductName + ":", ProblemSeverity.Task, false));
        reports.Add(ConversionProblem.ExtractedAssignmentWithinExpression, new ProblemReport("An assignment within expression was extracted from the following statement:", ProblemSeverity.Warning, true));
        reports.Add(ConversionProblem.AssignmentsWithinExpressionsNotConverted, new ProblemReport("The following assignment within expression was not converted by " + AppCore.CurrentProductName + ":", ProblemSeverity.Task, true));
    }
}
