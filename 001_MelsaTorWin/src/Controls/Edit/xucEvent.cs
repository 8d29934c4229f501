/*
 * Builds the edit form for one event: its fields, a portal address box, a participants grid and a
 * totals line, all bound to the loaded Event. Grid edits, participant collection changes and price
 * changes all lead to ShowTotals, so the totals line follows the data. Toolbar actions for
 * charging, payment and member messages each run SaveFirst before working on stored data, and
 * commit the session afterwards where they change it. The portal address is fetched in the
 * background after construction and then drives the copy and open buttons and the invitation text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Xpo;
using Framework;
using Framework.Enums;
using Framework.Functions;
using Framework.WebApi.Client;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls.Edit;

	public class xucEvent : EditUserControl
	{
		/// <summary>
		/// Field names of the only grid columns left editable; ticking one of them also triggers a
		/// deferred totals refresh.
		/// </summary>
		private static readonly string[] TickedInList = ["Admitted", "Completed"];

		private readonly CollectionEditUserControl _participants;
		private readonly ButtonEdit _address;
		private readonly LabelControl _totals;
		/// <summary>
		/// Returned by ListColumns.Show and invoked again when prices change, so the column set is
		/// rebuilt from ParticipantColumns.
		/// </summary>
		private readonly Action _showColumns;

		private Event Event => LoadedObject as Event;

		public xucEvent(Event @event) : base(@event)
		{
			Name = "xucEvent";

			// Width grows with the user's text scale, while the height stays fixed at 840.
			var layout = new CodeLayout(this, new Size((int) (940f * UserConfiguration.TextScale), 840), "layoutEventCharges");
			layout.Row(("Title", (Control) CodeLayout.Text()));
			layout.Row(("DateStart", (Control) CodeLayout.Date()), ("DateEnd", (Control) CodeLayout.Date()));
			layout.Row(("Location", (Control) CodeLayout.Text()), ("Status", (Control) CodeLayout.Choice()));
			// The returned row items are kept so the check box caption can be made visible once
			// Initialize has run.
			var portal = layout.Row(("PortalSignUp", (Control) CodeLayout.Check()), ("SignUpUntil", (Control) CodeLayout.Date()));
			layout.Row(("Seats", (Control) CodeLayout.Count(0, true)), ("SeatsPerMember", (Control) CodeLayout.Count(1, false)), ("MinimumSeats", (Control) CodeLayout.Count(0, true)));
			layout.Row(("MemberPrice", (Control) CodeLayout.Amount(true)), ("GuestPrice", (Control) CodeLayout.Amount(true)), ("SingleRoomSupplement", (Control) CodeLayout.Amount(true)));
			AddHint(layout, "labelPricesHint", "lciPricesHint", Generic.EventPricesHint);
			layout.Row(("AccountingCategoryId", (Control) CodeLayout.Lookup()));
			layout.Fill("Description", (Control) CodeLayout.Memo(), 70).MaxSize = new Size(0, 110);

			_address = new ButtonEdit {Name = "editPortalAddress"};
			_address.Properties.ReadOnly = true;
			_address.Properties.Buttons.Clear();
			_address.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Glyph) {Caption = Generic.PortalCopy});
			_address.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Glyph) {Caption = Generic.PortalOpen});
			// Button index 0 is the copy button and index 1 the open button, matching the branch
			// in UseAddress.
			_address.ButtonClick += (_, e) => UseAddress(e.Button.Index);
			layout.Layout.Root.AddItem(Generic.PortalAddress + ": ", _address).Name = "lciPortalAddress";
			AddHint(layout, "labelPortalHint", "lciPortalHint", Generic.EventPortalHint);

			_participants = new CollectionEditUserControl {Mode = CollectionEditMode.Insert};
			layout.Fill("EventParticipants", _participants, 260);

			_totals = new LabelControl {Name = "labelTotals"};
			var totals = layout.Layout.Root.AddItem(string.Empty, _totals);
			totals.Name = "lciTotals";
			totals.TextVisible = false;

			Initialize();
			EventCharges.Load(Event);
			portal[0].TextVisible = true;

			_showColumns = ListColumns.Show(_participants, ColumnSortOrder.Ascending, ParticipantColumns);
			// Applied now and again on every later view setup, so the editable and read-only flags
			// are restored after each one.
			_participants.ViewSetUp += (_, _) => LetTickInList();
			LetTickInList();

			var view = _participants.GridView;
			view.CellValueChanging += (_, e) =>
			{
				// Other columns are read only, so only the tick columns need this handling.
				if (!TickedInList.Contains(e.Column.FieldName)) return;
				// Deferred until the changing event has finished, so PostEditor and the totals run
				// on the new cell value.
				BeginInvoke(() =>
				{
					view.PostEditor();   // turn the click into an edit that CellValueChanged can act on
					ShowTotals();
				});
			};
			view.CellValueChanged += (_, _) => ShowTotals();
			view.RowCountChanged += (_, _) => ShowTotals();

			Event.EventParticipants.CollectionChanged += (_, e) =>
			{
				// A newly added participant still at index 0 gets the next number from the event;
				// totals are refreshed for every collection change.
				if (e.CollectionChangedType is XPCollectionChangedType.AfterAdd && e.ChangedObject is EventParticipant participant && participant.Index == 0)
					participant.Index = Event.NextIndex(participant);
				ShowTotals();
			};

			// The handler stays attached to the event object, which is why Event_Changed checks
			// IsDisposed first.
			Event.Changed += Event_Changed;
			ShowTotals();
			LoadAddress();
		}

		private void Event_Changed(object sender, ObjectChangeEventArgs e)
		{
			if (IsDisposed) return;
			// Only the three price fields affect which money columns show, so other property
			// changes are ignored.
			if (e.PropertyName is not (nameof(Event.MemberPrice) or nameof(Event.GuestPrice) or nameof(Event.SingleRoomSupplement))) return;
			_showColumns?.Invoke();
			_participants.GridView.RefreshData();
			ShowTotals();
		}

		private static void AddHint(CodeLayout layout, string name, string itemName, string text)
		{
			var label = new LabelControl
			{
				Name = name,
				Text = text,
				AutoSizeMode = LabelAutoSizeMode.Vertical,
			};
			label.Appearance.ForeColor = SystemColors.GrayText;
			var item = layout.Layout.Root.AddItem(string.Empty, label);
			item.Name = itemName;
			item.TextVisible = false;
		}


		/// <summary>
		/// The participant columns shown, which depend on the single rooms and the prices of the event.
		/// </summary>
		private string[] ParticipantColumns()
		{
			// For an event with single rooms but no prices this yields Index, TransactorId, Seats,
			// SingleRooms, Admitted, Completed, Notes, FromPortal and DateCreated.
			var columns = new List<string> {"Index", "TransactorId", "Seats"};
			if (Event.UsesSingleRooms) columns.Add("SingleRooms");
			if (Event.HasPrices) columns.AddRange(["Amount", "Paid", "Remain"]);
			columns.AddRange(["Admitted", "Completed", "Notes", "FromPortal", "DateCreated"]);
			return columns.ToArray();
		}

		/// <summary>
		/// Lets the admitted/completed flags be ticked right in the grid, while all other columns stay read only.
		/// </summary>
		private void LetTickInList()
		{
			var view = _participants.GridView;
			view.OptionsBehavior.Editable = true;
			view.OptionsBehavior.ReadOnly = false;
			foreach (GridColumn column in view.Columns)
				column.OptionsColumn.ReadOnly = !(column.OptionsColumn.AllowEdit = TickedInList.Contains(column.FieldName));
		}

		private void ShowTotals()
		{
			if (IsDisposed || Event == null) return;
			// Deleted participants are left out; for three participants with one deleted and seats
			// of 2 and 1, the line shows 2 participants and 3 seats.
			var participants = Event.EventParticipants.Where(p => !p.IsDeleted).ToList();
			var totals = string.Format(Generic.EventTotals,
				participants.Count, participants.Sum(p => p.Seats), participants.Count(p => p.Admitted), participants.Count(p => p.Completed));
			// Money totals appear only when the event has an amount; for an amount of 200 and 150
			// paid, the remaining value shown is 50.
			if (Event.ParticipantsAmount is { } amount)
			{
				var paid = Event.ParticipantsPaid;
				totals += " · " + string.Format(Generic.EventAmountTotal, amount)
							+ " · " + string.Format(Generic.EventPaidTotal, paid, amount - paid);
			}

			_totals.Text = totals;
		}

		public override bool Save()
		{
			// The && means the charge confirmation is asked only after the base save succeeds.
			return base.Save() && EventChargeCommands.ConfirmSave(FindForm(), Event);
		}

		/// <summary>
		/// Saves and commits the event when it is new or has unsaved changes.
		/// </summary>
		private bool SaveFirst()
		{
			// An existing event with no pending objects in its session needs no save, so the
			// caller can go ahead at once.
			if (!Event.IsNew() && Event.Session.GetObjectsToSave().Count == 0) return true;
			// A failed or declined save stops the calling action.
			if (!Save()) return false;
			Event.Save();
			(Event.Session as UnitOfWork)?.CommitChanges();
			return true;
		}

		private void ChargeAll()
		{
			if (Event == null) return;
			if (!Event.HasPrices)
			{
				Framework.Win.Functions.ShowMessage(Generic.EventChargeNoPrices, Generic.EventChargeAll, MessageBoxIcon.Information);
				return;
			}
			if (!SaveFirst()) return;

			// Charges all participants and returns counts of charges made, participants skipped
			// and credits, which are then committed and reported.
			var (charges, skipped, credited) = EventCharges.ChargeAll(Event);
			Event.Save();
			(Event.Session as UnitOfWork)?.CommitChanges();
			_participants.GridView.RefreshData();
			ShowTotals();

			var result = string.Format(Generic.EventChargeAllDone, charges, skipped);
			// The credit line is added only when at least one credit was counted.
			if (credited > 0) result += Environment.NewLine + string.Format(Generic.EventChargeAllCredit, credited);
			Framework.Win.Functions.ShowMessage(result, Generic.EventChargeAll, MessageBoxIcon.Information);
		}

		private void PayChosen()
		{
			if (Event == null) return;
			// Requires a focused row that is a participant not marked as deleted.
			if (_participants.GridView.GetFocusedRow() is not EventParticipant participant || participant.IsDeleted)
			{
				Framework.Win.Functions.ShowMessage(Generic.EventPaymentChoose, Generic.EventPayment, MessageBoxIcon.Information);
				return;
			}
			if (!SaveFirst()) return;

			// The payment command receives only the participant id, so the charges and their
			// installment transactions are reloaded afterwards to show what it recorded.
			EventChargeCommands.Pay(FindForm(), participant.EventParticipantId);
			participant.Charges.Reload();
			foreach (var charge in participant.Charges)
			{
				Event.Session.Reload(charge);
				charge.InstallmentTransactions.Reload();
			}
			_participants.GridView.RefreshData();
			ShowTotals();
		}

		public override List<BarItem> GetExtraToolbarButtons()
		{
			var buttons = base.GetExtraToolbarButtons();
			var charge = new BarButtonItem {Caption = Generic.EventChargeAll, Hint = Generic.EventChargeAllTip};
			charge.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Business_EuroCircled.svg");
			charge.ItemClick += (_, _) => ChargeAll();
			buttons.Add(charge);
			var pay = new BarButtonItem {Caption = Generic.EventPayment, Hint = Generic.EventPaymentTip};
			pay.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Business_Cash.svg");
			pay.ItemClick += (_, _) => PayChosen();
			buttons.Add(pay);
			buttons.Add(MemberMessageCommands.Menu(Generic.MemberMessagesEventHint,
				(Generic.MemberMessagesSmsAll, () => SendToMembers(MessageType.SMS, false), null),
				(Generic.MemberMessagesEmailAll, () => SendToMembers(MessageType.Email, false), null),
				(Generic.MemberMessagesSmsParticipants, () => SendToMembers(MessageType.SMS, true), null),
				(Generic.MemberMessagesEmailParticipants, () => SendToMembers(MessageType.Email, true), null)));
			return buttons;
		}

		/// <summary>
		/// Sends the event invitation to the active members or, when <paramref name="participants"/>, to the participating ones.
		/// While the event is answering, the invitation carries the portal address.
		/// </summary>
		private void SendToMembers(MessageType type, bool participants)
		{
			if (Event == null || !SaveFirst()) return;
			// The portal link goes into the invitation only while the event is answering today and
			// the box holds an absolute URI; otherwise null is passed.
			var address = Event.IsAnswering(DateTime.Today) && Uri.TryCreate(_address.Text, UriKind.Absolute, out _) ? _address.Text : null;
			var eventId = Event.EventId;
			// The recipient delegate runs with the session that Send supplies; in participant mode
			// it queries by event id and drops null and duplicate transactors.
			MemberMessageCommands.Send(FindForm(), type,
				session => participants
					? new XPCollection<EventParticipant>(session, CriteriaOperator.Parse(nameof(EventParticipant.EventId) + "." + nameof(Event.EventId) + " = ?", eventId))
						.Select(p => p.TransactorId).Where(m => m != null).Distinct().ToList()
					: MemberMessageCommands.ActiveMembers(session),
				MemberMessageCommands.Text(MemberInvitations.EventSms(Event, address), MemberInvitations.EventEmail(Event, address)));
		}

		/// <summary>
		/// Runs as async void from the constructor; the portal request runs on a pool thread so the
		/// form is not held up.
		/// </summary>
		private async void LoadAddress()
		{
			// Without the member portal no request is made and the box only shows the closed
			// prompt.
			if (GlobalVariables.Customer?.MemberPortal != true)
			{
				_address.Properties.NullValuePrompt = Generic.EventPortalClosed;
				return;
			}

			ClubPortal portal = null;
			try
			{
				// Any failure leaves portal null, which the lines below turn into the unavailable
				// prompt.
				portal = await Task.Run(() => WebApiClient.Required.GetPortal());
			}
			catch (Exception)
			{
				// Shows the unavailable hint below instead, as no link could be built.
			}
			// The control may have been closed while waiting, so nothing is touched after
			// disposal.
			if (IsDisposed) return;
			_address.EditValue = Event.PortalEventsAddress(portal?.Address);
			_address.Properties.NullValuePrompt = portal == null ? Generic.PortalUnavailable : string.Empty;
		}

		private void UseAddress(int button)
		{
			var address = _address.Text;
			// Only absolute https addresses are copied or opened; anything else makes both buttons
			// do nothing.
			if (!Uri.TryCreate(address, UriKind.Absolute, out var link) || link.Scheme != Uri.UriSchemeHttps) return;
			if (button == 0)
				Clipboard.SetText(address);
			else
				GenericFunctions.ShellOpen(link.AbsoluteUri);
		}
	}
