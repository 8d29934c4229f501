using System.Globalization;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Transactors;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;

namespace MelsaTor.Core.Services;

/// <summary>
/// The voter roll of a general assembly. Of the registered members, those
/// who owe dues or joined too recently do not vote and do not count.
/// </summary>
public static class AssemblyRoll
{
    /// <summary>
    /// Greek collation — Ε comes after Δ before Ζ, as the register is kept.
    /// Case-insensitive, accent-insensitive.
    /// </summary>
    public static readonly StringComparer NameOrder = StringComparer.Create(
        CultureInfo.GetCultureInfo("el-GR"),
        CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);

    /// <summary>
    /// Draw, filter, and freeze the roll: a snapshot, not a view — edited
    /// names and new members show on a re-run.
    /// </summary>
    public static (int CanVote, int MayNot) Close(Session session, int assemblyId)
    {
        var assembly = session.GetObjectByKey<GeneralAssembly>(assemblyId, true)
                       ?? throw new Objects.Exceptions.AssemblyRollException(Localization.Entities.Assemblies.GeneralAssembly.NotFound);

        // Close refuses once anyone is present.
        var present = CountPresent(session, assemblyId);
        if (present > 0)
            throw new Objects.Exceptions.AssemblyRollException(
                string.Format(Localization.Entities.Assemblies.GeneralAssembly.RollHasPresent, present));

        var entries = Entries(session, assembly);

        // The delete, the inserts and the status update run in one transaction. With XACT_ABORT
        // on, any failing statement rolls the whole roll back rather than leaving it half written.
        session.ExecuteNonQuery(AssemblyRoll.CloseSql(assemblyId, entries, DateTime.Now, GlobalVariables.CustomerUser?.UserRowId));

        // The SQL goes past the session's object cache, so the assembly and its voters are
        // reloaded to show the new status and rows.
        session.Reload(assembly);
        assembly.Voters.Reload();

        return (entries.Count(e => e.CanVote), entries.Count(e => !e.CanVote));
    }

    /// <summary>
    /// The active members on the roll date, with their owed dues, sorted by
    /// name and assigned to sections.
    /// </summary>
    public static List<Entry> Entries(Session session, GeneralAssembly assembly)
    {
        // Only the date part of the roll date is used, so activity and joining are judged on whole
        // days.
        var day = assembly.RollDate.Date;

        var active = new XPView(session, typeof(Member))
        {
            Criteria = Member.GetActiveMemberCriteria(day)
        };
        foreach (var property in new[] { nameof(Member.TransactorId), nameof(Member.LastName), nameof(Member.FirstName), nameof(Member.FatherName), nameof(Member.RegisterDate) })
            active.AddProperty(property);

        var owed = AssemblyRoll.OwedDues(session, assembly.DuesCutoff);
        var earlier = MembershipPeriod.Load(session);

        var entries = active.Cast<ViewRecord>()
            .Select(record =>
            {
                var memberId = Convert.ToInt32(record[nameof(Member.TransactorId)]);
                return new Entry(
                    memberId,
                    record[nameof(Member.LastName)] as string ?? string.Empty,
                    record[nameof(Member.FirstName)] as string ?? string.Empty,
                    record[nameof(Member.FatherName)] as string ?? string.Empty,
                    owed.GetValueOrDefault(memberId),
                    assembly.IsNewMember(Member.JoinedFor(
                        record[nameof(Member.RegisterDate)] as DateTime?, earlier[memberId], day)));
            })
            .ToList();

        // Sort before assigning sections, because sections are cut in roll order.
        entries.Sort(AssemblyRoll.CompareNames);
        AssemblyRoll.AssignSections(entries, assembly.Sections);

        return entries;
    }

    public static int CompareNames(Entry a, Entry b)
    {
        var byName = AssemblyRoll.NameOrder.Compare(a.LastName, b.LastName);
        // Ties fall through from last name to first name to father's name.
        if (byName == 0) byName = AssemblyRoll.NameOrder.Compare(a.FirstName, b.FirstName);
        if (byName == 0) byName = AssemblyRoll.NameOrder.Compare(a.FatherName, b.FatherName);

        // Two members can read alike. A stable, reproducible order beats an
        // arbitrary one in a list that the desk shows at an assembly.
        return byName == 0 ? a.MemberId.CompareTo(b.MemberId) : byName;
    }

    /// <summary>
    /// Split the voters, in roll order, into near-equal consecutive sections;
    /// a member who may not vote takes the section of the voter before him.
    /// </summary>
    public static void AssignSections(IList<Entry> sortedEntries, int sections)
    {
        // Zero or a negative section count is treated as a single section.
        sections = Math.Max(sections, 1);

        var voters = sortedEntries.Count(e => e.CanVote);
        var seen = 0;
        // A member who may not vote and stands before the first voter has no voter to follow, so
        // he gets section 1.
        var section = 1;

        foreach (var entry in sortedEntries)
        {
            if (entry.CanVote)
            {
                // Computed from the running count, so the sections differ
                // by at most one.
                section = 1 + (int)((long)seen * sections / Math.Max(voters, 1));
                seen++;
            }
            entry.Section = section;
        }
    }

