using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities;
using MelsaTor.Core.Entities.Benefits;
using BenefitText = MelsaTor.Core.Localization.Entities.Benefits.Benefit;

namespace MelsaTor.Core.Services;

// Годовая ведомость: свод предоставленных за год льгот — сколько и какой суммы по видам помощи. Один вид — одна строка: основание бюджета этой
// помощи на год и число и сумма принятых за год по ней. В сумму входят только одобренные решения, по дате решения.
// Год однородной выборкой XPView, строки упорядочены как в AssemblyRoll.
public static class BenefitYearReport
{
    /// <summary>
    /// Left is derived from Budget and stays null when the kind has no budget record: Budget 1000
    /// and Approved 250 give 750, while a null Budget gives null.
    /// </summary>
    public sealed record Row(int KindId, string Kind, decimal? Budget, int ApprovedCount, decimal Approved, int GivenCount,
        decimal Given, int Rejected, int Pending)
    {
        public decimal? Left => Budget - Approved;
    }

    /// <summary>
    /// The year must be one DateTime accepts, and AddYears must not pass year 9999. The range is
    /// half-open, from 1 January up to but not including 1 January of the next year.
    /// </summary>
    public static List<Row> Rows(Session session, int year)
    {
        // Each use adds two positional parameters, so the arguments passed to Parse must come in
        // from, to pairs in the same order as the In calls.
        string In(string property) => $"[{property}] >= ? And [{property}] < ?";

        var from = new DateTime(year, 1, 1);
        var to = from.AddYears(1);
        const string transactionDate = "TransactionId.TransactionDate";

        // Помощь за год — по дате решения, по дате заявления, по дате выдачи и по дате расхода.
        var view = new XPView(session, typeof(Benefit));
        // The four conditions use eight parameters. Adding another date condition needs another
        // from, to pair at the matching position.
        view.Criteria = CriteriaOperator.Parse($"{In(nameof(Benefit.DecisionDate))} Or {In(nameof(Benefit.ApplicationDate))} Or {In(nameof(Benefit.HandedOver))}"
            + $" Or {In(transactionDate)}", from, to, from, to, from, to, from, to);
        // The order of the AddProperty calls sets the indexes r[0] to r[6] read below, so
        // reordering them breaks the tuple mapping.
        view.AddProperty("KindId", "[BenefitKindId.BenefitKindId]");
        view.AddProperty(nameof(Benefit.Status), $"[{nameof(Benefit.Status)}]");
        view.AddProperty(nameof(Benefit.Amount), $"[{nameof(Benefit.Amount)}]");
        view.AddProperty("Decided", $"[{nameof(Benefit.DecisionDate)}]");
        view.AddProperty("Applied", $"[{nameof(Benefit.ApplicationDate)}]");
        view.AddProperty(nameof(Benefit.HandedOver), $"[{nameof(Benefit.HandedOver)}]");
        view.AddProperty("Paid", $"[{transactionDate}]");

        // A record can match the criteria through one date while its other dates fall outside the
        // year, so each date is checked again. Null or non-date values give false.
        bool OnDate(object value) => value is DateTime d && d >= from && d < to;

        // A null Amount counts as 0. HandedOver is true when either the handover date or the
        // transaction date is in the year.
        var benefits = view.Cast<ViewRecord>()
            .Select(r => (
                Kind: Convert.ToInt32(r[0]),
                Status: (BenefitStatus)Convert.ToInt32(r[1]),
                Amount: Convert.ToDecimal(r[2] ?? 0m),
                Decided: OnDate(r[3]),
                Applied: OnDate(r[4]),
                HandedOver: OnDate(r[5]) || OnDate(r[6])))
            .ToList();

        // Бюджет вида на год. Вид, о котором есть помощь за год, выводится и без записи бюджета (основание — «—»), чтобы потраченное им не терялось.
        var budgets = new XPView(session, typeof(BenefitBudget), "[BenefitKindId.BenefitKindId];[Amount]",
            CriteriaOperator.Parse("[Year] = ?", year))
            .Cast<ViewRecord>()
            .ToDictionary(r => Convert.ToInt32(r[0]), r => Convert.ToDecimal(r[1] ?? 0m));
        // Only kinds present here can produce rows, so benefits of other kinds are ignored.
        // ToDictionary throws if a key repeats, here and for budgets.
        var names = new XPView(session, typeof(BenefitKind), $"[BenefitKindId];[{nameof(BenefitKind.Name)}]", (CriteriaOperator)null)
            .Cast<ViewRecord>()
            .ToDictionary(r => Convert.ToInt32(r[0]), r => r[1] as string ?? string.Empty);

        // Pre-filters kinds with neither a budget for the year nor any benefit dated in it.
        bool anyActivity(int id) =>
            budgets.ContainsKey(id) || benefits.Any(b => b.Kind == id && (b.Decided || b.Applied || b.HandedOver));

        return names.Keys.Where(anyActivity)
            .Select(id =>
            {
                var ofKind = benefits.Where(b => b.Kind == id).ToList();
                // Approved is counted by decision date, while Given is counted by handover or
                // payment date. So a benefit decided last year and handed over this year counts in
                // Given but not in Approved.
                var approved = ofKind.Where(b => b.Status == BenefitStatus.Approved && b.Decided).ToList();
                var given = ofKind.Where(b => b.Status == BenefitStatus.Approved && b.HandedOver).ToList();

                // Rejected is counted by decision date and Pending by application date.
                return new Row(
                    id,
                    names[id],
                    budgets.TryGetValue(id, out var amount) ? amount : null,
                    approved.Count,
                    approved.Sum(b => b.Amount),
                    given.Count,
                    given.Sum(b => b.Amount),
                    ofKind.Count(b => b.Status == BenefitStatus.Rejected && b.Decided),
                    ofKind.Count(b => b.Status == BenefitStatus.Pending && b.Applied));
            })
            .Where(r => r.Budget.HasValue || r.ApprovedCount + r.GivenCount + r.Rejected + r.Pending > 0)
            .OrderBy(r => r.Kind, AssemblyRoll.NameOrder)
            .ThenBy(r => r.KindId)
            .ToList();
    }

