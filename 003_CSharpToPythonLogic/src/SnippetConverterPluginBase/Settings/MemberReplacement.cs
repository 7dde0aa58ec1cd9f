using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// A user replacement of a member of a replaced type: how the original member is used and what replaces it. The
/// replacement argument list, when given, is the new argument list: "{0}", "{1}"... stand for the original arguments
/// and the word "instance" for the object the original member was used on; without it the original arguments are
/// passed on, less the one that becomes the instance.
/// </summary>
public sealed class MemberReplacement
{
    public string OriginalMemberName { get; }
    public bool OriginalMemberInstance { get; }
    public bool OriginalMemberIsMethodCall { get; }
    public bool OriginalMemberIsConstructorCall { get; }
    public int OriginalArgumentCount { get; }
    public string ReplacementMemberName { get; }
    public bool ReplacementMemberInstance { get; }
    public bool ReplacementMemberIsMethodCall { get; }
    public bool ReplacementMemberIsConstructorCall { get; }
    public string ReplacementClass { get; }

    /// <summary>
    /// The index (from 0) of the original argument that becomes the instance of the replacement when a static member or
    /// a constructor is replaced by an instance member; -1 for none.
    /// </summary>
    public int ArgumentBecomingInstance { get; }

    public bool IncludeCommentedOriginalStatement { get; }
    public string ReplacementArgumentList { get; }

    public MemberReplacement(string originalMemberName, bool originalMemberInstance, bool originalMemberIsMethodCall, bool originalMemberIsConstructorCall, int originalArgumentCount,
        string replacementMemberName, bool replacementMemberInstance, bool replacementMemberIsMethodCall, bool replacementMemberIsConstructorCall, string replacementClass,
        int argumentBecomingInstance, bool includeCommentedOriginalStatement, string replacementArgumentList)
    {
        OriginalMemberName = originalMemberName;
        OriginalMemberInstance = originalMemberInstance;
        OriginalMemberIsMethodCall = originalMemberIsMethodCall;
        OriginalMemberIsConstructorCall = originalMemberIsConstructorCall;
        OriginalArgumentCount = originalArgumentCount;
        ReplacementMemberName = replacementMemberName;
        ReplacementMemberInstance = replacementMemberInstance;
        ReplacementMemberIsMethodCall = replacementMemberIsMethodCall;
        ReplacementMemberIsConstructorCall = replacementMemberIsConstructorCall;
        ReplacementClass = replacementClass;
        ArgumentBecomingInstance = argumentBecomingInstance;
        IncludeCommentedOriginalStatement = includeCommentedOriginalStatement;
        ReplacementArgumentList = replacementArgumentList;
    }

    /// <summary>
    /// Each read builds a new object with the same values.
    /// </summary>
    public MemberReplacement Copy => new MemberReplacement(OriginalMemberName, OriginalMemberInstance, OriginalMemberIsMethodCall, OriginalMemberIsConstructorCall, OriginalArgumentCount,
        ReplacementMemberName, ReplacementMemberInstance, ReplacementMemberIsMethodCall, ReplacementMemberIsConstructorCall, ReplacementClass,
        ArgumentBecomingInstance, IncludeCommentedOriginalStatement, ReplacementArgumentList);

    /// <summary>True when the replacement is for a member of that name and kind (the argument count counts for calls only).</summary>
    public bool Matches(string memberName, bool isInstance, bool isMethodCall, bool isConstructorCall, int argumentCount)
        => (isConstructorCall || OriginalMemberName == memberName) && OriginalMemberInstance == isInstance && OriginalMemberIsMethodCall == isMethodCall &&
           OriginalMemberIsConstructorCall == isConstructorCall && (!isMethodCall && !isConstructorCall || OriginalArgumentCount == argumentCount);

    /// <summary>Replaces the constructor calls of the type ("new Type(...)" with the original argument count) in the text.</summary>
    internal void ReplaceConstructorCalls(ref string text, string typeName)
    {
        // Only constructor replacements rewrite "new" expressions, and a blank type name has no
        // text to look for.
        if (!OriginalMemberIsConstructorCall || string.IsNullOrEmpty(typeName))
            return;
        // Starting at -1 makes the first search begin at 0.
        int index = -1;
        while ((index = LineScanner.IndexOfWord(text, "new", index + 1, true)) > -1)
        {
            // The type name has to follow "new" after at least one white-space character. Without
            // any, as in "newType" or "new(", the match is skipped.
            int nameStart = index + 3;
            while (nameStart < text.Length && char.IsWhiteSpace(text[nameStart]))
                nameStart++;
            // IsWordAt also rejects longer names and dotted continuations, so "Type" does not
            // match "Types" or "Type.Inner".
            if (nameStart == index + 3 || !IsWordAt(text, nameStart, typeName))
                continue;
            int end = nameStart + typeName.Length;
            // A missing argument list or a different argument count leaves this "new" unchanged,
            // and the search goes on.
            if (!TryGetArguments(text, end, out List<string> arguments, out int callEnd))
                continue;
            string replacement = Replacement("", arguments, typeName);
            text = text.Substring(0, index) + replacement + text.Substring(callEnd);
            // The index moves to the last character of the replacement, so the next search starts
            // just after it and never rescans inserted text. For "x = new A(1);" with the
            // replacement "new B(1)", the index becomes 4 + 8 - 1 = 11 and the search resumes at
            // 12.
            index += replacement.Length - 1;
        }
    }

