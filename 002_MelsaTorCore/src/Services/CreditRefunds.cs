using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization;

namespace MelsaTor.Core.Services;

/// <summary>Refunding the money on a member's credit line: recording it on the club's books and producing
/// the statement of receipt for both sides to sign.</summary>
public static class CreditRefunds
{
    /// <summary>How much of their credit line could go out to a member: the credit on their account, never below zero.</summary>
    public static decimal Available(Member member) => Math.Max(member.GetCredit(), 0m);

    /// <summary>The transactions this makes, already saved — one per accounting category of the credit payments the money
    /// goes back on, newest payments first, and one without a category for whatever is left over. The cash comes from
    /// <paramref name="bank"/> if one is chosen.</summary>
    public static List<Transaction> Record(Member member, decimal amount, DateTime date, Bank? bank, string? notes)
    {
        // Taken before rounding, so the limit is the credit itself, not a rounded figure.
        var available = Available(member);
        // Rounded to cents first, so 10.005 is checked and booked as 10.00 or 10.01 by banker's
        // rounding.
        amount = decimal.Round(amount, 2);
        if (amount <= 0 || amount > available)
            throw new ArgumentOutOfRangeException(nameof(amount), string.Format(Generic.RefundTooMuch, available));

        var parts = new List<(AccountingCategory?, decimal)>();
        var left = amount;
        // Spends the newest unallocated credit payments first, ties broken by the higher
        // transaction id.
        foreach (var payment in member.GetCreditPayments().Where(payment => payment.Unallocated > 0).OrderByDescending(payment => payment.TransactionDate).ThenByDescending(payment => payment.TransactionId))
        {
            if (left <= 0) break;
            // A payment gives at most its unallocated part; for 50 against payments of 30 and 40,
            // newest first, the split is 30 then 20.
            var takes = Math.Min(left, payment.Unallocated);
            // Payments sharing a category, including none, are merged into one part so each
            // category gives one transaction.
            var taken = parts.FindIndex(part => part.Item1 == payment.AccountingCategoryId);
            if (taken >= 0) parts[taken] = (parts[taken].Item1, parts[taken].Item2 + takes);
            else parts.Add((payment.AccountingCategoryId, takes));
            left -= takes;
        }
        // Credit not backed by a payment goes out without a category.
        if (left > 0) parts.Add((null, left));

        var note = string.IsNullOrWhiteSpace(notes) ? Generic.RefundNote : Generic.RefundNote + ": " + notes.Trim();
        return parts.Select(part =>
        {
            // Stored as a negative cash-in, so 25.00 refunded is booked as an amount of -25.00.
            var transaction = new Transaction(member.Session) { TransactionType = TransactionType.CashIn, TransactorId = member, TransactionDate = date.Date, Amount = -part.Item2, AccountingCategoryId = part.Item1, BankId = bank, Notes = note };
            // Each transaction is saved as it is built, so a failure part way leaves the earlier
            // ones saved.
            transaction.Save();
            return transaction;
        }).ToList();
    }

    /// <summary>The statement of the refund as a Word document, with the amount in words, signed by the member and the club.</summary>
    public static byte[] ToDocx(Member member, decimal amount, DateTime date, Bank? bank, string? clubName) => WordWriter.Write(writer =>
    {
        if (!string.IsNullOrWhiteSpace(clubName))
            writer.Paragraph(clubName.Trim(), bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);
        writer.Paragraph(WordWriter.Capitals(Generic.RefundTitle), bold: true, size: 14f, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, spaceAfter: 0.3f);

        var who = MemberCertificates.Who(member);
        // Throws on an empty string; the first letter is capitalised because the text opens the
        // statement sentence.
        who = char.ToUpper(who[0], System.Globalization.CultureInfo.CurrentCulture) + who[1..];
        var where = bank is null ? Generic.RefundCash : string.Format(Generic.RefundFromBank, bank.Name?.Trim());
        writer.Paragraph(string.Format(Generic.RefundStatement, who, date, amount, GreekAmountInWords.Euro(amount), where),
                         alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.8f);
        writer.Paragraph();
        writer.Paragraph(string.Format(Generic.RefundPlaceDate, date), alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Right, spaceAfter: 0.4f);
        writer.Paragraph();
        // Tabs place the captions at the two tab stops, with dotted lines for signing at the same
        // stops below.
        writer.Signatures("\t" + Generic.RefundSignMember + "\t" + Generic.RefundSignClub, 4.5f, 12f);
        writer.Paragraph();
        writer.Paragraph();
        writer.Paragraph();
        writer.Signatures("\t……………………\t……………………", 4.5f, 12f);
    });

    /// <summary>
    /// The name is put last name first and trimmed so a missing first name leaves no trailing
    /// space.
    /// </summary>
    public static string FileName(Member member, DateTime date) => BenefitDecision.SafeFileName(string.Format(Generic.RefundFileName, (member.LastName + " " + member.FirstName).Trim(), date));
}
