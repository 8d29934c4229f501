/*
 * Edit controls for an election, its candidates and its lists, all laid out in code through
 * CodeLayout. The election control places the election's fields, a valid-vote label, notes, two
 * tabs of editable grids and a warnings label. It subscribes to the election's collections and
 * property changes so that new rows get an index, candidate columns follow the method, and the
 * count summary is redrawn. CheckRoll runs the candidate checks in a short-lived session and
 * caches the result in _rollWarnings; ShowCount merges that cache with fresh count warnings on
 * each redraw. The two smaller controls edit one candidate or one list, and the election control
 * also adds a toolbar button that saves and opens a .docx report.
 */
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Functions;
using Framework.Win.Controls.Base;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucElection : Framework.Win.Controls.Base.EditUserControl
    {
        private readonly Framework.Win.Controls.Editor.CollectionEditUserControl _candidates;
        private readonly Framework.Win.Controls.Editor.CollectionEditUserControl _lists;
        private readonly DevExpress.XtraEditors.LabelControl _valid;
        private readonly DevExpress.XtraEditors.LabelControl _listsHint;
        private readonly DevExpress.XtraEditors.LabelControl _warnings;
        /// <summary>
        /// Called again whenever Method changes, so the candidate grid's column set is rebuilt from
        /// CandidateColumns, which is passed in as a delegate and read anew each time.
        /// </summary>
        private readonly System.Action _showCandidateColumns;
        /// <summary>
        /// Re-entry guard for ShowCount, which refreshes both grids; events the grids raise while
        /// refreshing cannot start a nested redraw.
        /// </summary>
        private bool _showing;

        private MelsaTor.Core.Entities.Assemblies.Election Election
        {
            get { return LoadedObject as MelsaTor.Core.Entities.Assemblies.Election; }
        }

        /// <summary>
        /// Result of the last CheckRoll, kept apart because ShowCount runs far more often and would
        /// otherwise open a session on every cell edit; starting empty means an early redraw adds
        /// no roll warnings.
        /// </summary>
        private System.Collections.Generic.List<string> _rollWarnings = new System.Collections.Generic.List<string>();

        public xucElection(MelsaTor.Core.Entities.Assemblies.Election election)
            : base(election)
        {
            this.Name = "xucElection";

            // Each Row call places its fields side by side in one layout row, and Fill adds an
            // item that takes the given height.
            var code = new MelsaTor.Win.Helpers.CodeLayout(this, new System.Drawing.Size(940, 820), "layoutElection");

            var body = new DevExpress.XtraEditors.ComboBoxEdit();
            body.Properties.Items.AddRange(new object[] { Generic.ElectionBodyBoard, Generic.ElectionBodyAudit, Generic.ElectionBodyDelegates });
            code.Row(("Body", body));
            code.Row(("Method", MelsaTor.Win.Helpers.CodeLayout.Choice()));
            code.Row(
                ("Seats", MelsaTor.Win.Helpers.CodeLayout.Count(1)),
                ("Alternates", MelsaTor.Win.Helpers.CodeLayout.Count(0)));
            code.Row(
                ("MaxCrosses", MelsaTor.Win.Helpers.CodeLayout.Count(1, nullable: true)),
                ("CandidateMonths", MelsaTor.Win.Helpers.CodeLayout.Count(0)));
            code.Row(
                ("Voted", MelsaTor.Win.Helpers.CodeLayout.Count(0, nullable: true)),
                ("Invalid", MelsaTor.Win.Helpers.CodeLayout.Count(0, nullable: true)));
            // Row returns that row's layout items; the valid-vote label goes to the right of the
            // last one, beside Blank.
            var firstRow = code.Row(("Blank", MelsaTor.Win.Helpers.CodeLayout.Count(0, nullable: true)));

            _valid = new DevExpress.XtraEditors.LabelControl { Name = "labelValid" };
            var validItem = code.Layout.Root.AddItem(string.Empty, _valid, firstRow[firstRow.Length - 1], InsertType.Right);
            validItem.Name = "lciValid";
            validItem.TextVisible = false;

            // The memo is capped at 70 pixels high, so the extra height goes to the grids below.
            var notes = code.Fill("Notes", MelsaTor.Win.Helpers.CodeLayout.Memo(), 50);
            notes.MaxSize = new System.Drawing.Size(0, 70);

            // Tab captions come from the Election property captions; tabs[0] holds candidates and
            // tabs[1] holds lists.
            var tabs = code.Tabs(("Candidates", Framework.Extensions.GetDBItemPropertyCaption(typeof(MelsaTor.Core.Entities.Assemblies.Election), "Candidates")),
                ("Lists", Framework.Extensions.GetDBItemPropertyCaption(typeof(MelsaTor.Core.Entities.Assemblies.Election), "Lists")));

            _candidates = new Framework.Win.Controls.Editor.CollectionEditUserControl { Mode = Framework.Enums.CollectionEditMode.Insert };
            var candidatesItem = code.Fill(tabs[0], "Candidates", _candidates, 220);

            _listsHint = new DevExpress.XtraEditors.LabelControl { Name = "labelListsHint", AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical };
            _listsHint.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            // Added before the lists grid, so the hint sits above it; ShowCountOnce sets its text
            // from the method.
            var hintItem = tabs[1].AddItem(string.Empty, _listsHint);
            hintItem.Name = "lciListsHint";
            hintItem.TextVisible = false;

            _lists = new Framework.Win.Controls.Editor.CollectionEditUserControl { Mode = Framework.Enums.CollectionEditMode.Insert };
            var listsItem = code.Fill(tabs[1], "Lists", _lists, 160);

            _warnings = new DevExpress.XtraEditors.LabelControl { Name = "labelWarnings", AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical };
            var warningsItem = code.Layout.Root.AddItem(string.Empty, _warnings);
            warningsItem.Name = "lciWarnings";
            warningsItem.TextVisible = false;
            Initialize();

            candidatesItem.TextVisible = false;
            listsItem.TextVisible = false;

            // The candidate column set is passed as a method rather than a fixed array, because it
            // depends on whether the method is List.
            _showCandidateColumns = MelsaTor.Win.Helpers.ListColumns.Show(_candidates, DevExpress.Data.ColumnSortOrder.Ascending, CandidateColumns);
            MelsaTor.Win.Helpers.ListColumns.Show(_lists, DevExpress.Data.ColumnSortOrder.Ascending, "Index", "Name", "Votes", "Seats", "TieBreak");

            LetTypeIn(_candidates, CandidateTyped);
            SizeCandidateColumns();
            LetTypeIn(_lists, ListTyped);
            // ViewSetUp re-applies the edit flags, handlers and widths, because a rebuilt view has
            // new columns without them.
            _candidates.ViewSetUp += (s, e) => { LetTypeIn(_candidates, CandidateTyped); SizeCandidateColumns(); };
            _lists.ViewSetUp += (s, e) => LetTypeIn(_lists, ListTyped);

            // A candidate added with Index 0 gets the election's next index, for example 4 when
            // three are present, assuming NextCandidateIndex counts up. Any change to the
            // candidates then reruns the roll checks, which redraw the count.
            election.Candidates.CollectionChanged += (s, e) =>
            {
                if (e.CollectionChangedType == DevExpress.Xpo.XPCollectionChangedType.AfterAdd
                    && e.ChangedObject is MelsaTor.Core.Entities.Assemblies.ElectionCandidate candidate
                    && candidate.Index == 0)
                    candidate.Index = election.NextCandidateIndex(candidate);
                CheckRoll();
            };
            // Changes to lists only affect the count, so only ShowCount runs here and no roll
            // check.
            election.Lists.CollectionChanged += (s, e) =>
            {
                if (e.CollectionChangedType == DevExpress.Xpo.XPCollectionChangedType.AfterAdd
                    && e.ChangedObject is MelsaTor.Core.Entities.Assemblies.ElectionList list
                    && list.Index == 0)
                    list.Index = election.NextListIndex(list);
                ShowCount();
            };

            election.Changed += (s, e) =>
            {
                // a method that pairs with no list: drop the list column
                if (e.PropertyName == nameof(MelsaTor.Core.Entities.Assemblies.Election.Method))
                {
                    _showCandidateColumns();
                    SizeCandidateColumns();
                }
                // CheckRoll ends with ShowCount, so each property change leads to exactly one
                // redraw: through CheckRoll for CandidateMonths, and directly for all others.
                if (e.PropertyName == nameof(MelsaTor.Core.Entities.Assemblies.Election.CandidateMonths))
                    CheckRoll();
                else
                    ShowCount();
            };
            CheckRoll();
        }

        /// <summary>
        /// Field names that stay editable in the grids; every other column is made read-only by
        /// LetTypeIn.
        /// </summary>
        private static readonly string[] CandidateTyped = { "Crosses", "TieBreak" };
        private static readonly string[] ListTyped = { "Votes", "TieBreak" };

        /// <summary>
        /// Sets fixed widths with auto-width off, then switches auto-width back on so the grid
        /// scales those widths to fit. A column named "colRank" maps to "Rank" and gets 50; a
        /// column without the "col" prefix is matched by its FieldName; names not listed get 90.
        /// </summary>
        private void SizeCandidateColumns()
        {
            var view = _candidates.GridView;
            view.BeginUpdate();
            try
            {
                view.OptionsView.ColumnAutoWidth = false;
                foreach (GridColumn column in view.Columns)
                {
                    var field = column.Name.StartsWith("col", System.StringComparison.Ordinal) ? column.Name.Substring(3) : column.FieldName;
                    column.Width = field switch
                    {
                        "Index" or "Rank" => 50,
                        "TransactorId" => 240,
                        "ElectionListId" => 170,
                        "Outcome" => 130,
                        _ => 90
                    };
                }
                view.OptionsView.ColumnAutoWidth = true;
            }
            finally
            {
                // Kept in finally so the view is not left locked if a width assignment throws.
                view.EndUpdate();
            }
        }

        /// <summary>The pairing column shows only for a list vote.</summary>
        private string[] CandidateColumns()
        {
            var columns = new System.Collections.Generic.List<string> { "Index" };
            if (Election.Method == ElectionMethod.List)
                columns.Add(nameof(MelsaTor.Core.Entities.Assemblies.ElectionCandidate.ElectionListId));
            columns.AddRange(new[] { "TransactorId", "Crosses", "Outcome", "Rank", "TieBreak" });

            return columns.ToArray();
        }

        /// <summary>
        /// Makes the grid editable as a whole, then enables editing only for columns whose
        /// FieldName is in typed. Removing each handler before adding it keeps calls repeated on
        /// every ViewSetUp from stacking subscriptions.
        /// </summary>
        private void LetTypeIn(Framework.Win.Controls.Editor.CollectionEditUserControl list, string[] typed)
        {
            var view = list.GridView;
            view.OptionsBehavior.Editable = true;
            view.OptionsBehavior.ReadOnly = false;
            foreach (GridColumn column in view.Columns)
                column.OptionsColumn.ReadOnly = !(column.OptionsColumn.AllowEdit = typed.Contains(column.FieldName));
            view.CellValueChanged -= CountChanged;
            view.CellValueChanged += CountChanged;
            view.RowCountChanged -= CountChanged;
            view.RowCountChanged += CountChanged;
        }

        private void CountChanged(object sender, System.EventArgs e)
        {
            ShowCount();
        }

        /// <summary>
        /// Does nothing once the control is disposed or holds no election. Any exception from
        /// opening the session or running the checks leaves the cache empty, so the form shows no
        /// roll warnings instead of failing; either way the count is redrawn.
        /// </summary>
        private void CheckRoll()
        {
            if (IsDisposed || Election == null)
                return;

            try
            {
                using (var session = Framework.XPO.XPOHelper.CreateSession())
                    _rollWarnings = MelsaTor.Core.Services.ElectionChecks.OfCandidates(session, Election);
            }
            catch (System.Exception)
            {
                _rollWarnings = new System.Collections.Generic.List<string>();
            }
            ShowCount();
        }

        private void ShowCount()
        {
            // Skips the redraw if disposed, without an election, or already inside a redraw; the
            // finally clears the flag even when the redraw throws.
            if (IsDisposed || Election == null || _showing)
                return;
            _showing = true;
            try
            {
                ShowCountOnce();
            }
            finally
            {
                _showing = false;
            }
        }

        private void ShowCountOnce()
        {
            // A null Valid leaves the label empty; a Valid of 120 fills the ElectionValid format
            // with 120.
            _valid.Text = Election.Valid is int valid ? string.Format(Generic.ElectionValid, valid) : string.Empty;
            _listsHint.Text = Election.Method == ElectionMethod.List ? Generic.ElectionListsHint : Generic.ElectionMajorityHint;
            _candidates.GridView.RefreshData();
            _lists.GridView.RefreshData();

            // Count warnings come first, then the cached roll warnings; the count is computed
            // fresh from Election.Count on every redraw.
            var warnings = MelsaTor.Core.Services.ElectionChecks.OfCount(Election, Election.Count()).Concat(_rollWarnings).ToList();
            if (warnings.Count > 0)
            {
                // One bulleted line per warning, coloured with the skin's critical colour.
                _warnings.Text = string.Join(System.Environment.NewLine, warnings.Select(w => "• " + w));
                _warnings.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
            }
            else
            {
                // With no warnings the grey text says the count adds up if a Voted figure was
                // entered, and that no count exists if it is null.
                _warnings.Text = Election.Voted is not null ? Generic.ElectionCountAddsUp : Generic.ElectionNotCounted;
                _warnings.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            }
        }

        public override System.Collections.Generic.List<BarItem> GetExtraToolbarButtons()
        {
            var returnList = base.GetExtraToolbarButtons();

            var open = new DevExpress.XtraBars.BarButtonItem
            {
                Caption = Generic.ElectionReportButton,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Contract.svg") }
            };
            // Does nothing without an election; otherwise builds the report with the customer's
            // name, which is null when no customer is set, and hands it to SaveAndOpen with the
            // generated file name and the form as owner.
            open.ItemClick += (s, e) =>
            {
                if (Election == null)
                    return;
                AssemblyCommands.SaveAndOpen(FindForm(),
                    MelsaTor.Core.Services.ElectionReport.ToDocx(Election, GlobalVariables.Customer?.Name),
                    MelsaTor.Core.Services.ElectionReport.FileName(Election), Generic.ElectionReportButton);
            };
            returnList.Add(open);

            return returnList;
        }
    }

    public class xucElectionCandidate : Framework.Win.Controls.Base.EditUserControl
    {
        private readonly LookUpEdit _list;

        private MelsaTor.Core.Entities.Assemblies.ElectionCandidate Candidate
        {
            get { return LoadedObject as MelsaTor.Core.Entities.Assemblies.ElectionCandidate; }
        }

        public xucElectionCandidate(MelsaTor.Core.Entities.Assemblies.ElectionCandidate candidate)
            : base(candidate)
        {
            _list = new LookUpEdit { Name = "editList" };
            this.Name = "xucElectionCandidate";

            var code = new MelsaTor.Win.Helpers.CodeLayout(this, new System.Drawing.Size(680, 260), "layoutElectionCandidate");
            code.Row(("TransactorId", MelsaTor.Win.Helpers.CodeLayout.Lookup()));
            // Added by hand rather than through CodeLayout, because the lookup is bound manually
            // after Initialize.
            var list = code.Layout.Root.AddItem(Framework.Extensions.GetDBItemPropertyCaption(typeof(MelsaTor.Core.Entities.Assemblies.ElectionCandidate), "ElectionListId") + ":", _list);
            list.Name = "lciList";
            code.Row(("Index", MelsaTor.Win.Helpers.CodeLayout.Count(1)), ("Crosses", MelsaTor.Win.Helpers.CodeLayout.Count(0, nullable: true)), ("TieBreak", MelsaTor.Win.Helpers.CodeLayout.Count(1, nullable: true)));
            Initialize();

            // ElectionId holds the election entity itself, so it can be null for a candidate not
            // yet attached.
            var election = candidate.ElectionId;
            // a row entered as 0 gets the next free index
            if (candidate.Index == 0 && election != null)
                candidate.Index = election.NextCandidateIndex(candidate);
            // The list picker only shows when the election uses the List method.
            list.Visibility = election != null && election.Method == MelsaTor.Core.Common.Enums.ElectionMethod.List ? LayoutVisibility.Always : LayoutVisibility.Never;
            // Without an election the picker gets an empty list, so it shows nothing instead of
            // failing.
            _list.Properties.DataSource = election?.CurrentLists ?? new System.Collections.Generic.List<MelsaTor.Core.Entities.Assemblies.ElectionList>();
            _list.Properties.DisplayMember = "Name";
            // An empty ValueMember makes EditValue the ElectionList object itself, which the
            // handler below casts and writes back.
            _list.Properties.ValueMember = string.Empty;
            _list.Properties.Columns.Clear();
            _list.Properties.Columns.Add(new LookUpColumnInfo("Name", Framework.Extensions.GetDBItemPropertyCaption(typeof(MelsaTor.Core.Entities.Assemblies.ElectionList), "Name")));
            _list.Properties.ShowHeader = false;
            _list.Properties.NullText = string.Empty;
            // The initial value is set before the handler is attached, so loading the control does
            // not write the same list back to the candidate.
            _list.EditValue = candidate.ElectionListId;
            // Clearing the picker gives a null EditValue, so the cast stores null and the
            // candidate has no list.
            _list.EditValueChanged += (s, e) => Candidate.ElectionListId = _list.EditValue as MelsaTor.Core.Entities.Assemblies.ElectionList;
        }
    }


    /// <summary>
    /// Editor for one list; its Index, Name, Votes and TieBreak are laid out in two rows.
    /// </summary>
    public class xucElectionList : Framework.Win.Controls.Base.EditUserControl
    {
        public xucElectionList(MelsaTor.Core.Entities.Assemblies.ElectionList list)
            : base(list)
        {
            this.Name = "xucElectionList";

            var code = new MelsaTor.Win.Helpers.CodeLayout(this, new System.Drawing.Size(640, 220), "layoutElectionList");
            code.Row(("Index", MelsaTor.Win.Helpers.CodeLayout.Count(1)), ("Name", MelsaTor.Win.Helpers.CodeLayout.Text()));
            code.Row(("Votes", MelsaTor.Win.Helpers.CodeLayout.Count(0, nullable: true)), ("TieBreak", MelsaTor.Win.Helpers.CodeLayout.Count(1, nullable: true)));
            Initialize();

            // a row entered as 0 gets the next free index
            if (list.Index == 0 && list.ElectionId != null)
                list.Index = list.ElectionId.NextListIndex(list);
        }
    }
}
