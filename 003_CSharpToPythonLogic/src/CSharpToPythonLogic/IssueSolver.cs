using System.Collections.Generic;
using System.Text;

/// <summary>
/// One source of knowledge about types the converted code uses but does not declare. <see cref="PythonIssueSolver"/> asks
/// the solvers of <see cref="GeneralIssueSolvers"/> and <see cref="InternalIssueSolvers"/> in turn; the first one that
/// knows the answer (or rewrites the code) wins.
/// </summary>
internal abstract class IssueSolver
{
    public abstract bool IsKnownReferenceType(string typeName, string pythonModule);

    public abstract bool IsValueType(string typeName);

    public abstract bool IsDelegate(string typeName, int genericArgumentCount);

    /// <summary>
    /// True if the type or module <paramref name="pythonModule"/> that this solver knows has a member <paramref name="memberName"/>.
    /// </summary>
    public abstract bool HasMember(string memberName, string pythonModule);

    /// <summary>
    /// The symbol that <paramref name="name"/> refers to at the line <paramref name="lineIndex"/>, or null if this solver knows none.
    /// </summary>
    public abstract ReferableSymbol GetReferableSymbol(string name, int lineIndex);

    public bool HasReferableSymbol(string name, int lineIndex)
    {
        return GetReferableSymbol(name, lineIndex) != null;
    }

    /// <summary>
    /// Rewrites the object creation of <paramref name="typeName"/> whose argument list opens at <paramref name="openParenthesisIndex"/>;
    /// false if this solver has no rewrite for it. A solver that rewrites object creations overrides this.
    /// </summary>
    public virtual bool ConvertObjectCreation(ref string line, StringBuilder output, List<string> imports, ref int lineIndex, ConversionState state, string pythonModule, string typeName, int openParenthesisIndex)
    {
        return false;
    }

    /// <summary>
    /// Rewrites the call of <paramref name="memberName"/> on an expression of the type <paramref name="type"/>;
    /// false if this solver has no rewrite for it. A solver that rewrites method calls overrides this.
    /// </summary>
    public virtual bool ConvertMethodCall(ref string line, TypeLookupData type, StringBuilder output, List<string> imports, ref int lineIndex, bool inTypeDeclaration, string currentTypeName, string memberName, int namePosition, ConversionState state, bool typeHandled)
    {
        return false;
    }

    /// <summary>
    /// Rewrites the property access at <paramref name="namePosition"/>, moving it past the rewritten text;
    /// false if this solver has no rewrite for it. A solver that rewrites property accesses overrides this.
    /// </summary>
    public virtual bool ConvertPropertyAccess(ref string line, TypeLookupData type, bool inTypeDeclaration, string currentTypeName, List<string> imports, ref int lineIndex, string memberName, ref int namePosition, ConversionState state, bool typeHandled)
    {
        return false;
    }

    /// <summary>
    /// Rewrites a method used as a value (a method group) at <paramref name="namePosition"/>;
    /// false if this solver has no rewrite for it. A solver that rewrites method references overrides this.
    /// </summary>
    public virtual bool ConvertMethodReference(ref string line, TypeLookupData type, bool inTypeDeclaration, string currentTypeName, StringBuilder output, List<string> imports, ref int lineIndex, string memberName, ref int namePosition, ConversionState state, bool typeHandled)
    {
        return false;
    }

    /// <summary>
    /// Rewrites the field access at <paramref name="namePosition"/>; false if this solver has no rewrite for it.
    /// A solver that rewrites field accesses overrides this.
    /// </summary>
    public virtual bool ConvertFieldAccess(ref string line, TypeLookupData type, bool inTypeDeclaration, string currentTypeName, List<string> imports, ref int lineIndex, string memberName, ref int namePosition, ConversionState state, bool typeHandled)
    {
        return false;
    }
}
