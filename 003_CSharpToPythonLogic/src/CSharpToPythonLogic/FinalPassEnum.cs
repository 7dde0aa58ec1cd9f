/// <summary>The target language whose final pass a declared member is converted for.</summary>
internal enum FinalPassEnum
{
    Python
}
