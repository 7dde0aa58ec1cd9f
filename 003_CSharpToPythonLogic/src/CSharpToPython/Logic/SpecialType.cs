/// <summary>The framework types that reflection marks because the converter treats them apart.</summary>
internal enum SpecialType
{
    NothinSpecial,
    SystemString,
    SystemConvert
}
