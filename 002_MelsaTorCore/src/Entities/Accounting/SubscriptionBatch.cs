/*
 * Stores a subscription batch, meaning one due date and amount, and reports per-batch statistics:
 * subscription count, total, amount paid, and flags that compare the subscriptions with the
 * members active on the due date. The statistics for every batch in a session are loaded together
 * by LoadStatistics. They are cached per session for 30 seconds and per instance until a global
 * version counter moves. CreateSubscriptions and DeleteSubscriptions change the batch's
 * subscriptions, commit them and then call ResetCachedValues, so the next read reloads.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.BatchOperations;
using Framework.Enums;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Member = MelsaTor.Core.Entities.Transactors.Member;

namespace MelsaTor.Core.Entities.Accounting;

[HelpPage("installment", "packages")]
[ClassSettings(false, "SvgImages/Icon Builder/Business_EuroCircled.svg", "DateDue")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[Persistent("dbo.tblSubscriptionBatch")]
public class SubscriptionBatch: StampedDBItem {
	/// <summary>
	/// Keyed weakly by Session, so an entry lives no longer than its session. It is not readonly
	/// because StatisticsChanged swaps in a fresh table to drop every entry at once.
	/// </summary>
	private static ConditionalWeakTable<Session, StatisticsCacheEntry> _statisticsCache = new();
	private static readonly TimeSpan StatisticsCacheLifetime = TimeSpan.FromSeconds(30);
	private sealed record BatchStatistics(int Count, decimal Sum, decimal Paid, bool IncorrectCount, bool InvalidSubscriptions, bool MissingMembers) {
		public static readonly BatchStatistics Empty = new(0, 0, 0, false, false, false);
	}

	private sealed class StatisticsCacheEntry {
		public DateTime LoadedAt { get; init; }
		public Dictionary<int, BatchStatistics> Values { get; init; }
	}

	/// <summary>
	/// The instance copy is valid only while _statisticsVersion equals _currentStatisticsVersion,
	/// so bumping the static counter invalidates every loaded batch.
	/// </summary>
	private BatchStatistics _statistics;
	private int _statisticsVersion;
	private static int _currentStatisticsVersion;
	/// <summary>
	/// Number of changed members after which CreateSubscriptions commits the session.
	/// </summary>
	private const int MembersPerSave = 100;

	[Key(true)]
	[MemberDesignTimeVisibility(false)]
	public int SubscriptionBatchId {
		// The key is stored in the base RecordId.
		get => RecordId;
		set => RecordId = value;
	}


	[PropertySettings(TopIndex = 2, SortOrder = ColumnSortOrder.Descending, AllowEdit = true, AllowNew = true)]
	[LocalizedDescription("DateDue", typeof(Localization.Entities.Accounting.SubscriptionBatch))]
	[BogusRule("Date")]
	public DateTime DateDue {
		get => GetPropertyValue<DateTime>();
		set => SetPropertyValue(value);
	}

	[NonPersistent]
	public string DateDueString => DateDue.ToString("dd/MM/yyyy");

	[PropertySettings(TopIndex = 1, AllowEdit = true, AllowNew = true)]
	[LocalizedDescription("Amount", typeof(Localization.Entities.Accounting.SubscriptionBatch))]
	[BogusRule("Amount")]
	public decimal Amount {
		get => GetPropertyValue<decimal>();
		set => SetPropertyValue(value);
	}

	[PropertySettings(IsMultiline = true, AllowEdit = true, AllowNew = true)]
	[LocalizedDescription("Notes", typeof(Localization.Entities.Accounting.SubscriptionBatch))]
	[BogusRule("Paragraph")]
	public string Notes {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}
	[Delayed(true)]
	[Association("FK_tblInstallment_tblSubscriptionBatch")][XmlIgnore]
	public XPCollection<Subscription> Subscriptions => GetCollection<Subscription>(nameof(Subscriptions));

	[NonPersistent]
	[Delayed]
	[PropertySettings(IsReadOnly = true, IsAuxillary = true)]
	[LocalizedDescription("Status", typeof(Localization.Entities.Accounting.SubscriptionBatch))]
	public string Status {
		// Joins the caption of each raised flag on separate lines, and falls back to the Valid
		// caption only when no flag is set.
		get {
			var statistics = GetStatistics();
			var labels = new List<string>();
			if (statistics.IncorrectCount)
				labels.Add(SubscriptionBatchStatus.IncorrectCount.GetEnumItemCaption());
			if (statistics.InvalidSubscriptions)
				labels.Add(SubscriptionBatchStatus.InvalidSubscriptions.GetEnumItemCaption());
			if (statistics.MissingMembers)
				labels.Add(SubscriptionBatchStatus.MissingMembers.GetEnumItemCaption());
			return labels.Count != 0 ? string.Join(Environment.NewLine, labels) : SubscriptionBatchStatus.Valid.GetEnumItemCaption();
		}
	}

	[NonPersistent]
	[Delayed]
	[XmlIgnore]
	[LocalizedDescription("SubscriptionsCount", typeof(Localization.Entities.Accounting.SubscriptionBatch))]
	public int SubscriptionsCount => GetStatistics().Count;

	[NonPersistent]
	[Delayed]
	[XmlIgnore]
	[LocalizedDescription("SubscriptionsSum", typeof(Localization.Entities.Accounting.SubscriptionBatch))]
	public decimal SubscriptionsSum => GetStatistics().Sum;

	[NonPersistent]
	[Delayed]
	[XmlIgnore]
	[LocalizedDescription("SubscriptionsPaid", typeof(Localization.Entities.Accounting.SubscriptionBatch))]
	public decimal SubscriptionsPaid => GetStatistics().Paid;

	[NonPersistent]
	[Delayed]
	[XmlIgnore]
	[LocalizedDescription("SubscriptionsRemain", typeof(Localization.Entities.Accounting.SubscriptionBatch))]
	public decimal SubscriptionsRemain {
		// Can be negative when payments exceed the total, for example Sum 300 and Paid 350 gives
		// -50.
		get {
			var stats = GetStatistics();
			return stats.Sum - stats.Paid;
		}
	}

	public override string Header => $"{DateDueString} {Amount}";

	/// <summary>
	/// Checks in order: a current instance copy, then the per-session table, and loads all batches
	/// only on a miss.
	/// </summary>
	private BatchStatistics GetStatistics() {
		if (_statistics != null && _statisticsVersion == _currentStatisticsVersion)
			return _statistics;
		// An unsaved batch has no rows to query, so it reports zeros and no flags.
		if (Session == null || Session.IsNewObject(this))
			return BatchStatistics.Empty;

		// Reloads when the session has no entry, the entry is older than 30 seconds, or this batch
		// id is absent from it, as happens for a batch saved after the load.
		if (!_statisticsCache.TryGetValue(Session, out var entry) || DateTime.Now - entry.LoadedAt > StatisticsCacheLifetime || !entry.Values.ContainsKey(SubscriptionBatchId)) {
			entry = new StatisticsCacheEntry { LoadedAt = DateTime.Now, Values = LoadStatistics(Session) };
			_statisticsCache.AddOrUpdate(Session, entry);
		}

		// A batch missing even after a reload gets Empty.
		_statistics = entry.Values.TryGetValue(SubscriptionBatchId, out var statistics) ? statistics : BatchStatistics.Empty;
		_statisticsVersion = _currentStatisticsVersion;
		return _statistics;
	}

	private static XPView CreateView(Session session, Type type, DevExpress.Data.Filtering.CriteriaOperator criteria, params ViewProperty[] properties) {
		var view = new XPView(session, type) { Criteria = criteria };
		foreach (var property in properties)
			view.Properties.Add(property);
		return view;
	}

	/// <summary>
	/// Runs four queries once, for batches, subscriptions, payments and registered members, then
	/// joins them in memory for every batch.
	/// </summary>
	private static Dictionary<int, BatchStatistics> LoadStatistics(Session session) {
		var batchView = CreateView(session, typeof(SubscriptionBatch), null, new ViewProperty("Id", SortDirection.None, "[SubscriptionBatchId]", false, true),
			new ViewProperty("DateDue", SortDirection.None, "[DateDue]", false, true));
		var subscriptionView = CreateView(session, typeof(Subscription), new DevExpress.Data.Filtering.NotOperator(new DevExpress.Data.Filtering.NullOperator("SubscriptionBatchId")), new ViewProperty("Id", SortDirection.None, "[InstallmentId]", false, true),
			new ViewProperty("Batch", SortDirection.None, "[SubscriptionBatchId.SubscriptionBatchId]", false, true), new ViewProperty("Transactor", SortDirection.None, "[TransactorId.TransactorId]", false, true),
			new ViewProperty("Amount", SortDirection.None, "[Amount]", false, true));
		// Grouped by installment, and each payment contributes its own Amount or, when that is
		// null, its transaction's Amount.
		var paymentView = CreateView(session, typeof(InstallmentTransaction), null, new ViewProperty("Installment", SortDirection.None, "[InstallmentId.InstallmentId]", true, true),
			new ViewProperty("Paid", SortDirection.None, "Sum(IsNull([Amount], [TransactionId.Amount]))", false, true));
		var memberView = CreateView(session, typeof(Member), new DevExpress.Data.Filtering.NotOperator(new DevExpress.Data.Filtering.NullOperator("RegisterDate")), new ViewProperty("Id", SortDirection.None, "[TransactorId]", false, true),
			new ViewProperty("Register", SortDirection.None, "[RegisterDate]", false, true), new ViewProperty("Unregister", SortDirection.None, "[UnRegisterDate]", false, true));

		var paidByInstallment = new Dictionary<int, decimal>();
		// Payments with no installment are ignored, and a null sum counts as 0.
		foreach (ViewRecord row in paymentView)
			if (row["Installment"] != null)
				paidByInstallment[Convert.ToInt32(row["Installment"])] = Convert.ToDecimal(row["Paid"] ?? 0);

		// Subscriptions without a transactor are kept with a null TransactorId so that they can
		// raise the InvalidSubscriptions flag.
		var subscriptionsByBatch = subscriptionView.Cast<ViewRecord>().GroupBy(r => Convert.ToInt32(r["Batch"])).ToDictionary(g => g.Key, g => g.Select(r => (
			Id: Convert.ToInt32(r["Id"]),
			TransactorId: r["Transactor"] != null ? Convert.ToInt32(r["Transactor"]) : (int?)null,
			Amount: Convert.ToDecimal(r["Amount"] ?? 0))).ToList());

		var memberPeriods = memberView.Cast<ViewRecord>().Select(r => (
			Id: Convert.ToInt32(r["Id"]),
			From: (DateTime)r["Register"],
			To: r["Unregister"] as DateTime?)).ToList();

		// Its result is used as groups keyed by member id, each holding periods with From and To.
		var memberships = MembershipPeriod.Load(session);

		var statistics = new Dictionary<int, BatchStatistics>();
		foreach (ViewRecord row in batchView) {
			var id = Convert.ToInt32(row["Id"]);
			var date = (DateTime)row["DateDue"];
			// A member counts as active when registered on or before the due date and either never
			// unregistered or unregistered after it, so unregistering on the due date itself
			// excludes them.
			var activeMembers = memberPeriods.Where(m => m.From <= date && (!m.To.HasValue || m.To > date)).Select(m => m.Id).ToHashSet();
			// Members with a membership period covering the due date (From inclusive, To
			// exclusive) are added, and the set removes duplicates.
			activeMembers.UnionWith(memberships.Where(member => member.Any(period => period.From <= date && period.To > date)).Select(member => member.Key));

			var subscriptions = subscriptionsByBatch.TryGetValue(id, out var items) ? items : [];
			var subscribedMembers = subscriptions.Where(s => s.TransactorId.HasValue).Select(s => s.TransactorId.Value).ToHashSet();
			// With 10 active members and 9 subscriptions, IncorrectCount is set. If one of those
			// subscriptions has no transactor, or its transactor is not active,
			// InvalidSubscriptions is set. Any active member without a subscription sets
			// MissingMembers. The count includes duplicate subscriptions for one member.
			statistics[id] = new BatchStatistics(
				subscriptions.Count,
				subscriptions.Sum(s => s.Amount),
				subscriptions.Sum(s => paidByInstallment.TryGetValue(s.Id, out var paid) ? paid : 0),
				activeMembers.Count != subscriptions.Count,
				subscriptions.Any(s => !s.TransactorId.HasValue || !activeMembers.Contains(s.TransactorId.Value)),
				activeMembers.Any(m => !subscribedMembers.Contains(m)));
		}
		return statistics;
	}

	private void ResetCachedValues() {
		_statistics = null;
		StatisticsChanged();
	}

	/// <summary>
	/// Clears the cache for all sessions and bumps the version atomically, so every instance
	/// recomputes on its next read.
	/// </summary>
	internal static void StatisticsChanged() {
		_statisticsCache = new();
		Interlocked.Increment(ref _currentStatisticsVersion);
	}

	public SubscriptionBatch() {
	}

	public SubscriptionBatch(Session session) : base(session) {
	}

	/// <summary>
	/// Does nothing unless the session is a DBItemSession. It first creates or updates one
	/// subscription per member active on DateDue, then deletes subscriptions that no longer match
	/// an active member, unless they have payments.
	/// </summary>
	public void CreateSubscriptions(OperationContext context = null) {
		context ??= OperationContext.None;
		if (Session is not DBItemSession session)
			return;
		var members = new Framework.XPO.DBItemCollection<Member>(session, Member.GetActiveMemberCriteria(DateDue)).ToList();
		var creditedMembers = Member.WithCredit(session);
		// When a member has several subscriptions, only the first is compared and updated.
		var existingSubscriptions = Subscriptions.Where(sub => sub.TransactorId != null).GroupBy(sub => sub.TransactorId.TransactorId).ToDictionary(group => group.Key, group => group.First());
		var processedMembers = 0;
		var membersTotal = members.Count;
		var unsavedMembers = 0;
		foreach (var member in members) {
			if (context.IsCancellationRequested)
				break;

			processedMembers++;
			context.ReportProgress(processedMembers, membersTotal);

			var created = !existingSubscriptions.TryGetValue(member.TransactorId, out var subscription);
			// Members whose subscription already has this amount and due date are skipped
			// entirely, so no log entry is written, no credit is applied and they do not count
			// towards the next commit.
			if (created || subscription.Amount != Amount || subscription.DateDue != DateDue) {
				context.Log(new(NotificationType.Information, $"{(created ? Localization.Entities.Accounting.SubscriptionBatch.MemberInstallmentCreate : Localization.Entities.Accounting.SubscriptionBatch.MemberInstallmentEdit) } {member}"));
				subscription ??= new Subscription(session) { SubscriptionBatchId = this, TransactorId = member };
				subscription.Amount = Amount;
				subscription.DateDue = DateDue;
				subscription.CreditApplied();
				subscription.Save();
				if (creditedMembers.Contains(member.TransactorId)) {
					var amount = member.ApplyCredit();
					if (amount > 0)
						context.Log(new(NotificationType.Information, string.Format(Localization.Generic.CreditApplied, member.Header, amount.ToString("N2"))));
				}
				// Commits every 100 changed members, for example 250 changes give commits at 100
				// and 200, and the remaining 50 are committed after the loop.
				if (++unsavedMembers == MembersPerSave) {
					session.CommitChanges();
					unsavedMembers = 0;
				}
			}
		}
		if (unsavedMembers > 0)
			session.CommitChanges();
		// The reload makes the collection include the new subscriptions before obsolete ones are
		// looked for.
		Subscriptions.Reload();

		// Cancelling skips deletion, but the commits already made remain.
		if (context.IsCancellationRequested)
			return;

		var memberIds = new HashSet<int>(members.Select(m => m.TransactorId));
		// Obsolete means the subscription has no transactor or its transactor is not in the
		// active-member list just processed.
		var obsolete = Subscriptions.Where(s => s.TransactorId == null || !memberIds.Contains(s.TransactorId.TransactorId)).ToList();
		processedMembers = 0;
		membersTotal = obsolete.Count;
		var deleted = 0;
		foreach (var subscription in obsolete) {
			processedMembers++;
			context.ReportProgress(processedMembers, membersTotal);
			// Subscriptions with payments are kept and only reported as warnings.
			if (subscription.InstallmentTransactions.Any())
				context.Log(new(NotificationType.Warning, string.Format(Localization.Entities.Accounting.SubscriptionBatch.MemberInstallmentHasPayments, subscription.TransactorName)));
			else {
				context.Log(new(NotificationType.Information, Localization.Entities.Accounting.SubscriptionBatch.MemberInstallmentDelete + " " + subscription.TransactorName));
				subscription.Delete();
				deleted++;
			}
		}
		if (deleted > 0)
			session.CommitChanges();
		Subscriptions.Reload();
		// The counts changed, so every cached statistic is dropped.
		ResetCachedValues();
	}

	/// <summary>
	/// Deletes each subscription of the batch that has no installment transactions and warns about
	/// the rest, then commits once.
	/// </summary>
	public void DeleteSubscriptions(OperationContext context = null) {
		context ??= OperationContext.None;
		if (Session is not DBItemSession session)
			return;
		var currentItem = 0;
		var totalItems = Subscriptions.Count;
		Subscriptions.DeleteObjectOnRemove = true;
		// Iterates over a copy because deleting removes items from Subscriptions. Returning inside
		// the lambda skips only the current item, so after cancellation the remaining items are
		// passed over one by one.
		Subscriptions.ToList().ForEach(subscription => {
			if (context.IsCancellationRequested)
				return;
			context.ReportProgress(++currentItem, totalItems);
			if (subscription.InstallmentTransactions.Any())
				context.Log(new(NotificationType.Warning, string.Format(Localization.Entities.Accounting.SubscriptionBatch.MemberInstallmentHasPayments, subscription.TransactorName)));
			else {
				context.Log(new(NotificationType.Information, Localization.Entities.Accounting.SubscriptionBatch.MemberInstallmentDelete + " " + subscription.TransactorName));
				subscription.Delete();
			}
		});
		context.Log(new(NotificationType.Information, Framework.Localization.Generic.Saving));
		// Runs even after cancellation, so the deletions made before it are saved.
		session.CommitChanges();
		ResetCachedValues();
	}
}
