/*
 * Works out, for one payment type and a cutoff date, how much each member owes net of unallocated
 * payments, and writes the result as a semicolon-separated file. Load queries overdue installments
 * that are not fully covered and payment transactions with leftover money. It sums each set per
 * member, subtracts credit from debt, and keeps only positive nets, sorted by name. ToCsv then
 * writes a caption header and one row per debt that has a payroll code, and Save writes that text
 * to disk with a UTF-8 byte order mark.
 */
using System.Globalization;

using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using Framework;

using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Entities.Accounting;

// Debts per member until a date.
public class PayrollDebt {

	public int MemberId { get; init; }
	public string? PayrollCode { get; init; }
	public string? LastName { get; init; }
	public string? FirstName { get; init; }

	public decimal Debts { get; init; }
	public decimal Credit { get; init; }
	public decimal Amount { get; init; }
	public bool IsActive { get; init; }

	// Only members that are in the payroll file are exported.
	public bool IsInFile => !string.IsNullOrWhiteSpace(PayrollCode);

	}

public static class PayrollDebtExport {

	private const char Separator = ';';
	private const string DateFormat = "dd/MM/yyyy";

	// Open installments of the paymentType (installments are not tagged per paymentType of their own, they inherit it from the member),
	// payment transactions of the paymentType with leftover money, and the result is assembled per member.
	public static List<PayrollDebt> Load(Session session, DateTime until, int paymentTypeId) {

		// Shared by both queries below, so installments and payments are filtered by the same
		// member payment type.
		string typeCondition = "[TransactorId.<Member>PaymentTypeId] = ?";

		// Due before midnight after the cutoff, so all of that day counts. Example: until 15/03 at
		// 14:00 gives due before 16/03. Each allocation counts its own Amount, or its
		// transaction's amount when that is null, and no allocations sum to 0.
		CriteriaOperator installmentCriteria = CriteriaOperator.Parse(
			$"[{nameof(Installment.DateDue)}] < ? And {typeCondition} And " +
			$"[{nameof(Installment.Amount)}] > IsNull([InstallmentTransactions].Sum(IsNull([Amount], [TransactionId.Amount])), 0)",
			until.Date.AddDays(1), paymentTypeId);

		List<Installment> installments = [.. new XPCollection<Installment>(session, installmentCriteria)];
		Installment.LoadPayments(session, installments);

		Dictionary<Member, decimal> debts = installments
			.GroupBy(i => (Member)i.TransactorId)
			.ToDictionary(member => member.Key, member => member.Sum(i => i.Remain));

		List<Transaction> payments = [.. new XPCollection<Transaction>(session,
			CriteriaOperator.And(Transaction.WithUnallocatedAmount(), CriteriaOperator.Parse(typeCondition, paymentTypeId)))];

		// Skipped on an empty list; otherwise fetches the allocations of all payments in one
		// batch.
		if (payments.Count > 0)
			session.PreFetch(session.GetClassInfo<Transaction>(), payments, nameof(Transaction.InstallmentTransactions));

		Dictionary<Member, decimal> credits = payments
			.GroupBy(p => (Member)p.TransactorId)
			.ToDictionary(member => member.Key, member => member.Sum(p => p.Unallocated));

		// The union keeps members with only debts or only credit, and the missing side defaults to
		// 0. Example: debt 50 and credit 20 gives 30 and is kept, while credit 20 alone gives -20
		// and is dropped.
		return debts.Keys
			.Union(credits.Keys)
			.Select(member => CreateDebt(member, debts.GetValueOrDefault(member), credits.GetValueOrDefault(member)))
			.Where(debt => debt.Amount > 0)
			.OrderBy(debt => debt.LastName).ThenBy(debt => debt.FirstName)
			.ToList();

	}

	private static PayrollDebt CreateDebt(Member member, decimal debt, decimal credit) => new() {
		MemberId = member.TransactorId,
		PayrollCode = member.PayrollCode,
		LastName = member.LastName,
		FirstName = member.FirstName,
		Debts = debt,
		Credit = credit,
		Amount = debt - credit,
		IsActive = member.IsActive
	};

	// CSV for the firm's payroll file: the members that are in it and owe money.
	public static string ToCsv(IEnumerable<PayrollDebt> debts, DateTime until) {

		string date = until.ToString(DateFormat, CultureInfo.InvariantCulture);
		// The Greek culture gives a decimal comma, so 1234.5 is written as 1234,50.
		CultureInfo greek = CultureInfo.GetCultureInfo("el-GR");

		System.Text.StringBuilder text = new();

		AppendLine(text,
			typeof(Member).GetDBItemPropertyCaption(nameof(Member.PayrollCode)),
			typeof(Person).GetDBItemPropertyCaption(nameof(Person.LastName)),
			typeof(Person).GetDBItemPropertyCaption(nameof(Person.FirstName)),
			typeof(Installment).GetDBItemPropertyCaption(nameof(Installment.Amount)),
			typeof(Transaction).GetDBItemPropertyCaption(nameof(Transaction.TransactionDate)));

		// IsInFile guarantees PayrollCode is not blank, and null names become empty cells in
		// Escape.
		foreach (PayrollDebt debt in debts.Where(d => d.IsInFile))
			AppendLine(text, debt.PayrollCode!, debt.LastName!, debt.FirstName!, debt.Amount.ToString("0.00", greek), date);

		return text.ToString();

	}

	public static void Save(string path, IEnumerable<PayrollDebt> debts, DateTime until)
		=> File.WriteAllText(path, ToCsv(debts, until), new System.Text.UTF8Encoding(true));

	private static void AppendLine(System.Text.StringBuilder text, params string[] cells)
		=> text.Append(string.Join(Separator, cells.Select(Escape))).Append("\r\n");

	/// <summary>
	/// Quotes a cell only when it holds the separator, a quote or a line break, and doubles inner
	/// quotes. Example: a"b becomes "a""b".
	/// </summary>
	private static string Escape(string cell) {
		cell ??= string.Empty;
		return cell.IndexOfAny([Separator, '"', '\r', '\n']) < 0 ? cell
			: "\"" + cell.Replace("\"", "\"\"") + "\"";
	}

}
