internal static partial class PythonTypeLookup {
  /// <summary>The Python default value for the type (name and generic part).</summary>
  public static string _g2254(string typeName, string genericPart, bool skipObjectTypeLookup) => DefaultValueFor(typeName, genericPart, skipObjectTypeLookup);
}
