/*
 * Rewrites code text so that one type's static member names and enum values either gain or lose
 * their scope and type-name prefix. QualifyMembers finds each occurrence of every member name and
 * replaces it with the prefixed form, using "::" or "." separators depending on Options.
 * UnqualifyMembers reverses this for the dotted form only. Occurrences that AccessorConversion
 * reports as converted accessors are left alone. Enum values are handed to each EnumValueInfo's
 * Qualify or Unqualify method with this type's name and suffix. Both methods do nothing for an
 * excluded identifier and stop early when cancellation is requested.
 */
namespace CSharpToPythonLogic;

// This class contains information regarding an identifier and allows the converter to be smarter when replacing names.
internal sealed partial class IdentifierInfo(string typeName, string typeSuffix, List<EnumValueInfo> enumValues, List<string> memberNames, string scope, bool isExcluded)
{
    private readonly string _typeName = typeName;
    private readonly string _typeSuffix = typeSuffix;

    private readonly List<EnumValueInfo> _enumValues = enumValues;

    private readonly List<string> _memberNames = memberNames;

    private readonly string _scope = scope;

    private readonly bool _isExcluded = isExcluded;

    /// <summary>
    /// A null list means there are no values; an empty list still reports true.
    /// </summary>
    public bool HasEnumValues
        => _enumValues is not null;

    public bool HasMemberNames
        => _memberNames is not null;

    public void QualifyMembers(ref string code, bool force)
    {
        if (_isExcluded)
            return;

        if (_memberNames is not null)
        {
            for (int i = 0; i < _memberNames.Count; i++)
            {
                int index = -1;

                // Each search resumes one character after the previous hit, so a replacement is
                // never matched from its own start again.
                while ((index = CodeSearch.IndexOfWord(code, _memberNames[i], index + 1, true)) > -1)
                {
                    if (AppCore.CancelRequested)
                        return;

                    if (Options.UsesDoubleColonScope)
                    {
                        // For example, scope "ns", type "Color", empty suffix and member "Red"
                        // give "ns::Color::Red"; with an empty scope this is "Color::Red".
                        string properName = (_scope.Length > 0 ? _scope + "::" : "") + _typeName + _typeSuffix + "::" + _memberNames[i];

                        if (!AccessorConversion.IsConvertedAccessor(code, index, _memberNames[i], false))
                            code = code.ReplaceAt(index, _memberNames[i].Length, properName);
                    }
                    else
                    {
                        string properName = (_scope.Length > 0 ? _scope + "." : "") + _typeName + _typeSuffix + "." + _memberNames[i];

                        if (!AccessorConversion.IsConvertedAccessor(code, index, _memberNames[i], false))
                        {
                            // Account for nullable properties.
                            int afterIndex = index + _memberNames[i].Length;

                            // The prefixed name ends with '?' only when the member name does. For
                            // example, member "Value?" in "Value?.X" becomes "T.Value.X": the '?'
                            // is dropped because a '.' follows it.
                            if (properName.EndsWith('?') && afterIndex < code.Length && code[afterIndex] is '.')
                                code = code.ReplaceAt(index, _memberNames[i].Length, properName.TrimEnd('?'));
                            else
                                code = code.ReplaceAt(index, _memberNames[i].Length, properName);
                        }
                    }

                    // Before the next search, which starts one character later, the index moves
                    // forward by the type name, the suffix and one more character.
                    index += _typeName.Length + _typeSuffix.Length + 1;
                }
            }
        }

        if (_enumValues is not null)
            for (int i = 0; i < _enumValues.Count; i++)
                _enumValues[i].Qualify(ref code, _typeName, _typeSuffix, force);
    }

    public void UnqualifyMembers(ref string code)
    {
        // When the code has no '.', this returns before either the member pass or the enum pass
        // runs.
        if (code.IndexOf('.') is -1)
            return;

        if (_isExcluded)
            return;

        // Member names are unqualified only when this option is set, but enum values below are
        // processed either way.
        if (Options.UnqualifiesStaticMembers)
        {
            if (_memberNames is not null)
            {
                for (int i = 0; i < _memberNames.Count; i++)
                {
                    // The full name is always built with '.', never "::", so only dotted
                    // qualifications are removed.
                    string propertyName = (_scope.Length > 0 ? _scope + "." : "") + _typeName + _typeSuffix + "." + _memberNames[i];
                    int index = -1;

                    while ((index = CodeSearch.IndexOfWord(code, propertyName, index + 1, true)) > -1)
                    {
                        if (AppCore.CancelRequested)
                            return;

                        if (!AccessorConversion.IsConvertedAccessor(code, index, propertyName, false))
                        {
                            // Account for nullable properties.
                            int afterIndex = index + propertyName.Length;

                            // For example, "T.Value?" followed by ".X" becomes "Value.X"; without
                            // a following '.', it becomes "Value?".
                            if (_memberNames[i].EndsWith('?') && afterIndex < code.Length && code[afterIndex] is '.')
                                code = code.ReplaceAt(index, propertyName.Length, _memberNames[i].TrimEnd('?'));
                            else
                                code = code.ReplaceAt(index, propertyName.Length, _memberNames[i]);
                        }
                    }
                }
            }
        }

        if (_enumValues is not null)
            for (int i = 0; i < _enumValues.Count; i++)
                _enumValues[i].Unqualify(ref code, _typeName, _typeSuffix);
    }
}
