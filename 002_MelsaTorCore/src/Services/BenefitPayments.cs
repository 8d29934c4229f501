using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Benefits;
using Transaction = MelsaTor.Core.Entities.Accounting.Transaction;

namespace MelsaTor.Core.Services;

/// <summary>
///  Paying benefits, one by one, and handing the pay-out over once done. Both are here so a
///  test reaches them, and so the windows in the host answer with the same numbers the
///  tests pin down.
/// </summary>
public static class BenefitPayments
{
    /// <summary>
    ///  Posts a cash out for every approved, unpaid benefit in money among <paramref name="benefitIds"/>:
    ///  the kind’s own account, against the member. Commits when the session is a unit of work.
    /// </summary>
    /// <returns>How many benefits were paid, and the total paid out.</returns>
    public static (int Paid, decimal Total) Pay(Session session, IEnumerable<int> benefitIds,
        DateTime date, int? bankId)
    {
        // With no bank id the cash out is posted without a bank.
        var bank = bankId == null ? null : session.GetObjectByKey<Bank>(bankId.Value);
        var paid = 0;
        var total = 0m;
        foreach (var id in benefitIds.Distinct())
        {
            var benefit = session.GetObjectByKey<Benefit>(id, true);
            // A benefit already paid is skipped, so passing the same ids again never pays twice.
            if (benefit == null || benefit.IsPaid) continue;
            if (benefit.Status != BenefitStatus.Approved) continue;
            // a benefit in kind is handed over, not paid
            if (benefit.BenefitKindId?.InKind == true) continue;

            var transaction = new Transaction(session)
            {
                TransactionType = TransactionType.CashOut,
                TransactorId = benefit.TransactorId,
                AccountingCategoryId = benefit.BenefitKindId?.AccountingCategoryId,
                BankId = bank,
                Amount = benefit.Amount,
                TransactionDate = date,
                Notes = benefit.PaymentNotes
            };
            transaction.Save();
            benefit.TransactionId = transaction;
            benefit.Save();
            paid++;
            total += benefit.Amount;
        }
        // Everything is committed at once at the end; on a plain session the caller decides when
        // to save.
        if (session is UnitOfWork uow) uow.CommitChanges();
        return (paid, total);
    }

    /// <summary>
    ///  The hand-over: a gift approved and not yet handed over is given over on
    ///  <paramref name="date"/> and marked with it. A benefit in money has no hand-over and
    ///  is left alone; so is one already handed over, which keeps its own date.
    ///  Commits when the session is a unit of work.
    /// </summary>
    /// <returns>How many benefits were handed over.</returns>
    public static int HandOver(Session session, IEnumerable<int> benefitIds, DateTime date)
    {
        var handed = 0;
        foreach (var id in benefitIds.Distinct())
        {
            var benefit = session.GetObjectByKey<Benefit>(id, true);
            // One already handed over keeps its first date, so a repeat call changes nothing.
            if (benefit == null || benefit.HandedOver != null) continue;
            if (benefit.Status != BenefitStatus.Approved) continue;
            if (benefit.BenefitKindId?.InKind != true) continue;
            // Only the date part is kept, so a time given with the date is dropped.
            benefit.HandedOver = date.Date;
            benefit.Save();
            handed++;
        }
        if (session is UnitOfWork uow) uow.CommitChanges();
        return handed;
    }
}
