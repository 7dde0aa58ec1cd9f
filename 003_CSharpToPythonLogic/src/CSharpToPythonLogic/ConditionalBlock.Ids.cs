using System.Text;

namespace LorriVik
{
    /// <summary>The members of <see cref="ConditionalBlock"/> under the ids the main pass uses (Copyright_LorriVik_g2291).</summary>
    internal sealed partial class ConditionalBlock
    {
        public string _g2293 => Prefix;

        public BlockType _g2294 => Kind;

        public BlockState _g2295 => State;

        public void Copyright_LorriVik_g2296() => WaitForClosingBrace();

        public void _g2298(string line, StringBuilder output, bool keepSemicolon, ref string pendingComment) => AppendLine(line, output, keepSemicolon, ref pendingComment);
    }
}
