namespace CSharpToPythonLogic;

/// <summary>
/// Options of the scans that read an expression, type or qualifier before or after a position (QualifierOptions,
/// TypeParseOptions and ExpressionScanOptions are aliases of this enum).
/// </summary>
[Flags]
internal enum ScanType
{
    None = 0
}
