/*
 * Answers type and symbol questions and rewrites object creations, method calls and member
 * accesses for the Python conversion by delegating to two solver lists, GeneralIssueSolvers.All
 * and InternalIssueSolvers.All. Lookups return the first true answer or the first non-null symbol,
 * and ask general solvers first except in HasMember. The three Convert methods scan one line for
 * '(' or '.' in code and resolve the name or the preceding expression. They then pass the line by
 * ref, together with output, imports, lineIndex and state, to solvers that may rewrite it.
 * Internal solvers run only if no general solver handled the match.
 */
using System.Collections.Generic;
using System.Text;

public sealed class PythonIssueSolver : IssueSolverBase {
  /// <summary>
  /// The constructor is private, so the Instance initializer creates the only object, and every
  /// caller shares it; this class declares no fields of its own.
  /// </summary>
  private PythonIssueSolver() { } 

  /// <summary>
  /// The module name is derived once and passed to each solver. General solvers are asked before
  /// internal ones, and the first true ends the search, so later solvers are not called.
  /// </summary>
  internal bool IsKnownReferenceType(string typeName) {
    string pythonNamespace = PythonNameHelpers.GetPythonModule(typeName);

    foreach (IssueSolver issueSolver in GeneralIssueSolvers.All)
      if (issueSolver.IsKnownReferenceType(typeName, pythonNamespace))
        return true;

    foreach (IssueSolver issueSolver in InternalIssueSolvers.All)
      if (issueSolver.IsKnownReferenceType(typeName, pythonNamespace))
        return true;

    return false;
  }

  /// <summary>
  /// This searches only the internal solvers. HasGeneralReferableSymbol below does the same for the
  /// general list, and neither method checks the other list.
  /// </summary>
  internal bool HasInternalReferableSymbol(string name, int lineIndex) {
    foreach (IssueSolver issueSolver in InternalIssueSolvers.All)
      if (issueSolver.HasReferableSymbol(name, lineIndex))
        return true;

    return false;
  }

  internal bool HasGeneralReferableSymbol(string name, int lineIndex) {
    foreach (IssueSolver issueSolver in GeneralIssueSolvers.All)
      if (issueSolver.HasReferableSymbol(name, lineIndex))
        return true;

    return false;
  }

  /// <summary>
  /// Returns the first non-null symbol, so a general solver's symbol hides an internal solver's
  /// symbol of the same name and lineIndex. Null means no solver in either list returned one.
  /// </summary>
  internal ReferableSymbol GetReferableSymbol(string name, int lineIndex) {
    foreach (IssueSolver issueSolver in GeneralIssueSolvers.All) {
      ReferableSymbol referableSymbolFound = issueSolver.GetReferableSymbol(name, lineIndex);

      if (referableSymbolFound != null) 
        return referableSymbolFound;
    }

    foreach (IssueSolver issueSolver in InternalIssueSolvers.All) {
      ReferableSymbol referableSymbolFound = issueSolver.GetReferableSymbol(name, lineIndex);

      if (referableSymbolFound != null) 
        return referableSymbolFound;
    }

    return null;
  }

  /// <summary>
  /// This is restricted to the internal list; GetGeneralReferableSymbol below does the same for the
  /// general list only.
  /// </summary>
  internal ReferableSymbol GetInternalReferableSymbol(string name, int lineIndex) {
    foreach (IssueSolver issueSolver in InternalIssueSolvers.All) {
      ReferableSymbol referableSymbolFound = issueSolver.GetReferableSymbol(name, lineIndex);

      if (referableSymbolFound != null) 
        return referableSymbolFound;
    }

    return null;
  }

  internal ReferableSymbol GetGeneralReferableSymbol(string name, int lineIndex) {
    foreach (IssueSolver issueSolver in GeneralIssueSolvers.All) {
      ReferableSymbol referableSymbolFound = issueSolver.GetReferableSymbol(name, lineIndex);

      if (referableSymbolFound != null) 
        return referableSymbolFound;
    }

    return null;
  }

