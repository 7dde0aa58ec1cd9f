/// <summary>
/// Adds or strips a leading default marker on a code line: AddDefaultValueIfNone inserts
/// StringDefault or GeneralDefault after the line's indentation only when
/// CodeLineHelpers.GetLhsDefaultValue finds none, and RemoveLhsDefault deletes the found marker
/// with its trailing space.
/// </summary>
internal static class CodeModificationHelpers {
  public static void AddDefaultValueIfNone(ref string line, bool isString) {
    if (CodeLineHelpers.GetLhsDefaultValue(line).Length == 0) {
      if (isString)
        line = StringHelpers.GetLeadingWhitespace(line) + DefaultMarkers.StringDefault + " " + line.TrimStart();
      else
        line = StringHelpers.GetLeadingWhitespace(line) + DefaultMarkers.GeneralDefault + " " + line.TrimStart();
    }
  }

  public static void RemoveLhsDefault(ref string line) {
    string existingDefaultString = CodeLineHelpers.GetLhsDefaultValue(line);

    if (existingDefaultString.Length > 0) 
      line = StringHelpers.Replace(line, existingDefaultString + " ", "", false, true);
  }
}
