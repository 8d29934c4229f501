using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Functions;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization;

namespace MelsaTor.Core.Services;

/// <summary>One line of the receipt: what was paid, the day it fell due where there is one, and the amount. A
/// line that is not an instalment carries no day.</summary>
public sealed class ReceiptLine
{
    public String Description { get; init; }
    public DateTime? DueDate { get; init; }
    public Decimal Amount { get; init; }
}

/// <summary>
/// The data one receipt is printed from: the club to whom the money was paid, the member, the total in
/// figures and in words, and the lines of what the payment settled.
/// </summary>
public sealed class Receipt
{
    /// <summary>
    /// The window within which payments count as saved in one go, applied on both sides of the
    /// creation time.
    /// </summary>
    private static readonly TimeSpan SavedTogether = TimeSpan.FromSeconds(2);

    public List<ReceiptLine> Lines { get; init; } = new();
    public String Number { get; init; }
    public DateTime Date { get; init; }
    public String ClubName { get; init; }
    public String MemberName { get; init; }
    public String FatherName { get; init; }
    public String RegCode { get; init; }
    public String TaxNumber { get; init; }
    public String Address { get; init; }
    public Decimal Total { get; init; }
    public String TotalInWords { get; init; }
    public String Bank { get; init; }
    public String Notes { get; init; }

    /// <summary>The receipt of a payment, including every other payment of the same transactor, type and date
    /// that was saved together with it.</summary>
    public static Receipt ForTransaction(Session session, Int32 transactionId, Boolean issue = false)
    {
        var payment = session.GetObjectByKey<Transaction>(transactionId);
        if (payment == null)
        {
            return null;
        }

        // A payment with no transactor cannot be grouped, so it is printed alone.
        if (payment.TransactorId == null)
        {
            return ForTransactions(session, new[] { transactionId }, issue);
        }

        // Payments count as saved together when they were created within two seconds of this one.
        var sameMoment = CriteriaOperator.Parse("[TransactorId.TransactorId] = ? AND [TransactionType] = ? AND [TransactionDate] = ?", payment.TransactorId.TransactorId, payment.TransactionType, payment.TransactionDate);
        // Without a creation time, every payment of the same transactor, type and date is
        // included.
        if (payment.DateCreated is DateTime recorded)
        {
            sameMoment = CriteriaOperator.And(sameMoment, CriteriaOperator.Parse("[DateCreated] >= ? AND [DateCreated] <= ?", recorded - SavedTogether, recorded + SavedTogether));
        }
        return ForTransactions(session, new XPCollection<Transaction>(session, sameMoment).Select(together => together.TransactionId), issue);
    }

    /// <summary>The receipt of any set of payments. With issue a receipt number is assigned where none is yet;
    /// otherwise the number already assigned is used, falling back to the invoice number or the id of the first payment.</summary>
    public static Receipt ForTransactions(Session session, IEnumerable<Int32> transactionIds, Boolean issue = false)
    {
        var ids = transactionIds.Distinct().ToList();
        if (ids.Count == 0)
        {
            return null;
        }
        // Ids that match no payment are dropped. Payments are ordered by id, so the first one
        // supplies the date, bank, notes and fallback number.
        var payments = new XPCollection<Transaction>(session, new InOperator("TransactionId", ids)).OrderBy(payment => payment.TransactionId).ToList();
        if (payments.Count == 0)
        {
            return null;
        }

        var lines = new List<ReceiptLine>();
        foreach (var payment in payments)
        {
            // Allocations with no instalment sort first, because a null due date orders before any
            // date.
            foreach (var link in payment.InstallmentTransactions.OrderBy(link => link.InstallmentId?.DateDue))
            {
                Installment cleared = link.InstallmentId;
                lines.Add(new ReceiptLine
                {
                    Description = String.IsNullOrWhiteSpace(cleared?.Details) ? cleared?.BaseHeader : cleared.Details,
                    DueDate = cleared?.DateDue,
                    Amount = link.AllocatedAmount
                });
            }
            // Any amount not allocated gets its own line. A positive amount is a credit and a
            // negative one a correction, so the lines add up to the total.
            var kept = payment.Unallocated;
            if (kept != 0)
            {
                lines.Add(new ReceiptLine { Description = kept > 0 ? Generic.ReceiptCredit : Generic.ReceiptCorrection, Amount = kept });
            }
        }

        var first = payments[0];
        var foundIds = payments.Select(payment => payment.TransactionId).ToList();
        // Only ids of payments that were actually found are numbered.
        var number = issue ? ReceiptNumbers.Assign(session, foundIds) : ReceiptNumbers.Find(session, foundIds);
        var subject = first.TransactorId;
        var person = subject as Person;
        var receipt = new Receipt
        {
            Number = number?.ToString(CultureInfo.InvariantCulture) ?? (String.IsNullOrWhiteSpace(first.InvoiceNo) ? first.TransactionId.ToString(CultureInfo.InvariantCulture) : first.InvoiceNo.Trim()),
            Date = first.TransactionDate,
            ClubName = GenericFunctions.GetCustomer(session)?.Name,
            MemberName = person != null ? $"{person.LastName} {person.FirstName}".Trim() : subject?.Header,
            FatherName = person?.FatherName,
            RegCode = (subject as Member)?.RegCode,
            TaxNumber = subject?.TaxNumber,
            Address = String.Join(", ", new[] { subject?.Address, String.Join(" ", new[] { subject?.PostCode, subject?.City }.Where(part => !String.IsNullOrWhiteSpace(part))) }.Where(part => !String.IsNullOrWhiteSpace(part))),
            Total = payments.Sum(payment => payment.Amount),
            TotalInWords = GreekAmountInWords.Euro(payments.Sum(payment => payment.Amount)),
            Bank = first.BankId?.Name,
            Notes = first.Notes,
            Lines = lines
        };
        return receipt;
    }
}