  /// <summary>
  /// Uses the same general-then-internal order as IsKnownReferenceType, and stops at the first
  /// solver that answers true.
  /// </summary>
  internal bool IsDelegate(string typeName, int genericArgumentCount) {
    foreach (IssueSolver issueSolver in GeneralIssueSolvers.All) {
      if (issueSolver.IsDelegate(typeName, genericArgumentCount)) 
        return true;
    }

    foreach (IssueSolver issueSolver in InternalIssueSolvers.All) {
      if (issueSolver.IsDelegate(typeName, genericArgumentCount)) 
        return true;
    }

    return false;
  }

  /// <summary>
  /// Unlike the other lookups, this asks internal solvers first. Only the module derived from
  /// typeName reaches the solvers, not typeName itself. Solvers after the first true answer are not
  /// called.
  /// </summary>
  internal bool HasMember(string memberName, string typeName) {
    string pythonNamespace = PythonNameHelpers.GetPythonModule(typeName);

    foreach (IssueSolver issueSolver in InternalIssueSolvers.All)
      if (issueSolver.HasMember(memberName, pythonNamespace))
        return true;

    foreach (IssueSolver issueSolver in GeneralIssueSolvers.All)
      if (issueSolver.HasMember(memberName, pythonNamespace))
        return true;

    return false;
  }

  /// <summary>
  /// Looks at each '(' in code and takes the name before it. When that name is preceded by the
  /// keyword new, the creation is offered to solvers along with the Python module derived from the
  /// name.
  /// </summary>
  internal void ConvertObjectCreations(ref string line, StringBuilder output, List<string> imports, ref int lineIndex, ConversionState state) {
    int openParenthesesLocation = -1;

    // Each search starts one past the previous '('. If a solver rewrites the line, the scan
    // continues from that old offset in the new text.
    while ((openParenthesesLocation = StringHelpers.IndexOfCode(line, '(', openParenthesesLocation + 1)) > -1) {
      // On cancellation the method returns, keeping whatever rewrites were already made to line.
      if (AppCore.IsCancellationRequested)
        return; 

      string precedingName = NameParser.GetPrecedingName(line, openParenthesesLocation - 1);

      // A '(' with no name before it, such as a grouping parenthesis, is skipped.
      if (precedingName.Length == 0)
        continue;

      int nameStartingPos = TextHelpers.FindNameStart(line, precedingName, openParenthesesLocation);

      if (StringHelpers.IsPrecededByKeyword(line, nameStartingPos - 1, "new", true, true)) {
        // Creations whose next non-whitespace character after '(' is ')', such as new Foo(), are
        // skipped here; only creations with arguments are offered to solvers.
        if (openParenthesesLocation + 1 < line.Length && StringHelpers.NextNonWhitespaceChar(line, openParenthesesLocation + 1) == ')')
          continue;

        string lookupNamespace = PythonNameHelpers.GetPythonModule(precedingName);

        bool conversionProcessed = false;

        // General solvers get the first chance. Internal solvers are tried only when none of them
        // handled the creation, and in each list the first solver returning true ends the search.
        foreach (IssueSolver issueSolver in GeneralIssueSolvers.All)
         if (issueSolver.ConvertObjectCreation(ref line, output, imports, ref lineIndex, state, lookupNamespace, precedingName, openParenthesesLocation)) {
            conversionProcessed = true;
            break;
          }

        if (conversionProcessed == false)
          foreach (IssueSolver issueSolver in InternalIssueSolvers.All)
           if (issueSolver.ConvertObjectCreation(ref line, output, imports, ref lineIndex, state, lookupNamespace, precedingName, openParenthesesLocation)) 
             break;
      }
    }
  }

