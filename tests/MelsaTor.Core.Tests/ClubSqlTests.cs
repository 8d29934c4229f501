/*
 * Each test builds rows through the entities and commits them, then calls a service whose SQL
 * reads and writes the store directly. CreateMissingArticles posts accounting articles for
 * payments that lack them. OnlineVouchers.Use marks a voucher used and joins it to the store's
 * packet. PayrollDebtExport.Load lists the debts of members with a given payment type.
 */
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Customers;
using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

/// <summary>Jobs that run the club database's own T-SQL: batches and stored procedures.</summary>
public class ClubSqlTests : DbTest
{
    [Fact]
    public void MissingArticlesArePostedOnceForEachPayment()
    {
        using var s = Session();
        var member = NewMember(s, "Παπαδόπουλος", "Γιώργος", "101");
        Debt(s, member, 30m, new DateTime(2025, 1, 1));
        Debt(s, member, 20m, new DateTime(2025, 2, 1));
        s.CommitChanges();
        foreach (var day in new[] { 3, 4 })
        {
            // A payment of 30 on the 3rd covers the January debt, and one of 20 on the 4th covers
            // February.
            var (payments, links, _) = member.CalculatePayment(day == 3 ? 30m : 20m, new DateTime(2025, 2, day), null, s);
            payments.ForEach(p => p.Save());
            links.ForEach(l => l.Save());
        }
        s.CommitChanges();
        // as a legacy import leaves them: payments without articles
        s.ExecuteNonQuery("DELETE FROM [tblAccountingArticleLine]; UPDATE [tblTransaction] SET [AccountingArticleId] = NULL; DELETE FROM [tblAccountingArticle]");

        // Each count is 2, one for each payment. A second run finds nothing left to post.
        Assert.Equal((2, 2), AccountingPosting.CreateMissingArticles(s));
        Assert.Equal((0, 0), AccountingPosting.CreateMissingArticles(s));
        var articles = new XPCollection<AccountingArticle>(s).OrderBy(a => a.ArticleNo).ToList();
        // Articles are numbered from 1 in payment order, and each balances debit against credit at
        // the payment's amount.
        Assert.Equal([(1, 30m, 30m), (2, 20m, 20m)], articles.Select(a => (a.ArticleNo, a.TotalDebit, a.TotalCredit)));
    }

    [Fact]
    public void VoucherUsedOnlineJoinsTheStoresPacketOnce()
    {
        using var s = Session();
        var store = new Transactor(s) { Name = "Κατάστημα" };
        store.Save();
        new MemberVoucherInstallmentDefinition(s) { MinAmount = 1m, MaxAmount = 500m, Installments = 2 }.Save();
        var voucher = new Voucher(s) { TransactorId = NewMember(s, "Ιωάννου", "Μαρία", "7"), AmountIssued = 100m, Status = VoucherStatus.Issued };
        voucher.Save();
        s.CommitChanges();

        var used = OnlineVouchers.Use(s, voucher.VoucherId, store.TransactorId, 80m, "Τ-15", DateTime.Today);
        // The same call repeated reports AlreadyUsed instead of joining the packet again.
        var again = OnlineVouchers.Use(s, voucher.VoucherId, store.TransactorId, 80m, "Τ-15", DateTime.Today);

        // The first packet gets registration code 1. MaxAmount reports the 100 issued, not the 80
        // used.
        Assert.Equal((OnlineVoucherResult.Used, 1, 100m), (used.Result, used.PacketRegCode, used.MaxAmount));
        Assert.Equal(OnlineVoucherResult.AlreadyUsed, again.Result);
        // The service changed the voucher through SQL, so the session's copy must be reloaded
        // before it is read.
        s.Reload(voucher);
        Assert.Equal((VoucherStatus.Used, 80m, used.VoucherPacketId), (voucher.Status, voucher.AmountUsed, voucher.VoucherPacketId?.VoucherPacketId));
    }

    [Fact]
    public void PayrollExportTakesTheDebtsOfMembersPaidThroughThePayroll()
    {
        using var s = Session();
        var payroll = new PaymentType(s) { Name = "Μισθοδοσία" };
        payroll.Save();
        foreach (var (name, owed) in new[] { ("Αλεξίου", 50m), ("Βλάχου", 25m), ("Γεωργίου", 10m) })
        {
            var member = NewMember(s, name, "Νίκος", name);
            // The third member has no payment type and so stays out of the export.
            member.PaymentTypeId = name == "Γεωργίου" ? null : payroll;
            member.PayrollCode = name;
            Debt(s, member, owed, new DateTime(2025, 1, 1));
        }
        s.CommitChanges();

        // A cut-off at the end of January takes in the January debts.
        var debts = PayrollDebtExport.Load(s, new DateTime(2025, 1, 31), payroll.PaymentTypeId);

        Assert.Equal([("Αλεξίου", 50m), ("Βλάχου", 25m)], debts.Select(d => (d.LastName, d.Amount)));
    }
}
