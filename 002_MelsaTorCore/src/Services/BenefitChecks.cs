using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Benefits;

namespace MelsaTor.Core.Services;

/// <summary>What a benefit has to pass before it is paid, and the words it answers in when it does not.</summary>
public static class BenefitChecks
{
    /// <summary>
    ///  The conditions a member has not met, in words, one per condition; empty when they have,
    ///  and empty as well for a benefit that has no kind or no member yet.
    /// </summary>
    public static List<string> Of(Benefit benefit, DateTime? today = null)
    {
        var messages = new List<string>();
        var kind = benefit?.BenefitKindId;
        var member = benefit?.TransactorId;
        // With no kind or no member no condition can be judged, so nothing is reported.
        if (kind == null || member == null) return messages;
        // Every date test below measures from this one day, so membership, dues and the yearly
        // limit all agree on when the benefit falls.
        var day = benefit!.Day;

        if (kind.Inactive)
            messages.Add(string.Format(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckKindInactive, kind.Name));
        if (benefit.Amount <= 0)
            messages.Add(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckNoAmount);

        // who the benefit is for, and whether they are allowed to have it
        if (kind.ForChild)
        {
            // Only the first failing check of the child is reported; a band is looked for only
            // once the child is theirs and has a birth date.
            if (benefit.ChildId == null) messages.Add(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckNoChild);
            else if (benefit.ChildId.ParentId != member)
                messages.Add(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckNotTheirChild);
            else if (kind.HasBands && benefit.ChildId.DateOfBirth == null)
                messages.Add(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckNoBirthDate);
            else if (kind.HasBands && kind.BandFor(benefit.ChildAge) == null)
                messages.Add(string.Format(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckNoBand,
                    benefit.ChildAge, day.Year));
        }

        // A period starting after the day less the minimum fails: with 6 months and a day of 15
        // March, membership must have begun on or before 15 September of the year before.
        var period = member.PeriodOn(day);
        if (period == null) messages.Add(string.Format(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckNotMember, day));
        else if (kind.MinimumMonths > 0 && period.Value.Item1.Date > day.AddMonths(-kind.MinimumMonths))
            messages.Add(string.Format(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckMonths,
                period.Value.Item1, kind.MinimumMonths, day));

        // A member not yet saved has no dues history to look up, so the dues check is skipped for
        // them.
        if (kind.DuesPaid && !member.IsNew())
        {
            // Dues are counted only up to the grace months before the day; a negative grace counts
            // as none.
            var due = day.AddMonths(-Math.Max(kind.GraceMonths, 0));
            var owed = AssemblyRoll.OwedDues(benefit.Session, due, new[] { member.TransactorId })
                .GetValueOrDefault(member.TransactorId);
            if (owed > 0)
                messages.Add(string.Format(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckDues, owed, due));
        }

        // the limit — against an applicant equal to this one the single limit would always
        // find itself, and saving one would block saving it
        var earlier = Earlier(benefit, kind);
        if (earlier != null)
            messages.Add(kind.Limit == BenefitLimit.OncePerYear
                ? string.Format(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckLimitYear, day.Year,
                    earlier.ApplicationDate, earlier.Status.GetEnumItemCaption())
                : string.Format(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckLimitOnce,
                    earlier.ApplicationDate, earlier.Status.GetEnumItemCaption()));

        // the kind's budget for the year — and only while this benefit puts something into it
        if (benefit.Status != BenefitStatus.Rejected)
        {
            // An approved benefit counts against the budget of the year it was decided; any other
            // is counted against the given or current day's year.
            var finished = (benefit.Status == BenefitStatus.Approved ? benefit.DecisionDate : null) ?? today ?? DateTime.Today;
            var year = finished.Year;
            var yearRow = kind.YearOf(year, benefit);
            // The shown remainder never goes below zero, even when the year is already over
            // budget.
            if (yearRow.Budget is { } envelope && yearRow.Approved + benefit.Amount > envelope)
                messages.Add(string.Format(MelsaTor.Core.Localization.Entities.Benefits.Benefit.CheckBudget, year,
                    envelope, Math.Max(envelope - yearRow.Approved, 0)));
        }
        return messages;
    }

    /// <summary>
    ///  An application of the same kind already in the books that would settle this one
    ///  being asked for: the same child for a child’s benefit, the same member for a person’s,
    ///  and the same year when the terms run by the year rather than once forever.
    /// </summary>
    private static Benefit? Earlier(Benefit benefit, BenefitKind kind)
    {
        // An unsaved kind can have no earlier benefits in the books, so no query is made.
        if (kind.Limit == BenefitLimit.None || kind.IsNew()) return null;
        // A child's benefit with no child yet has nothing to match against; the missing child is
        // reported on its own.
        if (kind.ForChild && benefit.ChildId == null) return null;
        CriteriaOperator filter = kind.ForChild
            ? CriteriaOperator.Parse("[ChildId] = ?", benefit.ChildId)
            : CriteriaOperator.Parse("[TransactorId] = ?", benefit.TransactorId);
        // Rejected applications never count toward the limit, and the id test keeps a saved
        // benefit from matching itself.
        filter = GroupOperator.And(
            CriteriaOperator.Parse("[BenefitKindId] = ? And [BenefitId] <> ? And [Status] <> ?",
                kind, benefit.BenefitId, BenefitStatus.Rejected),
            filter);
        if (kind.Limit == BenefitLimit.OncePerYear)
            filter = GroupOperator.And(filter, CriteriaOperator.Parse(
                "GetYear(Iif(IsNull([EventDate]), [ApplicationDate], [EventDate])) = ?", benefit.Day.Year));
        // the benefit itself, already in the session, is never its own earlier one
        return new XPCollection<Benefit>(benefit.Session, filter, new SortProperty(nameof(Benefit.ApplicationDate), DevExpress.Xpo.DB.SortingDirection.Ascending))
            .FirstOrDefault(b => !ReferenceEquals(b, benefit));
    }
}