  /// <summary>
  /// Scans left to right for each '.' followed by a name and '(' and offers the call to solvers,
  /// along with the type of the expression before the period. In "a.Foo(x)" the period is at 1 and
  /// memberName "Foo" starts at 2. Position 5 holds '(' and the next non-whitespace character after
  /// it is 'x', so "a" is resolved and the call is offered.
  /// </summary>
  internal void ConvertMethodCalls(ref string line, StringBuilder output, List<string> imports, ref int lineIndex, bool inTypeDeclaration, string currentTypeName, ConversionState state) {
    var periodLocation = -1;

    while ((periodLocation = StringHelpers.IndexOfCode(line, '.', periodLocation + 1)) > -1) {
      if (AppCore.IsCancellationRequested)
        return;

      int namePosition = periodLocation + 1;
      string memberName = NameParser.GetNameAt(line, namePosition);

      if (memberName.Length == 0)
        continue;

      int nextPosition = namePosition + memberName.Length;

      // Only names followed, after optional whitespace, by '(' count as calls; the length check
      // handles a name at the very end of the line.
      if (nextPosition == line.Length || StringHelpers.NextNonWhitespaceChar(line, nextPosition) != '(')
        continue;

      // closingParenth holds the index of the '(' after the name. Calls whose next non-whitespace
      // character after it is ')' take no arguments and are skipped, as with object creations.
      int closingParenth = line.IndexOf('(', nextPosition);

      if (closingParenth + 1 < line.Length && StringHelpers.NextNonWhitespaceChar(line, closingParenth + 1) == ')')
        continue;

      string precedingText = PythonNameHelpers.GetPrecedingExpression(line, periodLocation, ExpressionScanOptions.None);

      if (precedingText.Length == 0)
        continue;

      // If the preceding expression cannot be resolved to type data, the call is left unchanged.
      // The handled flag from the resolver is passed on to every solver.
      TypeLookupData lookupDataToUse = TypeResolver.ResolveType(precedingText, out bool typeForPrecedingTextHandled, false);

      if (lookupDataToUse == null)
        continue;

      bool conversionProcessed = false;

      foreach (IssueSolver issueSolver in GeneralIssueSolvers.All)
      {
        if (issueSolver.ConvertMethodCall(ref line, lookupDataToUse, output, imports, ref lineIndex, inTypeDeclaration, currentTypeName, memberName, namePosition, state, typeForPrecedingTextHandled))
        {
          // After a rewrite, the next search starts two past the old period instead of one.
          periodLocation++;
          conversionProcessed = true;
          break;
        }
      }

      // Internal solvers are asked only when no general solver converted the call.
      if (conversionProcessed == false)
      foreach (IssueSolver issueSolver in InternalIssueSolvers.All)
      {
        if (issueSolver.ConvertMethodCall(ref line, lookupDataToUse, output, imports, ref lineIndex, inTypeDeclaration, currentTypeName, memberName, namePosition, state, typeForPrecedingTextHandled))
        {
          periodLocation++;
          break;
        }
      }
    }
  }

