using Framework.BatchOperations;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Services;

/// <summary>
/// Imports the bank's file. The file is read, every line is matched with its member and its
/// settlement like a manual payment — ONE payment per member, so the credit is taken once AND
/// unfolded into several debts the way they are manually — line by line through the operator:
/// correct the match, put the line aside, or leave it. Each line is an ordinary payment, and the
/// statement itself is kept and compared on a new import like any other bank's file.
/// </summary>
public static class BankImport
{
    /// <summary>
    /// What a line becomes: a member payment, a booking on an account, or nothing.
    /// </summary>
    public enum Action { Member, Account, Skip }

    /// <summary>
    /// One line of the file as it is shown and worked on: the bank's line, the choice the operator may
    /// have set, and the grounds for it. A line kept from an earlier import shows what was booked and
    /// shows no grounds — those were decided then.
    /// </summary>
    public sealed class Entry
    {
        public required BankStatement.Line Line { get; init; }
        public bool Imported { get; init; }

        /// <summary> What was decided when this line was read — shown as the note of a kept line. </summary>
        public string? Before { get; init; }
        public bool Ticked { get; set; }
        public Action Action { get; set; }
        public int? MemberId { get; set; }
        public int? AccountId { get; set; }

        /// <summary>The grounds for the match — two or more people can match one payment.</summary>
        public List<BankMatcher.Candidate> Candidates { get; init; } = new();

        /// <summary>
        /// The note in the grid: the ground for a line being booked, the decision for a kept one.
        /// </summary>
        public string? Note { get => Imported ? Before : Reason; }
        public DateTime Date => Line.Date;
        public decimal Amount => Line.Amount;
        public string Description => Line.Description;
        public string? Payer => Line.Payer;
        public string? Reference => Line.Reference;

        /// <summary>Why the line was matched the way it was.</summary>
        public string? Reason { get; set; }

        /// <summary>
        /// The line can be booked: a member payment needs a member and a positive amount; an account
        /// needs an account. Everything else is left while the rest is booked.
        /// </summary>
        public bool IsComplete => Action switch
        {
            BankImport.Action.Member => MemberId != null && Amount > 0,
            BankImport.Action.Account => AccountId != null,
            _ => true,
        };
    }

    /// <summary>
    /// Every line of the file, the way the import shows it before anything is booked. A line already
    /// booked in the bank is kept like a statement from the earlier import — what was decided remains,
    /// without counting again.
    /// </summary>
    public static List<Entry> Prepare(Session session, int bankId, IReadOnlyList<BankStatement.Line> lines, DateTime? today = null)
    {
        var before = Recorded(session, bankId, lines.Select(l => l.Fingerprint));
        var matcher = new BankMatcher(session, today);
        return lines.Select(line =>
        {
            // A line already booked is shown for reference only: skipped and never ticked, so
            // Record passes over it.
            if (before.TryGetValue(line.Fingerprint, out var kept))
                return new Entry { Line = line, Imported = true, Before = Describe(kept), Action = Action.Skip };

            var candidates = matcher.Find(line);
            // With no candidate, a deposit is offered as a member payment and a withdrawal as an
            // account booking, both unticked until the operator completes them.
            if (candidates.Count == 0)
                return new Entry { Line = line, Candidates = candidates, Action = line.IsDeposit ? Action.Member : Action.Account };

            // Only a certain match is ticked by itself; a doubtful one names the first candidate
            // and how many matched, and waits for the operator.
            var certain = BankMatcher.IsCertain(candidates);
            return new Entry
            {
                Line = line,
                Candidates = candidates,
                Action = Action.Member,
                MemberId = candidates[0].MemberId,
                Ticked = certain,
                Reason = certain
                    ? candidates[0].Reason
                    : string.Format(
                        MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine.ReasonDoubtful,
                        candidates[0].Reason, candidates.Count),
            };
        }).ToList();
    }

