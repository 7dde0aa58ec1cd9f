/*
 * Fills a caller-supplied dictionary with a fixed set of diagnostic entries, each mapping an
 * IssueID to an IssueInfo built from a message, a DiagnosticType and a boolean flag. The messages
 * are concatenated at call time from AppCore.CurrentProductName or ProductSettings.ProductName,
 * and one flag reads ProductSettings conversion switches, so those settings must already hold
 * their final values before the method runs. Because every entry goes in through Dictionary.Add,
 * the method can run only once per dictionary, and the dictionary must not already hold any of
 * these keys.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds no state of its own; its one method writes straight into the dictionary it is given and
/// returns nothing.
/// </summary>
internal static class IssueDefinitions
{
	/// <summary>
	/// Throws NullReferenceException at the first Add if diagnosticInfo is null, and
	/// ArgumentException from Add when a key is already present. Entries added before such a
	/// failure stay in the dictionary, so a second call on the same dictionary fails on the first
	/// entry and changes nothing.
	/// </summary>
	public static void AddUnsupportedFeatureIssues(Dictionary<IssueID, IssueInfo> diagnosticInfo)
	{
		// Messages saying a feature is "not converted by" use AppCore.CurrentProductName, while
		// messages saying there is "no equivalent" use ProductSettings.ProductName. Each message
		// is a new string built here, so changing either setting after this call does not alter
		// entries already stored.
		diagnosticInfo.Add(IssueID.PartialConstructors, new("Partial constructors are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.CompoundAssignmentOperator, new("User-defined compound assignment operators are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.NonStaticIncrementOrDecrementOperator, new("User-defined non-static increment and decrement operators are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.ExtensionBlock, new("Extension blocks are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.StaticAbstractInterfaceMethod, new("Static abstract interface methods are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, true));

		// These three messages contain no product name, so their text is the same whatever the
		// settings hold.
		diagnosticInfo.Add(IssueID.IndexOperator, new("The following C# index operator was not converted:", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.RangeOperator, new("The following C# range operator was not converted:", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.AttributeOnTypeParameter, new("Attributes on type parameters are not converted:", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.PrimaryConstructors, new(ProductSettings.ProductName + " has no equivalent to C# primary constructors:", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.RefReadOnlyParameter, new(ProductSettings.ProductName + " has no equivalent to C# 'ref readonly' parameters:", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.TopLevelStatements, new("Top-level statement files are not converted by " + AppCore.CurrentProductName + ". You must create a proper 'Main' method to convert this file:", DiagnosticType.Task, false));
		// This is the only flag computed rather than written as a literal. It is true when either
		// ProductSettings.IsVBSharpConversion or ProductSettings.IsJSharpConversion is true and
		// false otherwise, and it is read once, at call time.
		diagnosticInfo.Add(IssueID.CasePositionalPattern, new("The following 'case' positional pattern is not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, ProductSettings.IsVBSharpConversion || ProductSettings.IsJSharpConversion));
		// Every entry added with DiagnosticType.Warning also has its flag set to true; all other
		// entries use DiagnosticType.Task with either flag value.
		diagnosticInfo.Add(IssueID.FileModifierOnType, new("The 'file' type modifier has no equivalent in " + ProductSettings.ProductName + ":", DiagnosticType.Warning, true));
		diagnosticInfo.Add(IssueID.RequiredOperator, new("The 'required' keyword has no equivalent in " + ProductSettings.ProductName + ":", DiagnosticType.Warning, true));
		diagnosticInfo.Add(IssueID.CheckedOperator, new("Checked operator overloads have no equivalent in " + ProductSettings.ProductName + ":", DiagnosticType.Warning, true));
		diagnosticInfo.Add(IssueID.SwitchOnTuplePattern, new("'switch tuple patterns' are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.IsOperatorUnsupportedPattern, new("The following 'is' operator pattern is not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.IsOperatorPatternVariable, new("The following 'is' pattern variable is not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.LambdaReturnType, new("Explicit lambda expression return types have no equivalent in " + ProductSettings.ProductName + ":", DiagnosticType.Warning, true));
		diagnosticInfo.Add(IssueID.ExpressionLambdaAttributes, new("Attributes on lambda expressions have no equivalent in " + ProductSettings.ProductName + ":", DiagnosticType.Warning, true));
		diagnosticInfo.Add(IssueID.DeconstructionDeclarations, new(ProductSettings.ProductName + " has no equivalent to C# deconstruction declarations:", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.DeconstructionAssignments, new(ProductSettings.ProductName + " has no equivalent to the C# deconstruction assignments:", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.CoalesceOperator, new(ProductSettings.ProductName + " has no equivalent to the C# '??' operator:", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.NoEquivalentToChecked, new("There is no " + ProductSettings.ProductName + " equivalent to 'checked' in this context:", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.NoEquivalentToUnchecked, new("There is no " + ProductSettings.ProductName + " equivalent to 'unchecked' in this context:", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.CSharpUnsafeCode, new("C# 'unsafe' code is not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.RecordsNotConverted, new("C# 'records' are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.WithExpressions, new("C# 'with expressions' are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.NullForgivingOperator, new("There is no " + ProductSettings.ProductName + " equivalent to the C# 'null-forgiving operator':", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.NullableReferenceType, new("Nullable reference types have no equivalent in " + ProductSettings.ProductName + ":", DiagnosticType.Warning, true));
		diagnosticInfo.Add(IssueID.RefReturnLocalOrMethodCall, new("'ref locals' are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.RefReturnMethod, new("'ref return' methods are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.ThrowExpression, new("Throw expressions are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, true));
		diagnosticInfo.Add(IssueID.LocalFunction, new("Local functions are not converted by " + AppCore.CurrentProductName + ":", DiagnosticType.Task, false));
		diagnosticInfo.Add(IssueID.ReadOnlyStruct, new(ProductSettings.ProductName + " has no equivalent to the C# readonly struct:", DiagnosticType.Warning, true));
		// This Add is reached only when every earlier Add succeeded, so finding this key in the
		// dictionary after the call means all the entries above it were added too.
		diagnosticInfo.Add(IssueID.RefStruct, new(ProductSettings.ProductName + " has no equivalent to the C# ref struct:", DiagnosticType.Warning, true));
	}
}