    public static Dictionary<int, decimal> OwedDues(Session session, DateTime cutoff, IReadOnlyCollection<int>? members = null)
    {
        var criteria = CriteriaOperator.And(
            CriteriaOperator.Parse("[DateDue] < ?", cutoff.Date.AddDays(1)),
            Installment.UnpaidCriteria());

        if (members != null)
            criteria = CriteriaOperator.And(criteria,
                new InOperator("TransactorId.TransactorId", members));

        var lists = Installment.LoadWithPayments(session, typeof(Subscription), criteria);

        var result = lists
            .SelectMany(collection => collection.Cast<object>())
            .OfType<Subscription>()
            .Where(debt => debt.TransactorRowId != null && debt.Remain > 0m)
            .GroupBy(debt => debt.TransactorRowId!.Value)
            .ToDictionary(group => group.Key, group => group.Sum(debt => debt.Remain));

        // This keeps the loaded collections reachable until the totals above have been taken.
        GC.KeepAlive(lists);
        return result;
    }

    // Dates go in as ISO 8601 (style 126), which no DATEFORMAT setting misreads.
    public static string CloseSql(int assemblyId, IReadOnlyList<Entry> entries, DateTime now, int? userId)
    {
        var culture = CultureInfo.InvariantCulture;
        var user = userId?.ToString(culture) ?? "NULL";
        const string DateFormat = "yyyy-MM-ddTHH:mm:ss";
        var nowSql = "CONVERT(DATETIME, '"
                 + now.ToString(DateFormat, culture)
                 + "', 126)";

        var sql = new System.Text.StringBuilder();
        sql.AppendLine("SET XACT_ABORT ON;");
        sql.AppendLine("BEGIN TRANSACTION;");

        // Idempotent — a re-run replaces the roll.
        sql.AppendLine($"DELETE FROM [dbo].[tblAssemblyVoter] WHERE [GeneralAssemblyId] = {assemblyId.ToString(culture)};");

        // SQL Server takes at most 1000 rows in one VALUES list.
        foreach (var rows in entries.Chunk(1000))
        {
            sql.AppendLine("INSERT INTO [dbo].[tblAssemblyVoter] ([GeneralAssemblyId], [TransactorId], [Section], [CanVote], [Owed], [NewMember], [UserCreatedId]) VALUES");
            sql.AppendLine(string.Join("," + Environment.NewLine, rows.Select(e =>
                $"({assemblyId.ToString(culture)}, {e.MemberId.ToString(culture)}, {e.Section.ToString(culture)}, {(e.CanVote ? 1 : 0)}, {e.Owed.ToString("0.00", culture)}, {(e.NewMember ? 1 : 0)}, {user})")) + ";");
        }

        sql.AppendLine($"UPDATE [dbo].[tblGeneralAssembly] SET [Status] = 1, [RollClosed] = {nowSql}, " +
                    $"[DateLastModified] = {nowSql}, [UserLastModifiedId] = {user} WHERE [GeneralAssemblyId] = {assemblyId.ToString(culture)};");

        sql.AppendLine("COMMIT TRANSACTION;");
        return sql.ToString();
    }

    /// <summary>
    /// Recompute who may vote after a payment is marked. Touches only the
    /// voters set aside: each gets his current debt, and one whose debt is
    /// cleared and who is not a new member is re-admitted. Saves only what
    /// changed. Returns the number re-admitted.
    /// </summary>
    public static int Recheck(Session session, int assemblyId, int? memberId = null)
    {
        var assembly = session.GetObjectByKey<GeneralAssembly>(assemblyId, true)
                       ?? throw new Objects.Exceptions.AssemblyRollException(Localization.Entities.Assemblies.GeneralAssembly.NotFound);

        var criteria = CriteriaOperator.Parse("[GeneralAssemblyId] = ? And [CanVote] = False", assembly);
        if (memberId != null)
            criteria = CriteriaOperator.And(criteria,
                CriteriaOperator.Parse("[TransactorId.TransactorId] = ?", memberId));

        var mayNot = new XPCollection<AssemblyVoter>(session, criteria).ToList();
        if (mayNot.Count == 0) return 0;

        var members = mayNot.Select(v => v.TransactorRowId).OfType<int>().ToList();

        var owed = AssemblyRoll.OwedDues(
            session,
            assembly.DuesCutoff,
            // Above a few hundred members, load all the debts rather than
            // narrow by member.
            members.Count <= 500 ? members : null);

        var now = DateTime.Now;
        var restored = 0;

        foreach (var voter in mayNot)
        {
            // A voter row with no member counts as owing nothing.
            var balance = voter.TransactorRowId is { } transactorId ? owed.GetValueOrDefault(transactorId) : 0m;

            // Record the debt as it now stands, whether or not he is
            // re-admitted.
            if (voter.Owed != balance)
                voter.Owed = balance;

            // Re-admitted only on a clear balance, and never as a new member.
            if (balance <= 0m && !voter.NewMember)
            {
                voter.CanVote = true;
                // Only the first qualification time is kept, so running the recheck again does not
                // move it.
                voter.Qualified ??= now;
                restored++;
            }

            // Only objects the session marks as changed are saved.
            if (session.IsObjectToSave(voter))
                voter.Save();
        }

        // Changes are committed here only when the session is a UnitOfWork.
        if (session is UnitOfWork uow) uow.CommitChanges();

        return restored;
    }