    /// <summary>
    /// A line is found again by its fingerprint: its position moves with every file that is
    /// read, its fingerprint stays.
    /// </summary>
    private static Dictionary<string, BankStatementLine> Recorded(Session session, int bankId, IEnumerable<string> fingerprints)
    {
        var found = new Dictionary<string, BankStatementLine>();
        // Fingerprints are sent in groups of at most a thousand to keep each IN list of the query
        // bounded; Distinct stops one fingerprint from being asked twice.
        foreach (var part in fingerprints.Distinct().Chunk(1000))
        {
            var criteria = CriteriaOperator.And(
                CriteriaOperator.Parse("[BankId.BankId] = ?", bankId),
                new InOperator(nameof(BankStatementLine.Fingerprint), part));
            // Only lines that were skipped or that led to a transaction count as booked; a line
            // saved without either is matched again on the next import.
            foreach (var line in new XPCollection<BankStatementLine>(session, criteria))
                if (line.Status == BankLineStatus.Skipped || line.TransactionId is not null)
                    found[line.Fingerprint] = line;
        }
        return found;
    }

    /// <summary>What was done with a line in an earlier import.</summary>
    private static string Describe(BankStatementLine line) => line.Status switch
    {
        BankLineStatus.MemberPayment => string.Format(
            MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine.BeforeMember,
            line.TransactorId?.Header, line.DateCreated),
        BankLineStatus.Account => string.Format(
            MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine.BeforeAccount,
            line.TransactionId?.AccountingCategoryId?.Header, line.DateCreated),
        _ => string.Format(MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine.BeforeSkipped, line.DateCreated),
    };

    /// <summary>
    /// Payments and PaymentsAmount count member lines; Movements, MoneyIn and MoneyOut count
    /// account bookings; Skipped counts lines set aside.
    /// </summary>
    public sealed record Result(
        int Payments, decimal PaymentsAmount,
        int Movements, decimal MoneyIn, decimal MoneyOut,
        int Skipped,
        List<string> Problems);

