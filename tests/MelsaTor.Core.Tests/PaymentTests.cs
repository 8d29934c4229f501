/*
 * Member.CalculatePayment builds payment transactions and the links that allocate them to open
 * installments. The tests save both and commit before reading balances. Receipt.ForTransaction
 * builds and numbers receipts. InstallmentTransaction.Import books payroll files, skipping
 * payments already recorded.
 */
using System.Data;
using DevExpress.Xpo;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class PaymentTests : DbTest
{
    [Fact]
    public void PaymentIsAllocatedToOpenInstallmentsOldestFirst()
    {
        using var s = Session();
        var member = NewMember(s, "Παπαδόπουλος", "Γιώργος", "101");
        // The March debt is created first, so the allocation order must come from the due dates.
        var march = Debt(s, member, 50m, new DateTime(2025, 3, 1));
        var january = Debt(s, member, 30m, new DateTime(2025, 1, 1));
        s.CommitChanges();

        // 60 pays January's 30 in full and 30 of March's 50, leaving 20 open.
        var (payments, links, errors) = member.CalculatePayment(60m, new DateTime(2025, 4, 2), "Α-17", s);
        payments.ForEach(p => p.Save());
        links.ForEach(l => l.Save());
        s.CommitChanges();

        Assert.Empty(errors);
        Assert.Equal([(january.InstallmentId, 30m), (march.InstallmentId, 30m)], links.Select(l => (l.InstallmentId.InstallmentId, l.AllocatedAmount)));
        Assert.Equal((0m, 20m), (january.Remain, march.Remain));
        Assert.Equal(20m, member.GetUnpaidDebts(new DateTime(2025, 12, 31)));
    }

    [Fact]
    public void PaymentAboveTheDebtIsRefusedUnlessTheCreditIsKept()
    {
        using var s = Session();
        var member = NewMember(s, "Ιωάννου", "Μαρία", "102");
        Debt(s, member, 30m, new DateTime(2025, 1, 1));
        s.CommitChanges();

        // Without keepUnallocated, paying 50 against a 30 debt is refused whole: no transactions,
        // no links, one error naming the amount.
        var refused = member.CalculatePayment(50m, new DateTime(2025, 2, 1), null, s);
        var kept = member.CalculatePayment(50m, new DateTime(2025, 2, 1), null, s, keepUnallocated: true);

        Assert.Equal((0, 0), (refused.Item1.Count, refused.Item2.Count));
        Assert.Contains("50", Assert.Single(refused.errors));
        // With keepUnallocated, 30 goes to the debt and 20 becomes a separate transaction left as
        // credit, so there is only one link.
        Assert.Equal([30m, 20m], kept.Item1.Select(t => t.Amount));
        Assert.Single(kept.Item2);
    }

    [Fact]
    public void ReceiptIssuedTwiceKeepsItsNumberAndListsWhatWasPaid()
    {
        using var s = Session();
        var member = NewMember(s, "Παπαδόπουλος", "Γιώργος", "101");
        var january = Debt(s, member, 30m, new DateTime(2025, 1, 1));
        s.CommitChanges();
        // 45 pays January's 30 and leaves 15 as credit.
        var (payments, links, _) = member.CalculatePayment(45m, new DateTime(2025, 2, 3), null, s, keepUnallocated: true);
        payments.ForEach(p => p.Save());
        links.ForEach(l => l.Save());
        s.CommitChanges();

        var first = Receipt.ForTransaction(s, payments[0].TransactionId, issue: true);
        var again = Receipt.ForTransaction(s, payments[0].TransactionId, issue: true);
        Debt(s, member, 10m, new DateTime(2025, 3, 1));
        var (next, nextLinks, _) = member.CalculatePayment(10m, new DateTime(2025, 3, 3), null, s);
        next.ForEach(p => p.Save());
        nextLinks.ForEach(l => l.Save());
        s.CommitChanges();

        Assert.Equal(45m, first.Total);
        Assert.Equal("Παπαδόπουλος Γιώργος", first.MemberName);
        // The installment line carries the debt's header and due date. The credit line has no due
        // date, yet it still gets a description.
        Assert.Equal([(january.BaseHeader, (DateTime?)new DateTime(2025, 1, 1), 30m), (null, null, 15m)],
            first.Lines.Select(l => (l.DueDate == null ? null : l.Description, l.DueDate, l.Amount)));
        Assert.False(string.IsNullOrEmpty(first.Lines[1].Description));
        // Issuing a second time keeps number 1, and the next payment's receipt gets 2.
        Assert.Equal(("1", "1"), (first.Number, again.Number));
        Assert.Equal("2", Receipt.ForTransaction(s, next[0].TransactionId, issue: true).Number);
        Assert.Empty(Reported);
    }

    [Fact]
    public void PayrollImportSkipsAPaymentRecordedThatDayAtAnHour()
    {
        using var s = Session();
        var member = NewMember(s, "Παπαδόπουλος", "Γιώργος", "101");
        member.PayrollCode = "555";
        Debt(s, member, 50m, new DateTime(2025, 1, 1));
        s.CommitChanges();
        // The payment is recorded at 10:30, while the file row below carries the same day at
        // midnight with the same code, amount and invoice.
        var (payments, links, _) = member.CalculatePayment(20m, new DateTime(2025, 2, 3, 10, 30, 0), "Α-1", s);
        payments.ForEach(p => p.Save());
        links.ForEach(l => l.Save());
        s.CommitChanges();

        var file = new DataTable();
        file.Columns.Add("Code");
        file.Columns.Add("Amount", typeof(decimal));
        file.Columns.Add("Date", typeof(DateTime));
        file.Columns.Add("Invoice");
        file.Rows.Add("555", 20m, new DateTime(2025, 2, 3), "Α-1");
        InstallmentTransaction.Import(file, "Code", "Amount", "Date", "Invoice", null);

        // A fresh session counts committed rows. The import added nothing beside the payment
        // already recorded.
        Assert.Single(new XPCollection<Transaction>(Session()));
    }
}
