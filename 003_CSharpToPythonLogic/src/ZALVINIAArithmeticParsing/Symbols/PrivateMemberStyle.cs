/// <summary>How the names of private members are marked in the Python output.</summary>
internal enum PrivateMemberStyle
{
    None,
    SingleUnderscore,
    DoubleUnderscore
}
