/// <summary>The members of <see cref="ProductFileType"/> under the names the project conversion uses (ProjectInfoCSharp).</summary>
public static partial class ProductFileType
{
    public static bool TargetIsCpp => TargetIsCPlus;
}
