/*
 * Keeps a stack with one star-count record for each open comment level. Push opens a level and Pop
 * closes the innermost one. The two "found" methods raise or lower the counter of the top record.
 * IsWithinComment is true while any level is open, and CurrentStarCount reports the top counter,
 * or -1 when no level is open.
 */
using System.Collections.Generic;
namespace CSharpToPythonLogic;
internal sealed partial class CommentStar
{

    private readonly Stack<StarData> commentStarStack = new Stack<StarData>();

    private sealed class StarData
    {
        public int StarCount;
    }

    public void Push()
    {
        this.commentStarStack.Push(new StarData());
    }
    public void Pop()
    {
        if (this.commentStarStack.Count > 0)
            this.commentStarStack.Pop();
    }

    public void LastStarSlashFound()
    {
        if (this.commentStarStack.Count > 0)
            ++this.commentStarStack.Peek().StarCount;
    }

    /// <summary>
    /// Returns false and changes nothing when no level is open, so a caller can tell whether the
    /// decrement happened.
    /// </summary>
    public bool SlashStarFound()
    {
        if (this.commentStarStack.Count > 0)
        {
            --this.commentStarStack.Peek().StarCount;
            return true;
        }
        return false;
    }

    public bool IsWithinComment
    {
        get
        {
            return this.commentStarStack.Count > 0;
        }
    }

    public int CurrentStarCount
    {
        get
        {
            if (this.commentStarStack.Count > 0)
            {
                return this.commentStarStack.Peek().StarCount;
            }
            return -1;
        }
    }
}
