/// <summary>
/// The editions a build can run as. This build has no licence check that can succeed, so the Free Edition is the only one.
/// </summary>
public enum Versions
{
    Free
}
