namespace CSharpToPythonLogic;

/// <summary>The scopes that the converters open and close while they walk the code.</summary>
internal static class ScopeManager
{
    /// <summary>An open scope, identified by its key (the qualified name of what it belongs to).</summary>
    public class Scope
    {
        public Scope(string key)
        {
            _key = key ?? "";
        }

        public string _key { get; }

        public override string ToString() => _key;
    }
}
