using System.Text;
using System.Text.RegularExpressions;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// Gathers the parts of partial types into modules. A Python class cannot be spread over several files, so the parts
/// of a type that the C# files declare "partial" are taken out of their files and kept, one module a type name
/// (<see cref="ModuleEliminationResult"/>), until the pipeline builds each module as a file of its own and converts it
/// like the others. A file that is left with no declaration of its own is not converted.
/// </summary>
internal static class ModuleCleaner {

	/// <summary>
	/// This runs on masked text. The lazy modifiers group takes the words before "partial", so
	/// "public static partial class Foo" gives modifiers "public static ", kind "class" and name
	/// "Foo". The two-word record kinds come first so "record struct" is not read as "record" with
	/// the name "struct".
	/// </summary>
	private static readonly Regex PartialTypeHeader = new Regex(
		@"^\s*(?<modifiers>(?:[A-Za-z_]\w*\s+)*?)partial\s+(?<kind>record\s+struct|record\s+class|record|class|struct|interface)\s+(?<name>@?[A-Za-z_]\w*)",
		RegexOptions.Singleline | RegexOptions.CultureInvariant);

	/// <summary>
	/// Without Multiline, the whole segment before '{' must be the header. File-scoped namespaces
	/// end in ';' and are handled where statements are read.
	/// </summary>
	private static readonly Regex NamespaceHeader = new Regex(@"^\s*namespace\s+(?<name>[\w.@]+)\s*$", RegexOptions.Singleline | RegexOptions.CultureInvariant);

	/// <summary>
	/// Takes the partial types declared at namespace level out of <paramref name="code"/> (phase 1 output of one file)
	/// and adds each to the module of its name in <paramref name="modules"/>, created in <paramref name="targetFolder"/>
	/// when it is the first part. <paramref name="moduleExtracted"/> tells whether a part was taken out,
	/// <paramref name="hasNoDefinedContent"/> whether the file then declares nothing else (only using directives,
	/// namespaces and comments are left).
	/// </summary>
	public static void CleanModules(ref string code, string targetFolder, string fileName, Dictionary<string, ModuleEliminationResult> modules, ref bool moduleExtracted, ref bool hasNoDefinedContent) {
		moduleExtracted = false;
		hasNoDefinedContent = false;

		// Masking keeps length and line breaks, so an index into masked is also an index into
		// code, and braces in strings or comments do not change the depth.
		string masked = MaskNonCode(code);
		// The extents are in source order and do not overlap, and extents[i] belongs to parts[i],
		// so one pass over the gaps rebuilds the rest of the file.
		List<ModuleEliminationResult.TypePart> parts = FindPartialTypes(code, masked, out List<string> usings, out List<(int Start, int End)> extents);
		if (parts.Count == 0) {
			return;
		}

		StringBuilder remaining = new StringBuilder(code.Length);
		int copied = 0;
		for (int i = 0; i < parts.Count; i++) {
			remaining.Append(code, copied, extents[i].Start - copied);
			copied = extents[i].End;

			// The key is the bare type name, without namespace or type parameters, so every part
			// with that name joins one module. Only the first part's targetFolder is kept.
			if (!modules.TryGetValue(parts[i].Name, out ModuleEliminationResult module)) {
				module = new ModuleEliminationResult(targetFolder);
				modules.Add(parts[i].Name, module);
			}

			module.AddPart(fileName, usings, parts[i]);
		}

		remaining.Append(code, copied, code.Length - copied);
		code = remaining.ToString();

		moduleExtracted = true;
		// The code has changed, so it is masked again before the check.
		hasNoDefinedContent = !HasDeclarations(MaskNonCode(code));
	}

	/// <summary>The gathering of modules (CleanModules), as the desktop's FileSetConverter calls it (CustomStringReplacer).</summary>
	public static void Apply(ref string code, string targetFolder, string fileName, Dictionary<string, ModuleEliminationResult> modules, ref bool moduleExtracted, ref bool hasNoDefinedContent) => CleanModules(ref code, targetFolder, fileName, modules, ref moduleExtracted, ref hasNoDefinedContent);

