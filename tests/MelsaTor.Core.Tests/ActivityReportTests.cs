/*
 * Checks that the activity report counts every benefit given in the year, whether it was handed
 * over in kind with no transaction or paid through a cash-out transaction, and that both land in
 * one entry.
 */
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class ActivityReportTests : DbTest
{
    [Fact]
    public void BenefitHandedOverWithoutTransactionCountsAsGiven()
    {
        using var s = Session();
        var member = NewMember(s, "Αλεξίου", "Μαρία", "1");
        // Handed over on a date but linked to no transaction, so only the HandedOver date marks it
        // as given.
        var inKind = new Benefit(s) { TransactorId = member, ApplicationDate = new DateTime(2025, 2, 1), Amount = 30m, HandedOver = new DateTime(2025, 3, 1) };
        inKind.Approve();
        inKind.Save();
        var paid = new Benefit(s) { TransactorId = member, ApplicationDate = new DateTime(2025, 2, 1), Amount = 50m,
            TransactionId = new Transaction(s) { TransactionType = TransactionType.CashOut, Amount = 50m, TransactionDate = new DateTime(2025, 4, 1) } };
        paid.Approve();
        paid.Save();
        s.CommitChanges();

        // One entry is expected, holding both benefits: count 2 and amount 30 plus 50, which is
        // 80.
        var given = Assert.Single(ActivityReport.Collect(s, new DateTime(2025, 1, 1), new DateTime(2025, 12, 31)).Benefits);

        Assert.Equal(2, given.Count);
        Assert.Equal(80m, given.Amount);
    }
}
