namespace Dorbevo
{
    internal partial class winDotNetSourceProjectGroupAddProject
    {
        /// <summary><see cref="DialogResult"/> as the group item dialog reads it.</summary>
        public MessageBoxResult Result => DialogResult;
    }
}