	/// <summary>
	/// The partial types declared directly in a namespace (or in none) with the extent of each in the code, from its
	/// first comment or attribute line to the end of its closing brace's line, and the using directives of the file.
	/// </summary>
	private static List<ModuleEliminationResult.TypePart> FindPartialTypes(string code, string masked, out List<string> usings, out List<(int Start, int End)> extents) {
		// Only '{', '}' and ';' matter. The text since the last of them (segmentStart) is the
		// current header or statement.
		List<ModuleEliminationResult.TypePart> parts = new List<ModuleEliminationResult.TypePart>();
		usings = new List<string>();
		extents = new List<(int Start, int End)>();

		Stack<(int BodyDepth, string Name)> namespaces = new Stack<(int BodyDepth, string Name)>();
		string fileScopedNamespace = "";
		int depth = 0;
		int segmentStart = 0;
		ModuleEliminationResult.TypePart openPart = null;
		int openPartDepth = -1;
		int openPartStart = 0;
		int openBrace = 0;

		for (int i = 0; i < masked.Length; i++) {
			char c = masked[i];
			if (c != '{' && c != '}' && c != ';') {
				continue;
			}

			// Types are taken only at top level or directly inside the innermost block namespace.
			// Nothing is taken while a part is open, so nested types stay in their part.
			bool atTypeLevel = openPart == null && (depth == 0 || (namespaces.Count > 0 && namespaces.Peek().BodyDepth == depth));
			if (c == '{') {
				if (atTypeLevel) {
					string header = masked.Substring(segmentStart, i - segmentStart);
					Match namespaceMatch = NamespaceHeader.Match(header);
					if (namespaceMatch.Success) {
						namespaces.Push((depth + 1, namespaceMatch.Groups["name"].Value));
					}
					else if (TryReadPartialType(code, masked, segmentStart, i, CurrentNamespace(namespaces, fileScopedNamespace), fileScopedNamespace.Length > 0, out ModuleEliminationResult.TypePart part, out int partStart)) {
						openPart = part;
						openPartDepth = depth;
						openPartStart = partStart;
						openBrace = i;
					}
				}

				depth++;
			}
			else if (c == '}') {
				depth--;
				// The depth is back to the value it had before the part's '{', so this brace
				// closes the part.
				if (openPart != null && depth == openPartDepth) {
					openPart.Body = BodyLines(code.Substring(openBrace + 1, i - openBrace - 1));
					parts.Add(openPart);
					extents.Add((openPartStart, EndOfClosingLine(code, masked, i)));
					openPart = null;
				}
				else if (namespaces.Count > 0 && namespaces.Peek().BodyDepth == depth + 1) {
					namespaces.Pop();
				}
			}
			else if (atTypeLevel) {
				string statement = masked.Substring(segmentStart, i - segmentStart).Trim();
				if (IsUsingDirective(statement)) {
					// The directive is copied from the real code, and its ';' is added back
					// because the segment stops before it.
					usings.Add(code.Substring(segmentStart, i - segmentStart).Trim() + ";");
				}
				else if (statement.StartsWith("namespace ", StringComparison.Ordinal)) {
					// A file-scoped namespace applies to every type declared after it.
					fileScopedNamespace = statement.Substring("namespace ".Length).Trim();
				}
			}

			segmentStart = i + 1;
		}

		return parts;
	}

