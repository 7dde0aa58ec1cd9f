/// <summary>
/// The keywords as the declaration and final passes name them. A class rather than an alias of
/// <see cref="AstConversionResources"/> because callers also reach it as global::Keywords.
/// </summary>
internal static class Keywords
{
    public static string Self { get; } = "self";

    /// <summary>The name of the array and string length member.</summary>
    public static string Length { get; } = "Length";

    /// <summary>The word written before "readonly" in a field declaration that stays a field ("ref readonly").</summary>
    public static string ReadonlyPrefix => AstConversionResources.Ref;

    /// <summary>The modifier that has no Python meaning and that the final pass removes where it is left in a statement.</summary>
    public static string RemovedModifier { get; } = "unsafe";

    public static bool IsReserved(string word) => AstConversionResources.IsReserved(word);

    public static string NewOperator => AstConversionResources.New;
    public static string ReadOnly => AstConversionResources.Readonly;

    public static string Abstract => AstConversionResources.Abstract;
    public static string Base => AstConversionResources.Base;
    public static string Class => AstConversionResources.Class;
    public static string Extern => AstConversionResources.Extern;
    public static string Get => AstConversionResources.Get;
    public static string Internal => AstConversionResources.Internal;
    public static string New => AstConversionResources.New;
    public static string Null => AstConversionResources.Null;
    public static string Out => AstConversionResources.Out;
    public static string Override => AstConversionResources.Override;
    public static string Private => AstConversionResources.Private;
    public static string Protected => AstConversionResources.Protected;
    public static string Public => AstConversionResources.Public;
    public static string Readonly => AstConversionResources.Readonly;
    public static string Ref => AstConversionResources.Ref;
    public static string Return => AstConversionResources.Return;
    public static string Sealed => AstConversionResources.Sealed;
    public static string Set => AstConversionResources.Set;
    public static string Static => AstConversionResources.Static;
    public static string Struct => AstConversionResources.Struct;
    public static string Super => AstConversionResources.Super;
    public static string This => AstConversionResources.This;
    public static string Value => AstConversionResources.Value;
    public static string Virtual => AstConversionResources.Virtual;
    public static string Void => AstConversionResources.Void;
}
