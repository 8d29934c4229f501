using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;

namespace MelsaTor.Core.Services;

/// <summary>Deadlines the board must keep in mind: current board terms ending within <see cref="TermWarningDays"/> days
/// (or already ended), the filings still to do, and an ordinary General Assembly when the last one is a year old
/// and none is scheduled.</summary>
public static class ClubDeadlines
{
    /// <summary>
    /// A current term whose end date falls within this many days, or has already passed, gives a
    /// deadline.
    /// </summary>
    public const int TermWarningDays = 120;

    public static List<Deadline> Of(Session session, DateTime today)
    {
        var deadlines = new List<Deadline>();
        var day = today.Date;

        // Terms without an end date never give a deadline.
        foreach (var term in new XPCollection<BoardTerm>(session, BoardTerm.CurrentCriteria))
            if (term.TermEnds is { } ends && ends.Date <= day.AddDays(TermWarningDays))
                deadlines.Add(new Deadline(ends.Date, string.Format(ends.Date < day ? Localization.Generic.DeadlineTermEnded : Localization.Generic.DeadlineTermEnds, term.Body, ends), ends.Date < day));

        // Every filing still to do is listed, including those with no due date, which sort after
        // dated ones.
        foreach (var filing in new XPCollection<BoardFiling>(session, BoardFiling.ToDoCriteria))
            deadlines.Add(new Deadline(filing.DueDate?.Date, string.Format(Localization.Generic.DeadlineFiling, filing.Name, filing.BoardTermId?.Body), filing.IsOverdue(day)));

        // Only an assembly strictly before today counts as the last one, and one on or after today
        // counts as scheduled; an assembly today is therefore scheduled, not last.
        var ordinary = DevExpress.Data.Filtering.CriteriaOperator.Parse("[Kind] = ?", GeneralAssemblyKind.Ordinary);
        // the ordinary assembly, at least one every 12 months
        if (session.Evaluate<GeneralAssembly>(DevExpress.Data.Filtering.CriteriaOperator.Parse("Max([FirstCall])"),
                                              DevExpress.Data.Filtering.CriteriaOperator.And(ordinary, DevExpress.Data.Filtering.CriteriaOperator.Parse("[FirstCall] < ?", day))) is DateTime last
            && last.Date.AddYears(1) <= day
            && session.FindObject<GeneralAssembly>(DevExpress.Data.Filtering.CriteriaOperator.And(ordinary, DevExpress.Data.Filtering.CriteriaOperator.Parse("[FirstCall] >= ?", day))) is null)
            deadlines.Add(new Deadline(last.Date.AddYears(1), string.Format(Localization.Generic.DeadlineOrdinaryAssembly, last), true));

        // Late deadlines first, then dated before undated, then by date. For example, an ended
        // term comes before a filing due tomorrow.
        return deadlines.OrderByDescending(d => d.Late).ThenBy(d => !d.Date.HasValue).ThenBy(d => d.Date).ToList();
    }

    public sealed record Deadline(DateTime? Date, string Text, bool Late);
}