    /// <summary>
    /// Replaces the uses of the static member ("Type.Member", "Type.Member(...)" with the original argument count) in the
    /// statement; a type of the .NET library may also be written without its namespace. When the original statement is
    /// to be kept, it follows the statement as a comment.
    /// </summary>
    internal void ReplaceStaticMemberUses(ref string text, string typeName, List<string> lines, int lineIndex, SymbolOrigin appliesTo)
    {
        if (OriginalMemberInstance || OriginalMemberIsConstructorCall || string.IsNullOrEmpty(typeName))
            return;
        // The text before any change is kept for the change test and for the commented copy.
        string original = text;
        ReplaceStaticMemberUses(ref text, typeName);
        // With no dot, LastIndexOf gives -1 and the whole name is kept, so "System.Math" gives
        // "Math" and "Math" stays "Math".
        string shortTypeName = typeName.Substring(typeName.LastIndexOf('.') + 1);
        if (appliesTo == SymbolOrigin.DotNet && shortTypeName != typeName)
            ReplaceStaticMemberUses(ref text, shortTypeName);
        // The comment is inserted after the statement only if something was replaced. Every later
        // line moves down by one.
        if (IncludeCommentedOriginalStatement && text != original && lines != null && lineIndex >= 0 && lineIndex < lines.Count)
            lines.Insert(lineIndex + 1, LineComments.CommentOut(original));
    }

    /// <summary>Replaces the use of the instance member that spans [start, end) in the text; end moves to the end of the replacement.</summary>
    internal bool ReplaceInstanceMemberUse(ref string text, string memberName, ref int startIndex, ref int endIndex)
    {
        // The span has to be non-empty and lie inside the text.
        if (!OriginalMemberInstance || memberName != OriginalMemberName || startIndex < 0 || endIndex > text.Length || startIndex >= endIndex)
            return false;
        string use = text.Substring(startIndex, endIndex - startIndex);
        // The last occurrence is the member itself, because the name may also appear inside the
        // instance expression.
        int nameIndex = use.LastIndexOf(memberName, StringComparison.Ordinal);
        if (nameIndex < 0)
            return false;
        // The instance is the text before the dot, so "list.Count" gives "list". A name with no
        // dot before it gives "".
        string instance = nameIndex > 0 && use[nameIndex - 1] == '.' ? use.Substring(0, nameIndex - 1).Trim() : "";
        List<string> arguments = new List<string>();
        // The end is measured from the name, so for a call the argument list after the name is
        // consumed even when it lies past endIndex.
        int end = startIndex + nameIndex + memberName.Length;
        if (OriginalMemberIsMethodCall && !TryGetArguments(text, end, out arguments, out end))
            return false;
        string replacement = Replacement(instance, arguments, "");
        text = text.Substring(0, startIndex) + replacement + text.Substring(end);
        endIndex = startIndex + replacement.Length;
        return true;
    }

    private void ReplaceStaticMemberUses(ref string text, string typeName)
    {
        string qualifiedName = typeName + "." + OriginalMemberName;
        int index = -1;
        while ((index = LineScanner.IndexOfWord(text, qualifiedName, index + 1, true)) > -1)
        {
            List<string> arguments = new List<string>();
            int end = index + qualifiedName.Length;
            if (OriginalMemberIsMethodCall && !TryGetArguments(text, end, out arguments, out end))
                continue;
            // A field or property replacement skips occurrences that IsCallAt reports as calls, so
            // a method of the same name is left alone.
            if (!OriginalMemberIsMethodCall && SymbolReferences.IsCallAt(text, end))
                continue;
            string replacement = Replacement("", arguments, typeName);
            text = text.Substring(0, index) + replacement + text.Substring(end);
            index += replacement.Length - 1;
        }
    }

