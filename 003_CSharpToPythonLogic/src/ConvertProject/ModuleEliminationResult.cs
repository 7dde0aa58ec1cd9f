using System.Text;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// A module that <see cref="ModuleCleaner"/> gathers: the parts of the partial types of one name that the files of a
/// conversion declared, with the using directives of those files. <see cref="BuildModuleCode"/> merges the parts of
/// each type into one declaration, which becomes the code of the module's file.
/// </summary>
internal sealed class ModuleEliminationResult {

	private readonly string folder;

	private readonly List<string> usings = new List<string>();

	private readonly List<TypePart> parts = new List<TypePart>();

	/// <param name="folder">The target folder of the file that declared the first part; the module's file goes there.</param>
	public ModuleEliminationResult(string folder) {
		this.folder = folder ?? "";
	}

	/// <summary>Adds a part that the file <paramref name="fileName"/> declared, and the file's using directives.</summary>
	public void AddPart(string fileName, IReadOnlyList<string> fileUsings, TypePart part) {
		part.FileName = fileName ?? "";
		parts.Add(part);
		foreach (string usingDirective in fileUsings) {
			if (!usings.Contains(usingDirective)) {
				usings.Add(usingDirective);
			}
		}
	}

	/// <summary>
	/// The code of the module <paramref name="moduleName"/>: the using directives of its files, then for each type (in
	/// its namespace; the type named as the module first) one declaration with the modifiers and base types of all its
	/// parts and their members, the parts in the order of their files' names. Sets <paramref name="moduleFolder"/> to
	/// the folder of the module's file and <paramref name="encoding"/> to the encoding the conversion reads files with.
	/// </summary>
	public string BuildModuleCode(string moduleName, ref string moduleFolder, ref Encoding encoding) {
		moduleFolder = folder;
		encoding = Encoding.GetEncoding(EncodingSettings.DefaultCodePage);

		List<List<TypePart>> types = new List<List<TypePart>>();
		foreach (TypePart part in parts.OrderBy(p => p.FileName, StringComparer.Ordinal)) {
			List<TypePart> type = types.Find(t => t[0].IsSameType(part));
			if (type == null) {
				types.Add(new List<TypePart> { part });
			}
			else {
				type.Add(part);
			}
		}

		types = types.OrderBy(t => t[0].Name == moduleName ? 0 : 1).ToList();

		StringBuilder code = new StringBuilder();
		foreach (string usingDirective in usings) {
			code.Append(usingDirective).Append("\r\n");
		}

		if (usings.Count > 0) {
			code.Append("\r\n");
		}

		bool fileScoped = types[0][0].FileScopedNamespace && types[0][0].Namespace.Length > 0 && types.TrueForAll(t => t[0].Namespace == types[0][0].Namespace);
		if (fileScoped) {
			code.Append("namespace ").Append(types[0][0].Namespace).Append(";\r\n\r\n");
		}

		for (int i = 0; i < types.Count; i++) {
			if (i > 0) {
				code.Append("\r\n");
			}

			string namespaceName = types[i][0].Namespace;
			if (!fileScoped && namespaceName.Length > 0) {
				code.Append("namespace ").Append(namespaceName).Append("\r\n{\r\n");
			}

			AppendMergedType(code, types[i]);

			if (!fileScoped && namespaceName.Length > 0) {
				code.Append("}\r\n");
			}
		}

		return code.ToString();
	}

	/// <summary>The code of the module (BuildModuleCode), as the desktop's FileSetConverter calls it (GeneratedModule).</summary>
	public string GetCode(string moduleName, ref string moduleFolder, ref Encoding encoding) => BuildModuleCode(moduleName, ref moduleFolder, ref encoding);

	private static void AppendMergedType(StringBuilder code, List<TypePart> typeParts) {
		TypePart first = typeParts[0];
		List<string> modifiers = new List<string>();
		List<string> baseTypes = new List<string>();
		string typeParameters = "";
		string parameters = "";
		string constraints = "";

		foreach (TypePart part in typeParts) {
			code.Append(part.Leading);
			modifiers.AddRange(part.Modifiers.Where(m => !modifiers.Contains(m)));
			baseTypes.AddRange(part.BaseTypes.Where(b => !baseTypes.Contains(b)));
			typeParameters = typeParameters.Length > 0 ? typeParameters : part.TypeParameters;
			parameters = parameters.Length > 0 ? parameters : part.Parameters;
			constraints = constraints.Length > 0 ? constraints : part.Constraints;
		}

		code.Append(first.Indent);
		foreach (string modifier in modifiers) {
			code.Append(modifier).Append(' ');
		}

		code.Append(first.Kind).Append(' ').Append(first.Name).Append(typeParameters).Append(parameters);
		if (baseTypes.Count > 0) {
			code.Append(" : ").Append(string.Join(", ", baseTypes));
		}

		if (constraints.Length > 0) {
			code.Append(' ').Append(constraints);
		}

		code.Append("\r\n").Append(first.Indent).Append("{\r\n");

		bool bodyWritten = false;
		foreach (TypePart part in typeParts) {
			if (part.Body.Length == 0) {
				continue;
			}

			if (bodyWritten) {
				code.Append("\r\n");
			}

			code.Append(part.Body);
			bodyWritten = true;
		}

		code.Append(first.Indent).Append("}\r\n");
	}

	/// <summary>One part of a partial type as a file declares it.</summary>
	internal sealed class TypePart {

		/// <summary>The name (without extension) of the file that declares the part.</summary>
		public string FileName { get; set; } = "";

		/// <summary>The namespace the part is declared in (dotted), "" for none.</summary>
		public string Namespace { get; set; } = "";

		/// <summary>The file declares its namespace with "namespace N;".</summary>
		public bool FileScopedNamespace { get; set; }

		/// <summary>The comment and attribute lines before the declaration, as they were.</summary>
		public string Leading { get; set; } = "";

		/// <summary>The indentation of the declaration line.</summary>
		public string Indent { get; set; } = "";

		/// <summary>The modifiers before "partial" (public, static, sealed...).</summary>
		public List<string> Modifiers { get; } = new List<string>();

		/// <summary>class, struct, interface, record, record class or record struct.</summary>
		public string Kind { get; set; } = "";

		public string Name { get; set; } = "";

		/// <summary>The type parameter list with its angle brackets, "" for none.</summary>
		public string TypeParameters { get; set; } = "";

		/// <summary>The parameter list of a primary constructor with its parentheses, "" for none.</summary>
		public string Parameters { get; set; } = "";

		public List<string> BaseTypes { get; } = new List<string>();

		/// <summary>The where clauses, "" for none.</summary>
		public string Constraints { get; set; } = "";

		/// <summary>The lines between the braces of the part.</summary>
		public string Body { get; set; } = "";

		/// <summary>Both parts belong to one type: the same namespace, name and number of type parameters.</summary>
		public bool IsSameType(TypePart other) {
			return Namespace == other.Namespace && Name == other.Name && TypeParameterCount == other.TypeParameterCount;
		}

		private int TypeParameterCount => TypeParameters.Length == 0 ? 0 : TypeParameters.Count(c => c == ',') + 1;
	}
}
