/*
 * Defines an installment kind stored in the parent installment table that can belong to a
 * subscription batch. Its header combines the transactor, due date and amount, and its details
 * show the batch notes.
 */
using DevExpress.Xpo;

using Framework;
using Framework.Attributes;
using Framework.XPO;

using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Accounting {
	[MapInheritance(MapInheritanceType.ParentTable)]
	[ClassSettings(false, "", nameof(DateDue))]
	[HelpPage("installment")]
	public class Subscription : Installment
	{

		#region Associations

		[Association("FK_tblInstallment_tblSubscriptionBatch"), XmlIgnore, PropertySettings(Index = 999)]
		public SubscriptionBatch? SubscriptionBatchId { get => GetPropertyValue<SubscriptionBatch?>(); set => SetPropertyValue(value); }

		#endregion Associations

		#region Pseudoproperties

		/// <summary>
		/// Not stored; reading it gives the linked batch's key, and setting it looks the batch up
		/// by that key in the same session.
		/// </summary>
		[NonPersistent]
		public int? SubscriptionBatchRowId { get => SubscriptionBatchId?.SubscriptionBatchId; set => SubscriptionBatchId = Session.GetObjectByKey<SubscriptionBatch?>(value); }

		public override string Header => $"{TransactorId?.Header} {DateDueString} {Amount}";
		public override string? Details => SubscriptionBatchId?.Notes;

		#endregion Pseudoproperties

		#region Constructors

		public Subscription() : base() { }
		public Subscription(Session? session) : base(session) { }

		#endregion Constructors

	}
}
