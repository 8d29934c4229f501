/*
 * Builds a yearly budget-versus-actual report. Budget lines are merged per accounting category,
 * and the year's postings are summed by month onto the nearest category that has a budget. Cash
 * and bank categories are kept out of those rows and reported separately with opening balance,
 * inflows, outflows and closing balance. Categories and the cash set are loaded once per call and
 * passed to helpers that walk each category's parent chain. Totals on Result are computed on read
 * from its rows.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;

namespace MelsaTor.Core.Services;

public static class BudgetReport
{
	// A budget carries its lines in the set that is marked current. This builds report lines from it.
	public static Result For(Session session, Budget budget, DateTime? today = null)
		=> For(session, budget.Year, LinesOf(budget), today);

	/// <summary>
	/// Lines without a category are dropped, and a null budget yields an empty list.
	/// </summary>
	public static List<Line> LinesOf(Budget budget) => budget == null
		? [] : budget.CurrentLines.Where(l => l.AccountingCategoryId != null)
			.Select(l => new Line(l.AccountingCategoryId.AccountingCategoryId, l.Side, l.Amount, l.Notes)).ToList();

	/// <summary>
	/// The report covers the calendar year from January 1 of year up to, but not including, January
	/// 1 of the next year. Until is the current date clamped into that year: the year's last day
	/// once it is over, or its first day if the year has not begun.
	/// </summary>
	public static Result For(Session session, int year, IReadOnlyCollection<Line> lines, DateTime? today = null)
	{
		var now = (today ?? DateTime.Today).Date;
		var start = new DateTime(year, 1, 1);
		var end = start.AddYears(1);

		var accounts = Accounts(session);
		var cash = CashAndBankAccounts(session, accounts);

		// Atribucija: vsaka postavka pripne svoj znesek samo svoji kategoriji.
		// Podrejeni konto brez postavke spada pod najbližjega predhodnika, ki ga ima proračun.
		var budgeted = lines.Where(l => accounts.ContainsKey(l.AccountId))
			.GroupBy(l => l.AccountId)
			.ToDictionary(g => g.Key, g => (Side: g.First().Side,
				Amount: g.Sum(l => l.Amount),
				Notes: string.Join("; ", g.Select(l => l.Notes).Where(n => !String.IsNullOrWhiteSpace(n)))));

		// Before this, lines are merged per known category: lines whose category is missing from
		// accounts are ignored, the side comes from the first line, amounts are summed and
		// non-blank notes are joined with "; ". Every merged entry becomes a row flagged Budgeted,
		// even if no postings reach it.
		var rows = budgeted.Select(b => new Row
		{
			AccountId = b.Key,
			Code = accounts[b.Key].Code,
			Account = accounts[b.Key].Header,
			Side = b.Value.Side,
			Budgeted = true,
			Budget = b.Value.Amount,
			Notes = String.IsNullOrWhiteSpace(b.Value.Notes) ? null : b.Value.Notes,
		}).ToDictionary(r => r.AccountId);

		// Postings gives one entry per category and month, holding the summed debit and credit; a
		// null sum becomes zero.
		var postings = Postings(session, start, end);

		// Cash and bank postings are left out here. Each remaining posting is grouped under its
		// owner, so a child category without its own budget line adds to its nearest budgeted
		// ancestor.
		foreach (var g in postings.Where(p => !cash.Contains(p.AccountId))
			.GroupBy(p => Owner(p.AccountId, accounts, budgeted)))
		{
			if (!rows.TryGetValue(g.Key, out var row))
			{
				// Neproračunski konto s prometom dobi svojo vrstico.
				var d = g.Sum(p => p.Debit);
				// The totals span the whole year, so an unbudgeted group gets no row when its
				// debits and credits balance overall, even if single months do not.
				var c = g.Sum(p => p.Credit);
				if (d == c) continue;
				// An unknown category gets a null code, and its id as invariant text for a name.
				// The side comes from the nearest Income or Expense kind up the chain; without
				// one, credit exceeding debit means Income.
				rows.Add(g.Key, row = new Row { AccountId = g.Key, Code = accounts.TryGetValue(g.Key, out var a) ? a.Code : null,
					Account = a?.Header ?? g.Key.ToString(System.Globalization.CultureInfo.InvariantCulture),
					Side = SideOf(g.Key, accounts) ?? (c > d ? BudgetSide.Income : BudgetSide.Expense) });
			}
			// Month 1 to 12 maps to index 0 to 11, and amounts are signed by side. For example, an
			// expense row with March debit 200 and credit 50 gains 150 in Months[2].
			foreach (var p in g)
				row.Months[p.Month - 1] += row.Side == BudgetSide.Income ? p.Credit - p.Debit : p.Debit - p.Credit;
		}

		// Opening balances are debit minus credit of all postings before January 1, kept only for
		// cash and bank categories.
		var openings = Balances(session, start).Where(b => cash.Contains(b.Key)).ToDictionary(b => b.Key, b => b.Value);
		// In is the year's summed debit and Out its summed credit. Categories with no opening
		// balance and no movement are dropped.
		var cashRows = cash.Select(id =>
		{
			var lines = postings.Where(p => p.AccountId == id).ToList();
			return new CashRow(id, accounts[id].Header, openings.GetValueOrDefault(id), lines.Sum(p => p.Debit), lines.Sum(p => p.Credit));
		}).Where(c => c.Opening != 0 || c.In != 0 || c.Out != 0)
		.OrderBy(c => accounts[c.AccountId].Code ?? "\uFFFF", StringComparer.CurrentCulture).ThenBy(c => c.Account, StringComparer.CurrentCulture).ToList();

		return new Result
		{
			Year = year,
			YearOver = now >= end,
			Until = now >= end ? end.AddDays(-1) : now < start ? start : now,
			Rows = rows.Values.OrderBy(r => r.Side).ThenBy(r => r.Code ?? "\uFFFF", StringComparer.CurrentCulture).ThenBy(r => r.Account, StringComparer.CurrentCulture).ToList(),
			Cash = cashRows,
		};
	}

	/// <summary>
	/// Codes are trimmed when categories are loaded.
	/// </summary>
	private static Dictionary<int, Account> Accounts(Session session)
		=> new XPCollection<AccountingCategory>(session).ToDictionary(a => a.AccountingCategoryId,
			a => new Account(a.AccountingCategoryId, a.ParentId, a.Code?.Trim(), a.Header, a.AccountKind));

	// Konto je ročno zaznamke (blagajna) ali vezan na banko.
	public static HashSet<int> CashAndBankAccounts(Session session)
		=> CashAndBankAccounts(session, Accounts(session));

	private static HashSet<int> CashAndBankAccounts(Session session, Dictionary<int, Account> accounts)
	{
		var marked = accounts.Values.Where(a => a.Kind is AccountKind.Cash or AccountKind.Bank).Select(a => a.Id).ToHashSet();
		// A category linked from a Bank record is marked even if its own kind is neither Cash nor
		// Bank.
		foreach (var b in new XPCollection<Bank>(session).Where(b => b.AccountingCategoryId != null))
			marked.Add(b.AccountingCategoryId.AccountingCategoryId);
		// A category is included when it or any of its ancestors is marked, so descendants of cash
		// and bank categories count too.
		return accounts.Keys.Where(id => Ancestry(id, accounts).Any(marked.Contains)).ToHashSet();
	}

	/// <summary>
	/// Yields the id itself, then each parent in turn. The walk ends on a null parent or an id not
	/// in accounts, which is yielded once; the seen set stops a repeated id from looping forever.
	/// </summary>
	private static IEnumerable<int> Ancestry(int id, Dictionary<int, Account> accounts)
	{
		var seen = new HashSet<int>();
		int? cur = id;
		while (cur != null && seen.Add(cur.Value))
		{
			yield return cur.Value;
			cur = accounts.TryGetValue(cur.Value, out var a) ? a.ParentId : null;
		}
	}

	/// <summary>
	/// Returns the first id in the chain, starting with itself, that has a budget entry; otherwise
	/// it returns the id unchanged.
	/// </summary>
	private static int Owner(int id, Dictionary<int, Account> accounts, Dictionary<int, (BudgetSide, decimal, string)> budgeted)
		=> Ancestry(id, accounts).FirstOrDefault(budgeted.ContainsKey, id);

	/// <summary>
	/// Unknown ids count as General, so the result is null when no Income or Expense kind appears
	/// up the chain.
	/// </summary>
	private static BudgetSide? SideOf(int id, Dictionary<int, Account> accounts)
		=> Ancestry(id, accounts)
			.Select(a => accounts.TryGetValue(a, out var acc) ? acc.Kind : AccountKind.General)
			.Select<AccountKind, BudgetSide?>(kind => kind switch
			{
				AccountKind.Income => BudgetSide.Income,
				AccountKind.Expense => BudgetSide.Expense,
				_ => null,
			})
			.FirstOrDefault(side => side.HasValue);

	// Vse postavke v obdobju, po kontih in mesecih.
	private static List<Posting> Postings(Session session, DateTime from, DateTime to)
		=> session.ExecuteQuery("""
			SELECT l.[AccountingCategoryId], MONTH(a.[Date]), SUM(l.[Debit]), SUM(l.[Credit])
			FROM [dbo].[tblAccountingArticleLine] l
			JOIN [dbo].[tblAccountingArticle] a ON a.[AccountingArticleId] = l.[AccountingArticleId]
			WHERE a.[Date] >= @From AND a.[Date] < @To
			GROUP BY l.[AccountingCategoryId], MONTH(a.[Date])
			""", new[] { "@From", "@To" }, new QueryParameterCollection(new OperandValue(from), new OperandValue(to))).ResultSet[0].Rows
			.Select(r => new Posting(Convert.ToInt32(r.Values[0]), Convert.ToInt32(r.Values[1]),
				Convert.ToDecimal(r.Values[2] ?? 0m), Convert.ToDecimal(r.Values[3] ?? 0m))).ToList();

	/// <summary>
	/// Returns debit minus credit per category, over postings dated strictly before the given day.
	/// </summary>
	private static Dictionary<int, decimal> Balances(Session session, DateTime before)
		=> session.ExecuteQuery("""
			SELECT l.[AccountingCategoryId], SUM(l.[Debit] - l.[Credit])
			FROM [dbo].[tblAccountingArticleLine] l
			JOIN [dbo].[tblAccountingArticle] a ON a.[AccountingArticleId] = l.[AccountingArticleId]
			WHERE a.[Date] < @Before
			GROUP BY l.[AccountingCategoryId]
			""", new[] { "@Before" }, new QueryParameterCollection(new OperandValue(before))).ResultSet[0].Rows
			.ToDictionary(r => Convert.ToInt32(r.Values[0]), r => Convert.ToDecimal(r.Values[1] ?? 0m));

	/// <summary>
	/// A zero result counts as a surplus.
	/// </summary>
	public static string ResultWord(decimal result) => result >= 0
		? MelsaTor.Core.Localization.Entities.Accounting.Budget.Surplus
		: MelsaTor.Core.Localization.Entities.Accounting.Budget.Deficit;

	private sealed record Account(int Id, int? ParentId, string Code, string Header, AccountKind Kind);
	private sealed record Posting(int AccountId, int Month, decimal Debit, decimal Credit);

	public sealed record Line(int AccountId, BudgetSide Side, decimal Amount, string Notes);

	public sealed class Row
	{
		public int AccountId { get; init; }
		public string Code { get; init; }
		public string Account { get; init; }
		public BudgetSide Side { get; init; }
		public bool Budgeted { get; init; }
		public decimal Budget { get; init; }
		public string Notes { get; init; }
		/// <summary>
		/// Always twelve entries, indexed from January.
		/// </summary>
		public decimal[] Months { get; } = new decimal[12];

		public decimal Actual => Months.Sum();
		public decimal Difference => Actual - Budget;
		/// <summary>
		/// Null when the budget is zero; otherwise rounded to one decimal, for example actual 75
		/// against budget 200 gives 37.5.
		/// </summary>
		public decimal? Percent => Budget == 0 ? null : Math.Round(Actual / Budget * 100, 1);
		/// <summary>
		/// Only expense rows can overrun; income above budget never sets this.
		/// </summary>
		public bool Overrun => Side == BudgetSide.Expense && Actual > Budget;
	}

	public sealed record CashRow(int AccountId, string Account, decimal Opening, decimal In, decimal Out)
	{
		/// <summary>
		/// For example, opening 1000, in 300 and out 450 close at 850.
		/// </summary>
		public decimal Closing => Opening + In - Out;
	}

	public sealed class Result
	{
		public int Year { get; init; }
		public DateTime Until { get; init; }
		public bool YearOver { get; init; }
		public List<Row> Rows { get; init; } = [];
		public List<CashRow> Cash { get; init; } = [];

		public IEnumerable<Row> Income => Rows.Where(r => r.Side == BudgetSide.Income);
		public IEnumerable<Row> Expense => Rows.Where(r => r.Side == BudgetSide.Expense);

		public decimal IncomeBudget => Income.Sum(r => r.Budget);
		public decimal IncomeActual => Income.Sum(r => r.Actual);
		public decimal ExpenseBudget => Expense.Sum(r => r.Budget);
		public decimal ExpenseActual => Expense.Sum(r => r.Actual);
		/// <summary>
		/// Positive means budgeted income exceeds budgeted expense; ResultWord turns a value into a
		/// surplus or deficit label.
		/// </summary>
		public decimal ResultBudget => IncomeBudget - ExpenseBudget;
		public decimal ResultActual => IncomeActual - ExpenseActual;
		public decimal CashOpening => Cash.Sum(c => c.Opening);
		public decimal CashClosing => Cash.Sum(c => c.Closing);
	}
}
