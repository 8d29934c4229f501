/*
 * Builds the parts of the xucMember editor that are created at run time. It adds a row of
 * message-preference check boxes bound to the member, and detail tabs for earlier periods, lawsuit
 * applications, correspondence, board positions and benefits. Most tabs depend on a license check,
 * and several also need a saved member. The preference label is refreshed once while it is built
 * and again whenever the member reports a change to one of four preference properties. Toolbar
 * commands are offered only for a saved member, and their callbacks re-read LoadedObject when
 * clicked. Reloading installments keeps previously expanded master rows open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Framework;
using Framework.Attributes;
using Framework.Enums;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Extensions;
using Framework.XPO;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit {
	public partial class xucMember : EditUserControl {
		/// <summary>
		/// Both check boxes write straight into the member. The label beside them summarizes when
		/// the preference was last changed and from where. The row sits in the contact layout
		/// group, with its height fixed from the default font.
		/// </summary>
		private void AddMessagePreferences(Core.Entities.Transactors.Member member) {
			CheckEdit	ceNoSms			= new CheckEdit	{ Name = "ceNoSms"		, Text = typeof(Core.Entities.Transactors.Member).GetDBItemPropertyCaption(nameof(Core.Entities.Transactors.Member.NoSms   )) };
			CheckEdit	ceNoEmail		= new CheckEdit	{ Name = "ceNoEmail"	, Text = typeof(Core.Entities.Transactors.Member).GetDBItemPropertyCaption(nameof(Core.Entities.Transactors.Member.NoEmail )) };
			ceNoSms		.AutoSizeInLayoutControl		= true;
			ceNoEmail	.AutoSizeInLayoutControl		= true;
			ceNoSms		.Properties.AutoWidth			= true;
			ceNoEmail	.Properties.AutoWidth			= true;
			// OnPropertyChanged pushes each toggle into the member at once, instead of waiting for
			// the editor to lose focus.
			ceNoSms		.DataBindings. Add (nameof(CheckEdit.EditValue), member, nameof(Core.Entities.Transactors.Member.NoSms   )	, false, DataSourceUpdateMode.OnPropertyChanged);
			ceNoEmail	.DataBindings. Add (nameof(CheckEdit.EditValue), member, nameof(Core.Entities.Transactors.Member.NoEmail )	, false, DataSourceUpdateMode.OnPropertyChanged);

			// The label is stored in the field before ShowMessagePreferenceChanged runs, because
			// that method returns early while the field is null. AutoSizeMode None stops the label
			// from resizing itself inside the flow panel.
			_messagePreferenceChanged		= new LabelControl	{ Name = "labelMessagePreference", AutoSizeMode = LabelAutoSizeMode.None };
			_messagePreferenceChanged.Appearance.ForeColor = SystemColors.GrayText;

			ShowMessagePreferenceChanged();
			member.Changed += Member_ChangedForMessages;

			// Worked example: a font height of 13.3 rounds up to a lineHeight of 14, so the row is
			// 28 high. The item's minimum height is then 28 + 14 + 12 = 54, which leaves room for
			// the item caption above the row.
			int lineHeight					= (int)Math.Ceiling(WindowsFormsSettings.DefaultFont.GetHeight());
			int checkBoxRowHeight			= lineHeight + 14;
			// WrapContents false keeps the two boxes and the label on a single line. The panel
			// does not autosize, so its height stays at one check-box row.
			FlowLayoutPanel panel			= new FlowLayoutPanel { Name   = "panelMessagePreferences", AutoSize  = false, WrapContents = false, BackColor   = Color.Transparent, Height   = checkBoxRowHeight };
			// The 24-pixel right margin separates the boxes. The label's larger top margin of 5
			// drops its text to line up with the check-box captions.
			ceNoSms		.Margin				= new Padding(0, 2, 24, 0);
			ceNoEmail	.Margin				= new Padding(0, 2, 24, 0);
			_messagePreferenceChanged.Margin				= new Padding(0, 5, 0, 0);
			panel		.Controls. AddRange(new Control[] { ceNoSms, ceNoEmail, _messagePreferenceChanged });
			LayoutControlItem item			= _contactItems.AddItem(layoutControlGroup1, "lciMessagePreferences", Localization.Generic.MemberMessagePreferences, panel);
			item.SizeConstraintsType		= SizeConstraintsType.Custom;
			item.MinSize					= new Size(200, checkBoxRowHeight + lineHeight + 12);
			// A width of 0 leaves the item's width unconstrained. The height is pinned to the
			// minimum, so the item never grows vertically.
			item.MaxSize					= new Size(0, item.MinSize.Height);
		}

		/// <summary>
		/// Only the two opt-out flags and the date and source of the last change affect the label
		/// text. Every other property change is ignored.
		/// </summary>
		private void Member_ChangedForMessages(object sender, DevExpress.Xpo.ObjectChangeEventArgs e) {
			if (e.PropertyName is nameof(Core.Entities.Transactors.Member.NoSms) or nameof(Core.Entities.Transactors.Member.NoEmail) or nameof(Core.Entities.Transactors.Member.MessagePreferenceDate) or nameof(Core.Entities.Transactors.Member.MessagePreferenceSource))
				ShowMessagePreferenceChanged();
		}

		private void ShowMessagePreferenceChanged() {
			// Returns early in three cases: before AddMessagePreferences has created the label,
			// after the label has been disposed while the member still raises Changed, and when
			// the loaded object is not a Member.
			if (_messagePreferenceChanged is null || _messagePreferenceChanged.IsDisposed || LoadedObject is not Core.Entities.Transactors.Member member)
				return;

			// The text appears only when both the date and the source are set. If either is null,
			// the label is cleared instead of showing a half-filled sentence.
			_messagePreferenceChanged.Text = member.MessagePreferenceDate is DateTime when &&
											member.MessagePreferenceSource is Core.Common.Enums.MessagePreferenceSource source
												? string.Format(Localization.Generic.MemberMessagePreferenceChanged, LowerFirst(source.GetEnumItemCaption()), when)
												: string.Empty;
		}

		/// <summary>
		/// Null or empty text is returned unchanged. Otherwise only the first character is
		/// lowercased, using the current culture: "Email" becomes "email", and a one-character
		/// string such as "X" becomes "x", because text[1..] is then empty.
		/// </summary>
		private static string LowerFirst(string text) => string.IsNullOrEmpty(text) ? text : $"{char.ToLower(text[0], System.Globalization.CultureInfo.CurrentCulture)}{text[1..]}";

		/// <summary>
		/// The tab is skipped when the module is unlicensed or the member is unsaved, since the
		/// query goes by TransactorId. The control and tab are kept in fields, unlike the other
		/// tabs. The registry entries are read in a newly created session, separate from the
		/// member's own session.
		/// </summary>
		private void AddCorrespondenceTab(Core.Entities.Transactors.Member member) {
			if (!GlobalVariables.IsLicensed(typeof(Core.Entities.Registries.Registry)) || member.IsNew())
				return;

			_ceRegistry						= new CollectionEditUserControl	{ Name   = "ceRegistry", Mode   = CollectionEditMode.None };
			_lcgRegistry					= _runtimeItems.AddTab(tcgDetails, "lcgRegistry", typeof(Core.Entities.Registries.Registry).GetCaption(CaptionType.Plural), _ceRegistry);
			RegistryLists					.ShowEssentialColumns(_ceRegistry);

			_ceRegistry.DataSource			= Core.Entities.Registries.Registry.OfTransactor(XPOHelper.CreateSession(), member.TransactorId);
		}

		/// <summary>
		/// This tab has no license or new-member check. It binds the member's own EarlierPeriods
		/// collection, so inserted rows go through the member with ParentItem set to it.
		/// </summary>
		private void AddPeriodsTab(Core.Entities.Transactors.Member member) {
			CollectionEditUserControl		ceEarlierPeriods		= new CollectionEditUserControl	{ Name   = "ceEarlierPeriods",  Mode   = CollectionEditMode.Insert, Dock = DockStyle.Fill };
			PanelControl panel								= new PanelControl				{ Name   = "pnlEarlierPeriods", BorderStyle = BorderStyles.NoBorder };
			LabelControl hint								= BenefitCommands.Hint(Localization.Generic.MembershipPeriodsHint);
			hint.Appearance.ForeColor						= SystemColors.GrayText;
			panel   .Controls.Add							(ceEarlierPeriods);
			panel   .Controls.Add							(hint);

			_runtimeItems.AddTab							(tcgDetails, "lcgEarlierPeriods", typeof(Core.Entities.Transactors.MembershipPeriod).GetCaption(CaptionType.Plural), panel);
			ceEarlierPeriods.DataSource						= member.EarlierPeriods;
			ceEarlierPeriods.ParentItem						= member;
			ListColumns.Show								(ceEarlierPeriods, ColumnSortOrder.Descending, nameof(Core.Entities.Transactors.MembershipPeriod.DateFrom),
																								nameof(Core.Entities.Transactors.MembershipPeriod.DateTo),
																								nameof(Core.Entities.Transactors.MembershipPeriod.LeaveReasonId),
																								nameof(Core.Entities.Transactors.MembershipPeriod.Notes));
		}

		/// <summary>
		/// Only this tab's license is checked against LawsuitApplication, while its caption comes
		/// from Lawsuit. Like the periods tab, it binds the member's collection directly, so it is
		/// also built for an unsaved member.
		/// </summary>
		private void AddLawsuitsTab(Core.Entities.Transactors.Member member) {
			if (!GlobalVariables.IsLicensed(typeof(Core.Entities.Lawsuits.LawsuitApplication)))
				return;

			CollectionEditUserControl		ceLawsuitApplications	= new CollectionEditUserControl	{ Name   = "ceLawsuitApplications", Mode   = CollectionEditMode.Insert };
			_runtimeItems.AddTab							(tcgDetails, "lcgLawsuits", typeof(Core.Entities.Lawsuits.Lawsuit).GetCaption(CaptionType.Plural), ceLawsuitApplications);
			ceLawsuitApplications.DataSource				= member.LawsuitApplications;
			ceLawsuitApplications.ParentItem				= member;
			ListColumns.Show								(ceLawsuitApplications, ColumnSortOrder.Descending, nameof(Core.Entities.Lawsuits.LawsuitApplication.Date),
																								nameof(Core.Entities.Lawsuits.LawsuitApplication.LawsuitTypeId),
																								nameof(Core.Entities.Lawsuits.LawsuitApplication.Concerns),
																								nameof(Core.Entities.Lawsuits.LawsuitApplication.ApplicationNumber),
																								nameof(Core.Entities.Lawsuits.LawsuitApplication.LawFirmId),
																								nameof(Core.Entities.Lawsuits.LawsuitApplication.LawsuitId),
																								nameof(Core.Entities.Lawsuits.LawsuitApplication.Position),
																								nameof(Core.Entities.Lawsuits.LawsuitApplication.HearingDate),
																								nameof(Core.Entities.Lawsuits.LawsuitApplication.Result));
		}

		private void AddBoardTab(Core.Entities.Transactors.Member member) {
			if (!GlobalVariables.IsLicensed(typeof(Core.Entities.Assemblies.BoardPosition)) || member.IsNew())
				return;

			XPCollection<Core.Entities.Assemblies.BoardPosition> positions
			                                        = Core.Entities.Assemblies.BoardPosition.OfMember(XPOHelper.CreateSession(), member.TransactorId);
			// Reading Count loads the query results. A member with no board positions gets no tab
			// at all, rather than an empty one.
			if (positions.Count == 0)
				return;

			CollectionEditUserControl		ceBoardPositions		= new CollectionEditUserControl	{ Name   = "ceBoardPositions", Mode   = CollectionEditMode.None };
			_runtimeItems.AddTab							(tcgDetails, "lcgBoardPositions", typeof(Core.Entities.Assemblies.BoardPosition).GetCaption(CaptionType.Plural), ceBoardPositions);
			ceBoardPositions.DataSource						= positions;
			ListColumns.Show								(ceBoardPositions, ColumnSortOrder.Descending, nameof(Core.Entities.Assemblies.BoardPosition.From),
																								nameof(Core.Entities.Assemblies.BoardPosition.BoardTermId),
																								nameof(Core.Entities.Assemblies.BoardPosition.RoleName),
																								nameof(Core.Entities.Assemblies.BoardPosition.Until));
		}

		private void AddBenefitsTab(Core.Entities.Transactors.Member member) {
			if (!GlobalVariables.IsLicensed(typeof(Core.Entities.Benefits.Benefit)) || member.IsNew())
				return;

			XPCollection<Core.Entities.Benefits.Benefit> benefits
			                                        = Core.Entities.Benefits.Benefit.OfMember(XPOHelper.CreateSession(), member.TransactorId);
			// Benefits behave like board positions. The tab is read-only (Mode None) and appears
			// only when at least one benefit exists for the member.
			if (benefits.Count == 0)
				return;

			CollectionEditUserControl		ceBenefits				= new CollectionEditUserControl	{ Name   = "ceBenefits", Mode   = CollectionEditMode.None };
			_runtimeItems.AddTab							(tcgDetails, "lcgBenefits", typeof(Core.Entities.Benefits.Benefit).GetCaption(CaptionType.Plural), ceBenefits);
			ceBenefits.DataSource							= benefits;
			ListColumns.Show								(ceBenefits, ColumnSortOrder.Descending, nameof(Core.Entities.Benefits.Benefit.ApplicationDate),
																						nameof(Core.Entities.Benefits.Benefit.BenefitKindId),
																						nameof(Core.Entities.Benefits.Benefit.ChildId),
																						nameof(Core.Entities.Benefits.Benefit.Amount),
																						nameof(Core.Entities.Benefits.Benefit.Status),
																						nameof(Core.Entities.Benefits.Benefit.DecisionDate),
																						nameof(Core.Entities.Benefits.Benefit.PaidDate),
																						nameof(Core.Entities.Benefits.Benefit.HandedOver));
		}

		/// <summary>
		/// For anything other than a saved Member, the base buttons are returned untouched.
		/// </summary>
		public override List<BarItem> GetExtraToolbarButtons() {
			List<BarItem> buttons			= base.GetExtraToolbarButtons();
			if (LoadedObject is not Core.Entities.Transactors.Member || LoadedObject.IsNew())
				return buttons;

			BarButtonItem		btnRecordPayment = new BarButtonItem { Caption = Localization.Generic.Payment };
			btnRecordPayment.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Business_Cash.svg");
			btnRecordPayment.ItemClick      += (s, e) => RecordPayment();
			buttons.Add						(btnRecordPayment);
			// Each command gets a callback that returns the owning form and the member's
			// TransactorId. The callback is evaluated when the command is used, so a member that
			// is no longer loaded, or is unsaved, yields a null id. After a credit refund, the
			// account summary is reloaded if one exists.
			buttons.Add						(CreditRefundCommands.Button(() => (FindForm(), LoadedObject is Core.Entities.Transactors.Member member && !member.IsNew() ? member.TransactorId : null), () => _summary?.LoadAccount()));
			buttons.Add						(MemberCertificateCommands.Button(_ => (FindForm(), LoadedObject is Core.Entities.Transactors.Member member && !member.IsNew() ? member.TransactorId : null)));
			buttons.Add						(MemberPrivacyCommands.RecordMenu(_ => (FindForm(), LoadedObject is Core.Entities.Transactors.Member member && !member.IsNew() ? member.TransactorId : null)));

			return buttons;
		}

		/// <summary>
		/// Row handles can point at different installments after a reload, so expansion is
		/// remembered by InstallmentId. For example, if handles 1 and 3 hold installments 17 and 42
		/// and are expanded, then after reloading, whichever handles now hold 17 and 42 are
		/// expanded again. Rows that are not installments give null and are dropped.
		/// </summary>
		private void RefreshInstallments(Core.Entities.Transactors.Member member) {
			GridView gridView				= ceTransactions.GridView;
			var expandedIds					= Enumerable.Range(0, gridView.RowCount)
												.Where(gridView.GetMasterRowExpanded)
												.Select(handle => gridView.GetRow(handle) is Core.Entities.Accounting.Installment installment ? installment.InstallmentId : (int?)null)
												.Where(id => id.HasValue)
												.ToHashSet();

			LoadInstallments(true);
			gridView						.RefreshData();
			for (int handle = 0; handle < gridView.RowCount; handle++)
				if (gridView.GetRow(handle) is Core.Entities.Accounting.Installment installment && expandedIds.Contains(installment.InstallmentId))
					gridView				.ExpandMasterRow(handle);
		}

		/// <summary>
		/// Clearing first keeps repeated calls from stacking duplicate columns. The first two
		/// columns reach the message through each row's MessageId member, using a dotted field
		/// path. The last two read the row's own Recipient and Result. Each column takes its
		/// caption from the property, falling back to the property name, and uses a default
		/// PropertySettingsAttribute when none is declared.
		/// </summary>
		private void CreateMessageColumns() {
			ceMessages.GridView.Columns.Clear();

			var property					= typeof(Core.Entities.Messages.Message).GetProperty(nameof(Core.Entities.Messages.Message.Subject));
			ceMessages.GridView.Columns.Add(ceMessages.GridView.CreateColumn("col" + property.Name, $"{nameof(Core.Entities.Messages.Message.MessageId)}.{property.Name}", property.GetCaption() ?? property.Name, property.PropertyType, property.GetCustomAttribute<PropertySettingsAttribute>() ?? new()));
			property						= typeof(Core.Entities.Messages.Message).GetProperty(nameof(Core.Entities.Messages.Message.DateSent));
			ceMessages.GridView.Columns.Add(ceMessages.GridView.CreateColumn("col" + property.Name, $"{nameof(Core.Entities.Messages.Message.MessageId)}.{property.Name}", property.GetCaption() ?? property.Name, property.PropertyType, property.GetCustomAttribute<PropertySettingsAttribute>() ?? new()));
			property						= typeof(Core.Entities.Messages.MessageRecipient).GetProperty(nameof(Core.Entities.Messages.MessageRecipient.Recipient));
			ceMessages.GridView.Columns.Add(ceMessages.GridView.CreateColumn("col" + property.Name, property.Name, property.GetCaption() ?? property.Name, property.PropertyType, property.GetCustomAttribute<PropertySettingsAttribute>() ?? new()));
			property						= typeof(Core.Entities.Messages.MessageRecipient).GetProperty(nameof(Core.Entities.Messages.MessageRecipient.Result));
			ceMessages.GridView.Columns.Add(ceMessages.GridView.CreateColumn("col" + property.Name, property.Name, property.GetCaption() ?? property.Name, property.PropertyType, property.GetCustomAttribute<PropertySettingsAttribute>() ?? new()));
		}

		/// <summary>
		/// The designer components container is disposed only on an explicit dispose, and only if
		/// it was created. The base control is always disposed afterwards.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components is not null)
				components	.Dispose();
			base		.Dispose(disposing);
		}
	}
}
