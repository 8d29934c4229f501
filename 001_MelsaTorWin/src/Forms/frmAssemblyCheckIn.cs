/*
 * Runs an attendance desk for one general assembly. Once the form is shown, it reads the assembly,
 * its voters, a member search index and the current roll call's attendance on a worker thread,
 * then polls voters and attendance every 15 seconds. Each edit of the search box refills the grid,
 * and RefreshRows and ShowVerdict turn the voter dictionary into each row's state and a coloured
 * verdict for the highlighted member. Marking, unmarking, paying and switching the roll call each
 * go through a short-lived session, then reload only the affected voter and the head count. The
 * chosen call is written to the assembly, and other open desks switch to it on their next refresh.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Framework;
using Framework.Attributes;
using Framework.Win.Controls.Base;
using Framework.Win.Forms;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Objects.Exceptions;
using MelsaTor.Core.Services;
using MelsaTor.Win.Controls.Dialog;
using MelsaTor.Win.Localization;
using System.Drawing;
using System.Windows.Forms;
using static Framework.Functions.ImageFunctions;
using static Framework.GlobalVariables;
using static Framework.Win.Objects.UserConfiguration;
using static Framework.XPO.XPOHelper;
using static MelsaTor.Core.Entities.Assemblies.AssemblyVoter;
using static MelsaTor.Core.Services.AssemblyRoll;
using static MelsaTor.Core.Services.MemberSearch;
using static MelsaTor.Win.Helpers.AssemblyReports;

namespace MelsaTor.Win.Forms
{
    /// <summary>
    /// Takes the voters of an assembly in person at the attendance hall.
    /// </summary>
    /// <remarks>
    /// A member is searched by name. Enter marks the highlighted member as present for the
    /// roll call that is currently on, and the panel below tells whether he can vote.
    /// </remarks>
    [HelpPage("general-assembly", "check-in")]
    public sealed class frmAssemblyCheckIn : XtraForm
    {
        /// <summary>
        /// ColorYes backs a member who can vote and a reached quorum, ColorNo a member who cannot
        /// vote or a rejected mark, ColorAlready a member already present, and ColorNeutral
        /// everything else.
        /// </summary>
        private static readonly Color ColorYes = Color.FromArgb(39, 128, 84);
        private static readonly Color ColorNo = Color.FromArgb(192, 57, 43);
        private static readonly Color ColorAlready = Color.FromArgb(222, 125, 44);
        private static readonly Color ColorNeutral = Color.FromArgb(52, 73, 94);

        private readonly RadioGroup _calls = new RadioGroup();
        private readonly LabelControl _counter = new LabelControl { AutoSizeMode = LabelAutoSizeMode.Vertical };
        private readonly TextEdit _text = new TextEdit();
        private readonly LabelControl _status = new LabelControl { AutoSizeMode = LabelAutoSizeMode.None };
        private readonly GridControl _grid = new GridControl();
        private readonly GridView _view = new GridView();
        private readonly LabelControl _verdict = new LabelControl { AutoSizeMode = LabelAutoSizeMode.Vertical };
        private readonly SimpleButton _present = new SimpleButton();
        private readonly SimpleButton _payment = new SimpleButton();
        private readonly SimpleButton _undo = new SimpleButton();
        /// <summary>
        /// Started only after a successful load, and disposed when the form closes.
        /// </summary>
        private readonly System.Windows.Forms.Timer _refresh = new System.Windows.Forms.Timer { Interval = 15000 };

        private readonly int _assemblyId;
        /// <summary>
        /// Stays null until LoadAsync finishes, so ShowResults does nothing while the index is
        /// still loading.
        /// </summary>
        private MemberSearch? _search;
        /// <summary>
        /// Keyed by member id, so a grid row finds its voter directly, and a missing key means the
        /// member is not on the roll. RefreshAsync replaces the whole dictionary; ReloadVoter
        /// patches one entry.
        /// </summary>
        private Dictionary<int, Voter> _voters = new();
        /// <summary>
        /// Snapshot taken at load. Null means loading has not finished, failed, or found no
        /// assembly, and most handlers then do nothing.
        /// </summary>
        private Details? _assembly;
        /// <summary>
        /// Set while code changes the radio group itself, so CallChanged does not write that value
        /// back to the assembly.
        /// </summary>
        private bool _settingCall;
        /// <summary>
        /// Stops timer ticks from overlapping while an earlier refresh is still awaiting its read.
        /// </summary>
        private bool _refreshing;

        /// <summary>
        /// Calls are numbered from 1, and call 1 is assumed until an item is chosen. The number
        /// also indexes Voter.Present as Call - 1, so call 2 reads Present[1].
        /// </summary>
        private int Call => _calls.EditValue is int call ? call : 1;

        public frmAssemblyCheckIn(int assemblyId)
        {
            _assemblyId = assemblyId;
            Text = Generic.AssemblyCheckIn;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size((int)(900 * TextScale), (int)(680 * TextScale));
            // Lets the form see Escape before the focused control does.
            KeyPreview = true;
            IconOptions.SvgImage = GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_CheckCircled.svg");
            BuildLayout();

            // Loading waits for Shown, so the window is already up with its loading status while
            // the data is read.
            Shown += async (s, e) => await LoadAsync();
            _refresh.Tick += async (s, e) => await RefreshAsync();
            FormClosed += (s, e) => _refresh.Dispose();
            // Clearing the text re-runs the search through EditValueChanged.
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    e.Handled = true;
                    _text.Text = string.Empty;
                    _text.Focus();
                }
            };
        }

        private void BuildLayout()
        {
            var baseFont = DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont;

            _counter.Appearance.Font = new Font(baseFont.FontFamily, baseFont.Size * 1.4f, FontStyle.Bold);
            _counter.Appearance.ForeColor = Color.White;
            _counter.Appearance.BackColor = ColorNeutral;
            _counter.Padding = new Padding(10, 6, 10, 6);
            _counter.Text = "…";

            // Its items are the assembly's calls, added by LoadAsync.
            _calls.Properties.Columns = 3;
            _calls.EditValueChanged += (s, e) => CallChanged();

            _text.Properties.NullValuePrompt = Generic.MemberSearchPrompt;
            _text.Properties.NullValuePromptShowForEmptyValue = true;
            _text.Properties.Appearance.Font = new Font(baseFont.FontFamily, baseFont.Size * 1.3f);
            // The search runs again on every change, so the grid follows each keystroke.
            _text.EditValueChanged += (s, e) => ShowResults();
            _text.KeyDown += Text_KeyDown;

            _status.Text = Generic.MemberSearchLoading;
            _status.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;

            _grid.MainView = _view;
            _grid.ViewCollection.Add(_view);
            _view.OptionsBehavior.Editable = false;
            _view.OptionsBehavior.ReadOnly = true;
            _view.OptionsView.ShowGroupPanel = false;
            _view.OptionsView.ShowIndicator = false;
            _view.OptionsView.ColumnAutoWidth = true;
            _view.OptionsCustomization.AllowGroup = false;
            _view.OptionsCustomization.AllowFilter = false;
            _view.OptionsFind.AllowFindPanel = false;
            // Focus normally stays in the search box, so the highlighted row must stay visible
            // while the grid is unfocused.
            _view.OptionsSelection.EnableAppearanceHideSelection = false;
            _view.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;
            // Field names must match Row's property names. The widths add up to 100 and act as
            // shares, because ColumnAutoWidth stretches the columns to fill the grid.
            AddColumn("Name", Generic.FullName, 34);
            AddColumn("FatherName",
                typeof(MelsaTor.Core.Entities.Transactors.Member).GetDBItemPropertyCaption(nameof(MelsaTor.Core.Entities.Transactors.Member.FatherName)), 18);
            AddColumn("RegCode",
                typeof(MelsaTor.Core.Entities.Transactors.Member).GetDBItemPropertyCaption(nameof(MelsaTor.Core.Entities.Transactors.Member.RegCode)), 12);
            AddColumn("Section",
                typeof(AssemblyVoter).GetDBItemPropertyCaption(nameof(AssemblyVoter.Section)), 10);
            AddColumn("State",
                typeof(GeneralAssembly).GetDBItemPropertyCaption(nameof(GeneralAssembly.Status)), 26);
            // Every change of highlight re-judges the member.
            _view.FocusedRowChanged += (s, e) => ShowVerdict();
            _view.DoubleClick += (s, e) =>
            {
                // Double clicks on headers or empty space are ignored; only a data row marks.
                if (e is DevExpress.Utils.DXMouseEventArgs mouse && _view.CalcHitInfo(mouse.Location).InDataRow)
                    MarkFocused();
            };

            _verdict.Appearance.Font = new Font(baseFont.FontFamily, baseFont.Size * 1.3f, FontStyle.Bold);
            _verdict.Appearance.ForeColor = Color.White;
            _verdict.Appearance.BackColor = ColorNeutral;
            _verdict.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            _verdict.Padding = new Padding(10, 8, 10, 8);

            _present.Text = Generic.AssemblyMarkPresent;
            _present.ImageOptions.SvgImage = GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_CheckCircled.svg");
            _present.Click += (s, e) => MarkFocused();

            _payment.Text = Generic.Payment;
            _payment.ImageOptions.SvgImage = GetDevExpressSVGImage("SvgImages/Icon Builder/Business_Cash.svg");
            _payment.Click += (s, e) => PayFocused();

            _undo.Text = Generic.AssemblyUnmarkPresent;
            _undo.ImageOptions.SvgImage = GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Delete.svg");
            _undo.Click += (s, e) => UnmarkFocused();

            var layout = new LayoutControl { Dock = DockStyle.Fill };
            layout.Root.GroupBordersVisible = false;
            _calls.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            var callsItem = layout.Root.AddItem(Generic.AssemblyCall, _calls);
            callsItem.Name = "lciCalls";
            // The radio row is fixed at two text lines high so the layout cannot stretch it.
            var callsHeight = (int)System.Math.Ceiling(baseFont.GetHeight() * 2);
            callsItem.SizeConstraintsType = SizeConstraintsType.Custom;
            callsItem.MinSize = new Size(0, callsHeight);
            callsItem.MaxSize = new Size(0, callsHeight);
            // The remaining items stack from top to bottom in this order.
            layout.Root.AddItem(string.Empty, _counter).TextVisible = false;
            layout.Root.AddItem(string.Empty, _text).TextVisible = false;
            layout.Root.AddItem(string.Empty, _status).TextVisible = false;
            layout.Root.AddItem(string.Empty, _grid).TextVisible = false;
            layout.Root.AddItem(string.Empty, _verdict).TextVisible = false;

            var present = layout.Root.AddItem(string.Empty, _present);
            present.TextVisible = false;
            // Payment and undo sit to the right of Mark present, on one row.
            var payment = layout.Root.AddItem(string.Empty, _payment, present, DevExpress.XtraLayout.Utils.InsertType.Right);
            payment.TextVisible = false;
            layout.Root.AddItem(string.Empty, _undo, payment, DevExpress.XtraLayout.Utils.InsertType.Right).TextVisible = false;

            Controls.Add(layout);
            // With no assembly loaded yet, this shows the hint in the neutral colour and disables
            // all three buttons.
            ShowVerdict();
        }

        private void AddColumn(string fieldName, string caption, int width)
        {
            // Sorting is off so rows keep the search's order, and row 0, which ShowResults
            // focuses, stays the best match.
            var column = _view.Columns.AddVisible(fieldName, caption);
            column.Width = width;
            column.OptionsColumn.AllowSort = DefaultBoolean.False;
        }

        private async Task LoadAsync()
        {
            // Focus comes first so staff can type during the load. ShowResults ignores that text
            // until the index exists, then runs it once the load ends.
            _text.Focus();

            try
            {
                // All four reads share one session on a worker thread. The await resumes on the UI
                // thread, where controls may be touched.
                var loaded = await Task.Run(() =>
                {
                    using var session = CreateSession();
                    var assembly = session.GetObjectByKey<GeneralAssembly>(_assemblyId, true);
                    // A missing assembly yields an all-null tuple, which is checked after the
                    // await.
                    if (assembly == null) return (null!, null!, null!, null!);

                    return (Details.Of(assembly), Voters(session, _assemblyId),
                        MemberSearch.Load(session), Attendance(session, _assemblyId, assembly.CurrentCall));
                });

                var (assembly, voters, search, attendance) = loaded;
                // The form may have closed during the read, and its controls are then disposed.
                if (IsDisposed) return;
                if (assembly == null)
                {
                    _status.Text = Generic.AssemblyNotFound;
                    return;
                }

                _assembly = assembly;
                // A duplicate member id makes ToDictionary throw, and the catch below reports it.
                _voters = voters.ToDictionary(v => v.MemberId);
                _search = search;

                Text = $"{Generic.AssemblyCheckIn} · {assembly.Title}";
                // The Section column is shown only when the assembly has more than one section.
                _view.Columns["Section"].Visible = assembly.Sections > 1;

                // Filling and selecting the calls must not reach CallChanged, which would save the
                // current call again.
                _settingCall = true;
                _calls.Properties.Items.Clear();
                foreach (var (call, date) in assembly.Calls)
                    _calls.Properties.Items.Add(new RadioGroupItem(call, CallCaption(call, date)));
                _calls.EditValue = assembly.CurrentCall;
                _settingCall = false;

                // The timer starts last, so a refresh never runs before every field is set.
                ShowAttendance(attendance);
                ShowResults();
                _refresh.Start();
            }
            catch (Exception ex)
            {
                // The error is logged and shown in the status line. The timer stays off, so the
                // form does not refresh.
                ErrorLog.Report(ex, nameof(frmAssemblyCheckIn), nameof(LoadAsync));
                if (!IsDisposed) _status.Text = GetXpoErrorFriendlyMessage(ex);
            }
        }

        private async Task RefreshAsync()
        {
            // This also skips ticks before a successful load.
            if (_refreshing || _assembly == null || IsDisposed) return;
            _refreshing = true;

            try
            {
                // The radio value is read here, on the UI thread, because the worker must not
                // touch controls.
                var call = Call;
                var (currentCall, voters, attendance) = await Task.Run(() =>
                {
                    using var session = CreateSession();
                    var assembly = session.GetObjectByKey<GeneralAssembly>(_assemblyId, true);
                    // If the assembly is no longer found, the current call falls back to the
                    // displayed one, so no switch follows.
                    return (assembly?.CurrentCall ?? call, Voters(session, _assemblyId), Attendance(session, _assemblyId, call));
                });
                if (IsDisposed) return;

                // The whole dictionary is replaced, so voters added to or dropped from the roll
                // elsewhere show up.
                _voters = voters.ToDictionary(v => v.MemberId);

                // The current call was changed elsewhere; follow it.
                if (currentCall != call && _calls.Properties.Items.Any(item => Equals(item.Value, currentCall)))
                {
                    // Example: call 1 is shown and the database says 2. If call 2 is one of the
                    // loaded items, the radio moves to 2 under the guard, and call 2's attendance
                    // is read again, because the worker counted call 1.
                    _settingCall = true;
                    _calls.EditValue = currentCall;
                    _settingCall = false;
                    // This second read runs synchronously on the UI thread.
                    ShowAttendance(Read(session => Attendance(session, _assemblyId, currentCall)));
                }
                else
                {
                    ShowAttendance(attendance);
                }

                // RefreshRows reads Call again, so row states match the call now selected.
                RefreshRows();
            }
            catch (Exception)
            {
                // The next tick tries again; one missed refresh does not hurt.
            }
            finally
            {
                // Cleared even after a failure, so the next tick can run.
                _refreshing = false;
            }
        }

        /// <summary>
        /// Opens a session for one delegate and disposes it afterwards. It runs on the calling
        /// thread, which here is always UI code. Callers that only write return 0 as a dummy T.
        /// </summary>
        private static T Read<T>(Func<DevExpress.Xpo.Session, T> read)
        {
            using var session = CreateSession();
            return read(session);
        }

        private void ReloadVoter(int voterId)
        {
            // Asks for this voter alone. The entry is stored under the voter's member id, the
            // dictionary's key. If nothing comes back, the old entry stays.
            var fresh = Read(session => Voters(session, _assemblyId, voterId)).FirstOrDefault();
            if (fresh != null) _voters[fresh.MemberId] = fresh;
            RefreshRows();
        }

        /// <summary>
        /// Recounts attendance for the call now on screen after a mark, an unmark, a payment or a
        /// call change.
        /// </summary>
        private void ShowCount()
            => ShowAttendance(Read(session => Attendance(session, _assemblyId, Call)));

        private void ShowAttendance(AssemblyAttendance attendance)
        {
            var text = AttendanceText(attendance);
            // With Required 0, no quorum text appears and the counter stays neutral. Example:
            // Required 50 and Present 42 report 8 missing.
            if (attendance.Required > 0)
                text += " · " + (attendance.HasQuorum
                    ? Generic.AssemblyQuorumReached
                    : string.Format(Generic.AssemblyQuorumMissing, attendance.Required - attendance.Present));
            _counter.Text = text;
            _counter.Appearance.BackColor = attendance.Required > 0 && attendance.HasQuorum ? ColorYes : ColorNeutral;
        }

        private void CallChanged()
        {
            // Skips changes made by code and any change before the load finishes.
            if (_settingCall || _assembly == null) return;
            var call = Call;

            // Saves the chosen call as the assembly's current call, only when it differs, and
            // commits when the session is a UnitOfWork.
            Read(session =>
            {
                var assembly = session.GetObjectByKey<GeneralAssembly>(_assemblyId, true);
                if (assembly != null && assembly.CurrentCall != call)
                {
                    assembly.CurrentCall = call;
                    assembly.Save();
                    (session as DevExpress.Xpo.UnitOfWork)?.CommitChanges();
                }
                return 0;
            });

            // The count and the row states then follow the new call.
            ShowCount();
            RefreshRows();
            _text.Focus();
        }

        private void ShowResults()
        {
            if (_search == null) return;
            // Total can exceed the number of matches shown. Example: 40 found and 25 listed
            // formats the "more" message with 25 and 40.
            var (matches, total) = _search.Find(_text.Text);

            // Each search builds new rows. Section and State are left for RefreshRows to fill.
            _grid.DataSource = matches.Select(entry => new Row
            {
                MemberId = entry.MemberId,
                Name = entry.Name,
                FatherName = entry.FatherName,
                RegCode = entry.RegCode
            }).ToList();
            RefreshRows();
            // Focusing the first match lets Enter mark the top result without using the arrows.
            if (matches.Count > 0) _view.FocusedRowHandle = 0;

            _status.Text = string.IsNullOrWhiteSpace(_text.Text) ? Generic.AssemblyCheckInHint
                : total == 0 ? Generic.MemberSearchNone
                : total > matches.Count ? string.Format(Generic.MemberSearchMore, matches.Count, total)
                : string.Format(Generic.MemberSearchFound, total);
            ShowVerdict();
        }

        /// <summary>Recompute each member's standing for the roll call currently on screen.</summary>
        private void RefreshRows()
        {
            // Does nothing before the first search. Rows are changed in place, and RefreshData
            // makes the grid show the new values.
            if (_grid.DataSource is not List<Row> rows) return;
            var call = Call;

            foreach (var row in rows)
            {
                var voter = _voters.GetValueOrDefault(row.MemberId);
                row.Section = voter == null ? string.Empty : voter.Section.ToString();
                // Checked in order: not on roll, present, can vote, cannot vote. Example: with
                // call 2 shown and Present[1] holding a time, the row shows present even if
                // CanVote is false.
                row.State = voter == null ? Generic.AssemblyStateNotOnRoll
                    : voter.Present[call - 1] is { } time ? string.Format(Generic.AssemblyStatePresent, time)
                    : voter.CanVote ? Generic.AssemblyStateCanVote
                    : Generic.AssemblyStateCannotVote;
            }
            _view.RefreshData();
            ShowVerdict();
        }

        /// <summary>
        /// Up and down move through the list without leaving the search box; Enter marks the
        /// highlighted member.
        /// </summary>
        private void Text_KeyDown(object? sender, KeyEventArgs e)
        {
            var rows = _view.DataRowCount;
            switch (e.KeyCode)
            {
                // Keeps the focus within 0 and rows - 1. Example: with 3 rows and row 2 focused,
                // Down keeps row 2. With no rows, the when guard fails, and the key falls to
                // default and stays with the text box.
                case Keys.Up when rows > 0:
                    _view.FocusedRowHandle = Math.Max(0, _view.FocusedRowHandle - 1);
                    break;

                case Keys.Down when rows > 0:
                    _view.FocusedRowHandle = Math.Min(rows - 1, _view.FocusedRowHandle + 1);
                    break;

                // Enter is taken even with no rows; MarkFocused then only redraws the verdict.
                case Keys.Enter:
                    MarkFocused();
                    break;

                default:
                    return;
            }

            // Stops the text box from also acting on the arrow or Enter key.
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        private (Row? Row, Voter? Voter) ChosenMember()
        {
            // Row is null when nothing is focused. Voter is null when the member is not on the
            // roll.
            var row = _view.GetFocusedRow() as Row;
            return (row, row == null ? null : _voters.GetValueOrDefault(row.MemberId));
        }

        /// <summary>The question being asked: does the highlighted member get to vote right now?</summary>
        private void ShowVerdict()
        {
            var (row, voter) = ChosenMember();
            // Null when there is no voter or he is not present for the call on screen.
            var presentAt = voter?.Present[Call - 1];
            // Paying at the door needs all of these: a voter who cannot vote and owes money, an
            // assembly that allows it, and a licence for instalments.
            var payAtDoor = voter != null && !voter.CanVote && voter.Owed > 0
                && (_assembly?.PayAtDoor ?? false) && IsLicensed(typeof(Core.Entities.Accounting.Installment));

            // Order matters. Presence is checked before CanVote, so a present member shows orange
            // even if he could not vote now. The section appears only when there is more than one.
            // A refusal names its reason from the debt, new membership and minimum months.
            var (text, color) = _assembly == null || row == null
                ? (Generic.AssemblyCheckInHint, ColorNeutral)
                : voter == null ? (string.Format(Generic.AssemblyNotOnRoll, row.Name, _assembly.RollDate), ColorNeutral)
                : presentAt != null ? (string.Format(Generic.AssemblyAlreadyPresent, row.Name, presentAt.Value), ColorAlready)
                : voter.CanVote ? (_assembly.Sections > 1
                    ? string.Format(Generic.AssemblyCanVoteSection, row.Name, voter.Section)
                    : string.Format(Generic.AssemblyCanVote, row.Name), ColorYes)
                : (string.Format(Generic.AssemblyCannotVote, row.Name,
                    ReasonFor(voter.Owed, voter.NewMember, _assembly.MinimumMonths))
                    + (payAtDoor ? " " + Generic.AssemblyPayAtDoorHint : string.Empty), ColorNo);

            _verdict.Text = text;
            _verdict.Appearance.BackColor = color;
            // Mark needs a voter who can vote and is not present yet, and undo needs one who is
            // present, both for this call.
            _present.Enabled = voter != null && voter.CanVote && presentAt == null;
            _payment.Enabled = payAtDoor;
            _undo.Enabled = presentAt != null;
        }

        /// <summary>
        /// Records the present for the roll call that is on — or, for a member who is already
        /// marked, says so.
        /// </summary>
        private void MarkFocused()
        {
            var (row, voter) = ChosenMember();
            // Nothing is written; the verdict is redrawn to say why.
            if (row == null || voter == null || !voter.CanVote)
            {
                ShowVerdict();
                return;
            }

            DateTime? already;
            try
            {
                // A null result is read as a new mark; a time is read as an earlier mark for this
                // call, for instance one made by another desk since the last refresh.
                already = Read(session => MarkPresent(session, voter.VoterId, Call));
            }
            catch (AssemblyRollException ex)
            {
                _verdict.Text = ex.Message;
                _verdict.Appearance.BackColor = ColorNo;
                return;
            }

            // ReloadVoter ends in ShowVerdict, so the messages below must come after it or they
            // would be overwritten.
            ReloadVoter(voter.VoterId);
            ShowCount();

            if (already is { } time)
            {
                _verdict.Text = string.Format(Generic.AssemblyAlreadyPresent, row.Name, time);
                _verdict.Appearance.BackColor = ColorAlready;
                // Selecting the text keeps the member listed and lets the next search overwrite
                // it.
                _text.SelectAll();
            }
            else
            {
                // Clearing the text runs ShowResults, which rewrites the verdict, so the message
                // is set afterwards. The time shown is the desk's clock.
                _text.Text = string.Empty;
                _verdict.Text = string.Format(Generic.AssemblyMarkedPresent, row.Name, DateTime.Now);
                _verdict.Appearance.BackColor = ColorYes;
            }

            _text.Focus();
        }

        /// <summary>
        /// Takes a payment from the highlighted member at the door.
        /// </summary>
        /// <remarks>
        /// The payment goes through the member payment dialog. The standing is then checked
        /// again, so the verdict comes from the books rather than being assumed.
        /// </remarks>
        private void PayFocused()
        {
            var (row, voter) = ChosenMember();
            if (row == null || voter == null) return;

            // Modal. Whatever the dialog returns, the standing is checked again afterwards.
            using (var dialog = new frmDialog(new xucPayment(voter.MemberId), null))
            {
                dialog.ShowDialog(this);
            }

            // Recheck's return value is discarded. ReloadVoter then reads the standing it stored.
            Read(session => Recheck(session, _assemblyId, voter.MemberId));
            ReloadVoter(voter.VoterId);
            ShowCount();
            _text.Focus();
        }

        /// <summary>Undoes a mistaken mark after confirmation.</summary>
        private void UnmarkFocused()
        {
            var (row, voter) = ChosenMember();
            // This also returns for a member not on the roll or not present for the call on
            // screen.
            if (row == null || voter?.Present[Call - 1].HasValue != true) return;

            var answer = DevExpress.XtraEditors.XtraMessageBox.Show(this,
                string.Format(Generic.AssemblyUnmarkQuestion, row.Name), Generic.AssemblyUnmarkPresent,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (answer != DialogResult.Yes) return;

            // Removes the mark for the call on screen, reading Call on the UI thread because Read
            // runs synchronously.
            Read(session =>
            {
                UnmarkPresent(session, voter.VoterId, Call);
                return 0;
            });
            ReloadVoter(voter.VoterId);
            ShowCount();
            _text.Focus();
        }

        /// <summary>One member as shown in the list — who he is, where he sits, and how he stands now.</summary>
        private sealed class Row
        {
            /// <summary>
            /// The identity fields come from the search entry once. Section and State are rewritten
            /// by each RefreshRows.
            /// </summary>
            public int MemberId { get; init; }
            public string Name { get; init; } = null!;
            public string FatherName { get; init; } = null!;
            public string RegCode { get; init; } = null!;
            /// <summary>
            /// Empty for members not on the roll.
            /// </summary>
            public string Section { get; set; } = null!;
            public string State { get; set; } = null!;
        }

        /// <summary>The assembly, read once for the check-in desk.</summary>
        private sealed record Details(string Title, DateTime RollDate, bool PayAtDoor, int Sections,
            int MinimumMonths, int CurrentCall, List<(int Call, DateTime Date)> Calls)
        {
            /// <summary>
            /// Pairs each call with its date. Every listed call must have one, otherwise .Value
            /// throws and LoadAsync's catch reports the error. RefreshAsync never reads this again,
            /// so the title, sections and pay-at-door stay as loaded, and CurrentCall only sets the
            /// first selected call.
            /// </summary>
            public static Details Of(GeneralAssembly assembly) => new(assembly.Header, assembly.RollDate,
                assembly.PayAtDoor, assembly.Sections, assembly.MinimumMonths, assembly.CurrentCall,
                assembly.Calls.Select(call => (call, assembly.CallDate(call)!.Value)).ToList());
        }
    }
}
