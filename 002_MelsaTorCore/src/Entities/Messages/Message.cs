using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.BatchOperations;
using Framework.Entities.Customers;
using Framework.Enums;
using Framework.WebApi.Client;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Messages;
using MelsaTor.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FrameworkRes = Framework.Localization.Generic;
using MessageRes = MelsaTor.Core.Localization.Entities.Messages.Message;
namespace MelsaTor.Core.Entities.Messages
{
	/// <summary>
	/// The base entity for messages - can be email message or sms message.
	/// </summary>
	[ClassSettings(false, "SvgImages/Outlook Inspired/Glyph_Mail.svg", nameof(Subject))]
	[Persistent("dbo.tblMessage")]
	[OptimisticLocking(false)]
	[DeferredDeletion(false)]
	public class Message: StampedDBItem
	{
		[NonPersistent]
		public override bool EnableChangeLog { get; set; }

		/// <summary>
		/// This itens are used to populate objects that will be sent as new Messages. 
		/// Complies with <see cref="NonPersistentObjectTypesAttribute" />
		/// </summary>
		[MemberDesignTimeVisibility(false)]
		public static Type[] NewRecordTypes => new Type[] {typeof(SMS), typeof(Email)};

		#region Columns mapping

		/// <summary>
		/// The ID
		/// </summary>
		[Key(true)]
		[MemberDesignTimeVisibility(false)]
		public int MessageId
		{
			get => RecordId;
			set => RecordId = value;
		}

