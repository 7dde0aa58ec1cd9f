using System.Text;

namespace Dorbevo
{
    internal static class code_utilities
    {
        /// <summary>
        /// A variable name made from text such as a window title: its letters in lower case and its digits, joined by one
        /// '_' where other characters stand between them ("Find in Original Code" is find_in_original_code). It is also a
        /// valid settings key.
        /// </summary>
        public static string cleanup_variable_name(string text)
        {
            StringBuilder name = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (char.IsLetterOrDigit(c))
                    name.Append(char.ToLowerInvariant(c));
                else if (name.Length > 0 && name[name.Length - 1] != '_')
                    name.Append('_');
            }
            string result = name.ToString().TrimEnd('_');
            if (result.Length == 0 || char.IsDigit(result[0]))
                return "_" + result;
            return result;
        }
    }
}
