/*
 * Counts each use of a referenced member under the key "Type.Member" in one shared instance, and
 * keeps the distinct non-empty contexts it was used in. All four Record methods build the same
 * key, so a method, property, field or constant with the same owner and name shares one record.
 * Constants are always recorded with no context and as not the framework's. Concurrent
 * dictionaries and an interlocked counter let several threads record at once.
 */
using System.Collections.Concurrent;

/// <summary>
/// Records the uses of referenced assemblies' members that conversion meets, by "Type.Member": how often, where
/// (the contexts the callers give), and whether the member is the framework's or one of the user's assemblies.
/// </summary>
internal sealed class UsageTracker
{
    internal sealed class MemberUses
    {
        private readonly ConcurrentDictionary<string, byte> _contexts = new ConcurrentDictionary<string, byte>(StringComparer.Ordinal);
        /// <summary>
        /// Changed only through Interlocked.Increment, so concurrent adds are not lost.
        /// </summary>
        private int _count;

        public MemberUses(bool isFrameworkMember)
        {
            IsFrameworkMember = isFrameworkMember;
        }

        public bool IsFrameworkMember { get; }

        public void Add(string context)
        {
            System.Threading.Interlocked.Increment(ref _count);
            // An empty context still counts as a use but is not stored as a context.
            if (context.Length > 0)
            {
                _contexts.TryAdd(context, 0);
            }
        }
    }

    private readonly ConcurrentDictionary<string, MemberUses> _uses = new ConcurrentDictionary<string, MemberUses>(StringComparer.Ordinal);

    public static UsageTracker Instance { get; } = new UsageTracker();

    private UsageTracker()
    {
    }

    public void RecordMethodUse(MemberEntry member, string context, bool isFrameworkLibrary)
    {
        Record(member.TypeName + "." + member.MemberName, context, isFrameworkLibrary);
    }

    public void RecordPropertyUse(MemberEntry member, string context, bool isFrameworkLibrary)
    {
        Record(member.TypeName + "." + member.MemberName, context, isFrameworkLibrary);
    }

    public void RecordFieldUse(MemberEntry member, string context, bool isFrameworkLibrary)
    {
        Record(member.TypeName + "." + member.MemberName, context, isFrameworkLibrary);
    }

    public void RecordConstantUse(ConstantInfo constant)
    {
        Record(constant.OwnerName + "." + constant._name, "", false);
    }

    private void Record(string memberName, string context, bool isFrameworkLibrary)
    {
        // The framework flag comes from the first recording of a key, and later calls with another
        // flag do not change it. A null context becomes "" so that Add's length check cannot
        // throw.
        _uses.GetOrAdd(memberName, _ => new MemberUses(isFrameworkLibrary)).Add(context ?? "");
    }
}
