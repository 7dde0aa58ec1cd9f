/// <summary>How a member recorded on a TypeCandidate is to be written: only when used, or always (complete output).</summary>
internal enum AnnotationTypes
{
	Default,
	GenerateComplete
}
