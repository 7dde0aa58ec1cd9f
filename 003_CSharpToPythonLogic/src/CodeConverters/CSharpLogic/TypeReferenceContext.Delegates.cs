using System.Collections.Generic;
using System.Text;

namespace CSharpToPythonLogic.CodeConverters.CSharpLogic;

/// <summary>
/// <see cref="TypeReferenceContext"/> as a tracked variable uses it for the delegate it holds (CommentsState): the references
/// are converted with the conversion context of the file, which is the main pass's converter.
/// </summary>
internal sealed partial class TypeReferenceContext
{
    public TypeReferenceContext Clone => Copy;

    /// <summary>What the reference checks know about the tracked name (a method, its call arity, its level).</summary>
    public ConvertedNameInfo Settings => TypeInfo;

    /// <summary>
    /// The context is passed on only when it is a LineConverter; any other ConversionContext
    /// arrives as null.
    /// </summary>
    public void ReplaceReferences(ref string code, string name, NamespaceCategory scope, string parent, bool classNameExistsInGlobalMode, bool isMethodBody,
        StringBuilder sb, List<string> lines, int lineIndex, ref int insertedLines, bool isDelegate, ConversionContext context)
        => ConvertReferences(ref code, name, scope, parent, classNameExistsInGlobalMode, isMethodBody, sb, lines, lineIndex, ref insertedLines, isDelegate,
            context as LineConverter);

    /// <summary>
    /// As in ReplaceReferences, a context that is not a LineConverter is passed as null.
    /// </summary>
    public bool QualifyReference(ref string code, string name, ref string qualifier, string parent, StringBuilder sb, List<string> lines,
        ref int insertedLines, ref int startIndex, ref int index, ref int endIndex, bool isDelegate, ConversionContext context)
        => ConvertReference(ref code, name, ref qualifier, parent, sb, lines, ref insertedLines, ref startIndex, ref index, ref endIndex, isDelegate,
            context as LineConverter);
}
