namespace Dorbevo
{
    internal partial class winDotNetSourceProjectGroupItem
    {
        /// <summary><see cref="Result"/> as the project groups dialog reads it.</summary>
        public WindowResult DialogOutcome => Result;
    }
}
