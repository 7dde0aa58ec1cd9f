/// <summary>
/// Which generic parameter a member's type (or a parameter's type) stands for: the index of the declaring type's
/// type parameter and the index of the method's type parameter (-1 for none).
/// </summary>
internal sealed class GenericArguments
{
    public GenericArguments()
        : this(-1, -1)
    {
    }

    public GenericArguments(int typeIndex, int methodIndex)
    {
        TypeIndex = typeIndex;
        MethodIndex = methodIndex;
    }

    public int TypeIndex { get; }

    public int MethodIndex { get; }

    /// <summary>The number of top-level entries in a type parameter or type argument list ("&lt;TKey, TValue&gt;" gives 2).</summary>
    public static int Count(string typeArguments) => CSharpToPythonUtilities.CountTypeArguments(typeArguments.Trim());
}