    /// <summary>
    /// The import itself: for each ticked line a payment or a booking that does not belong to a
    /// member, and a statement line in the bank. Saved in steps, so a large file does not load the
    /// whole session into memory at once.
    /// </summary>
    public static Result Record(UnitOfWork session, int bankId, IEnumerable<Entry> entries, OperationContext? context = null)
    {
        context ??= OperationContext.None;
        var bank = session.GetObjectByKey<Bank>(bankId)
            ?? throw new InvalidOperationException(MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine.NoBank);

        // Only ticked lines not booked earlier are processed; progress and the loop index count
        // this list, not the whole file.
        var booked = entries.Where(e => e.Ticked && !e.Imported).ToList();

        // The open debts of the members in the file are loaded once, and a payment of one line is
        // visible to the lines after it before anything is saved.
        var members = booked.Where(e => e.Action == Action.Member && e.MemberId != null)
            .Select(e => e.MemberId!.Value).Distinct().Select(id => session.GetObjectByKey<Member>(id))
            .Where(m => m != null).ToList();
        // Debts are loaded once for all members in the file and kept in memory, so a second line
        // for the same member settles what the first line left open, not what the database last
        // held.
        var pending = InstallmentTransaction.LoadUnpaidDebts(session, members!, out var trackers);
        var withCredit = Member.WithCredit(session);

        int payments = 0, movements = 0, skipped = 0;
        decimal paid = 0, moneyIn = 0, moneyOut = 0;
        var problems = new List<string>();

        var sinceCommit = 0;

        for (var i = 0; i < booked.Count; i++)
        {
            if (context.IsCancellationRequested)
                break;
            context.ReportProgress(i, booked.Count, "", ProgressBarEnum.None);

            var entry = booked[i];
            var line = entry.Line;

            // A line the operator left without a match or without an account cannot be booked — it is
            // reported and the rest are booked on their own.
            if (!entry.IsComplete)
            {
                problems.Add(string.Format(
                    entry.Action == Action.Member
                        ? MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine.ProblemNoMember
                        : MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine.ProblemNoAccount,
                    line.Row, line.Date, line.Amount));
                continue;
            }

            // Every hundredth bookable line commits what is pending, keeping the session small on
            // a large file. The check for objects to save skips a commit when all recent lines
            // were reported as problems.
            if (++sinceCommit >= 100 && session.GetObjectsToSave().Count > 0)
            {
                session.CommitChanges();
                sinceCommit = 0;
            }

            var member = entry.Action == Action.Member ? session.GetObjectByKey<Member>(entry.MemberId!.Value) : null;
            // A member removed after preparing is reported like a missing match, before a
            // statement line is created.
            if (entry.Action == Action.Member && member is null)
            {
                problems.Add(string.Format(MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine.ProblemNoMember,
                    line.Row, line.Date, line.Amount));
                continue;
            }

            var statementLine = new BankStatementLine(session)
            {
                BankId = bank,
                Date = line.Date,
                Amount = line.Amount,
                Description = Cut(line.Description, 500),
                Payer = Cut(line.Payer, 200),
                Reference = Cut(line.Reference, 200),
                Fingerprint = line.Fingerprint,
            };

            switch (entry.Action)
            {
                case Action.Member:
                {
                    // Booking the credit once and unfolding it over the debts is the same as a
                    // member with several open debts paying from the dialog: the refund is taken
                    // out only from the debit, as in a manual payment.
                    if (withCredit.Contains(member!.TransactorId))
                    {
                        // Applying credit works on saved data, so everything pending is committed
                        // first; the commit counter restarts because the session was just emptied.
                        session.CommitChanges();
                        sinceCommit = 0;
                        member.ApplyCredit();
                    }

                    // A member without open debts gets an empty list, so the whole amount becomes
                    // credit rather than failing.
                    pending.TryGetValue(member.TransactorId, out var debts);
                    var (transactions, settlements, notes) = member.CalculatePayment(
                        line.Amount, line.Date, Cut(line.Reference, 100) ?? string.Empty, session,
                        debts ?? new(), Cut(line.Text, 4000), keepUnallocated: true, bank: bank);

                    // Every transaction and settlement from the calculation is saved; its notes
                    // join the problems so the operator sees them.
                    transactions.ForEach(t => t.Save());
                    settlements.ForEach(l => l.Save());
                    problems.AddRange(notes);

                    statementLine.Status = BankLineStatus.MemberPayment;
                    statementLine.TransactorId = member;
                    // The first transaction is enough to mark the line as booked for Recorded on
                    // the next import.
                    statementLine.TransactionId = transactions.FirstOrDefault();
                    payments++;
                    paid += line.Amount;
                    break;
                }
                case Action.Account:
                {
                    // The transaction amount is always positive; the direction lives in its type,
                    // revenue for a deposit and expenditure otherwise.
                    var account = session.GetObjectByKey<AccountingCategory>(entry.AccountId!.Value);
                    var transaction = new Transaction(session)
                    {
                        TransactionType = line.IsDeposit ? TransactionType.CashIn : TransactionType.CashOut,
                        Amount = Math.Abs(line.Amount),
                        TransactionDate = line.Date,
                        BankId = bank,
                        AccountingCategoryId = account,
                        InvoiceNo = Cut(line.Reference, 100),
                        Notes = Cut(line.Text, 4000),
                    };
                    transaction.Save();

                    statementLine.Status = BankLineStatus.Account;
                    statementLine.TransactionId = transaction;
                    movements++;
                    // MoneyOut is kept positive: a withdrawal of -40.00 adds 40.00 to it.
                    if (line.IsDeposit)
                        moneyIn += line.Amount;
                    else
                        moneyOut -= line.Amount;
                    break;
                }
                default:
                    // Put aside: no movement; it is remembered so it does not return on a later import.
                    statementLine.Status = BankLineStatus.Skipped;
                    skipped++;
                    break;
            }

            statementLine.Save();
        }

        // The last lines since the final group commit are saved here, also when the loop stopped
        // on cancellation.
        if (session.GetObjectsToSave().Count > 0)
            session.CommitChanges();

        // The trackers returned with the unpaid debts are held alive until every line is
        // committed, so nothing tied to them is collected while the loop still uses the debts they
        // follow.
        GC.KeepAlive(trackers);

        return new Result(payments, paid, movements, moneyIn, moneyOut, skipped, problems);
    }

    /// <summary>
    /// Blank text becomes null, and longer text is cut to the column width: 600 characters of
    /// description keep the first 500.
    /// </summary>
    private static string? Cut(string? text, int length)
        => string.IsNullOrWhiteSpace(text) ? null : text.Length <= length ? text : text[..length];
}
