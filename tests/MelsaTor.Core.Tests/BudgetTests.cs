/*
 * BudgetReport.For sets the year's postings up to a date against the budget lines of each account.
 * It gives monthly amounts, overruns, the overall result, and the opening, in, out and closing of
 * each cash account. BudgetFill.Fill then writes next year's lines either from last year's actuals
 * or from the previous budget.
 */
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class BudgetTests : DbTest
{
    static AccountingCategory Account(Session s, string name, string code, AccountKind kind)
    {
        var a = new AccountingCategory(s) { Name = name, Code = code, AccountKind = kind };
        a.Save();
        return a;
    }

    /// <summary>
    /// Saves a transaction posted to the given account and bank.
    /// </summary>
    static void Cash(Session s, TransactionType type, decimal amount, DateTime date, AccountingCategory account, Bank bank)
        => new Transaction(s) { TransactionType = type, Amount = amount, TransactionDate = date, AccountingCategoryId = account, BankId = bank }.Save();

    [Fact]
    public void BudgetReportSetsThePostedYearAgainstTheBudgetAndFillCarriesItOn()
    {
        using var s = Session();
        var dues = Account(s, "Συνδρομές", "71.00", AccountKind.Income);
        var rent = Account(s, "Ενοίκιο", "62.00", AccountKind.Expense);
        var bank = new Bank(s) { Name = "Τράπεζα", AccountingCategoryId = Account(s, "Τράπεζα", "38.03", AccountKind.Bank) };
        bank.Save();
        var budget = new Budget(s) { Year = 2025 };
        budget.Lines.Add(new BudgetLine(s) { AccountingCategoryId = dues, Side = BudgetSide.Income, Amount = 1000m, Notes = "μέλη" });
        budget.Lines.Add(new BudgetLine(s) { AccountingCategoryId = rent, Side = BudgetSide.Expense, Amount = 500m });
        budget.Save();
        // A posting from the year before falls outside the budget year and shows up only in the
        // bank's opening balance.
        Cash(s, TransactionType.CashIn, 100m, new DateTime(2024, 12, 20), dues, bank);
        Cash(s, TransactionType.CashIn, 300m, new DateTime(2025, 3, 5), dues, bank);
        Cash(s, TransactionType.CashIn, 20.4m, new DateTime(2025, 3, 9), dues, bank);
        Cash(s, TransactionType.CashOut, 600m, new DateTime(2025, 5, 1), rent, bank);
        s.CommitChanges();

        var next = new Budget(s) { Year = 2026 };
        // The report's own SQL (MONTH() per posting) runs on the store as written.
        var report = BudgetReport.For(s, budget, new DateTime(2025, 6, 30));

        // Dues: 300 + 20.4 = 320.4 against 1000. Rent: 600 against 500, so it is an overrun.
        Assert.Equal([("71.00", 1000m, 320.4m, false), ("62.00", 500m, 600m, true)], report.Rows.Select(r => (r.Code, r.Budget, r.Actual, r.Overrun)));
        // Months is indexed from 0, so index 2 is March, which holds both dues postings.
        Assert.Equal(320.4m, report.Rows[0].Months[2]);
        // The report runs only to the end of June, so YearOver is false. The budgeted result is
        // 1000 - 500 = 500, and the actual result is 320.4 - 600 = -279.6.
        Assert.Equal((new DateTime(2025, 6, 30), false, 500m, -279.6m), (report.Until, report.YearOver, report.ResultBudget, report.ResultActual));
        // The cash line is labelled with code and name, and closes at 100 + 320.4 - 600 = -179.6.
        Assert.Equal(("38.03 Τράπεζα", 100m, 320.4m, 600m, -179.6m), Assert.Single(report.Cash) is var c ? (c.Account, c.Opening, c.In, c.Out, c.Closing) : default);

        // Fill returns the number of lines written. From last year's actuals, 320.4 comes out as
        // 320.
        Assert.Equal(2, BudgetFill.Fill(next, BudgetFill.Source.LastActual, new DateTime(2026, 1, 10)));
        Assert.Equal([(dues.AccountingCategoryId, 320m), (rent.AccountingCategoryId, 600m)], next.CurrentLines.Select(l => (l.AccountingCategoryId.AccountingCategoryId, l.Amount)));
        // A second fill replaces the amounts of the same two lines rather than adding lines.
        BudgetFill.Fill(next, BudgetFill.Source.PreviousBudget);
        Assert.Equal([1000m, 500m], next.CurrentLines.Select(l => l.Amount));
    }
}
