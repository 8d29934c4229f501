/*
 * Stores the link between an installment and the transaction that pays it, and turns payroll
 * payment files into such links. Import reads every DataTable row and finds the payer through
 * PayrollCodes. It reads the amount with ParseAmount and the date, and skips rows whose member,
 * day and invoice PaymentsOfDates already knows. For each accepted row, the member's unpaid
 * installments, preloaded once by LoadUnpaidDebts, go to the member's CalculatePayment. The
 * transactions and links it returns are saved in one shared session, committed in batches and at
 * the end. Each new transaction is fed back into PaymentsOfDates, so later rows of the same file
 * see it.
 */
using MelsaTor.Core.Entities.Transactors;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.BatchOperations;
using Framework.Entities.Customers;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Localization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace MelsaTor.Core.Entities.Accounting {
    [ClassSettings(false, "SvgImages/Icon Builder/Business_Cash.svg", nameof(InstallmentId))]
    [Persistent(@"dbo.tblInstallmentTransaction")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    public partial class InstallmentTransaction : StampedDBItem {

		/// <summary>
		/// Rows handled between intermediate commits in Import. The counter counts rows, not saved
		/// objects, so the commit happens at the first row past the hundredth that finds pending
		/// changes.
		/// </summary>
		private const int RowsPerSave = 100;

        [Key(true), MemberDesignTimeVisibility(false)]
        public int InstallmentTransactionId {
            get { return RecordId; }
            set { RecordId = value; }
        }

        /// <summary>
        /// The installment this link settles. It cannot be left empty in the editor, and the lookup
        /// shows its BaseHeader.
        /// </summary>
        [Association("FK_tblInstallmentTransaction_tblInstallment")]
        [PropertySettings("InstallmentRowId",
            canBeEmpty: false, canBeNew: true, displayMode:LookupDisplayMode.RowId)]
        [Lookup(DisplayProperty = "BaseHeader",
            RowIdAttributes="[NonPersistent]",
            NameAttributes="[NonPersistent]" +
                "[LocalizedDescription(nameof(InstallmentName), typeof(Localization.Entities.Accounting.InstallmentTransaction))]" +
                "[PropertySettings(visibleIndex: 1)]")]
        public Installment InstallmentId {
            get { return GetPropertyValue<Installment>(nameof(InstallmentId)); }
            set { SetPropertyValue(nameof(InstallmentId), value); }
        }

        /// <summary>
        /// The read-only columns below mirror the linked installment and transaction. Each yields
        /// null while its link is unset, so the grid shows an empty cell instead of failing.
        /// </summary>
        [NonPersistent, LocalizedDescription(nameof(InstallmentTransactor), typeof(Localization.Entities.Accounting.InstallmentTransaction)),
            PropertySettings(
            allowEdit: false,
            visibleIndex: 0
            )]
        public string InstallmentTransactor => InstallmentId?.TransactorName;

        [NonPersistent, LocalizedDescription(nameof(InstallmentDate), typeof(Localization.Entities.Accounting.InstallmentTransaction)),
            PropertySettings(
            allowEdit: false,
            visibleIndex: 2
            )]
        public DateTime? InstallmentDate => InstallmentId?.DateDue;

        [NonPersistent, LocalizedDescription(nameof(InstallmentAmount), typeof(Localization.Entities.Accounting.InstallmentTransaction)), PropertySettings(
            allowEdit: false,
            visibleIndex: 3
            )]
        public decimal? InstallmentAmount => InstallmentId?.Amount;

        /// <summary>
        /// The paying transaction. Unlike the installment it may be empty, and the grid sorts by
        /// its date, descending.
        /// </summary>
        [Association("FK_tblInstallmentTransaction_tblTransaction")]
        [PropertySettings("TransactionRowId",
            canBeEmpty: true, canBeNew: true, displayMode: LookupDisplayMode.RowId)]
        [Lookup(DisplayProperty = "Header",
            RowIdAttributes="[NonPersistent]",
            NameAttributes="[NonPersistent]")]
        public Transaction TransactionId {
            get { return GetPropertyValue<Transaction>(nameof(TransactionId)); }
            set { SetPropertyValue(nameof(TransactionId), value); }
        }

        [NonPersistent, LocalizedDescription(nameof(TransactionDate), typeof(Localization.Entities.Accounting.InstallmentTransaction)),
            PropertySettings(
            allowEdit: false,
            sortOrder: DevExpress.Data.ColumnSortOrder.Descending,
            visibleIndex: 4
            )]
        public DateTime? TransactionDate => TransactionId?.TransactionDate;

        [NonPersistent, LocalizedDescription(nameof(TransactionAmount), typeof(Localization.Entities.Accounting.InstallmentTransaction)),
            PropertySettings(
            allowEdit: false,
            visibleIndex: 5
            )]
        public decimal? TransactionAmount => TransactionId?.Amount;

        // null = allocate the full transaction amount, value = what actually landed
        // on the installment.
        public decimal? Amount {
            get { return GetPropertyValue<decimal?>(nameof(Amount)); }
            set { SetPropertyValue(nameof(Amount), value); }
        }

        /// <summary>
        /// Worked example: a transaction of 200 with Amount 80 allocates 80, and with Amount null
        /// it allocates 200. With neither Amount nor transaction it allocates zero. Import sums
        /// this over the returned links to find the surplus.
        /// </summary>
        [NonPersistent, LocalizedDescription(nameof(AllocatedAmount), typeof(Localization.Entities.Accounting.InstallmentTransaction)),
            PropertySettings(
            allowEdit: false,
            visibleIndex: 6
            )]
        public decimal AllocatedAmount => Amount ?? TransactionId?.Amount ?? decimal.Zero;

        /// <summary>
        /// Null parts become empty text, so a link without a transaction reads as the installment
        /// header followed by " ()".
        /// </summary>
        public override string Header => this.InstallmentId?.Header + " (" + this.TransactionId?.Header + ")";

        public InstallmentTransaction() : base() { }
        public InstallmentTransaction(Session session) : base(session) { }

        /// <summary>
        /// A link tied to a transaction is removed by deleting that transaction instead of this
        /// row. Only a link with no transaction is deleted directly.
        /// </summary>
        public override void DeleteFromList() {
            if (this.TransactionId == null) base.DeleteFromList();
            else this.TransactionId.Delete();
        }

        /// <summary>
        /// Builds collections of the transactors, voucher packets, vouchers, installments and
        /// transactions related to the links matching criteria. Criteria is always evaluated inside
        /// an Exists over InstallmentTransactions, so it must be written against this class's
        /// members.
        /// </summary>
        public static List<XPCollection> GridPreLoad(Session session, Type type, CriteriaOperator criteria) {

            // Matches objects whose InstallmentTransactions contain at least one link satisfying
            // criteria. The first three loads wrap it once more under Installments.
            CriteriaOperator linkedToInstallment(string collection) =>
                new AggregateOperand(collection, Aggregate.Exists, criteria);

            var loads = new List<XPCollection>();
            loads.AddRange(XPOHelper.LoadEachClass(session, typeof(TransactorBase), new AggregateOperand("Installments", Aggregate.Exists, linkedToInstallment("InstallmentTransactions"))));
            loads.AddRange(XPOHelper.LoadEachClass(session, typeof(VoucherPacket), new AggregateOperand("Installments", Aggregate.Exists, linkedToInstallment("InstallmentTransactions"))));
            loads.AddRange(XPOHelper.LoadEachClass(session, typeof(Voucher), new AggregateOperand("Installments", Aggregate.Exists, linkedToInstallment("InstallmentTransactions"))));
            loads.AddRange(XPOHelper.LoadEachClass(session, typeof(Installment), linkedToInstallment("InstallmentTransactions")));
            loads.AddRange(XPOHelper.LoadEachClass(session, typeof(Transaction), new AggregateOperand("InstallmentTransactions", Aggregate.Exists, criteria)));
            return loads;
        }

        /// <summary>
        /// The field-name parameters name the DataTable columns to read. invoiceNoFieldName may be
        /// null or empty, which gives every row an empty invoice number. bankId, when given,
        /// selects the Bank passed to each payment calculation.
        /// </summary>
        public static void Import(DataTable importTable, string payrollCodeFieldName, string amountFieldName, string dateFieldName, string invoiceNoFieldName, CustomerUser customerUser, OperationContext context = null, int? bankId = null) {

            // A null context becomes OperationContext.None, so the logging, progress and
            // cancellation calls below need no null checks.
            context ??= OperationContext.None;

            // All lookups, new transactions and links share this one session, which the loop
            // commits in batches.
            var session = XPOHelper.CreateSession();
            var bank = bankId is int id ? session.GetObjectByKey<Bank>(id) : null;
            var rows = importTable.Rows.Cast<DataRow>().ToList();

            var codes = new PayrollCodes(session);

            // Members for every code in the file, including rows that later fail validation, are
            // gathered once so their unpaid debts can be loaded in bulk. Distinct lists a member
            // found by several rows only once.
            var matched = rows.SelectMany(row => codes.Find(row[payrollCodeFieldName])).Distinct().ToList();
            // Only the calendar days of parseable dates are kept. PaymentsOfDates loads the
            // existing payments of those days.
            var paid = rows.Select(row => ReflectionFunctions.TryParse<DateTime?>(row[dateFieldName]))
                     .OfType<DateTime>().Select(date => date.Date).Distinct().ToList();
            var payments = new PaymentsOfDates(session, paid);
            // kept receives the loaded collections, which GC.KeepAlive holds until Import ends.
            var unpaidDebts = LoadUnpaidDebts(session, matched, out var kept);

            // Read once before the loop and tested against each payer's TransactorId.
            var membersWithCredit = Member.WithCredit(session);
            var recordsSaved = 0;


            // Each row is checked in order: exactly one member, a parseable non-zero amount, a
            // date, and no earlier payment for the same member, day and invoice. A failing check
            // logs a warning and the loop moves to the next row.
            for (int i = 0, n = rows.Count; i < n; i++) {
                // Cancelling stops reading rows, but the changes already made are still committed
                // after the loop.
                if (context.IsCancellationRequested)
                    break;

                var row = rows[i];
                context.ReportProgress(i, rows.Count);


                // This commit saves what earlier rows built, before this row adds more.
                if (++recordsSaved >= RowsPerSave && session.GetObjectsToSave().Count > 0) { 
                    session.CommitChanges();
                    recordsSaved = 0;
                }

                var codeValue = row[payrollCodeFieldName];

                // Only a single match is accepted. Zero or several members for a code are reported
                // and the row is skipped.
                var payers = codes.Find(codeValue);
                if (payers.Count == 0) {
                    context.Log(new OperationLogMessage(NotificationType.Warning, $"Δεν βρέθηκε μέλος με κωδικό μισθοδοσίας: {codeValue}"), @"");
                } else if (payers.Count > 1) {
                    context.Log(new OperationLogMessage(NotificationType.Warning, $"Βρέθηκαν {payers.Count} μέλη με κωδικό μισθοδοσίας: {codeValue}"), @"");
                } else {
                    var payer = payers.First();

                    // Worked example: "1.234,56" parses to 1234.56, while a blank or malformed
                    // cell yields null and is reported.
                    var amount = ParseAmount(row[amountFieldName]);
                    if (!amount.HasValue) {
                        context.Log(new OperationLogMessage(NotificationType.Warning, $"Το ποσό '{row[amountFieldName]}' δεν είναι σωστό"), @"");
                        continue;
                    }
                    // Zero is rejected, but a negative amount passes and is reported further down
                    // as a correction.
                    if (amount == 0) {
                        context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Localization.Generic.PaymentIsZero, payer.Header)), @"");
                        continue;
                    }

                    var date = ReflectionFunctions.TryParse<DateTime?>(row[dateFieldName]);
                    if (!date.HasValue) {
                        context.Log(new OperationLogMessage(NotificationType.Warning, $"Η ημερομηνία '{row[dateFieldName]}' δεν είναι σωστή"), @"");
                        continue;
                    }
                    // Trimmed, and empty when no column is named or the cell is null, so Find
                    // always receives a non-null string.
                    var invoiceNo = string.IsNullOrEmpty(invoiceNoFieldName) ? string.Empty : row[invoiceNoFieldName]?.ToString()?.Trim() ?? string.Empty;
                    // Duplicate checks use the date without its time, while CalculatePayment below
                    // gets the full parsed value.
                    var paidOn = date.Value.Date;
                    var onInvoice = invoiceNo.Length > 0 ? " και αριθμό τιμολογίου " + invoiceNo : string.Empty;
                    // AlreadyImported means a payment for this member, day and invoice existed
                    // before the import. Repeated means an earlier row of this file created one.
                    var (alreadyImported, repeated) = payments.Find(payer.TransactorId, paidOn, invoiceNo);
                    if (alreadyImported) {
                        context.Log(new OperationLogMessage(NotificationType.Warning, $"Υπάρχει ήδη συναλλαγή για το μέλος {payer.Header} με ημερομηνία {paidOn:dd/MM/yyyy}{onInvoice}"), @"");
                        continue;
                    }
                    // A repeated row is only reported; it is still processed and creates its own
                    // payment.
                    if (repeated) {
                        context.Log(new OperationLogMessage(NotificationType.Warning, $"Το μέλος {payer.Header} υπάρχει πάνω από μία φορά στο αρχείο με ημερομηνία {paidOn:dd/MM/yyyy}{onInvoice}: καταχωρήθηκαν όλες οι γραμμές"), @"");
                    }

                    // If member has credit, save existing records first before calculation
                    // to avoid concurency problem
                    // we cannot do this for all members on the loop because we also create debts and payments
                    // which must be kept in session in order to commit
                    if (membersWithCredit.Contains(payer.TransactorId)) {
                        // Committing here also resets the batch counter, so the next periodic
                        // commit counts from this point.
                        if (session.GetObjectsToSave().Count > 0) {
                            session.CommitChanges();
                            recordsSaved = 0;
                        }

                        // ApplyCredit returns the amount applied; only a positive result is
                        // logged.
                        var applied = payer.ApplyCredit();
                        if (applied > decimal.Zero) {
                            context.Log(new OperationLogMessage(NotificationType.Success, string.Format(Localization.Generic.CreditApplied, payer.Header, applied.ToString("N2"))), @"");
                        }
                    }

                    // Members without unpaid installments have no entry in unpaidDebts and get an
                    // empty list. For members that have one, the same list object is passed for
                    // every row of that member.
                    var (transactions, links, messages) = payer.CalculatePayment(amount.Value, date.Value, invoiceNo, session,
                        unpaidDebts.TryGetValue(payer.TransactorId, out var balance) ? balance : new List<Installment>(), null, true, bank);

                    // Each new transaction is registered in payments right after saving. This lets
                    // a later row with the same member, day and invoice be flagged as repeated.
                    if (transactions != null) {
                        transactions.ForEach(item => {
                            item.Save();
                            payments.Add(item);
                        });
                    }
                    if (links != null) {
                        links.ForEach(item => {
                            item.Save();
                        });
                    }
                    if (messages != null) { messages.ForEach(item => { context.Log(new OperationLogMessage(NotificationType.Warning, item), @""); }); }
                    if (transactions?.Any() == true) {
                        context.Log(new OperationLogMessage(NotificationType.Success, "Δημιουργήθηκε συναλλαγή για το μέλος " + payer.Header), @"");
                    }

                    // The surplus is kept as credit.
                    var unallocated = amount.Value - links.Sum(link => link.AllocatedAmount);
                    // Worked example: a payment of 150 whose links allocate 100 and 30 leaves 20,
                    // which is reported as kept as credit. A fully allocated payment logs nothing
                    // here.
                    if (unallocated > decimal.Zero) {
                        context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Localization.Generic.PaymentKeptAsCredit, payer.Header, unallocated.ToString("N2"))), @"");
                    }

                    // A payment with a negative amount is a correction towards the
                    // member's account.
                    if (amount < 0) {
                        context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Localization.Generic.PaymentCorrectionRecorded, payer.Header, amount.Value.ToString("N2"))), @"");
                    }
                }
            }
            // Commits what the last partial batch left pending, also after a cancellation.
            if (session.GetObjectsToSave().Count > 0){
                session.CommitChanges();
            }

            // Keeps the preloaded installment collections reachable until the whole import has
            // run.
            GC.KeepAlive(kept);
        }

        /// <summary>
        /// Loads the unpaid installments of the given members, with their payments, in queries of
        /// at most 1000 member ids each. The result is grouped by member id, and each list is
        /// ordered by InstallmentId. A member without unpaid installments gets no key.
        /// </summary>
        internal static Dictionary<int, List<Installment>> LoadUnpaidDebts(Session session, IEnumerable<Member> members, out List<XPCollection> kept) {
            kept = new List<XPCollection>();
            foreach (var batch in members.Select(member => member.TransactorId).Chunk(1000)) {
                CriteriaOperator ids = new InOperator("TransactorId.TransactorId", batch);
                kept.AddRange(Installment.LoadWithPayments(session, typeof(Installment),
                    CriteriaOperator.And(ids, Installment.UnpaidCriteria())));
            }
            // Installments without a transactor are dropped, since they cannot be grouped by
            // member.
            return kept
                .SelectMany(collection => collection.OfType<Installment>())
                .Where(debt => debt.TransactorId != null)
                .GroupBy(debt => debt.TransactorId.TransactorId)
                .ToDictionary(member => member.Key, member => member.OrderBy(debt => debt.InstallmentId).ToList());
        }

        /// <summary>
        /// Non-text values go to ReflectionFunctions.TryParse. Text is accepted either with
        /// thousands grouping or as a plain number whose single separator is the decimal point.
        /// Anything else yields null.
        /// </summary>
        public static decimal? ParseAmount(object value) {
            if (value is not string text) return ReflectionFunctions.TryParse<decimal?>(value);
            text = text.Trim();

            var grouped = GroupedAmount.Match(text);
            // The grouped form is tried first, so "1,234" is read as 1234, not as 1.234.
            if (grouped.Success) {
                var thousands = grouped.Groups["group"].Value;
                // With "1.234.56" the repeated group cannot take ".56", so it becomes the
                // decimals. It starts with the grouping dot, and the check below rejects it.
                var decimals = grouped.Groups["decimals"].Value;
                // The decimal separator cannot be the grouping one
                if (decimals.StartsWith(thousands)) return null;
                // Worked example: "1.234,56" has group "." and decimals ",56". Cutting three
                // characters leaves "1.234", dropping the dots gives "1234", and appending ".56"
                // gives 1234.56.
                text = text[..^decimals.Length].Replace(thousands, string.Empty) + decimals.Replace(',', '.');
            } else if (PlainAmount.IsMatch(text)) {
                // Plain text has at most one separator, so a comma is the decimal point: "12,50"
                // becomes 12.50, and "0,123" becomes 0.123 because grouping cannot start with
                // zero.
                text = text.Replace(',', '.');
            } else {
                return null;
            }
            // Only a leading sign and a decimal point are allowed, in invariant form, which is the
            // form built above.
            return decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var amount) ? amount : null;
        }

        /// <summary>
        /// An optional sign, a first group of one to three digits not starting with zero, then
        /// groups of three using one and the same separator, and an optional fraction after either
        /// separator.
        /// </summary>
        static readonly Regex GroupedAmount = new(@"^[+-]?[1-9]\d{0,2}(?<group>[.,])\d{3}(\k<group>\d{3})*(?<decimals>[.,]\d+)?$", RegexOptions.Compiled);
        static readonly Regex PlainAmount = new(@"^[+-]?\d+([.,]\d+)?$", RegexOptions.Compiled);

        /// <summary>
        /// Finds the members filed under a payroll code cell. It is built once from every member
        /// with a non-null PayrollCode and keeps two indexes: spelled codes, compared like the
        /// database, and numbers without leading zeros.
        /// </summary>
        sealed class PayrollCodes {

            // Case and accent insensitive, as a Greek collation compares
            static readonly StringComparer AsTheDatabase =
                StringComparer.Create(CultureInfo.GetCultureInfo("el-GR"), CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);

            // Every code under which a member is filed, both spellings answering to it
            private readonly Dictionary<string, List<Member>> _byCode = new(AsTheDatabase);
            /// <summary>
            /// Keyed by the trimmed code without leading zeros and compared ordinally, so "0042"
            /// and "42" share the key "42".
            /// </summary>
            private readonly Dictionary<string, List<Member>> _byNumber = new();

            public PayrollCodes(Session session) {
                foreach (Member member in new XPCollection<Member>(session, new NotOperator(new NullOperator(nameof(Member.PayrollCode))))) {
                    // Every member is filed under its code with trailing spaces removed, so even a
                    // blank code is indexed here.
                    Add(_byCode, member.PayrollCode.TrimEnd(), member);
                    // Blank codes are left out of the number index.
                    if (member.PayrollCode.Trim().Length > 0) {
                        Add(_byNumber, member.PayrollCode.Trim().TrimStart('0'), member);
                    }
                }
            }

            static void Add(Dictionary<string, List<Member>> members, string key, Member member) {
                // Several members may share a code; Find returns them all and Import reports that
                // case instead of choosing one.
                if (!members.TryGetValue(key, out var bucket)) members[key] = bucket = new List<Member>();
                bucket.Add(member);
            }

            // The cell as the connection read it. A number means the member may be
            // filed under a padded spelling of it.
            public List<Member> Find(object code) {
                // A numeric cell such as 42 is written in invariant form as "42". It is then found
                // under a member filed as "0042".
                var numeric = code is double or float or decimal or long or int or short;
                var text = numeric
                    ? Convert.ToDecimal(code).ToString(CultureInfo.InvariantCulture)
                    : Convert.ToString(code)?.Trim() ?? string.Empty;

                // Digit-only text not starting with zero is treated like a number. Text with a
                // leading zero, letters or other characters must match a spelled code. So "0042"
                // read as text only finds a member filed as "0042", ignoring case, accents and
                // trailing spaces.
                if (numeric || (text.Length > 0 && text[0] != '0' && text.All(char.IsAsciiDigit))) {
                    // The stored list is returned as is; a miss returns a new empty list.
                    return _byNumber.TryGetValue(text.TrimStart('0'), out var members) ? members : new List<Member>();
                }
                return _byCode.TryGetValue(text, out var spelled) ? spelled : new List<Member>();
            }
        }

        // The payments already in the database on the dates of the import, together
        // with those the import creates. The invoice number is compared in memory,
        // so that '24' and '24 ' are one invoice.
        sealed class PaymentsOfDates {

            private static readonly StringComparer AsTheDatabase = StringComparer.Create(
                CultureInfo.GetCultureInfo("el-GR"), CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);

            // The payments, by date, each with its invoice and whether it was there
            // before this import began
            private readonly Dictionary<(int, DateTime), List<(string, bool)>> _payments = new();

            /// <summary>
            /// Loads the member, date and invoice of every transaction whose date part is one of
            /// the import's days, in queries of at most 1000 dates. Each one is marked as existing
            /// before the import.
            /// </summary>
            public PaymentsOfDates(Session session, IEnumerable<DateTime> dates) {
                foreach (var batch in dates.Chunk(1000)) {
                    var view = new XPView(session, typeof(Transaction)) { Criteria = new InOperator(new FunctionOperator(FunctionOperatorType.GetDate, new OperandProperty(nameof(Transaction.TransactionDate))), batch.Select(date => new OperandValue(date))) };
                    view.AddProperty("Member", "[TransactorId.TransactorId]");
                    view.AddProperty("Date", "[TransactionDate]");
                    view.AddProperty("InvoiceNo", "[InvoiceNo]");
                    foreach (ViewRecord record in view) {
                        // Transactions without a member are skipped, as they cannot match a payer.
                        if (record["Member"] is int member) {
                            Add(member, (DateTime)record["Date"], record["InvoiceNo"] as string, before: true);
                        }
                    }
                }
            }

            // A payment the import has just created belongs to the same batch
            public void Add(Transaction payment) {
                // Recorded like the loaded ones but marked as created by this import; a
                // transaction without transactor is ignored.
                if (payment.TransactorId != null) {
                    Add(payment.TransactorId.TransactorId, payment.TransactionDate, payment.InvoiceNo, before: false);
                }
            }

            /// <summary>
            /// Keys use the date part only, so payments at different times of one day share a
            /// bucket.
            /// </summary>
            private void Add(int member, DateTime date, string invoiceNo, bool before) {
                if (_payments.TryGetValue((member, date.Date), out var invoices) == false) {
                    _payments[(member, date.Date)] = invoices = new List<(string, bool)>();
                }
                invoices.Add((invoiceNo, before));
            }

            // (already imported, repeated): a payment of the same date may carry
            // another invoice, which is a payment of its own, not a duplicate.
            public (bool AlreadyImported, bool Repeated) Find(int member, DateTime date, string invoiceNo) {
                // No payment for the member on that day sets neither flag.
                if (_payments.TryGetValue((member, date.Date), out var same) == false) return (false, false);

                // Invoices match after trailing spaces are removed, ignoring case and accents. A
                // stored null invoice never matches, even when the row's invoice is empty, so such
                // a payment is never flagged.
                var ours = same.Where(p => p.Item1 != null && AsTheDatabase.Equals(p.Item1.TrimEnd(), invoiceNo.TrimEnd())).ToList();
                // Both flags can be true together: one payment predates the import and another
                // came from an earlier row.
                return (ours.Any(p => p.Item2), ours.Any(p => !p.Item2));
            }
        }
    }
}
