using System.Collections.Generic;

/// <summary>
/// Decides whether an occurrence of a name in a line of code refers to a given variable, member or delegate of the code
/// being converted, and finds the qualifier written before it ("this", or the name of its class) and the extent of the
/// reference. A name that is a member of another object ("other.name"), a named argument ("name: value") or a member
/// of a nested scope's declaration ("int name") is not a reference.
/// </summary>
internal static class CallsTools
{
    /// <summary>
    /// Qualifiers are compared with their spaces removed, so "this . name" matches as well.
    /// </summary>
    private const string ThisQualifier = "this";

    /// <summary>
    /// True if <paramref name="name"/> at <paramref name="index"/> refers to a member of the current class.
    /// With <paramref name="allowMemberAccess"/>, "expression.name" counts too.
    /// </summary>
    public static bool IsClassLevelReference(string code, string name, int index, bool isStaticContext, bool allowMemberAccess)
    {
        if (!IsNameAt(code, name, index) || IsNamedArgument(code, index, name.Length) || IsDeclaredAt(code, index))
        {
            return false;
        }

        // An unqualified name is accepted in any context.
        string qualifier = QualifierBefore(code, index, out _);
        if (qualifier == null)
        {
            return true;
        }
        if (qualifier == ThisQualifier)
        {
            return !isStaticContext;
        }
        // Any other qualifier, including a class name, is accepted only with allowMemberAccess.
        return allowMemberAccess;
    }

    /// <summary>
    /// True if <paramref name="name"/> at <paramref name="index"/> refers to the variable or member described by the other
    /// arguments. <paramref name="qualifier"/> is what qualifies it ("", "this", or its class name) and
    /// <paramref name="start"/>..<paramref name="end"/> the text of the reference with its qualifier.
    /// </summary>
    public static bool IsMemberReference(string code, string name, int index, NamespaceCategory category, bool isStatic, string className,
        int classLevel, List<string> containingTypes, out string qualifier, out int start, out int end, bool isGlobalReference, string scope,
        bool isStaticContext, EntityCategory entityCategory, bool allowMemberAccess)
    {
        qualifier = "";
        start = index;
        end = index + name.Length;

        if (!IsNameAt(code, name, index) || IsNamedArgument(code, index, name.Length) || IsDeclaredAt(code, index))
        {
            return false;
        }

        string writtenQualifier = QualifierBefore(code, index, out int qualifierStart);
        if (writtenQualifier == null)
        {
            // An unqualified local or static member always matches. An instance member matches
            // only outside a static context.
            return category == NamespaceCategory.Local || isStatic || !isStaticContext;
        }

        // A local can never be written with a qualifier.
        if (category == NamespaceCategory.Local)
        {
            return false;
        }

        if (writtenQualifier == ThisQualifier)
        {
            if (isStatic || isStaticContext)
            {
                return false;
            }
        }
        else if (IsClassName(writtenQualifier, className, containingTypes))
        {
            // "ClassName.name" is accepted for static members. Instance members need
            // allowMemberAccess.
            if (!isStatic && !allowMemberAccess)
            {
                return false;
            }
        }
        else if (!allowMemberAccess)
        {
            return false;
        }

        qualifier = writtenQualifier;
        // start moves back to the qualifier, so start..end covers "this.name" as a whole. end is
        // unchanged.
        start = qualifierStart;
        return true;
    }

