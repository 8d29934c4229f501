/*
 * Stores portal notices with a title, a start date, an optional expiry, publication and pin flags,
 * and an optional HTML body. IsShownOn combines these fields to decide whether a notice is visible
 * on a given day. A newly created notice gets today as its start date.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Localization.Entities.Messages;
using System;
using PortalNoticeRes = MelsaTor.Core.Localization.Entities.Messages.PortalNotice;
namespace MelsaTor.Core.Entities.Messages
{
	/// <summary>
	/// Notice for the recipients of a portal. Active notices are only shown to (certain) operators.
	/// </summary>
	[Persistent("dbo.tblPortalNotice")]
	[OptimisticLocking(false)]
	[DeferredDeletion(false)]
	[ClassSettings(false, SvgImage, nameof(Title))]
	[HelpPage("portal-notice", null)]
	public class PortalNotice: StampedDBItem
	{
		/// <summary>
		/// Also passed to ClassSettings above, so changing this path changes the icon used for the
		/// class.
		/// </summary>
		public const string SvgImage = "SvgImages/Icon Builder/Actions_Info.svg";

		#region Columns maping

		/// <summary>
		/// Maps onto RecordId from the base class, so both properties read and write the same
		/// value.
		/// </summary>
		[Key(true)]
		[MemberDesignTimeVisibility(false)]
		public int PortalNoticeId
		{
			get => RecordId;
			set => RecordId = value;
		}

		[LocalizedDescription("Title", typeof(PortalNoticeRes))]
		[Size(200)]
		[PropertySettings(visibleIndex: 1, newLine: true)]
		public string Title
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// With its time, in case the notice expires duing the day
		/// </summary>
		[LocalizedDescription("Date", typeof(PortalNoticeRes))]
		[PropertySettings(visibleIndex: 2, sortOrder: ColumnSortOrder.Descending)]
		public DateTime Date
		{
			get => GetPropertyValue<DateTime>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Optional date when the notice automatically expires
		/// </summary>
		[LocalizedDescription("ShowUntil", typeof(PortalNoticeRes))]
		[PropertySettings(visibleIndex: 3)]
		public DateTime? ShowUntil
		{
			get => GetPropertyValue<DateTime?>();
			set => SetPropertyValue(value);
		}

		[LocalizedDescription("Published", typeof(PortalNoticeRes))]
		[PropertySettings(visibleIndex: 4)]
		public bool Published
		{
			get => GetPropertyValue<bool>();
			set => SetPropertyValue(value);
		}

		[LocalizedDescription("Pinned", typeof(PortalNoticeRes))]
		[PropertySettings(visibleIndex: 5)]
		public bool Pinned
		{
			get => GetPropertyValue<bool>();
			set => SetPropertyValue(value);
		}

		/// <summary>
		/// Optional HTML body, for example when the notice requires more details
		/// </summary>
		[LocalizedDescription("Text", typeof(PortalNoticeRes))]
		[Size(SizeAttribute.Unlimited)]
		[PropertySettings(gridVisible: false, visibleIndex: 6)]
		public string Text
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		#endregion //Columns maping

		/// <summary>
		/// Only calendar dates are compared; times are ignored. For example, Date 10 May 18:00 with
		/// ShowUntil 12 May 08:00 is shown on each of 10, 11 and 12 May, provided Published is
		/// true. A null ShowUntil keeps the notice shown from Date onward.
		/// </summary>
		public bool IsShownOn(DateTime day) => Published
			&& Date.Date <= day.Date && (ShowUntil is null || ShowUntil.Value.Date >= day.Date);

		#region Constructor

		public PortalNotice()
		{
		}

		public PortalNotice(Session session): base(session)
		{
		}

		public override void AfterConstruction()
		{
			base.AfterConstruction();
			// XPO calls AfterConstruction only for new objects, not ones loaded from the database,
			// so a new notice starts today.
			Date = DateTime.Today;
		}

		#endregion //Constructor
	}
}
