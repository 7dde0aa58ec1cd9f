using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>
/// A stack of frames (namespaces, types, members) with the usings, namespaces and using aliases in force in each;
/// it knows the namespace prefix of the innermost frame and resolves type texts through the aliases in force.
/// </summary>
internal abstract class FrameManager
{
    /// <summary>A frame: its key, kind, and the usings, namespaces and aliases declared for it.</summary>
    public class Frame : ScopeManager.Scope
    {
        public Frame(string key, IReadOnlyList<string> usings, FrameKind kind, IReadOnlyList<string> namespaces, IReadOnlyDictionary<string, List<string>> aliases)
            : base(key)
        {
            Usings = usings ?? System.Array.Empty<string>();
            Kind = kind;
            Namespaces = namespaces ?? System.Array.Empty<string>();
            Aliases = aliases;
        }

        public IReadOnlyList<string> Usings { get; }

        public FrameKind Kind { get; }

        public IReadOnlyList<string> Namespaces { get; }

        public IReadOnlyDictionary<string, List<string>> Aliases { get; }

        /// <summary>A copy of the frame (its lists are shared: they are not changed once the frame is made).</summary>
        public Frame Copy => (Frame)MemberwiseClone();
    }

    private Dictionary<string, string> _aliases = new Dictionary<string, string>();

    protected Stack<ScopeManager.Scope> _frames { get; private set; } = new Stack<ScopeManager.Scope>();

    /// <summary>The namespace of the innermost frame that declares one ("" outside namespaces).</summary>
    public string _namespacePrefix { get; private set; } = "";

    /// <summary>A copy with its own stack of copied frames.</summary>
    public FrameManager Copy
    {
        get
        {
            FrameManager copy = (FrameManager)MemberwiseClone();
            ScopeManager.Scope[] frames = _frames.ToArray();
            copy._frames = new Stack<ScopeManager.Scope>();
            for (int i = frames.Length - 1; i >= 0; i--)
                copy._frames.Push(frames[i] is Frame frame ? frame.Copy : frames[i]);
            copy._aliases = new Dictionary<string, string>(_aliases);
            return copy;
        }
    }

    /// <summary>Takes the namespace prefix from the innermost frame that declares a namespace.</summary>
    protected void UpdateCurrentFrame()
    {
        _namespacePrefix = "";
        foreach (ScopeManager.Scope scope in _frames)
        {
            if (scope is Frame frame && frame.Namespaces.Count > 0)
            {
                _namespacePrefix = frame.Namespaces[frame.Namespaces.Count - 1];
                return;
            }
        }
    }

    /// <summary>Collects the using aliases in force (an inner frame's alias hides an outer one).</summary>
    protected void UpdateCaches()
    {
        _aliases = new Dictionary<string, string>();
        foreach (ScopeManager.Scope scope in _frames)
        {
            if (scope is not Frame frame || frame.Aliases == null)
                continue;
            foreach (KeyValuePair<string, List<string>> alias in frame.Aliases)
            {
                if (alias.Value.Count > 0)
                    _aliases.TryAdd(alias.Key, alias.Value[alias.Value.Count - 1]);
            }
        }
    }

    /// <summary>
    /// The type that a base-type type parameter (by its index) stands for in the current type, with a using alias
    /// replaced by what it stands for ("" if there is no such type argument).
    /// </summary>
    public string GetTypeText(int typeIndex)
    {
        string text = TypeContext.Instance.GetBaseTypeArgument(typeIndex);
        if (text.Length == 0)
            return "";
        string plain = ExpressionHelpers.RemoveTypeArguments(text);
        return _aliases.TryGetValue(plain, out string target) ? target + text.Substring(plain.Length) : text;
    }
}
