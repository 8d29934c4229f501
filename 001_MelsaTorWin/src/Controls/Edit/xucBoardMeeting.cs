/*
 * An edit screen for one board meeting, with header fields, an agenda grid and an attendance grid
 * on two tabs, and labels that show whether the minutes are filed, the quorum and any defects
 * found by the meeting's checks. The constructor builds the layout, sets up the grid columns and
 * hooks grid and entity events so that each relevant change calls ShowState to rewrite those
 * labels. A new meeting first gets a default term, a number and an attendance list. Toolbar
 * commands that need a stored key go through SavedId, which saves and commits a new or changed
 * meeting before handing its key on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraGrid.Views.Base;
using Framework;
using Framework.Enums;
using Framework.Functions;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using static Framework.Win.Functions;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit
{
	/// <summary>
	/// Edits the BoardMeeting passed to the base as the loaded object; the meeting's Session is
	/// shared with the grids and with the commands that SavedId serves.
	/// </summary>
	public class xucBoardMeeting : EditUserControl
	{
		private readonly CollectionEditUserControl _items;			// The agenda (BoardMeetingItem)
		private readonly CollectionEditUserControl _attendance;		// The attendance (BoardAttendance)
		private readonly LabelControl _minutes;						// Whether the minutes are filed
		private readonly LabelControl _quorum;						// Seats, present, required and the quorum verdict
		private readonly LabelControl _checks;						// The pre-flight defects
		private readonly CodeLayout _layout;

		/// <summary>
		/// Null when the loaded object is not a BoardMeeting, and every handler below then returns
		/// without doing anything.
		/// </summary>
		private BoardMeeting Meeting
		{
			get { return LoadedObject as BoardMeeting; }
		}

		public xucBoardMeeting(BoardMeeting meeting) : base(meeting)
		{
			Name = "xucBoardMeeting";

			var code = _layout = new CodeLayout(this, new(980, 860), "layoutBoardMeeting");

			code.Row(("BoardTermId", CodeLayout.Lookup()), ("Number", CodeLayout.Count()));
			code.Row(("Date", CodeLayout.Date()), ("Kind", CodeLayout.Choice()));
			code.Row(("Location", CodeLayout.Text()), ("Status", CodeLayout.Choice()));
			code.Row(("ChairName", CodeLayout.Text()), ("SecretaryName", CodeLayout.Text()));
			AddLabel(code.Layout.Root, "labelChairHint", Localization.Generic.BoardMeetingChairHint, grey: true);
			// The Notes height scales with the text size; with TextScale 1.5 it starts at 60 and
			// grows to at most 105, while a maximum width of 0 leaves the width free.
			code.Fill("Notes", CodeLayout.Memo(), (int)(40 * UserConfiguration.TextScale)).MaxSize = new(0, (int)(70 * UserConfiguration.TextScale));

			var tabs = code.Tabs(("Items", typeof(BoardMeeting).GetDBItemPropertyCaption(nameof(BoardMeeting.Items))),
				                  ("Attendance", typeof(BoardMeeting).GetDBItemPropertyCaption(nameof(BoardMeeting.Attendance))));

			// Insert mode lets rows be added to the agenda grid; the attendance grid below is set
			// up the same way.
			_items = new CollectionEditUserControl() { Mode = CollectionEditMode.Insert };
			var itemsItem = code.Fill(tabs[0], "Items", _items, 220);
			_minutes = AddLabel(tabs[0], "labelMinutes");

			_attendance = new CollectionEditUserControl() { Mode = CollectionEditMode.Insert };
			var attendanceItem = code.Fill(tabs[1], "Attendance", _attendance, 220);
			_quorum = AddLabel(tabs[1], "labelQuorum");

			_checks = AddLabel(code.Layout.Root, "labelChecks");
			_checks.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;

			Initialize();

			itemsItem.TextVisible = false;
			attendanceItem.TextVisible = false;
			ListColumns.Show(_items, ColumnSortOrder.Ascending, "Index", "Title", "Result", "DecisionNumber");
			FormatItemColumns();
			// The column widths are applied again each time the view is set up, so they survive a
			// rebuilt view.
			_items.ViewSetUp += (s, e) => FormatItemColumns();
			ListColumns.Show(_attendance, ColumnSortOrder.Ascending, "Index", "RoleName", "TransactorId", "Present", "Notes");
			LetTypeIn();
			_attendance.ViewSetUp += (s, e) => LetTypeIn();
			// The quorum depends on the Present cells and on the number of rows, so each of these
			// changes refreshes the labels.
			_attendance.GridView.CellValueChanged += (s, e) => ShowState();
			_attendance.GridView.RowCountChanged += (s, e) => ShowState();
			_items.GridView.RowCountChanged += (s, e) => ShowState();
			// A row inserted with Index 0 gets the meeting's next index; a row whose index is
			// already set keeps it.
			meeting.Items.CollectionChanged += (s, e) =>
				{
					if (e.CollectionChangedType == DevExpress.Xpo.XPCollectionChangedType.ItemInserted && e.ChangedObject is BoardMeetingItem item && item.Index == 0)
						item.Index = meeting.NextItemIndex(item);
				};
			meeting.Attendance.CollectionChanged += (s, e) =>
				{
					if (e.CollectionChangedType == DevExpress.Xpo.XPCollectionChangedType.ItemInserted && e.ChangedObject is BoardAttendance attendance && attendance.Index == 0)
						attendance.Index = meeting.NextAttendanceIndex(attendance);
				};
			// Defaults are applied before Changed is hooked, so the term set in StartNew does not
			// trigger Meeting_Changed; ShowState then runs once for the result.
			if (meeting.IsNew())
				StartNew(meeting);
			meeting.Changed += Meeting_Changed;
			ShowState();
		}

		/// <summary>
		/// Switching the term fills an empty attendance; the term, the date and
		/// the status refresh the shown state.
		/// </summary>
		private void Meeting_Changed(object sender, DevExpress.Xpo.ObjectChangeEventArgs e)
		{
			if (IsDisposed || Meeting is not BoardMeeting meeting)
				return;
			// Attendance is filled only while the current list is empty, so changing the term
			// never adds to rows already entered; the grid is redrawn only when rows were added.
			if (e.PropertyName == nameof(BoardMeeting.BoardTermId) && meeting.CurrentAttendance.Count == 0 && meeting.FillAttendance() > 0)
				_attendance.GridView.RefreshData();
			if (e.PropertyName == nameof(BoardMeeting.BoardTermId) || e.PropertyName == nameof(BoardMeeting.Date) || e.PropertyName == nameof(BoardMeeting.Status))
				ShowState();
		}

		/// <summary>
		/// A new meeting defaults to the current term (the only one, or the board's),
		/// takes the next number of its year and fills the attendance.
		/// </summary>
		private static void StartNew(BoardMeeting meeting)
		{
			if (meeting.BoardTermId == null)
			{
				// When exactly one term is current, it is chosen; otherwise the term whose trimmed
				// Body matches the board body name, ignoring case, is chosen, or none if no term
				// matches.
				List<BoardTerm> current = new DevExpress.Xpo.XPCollection<BoardTerm>(meeting.Session, BoardTerm.CurrentCriteria).ToList();
				meeting.BoardTermId = current.Count == 1 ? current[0] : current.FirstOrDefault(t => string.Equals(t.Body?.Trim(),
					Localization.Generic.ElectionBodyBoard, StringComparison.CurrentCultureIgnoreCase));
			}
			// A number of zero or below is replaced by the next number in the year of the
			// meeting's Date.
			if (meeting.Number <= 0)
				meeting.Number = BoardMeeting.NextNumber(meeting.Session, meeting.Date.Year, null);
			meeting.FillAttendance();
		}

		/// <summary>
		/// Present · Notes are the editable cells; everything else is locked.
		/// </summary>
		private static readonly string[] TypedAttendance = { "Present", "Notes" };
		private void LetTypeIn()
		{
			var view = _attendance.GridView;
			view.BeginUpdate();
			try
			{
				view.OptionsBehavior.Editable = true; view.OptionsBehavior.ReadOnly = false; view.OptionsView.ColumnAutoWidth = false;
				foreach (DevExpress.XtraGrid.Columns.GridColumn column in view.Columns)
				{
					// Only Present and Notes can be edited; every other column is made read-only.
					column.OptionsColumn.AllowEdit = TypedAttendance.Contains(column.FieldName);
					column.OptionsColumn.ReadOnly = !column.OptionsColumn.AllowEdit;
					// The width key is the column name without its "col" prefix, falling back to
					// the field name, so "colRoleName" gets 180 and any unlisted column gets 280.
					var name = column.Name.StartsWith("col", StringComparison.Ordinal) ? column.Name[3..] : column.FieldName;
					column.Width = name switch { "Index" => 50, "Present" => 80, "RoleName" => 180, _ => 280 };
				}
				// Widths are set with auto width off and it is turned back on afterwards, so the
				// numbers act as relative shares of the grid width.
				view.OptionsView.ColumnAutoWidth = true;
			}
			finally { view.EndUpdate(); }
		}
		private void FormatItemColumns()
		{
			var view = _items.GridView;
			view.BeginUpdate();
			try
			{
				view.OptionsView.ColumnAutoWidth = false;
				foreach (DevExpress.XtraGrid.Columns.GridColumn column in view.Columns)
					column.Width = column.FieldName switch { "Index" => 50, "Title" => 480, "Result" => 120, _ => 120 };
				view.OptionsView.ColumnAutoWidth = true;
			}
			finally { view.EndUpdate(); }
		}

		/// <summary>
		/// The label grows vertically with its text; the item name drops the first five characters,
		/// so "labelQuorum" becomes "lciQuorum".
		/// </summary>
		private static LabelControl AddLabel(DevExpress.XtraLayout.LayoutControlGroup group, string name, string text = null, bool grey = false)
		{
			var label = new LabelControl { Name = name, Text = text, AutoSizeMode = LabelAutoSizeMode.Vertical };
			if (grey)
				label.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
			var item = group.AddItem(string.Empty, label);
			item.Name = "lci" + name.Substring(5);
			item.TextVisible = false;
			return label;
		}

		private void ShowState()
		{
			if (IsDisposed || Meeting is not BoardMeeting meeting) return;
			var quorum = meeting.Quorum();
			// With no seats the no-attendance text is shown; otherwise seats, present and required
			// are followed by the yes or no verdict.
			_quorum.Text = quorum.Seats == 0 ? Localization.Generic.BoardMeetingNoAttendance
				: string.Format(Localization.Generic.BoardMeetingQuorum, quorum.Seats, quorum.Present, quorum.Required) + " — "
				+ (quorum.HasQuorum ? Localization.Generic.BoardMeetingQuorumYes : Localization.Generic.BoardMeetingQuorumNo);
			_minutes.Text = meeting.MinutesRegistryId is { } registry
				? string.Format(Localization.Generic.AssemblyMinutesFiled, registry.RegCode, registry.Date, registry.Subject)
				: Localization.Generic.AssemblyMinutesNotFiled;
			var checks = meeting.Checks();
			// Each defect goes on its own line with a bullet, and the whole label is hidden when
			// the list is empty.
			_checks.Text = string.Join(Environment.NewLine, checks.Select(c => "• " + c));
			if (_layout.Layout.GetItemByControl(_checks) is { } item)
				item.Visibility = checks.Count > 0 ? LayoutVisibility.Always : LayoutVisibility.Never;
		}

		public override List<BarItem> GetExtraToolbarButtons()
		{
			// The meeting's commands are added after the base buttons: fill, invitation, the
			// minutes menu and extract.
			var infoButtons = base.GetExtraToolbarButtons();
			var fill = new BarButtonItem { Caption = Localization.Generic.BoardMeetingFill, Hint = Localization.Generic.BoardMeetingFillHint };
			fill.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Employee.svg");
			fill.ItemClick += (s, e) => Fill();
			infoButtons.Add(fill);
			var invitation = new BarButtonItem { Caption = Localization.Generic.BoardMeetingInvitation, Hint = Localization.Generic.BoardMeetingInvitationHint };
			invitation.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Scheduling/Appointment.svg");
			// The invitation runs only when SavedId yields a key, that is, after any pending save
			// has succeeded.
			invitation.ItemClick += (s, e) => { if (SavedId() is { } id) BoardMeetingCommands.Invitation(FindForm(), id); };
			infoButtons.Add(invitation);
			// The menu asks for the form and a saved key when it is used, and it reports a filed
			// registry back through MinutesFiled.
			infoButtons.Add(BoardMeetingCommands.MinutesMenu(_ => (FindForm(), SavedId()), MinutesFiled));
			var extract = new BarButtonItem { Caption = Localization.Generic.BoardMeetingExtract, Hint = Localization.Generic.BoardMeetingExtractHint };
			extract.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Document.svg");
			extract.ItemClick += (s, e) => Extract();
			infoButtons.Add(extract);
			return infoButtons;
		}

		private void Fill()
		{
			if (Meeting is not BoardMeeting meeting) return;
			if (meeting.BoardTermId == null)
			{
				// Attendance comes from the chosen term, so without a term there is nothing to
				// fill.
				ShowMessage(Localization.Generic.BoardMeetingFillNoBody, Localization.Generic.BoardMeetingFill, System.Windows.Forms.MessageBoxIcon.Warning);
				return;
			}
			// The warning is shown when no row was added, but the grid and labels are refreshed
			// either way.
			if (meeting.FillAttendance() == 0)
				ShowMessage(Localization.Generic.BoardMeetingFillNone, Localization.Generic.BoardMeetingFill, System.Windows.Forms.MessageBoxIcon.Warning);
			_attendance.GridView.RefreshData();
			ShowState();
		}

		/// <summary>
		/// Makes an extract of the focused agenda item once the meeting is saved.
		/// </summary>
		private void Extract()
		{
			// A row must be focused, must be an agenda item and must not be deleted.
			if (_items.GridView.GetFocusedRow() is not BoardMeetingItem item || item.IsDeleted)
			{
				ShowMessage(Localization.Generic.BoardMeetingNoItem, Localization.Generic.BoardMeetingExtract, System.Windows.Forms.MessageBoxIcon.Warning);
				return;
			}
			// A null key means the save did not go through, and the extract is dropped without a
			// further message.
			if (SavedId() == null)
				return;
			BoardMeetingCommands.Extract(FindForm(), item.BoardMeetingItemId);
			// The agenda is redrawn after the extract.
			_items.GridView.RefreshData();
		}

		/// <summary>
		/// Without pending edits the meeting is reloaded; otherwise the link
		/// is set to the filed registry.
		/// </summary>
		private void MinutesFiled(int registryId)
		{
			if (IsDisposed || Meeting is not BoardMeeting meeting) return;
			// With nothing pending, a reload picks up the stored link; with pending edits a reload
			// would replace them, so only the link is set from the registry key.
			if (meeting.Session.GetObjectsToSave().Count == 0)
				meeting.Session.Reload(meeting);
			else
				meeting.MinutesRegistryId = meeting.Session.GetObjectByKey<Core.Entities.Registries.Registry>(registryId);
			ShowState();
		}

		/// <summary>
		/// A new or changed meeting is saved before its key is used;
		/// null when the save does not go through.
		/// </summary>
		private int? SavedId()
		{
			if (Meeting is not BoardMeeting meeting) return null;
			// A new meeting, or a session holding unsaved objects, is saved through the control
			// first, then on the object itself, and committed when the session is a UnitOfWork.
			if (meeting.IsNew() || meeting.Session.GetObjectsToSave().Count > 0)
			{
				if (!Save())
					return null;
				meeting.Save();
				(meeting.Session as DevExpress.Xpo.UnitOfWork)?.CommitChanges();
				// After the commit the agenda and the labels are refreshed to show the stored
				// state.
				_items.GridView.RefreshData();
				ShowState();
			}
			return meeting.BoardMeetingId;
		}
	}
}
