/*
 * MonthlyDues picks the due date for a month, counts the members registered on that day, and
 * creates one dues package per month. The package's CreateSubscriptions charges each of those
 * members. Suggest proposes the next package from the last one. A member's unallocated credit is
 * applied to the new installment.
 */
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class DuesTests : DbTest
{
    [Fact]
    public void MonthlyDuesForAMonthReachEveryMemberOfThatDayOnce()
    {
        using var s = Session();
        var active = NewMember(s, "Αλεξίου", "Νίκος", "1", new DateTime(2020, 1, 1));
        var left = NewMember(s, "Βασιλείου", "Άννα", "2", new DateTime(2020, 1, 1));
        left.UnRegisterDate = new DateTime(2025, 2, 1);
        NewMember(s, "Γεωργίου", "Κώστας", "3", new DateTime(2025, 6, 1));
        s.CommitChanges();

        // Day 31 in February is clamped to the month's last day, the 28th.
        var due = MonthlyDues.DateFor(new DateTime(2025, 2, 1), 31);
        var package = MonthlyDues.CreatePackage(s, due, 12.5m, "Φεβρουάριος");
        package.CreateSubscriptions();

        Assert.Equal(new DateTime(2025, 2, 28), due);
        // Only the active member counts: the other left before the due date, and the third joins
        // in June.
        Assert.Equal(1, MonthlyDues.CountMembers(s, due));
        Assert.Equal([(active.TransactorId, 12.5m, due)], package.Subscriptions.Select(x => (x.TransactorId.TransactorId, x.Amount, x.DateDue)));
        // A second package in the same month is refused with null, even for another day.
        Assert.Null(MonthlyDues.CreatePackage(s, new DateTime(2025, 2, 10), 12.5m, null));
        Assert.Equal([new DateTime(2025, 2, 1)], MonthlyDues.MonthsWithPackages(s));
        var (month, day, amount) = MonthlyDues.Suggest(s);
        // The day and the amount repeat those of the last package.
        Assert.Equal((28, 12.5m), (day, amount));
        // The month suggested is the one after the last package, unless today's month is later.
        Assert.Equal(month, DateTime.Today < new DateTime(2025, 7, 1) ? new DateTime(2025, 3, 1) : MonthlyDues.MonthOf(DateTime.Today));
    }

    [Fact]
    public void DuesPacketAppliesTheMembersUnallocatedCreditToTheNewInstallment()
    {
        using var s = Session();
        var member = NewMember(s, "Αλεξίου", "Νίκος", "1", new DateTime(2020, 1, 1));
        member.CalculatePayment(20m, new DateTime(2025, 1, 10), null, s, keepUnallocated: true).Item1.ForEach(p => p.Save());
        s.CommitChanges();

        var package = MonthlyDues.CreatePackage(s, new DateTime(2025, 2, 28), 50m, "Φεβρουάριος");
        package.CreateSubscriptions();

        // The 20 of credit brings the 50 installment down to 30 and is used up.
        Assert.Equal((30m, 0m), (Assert.Single(package.Subscriptions).Remain, member.GetCredit()));
    }
}
