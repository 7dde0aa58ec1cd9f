using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>
/// <see cref="ClassInfoBase"/> as the base of the conversion details that the symbol table keeps for each type of the code
/// (<see cref="CodeConverters.CSharpLogic.ConvertedTypeDetails"/>), with its members under the ids the converter passes use (ClassInfoBase).
/// </summary>
internal abstract partial class ClassInfoBase
{
    protected ClassInfoBase(string name, string parentNamespace, TypeCategory typeKind, IReadOnlyList<string> baseTypes)
        : this(name, string.IsNullOrEmpty(parentNamespace) ? name : parentNamespace + "." + name, default(CodeLocation), null)
    {
        _g294 = typeKind;
        if (baseTypes == null)
            return;
        foreach (string baseType in baseTypes)
        {
            // When the stripped name is a prefix, "IList<T>" is split into "IList" and the
            // remainder "<T>".
            string baseName = ExpressionHelpers.RemoveTypeArguments(baseType);
            AddInterface(new TypeReference(baseName, baseType.Substring(baseName.Length)));
        }
    }

    /// <summary>The kind of the type (class, struct, interface, enum...).</summary>
    public TypeCategory _g294 { get; }

    /// <summary>True when the type has a member of that name: a field, enum member, property or method.</summary>
    public bool Copyright_LorriVik_g821(string memberName)
    {
        // Recorded fields and methods are checked as well, since HasMember alone may not cover
        // them.
        if (HasMember(memberName))
            return true;
        foreach (VariableDeclaration field in RecordedFields())
        {
            if (field.Name == memberName)
                return true;
        }
        foreach (MemberDeclaration method in RecordedMethods())
        {
            if (method.Name == memberName)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The names of the type's static methods and properties, which a using directive of the type lets code call
    /// without it (its static values are <see cref="EnumValueInfo"/> entries); false when it has none.
    /// </summary>
    public bool _g828(out List<string> memberNames)
    {
        memberNames = new List<string>();
        foreach (MemberDeclaration method in RecordedMethods())
        {
            // A name is added once even when the method is overloaded.
            if (method.Signature.IsStatic && !memberNames.Contains(method.Name))
                memberNames.Add(method.Name);
        }
        return memberNames.Count > 0;
    }

    private IReadOnlyList<VariableDeclaration> RecordedFields()
        => UserSymbolTable.Instance.GetFields(QualifiedName) ?? UserSymbolTable.Instance.GetFields(Name) ?? [];

    private IReadOnlyList<MemberDeclaration> RecordedMethods()
        => UserSymbolTable.Instance.GetMethods(QualifiedName) ?? UserSymbolTable.Instance.GetMethods(Name) ?? [];
}