    // Word-версия ведомости — печатный вид на подпись: строками по видам, итог года, дата составления; сумма с двумя знаками, предоставленное с числом.
    public static byte[] ToDocx(IReadOnlyCollection<Row> rows, int year, string clubName, DateTime drawnUp) =>
        WordWriter.Write(w =>
        {
            if (!string.IsNullOrWhiteSpace(clubName))
            {
                w.Paragraph(clubName.Trim(), true, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);
            }

            w.Paragraph(WordWriter.Capitals(string.Format(BenefitText.YearTitle, year)), true, false, 14, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, 0.3f);
            w.Paragraph(string.Format(BenefitText.YearOpening, year), false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.3f);

            // The total budget is null when no row has a budget. Otherwise missing budgets count
            // as 0.
            var budget = rows.Any(r => r.Budget.HasValue) ? rows.Sum(r => r.Budget ?? 0) : (decimal?)null;
            var body = rows.Select(r => new[] { r.Kind, AmountOrDash(r.Budget), CountAndAmount(r.ApprovedCount, r.Approved), CountAndAmount(r.GivenCount, r.Given), AmountOrDash(r.Left) }).ToList();
            // The total Left subtracts only the approved sums of budgeted kinds. For example, A
            // with budget 1000 and 300 approved plus B with no budget and 200 approved gives
            // budget 1000, 500 approved and 700 left.
            body.Add(new[] { BenefitText.YearTotal, AmountOrDash(budget), CountAndAmount(rows.Sum(r => r.ApprovedCount), rows.Sum(r => r.Approved)), CountAndAmount(rows.Sum(r => r.GivenCount), rows.Sum(r => r.Given)),
                AmountOrDash(budget - rows.Where(r => r.Budget.HasValue).Sum(r => r.Approved)) });
            // The five headers and five widths must match the five cells of every body row.
            w.Table([BenefitText.YearKind, BenefitText.YearBudget, BenefitText.YearApproved, BenefitText.YearGiven, BenefitText.YearLeft], [3.5f, 3.4f, 3.1f, 3.1f, 2.9f], body);

            var summary = string.Format(BenefitText.YearSummary, rows.Sum(r => r.ApprovedCount), rows.Sum(r => r.Approved),
                rows.Sum(r => r.GivenCount), rows.Sum(r => r.Given), rows.Sum(r => r.Rejected), rows.Sum(r => r.Pending));

            // The budget sentence is added only when at least one row has a budget.
            if (budget is { } b)
            {
                summary += string.Format(BenefitText.YearSummaryBudget, b, b - rows.Where(r => r.Budget.HasValue).Sum(r => r.Approved));
            }

            w.Paragraph(summary, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Left, 0.4f);
            w.Paragraph(string.Format(BenefitText.YearDrawnUp, drawnUp), false, true, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.4f);
        });

    // Имя файла ведомости за год.
    public static string FileName(int year) => BenefitDecision.SafeFileName(string.Format(BenefitText.YearFileName, year));

    /// <summary>
    /// N2 uses the current culture's separators.
    /// </summary>
    internal static string AmountOrDash(decimal? amount) => amount is { } a ? $"{a:N2} €" : "—";

    /// <summary>
    /// A zero count shows a dash whatever the amount is.
    /// </summary>
    internal static string CountAndAmount(int count, decimal amount) => count == 0 ? "—" : $"{count} · {amount:N2} €";
}