    /// <summary>The arguments of the call whose argument list follows the index, when their number is the original one.</summary>
    private bool TryGetArguments(string text, int index, out List<string> arguments, out int callEnd)
    {
        arguments = new List<string>();
        // On failure callEnd stays at index.
        callEnd = index;
        // A negative result means no argument list follows the index.
        int open = SymbolReferences.ArgumentListAt(text, index);
        if (open < 0)
            return false;
        int close = LogicalOperands.FindClosing(text, open, '(', ')');
        if (close < 0)
            return false;
        string argumentText = text.Substring(open + 1, close - open - 1);
        // An empty or all-blank list is kept as zero arguments rather than one empty argument.
        if (argumentText.Trim().Length > 0)
            arguments = LineScanner.SplitOutsideLiterals(argumentText, ',', true);
        callEnd = close + 1;
        // callEnd is set even when the count differs, but the false result makes every caller skip
        // the match.
        return arguments.Count == OriginalArgumentCount;
    }

    /// <summary>The code that replaces a use of the original member on the instance ("" for a static use) with the arguments.</summary>
    private string Replacement(string instance, List<string> arguments, string typeName)
    {
        // The copy keeps the original positions in arguments intact, because the "{n}"
        // placeholders still index those after the instance argument is removed.
        List<string> passedArguments = new List<string>(arguments);
        string replacementInstance = instance;
        // This applies only when a static member or constructor becomes an instance member and the
        // index is in range. For example, Foo.Bar(a, b) with index 0 gives a.Bar(b).
        if (ReplacementMemberInstance && !OriginalMemberInstance && ArgumentBecomingInstance >= 0 && ArgumentBecomingInstance < passedArguments.Count)
        {
            replacementInstance = passedArguments[ArgumentBecomingInstance];
            passedArguments.RemoveAt(ArgumentBecomingInstance);
        }

        string argumentList = string.Join(", ", passedArguments);
        if (ReplacementArgumentList.Trim().Length > 0)
        {
            argumentList = Regex.Replace(ReplacementArgumentList.Trim(), @"\{(\d+)\}",
                match => int.TryParse(match.Groups[1].Value, out int i) && i < arguments.Count ? arguments[i] : match.Value);
            // "instance" takes the original instance, which is "" for static and constructor uses,
            // not the argument that became the instance.
            argumentList = LineScanner.ReplaceWord(argumentList, MethodSignatureLookup.InstanceKeyword, instance, true, true);
        }

        // A blank replacement class falls back to typeName, which callers pass as "" for instance
        // uses.
        string className = ReplacementClass.Trim().Length > 0 ? ReplacementClass.Trim() : typeName;
        if (ReplacementMemberIsConstructorCall)
            return "new " + className + "(" + argumentList + ")";

        string memberName = ReplacementMemberName.Length > 0 ? ReplacementMemberName : OriginalMemberName;
        string qualifier = ReplacementMemberInstance ? replacementInstance : className;
        // An empty qualifier yields the bare member name.
        return (qualifier.Length > 0 ? qualifier + "." : "") + memberName + (ReplacementMemberIsMethodCall ? "(" + argumentList + ")" : "");
    }

    private static bool IsWordAt(string text, int index, string word)
    {
        if (string.CompareOrdinal(text, index, word, 0, word.Length) != 0)
            return false;
        int after = index + word.Length;
        // A following '.' counts as part of the word, so a qualified longer name is not matched.
        return after >= text.Length || !(char.IsLetterOrDigit(text[after]) || text[after] == '_' || text[after] == '.');
    }

    #region Obfuscated names

    internal string _g399 => OriginalMemberName;
    internal bool _g400 => OriginalMemberInstance;
    internal bool Copyright_LorriVik_g401 => OriginalMemberIsMethodCall;
    internal bool _g402 => OriginalMemberIsConstructorCall;
    internal int _g403 => OriginalArgumentCount;
    internal bool _g415(string memberName, bool isInstance, bool isMethodCall, bool isConstructorCall, int argumentCount)
        => Matches(memberName, isInstance, isMethodCall, isConstructorCall, argumentCount);
    internal void Copyright_LorriVik_g416(ref string text, string typeName) => ReplaceConstructorCalls(ref text, typeName);
    internal void _g417(ref string text, string typeName, List<string> lines, int lineIndex, SymbolOrigin appliesTo)
        => ReplaceStaticMemberUses(ref text, typeName, lines, lineIndex, appliesTo);
    internal bool _g419(ref string text, string memberName, ref int startIndex, ref int endIndex, LineConverter context)
        => ReplaceInstanceMemberUse(ref text, memberName, ref startIndex, ref endIndex);

    #endregion
}