    /// <summary>
    /// <see cref="IsMemberReference"/> for a variable or member of a delegate type; <paramref name="stage"/> is "(" where the
    /// delegate is invoked, "+=" or "-=" where a handler is added or removed, and "" where it is used as a value.
    /// </summary>
    public static bool IsDelegateReference(string code, string name, int index, NamespaceCategory category, string className, int classLevel,
        List<string> containingTypes, out string qualifier, out int start, out int end, out string stage, bool isGlobalReference, string scope,
        object delegateSettings, bool isStaticContext, EntityCategory entityCategory, string declaringTypeName, bool isStatic, bool isReadOnly,
        bool isProperty, bool allowMemberAccess)
    {
        stage = "";
        List<string> ownerTypes = containingTypes;
        if (!string.IsNullOrEmpty(declaringTypeName))
        {
            // The declaring type is added to a copy, so the caller's list is not modified.
            ownerTypes = new List<string>(containingTypes) { declaringTypeName };
        }

        if (!IsMemberReference(code, name, index, category, isStatic, className, classLevel, ownerTypes, out qualifier, out start, out end,
            isGlobalReference, scope, isStaticContext, entityCategory, allowMemberAccess))
        {
            return false;
        }

        int next = SkipSpaces(code, end);
        if (next < code.Length && code[next] == '(')
        {
            stage = "(";
        }
        else if (next + 1 < code.Length && (code[next] == '+' || code[next] == '-') && code[next + 1] == '=')
        {
            stage = code.Substring(next, 2);
        }
        return true;
    }

    private static bool IsNameAt(string code, string name, int index)
    {
        if (index < 0 || index + name.Length > code.Length || string.CompareOrdinal(code, index, name, 0, name.Length) != 0)
        {
            return false;
        }
        // The match is a whole word. For example, "count" inside "recount" does not match.
        bool startsAtBoundary = index == 0 || !IsIdentifierChar(code[index - 1]);
        bool endsAtBoundary = index + name.Length == code.Length || !IsIdentifierChar(code[index + name.Length]);
        return startsAtBoundary && endsAtBoundary;
    }

    /// <summary>
    /// The qualifier written before the name at <paramref name="index"/> ("this", "Outer.Inner", "x[0]"), or null if the name
    /// is not preceded by a member access.
    /// </summary>
    private static string QualifierBefore(string code, int index, out int qualifierStart)
    {
        qualifierStart = index;
        int dot = SkipSpacesBackward(code, index - 1);
        // A preceding ".." is a range, not a member access. A "?." is accepted below by stepping
        // over the '?'.
        if (dot < 0 || code[dot] != '.' || (dot > 0 && code[dot - 1] == '.'))
        {
            return null;
        }

        int position = SkipSpacesBackward(code, dot - 1);
        if (position >= 0 && code[position] == '?')
        {
            position = SkipSpacesBackward(code, position - 1);
        }

        int qualifierEnd = position + 1;
        while (position >= 0)
        {
            char character = code[position];
            if (IsIdentifierChar(character) || character == '.')
            {
                position--;
            }
            else if (character == ')' || character == ']' || character == '>')
            {
                position = BracketMatcher.FindOpen(code, position) - 1;
                // An unmatched bracket yields "". That is not null, so it counts as a qualifier,
                // which IsClassName rejects.
                if (position < -1)
                {
                    return "";
                }
            }
            else
            {
                break;
            }
        }

        qualifierStart = position + 1;
        return code.Substring(qualifierStart, qualifierEnd - qualifierStart).Replace(" ", "");
    }

