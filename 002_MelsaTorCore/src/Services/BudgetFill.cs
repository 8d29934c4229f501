using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Accounting;
using BudgetTexts = MelsaTor.Core.Localization.Entities.Accounting.Budget;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace MelsaTor.Core.Services;

/// <summary>The accounting year's budget-line fill. Wipes the year's lines
/// and re-fills the chart categories from a source: the previous
/// year's own budget lines (verbatim), or the previous year's actuals
/// (the same actual derivation as <see cref="BudgetReport"/>; a
/// negative balance clamps to 0). Then <see cref="ApplyBenefits"/>
/// sets lines from the year's benefit budgets (grouped per chart
/// category, notes list the kinds).</summary>
public static class BudgetFill
{
    public enum Source
    {
        /// <summary>The previous year's own budget lines (default).</summary>
        PreviousBudget,
        /// <summary>The previous year's actuals (from posted entries).</summary>
        LastActual,
    }

    /// <summary>The latest budget whose year is before <paramref name="year"/>.</summary>
    public static Budget Previous(Session session, int year)
    {
        var list = new XPCollection<Budget>(session, CriteriaOperator.Parse("[Year] < ?", year),
            new SortProperty("Year", DevExpress.Xpo.DB.SortingDirection.Descending));
        // Only the newest earlier year is fetched; years need not be consecutive.
        list.TopReturnedObjects = 1;
        return list.FirstOrDefault();
    }

    /// <summary>Fills <paramref name="budget"/>'s lines from the source
    /// — replaces its existing lines; NOT saved. Returns the number of
    /// current lines afterwards. Actual categories that are not budgeted
    /// and have no positive actual are skipped.</summary>
    public static int Fill(Budget budget, Source source, DateTime? today = null)
    {
        var session = budget.Session;
        var previous = Previous(session, budget.Year);
        List<(int Category, BudgetSide Side, decimal Amount, string? Notes)> rows;
        if (source == Source.PreviousBudget)
        {
            // With no earlier budget the row list stays empty, so the year ends up holding only
            // benefit lines.
            rows = previous == null ? new()
                : previous.CurrentLines
                    .Where(l => l.AccountingCategoryId != null)
                    .Select(l => (l.AccountingCategoryId.AccountingCategoryId, l.Side, l.Amount, l.Notes))
                    .ToList();
        }
        else
        {
            // Actuals are taken from the calendar year before the budget's, even when the previous
            // budget found is older.
            var actualYear = budget.Year - 1;
            var report = BudgetReport.For(session, actualYear, BudgetReport.LinesOf(previous), today);
            // An actual of -120.40 becomes 0; 1234.50 rounds to 1235. A category that was budgeted
            // is kept even when its actual is 0.
            rows = report.Rows
                .Where(r => r.Budgeted || r.Actual > 0m)
                .Select(r => (r.AccountId, r.Side, Math.Round(Math.Max(r.Actual, 0m), 0,
                    MidpointRounding.AwayFromZero), (string?)null))
                .ToList();
        }

        // The old lines are deleted before the new rows are added, so CurrentLines afterwards
        // holds only the filled rows plus any benefit lines.
        foreach (var line in budget.CurrentLines) line.Delete();
        foreach (var (category, side, amount, notes) in rows)
            budget.Lines.Add(new BudgetLine(session)
            {
                AccountingCategoryId = session.GetObjectByKey<AccountingCategory>(category),
                Side = side,
                Amount = amount,
                Notes = notes,
            });
        // Benefit lines run last, so they overwrite a filled row for the same chart category,
        // setting its side, amount and note.
        ApplyBenefits(budget);
        return budget.CurrentLines.Count;
    }

    /// <summary>Sets expense lines from the year's benefit budgets — one
    /// per chart category, created if missing; the note lists the kinds.
    /// Returns the number of lines set. Unsaved.</summary>
    public static int ApplyBenefits(Budget budget)
    {
        var session = budget.Session;
        var set = 0;
        foreach (var (accountId, _, total) in BenefitBudgets(session, budget.Year))
        {
            // The match is by chart category id alone, whatever the existing line's side.
            var line = budget.CurrentLines.FirstOrDefault(
                l => l.AccountingCategoryId?.AccountingCategoryId == accountId);
            if (line == null)
            {
                line = new BudgetLine(session)
                {
                    AccountingCategoryId = session.GetObjectByKey<AccountingCategory>(accountId),
                };
                budget.Lines.Add(line);
            }
            line.Side = BudgetSide.Expense;
            line.Amount = total;
            line.Notes = BenefitNotes(session, budget.Year, accountId);
            // The count covers updated lines as well as created ones, one per chart category.
            set++;
        }
        return set;
    }

    /// <summary>(chart category id, account title, total) — the year's
    /// benefit budgets grouped by chart category, alphabetical by
    /// title; kinds without category are left out.</summary>
    public static List<(int AccountId, string AccountTitle, decimal Total)> BenefitBudgets(
        Session session, int year) =>
        new XPCollection<BenefitBudget>(session,
            CriteriaOperator.Parse("[Year] = ?", year))
            .Where(b => b.BenefitKindId?.AccountingCategoryId != null)
            .GroupBy(b => b.BenefitKindId.AccountingCategoryId)
            .Select(g => (g.Key.AccountingCategoryId, g.Key.Header, g.Sum(b => b.Amount)))
            .OrderBy(b => b.Header, StringComparer.CurrentCulture)
            .ToList();

    private static string BenefitNotes(Session session, int year, int accountId)
    {
        // Kinds without a chart category fail the match and are left out of the note.
        var kinds = new XPCollection<BenefitBudget>(session,
            CriteriaOperator.Parse("[Year] = ?", year))
            .Where(b => b.BenefitKindId?.AccountingCategoryId?.AccountingCategoryId == accountId)
            .OrderBy(b => b.BenefitKindId.Name, StringComparer.CurrentCulture)
            .Select(b => string.Format(BudgetTexts.BenefitNotesKind, b.BenefitKindId.Name, b.Amount));
        var text = string.Format(BudgetTexts.BenefitNotes, string.Join(", ", kinds));
        // Notes keep at most the first 500 characters; a longer kind list is cut mid-text.
        return text.Length <= 500 ? text : text[..500];
    }
}
