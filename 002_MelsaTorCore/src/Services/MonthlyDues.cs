using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
namespace MelsaTor.Core.Services;

/// <summary>
/// Keeps a membership fee going into the month after a package falls due.
/// </summary>
/// <remarks>
/// Suggests the next month's package from the latest one, and creates at most one package per month.
/// </remarks>
public static class MonthlyDues
{
  /// <remarks>
  /// The month after the latest package, with the day and amount carried over from it; when that month lies more
  /// than three months before the current one, the current month instead. Without any package, the current month
  /// on its first day with no amount.
  /// </remarks>
  public static (DateTime Month, int DueDay, decimal Amount) Suggest(Session session)
  {
    var current = MonthOf(DateTime.Today);

    // Only the newest package by due date is fetched, not the whole collection.
    var latest = new XPCollection<SubscriptionBatch>(session, null,
      new SortProperty(nameof(SubscriptionBatch.DateDue), DevExpress.Xpo.DB.SortingDirection.Descending))
    { TopReturnedObjects = 1 }.FirstOrDefault();
    if (latest is null)
      return (current, 1, 0m);

    var next = MonthOf(latest.DateDue).AddMonths(1);
    // With a latest package in January and today in June, February is before March, so June is
    // suggested instead. The day is carried over as it was and is clamped later in DateFor.
    return (next < current.AddMonths(-3) ? current : next, latest.DateDue.Day, latest.Amount);
  }

  /// <summary>The first of the month, which is what a package's due date is compared against.</summary>
  public static DateTime MonthOf(DateTime date) => new(date.Year, date.Month, 1);

  /// <remarks>Clamped: the fee is sent on a stored day, and February has no 31st.</remarks>
  public static DateTime DateFor(DateTime month, int day) => new(month.Year, month.Month, Math.Clamp(day, 1, DateTime.DaysInMonth(month.Year, month.Month)));

  public static SubscriptionBatch? FindPackage(Session session, DateTime month)
  {
    var from = MonthOf(month);
    // This covers the whole month as a half-open range, so a package due on any day of it counts
    // as the same month.
    return new XPCollection<SubscriptionBatch>(session,
      CriteriaOperator.Parse("[DateDue] >= ? AND [DateDue] < ?", from, from.AddMonths(1))).FirstOrDefault();
  }

  /// <summary>
  /// Every month that already has a package, for marking the strip.
  ///
  /// Projected to the one column, as <see cref="CountMembers"/> is counted in SQL, rather than loading every package.
  /// </summary>
  public static HashSet<DateTime> MonthsWithPackages(Session session)
  {
    var view = new XPView(session, typeof(SubscriptionBatch));
    view.AddProperty(nameof(SubscriptionBatch.DateDue));
    // Each due date is reduced to its first of the month, so the result can be compared with
    // MonthOf values.
    return [.. view.Cast<ViewRecord>().Select(record => MonthOf((DateTime)record[nameof(SubscriptionBatch.DateDue)]))];
  }

  /// <remarks>
  /// How many members that package is about: active on the day it falls due.
  ///
  /// Evaluated rather than enumerated: XPO counts it in SQL.
  /// </remarks>
  public static int CountMembers(Session session, DateTime dateDue)
    => Convert.ToInt32(session.Evaluate<Member>(CriteriaOperator.Parse("Count()"), Member.GetActiveMemberCriteria(dateDue)) ?? 0);

  /// <remarks>
  /// One package per month: returns null when the month already has one.
  /// </remarks>
  public static SubscriptionBatch? CreatePackage(UnitOfWork session, DateTime dateDue, decimal amount, string? notes)
  {
    // The one-per-month check runs in this unit of work only and is not enforced in the database.
    if (FindPackage(session, dateDue) is not null)
      return null;

    var package = new SubscriptionBatch(session) { DateDue = dateDue, Amount = amount, Notes = notes };
    package.Save();
    // This commits the caller's whole unit of work, including any other changes pending in it.
    session.CommitChanges();
    return package;
  }
}
