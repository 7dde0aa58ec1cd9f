/*
 * Emits the lines of a converted conditional block into a shared StringBuilder. The block moves
 * from HeaderState to WaitingForClosingBrace, and an else-if can be turned into a plain else. Each
 * emitted line carries the block's Prefix and any pending trailing comment.
 */
using System.Text;

namespace LorriVik
{
    internal sealed partial class ConditionalBlock
    {
        public string HeaderText { get; }

        public BlockType Kind { get; private set; }

        public BlockState State { get; private set; }

        public string Prefix { get; } = "";

        public ConditionalBlock(BlockType kind, string headerText)
        {
            Kind = kind;
            State = BlockState.HeaderState;
            HeaderText = headerText;
        }

        public ConditionalBlock(BlockType kind, string headerText, string prefix)
        {
            Kind = kind;
            State = BlockState.HeaderState;
            HeaderText = headerText;
            Prefix = prefix;
        }

        public ConditionalBlock(BlockType kind, BlockState state, string headerText)
        {
            Kind = kind;
            State = state;
            HeaderText = headerText;
        }

        public ConditionalBlock Copy => (ConditionalBlock)MemberwiseClone();

        public void WaitForClosingBrace()
        {
            State = BlockState.WaitingForClosingBrace;
        }

        public void ConvertElseIfToElse()
        {
            if (Kind == BlockType.ElseIfBlock)
                Kind = BlockType.ElseBlock;
        }

        /// <summary>
        /// Prefix is written even when the line is dropped. A trimmed "}" or "};" produces no text,
        /// because Python needs no braces. Any other line starts a new CRLF line and loses its
        /// trailing semicolons unless keepSemicolon is set. The pending comment is cleared through
        /// the ref parameter, so each comment is emitted once.
        /// </summary>
        public void AppendLine(string line, StringBuilder output, bool keepSemicolon, ref string pendingComment)
        {
            if (Prefix.Length > 0)
                output.Append(Prefix);

            if (line.Trim() != "}" && line.Trim() != "};")
            {
                if (keepSemicolon)
                    output.Append("\r\n" + line);
                else
                    output.Append("\r\n" + line.TrimEnd(';'));
            }

            if (pendingComment.Length > 0)
            {
                output.Append(" " + Comments.LineCommentMarker + pendingComment);
                pendingComment = "";
            }
        }
    }
}
