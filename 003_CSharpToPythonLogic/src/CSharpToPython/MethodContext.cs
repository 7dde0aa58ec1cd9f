using System.Collections.Generic;

/// <summary>What the converters read about the method whose body is being converted.</summary>
internal sealed class MethodContext
{
    public static MethodContext Current { get; } = new MethodContext();

    private MethodContext()
    {
    }

    /// <summary>
    /// The type parameters of the current generic method (they become TypeVars in the type hints), or null when the
    /// method is not generic or no method is current.
    /// </summary>
    public IReadOnlyList<string> TypeHints
    {
        get
        {
            TypeContext position = TypeContext.Instance;
            if (!position.InMethod)
                return null;
            // Takes the innermost open scope as the method header; this relies on InMethod meaning
            // a scope is open.
            string header = position.OpenScopes[position.OpenScopes.Count - 1];
            int open = header.IndexOf('(');
            // Only the part before the parameter list is read: "T Map<T, U>(List<U> x)" gives T
            // and U.
            string beforeParameters = open > -1 ? header.Substring(0, open).TrimEnd() : header;
            if (!beforeParameters.EndsWith('>'))
                return null;
            // FindOpen gives the '<' matching the final '>'; below 1 means none was found, or
            // nothing stands before it to name the method.
            int angle = BracketMatcher.FindOpen(beforeParameters, beforeParameters.Length - 1);
            if (angle < 1)
                return null;
            List<string> typeParameters = new List<string>();
            foreach (string item in LineScanner.SplitOutsideLiterals(beforeParameters.Substring(angle + 1, beforeParameters.Length - angle - 2), ',', false))
            {
                string name = item.Trim();
                int space = name.LastIndexOf(' ');
                if (space > -1)
                    name = name.Substring(space + 1);
                if (name.Length > 0)
                    typeParameters.Add(name);
            }
            return typeParameters.Count > 0 ? typeParameters : null;
        }
    }
}
