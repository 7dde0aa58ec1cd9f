/*
 * Extension helpers for scanning text and for copying collections. The string methods wrap the
 * framework's search, compare and replace calls with ordinal or ordinal-ignore-case comparison
 * fixed, so results never depend on the current culture. The replace helpers return the text
 * unchanged when the range runs past its end. The Clone methods build a new container of the same
 * kind and share the items unless a copy function is given; a null source gives null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace CSharpToPythonLogic;

public static partial class StringExtensions
{
    /// <summary>
    /// Searches for '/' when the text contains one anywhere, else for '\'. The choice looks at the
    /// whole text: for "a\b/c" from index 4 the result is -1, and no backslash is sought.
    /// </summary>
    [DebuggerStepThrough]
    public static int IndexOfSlash(this string text, int startIndex = 0) { if (text.IndexOf('/') > -1) return text.IndexOf('/', startIndex); return text.IndexOf('\\', startIndex); }

    /// <summary>
    /// A startIndex of -1 searches backwards from the last character, otherwise backwards from
    /// startIndex. As in IndexOfSlash, '/' is used whenever the text has one, and '\' only when it
    /// has none.
    /// </summary>
    [DebuggerStepThrough]
    public static int LastIndexOfSlash(this string text, int startIndex = -1)  
    {
        if (startIndex == -1) { if (text.IndexOf('/') > -1) return text.LastIndexOf('/', text.Length - 1); return text.LastIndexOf('\\', text.Length - 1); }

        if (text.IndexOf('/') > -1) return text.LastIndexOf('/', startIndex); return text.LastIndexOf('\\', startIndex); 
    }

    /// <summary>
    /// Ordinal, case-insensitive equality. The static string.Equals makes two nulls equal, and a
    /// null unequal to any string.
    /// </summary>
    [DebuggerStepThrough]
    public static bool EqualsIgnoreCase(this string text, string value) { return string.Equals(text, value, StringComparison.OrdinalIgnoreCase); }
    [DebuggerStepThrough]
    public static bool EqualsIgnoreCase(this ReadOnlySpan<char> text, string value) { return text.Equals(value.AsSpan(), StringComparison.OrdinalIgnoreCase); }

    /// <summary>
    /// Trim removes whitespace of any kind at both ends, while Replace removes only space
    /// characters inside, so " a b&lt;tab&gt;c " becomes "ab&lt;tab&gt;c".
    /// </summary>
    [DebuggerStepThrough]
    public static string RemoveSpaces(this string text)
    {
        return text.Trim().Replace(" ", "");
    }

    /// <summary>
    /// Removes count characters at index and inserts the replacement there, so "abcdef" with index
    /// 2, count 2 and "XYZ" gives "abXYZef". A range that ends past the text leaves the text
    /// unchanged.
    /// </summary>
    [DebuggerStepThrough]
    public static string ReplaceRange(this string text, int index, int count, string replacement) { if (index + count > text.Length) return text; return text.Remove(index, count).Insert(index, replacement); }

    [DebuggerStepThrough]
    public static string ReplaceRange(this string text, int index, int count, char replacement) { if (index + count > text.Length) return text; return text.Remove(index, count).Insert(index, replacement.ToString()); }

    /// <summary>
    /// Replaces the single character at index; an index at or past the end leaves the text
    /// unchanged.
    /// </summary>
    [DebuggerStepThrough]
    public static string ReplaceAt(this string text, int index, char replacement) { if (index >= text.Length) return text; return text.Remove(index, 1).Insert(index, replacement.ToString()); }

    [DebuggerStepThrough]
    public static string ReplaceAt(this string text, int index, string replacement) { if (index >= text.Length) return text; return text.Remove(index, 1).Insert(index, replacement); }

    /// <summary>
    /// Ordinal wrappers for both the string and the span forms, so matching is by exact character
    /// values.
    /// </summary>
    [DebuggerStepThrough]
    public static bool StartsWithOrdinal(this string text, string value) => text.StartsWith(value, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static bool StartsWithOrdinal(this ReadOnlySpan<char> text, string value) => text.StartsWith(value.AsSpan(), StringComparison.Ordinal);

    [DebuggerStepThrough]
    public static bool StartsWithIgnoreCase(this string text, string value) => text.StartsWith(value, StringComparison.OrdinalIgnoreCase);
    [DebuggerStepThrough]
    public static bool StartsWithIgnoreCase(this ReadOnlySpan<char> text, string value) => text.StartsWith(value.AsSpan(), StringComparison.OrdinalIgnoreCase);

    [DebuggerStepThrough]
    public static bool EndsWithOrdinal(this string text, string value) => text.EndsWith(value, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static bool EndsWithOrdinal(this ReadOnlySpan<char> text, string value) => text.EndsWith(value.AsSpan(), StringComparison.Ordinal);

    [DebuggerStepThrough]
    public static bool EndsWithIgnoreCase(this string text, string value) => text.EndsWith(value, StringComparison.OrdinalIgnoreCase);
    [DebuggerStepThrough]
    public static bool EndsWithIgnoreCase(this ReadOnlySpan<char> text, string value) => text.EndsWith(value.AsSpan(), StringComparison.OrdinalIgnoreCase);

    [DebuggerStepThrough]
    public static int IndexOfOrdinal(this string text, string value) => text.IndexOf(value, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static int IndexOfOrdinal(this string text, string value, int startIndex) => text.IndexOf(value, startIndex, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static int IndexOfOrdinal(this string text, string value, int startIndex, int count) => text.IndexOf(value, startIndex, count, StringComparison.Ordinal);

    [DebuggerStepThrough]
    public static int IndexOfIgnoreCase(this string text, string value) => text.IndexOf(value, StringComparison.OrdinalIgnoreCase);
    [DebuggerStepThrough]
    public static int IndexOfIgnoreCase(this string text, string value, int startIndex) => text.IndexOf(value, startIndex, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Returns true at the first value found anywhere in the text, compared case-sensitively. An
    /// empty list gives false, and an empty value always matches.
    /// </summary>
    [DebuggerStepThrough]
    public static bool ContainsAny(this string text, IReadOnlyList<string> values)
    {
        foreach (string value in values)
        {
            if (text.IndexOf(value, StringComparison.Ordinal) > -1) //case-sensitive
                return true;
        }
        return false;
    }

    //use for contains ignore case with multiple items
    [DebuggerStepThrough]
    public static bool ContainsAnyIgnoreCase(this string text, IReadOnlyList<string> values)
    {
        foreach (string value in values)
        {
            if (text.IndexOf(value, StringComparison.OrdinalIgnoreCase) > -1)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Finds the earliest position at or after start where any of the values occurs, or -1. A hit
    /// exactly at start ends the search at once, since nothing can be earlier. For "a+=b" from 0
    /// with ["=", "+="], "=" is found at 2, then "+=" at 1, so the result is 1.
    /// </summary>
    [DebuggerStepThrough]
    public static int IndexOfFirst(this string text, int start, IReadOnlyList<string> values)
    {
        int pos = -1;
        foreach (string value in values)
        {
            int testPos = text.IndexOf(value, start, StringComparison.Ordinal);
            // An empty value is found at start itself, so it returns start immediately.
            if (testPos == start)
                return testPos;
            else if (testPos > 0)
            {
                // The strict < keeps the value listed first when two are found at the same
                // position.
                if (pos == -1 || testPos < pos)
                    pos = testPos;
            }
        }
        
        return pos;
    }

    /// <summary>
    /// Same search as above, also reporting in found the value that gave the position, or "" when
    /// nothing matches. For "a+=b" the example gives 1 and "+=".
    /// </summary>
    [DebuggerStepThrough]
    public static int IndexOfFirst(this string text, int start, IReadOnlyList<string> values, out string found)
    {
        found = "";
        int pos = -1;
        foreach (string value in values)
        {
            int testPos = text.IndexOf(value, start, StringComparison.Ordinal);
            if (testPos == start)
            {
                found = value;
                return testPos;
            }
            else if (testPos > 0)
            {
                if (pos == -1 || testPos < pos)
                {
                    pos = testPos;
                    found = value;
                }
            }
        }

        return pos;
    }

    [DebuggerStepThrough]
    public static int LastIndexOfOrdinal(this string text, string value) => text.LastIndexOf(value, StringComparison.Ordinal);
    [DebuggerStepThrough]
    public static int LastIndexOfOrdinal(this string text, string value, int startIndex) => text.LastIndexOf(value, startIndex, StringComparison.Ordinal);

    /// <summary>
    /// Ordinal membership test; a null text matches only a null entry in values.
    /// </summary>
    [DebuggerStepThrough]
    public static bool IsOneOf(this string text, params string[] values) { if (text == null) return values.Contains(null); 
        return values.Contains(text, StringComparer.FromComparison(StringComparison.Ordinal)); }

    /// <summary>
    /// As IsOneOf, but case-insensitive, so "Int" matches "int".
    /// </summary>
    [DebuggerStepThrough]
    public static bool IsOneOfIgnoreCase(this string text, params string[] values) { 
        if (text == null) return values.Contains(null);
        return values.Contains(text, StringComparer.FromComparison(StringComparison.OrdinalIgnoreCase)); }
}

internal static partial class CloneExtensions
{
    /// <summary>
    /// ToArray lists the stack from top to bottom, so pushing that array from its last element to
    /// its first rebuilds the same order. A stack pushed 1, 2, 3 gives [3, 2, 1]; pushing 1, 2, 3
    /// back leaves 3 on top. Without copyItem the items themselves are shared.
    /// </summary>
    public static Stack<T>? Clone<T>(this Stack<T>? source, Func<T, T>? copyItem)  
    { 
        if (source == null) 
            return null;

        Stack<T> result = new Stack<T>();
        if (source.Count > 0)
        {
            T[] movingStack = source.ToArray();
            for (int j = movingStack.Length - 1; j >= 0; j--)
                if (copyItem == null)
                    result.Push(movingStack[j]);
                else
                    result.Push(copyItem.Invoke(movingStack[j]));
        }

        return result;
    }

    /// <summary>
    /// Returns a new list in the same order. Without copyItem the items are shared; with it, each
    /// item passes through copyItem in index order.
    /// </summary>
    public static List<T>? Clone<T>(this List<T>? source, Func<T, T>? copyItem)
    {
        if (source == null)
            return null;
        if (copyItem == null)
            return new List<T>(source);

        List<T> result = new List<T>();
        for (int i = 0; i < source.Count; i++)
            result.Add(copyItem.Invoke(source[i]));

        return result;
    }

    /// <summary>
    /// Accepts any read-only list but returns a List&lt;T&gt;, whatever the source's own type.
    /// </summary>
    public static IReadOnlyList<T>? Clone<T>(this IReadOnlyList<T>? source, Func<T, T>? copyItem)
    {
        if (source == null)
            return null;
        if (copyItem == null)
            return new List<T>(source);

        List<T> result = new List<T>();
        for (int i = 0; i < source.Count; i++)
            result.Add(copyItem.Invoke(source[i]));

        return result;
    }

    /// <summary>
    /// Both branches build the set with the default equality comparer. When copyItem maps two items
    /// to equal values, they merge, and the copy has fewer items.
    /// </summary>
    public static HashSet<T>? Clone<T>(this HashSet<T>? source, Func<T, T>? copyItem)
    {
        if (source == null)
            return null;
        if (copyItem == null)
            return new HashSet<T>(source);

        HashSet<T> result = new HashSet<T>();
        foreach (T item in source)
            result.Add(copyItem.Invoke(item));

        return result;
    }

    /// <summary>
    /// Returns a new dictionary holding the same key and value references, built with the default
    /// key comparer.
    /// </summary>
    public static Dictionary<TKey, TValue>? Clone<TKey, TValue>(this Dictionary<TKey, TValue>? source) 
        where TKey : notnull where TValue : notnull
    {
        if (source == null)
            return null;

        return new Dictionary<TKey, TValue>(source);
    }

    /// <summary>
    /// Keys are kept as they are, and each value passes through copyValue; with no copyValue this
    /// is the plain copy above.
    /// </summary>
    public static Dictionary<TKey, TValue>? Clone<TKey, TValue>(this Dictionary<TKey, TValue>? source, Func<TValue, TValue>? copyValue) 
        where TKey : notnull where TValue : notnull
    {
        if (source == null)
            return null;

        if (copyValue == null)
            return new Dictionary<TKey, TValue>(source);

        Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
        foreach (TKey key in source.Keys)
            result.Add(key, copyValue.Invoke(source[key]));

        return result;
    }

    /// <summary>
    /// With no copyValue the keys are not copied either, and the result is the plain copy.
    /// Otherwise each key passes through copyKey and each value through copyValue. Two keys that
    /// copy to equal keys make Add throw an ArgumentException.
    /// </summary>
    public static Dictionary<TKey, TValue>? Clone<TKey, TValue>(this Dictionary<TKey, TValue>? source, Func<TKey, TKey>? copyKey,
        Func<TValue, TValue>? copyValue) where TKey : notnull where TValue : notnull
    {
        if (source == null)
            return null;

        if (copyValue == null)
            return new Dictionary<TKey, TValue>(source);

        Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
        foreach (TKey key in source.Keys)
            result.Add(copyKey!.Invoke(key), copyValue.Invoke(source[key]));

        return result;
    }
}