		/// <summary>
		/// Date of sending this message
		/// </summary>
		[LocalizedDescription("DateSent", typeof(MessageRes))]
		[PropertySettings("", null, true, true, false, false, false, 1, ColumnSortOrder.Descending, 10, 0, true, false, 1, false, false, false, false)]
		public DateTime? DateSent
		{
			get => GetPropertyValue<DateTime?>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Message subject
		/// </summary>
		[LocalizedDescription("Subject", typeof(MessageRes))]
		[PropertySettings(visibleIndex: 2)]
		public string Subject
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Cost of the single message or a total cost if sent as a batch
		/// </summary>
		[LocalizedDescription("Cost", typeof(MessageRes))]
		[PropertySettings(visibleIndex: 3, readOnly: true)]
		[DbType("decimal(18,6)")]
		public decimal Cost
		{
			get => GetPropertyValue<decimal>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// The recipients this message is delivered to
		/// </summary>
		[Delayed]
		[Association("FK_tblMessageRecipient_tblMessage")]
		[XmlIgnore]
		[MemberDesignTimeVisibility(false)]
		public XPCollection<MessageRecipient> MessageRecipients => GetCollection<MessageRecipient>();

		/// <summary>
		/// The message ID assigned by an external service sending this message, such as undelying communication software for sending emails or SMS gateway
		/// </summary>
		[LocalizedDescription("ExternalId", typeof(MessageRes))]
		[PropertySettings(visibleIndex: 4)]
		public string ExternalId
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		#endregion //Columns mapping

		#region Constructor

		public Message()
		{
			MessageRecipients.ListChanged += MessageRecipients_ListChanged;
		}

		public Message(Session session): base(session)
		{
			MessageRecipients.ListChanged += MessageRecipients_ListChanged;
		}

		#endregion //Constructor


		/// <summary>
		/// Cost per message item. Used for estimation purposes. Actual values may vary
		/// </summary>
		[NonPersistent]
		public virtual decimal CostPerItem => decimal.Zero;

		[NonPersistent]
		[MemberDesignTimeVisibility(false)]
		public virtual MessageType? Kind => null;

		/// <summary>
		/// Delivery status is fetched only within this window after the last activity; the batch
		/// query and CanRefreshStatus both use it.
		/// </summary>
		public static readonly TimeSpan StatusRetention = TimeSpan.FromHours(48);

		public bool LeftOut(MessageRecipient recipient)
		{
			// Only a member who is the transactor can refuse; a null recipient, a non-member
			// transactor or a message without a kind is never left out.
			if (Kind is MessageType kind && recipient?.TransactorId is Member member)
				return member.RefusesMessages(kind);
			return false;
		}

		protected List<MessageRecipient> WithoutRefusals(List<MessageRecipient> recipients, OperationContext context)
		{
			// An empty result returns the same list instance, so callers may receive their own
			// list back unchanged.
			List<MessageRecipient> left = [.. recipients.Where(LeftOut)];
			if (left.Count == 0)
				return recipients;
			string text = Kind == MessageType.SMS ? MessageRes.LeftOutSms : MessageRes.LeftOutEmail;
			// Up to ten refusals are logged one by one, naming each recipient; above that a single
			// warning with the count keeps the log short.
			if (left.Count <= 10)
				left.ForEach(recipient => context.Log(new OperationLogMessage(NotificationType.Warning, 
					string.Format(text, recipient))));
			else
				context.Log(new OperationLogMessage(NotificationType.Warning,
					string.Format(Kind == MessageType.SMS ? MessageRes.LeftOutSmsCount :MessageRes.LeftOutEmailCount, left.Count)));
			// Except removes duplicates too, so a recipient listed twice in the input appears once
			// in the result.
			return [.. recipients.Except(left)];
		}

		[NonPersistent]
		public override string Header => Subject;


		/// <summary>
		/// Recalculate the cost when changing the recipients (while still unsent)
		/// </summary>
		private void MessageRecipients_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			// Only an unsaved message recalculates its cost, so a stored cost is never overwritten
			// when recipients are loaded or changed later.
			if (!Session.IsNewObject(this))
				return;
			// With CostPerItem 0.05 and 3 recipients the estimate is 0.15; the base class prices
			// every item at zero.
			Cost = EstimateCost(MessageRecipients.Count);
		}

		/// <summary>
		/// Calculates an estimated cost of sending this message
		/// </summary>
		public virtual decimal EstimateCost(int recipients) => recipients * CostPerItem;

		/// <summary>
		/// Send the message. Override for specific messagess and recepients. 
		/// </summary>
		public virtual void Send(int customerId, List<MessageRecipient> recipients = null, OperationContext context = null)
		{
		}

		/// <summary>
		/// Synchronize remaining balance quota from the API response. The quota was pre-charged.
		/// </summary>
		protected void StoreBalance(int customerId, decimal charged, decimal balance, OperationContext context = null)
		{
			if (context is null)
				context = OperationContext.None;
			// A missing customer logs an error and leaves the balance untouched, while the charge
			// itself is not logged.
			if (Session.GetObjectByKey<Customer>(customerId) is not Customer tenant)
			{
				context.Log(new OperationLogMessage(NotificationType.Error, 
					string.Format(FrameworkRes.ObjectWithIdNotFound, nameof(Customer), customerId)));
				return;
			}
			ServiceConnection.StoreBalance(tenant, balance);
			context.Log(new OperationLogMessage(NotificationType.Information, $"{MessageRes.MessageCost}: {charged}"));
			// The new balance is read back from the customer after storing, so it shows what was
			// actually kept.
			context.Log(new OperationLogMessage(NotificationType.Information, $"{MessageRes.NewBalance}: {tenant.Balance}"));
		}

		/// <summary>
		/// Log rejection of the request for sending a message
		/// </summary>
		protected void ReportRefusedSend(int customerId, Exception exception, OperationContext context)
		{
			context.Log(new OperationLogMessage(NotificationType.Error, ServiceConnection.Describe(exception)));
			// The balance is stored only when the refusal carries one and the customer exists;
			// otherwise only the description is logged.
			if (exception is WebApiException wae && wae.Balance is decimal balance
				&& Session.GetObjectByKey<Customer>(customerId) is Customer tenant)
				ServiceConnection.StoreBalance(tenant, balance);
		}

		/// <summary>
		/// Check the status if this message, while still in transit (pending)
		/// </summary>
		/// <returns>Delta cost as receivable after receipt and/or delivery failure. Non push services return 0</returns>
		public virtual decimal RefreshStatus(OperationContext context = null)
		{
			if (context is null)
				context = OperationContext.None;
			return decimal.Zero;
		}


		/// <summary>
		/// Detects whether a result string still indicates a pending (in-transit) state.
		/// </summary>
		public static bool IsPendingResult(string result) => 
			string.IsNullOrEmpty(result) || result.StartsWith("PENDING", StringComparison.OrdinalIgnoreCase);


		/// <summary>
		/// The latest of the send date and the last modification of any recipient with an external ID.
		/// </summary>
		[NonPersistent]
		[MemberDesignTimeVisibility(false)]
		public DateTime? LastSendDate => MessageRecipients
			.Where(mr => !string.IsNullOrEmpty(mr.ExternalId))
			.Max(mr => mr.DateLastModified) is not DateTime lastActivity || DateSent > lastActivity ? DateSent: lastActivity;

		/// <summary>
		/// Whether the last send is recent enough for the provider to still provide status updates about the message.
		/// </summary>
		[NonPersistent]
		[MemberDesignTimeVisibility(false)]
		public bool CanRefreshStatus => !string.IsNullOrEmpty(ExternalId) && 
			LastSendDate is DateTime lastSent && DateTime.Now - lastSent < StatusRetention;


		/// <summary>
		/// Static batch method to call <see cref="RefreshStatus"/> for each <see cref="Message"/> whose recipients are still pending
		/// </summary>
		/// <returns>Recipients whose status has been refreshed</returns>
		public static int RefreshPendingStatuses(OperationContext context = null)
		{
			if (context is null)
				context = OperationContext.None;
			List<int> pending;
			using (DBItemSession session = XPOHelper.CreateSession())
			{
				if (session is null)
					return 0; //Cannot connect to DB, will return to it next time
				// These conditions mirror IsPendingResult, except that StartsWith here follows the
				// database collation rather than an ordinal ignore-case test.
				CriteriaOperator where = CriteriaOperator.Parse(
					"[ExternalId] Is Not Null And [ExternalId] <> '' And [DateLastModified] >= ? And ([Result] Is Null Or StartsWith([Result], 'PENDING'))", 
					DateTime.Now - StatusRetention);
				XPView view = new XPView(session, typeof(MessageRecipient)) { Criteria = where };
				// The view reads only the message key, so recipients are not loaded into this
				// session.
				view.Properties.Add(new ViewProperty("Message", SortDirection.None, "[MessageId.MessageId]", true, true));
				// The view groups on the key, so a message with several pending recipients
				// is refreshed once.
				pending = view
					.Cast<ViewRecord>()
					.Where(r => r["Message"] != null)
					.Select(r => Convert.ToInt32(r["Message"]))
					.ToList();
			}
			int changed = 0;
			foreach (int key in pending)
			{
				// Cancellation is checked between messages; a message already being refreshed is
				// finished and committed.
				if (context.IsCancellationRequested)
					break;
				try
				{
					using DBItemSession session = XPOHelper.CreateSession();
					// The key was read in an earlier session; the message may since be deleted or
					// past the retention window.
					if (session.GetObjectByKey<Message>(key) is not Message message || !message.CanRefreshStatus)
						continue; //May have changed in the meantime
					message.RefreshStatus(context);
					session.CommitChanges();
					changed++;
				}
				catch (Exception exception)
				{
					// Errors are reported and swallowed so one faulty message does not stop the
					// batch.
					ErrorLog.Report(exception, $"{nameof(Message)}.{nameof(RefreshPendingStatuses)}", nameof(RefreshPendingStatuses));
				}
			}
			return changed;
		}
	}
}