    private static bool IsClassName(string qualifier, string className, List<string> containingTypes)
    {
        if (qualifier.Length == 0)
        {
            return false;
        }
        // A suffix match lets "Ns.Outer" stand for class "Outer". An empty className never matches
        // this way.
        if (qualifier == className || qualifier.EndsWith("." + className, System.StringComparison.Ordinal))
        {
            return className.Length > 0;
        }
        if (containingTypes != null)
        {
            foreach (string containingType in containingTypes)
            {
                if (!string.IsNullOrEmpty(containingType) && (qualifier == containingType || qualifier.EndsWith("." + containingType, System.StringComparison.Ordinal)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// "name: value" directly inside an argument list (not the ':' of a conditional, nor "::").
    /// </summary>
    private static bool IsNamedArgument(string code, int index, int length)
    {
        int next = SkipSpaces(code, index + length);
        // A "::" does not count. A conditional such as "a ? b : c" fails the '(' or ',' test
        // below.
        if (next >= code.Length || code[next] != ':' || (next + 1 < code.Length && code[next + 1] == ':'))
        {
            return false;
        }
        int previous = SkipSpacesBackward(code, index - 1);
        return previous >= 0 && (code[previous] == '(' || code[previous] == ',');
    }

    /// <summary>
    /// The name at <paramref name="index"/> is being declared ("int name", "var name =", "List&lt;T&gt; name"), not referenced.
    /// </summary>
    private static bool IsDeclaredAt(string code, int index)
    {
        int previous = SkipSpacesBackward(code, index - 1);
        // A declaration needs whitespace between the type and the name, so a name directly after
        // '.', '(' or another symbol is not one.
        if (previous < 0 || previous == index - 1)
        {
            return false;
        }

        char character = code[previous];
        if (character == '>' || character == ']')
        {
            int open = BracketMatcher.FindOpen(code, previous);
            // For '>', the '<' must follow an identifier, so comparisons such as "a > b" are not
            // taken as generic types. For ']', only commas and spaces may appear inside: "int[,]
            // name" is a declaration, but "x[i] name" is not.
            if (open < 1 || (character == '>' && !IsIdentifierChar(code[open - 1])))
            {
                return false;
            }
            string inner = code.Substring(open + 1, previous - open - 1);
            foreach (char innerCharacter in inner)
            {
                bool allowed = character == '>'
                    ? IsIdentifierChar(innerCharacter) || innerCharacter is '.' or ',' or ' ' or '<' or '>' or '[' or ']' or '?'
                    : innerCharacter is ',' or ' ';
                if (!allowed)
                {
                    return false;
                }
            }
            return true;
        }
        if (character == '?')
        {
            int next = index;
            while (next < code.Length && IsIdentifierChar(code[next]))
            {
                next++;
            }
            next = SkipSpaces(code, next);
            bool declaratorFollows = next == code.Length || code[next] is ';' or ',' or ')' || (code[next] == '=' && (next + 1 == code.Length || code[next + 1] != '='));
            // "int? name;" is a declaration. "a ? name : c" is not, because a space comes before
            // the '?'.
            return previous > 0 && !char.IsWhiteSpace(code[previous - 1]) && declaratorFollows;
        }
        if (!IsIdentifierChar(character))
        {
            return false;
        }

        int wordStart = previous;
        while (wordStart > 0 && IsIdentifierChar(code[wordStart - 1]))
        {
            wordStart--;
        }
        string word = code.Substring(wordStart, previous - wordStart + 1);
        // A keyword before the name makes it an operand, as in "return name" or "raise name", not
        // a declaration.
        return !IsOperatorKeyword(word);
    }

    private static bool IsOperatorKeyword(string word)
    {
        switch (word)
        {
            case "return":
            case "new":
            case "in":
            case "is":
            case "as":
            case "out":
            case "ref":
            case "await":
            case "yield":
            case "throw":
            case "case":
            case "else":
            case "typeof":
            case "nameof":
            case "sizeof":
            case "not":
            case "and":
            case "or":
            case "when":
            case "goto":
            case "params":
            case "if":
            case "elif":
            case "while":
            case "raise":
            case "assert":
            case "del":
                return true;
            default:
                return false;
        }
    }

    private static int SkipSpaces(string code, int index)
    {
        while (index < code.Length && char.IsWhiteSpace(code[index]))
        {
            index++;
        }
        return index;
    }

    private static int SkipSpacesBackward(string code, int index)
    {
        while (index >= 0 && char.IsWhiteSpace(code[index]))
        {
            index--;
        }
        return index;
    }

    private static bool IsIdentifierChar(char character)
    {
        // '@' counts as part of an identifier, so a verbatim name such as "@class" matches as a
        // whole word.
        return char.IsLetterOrDigit(character) || character == '_' || character == '@';
    }
}