	/// <summary>
	/// Reads the declaration between <paramref name="segmentStart"/> and the brace at <paramref name="openBrace"/> when
	/// it declares a partial type: its modifiers, kind, name, type parameters, parameters, base types and constraints,
	/// and the comment and attribute lines before it. <paramref name="partStart"/> is where its first such line begins.
	/// </summary>
	private static bool TryReadPartialType(string code, string masked, int segmentStart, int openBrace, string namespaceName, bool fileScopedNamespace, out ModuleEliminationResult.TypePart part, out int partStart) {
		part = null;
		partStart = 0;

		// Attributes are skipped so that "[Serializable] public partial class A" still matches the
		// header.
		int declarationStart = SkipAttributes(masked, segmentStart, openBrace);
		Match match = PartialTypeHeader.Match(masked.Substring(declarationStart, openBrace - declarationStart));
		if (!match.Success) {
			return false;
		}

		int keywordStart = declarationStart + match.Groups["modifiers"].Index;
		while (keywordStart < openBrace && char.IsWhiteSpace(masked[keywordStart])) {
			keywordStart++;
		}

		partStart = FirstOwnLine(code, segmentStart, openBrace);
		int declarationLine = LineStart(code, keywordStart);
		// When the previous declaration ends on the line where this one begins, the part starts at
		// its first keyword.
		if (declarationLine < partStart) {
			partStart = keywordStart;
			declarationLine = keywordStart;
		}

		part = new ModuleEliminationResult.TypePart {
			Namespace = namespaceName,
			FileScopedNamespace = fileScopedNamespace,
			Kind = Regex.Replace(match.Groups["kind"].Value, @"\s+", " "),
			Name = match.Groups["name"].Value.TrimStart('@'),
			Indent = code.Substring(declarationLine, IndentLength(code, declarationLine))
		};

		part.Modifiers.AddRange(match.Groups["modifiers"].Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

		StringBuilder leading = new StringBuilder(code, partStart, declarationLine - partStart, 0);
		string attributesOnDeclarationLine = code.Substring(declarationLine, keywordStart - declarationLine).Trim();
		// Attributes on the declaration line are moved to a line of their own, at the part's
		// indentation.
		if (attributesOnDeclarationLine.Length > 0 && attributesOnDeclarationLine.StartsWith('[')) {
			leading.Append(part.Indent).Append(attributesOnDeclarationLine).Append("\r\n");
		}
		part.Leading = leading.ToString();

		ReadTypeTail(code, masked, declarationStart + match.Index + match.Length, openBrace, part);
		return true;
	}

	/// <summary>Reads what follows the type name: type parameters, a primary constructor's parameters, base types and constraints.</summary>
	private static void ReadTypeTail(string code, string masked, int index, int end, ModuleEliminationResult.TypePart part) {
		index = SkipWhiteSpace(masked, index, end);
		if (index < end && masked[index] == '<') {
			int close = MatchingClose(masked, index, end, '<', '>');
			part.TypeParameters = code.Substring(index, close + 1 - index);
			index = SkipWhiteSpace(masked, close + 1, end);
		}

		if (index < end && masked[index] == '(') {
			int close = MatchingClose(masked, index, end, '(', ')');
			part.Parameters = code.Substring(index, close + 1 - index);
			index = SkipWhiteSpace(masked, close + 1, end);
		}

		// "where" is matched as a whole word, and the base list ends before it.
		int constraints = IndexOfWord(masked, "where", index, end);
		int baseListEnd = constraints > -1 ? constraints : end;
		if (index < baseListEnd && masked[index] == ':') {
			// Splitting at top-level commas keeps "IEquatable<Dictionary<int, string>>" as one
			// base type.
			foreach ((int start, int length) in TopLevelItems(masked, index + 1, baseListEnd)) {
				part.BaseTypes.Add(code.Substring(start, length).Trim());
			}
		}

		if (constraints > -1) {
			part.Constraints = code.Substring(constraints, end - constraints).Trim();
		}
	}

	/// <summary>
	/// True if the code (masked) declares something besides using directives and namespaces: a type, a delegate, an
	/// attribute or a statement.
	/// </summary>
	private static bool HasDeclarations(string masked) {
		int depth = 0;
		int segmentStart = 0;
		Stack<int> namespaceBodies = new Stack<int>();

		for (int i = 0; i < masked.Length; i++) {
			char c = masked[i];
			if (c != '{' && c != '}' && c != ';') {
				continue;
			}

			bool atTypeLevel = depth == 0 || (namespaceBodies.Count > 0 && namespaceBodies.Peek() == depth);
			string segment = masked.Substring(segmentStart, i - segmentStart).Trim();
			if (c == '{') {
				if (atTypeLevel) {
					if (!NamespaceHeader.IsMatch(segment)) {
						return true;
					}

					namespaceBodies.Push(depth + 1);
				}

				depth++;
			}
			else if (c == '}') {
				if (atTypeLevel && segment.Length > 0) {
					return true;
				}

				if (namespaceBodies.Count > 0 && namespaceBodies.Peek() == depth) {
					namespaceBodies.Pop();
				}

				depth--;
			}
			else if (atTypeLevel && segment.Length > 0 && !IsUsingDirective(segment) && !segment.StartsWith("namespace ", StringComparison.Ordinal) && !segment.StartsWith("extern alias ", StringComparison.Ordinal)) {
				return true;
			}

			segmentStart = i + 1;
		}

		// Text after the last brace or ';' counts as a declaration too.
		return masked.Substring(segmentStart).Trim().Length > 0;
	}

	private static bool IsUsingDirective(string statement) {
		return statement.StartsWith("using ", StringComparison.Ordinal) || statement.StartsWith("global using ", StringComparison.Ordinal);
	}

	private static string CurrentNamespace(Stack<(int BodyDepth, string Name)> namespaces, string fileScopedNamespace) {
		List<string> names = new List<string>();
		if (fileScopedNamespace.Length > 0) {
			names.Add(fileScopedNamespace);
		}

		// A stack enumerates from its top, so Reverse puts the outermost namespace first. For
		// example, file-scoped "A" with blocks "B" and "C" gives "A.B.C".
		foreach ((int _, string name) in namespaces.Reverse()) {
			names.Add(name);
		}

		return string.Join(".", names);
	}

	/// <summary>The lines of a type body between its braces, without the line break after "{" and the indentation before "}".</summary>
	private static string BodyLines(string body) {
		// For "{\r\n    int x;\r\n  }", the body is "    int x;\r\n". Without a line break after
		// "{", the leading spaces are kept.
		int start = 0;
		while (start < body.Length && (body[start] == ' ' || body[start] == '\t')) {
			start++;
		}

		if (start < body.Length && body[start] == '\r') {
			start++;
		}

		if (start < body.Length && body[start] == '\n') {
			start++;
		}
		else {
			start = 0;
		}

		int end = body.Length;
		while (end > start && (body[end - 1] == ' ' || body[end - 1] == '\t')) {
			end--;
		}

		string lines = body.Substring(start, end - start);
		if (lines.Trim().Length == 0) {
			return "";
		}

		return lines.EndsWith('\n') ? lines : lines + "\r\n";
	}

	/// <summary>The first line at or after segmentStart that the previous declaration does not end on, blank lines skipped.</summary>
	private static int FirstOwnLine(string code, int segmentStart, int limit) {
		int index = segmentStart;
		int lineStart = LineStart(code, index);
		// If segmentStart is in the middle of a line that the previous declaration ends on, the
		// part begins on the next line.
		if (code.Substring(lineStart, index - lineStart).Trim().Length > 0) {
			int lineEnd = code.IndexOf('\n', index);
			index = lineEnd == -1 || lineEnd >= limit ? index : lineEnd + 1;
		}

		while (index < limit) {
			int lineEnd = code.IndexOf('\n', index);
			if (lineEnd == -1 || lineEnd >= limit || code.Substring(index, lineEnd - index).Trim().Length > 0) {
				break;
			}

			index = lineEnd + 1;
		}

		return index;
	}

	/// <summary>The end of the closing brace's line when nothing but white space, a ';' or a comment follows the brace there.</summary>
	private static int EndOfClosingLine(string code, string masked, int closeBrace) {
		int lineEnd = code.IndexOf('\n', closeBrace);
		int end = lineEnd == -1 ? code.Length : lineEnd;
		string rest = masked.Substring(closeBrace + 1, end - closeBrace - 1).Trim();
		// A ';' after the brace, as after a record, goes with the part. Other code after the brace
		// stays in the file, so the extent ends at the brace.
		if (rest.Length == 0 || rest == ";") {
			return lineEnd == -1 ? code.Length : lineEnd + 1;
		}

		return closeBrace + 1;
	}

	private static int SkipAttributes(string masked, int index, int end) {
		while (true) {
			index = SkipWhiteSpace(masked, index, end);
			if (index >= end || masked[index] != '[') {
				return index;
			}

			index = MatchingClose(masked, index, end, '[', ']') + 1;
		}
	}

	private static int SkipWhiteSpace(string text, int index, int end) {
		while (index < end && char.IsWhiteSpace(text[index])) {
			index++;
		}

		return index;
	}

	private static int LineStart(string text, int index) {
		return index == 0 ? 0 : text.LastIndexOf('\n', index - 1) + 1;
	}

	private static int IndentLength(string text, int lineStart) {
		int length = 0;
		while (lineStart + length < text.Length && (text[lineStart + length] == ' ' || text[lineStart + length] == '\t')) {
			length++;
		}

		return length;
	}

	/// <summary>The index of the bracket closing the one at open (nested ones counted); end - 1 if it is not closed before end.</summary>
	private static int MatchingClose(string masked, int open, int end, char openChar, char closeChar) {
		int depth = 0;
		for (int i = open; i < end; i++) {
			if (masked[i] == openChar) {
				depth++;
			}
			else if (masked[i] == closeChar && --depth == 0) {
				return i;
			}
		}

		// Returning end - 1 for an unclosed bracket keeps the caller's next index at most end.
		return end - 1;
	}

	private static int IndexOfWord(string masked, string word, int start, int end) {
		int index = start - 1;
		while ((index = masked.IndexOf(word, index + 1, end - index - 1, StringComparison.Ordinal)) > -1) {
			bool startsWord = index == 0 || !(char.IsLetterOrDigit(masked[index - 1]) || masked[index - 1] == '_');
			int after = index + word.Length;
			bool endsWord = after >= masked.Length || !(char.IsLetterOrDigit(masked[after]) || masked[after] == '_');
			if (startsWord && endsWord) {
				return index;
			}
		}

		return -1;
	}

	/// <summary>The comma-separated items between start and end that no bracket encloses.</summary>
	private static IEnumerable<(int Start, int Length)> TopLevelItems(string masked, int start, int end) {
		int depth = 0;
		int itemStart = start;
		for (int i = start; i < end; i++) {
			char c = masked[i];
			if (c == '<' || c == '(' || c == '[') {
				depth++;
			}
			else if (c == '>' || c == ')' || c == ']') {
				depth--;
			}
			else if (c == ',' && depth == 0) {
				yield return (itemStart, i - itemStart);
				itemStart = i + 1;
			}
		}

		if (masked.Substring(itemStart, end - itemStart).Trim().Length > 0) {
			yield return (itemStart, end - itemStart);
		}
	}

	/// <summary>
	/// The code with every comment, string or character literal and preprocessor line blanked out (line breaks kept),
	/// so that braces, semicolons and words can be found by position.
	/// </summary>
	internal static string MaskNonCode(string code) {
		char[] masked = code.ToCharArray();
		bool atLineStart = true;
		int i = 0;
		while (i < code.Length) {
			char c = code[i];
			if (c == '\n') {
				atLineStart = true;
				i++;
				continue;
			}

			if (char.IsWhiteSpace(c)) {
				i++;
				continue;
			}

			int end;
			// '#' starts a preprocessor line only when it is the first non-blank character of the
			// line.
			if (atLineStart && c == '#') {
				end = LineEnd(code, i);
			}
			else if (c == '/' && i + 1 < code.Length && code[i + 1] == '/') {
				end = LineEnd(code, i);
			}
			else if (c == '/' && i + 1 < code.Length && code[i + 1] == '*') {
				int close = code.IndexOf("*/", i + 2, StringComparison.Ordinal);
				end = close == -1 ? code.Length : close + 2;
			}
			else if (c == '"' || c == '\'' || c == '@' || c == '$') {
				end = LiteralEnd(code, i);
			}
			else {
				end = i + 1;
				atLineStart = false;
				i = end;
				continue;
			}

			for (int j = i; j < end; j++) {
				// Line breaks, including '\r', are kept so that line positions agree between the
				// masked text and the code.
				if (masked[j] != '\n' && masked[j] != '\r') {
					masked[j] = ' ';
				}
			}

			atLineStart = false;
			i = end;
		}

		return new string(masked);
	}

	private static int LineEnd(string code, int index) {
		int lineEnd = code.IndexOf('\n', index);
		return lineEnd == -1 ? code.Length : lineEnd;
	}

	/// <summary>
	/// The index after the literal starting at index: "...", '...', verbatim @"...", interpolated $"..." (with the
	/// literals of its holes) and raw """...""" strings; index + 1 when no literal starts there (e.g. @identifier).
	/// </summary>
	private static int LiteralEnd(string code, int index) {
		int i = index;
		bool verbatim = false;
		int dollars = 0;
		// The prefixes are read in either order, so both "$@" and "@$" work.
		while (i < code.Length && (code[i] == '@' || code[i] == '$')) {
			if (code[i] == '@') {
				verbatim = true;
			}
			else {
				dollars++;
			}
			i++;
		}

		if (i >= code.Length) {
			return code.Length;
		}

		// A character literal never has a prefix, and it stops at a line break.
		if (code[i] == '\'') {
			if (i > index) {
				return index + 1;
			}

			i++;
			while (i < code.Length && code[i] != '\'' && code[i] != '\n') {
				i += code[i] == '\\' ? 2 : 1;
			}

			return Math.Min(i + 1, code.Length);
		}

		if (code[i] != '"') {
			return index + 1;
		}

		int quotes = 0;
		while (i + quotes < code.Length && code[i + quotes] == '"') {
			quotes++;
		}

		// A raw string closes at the first run of the same number of quotes; its holes need no
		// scanning because all of it is masked.
		if (quotes >= 3 && !verbatim) {
			string delimiter = new string('"', quotes);
			int close = code.IndexOf(delimiter, i + quotes, StringComparison.Ordinal);
			return close == -1 ? code.Length : close + quotes;
		}

		i++;
		while (i < code.Length) {
			char c = code[i];
			if (verbatim) {
				if (c == '"') {
					if (i + 1 < code.Length && code[i + 1] == '"') {
						i += 2;
						continue;
					}

					return i + 1;
				}
			}
			else {
				if (c == '\\') {
					i += 2;
					continue;
				}

				if (c == '"') {
					return i + 1;
				}

				if (c == '\n') {
					return i;
				}
			}

			// "{{" is an escaped brace. A hole is skipped as a whole so that a '"' inside it does
			// not end the string.
			if (dollars > 0 && c == '{') {
				if (i + 1 < code.Length && code[i + 1] == '{') {
					i += 2;
					continue;
				}

				i = HoleEnd(code, i + 1);
				continue;
			}

			i++;
		}

		return code.Length;
	}

	/// <summary>The index after the '}' closing an interpolation hole whose code starts at index.</summary>
	private static int HoleEnd(string code, int index) {
		int depth = 1;
		int i = index;
		while (i < code.Length) {
			char c = code[i];
			// Literals inside a hole are skipped so that their braces do not change the depth.
			if (c == '"' || c == '\'' || c == '@' || c == '$') {
				i = LiteralEnd(code, i);
				continue;
			}

			if (c == '{') {
				depth++;
			}
			else if (c == '}' && --depth == 0) {
				return i + 1;
			}

			i++;
		}

		return code.Length;
	}
}