    /// <summary>
    /// Mark a voter as present at a call.
    ///
    /// Returns the timestamp the call was already marked at, or <c>null</c> if
    /// this is the first. Presence is written once and never rewritten.
    /// </summary>
    public static DateTime? MarkPresent(Session session, int voterId, int call)
    {
        var voter = session.GetObjectByKey<AssemblyVoter>(voterId, true)
                    ?? throw new Objects.Exceptions.AssemblyRollException(Localization.Entities.Assemblies.GeneralAssembly.NotFound);

        if (!voter.CanVote)
            throw new Objects.Exceptions.AssemblyRollException(
                string.Format(Localization.Entities.Assemblies.GeneralAssembly.CannotVote,
                              voter.Header, voter.Reason));

        // A repeated mark leaves the record unchanged and returns the original time, so the caller
        // can tell it was already marked.
        if (voter.PresentAt(call) is { } already)
            return already;

        voter.SetPresent(call, DateTime.Now);
        voter.Save();

        if (session is UnitOfWork uow) uow.CommitChanges();

        return null;
    }

    /// <summary>
    /// Undo a mark. Nothing happens when the voter or the mark is missing.
    /// </summary>
    public static void UnmarkPresent(Session session, int voterId, int call)
    {
        var voter = session.GetObjectByKey<AssemblyVoter>(voterId, true);
        // This returns quietly when the voter is missing or was not marked at this call.
        if (voter?.PresentAt(call) == null) return;

        voter.SetPresent(call, null);
        voter.Save();

        if (session is UnitOfWork uow) uow.CommitChanges();
    }

    // ------------------------------------------------------- the current book

    /// <summary>
    /// How call N is shaping up, based on the roll as it stands.
    /// </summary>
    public static AssemblyAttendance Attendance(Session session, int assemblyId, int call)
    {
        var assembly = session.GetObjectByKey<GeneralAssembly>(assemblyId, true);
        // A missing assembly yields an attendance with every count at zero and no quorum.
        if (assembly == null) return new AssemblyAttendance(call, 0, 0, 0, null, 0);

        var inAssembly = CriteriaOperator.Parse("[GeneralAssemblyId] = ?", assembly);
        var count = CriteriaOperator.Parse("Count()");
        var canVote = Convert.ToInt32(session.Evaluate<AssemblyVoter>(
            count, CriteriaOperator.And(inAssembly, CriteriaOperator.Parse("[CanVote] = True"))) ?? 0);
        var mayNot = Convert.ToInt32(session.Evaluate<AssemblyVoter>(
            count, CriteriaOperator.And(inAssembly, CriteriaOperator.Parse("[CanVote] = False"))) ?? 0);
        var present = CountPresent(session, assemblyId, call);
        // The required number comes from the voters only. Members who may not vote count neither
        // toward it nor against it.
        var quorum = assembly.QuorumOf(call);

        return new AssemblyAttendance(call,
                                      canVote,
                                      mayNot,
                                      present,
                                      quorum,
                                      GeneralAssembly.Required(canVote, quorum));
    }

    private static int CountPresent(Session session, int assemblyId, int? call = null)
    {
        var condition = call is { } c
            ? "[" + AssemblyVoter.PresentProperty(c) + "] Is Not Null"
            : string.Join(" Or ", Enumerable.Range(1, 3)
                                           .Select(n => "[" + AssemblyVoter.PresentProperty(n) + "] Is Not Null"));

        var criteria = CriteriaOperator.Parse("[GeneralAssemblyId.GeneralAssemblyId] = ? And (" + condition + ")", assemblyId);

        return Convert.ToInt32(session.Evaluate<AssemblyVoter>(CriteriaOperator.Parse("Count()"), criteria) ?? 0);
    }

    public sealed record Entry(int MemberId, string LastName, string FirstName, string FatherName, decimal Owed, bool NewMember)
    {
        /// <summary>
        /// This is the same rule Recheck applies: no debt left, and not a new member.
        /// </summary>
        public bool CanVote => Owed <= 0m && !NewMember;
        public int Section { get; set; } = 1;
    }
}
