/*
 * Fills a dictionary that maps each ConversionIssue to the message text, severity and flag used
 * when that issue is reported. Three other processors register their own entries first. This
 * method then adds the remaining general entries, one Add call per issue, and returns nothing. The
 * dictionary stays with the caller, which reads the entries later.
 */
using System.Collections.Generic;

internal static class CodeProcessorHelpers {
  /// <summary>
  /// Every entry goes in through Dictionary.Add, which throws ArgumentException on a key already
  /// present. The dictionary must therefore hold none of these keys beforehand, and calling this
  /// method twice on the same dictionary fails at the first repeated key.
  /// </summary>
  public static void AddIssueDescriptions(Dictionary<ConversionIssue, IssueDescriptionAndSummary> descriptionsAndSummaries) {
    // These three calls run before the general entries below. If any of them adds a key that is
    // also added here, the later Add throws, so each ConversionIssue must be registered in only
    // one place.
    IntermediateHelpers.AddIssueDescriptionsForKeywords(descriptionsAndSummaries);
    CallExpressionsProcessor.AddIssueDescriptions(descriptionsAndSummaries);
    StatementsProcessor.AddIssueDescriptions(descriptionsAndSummaries);

    // The out and ref entries form a pair: their texts differ only in the keyword and in the
    // helper class named, OutObject versus RefObject.
    descriptionsAndSummaries.Add(ConversionIssue.UnresolvedOutKeyword, 
      new IssueDescriptionAndSummary("The following method call contained an unresolved 'out' keyword - these cannot be converted using the 'OutObject' helper class unless the method is within the code being modified:", 
                        TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.UnresolvedRefKeyword, new IssueDescriptionAndSummary(
      "The following method call contained an unresolved 'ref' keyword - these cannot be converted using the 'RefObject' helper class unless the method is within the code being modified:", TaskSeverity.Task, false));
    // The text contains a literal '...' where a keyword name would go, and nothing in this method
    // fills it in. AppCore.CurrentProductName is read when this line runs, so a later change to it
    // does not reach texts built here.
    descriptionsAndSummaries.Add(ConversionIssue.UnresolvedKeywordInLambda, new IssueDescriptionAndSummary(
      "The following lambda contained an unresolved '...' keyword - these are not converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, false));
    // This is the first entry whose last constructor argument is true. The flag is only passed
    // through here, and the entries below set it to true for some issues and false for others.
    descriptionsAndSummaries.Add(ConversionIssue.CasePatternVariable, new IssueDescriptionAndSummary("The following 'case' pattern variable is not converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, true));
    descriptionsAndSummaries.Add(ConversionIssue.CaseWhenKeyword, new IssueDescriptionAndSummary("The 'when' keyword in 'case' statements is not converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, true));
    // Python's >> on its unbounded int preserves the sign, so no single Python operator matches
    // C#'s unsigned >>>.
    descriptionsAndSummaries.Add(ConversionIssue.UnsignedRightShift, new IssueDescriptionAndSummary("There is no Python equivalent to the C# unsigned right shift operator:", TaskSeverity.Task, false));
    // Like the lambda entry, this text carries a literal '...' placeholder that this method never
    // replaces.
    descriptionsAndSummaries.Add(ConversionIssue.FormatSpecifierIsNotConverted, new IssueDescriptionAndSummary(
      "The '...' format specifier is not converted to Python:", TaskSeverity.Task, false));
    // Severity varies by entry. Most entries use Task. Five use Warning: the isLetter,
    // isLetterOrDigit, 'new' shadowing, private protected and out-of-type constructor entries.
    // Five use Note: static lambdas, namespace aliases, type aliases, using static and the
    // switch-to-if-else entry.
    descriptionsAndSummaries.Add(ConversionIssue.DotNetIsLetterVsPythonIsAlpha, new IssueDescriptionAndSummary(
      ".NET 'isLetter' is not identical to Python 'isalpha' (review .NET and Python documentation):", TaskSeverity.Warning, true));
    descriptionsAndSummaries.Add(ConversionIssue.DotNetIsLetterOrDigitVsPythonIsAlnum, new IssueDescriptionAndSummary(
      ".NET 'isLetterOrDigit' is not identical to Python 'isalnum' (review .NET and Python documentation):", TaskSeverity.Warning, true));
    descriptionsAndSummaries.Add(ConversionIssue.UnmanagedDLLAccess, new IssueDescriptionAndSummary("Unmanaged dll access must be converted manually:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.LockBlock, new IssueDescriptionAndSummary(AppCore.CurrentProductName + " does not convert 'lock' blocks:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.Attributes, new IssueDescriptionAndSummary("C# attributes do not have Python equivalents:", TaskSeverity.Task, true));
    descriptionsAndSummaries.Add(ConversionIssue.NoEquivalentToLINQQueries, new IssueDescriptionAndSummary(
      "There is no Python equivalent to LINQ queries:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.EventCannotBeConvertedToPython, new IssueDescriptionAndSummary("Events are not converted to Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.NoPreprocessor, new IssueDescriptionAndSummary(
      "There is no preprocessor in Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.NoEquivalentToGetLowerBound, new IssueDescriptionAndSummary(
      "There is no equivalent to 'GetLowerBound' in Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.OperatorOverloadNotConverted, new IssueDescriptionAndSummary(
      "The following operator overload is not converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.PartialMethods, new IssueDescriptionAndSummary(
      "Python does not support 'partial' methods:", TaskSeverity.Task, true));
    descriptionsAndSummaries.Add(ConversionIssue.CallsToPostIncrementAndPostIncrementInControlStatements, new IssueDescriptionAndSummary(
      "Calls to post-increment and post-decrement operators in control statements must be converted manually.", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.NoEquivalentToShadows, new IssueDescriptionAndSummary(
      "There is no Python equivalent to C#'s shadowing via the 'new' keyword:", TaskSeverity.Warning, true));
    descriptionsAndSummaries.Add(ConversionIssue.NoGoto, new IssueDescriptionAndSummary(
      "There is no 'goto' in Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.SwitchExpressionNotConverted, new IssueDescriptionAndSummary("The following 'switch expression' cannot be converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.StaticLambda, new IssueDescriptionAndSummary(
      "Python does not have static lambdas:", TaskSeverity.Note, true));
    descriptionsAndSummaries.Add(ConversionIssue.PrivateProtectedAccess, new IssueDescriptionAndSummary(
      "Python has no equivalent to C# 'private protected' access:", TaskSeverity.Warning, true));
    descriptionsAndSummaries.Add(ConversionIssue.TupleVariable, new IssueDescriptionAndSummary(
      "Tuple variables are not converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.TupleField, new IssueDescriptionAndSummary(
      "Tuple fields are not converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, false));
    // TupleParameter is the only tuple entry with the final flag set to true; TupleVariable,
    // TupleField and TupleReturningMethod pass false.
    descriptionsAndSummaries.Add(ConversionIssue.TupleParameter, new IssueDescriptionAndSummary(
      "Tuple parameters are not converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, true));
    descriptionsAndSummaries.Add(ConversionIssue.TupleReturningMethod, new IssueDescriptionAndSummary(
      "Methods returning tuples are not converted by " + AppCore.CurrentProductName + ":", TaskSeverity.Task, false));
    // These two property increment/decrement entries are separate keys, one for repeated uses on a
    // line and one for use inside control statements, and both are Task severity.
    descriptionsAndSummaries.Add(ConversionIssue.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties, new IssueDescriptionAndSummary(
      "Multiple uses of increment or decrement operators on properties must be converted manually:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements, new IssueDescriptionAndSummary(
      "Increment or decrement operators on properties within some control statements must be converted manually:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.CatchFilter, new IssueDescriptionAndSummary(
      "Catch filters are not available in Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.NoEquivalentToReadOnlyStructMembers, new IssueDescriptionAndSummary(
      AppCore.CurrentProductName + " has no equivalent to readonly struct members:", TaskSeverity.Task, true));
    descriptionsAndSummaries.Add(ConversionIssue.ConstructorOutsideOfType, new IssueDescriptionAndSummary(
      "The following constructor is declared outside of its associated class:", TaskSeverity.Warning, true));
    descriptionsAndSummaries.Add(ConversionIssue.ArgListKeyword, new IssueDescriptionAndSummary(
      "There is no equivalent to the undocumented C# '__arglist' keyword in Python:", TaskSeverity.Task, false));
    // Namespace aliases, type aliases and using static form a group of three Note entries with the
    // flag false.
    descriptionsAndSummaries.Add(ConversionIssue.NamespaceAliases, new IssueDescriptionAndSummary(
      "There is no Python equivalent to C# namespace aliases:", TaskSeverity.Note, false));
    descriptionsAndSummaries.Add(ConversionIssue.TypeAliases, new IssueDescriptionAndSummary(
      "There is no Python equivalent to C# type aliases:", TaskSeverity.Note, false));
    descriptionsAndSummaries.Add(ConversionIssue.UsingStatic, new IssueDescriptionAndSummary(
      "There is no Python equivalent to C# 'using static':", TaskSeverity.Note, false));
    descriptionsAndSummaries.Add(ConversionIssue.CouldNotResolveNamedParameters, new IssueDescriptionAndSummary(
      AppCore.CurrentProductName + " could not resolve the named parameters in the following line:", TaskSeverity.Task, true));
    descriptionsAndSummaries.Add(ConversionIssue.NoEquivalentToFixedBlocks, new IssueDescriptionAndSummary("There is no direct Python equivalent to 'fixed' blocks:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.NoEquivalentToExternAlias, new IssueDescriptionAndSummary(
      "There is no equivalent to 'extern alias' in Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.FixedSizeBuffers, new IssueDescriptionAndSummary(
      "Fixed-size buffers aren't available in Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.NoEquivalentToSizeOf, new IssueDescriptionAndSummary(
      "There is no Python equivalent to 'sizeof':", TaskSeverity.Task, false));
    // Unlike most entries, this one describes a conversion that was carried out, as if-else logic,
    // rather than one that was skipped, and it uses Note severity.
    descriptionsAndSummaries.Add(ConversionIssue.SwitchConvertedToIfElse, new IssueDescriptionAndSummary(
      "The following 'switch' operated on a string member and was converted to Python 'if-else' logic:", TaskSeverity.Note, false));
    descriptionsAndSummaries.Add(ConversionIssue.EventWireups, new IssueDescriptionAndSummary(
      "Python has no equivalent to C#-style event wireups:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.StackAlloc, new IssueDescriptionAndSummary(
      "There is no equivalent to 'stackalloc' in Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.YieldKeyword, new IssueDescriptionAndSummary(
      "The 'yield' keyword is not converted by C# to Python Converter:", TaskSeverity.Task, false));
    // The checked and unchecked entries form a pair with identical severity and flag.
    descriptionsAndSummaries.Add(ConversionIssue.NoCheckedBlocks, new IssueDescriptionAndSummary(
      "There is no equivalent to an 'checked' block in Python:", TaskSeverity.Task, false));
    descriptionsAndSummaries.Add(ConversionIssue.NoUncheckedBlocks, new IssueDescriptionAndSummary(
      "There is no equivalent to an 'unchecked' block in Python:", TaskSeverity.Task, false));
  }
}
