/// <summary>
/// Scans C# or Visual Basic style source line by line, once per PassKind, and records what it
/// declares: types, namespaces, imports, base types, interfaces, members, enum values and events.
/// AcquireSourceInfoPass tracks three kinds of nesting as it goes: type braces, namespace braces
/// and method-body depth. It classifies each line and feeds the result into the shared TypeContext,
/// TypeRegistry, InheritanceGraph and ImportRegistry singletons. The Types pass creates TypeInfo
/// entries, while the BaseClasses and Members branches only look up
/// TypeRegistry.Instance.CurrentType, so they depend on those entries existing. IsStatementSnippet
/// decides whether a text holds loose statements rather than declarations.
/// AddAutoPropertyBackingField registers a private field for an auto property.
/// </summary>
public static class SourceInfoAcquirer {
public static void AcquireSourceInfoPass(string sourceCode, PassKind pass, bool startsInMethodBody, string sourceName) {bool tracing = Diagnostics.TracingEnabled;
int startTicks = System.Environment.TickCount;
System.Collections.Generic.List<string> lines = StringHelper.SplitLines(sourceCode);
// TypeContext and ImportRegistry are reset at the start of every pass, so type nesting and imports
// are rebuilt from nothing for each call.
TypeContext.Instance.Reset(true, sourceName);
bool inMethodBody = startsInMethodBody;
int methodBraceDepth;
// When the text starts inside a method body, depth starts at 1, so lines count as method logic
// until a closing brace brings the depth back to 0.
if (startsInMethodBody) {methodBraceDepth = 1;} else {methodBraceDepth = 0;}
// Aliases are collected from using lines and only applied for Visual Basic, Java and Python.
// TryAdd keeps the first target when an alias repeats.
System.Collections.Generic.Dictionary<string, string> usingAliases = new System.Collections.Generic.Dictionary<string, string>();
bool inEnum = false;
string enumName = "";
BraceCounter typeBraces = new BraceCounter();
BraceCounter namespaceBraces = new BraceCounter();
// There is one entry per open #if. It holds a TypeContext snapshot when the block contains code,
// or null otherwise. #else/#elif restores that snapshot so each branch starts from the same type
// nesting, and #endif pops the entry. The Count checks keep unmatched directives from throwing.
System.Collections.Generic.Stack<TypeContext> conditionalStack = new System.Collections.Generic.Stack<TypeContext>();
bool inInterface = false;
string interfaceName = "";
string qualifiedInterfaceName = "";
ImportRegistry.Clear();
try {SourcePreparer.Prepare(lines);
// Cancelling returns straight away; the finally block still clears the current source line and
// logs the timing.
for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++) {if (AppCore.CancelRequested) {return;}
string line = lines[lineIndex];
// Exceptions from a single line are swallowed by the empty catch below, so one unparsable line
// does not stop the scan. Lines equal to the literal "ignore" are skipped.
try {if (line == "ignore") {continue;}
ConversionStatus.CurrentSourceLine = line;
if (tracing) {Diagnostics.TraceLine(line, "AcquireSourceInfoPass(" + pass.ToString() + ")", sourceName, false);}
// Blank lines and whole-line comments are skipped before ProgressReporter.Step, so they do not
// count as progress.
if (string.IsNullOrWhiteSpace(line) || StringHelper.StartsWithAt(line, 0, CommentHandler.LineCommentToken, true, true)) {continue;}
ProgressReporter.Step();
string comment;
CommentHandler.SplitTrailingComment(ref line, out comment);
ConversionStatus.CurrentLine = line;
string trimmed = line.Trim();
// Lines left with only closing parentheses are dropped, and outside Visual Basic also semicolons;
// for example ");" is skipped.
if (LanguageSettings.IsVisualBasic) {if (trimmed.Trim(')').Length == 0) {continue;}}
else if (trimmed.Trim(new char[] {')', ';'}).Length == 0) {continue;}
// Leading attributes are removed. A line that held only an attribute is then empty and skipped.
if (trimmed.StartsWith('[')) {LinePreprocessor.RemoveAttributes(ref line);
trimmed = line.Trim();
if (trimmed.Length == 0) {continue;}
}
else if (trimmed.StartsWith('#')) {if ((LanguageSettings.IsVisualBasic && TextUtil.StartsWith(trimmed, "#If")) || (!LanguageSettings.IsVisualBasic && TextUtil.StartsWith(trimmed, "#if"))) {if (CodeAnalysis.HasCodeInBlock((System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex + 1)) {conditionalStack.Push(TypeContext.Instance.Snapshot);} else {conditionalStack.Push((TypeContext)null);}
} else if ((LanguageSettings.IsVisualBasic && TextUtil.StartsWith(trimmed, "#Else")) || (!LanguageSettings.IsVisualBasic && (TextUtil.StartsWith(trimmed, "#else") || TextUtil.StartsWith(trimmed, "#elif")))) {if (conditionalStack.Count > 0 && conditionalStack.Peek() != null) {TypeContext.RestoreFrom(conditionalStack);}
} else if ((LanguageSettings.IsVisualBasic && TextUtil.StartsWith(trimmed, "#End If")) || (!LanguageSettings.IsVisualBasic && TextUtil.StartsWith(trimmed, "#endif"))) {if (conditionalStack.Count > 0) {conditionalStack.Pop();}
}
// Every preprocessor line ends here, matched or not, so a directive is never classified as a
// declaration.
continue;
}
// A lone opening brace is counted by both the type and namespace counters. It deepens
// methodBraceDepth only while a method body is open.
if (trimmed == "{") {typeBraces.Open();
if (inMethodBody) {methodBraceDepth++;}
namespaceBraces.Open();
continue;}
if (trimmed.StartsWith('}')) {if (inEnum) {inEnum = false; enumName = "";}
typeBraces.Close();
if (typeBraces.Depth == 0) {typeBraces.Reset();
TypeContext.Instance.EndType();
if (TypeContext.Instance.CurrentTypeKind == TypeKind.InterfaceType) {inInterface = true;
interfaceName = TypeContext.Instance.GetTypeName();
qualifiedInterfaceName = TypeContext.Instance.QualifiedTypeName;
} else {inInterface = false;
interfaceName = "";
qualifiedInterfaceName = "";
}
}
// A method header sets depth 0, its opening brace makes it 1, and the matching closing brace
// brings it back to 0, which leaves the body.
if (inMethodBody) {methodBraceDepth--;
if (methodBraceDepth == 0) {inMethodBody = false;}
}
// Namespace braces are only closed when a namespace is open, so closing braces of types at file
// level do not end anything.
if (TypeContext.Instance.NamespaceDepth > 0) {namespaceBraces.Close();
if (namespaceBraces.Depth == 0) {TypeContext.Instance.EndNamespace();
namespaceBraces.Reset();
}
}
continue;
}
LinePreprocessor.NormalizeKeywords(ref line);
if (LanguageSettings.IsVisualBasic || LanguageSettings.IsJava || LanguageSettings.IsPython) {LinePreprocessor.ApplyUsingAliases(ref line, usingAliases);}
// Continuation lines are merged into line here, and comment may be replaced with the comment of
// the joined text.
LinePreprocessor.JoinContinuationLines(ref line, lines, lineIndex, ref comment);
bool isCompleteLine;
LineKind interfaceKind;
bool isReadonlyAutoProperty;
LineKind kind;
// Enum members are recorded only in the Members pass. The line is split on commas outside
// brackets; for example "A = 1, B," gives "A = 1" and "B", which register A and B.
if (inEnum) {if (pass == PassKind.Members && enumName.Length > 0 && !string.IsNullOrWhiteSpace(line) && line.Trim() != "{") {bool hadBrace;
LinePreprocessor.StripEnumBraces(ref line, out hadBrace);
System.Collections.Generic.List<string> enumMembers = StringHelper.SplitOutsideBrackets(line.TrimEnd(new char[] {',', ' '}), ',', false);
for (int memberIndex = 0; memberIndex < enumMembers.Count; memberIndex++) {string member = enumMembers[memberIndex].Trim();
if (member.Length != 0) {string qualifiedEnumName, enumMemberName;
if (member.StartsWith('[')) {string attribute;
UsingParser.ExtractAttribute(ref member, out attribute);
}
// The enum is qualified by the enclosing type, for example Outer.Color; at the top level it is
// just the enum name.
if (TypeContext.Instance.QualifiedTypeName.Length > 0) {qualifiedEnumName = TypeContext.Instance.QualifiedTypeName + "." + enumName;
} else {qualifiedEnumName = enumName;
}
if (LanguageSettings.IsJava) {string memberValue;
int valuePos = member.IndexOf('=');
if (valuePos > -1) {enumMemberName = member.Substring(0, valuePos).Trim();
memberValue = member.Substring(valuePos + 1).Trim();
if (memberValue.Length > 0) {memberValue = CodeAnalysis.EvaluateConstant(memberValue);
}
} else {enumMemberName = member;
memberValue = null;
}
TypeRegistry.Instance.AddEnumMember(enumMemberName, enumName, qualifiedEnumName);
} else {int equalsPos = member.IndexOf('=');
if (equalsPos > -1) {enumMemberName = member.Substring(0, equalsPos).Trim();
} else {enumMemberName = member;
}
TypeRegistry.Instance.AddEnumMember(enumMemberName, enumName, qualifiedEnumName);
}
}
}
}
// Every line inside an enum stops here, so enum bodies are never classified as declarations in any
// pass.
continue;}
isCompleteLine = BlockHelper.IsCompleteOnLine(line, (System.Collections.Generic.IReadOnlyList<string>)lines, lineIndex);
interfaceKind = LineKind.None;
// Inside an interface, a method or non-auto property header with a body is marked as a default
// implementation. A line the classifier does not recognise is treated as a property header if it
// ends with a closing brace, and as a method header otherwise.
if (inInterface) {bool interfaceFlag;
interfaceKind = DeclarationParser.ClassifyLine(line, isCompleteLine, "", true, out interfaceFlag);
if (interfaceKind != LineKind.EventDeclaration) {if ((interfaceKind == LineKind.StandardMethodHeader || (interfaceKind == LineKind.PropertyMethodHeader && !DeclarationParser.IsAutoProperty(line))) && !DeclarationParser.IsBodyless(line)) {BlockHelper.MarkDefaultImplementation(lines, lineIndex);
} else if (interfaceKind == LineKind.None) {if (line.EndsWith('}')) {interfaceKind = LineKind.PropertyMethodHeader;
} else {interfaceKind = LineKind.StandardMethodHeader;
}
}
}
}
isReadonlyAutoProperty = false;
// The order matters: an open method body wins, then the interface classification, then a complete
// line containing "=>", and only then the general classifier.
if (inMethodBody) {kind = LineKind.MethodLogic;
} else if (interfaceKind == LineKind.StandardMethodHeader) {kind = LineKind.StandardMethodHeader;
} else if (interfaceKind == LineKind.PropertyMethodHeader) {kind = LineKind.PropertyMethodHeader;
} else if (interfaceKind == LineKind.EventDeclaration) {kind = LineKind.EventDeclaration;
} else if (isCompleteLine && TextUtil.Contains(line, "=>")) {if (DeclarationParser.IsEventLine(line)) {kind = LineKind.EventDeclaration;
} else {kind = LineKind.FieldDeclaration;
}
// A complete "=>" line is recorded as an event or field and also opens method-body tracking at
// depth 0.
inMethodBody = true;
methodBraceDepth = 0;
} else {bool headerFlag;
kind = DeclarationParser.ClassifyLine(line, isCompleteLine, TypeContext.Instance.GetTypeName(), false, out headerFlag);
// Partial constructor definitions are skipped entirely in every pass.
if (kind == LineKind.PartialConstructorDefinition) {continue;}
// A property that has a body, is outside an interface and is an auto property loses its "readonly
// " word. In the Members pass it may be turned into a field, and then it is no longer treated as a
// readonly auto property below.
isReadonlyAutoProperty = kind == LineKind.PropertyMethodHeader && !DeclarationParser.IsBodyless(line) && !inInterface && DeclarationParser.IsAutoProperty(line);
if (isReadonlyAutoProperty) {line = StringHelper.ReplaceWord(line, "readonly ", "", false, true);
if (pass == PassKind.Members && ReadonlyPropertyHelper.TryConvertToField(ref line, ref kind, TypeContext.Instance.InStructure)) {isReadonlyAutoProperty = false;
}
}
}
switch (kind) {case LineKind.ExtensionBlock:
BlockHelper.CommentOutBlock(ref line, lines, lineIndex);
break;
case LineKind.DelegateDeclaration:
string delegateName = DeclarationParser.GetDelegateName(line);
// Delegates are registered only in the Types pass, between BeginMethod and EndMethod on the type
// context.
if (delegateName.Length > 0 && pass == PassKind.Types) {TypeContext.Instance.BeginMethod(line);
TypeRegistry.Instance.AddDelegate(line, delegateName, lines, lineIndex);
TypeContext.Instance.EndMethod();
}
break;
case LineKind.ConstructorMethodHeader:
// Constructors always open a body. Only instance constructors, those without the static keyword,
// are registered, and only in the Members pass.
inMethodBody = true;
methodBraceDepth = 0;
if (pass == PassKind.Members && StringHelper.IndexOfWord(line, Keywords.Static, 0, true) <= -1) {TypeRegistry.Instance.AddConstructor(line);
}
break;
case LineKind.OperatorMethodHeader:
// Unsupported operators have their whole block commented out. Other operators open a body, are
// reported if they are not supported, and are attached to the current type in the BaseClasses
// pass.
if (DeclarationParser.IsUnsupportedModifier(line) || DeclarationParser.IsUnsupportedSignature(line)) {BlockHelper.CommentOutBlock(ref line, lines, lineIndex);
} else {inMethodBody = true;
methodBraceDepth = 0;
if (!DeclarationParser.IsSupportedOperator(line)) {DeclarationParser.ReportUnsupportedOperator(line);
}
if (pass == PassKind.BaseClasses) {TypeInfo currentType = TypeRegistry.Instance.CurrentType;
if (currentType != null) {currentType.AddOperator(line);
}
}
}
break;
case LineKind.StandardMethodHeader:
case LineKind.PropertyMethodHeader:
case LineKind.APIDeclaration:
// In the Members pass, properties get a backing field registered for them.
if (kind == LineKind.PropertyMethodHeader && pass == PassKind.Members) {AddAutoPropertyBackingField(line, lines, lineIndex);
}
// Method headers begin a method scope. An expression-bodied method or a '~' destructor leaves the
// switch before the EndMethod call below.
if (kind == LineKind.StandardMethodHeader) {TypeContext.Instance.BeginMethod(line);
if (DeclarationParser.IsExpressionBodiedMethod(line, isCompleteLine)) {break;
}
if (StringHelper.StartsWithAt(line, 0, '~', true)) {inMethodBody = true;
break;
}
} else if (kind == LineKind.APIDeclaration) {line = StringHelper.ReplaceWord(line, Keywords.Extern + " ", "", false, true);
}
// An unsupported header on a complete line comments out its whole block; otherwise only this line
// is commented out.
if (DeclarationParser.IsUnsupportedModifier(line) || DeclarationParser.IsUnsupportedSignature(line)) {if (isCompleteLine) {BlockHelper.CommentOutBlock(ref line, lines, lineIndex);
} else {line = CommentHandler.CommentOut(line);
}
} else {if (!DeclarationParser.IsBodyless(line) && !inInterface && !isReadonlyAutoProperty && kind != LineKind.APIDeclaration) {inMethodBody = true;
methodBraceDepth = 0;
}
// In the Types pass, an instance or interface indexer with matching brackets is registered with
// its minimum and maximum parameter counts. For Java and Python the name "this" becomes "Item".
if (pass == PassKind.Types) {string memberName = DeclarationParser.GetMemberName(line);
if (kind == LineKind.PropertyMethodHeader) {if (inInterface || !DeclarationParser.IsStatic(line)) {if (DeclarationParser.IsIndexer(line)) {int closeBracket = line.LastIndexOf(']');
if (closeBracket > -1 && BracketHelper.FindMatchingOpen(line, closeBracket) > -1) {if (LanguageSettings.IsJava || LanguageSettings.IsPython) {if (memberName == Keywords.This) {memberName = "Item";
}
}
int minParameters, maxParameters;
DeclarationParser.CountParameters(line, true, out minParameters, out maxParameters);
string indexerType = DeclarationParser.GetTypeText(line);
TypeRegistry.Instance.AddIndexer(minParameters, maxParameters, memberName, indexerType, false);
}
}
}
}
// Static members are added to the current type. A return type ending in ']', such as "int[]", is
// flagged as an array, and a method counts as returning a value when its type text is non-empty.
if (StringHelper.IndexOfWord(line, Keywords.Static, 0, true) > -1) {TypeInfo currentType = TypeRegistry.Instance.CurrentType;
if (currentType != null) {int minArguments, maxArguments;
DeclarationParser.CountParameters(line, false, out minArguments, out maxArguments);
string returnType = DeclarationParser.GetTypeText(line);
if (kind == LineKind.PropertyMethodHeader) {currentType.AddProperty(memberName, returnType.EndsWith(']'), MemberOrigin.UserCode, DeclarationParser.IsStatic(line));
} else {currentType.AddMethod(memberName, (returnType.Length > 0), minArguments, maxArguments, returnType.EndsWith(']'), MemberOrigin.UserCode, DeclarationParser.IsStatic(line), TypeContext.Instance.CurrentMethodKey);
}
}
}
} else if (pass == PassKind.Members) {TypeRegistry.Instance.AddMember(line, kind, lines, lineIndex, interfaceName, inInterface, TypeContext.Instance.CurrentMethodKey);
}
// EndMethod pairs with BeginMethod above for every method header that reaches this point.
if (kind == LineKind.StandardMethodHeader) {TypeContext.Instance.EndMethod();
}
}
break;
// The class header work depends on the pass. Every pass starts the type braces and pushes the
// class onto the type context so that later lines are scoped to it.
case LineKind.ClassHeader:{string className = DeclarationParser.GetClassName(line);
System.Collections.Generic.List<string> typeParameters;
System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraints;
DeclarationParser.GetTypeParameters(line, out typeParameters, out constraints);
string baseTypeName;
System.Collections.Generic.List<TypeReference> interfaceRefs;
string baseTypeArguments;
System.Collections.Generic.List<string> baseTypeArgumentList, primaryParameters;
if (pass == PassKind.Types) {TypeInfo declaredType = TypeRegistry.Instance.CurrentType;
if (declaredType != null) {declaredType.MarkDeclared(className);
}
}
typeBraces.Start();
DeclarationParser.GetInheritance(line, TypeKind.ClassType, out baseTypeName, out interfaceRefs, out baseTypeArguments, out baseTypeArgumentList, out primaryParameters);
TypeContext.Instance.BeginType(className, typeParameters, constraints, TypeKind.ClassType, primaryParameters);
TypeContext.Instance.SetBaseTypeText(baseTypeName, baseTypeArguments);
if (className.Length > 0) {if (primaryParameters != null) {TypeContext.Instance.AddPrimaryParameters(primaryParameters);
}
// The base arity comes from the base type argument text and is used for graph edges and base
// loading.
if (baseTypeName.Length > 0) {int baseArity = GenericHelper.CountTypeArguments(baseTypeArguments);
TypeContext.Instance.SetBaseClass(baseTypeName, baseArity);
string baseSimpleName = CodeAnalysis.GetSimpleName(baseTypeName);
// Failures while loading base members or adding graph edges are swallowed, so the class is still
// registered.
if (pass == PassKind.UserBaseClassMembers) {try {BaseClassResolver.LoadUserBaseMembers(TypeRegistry.Instance.CurrentType);
} catch {
}
}
else if (pass == PassKind.Types) {try {InheritanceGraph.Instance.AddBaseType(baseTypeName, baseSimpleName, className, baseArity);
} catch {
}
}
else if (pass == PassKind.BaseClasses) {TypeInfo baseInfo = TypeRegistry.Instance.CurrentType;
if (baseInfo != null) {if (baseInfo.Kind == TypeKind.ClassType) {BaseClassResolver.LoadBaseClass(baseTypeName, baseTypeArguments, baseArity);
baseInfo.InheritBaseMembers();
}
}
}
}
string qualifiedName = TypeContext.Instance.QualifiedTypeName;
// The Types pass creates the TypeInfo only when none is current and registers the class name under
// its namespace for imports.
if (pass == PassKind.Types) {TypeInfo classInfo = TypeRegistry.Instance.CurrentType;
if (classInfo == null) {classInfo = new TypeInfo(className, qualifiedName, TypeKind.ClassType, DeclarationParser.GetTypeModifiers(line));
TypeRegistry.Instance.AddType(className, classInfo);
}
ImportRegistry.RegisterType(TypeContext.Instance.NamespaceName, className);
} else if (pass == PassKind.BaseClasses) {TypeInfo classInfo = TypeRegistry.Instance.CurrentType;
if (classInfo != null) {if (interfaceRefs != null) {foreach (TypeReference interfaceRef in interfaceRefs) {classInfo.AddInterface(interfaceRef);
}
}
if (baseTypeName.Length > 0) {string genericBaseName;
// The generic base name is built from the base type argument count, with 0 when there are no
// arguments.
if (baseTypeArgumentList != null) {genericBaseName = TypeNameHelper.MakeGenericName(baseTypeName, baseTypeArgumentList.Count);
} else {genericBaseName = TypeNameHelper.MakeGenericName(baseTypeName, 0);
}
classInfo.SetBaseType(baseTypeName, genericBaseName, baseTypeArguments);
}
}
} else if (pass == PassKind.Members) {if (!(StringHelper.IndexOfWord(line, Keywords.Static, 0, true) > -1)) {TypeRegistry.Instance.AddSymbol(SymbolKind.Type, className, "private", "", false, "", false, className, false);
if (baseTypeName.Length > 0) {TypeRegistry.Instance.AddSymbol(SymbolKind.BaseType, className, "private", "", false, "", false, baseTypeName, false);
}
}
}
}
break;}
// Structs are qualified by the enclosing type, for example Outer.Point. FindType with the arity
// runs before a TypeInfo is created, so repeated Types passes reuse the same entry.
case LineKind.StructureHeader:{string structName = DeclarationParser.GetStructName(line);
if (structName.Length > 0) {System.Collections.Generic.List<string> typeParameters;
System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraints;
DeclarationParser.GetTypeParameters(line, out typeParameters, out constraints);
string baseTypeName;
System.Collections.Generic.List<TypeReference> interfaceRefs;
string baseTypeArguments;
System.Collections.Generic.List<string> baseTypeArgumentList, primaryParameters;
if (pass == PassKind.Types) {string outerName = TypeContext.Instance.QualifiedTypeName;
string qualifiedName = (outerName.Length > 0 ? outerName + "." : "") + structName;
int arity;
if (typeParameters == null) {arity = 0;
} else {arity = typeParameters.Count;
}
TypeInfo structInfo = TypeRegistry.Instance.FindType(qualifiedName, arity);
if (structInfo == null) {structInfo = new TypeInfo(structName, qualifiedName, TypeKind.DotNetStructType, DeclarationParser.GetTypeModifiers(line));
TypeRegistry.Instance.AddType(structName, structInfo);
}
ImportRegistry.RegisterType(TypeContext.Instance.NamespaceName, structName);
if (structInfo != null) {structInfo.MarkDeclared(structName);
}
}
typeBraces.Start();
DeclarationParser.GetInheritance(line, TypeKind.DotNetStructType, out baseTypeName, out interfaceRefs, out baseTypeArguments, out baseTypeArgumentList, out primaryParameters);
TypeContext.Instance.BeginType(structName, typeParameters, constraints, TypeKind.DotNetStructType, primaryParameters);
if (primaryParameters != null) {TypeContext.Instance.AddPrimaryParameters(primaryParameters);
}
if (pass == PassKind.Members) {TypeRegistry.Instance.AddSymbol(SymbolKind.Type, structName, "private", "", false, "", false, structName, false);
} else if (pass == PassKind.BaseClasses) {TypeInfo currentType = TypeRegistry.Instance.CurrentType;
if (currentType != null && interfaceRefs != null) {foreach (TypeReference interfaceRef in interfaceRefs) {currentType.AddInterface(interfaceRef);
}
}
}
}
break;}
// inInterface is set even when no name is found, so the following lines are classified as
// interface members.
case LineKind.InterfaceHeader:inInterface = true;
typeBraces.Start();
interfaceName = DeclarationParser.GetInterfaceName(line);
if (interfaceName.Length > 0) {string outerTypeName = TypeContext.Instance.QualifiedTypeName;
qualifiedInterfaceName = (outerTypeName.Length > 0 ? outerTypeName + "." : "") + interfaceName;
System.Collections.Generic.List<string> interfaceTypeParameters;
System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> interfaceConstraints;
DeclarationParser.GetTypeParameters(line, out interfaceTypeParameters, out interfaceConstraints);
string interfaceBaseName;
System.Collections.Generic.List<TypeReference> baseInterfaces;
string interfaceBaseArguments;
System.Collections.Generic.List<string> interfaceBaseArgumentList, interfacePrimaryParameters;
if (pass == PassKind.Types) {int interfaceArity;
if (interfaceTypeParameters == null) {interfaceArity = 0;
} else {interfaceArity = interfaceTypeParameters.Count;
}
TypeRegistry.Instance.AddInterface(interfaceName, qualifiedInterfaceName, interfaceArity, interfaceTypeParameters);
TypeInfo interfaceInfo = TypeRegistry.Instance.CurrentType;
if (interfaceInfo != null) {interfaceInfo.MarkDeclared(interfaceName);
}
}
DeclarationParser.GetInheritance(line, TypeKind.InterfaceType, out interfaceBaseName, out baseInterfaces, out interfaceBaseArguments, out interfaceBaseArgumentList, out interfacePrimaryParameters);
TypeContext.Instance.BeginType(interfaceName, interfaceTypeParameters, interfaceConstraints, TypeKind.InterfaceType, interfacePrimaryParameters);
// Each base interface feeds one pass. UserBaseClassMembers loads its members, Types adds a graph
// edge, and BaseClasses attaches a new TypeReference built from its parts. Load and edge failures
// are swallowed.
if (pass == PassKind.UserBaseClassMembers || pass == PassKind.Types || pass == PassKind.BaseClasses) {if (baseInterfaces != null) {foreach (TypeReference baseInterface in baseInterfaces) {if (pass == PassKind.UserBaseClassMembers) {try {BaseClassResolver.LoadInterfaceMembers(baseInterface.QualifiedName, baseInterface.Name, baseInterface.GenericSuffix);
} catch {
}
}
else if (pass == PassKind.Types) {try {InheritanceGraph.Instance.AddBaseType(baseInterface.QualifiedName, baseInterface.Name, interfaceName, baseInterface.Arity);
} catch {
}
}
else if (pass == PassKind.BaseClasses) {TypeReference interfaceCopy = new TypeReference(baseInterface.Name, baseInterface.QualifiedName, baseInterface.TypeArguments, baseInterface.GenericSuffix);
TypeInfo currentType = TypeRegistry.Instance.CurrentType;
if (currentType != null) {currentType.AddInterface(interfaceCopy);
}
}
}
}
}
}
break;
// Records are not converted; complete records have their block commented out and other record
// headers have their line commented out.
case LineKind.RecordHeader:
if (isCompleteLine) {BlockHelper.CommentOutBlock(ref line, lines, lineIndex);
} else {line = CommentHandler.CommentOut(line);
}
break;
// The enum header switches on enum mode for the following lines. In the Types pass it registers a
// TypeInfo qualified by the enclosing type.
case LineKind.EnumHeader:inEnum = true;
enumName = DeclarationParser.GetEnumName(line);
if (enumName.Length > 0 && pass == PassKind.Types) {string outerEnumScope = TypeContext.Instance.QualifiedTypeName;
string qualifiedEnumTypeName;
if (outerEnumScope.Length > 0) {qualifiedEnumTypeName = outerEnumScope + "." + enumName;
} else {qualifiedEnumTypeName = enumName;
}
TypeInfo enumInfo = new TypeInfo(enumName, qualifiedEnumTypeName, TypeKind.EnumType, null);
TypeRegistry.Instance.AddType(enumName, enumInfo);
enumInfo.MarkDeclared(enumName);
ImportRegistry.RegisterType(TypeContext.Instance.NamespaceName, enumName);
}
break;
case LineKind.EventDeclaration:
case LineKind.CustomEventHeader:
// Custom event headers open a body. Expression-bodied events stop here, and other events are
// joined with their following lines first.
if (kind == LineKind.CustomEventHeader) {inMethodBody = true;
methodBraceDepth = 0;
} else {if (DeclarationParser.IsExpressionBodiedEvent(line, isCompleteLine)) {break;
}
LinePreprocessor.JoinEventDeclaration(ref line, lines, lineIndex);
}
// Events outside interfaces are recorded in the Members pass. They count as public when the access
// modifier is public or missing.
if (pass == PassKind.Members && !inInterface && kind == LineKind.EventDeclaration) {string eventName, eventType;
DeclarationParser.ParseEvent(line, out eventName, out eventType);
if (eventName.Length > 0) {string access = DeclarationParser.GetAccessModifier(line);
TypeRegistry.Instance.AddEvent(eventName, eventType, TypeContext.Instance.QualifiedTypeName, (StringHelper.IndexOfWord(line, Keywords.Static, 0, true) > -1), (access == Keywords.Public || access.Length == 0), access == Keywords.Protected);
}
}
break;
case LineKind.FieldDeclaration:
// Fields are parsed with a copy of the line index, so the main loop's lineIndex is not moved by
// multi-line fields.
if (pass == PassKind.Members) {int fieldLineIndex = lineIndex;
bool fieldFlag;
string fieldInfo;
FieldDeclarationParser.ParseFields(ref line, true, lines, ref fieldLineIndex, null, out fieldFlag, out fieldInfo);
}
break;
// An alias is kept for later substitution on Visual Basic, Java and Python lines. Any other using
// line becomes an import, and lines the parser flags to skip are dropped.
case LineKind.UsingDirective:{string importedNamespace, alias;
bool isStaticImport, skipLine;
UsingParser.ParseUsing(ref line, out importedNamespace, out alias, out isStaticImport, out skipLine);
if (skipLine) {continue;}
if (alias.Length > 0) {usingAliases.TryAdd(alias, importedNamespace);
} else {ImportRegistry.AddImport(importedNamespace);
}
break;
}
case LineKind.NamespaceStatement:{string namespaceName = DeclarationParser.GetNamespaceName(line);
TypeContext.Instance.BeginNamespace(namespaceName);
namespaceBraces.Start();
// The namespace is registered for mapping only when the mapper mode is not None.
if (NamespaceMapper.Mode != NamespaceMode.None) {NamespaceMapper.RegisterNamespace(TypeContext.Instance.NamespaceName);
}
break;
}
case LineKind.MethodLogic:
break;
case LineKind.None:
break;
}}
catch (System.Exception) {}
}
}
finally {ConversionStatus.CurrentSourceLine = "";
if (tracing) {Diagnostics.LogTiming(sourceName, System.Environment.TickCount - startTicks, "ASIP");
}
}
}

/// <summary>
/// Returns false as soon as a line looks like a declaration and true otherwise, including for empty
/// text. A #Const or #define, an attribute or a type header means declarations; a statement start
/// or "var " means statements. Lines of one character or fewer are ignored.
/// </summary>
public static bool IsStatementSnippet(string code) {System.Collections.Generic.List<string> lines = StringHelper.SplitLines(code);
for (int index = 0; index < lines.Count; index++) {string line = lines[index].Trim();
if (line.Length > 1) {if (line[0] == '#') {if (LanguageSettings.IsVisualBasic) {if (TextUtil.StartsWith(line, "#Const")) {return false;
}
} else if (TextUtil.StartsWith(line, "#define")) {return false;
}
} else {if (line[0] == '[') {return false;
} else if (!TextUtil.StartsWith(line, CommentHandler.CommentStart)) {if (DeclarationParser.IsTypeHeader(line)) {return false;
} else if (DeclarationParser.IsStatementStart(line)) {return true;
} else if (TextUtil.StartsWith(line, "var ")) {return true;
} else {string comment;
CommentHandler.SplitTrailingComment(ref line, out comment);
LineKind kind;
bool flag;
kind = DeclarationParser.ClassifyLine(line, BlockHelper.IsCompleteOnLine(line, (System.Collections.Generic.IReadOnlyList<string>)lines, index), "", false, out flag);
// A field line is rejected when it is static, volatile, or readonly without the
// Keywords.ReadonlyPrefix word before it. Other field lines are left to the next lines. Any other
// non-None kind means declarations.
if (kind == LineKind.FieldDeclaration) {if (StringHelper.IndexOfWord(line, Keywords.Static, 0, true) > -1) {return false;
} else if (StringHelper.IndexOfWord(line, Keywords.Readonly, 0, true) > -1 && StringHelper.IndexOfWord(line, Keywords.ReadonlyPrefix + " " + Keywords.Readonly, 0, true) == -1) {return false;
} else if (StringHelper.IndexOfWord(line, "volatile", 0, true) > -1) {return false;
}
} else if (kind != LineKind.None) {return false;
}
}
}
}
}
}
return true;
}

/// <summary>
/// Builds a declaration such as "private int Count;" from "public int Count { get; set; }" and
/// parses it as a field. It does this only when the auto-property bounds are found, and index is
/// passed by value so the caller's position is unchanged.
/// </summary>
private static void AddAutoPropertyBackingField(string line, System.Collections.Generic.List<string> lines, int index) {int startLine, endLine, bodyLine;
if (DeclarationParser.TryGetAutoPropertyBounds(lines, index, out startLine, out endLine, out bodyLine)) {string propertyName = DeclarationParser.GetPropertyName(line);
string propertyType = DeclarationParser.GetTypeText(line);
string typeName, typeArguments, arraySuffix;
CodeAnalysis.SplitTypeName(propertyType, out typeName, out typeArguments, out arraySuffix);
string fieldLine = "private " + propertyType + " " + propertyName + ";";
bool fieldFlag;
string fieldInfo;
FieldDeclarationParser.ParseFields(ref fieldLine, true, lines, ref index, null, out fieldFlag, out fieldInfo);
}
}
 
}
