namespace MelsaTor.Core.Entities.Accounting;

/// <summary>
/// חלוקת סכום לתשלומים שווים (מעוגלים כלפי מעלה, האחרון משלים את היתרה),
/// כשכל מועד חל חודש אחרי הקודם.
/// </summary>
public static class InstallmentSchedule
{
    /// <summary>
    /// Returns an empty list for a non-positive total or count. Dates step one calendar month at a
    /// time; AddMonths moves a day past month end back to the last day, so Jan 31 becomes Feb 28 or
    /// 29.
    /// </summary>
    public static List<(DateTime DateDue, decimal Amount)> Build(decimal total, int installments, DateTime firstDateDue)
    {
        var result = new List<(DateTime, decimal)>();
        if (total <= 0 || installments <= 0) { return result; }

        // Rounds up to a whole unit, so 100 over 3 gives 34, 34, 32. The result can be shorter
        // than asked: 10 over 6 gives five payments of 2.
        var each = Math.Ceiling(total / installments);
        var remain = total;
        for (var i = 0; remain > 0; i++)
        {
            var amount = Math.Min(each, remain);
            result.Add((firstDateDue.AddMonths(i), amount));
            remain -= amount;
        }

        return result;
    }
}
