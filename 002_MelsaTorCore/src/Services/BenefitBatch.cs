/*
 * Builds the list of members, or members' children, who could receive one benefit kind on a given
 * day, and then makes benefit rows for the ones picked from that list. Candidates reads active
 * members through MembersOn, their children through ChildrenOf and rows already made through
 * Existing. It skips anyone already covered, attaches joining-date and dues warnings, and sorts
 * the result by name. Create takes the picked Candidate objects back and makes one Benefit per
 * row, approving each at once when asked. It commits when the session is a UnitOfWork.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Transactors;
using BenefitTexts = MelsaTor.Core.Localization.Entities.Benefits.Benefit;
using MelsaTor.Core.Objects.Exceptions;

namespace MelsaTor.Core.Services;

public static class BenefitBatch
{
    /// <summary>
    /// Throws BenefitException when the kind id is unknown; the returned Year comes from the kind
    /// for the day's calendar year.
    /// </summary>
    public static Result Candidates(Session session, Int32 kindId, DateTime day)
    {
        var kind = session.GetObjectByKey<BenefitKind>(kindId) ??
                   throw new BenefitException(BenefitTexts.KindNotFound);
        // Dropping the time keeps the AddMonths cutoffs and the joining-date comparison at
        // midnight.
        day = day.Date;

        var members = MembersOn(session, day);
        // Dues are checked only for kinds with DuesPaid, and a negative GraceMonths counts as 0.
        // For example, a day of 2024-05-15 with 3 grace months asks for dues owed as of
        // 2024-02-15.
        var owed = kind.DuesPaid
            ? AssemblyRoll.OwedDues(session, day.AddMonths(-Math.Max(kind.GraceMonths, 0)), null)
            : new Dictionary<Int32, Decimal>();
        // The same grace date is kept so the dues warning can show it.
        var cutoff = day.AddMonths(-Math.Max(kind.GraceMonths, 0));

        List<String> RulesOf(MemberRow member)
        {
            var list = new List<String>();
            // Warns when the member joined too recently. With MinimumMonths 6 and a day of
            // 2024-05-15, a join date of 2024-01-01 is later than 2023-11-15, so the warning is
            // added.
            if (kind.MinimumMonths > 0 && member.Joined > day.AddMonths(-kind.MinimumMonths))
                list.Add(String.Format(BenefitTexts.CheckMonths, member.Joined, kind.MinimumMonths, day));

            // Members missing from the dues map count as owing 0; only a positive debt warns.
            var debt = owed.GetValueOrDefault(member.Id);
            if (debt > 0)
                list.Add(String.Format(BenefitTexts.CheckDues, debt, cutoff));
            return list;
        }

        // Pairs of member and child that already have a row for this kind.
        var existing = Existing(session, kind, day.Year);
        var candidates = new List<Candidate>();
        var alreadyHave = 0;

        if (!kind.ForChild)
        {
            foreach (var member in members.Values)
            {
                // Member kinds look up a null child, which matches Existing dropping the child id
                // for such kinds.
                if (existing.Contains((member.Id, null)))
                {
                    alreadyHave += 1;
                    continue;
                }

                var rules = RulesOf(member);
                // A kind without an Amount offers 0.
                var amount = kind.Amount ?? 0m;
                candidates.Add(new Candidate
                {
                    MemberId = member.Id,
                    LastName = member.LastName,
                    FirstName = member.FirstName,
                    RegCode = member.RegCode,
                    Amount = amount,
                    Gives = $"{amount:N2} €",
                    Warnings = rules,
                    Suggested = rules.Count == 0
                });
            }
        }
        else
        {
            // When the kind has age bands, a child's band decides both eligibility and amount.
            var limitByBand = kind.HasBands;
            foreach (var child in ChildrenOf(session, members.Keys))
            {
                // The lookup always finds the parent, because ChildrenOf keeps only children of
                // the members loaded here.
                var member = members[child.ParentId];
                var age = BenefitKind.AgeIn(child.BornOn, day.Year);
                var band = kind.BandFor(age);

                // A child with a known birth date who fits no band is left out entirely and is not
                // counted in alreadyHave. A child with no birth date stays on the list with a
                // warning.
                if (limitByBand && child.BornOn is not null && band is null)
                    continue;

                if (existing.Contains((member.Id, child.Id)))
                {
                    alreadyHave += 1;
                    continue;
                }

                var rules = RulesOf(member);
                if (limitByBand && child.BornOn is null)
                    rules.Add(BenefitTexts.CheckNoBirthDate);

                // The band amount comes first. If there is no band, the amount is 0 when the kind
                // has bands (the child without a birth date), and otherwise the kind's Amount or
                // 0.
                var amount = band?.Amount ?? (limitByBand ? 0m : kind.Amount ?? 0m);
                // For in-kind gifts the band's trimmed gift text replaces the money text.
                // Suggested is true only for banded kinds, so children of kinds without bands are
                // never pre-ticked.
                candidates.Add(new Candidate
                {
                    MemberId = member.Id,
                    LastName = member.LastName,
                    FirstName = member.FirstName,
                    RegCode = member.RegCode,
                    ChildId = child.Id,
                    Child = child.Name,
                    BornOn = child.BornOn,
                    Age = age,
                    Amount = amount,
                    Gives = kind.InKind && !String.IsNullOrWhiteSpace(band?.Gift)
                        ? band.Gift.Trim()
                        : limitByBand && band is null ? String.Empty : $"{amount:N2} €",
                    Warnings = rules,
                    Suggested = limitByBand && rules.Count == 0
                });
            }
        }

        // Sorts by last name, first name, member id, then child name, with a null child name
        // compared as empty.
        candidates.Sort((a, b) =>
        {
            var byName = AssemblyRoll.NameOrder.Compare(a.LastName, b.LastName);
            if (byName == 0)
                byName = AssemblyRoll.NameOrder.Compare(a.FirstName, b.FirstName);
            if (byName == 0)
                byName = a.MemberId.CompareTo(b.MemberId);
            return byName == 0
                ? AssemblyRoll.NameOrder.Compare(a.Child ?? String.Empty, b.Child ?? String.Empty)
                : byName;
        });

        return new Result(candidates, alreadyHave, kind.YearOf(day.Year));
    }

    /// <summary>Make the rows they marked, with <paramref name="day"/> as the
    /// event date. <paramref name="approve"/> approves each row at once with
    /// the given decision; otherwise the rows wait as applications.</summary>
    public static Int32 Create(Session session, Int32 kindId, IEnumerable<Candidate> chosen, DateTime day,
        Boolean approve, String? decision)
    {
        // The kind is looked up again; the candidates carry only ids.
        var kind = session.GetObjectByKey<BenefitKind>(kindId) ??
                   throw new BenefitException(BenefitTexts.KindNotFound);
        // Materialised once so the input is enumerated a single time and its count can be
        // returned.
        var list = chosen.ToList();

        // Load the members and children in one go and keep them alive until
        // the rows are made, so they are not fetched one at a time.
        var loadedMembers = session.GetObjectsByKey(session.GetClassInfo<Member>(),
            list.Select(c => c.MemberId).Distinct().ToList(), false);
        var loadedChildren = session.GetObjectsByKey(session.GetClassInfo<Child>(),
            list.Where(c => c.ChildId is not null).Select(c => c.ChildId!.Value).Distinct().ToList(), false);

        // The board meeting item is found once, only when approving, and is shared by every row.
        var minute = approve ? BoardMeetingItem.Find(session, decision) : null;

        foreach (var row in list)
        {
            // ApplicationDate is today while EventDate is the chosen day. The amount is taken from
            // the candidate as given, not worked out again.
            var born = new Benefit(session)
            {
                BenefitKindId = kind,
                TransactorId = session.GetObjectByKey<Member>(row.MemberId),
                ChildId = row.ChildId is { } childId ? session.GetObjectByKey<Child>(childId) : null,
                ApplicationDate = DateTime.Today,
                EventDate = day.Date,
                Amount = row.Amount
            };

            // Each row is approved with the same decision and minute.
            if (approve)
                born.Approve(decision!, minute);

            born.Save();
        }

        // A UnitOfWork keeps the saved rows until this commit.
        if (session is UnitOfWork uow)
            uow.CommitChanges();

        GC.KeepAlive(loadedMembers);
        GC.KeepAlive(loadedChildren);

        // The count of rows passed in, which equals the number of Benefit rows made.
        return list.Count;
    }

    /// <summary>Who may stand on the list on <paramref name="day"/> — the
    /// members active on that day.</summary>
    private static Dictionary<Int32, MemberRow> MembersOn(Session session, DateTime day)
    {
        // Only members active on the day are read.
        var view = new XPView(session, typeof(Member))
        {
            Criteria = Member.GetActiveMemberCriteria(day)
        };
        // The order of properties matters, because each record is read by index 0 to 4.
        foreach (var property in new[]
                 {
                     nameof(Member.TransactorId), nameof(Member.LastName), nameof(Member.FirstName),
                     nameof(Member.RegCode), nameof(Member.RegisterDate)
                 })
            view.AddProperty(property);

        // Earlier membership periods, used by JoinedFor to work out the join date.
        var earlier = MembershipPeriod.Load(session);

        // ToDictionary throws if the view returns the same member id twice.
        return view.Cast<ViewRecord>()
            .Select(r =>
            {
                var id = Convert.ToInt32(r[0]);
                // Missing names and codes become empty. A missing join date falls back to the day
                // itself, so any positive MinimumMonths then raises the too-recent warning.
                return new MemberRow(id, r[1] as String ?? String.Empty, r[2] as String ?? String.Empty,
                    r[3] as String ?? String.Empty,
                    Member.JoinedFor(r[4] as DateTime?, earlier[id], day) ?? day.Date);
            })
            .ToDictionary(m => m.Id);
    }

    /// <summary>The children held for <paramref name="members"/>.</summary>
    private static List<ChildRow> ChildrenOf(Session session, ICollection<Int32> members)
    {
        // Every child with a parent is read; the match against members happens in memory below.
        var view = new XPView(session, typeof(Child))
        {
            Criteria = CriteriaOperator.Parse("[ParentId] Is Not Null")
        };
        // Added first, so index 0 is the parent id, followed by the child id, first name, last
        // name and birth date.
        view.AddProperty("Parent", "[ParentId.TransactorId]");
        foreach (var property in new[]
                 {
                     nameof(Child.TransactorId), nameof(Child.FirstName), nameof(Child.LastName),
                     nameof(Child.DateOfBirth)
                 })
            view.AddProperty(property);

        // The name is built as last name then first name, trimmed when one part is missing.
        return view.Cast<ViewRecord>()
            .Select(r => new ChildRow(Convert.ToInt32(r[1]), Convert.ToInt32(r[0]),
                $"{r[3]} {r[2]}".Trim(), r[4] as DateTime?))
            .Where(c => members.Contains(c.ParentId))
            .ToList();
    }

    /// <summary>Applications already made for the kind — this year, or ever
    /// for kinds given once — keyed by member and child, in any state but
    /// Rejected.</summary>
    private static HashSet<(Int32, Int32?)> Existing(Session session, BenefitKind kind, Int32 year)
    {
        // Rejected rows do not block a new application.
        var view = new XPView(session, typeof(Benefit))
        {
            Criteria = CriteriaOperator.Parse("[BenefitKindId] = ? And [Status] <> ?", kind,
                BenefitStatus.Rejected)
        };
        view.AddProperty("Member", "[TransactorId.TransactorId]");
        view.AddProperty("Child", "[ChildId.TransactorId]");
        // When EventDate is null, the application date decides the year.
        view.AddProperty("Day", "Iif(IsNull([EventDate]), [ApplicationDate], [EventDate])");

        // Kinds limited to Once count rows from any year. Otherwise the row's day must fall in the
        // given year, and rows with no day are dropped. The child id is kept only for child kinds.
        return view.Cast<ViewRecord>()
            .Where(r => kind.Limit == BenefitLimit.Once || r[2] is DateTime day && day.Year == year)
            .Select(r => (Convert.ToInt32(r[0]),
                kind.ForChild && r[1] is not null ? (Int32?)Convert.ToInt32(r[1]) : null))
            .ToHashSet();
    }

    /// <summary>
    /// AlreadyHave counts the people skipped because a row already exists.
    /// </summary>
    public sealed record Result(List<Candidate> Candidates, Int32 AlreadyHave, BenefitYear Year);

    /// <summary>One member, or one member's child, who stands to get the
    /// kind; <see cref="Warnings"/> says what is in the way.</summary>
    public sealed class Candidate
    {
        public Int32 MemberId { get; init; }
        /// <summary>
        /// These strings are always filled by Candidates, with empty text used for missing values.
        /// </summary>
        public String LastName { get; init; } = null!;
        public String FirstName { get; init; } = null!;
        public String RegCode { get; init; } = null!;
        /// <summary>Set when the candidate is a child.</summary>
        public Int32? ChildId { get; init; }
        public String? Child { get; init; }
        public DateTime? BornOn { get; init; }
        public Int32? Age { get; init; }
        /// <summary>
        /// For child kinds with bands, this comes from the band and is 0 when no band applies.
        /// </summary>
        public Decimal Amount { get; init; }
        /// <summary>
        /// Display text for what is given: a money amount, a gift description, or empty.
        /// </summary>
        public String Gives { get; init; } = null!;
        public List<String> Warnings { get; init; } = [];
        /// <summary>
        /// Empty when there are no warnings.
        /// </summary>
        public String WarningText => String.Join(" ", Warnings);
        /// <summary>Ticked when nothing is in the way.</summary>
        public Boolean Suggested { get; init; }
        /// <summary>
        /// Trimmed, so a missing first or last name leaves no stray space.
        /// </summary>
        public String Member => (LastName + " " + FirstName).Trim();
    }

    /// <summary>
    /// Joined is the date used for the minimum-months check.
    /// </summary>
    private sealed record MemberRow(Int32 Id, String LastName, String FirstName, String RegCode, DateTime Joined);

    /// <summary>
    /// BornOn is null when the child's date of birth is not recorded.
    /// </summary>
    private sealed record ChildRow(Int32 Id, Int32 ParentId, String Name, DateTime? BornOn);
}
