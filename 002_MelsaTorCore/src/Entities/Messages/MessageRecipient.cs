using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Messages;
using System.Xml.Serialization;
using MessageRecipientRes = MelsaTor.Core.Localization.Entities.Messages.MessageRecipient;
namespace MelsaTor.Core.Entities.Messages
{
	/// <summary>
	/// Recipient of a message. Each message is related to a recipient, but more recipientss can be included in a message
	/// </summary>
	[Persistent("dbo.tblMessageRecipient")]
	[OptimisticLocking(false)]
	[DeferredDeletion(false)]
	[HelpPage("message", "results")]
	public class MessageRecipient: StampedDBItem
	{
		[NonPersistent]
		public override bool EnableChangeLog { get; set; }

		#region Columns mapping

		/// <summary>
		/// The ID
		/// </summary>
		[Key(true)]
		[MemberDesignTimeVisibility(false)]
		public int MessageRecipientId
		{
			get => RecordId;
			set => RecordId = value;
		}

		/// <summary>
		/// Message this ditem belongs to
		/// </summary>
		[Association("FK_tblMessageRecipient_tblMessage")]
		[XmlIgnore]
		[MemberDesignTimeVisibility(false)]
		public Message MessageId
		{
			get => GetPropertyValue<Message>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Message ID (FK) as an int (helper for deserialization)
		/// </summary>
		[NonPersistent]
		[MemberDesignTimeVisibility(false)]
		public int? MessageRowId
		{
			get => MessageId?.MessageId;
			// A null value looks up no message and so clears the association.
			set => MessageId = Session.GetObjectByKey<Message>(value);
		}

		/// <summary>
		/// The transactor (contact, etc) being a recipient. In addition to this recipient, more recipients can be added to the message
		/// </summary>
		[Association("FK_tblMessageRecipient_tblTransactor")]
		[Lookup(DisplayProperty = nameof(TransactorBase.Header),
			RowIdAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)]",
			NameAttributes = $"[NonPersistent][LocalizedDescription(nameof({nameof(TransactorName)}), typeof(Localization.Entities.Messages.MessageRecipient))][PropertySettings(gridVisible: true, visibleIndex: 0)]")]
		[XmlIgnore]
		[MemberDesignTimeVisibility(false)]
		public TransactorBase TransactorId
		{
			get => GetPropertyValue<TransactorBase>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Display name of the <see cref="TransactorId"/>
		/// </summary>
		[NonPersistent]
		[LocalizedDescription("TransactorName", typeof(MessageRecipientRes))]
		[PropertySettings(gridVisible: true, visibleIndex: 0)]
		public string TransactorName => TransactorId?.Header;

		/// <summary>
		/// Email address for the <see cref="TransactorId"/>
		/// </summary>
		[NonPersistent]
		[LocalizedDescription("TransactorEmail", typeof(MessageRecipientRes))]
		[PropertySettings(gridVisible: false, visibleIndex: 999)]
		public string TransactorEmail => TransactorId?.Email;

		/// <summary>
		/// Mobile phone for <see cref="Person"/> type recipients
		/// </summary>
		[NonPersistent]
		[LocalizedDescription("TransactorMobile", typeof(MessageRecipientRes))]
		[PropertySettings(gridVisible: false, visibleIndex: 999)]
		public string TransactorMobile => (TransactorId as Person)?.Mobile;


		/// <summary>
		/// E-mail address or a phone number the message is delivered to
		/// </summary>
		[LocalizedDescription("Recipient", typeof(MessageRecipientRes))]
		[PropertySettings(visibleIndex: 1)]
		public string Recipient
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// The message ID assigned by an external service sending this message, such as undelying communication software /component for sending emails or SMS gateway
		/// </summary>
		[LocalizedDescription("ExternalId", typeof(MessageRecipientRes))]
		[PropertySettings(visibleIndex: 2)]
		public string ExternalId
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Operation result ID reported by the external service sending a message, for example SMS gateway. This may just as well be a generic message from an API service
		/// </summary>
		[LocalizedDescription("Result", typeof(MessageRecipientRes))]
		[PropertySettings(visibleIndex: 3)]
		public string Result
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Serialized report from the service <see cref="Result"/>
		/// </summary>
		[LocalizedDescription("ResultJson", typeof(MessageRecipientRes))]
		[PropertySettings(gridVisible: false, visibleIndex: 999)]
		public string ResultJson
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Sending cost
		/// </summary>
		[LocalizedDescription("Cost", typeof(MessageRecipientRes))]
		[PropertySettings(visibleIndex: 4, readOnly: true)]
		[DevExpress.Xpo.DbType("decimal(18,6)")]
		public decimal Cost
		{
			get => GetPropertyValue<decimal>();
			set => SetPropertyValue(value);
		}

		#endregion //Columns mapping


		/// <summary>
		/// Used in refusal warnings, so changing the format changes the logged text.
		/// </summary>
		public override string ToString() => $"{TransactorName} ({Recipient})";


		#region Constructor

		public MessageRecipient()
		{
		}

		public MessageRecipient(Session session): base(session)
		{
		}

		/// <summary>
		/// Either key may be missing, in which case the matching reference stays null.
		/// </summary>
		public MessageRecipient(Session session, int messageId, int transactorId) : base(session)
		{
			MessageId = Session.GetObjectByKey<Message>(messageId);
			TransactorId = Session.GetObjectByKey<TransactorBase>(transactorId);
		}

		#endregion //Constructor

		/// <summary>
		/// <see cref="TransactorId"/> ID (FK) as an int (helper for deserialization)
		/// </summary>
		[NonPersistent]
		[MemberDesignTimeVisibility(false)]
		public int? TransactorRowId
		{
			get => TransactorId?.TransactorId;
			// Setting null, or an unknown key, clears the transactor.
			set => TransactorId = Session.GetObjectByKey<TransactorBase>(value);
		}
	}
}
