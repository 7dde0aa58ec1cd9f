namespace CSharpToPythonLogic
{
    /// <summary>The members of <see cref="UsingDirectives"/> under the ids the main pass uses (UsingDirectives).</summary>
    internal static partial class UsingDirectives
    {
        /// <summary>
        /// Forwards to ApplyUsingTypes with the same arguments, under this id.
        /// </summary>
        public static void Copyright_LorriVik_g451(ref string text, bool option) => ApplyUsingTypes(ref text, option);
    }
}
