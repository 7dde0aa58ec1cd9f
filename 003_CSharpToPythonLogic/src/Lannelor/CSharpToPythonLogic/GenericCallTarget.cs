/// <summary>A generic object a member call is made on: its type's base name and the type arguments it was created with.</summary>
internal sealed class GenericCallTarget
{
    public GenericCallTarget(string baseName, string typeArguments)
    {
        // Null arguments become empty strings, so ToString and name comparisons never see null.
        BaseName = baseName ?? "";
        TypeArguments = typeArguments ?? "";
    }

    /// <summary>The base name of the object's type, without type arguments.</summary>
    public string BaseName { get; }

    /// <summary>The type argument list the object's type was given ("&lt;int, string&gt;").</summary>
    public string TypeArguments { get; }

    /// <summary>
    /// For example, "List" and "&lt;int&gt;" give "List&lt;int&gt;".
    /// </summary>
    public override string ToString() => BaseName + TypeArguments;
}
