using System.Collections.Generic;

namespace LorriVik
{
    /// <summary>
    /// A member of the code being converted as the final pass meets it at an identifier token (the final pass passes
    /// its scan state at that token), with the member's declaration as the analysis passes recorded it (its
    /// signature, parameters and overloads), looked up in the type being converted.
    /// </summary>
    internal abstract class DeclaredMember
    {
        private readonly MemberDeclaration _declaration;
        private readonly VariableDeclaration _field;

        protected DeclaredMember(FinalPassEnum finalPass, string fileDeclarationsForPrivateMethodsText, bool isUnsafeContext, bool inUnrecognizedCodeBlock,
            string currentMethodName, string currentIdentifierNameToken, int currentParenDepth, bool foundOpenCurlyBracket, bool inFieldDeclarationsSection,
            IReadOnlyList<TokenContainer> nextTokenClassInstances, int currentSourceTokenIndex, StructuralEnvironment currentStructuralEnvironment,
            bool inPartialTypeWithSeparateDeclarations, bool currentIdentifierIsField, bool onNamespaceLine)
        {
            Name = currentIdentifierNameToken ?? "";
            CurrentStructuralEnvironment = currentStructuralEnvironment;

            string currentType = ConversionState.Instance.CurrentTypeName;
            DeclaringTypeName = currentType;
            IReadOnlyList<MemberDeclaration> members = CSharpToPythonLogic.UserSymbolTable.Instance.GetMethods(currentType);
            if (members != null)
            {
                foreach (MemberDeclaration member in members)
                {
                    if (member.Name == Name)
                    {
                        _declaration = member;
                        DeclaringTypeName = member.ContainingTypeName.Length > 0 ? member.ContainingTypeName : currentType;
                        break;
                    }
                }
            }
            if (_declaration == null && currentIdentifierIsField)
            {
                IReadOnlyList<VariableDeclaration> fields = CSharpToPythonLogic.UserSymbolTable.Instance.GetFields(currentType);
                if (fields != null)
                {
                    foreach (VariableDeclaration field in fields)
                    {
                        if (field.Name == Name)
                        {
                            _field = field;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>Where the token stands in the structure of the file (namespace, type, member).</summary>
        public StructuralEnvironment CurrentStructuralEnvironment { get; }

        /// <summary>The member's name (the identifier token).</summary>
        public string Name { get; }

        /// <summary>The full name of the type that declares the member.</summary>
        public string DeclaringTypeName { get; }

        /// <summary>The simple name of the declaring type, which a constructor call is written with.</summary>
        public string ConstructorName => ExpressionHelpers.RemoveTypeArguments(DeclaringTypeName.Substring(DeclaringTypeName.LastIndexOf('.') + 1));

        /// <summary>The member's call shape; a field's is that of a parameterless, non-method member.</summary>
        public MethodSignature Signature => _declaration != null
            ? _declaration.Signature
            : new MethodSignature(Name, _field != null, false, false, 0, 0, false, _field != null && _field.IsStatic, false);

        public IReadOnlyList<Parameter> Parameters => _declaration?.Parameters;

        public bool IsStatic => Signature.IsStatic;

        public bool IsProperty => Signature.IsProperty;

        public bool HasOverloads => _declaration != null && _declaration.HasOverloads;

        public MemberKind MemberKind => _declaration != null ? (IsProperty ? MemberKind.Properties : MemberKind.Methods) : _field != null ? MemberKind.Fields : MemberKind.None;

        /// <summary>True when the token is a field whose type the declaration states.</summary>
        public bool HasDeclaredType => _field != null && _field.DeclaredType.Length > 0 && _field.DeclaredType != "var";

        /// <summary>The symbol of the field the token declares; the final pass of each target language makes it.</summary>
        public abstract SymbolDefinition CurrentFieldSymbol { get; }
    }
}
