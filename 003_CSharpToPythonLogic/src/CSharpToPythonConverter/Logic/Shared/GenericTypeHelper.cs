namespace CSharpToPythonLogic;

/// <summary>Type argument lists ("&lt;A, B&gt;") for the general converter.</summary>
internal static class GenericTypeHelper
{
    public static int GetTypeArgumentCount(string typeArguments) => CSharpToPythonUtilities.CountTypeArguments(typeArguments);

    /// <summary>The last type argument ("B" of "&lt;A, B&gt;"); "" when there is none.</summary>
    public static string GetLastTypeArgument(string typeArguments) => global::TypeArgumentHelper.GetLast(typeArguments);
}