  /// <summary>
  /// Works right to left: periodLocation starts at line.Length, so the first search begins at the
  /// last character, and each later search starts left of the previous period. Unlike
  /// ConvertMethodCalls, names not followed by '(' are handled as well.
  /// </summary>
  internal void ConvertMemberAccesses(ref string line, bool inTypeDeclaration, string currentTypeName, StringBuilder output, List<string> imports, ref int lineIndex, ConversionState state) {
    int periodLocation = line.Length;

    while ((periodLocation = StringHelpers.LastIndexOfCode(line, '.', periodLocation - 1)) > -1) {
      // Cancellation returns with the line as already rewritten. The member name is read from the
      // character right after the period.
      if (AppCore.IsCancellationRequested) return; int namePosition = periodLocation + 1; string memberName = NameParser.GetNameAt(line, namePosition);

      if (memberName.Length == 0)
        continue;

      int nextPosition = namePosition + memberName.Length;
      // This is computed before any solver runs. It blocks field conversion of a name that is
      // called, while property and method-reference conversions are still attempted.
      bool isFollowedByOpenParenth = nextPosition < line.Length && StringHelpers.NextNonWhitespaceChar(line, nextPosition) == '(';

      string precedingText = PythonNameHelpers.GetPrecedingExpression(line, periodLocation, ExpressionScanOptions.None);

      if (precedingText.Length == 0)
        continue;

      TypeLookupData lookupDataToUse = TypeResolver.ResolveType(precedingText, out bool typeForPrecedingTextHandled, false);

      if (lookupDataToUse == null) {
        continue;
      }

      bool conversionProcessed = false;

      // For each solver, property access is tried first, then method reference, then field access.
      // The first conversion returning true ends the search for this period.
      foreach (IssueSolver issueSolver in GeneralIssueSolvers.All)
        if (issueSolver.ConvertPropertyAccess(ref line, lookupDataToUse, inTypeDeclaration, currentTypeName, imports, ref lineIndex, memberName, ref namePosition, state, typeForPrecedingTextHandled)) {
          // Solvers can move namePosition by ref. If it stays right of the period, the leftward
          // scan resumes just before it: period 10 with namePosition 11 continues from index 9.
          // Otherwise scanning restarts from the end of the rewritten line.
          if (namePosition > periodLocation)
            periodLocation = namePosition - 1;
          else
            periodLocation = line.Length;
          conversionProcessed = true;
          break;
        }
        else if (issueSolver.ConvertMethodReference(ref line, lookupDataToUse, inTypeDeclaration, currentTypeName, output, imports, ref lineIndex, memberName, ref namePosition, state, typeForPrecedingTextHandled)) {
          if (namePosition > periodLocation)
            periodLocation = namePosition - 1;
          else
            periodLocation = line.Length;
          conversionProcessed = true;
          break;
        }
        else if (!isFollowedByOpenParenth && issueSolver.ConvertFieldAccess(ref line, lookupDataToUse, inTypeDeclaration, currentTypeName, imports, ref lineIndex, memberName, ref namePosition, state, typeForPrecedingTextHandled)) {
          if (namePosition > periodLocation)
            periodLocation = namePosition - 1;
          else
            periodLocation = line.Length;
          conversionProcessed = true;
          break;
        }

      // Internal solvers follow the same order and position rules, but run only when no general
      // solver converted the access.
      if (conversionProcessed == false)
        foreach (IssueSolver issueSolver in InternalIssueSolvers.All)
          if (issueSolver.ConvertPropertyAccess(ref line, lookupDataToUse, inTypeDeclaration, currentTypeName, imports, ref lineIndex, memberName, ref namePosition, state, typeForPrecedingTextHandled)) {
            if (namePosition > periodLocation) {periodLocation = namePosition - 1; break;}
            else {periodLocation = line.Length;break;}
          }
          else if (issueSolver.ConvertMethodReference(ref line, lookupDataToUse, inTypeDeclaration, currentTypeName, output, imports, ref lineIndex, memberName, ref namePosition, state, typeForPrecedingTextHandled)) {
            if (namePosition > periodLocation) {periodLocation = namePosition - 1; break;}
            else {periodLocation = line.Length; break;}
          }
          else if (!isFollowedByOpenParenth && issueSolver.ConvertFieldAccess(ref line, lookupDataToUse, inTypeDeclaration, currentTypeName, imports, ref lineIndex, memberName, ref namePosition, state, typeForPrecedingTextHandled)) {
            if (namePosition > periodLocation) { periodLocation = namePosition - 1; break; }
            else { periodLocation = line.Length; break; }
          }
    }
  }

  /// <summary>
  /// Initialised once by the static property initializer; with the constructor private, this is the
  /// only instance.
  /// </summary>
  public static PythonIssueSolver Instance {
    get;
  } = new PythonIssueSolver();
}
