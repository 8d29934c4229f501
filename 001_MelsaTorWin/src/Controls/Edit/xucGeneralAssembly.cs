/*
 * Builds and drives the editor for a general assembly record. The constructor lays out the
 * record's fields in rows, then three tabs with grids for agenda items, the voter roll and
 * elections, and wires events that keep the screen in step with the record. New items and
 * elections added with index zero get their position from the assembly. Changes to the second or
 * third call or to Sections rebuild the roll's columns and reformat them. The totals and minutes
 * labels are recomputed from the record on load, when the roll's row count changes and on every
 * reload. The roll buttons save the record through SavedId, pass its id to AssemblyCommands and
 * reload it; the print and minutes menus get that same save-then-id step as a function.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Framework;
using Framework.Enums;
using Framework.Functions;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Objects.Exceptions;
using MelsaTor.Core.Services;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Helpers;
using Functions = Framework.Win.Functions;
using Generic = MelsaTor.Win.Localization.Generic;

namespace MelsaTor.Win.Controls.Edit
{
    /// <summary>
    /// Editor for a general assembly: its calls and quorums, the agenda items, the roll of voters
    /// with their attendance per call, and the elections.
    /// </summary>
    public class xucGeneralAssembly : EditUserControl
    {
        /// <summary>
        /// Grid editors for the three tabs; the roll grid is given mode None while items and
        /// elections use Insert.
        /// </summary>
        private readonly CollectionEditUserControl _items;
        private readonly CollectionEditUserControl _voters;
        private readonly CollectionEditUserControl _elections;
        /// <summary>
        /// Label under the roll showing ShowTotals' summary.
        /// </summary>
        private readonly LabelControl _totals;
        /// <summary>
        /// Label in the items tab showing the filed minutes or that none is filed.
        /// </summary>
        private readonly LabelControl _minutes;

        /// <summary>
        /// Rebuilds the roll grid's columns for the current number of calls.
        /// </summary>
        private readonly Action _showColumns;

        /// <summary>
        /// Null when the loaded object is not a GeneralAssembly, which is why most methods below
        /// return early on null.
        /// </summary>
        private GeneralAssembly Assembly => LoadedObject as GeneralAssembly;

        /// <summary>
        /// Initializes the control and wires it to the assembly.
        /// </summary>
        public xucGeneralAssembly(GeneralAssembly assembly) : base(assembly)
        {
            Name = nameof(xucGeneralAssembly);
            // Each Row call adds its field pairs side by side and returns their layout items,
            // which are kept where their captions or editors are adjusted after Initialize.
            CodeLayout layout = new CodeLayout(this, new Size(980, 900), "layoutAssembly");
            layout.Row(("Title", CodeLayout.Text()));
            layout.Row(("Kind", CodeLayout.Choice()), ("Status", CodeLayout.Choice()));
            layout.Row(("Location", CodeLayout.Text()));
            LayoutControlItem[] portal = layout.Row(("ShowOnPortal", CodeLayout.Check()));
            layout.Row(("FirstCall", CodeLayout.Date()), ("FirstQuorum", Percent()));
            layout.Row(("SecondCall", CodeLayout.Date()), ("SecondQuorum", Percent()));
            layout.Row(("ThirdCall", CodeLayout.Date()), ("ThirdQuorum", Percent()));
            AddHint(layout, "labelCallsHint", "lciCallsHint", Generic.AssemblyCallsHint);
            LayoutControlItem[] roll = layout.Row(("RollDate", CodeLayout.Date()),
                ("RollClosed", CodeLayout.Date()));
            layout.Row(("MinimumMonths", CodeLayout.Count()), ("GraceMonths", CodeLayout.Count()));
            LayoutControlItem[] optional = layout.Row(("PayAtDoor", CodeLayout.Check()),
                ("Sections", CodeLayout.Count(1)));
            AddHint(layout, "labelRollHint", "lciRollHint", Generic.AssemblyRollHint);
            // Notes fills 40 units of height but never grows past 70 pixels.
            layout.Fill("Notes", CodeLayout.Memo(), 40).MaxSize = new Size(0, 70);

            // Tab captions come from the captions of the Items, Voters and Elections properties,
            // so they match what is shown for those properties elsewhere.
            LayoutControlGroup[] tabs = layout.Tabs(
                ("Items", typeof(GeneralAssembly).GetDBItemPropertyCaption(nameof(GeneralAssembly.Items))),
                ("Roll", typeof(GeneralAssembly).GetDBItemPropertyCaption(nameof(GeneralAssembly.Voters))),
                ("Elections", typeof(GeneralAssembly).GetDBItemPropertyCaption(nameof(GeneralAssembly.Elections))));
            // The chair and secretary names sit at the top of the items tab rather than in the
            // main rows.
            layout.Row(tabs[0], ("ChairName", CodeLayout.Text()), ("SecretaryName", CodeLayout.Text()));

            _items = new CollectionEditUserControl { Mode = CollectionEditMode.Insert };
            LayoutControlItem items = layout.Fill(tabs[0], nameof(GeneralAssembly.Items), _items, 220);
            _minutes = AddLabel(tabs[0], "labelMinutes");
            _voters = new CollectionEditUserControl { Mode = CollectionEditMode.None };
            LayoutControlItem voters = layout.Fill(tabs[1], nameof(GeneralAssembly.Voters), _voters, 260);
            _totals = AddLabel(tabs[1], "labelTotals");
            _elections = new CollectionEditUserControl { Mode = CollectionEditMode.Insert };
            LayoutControlItem elections = layout.Fill(tabs[2], nameof(GeneralAssembly.Elections), _elections, 200);
            Initialize();

            // Shows the captions of the PayAtDoor and ShowOnPortal check boxes.
            optional[0].TextVisible = true;
            portal[0].TextVisible = true;
            // The second item of the roll row is the RollClosed date editor, made read-only here
            // so the date is not typed in.
            if (roll[1].Control is BaseEdit electionsRemote) electionsRemote.Properties.ReadOnly = true;
            items.TextVisible = false;
            voters.TextVisible = false;
            elections.TextVisible = false;

            ListColumns.Show(_elections, ColumnSortOrder.Ascending,
                nameof(Election.Index), nameof(Election.Body), nameof(Election.Method),
                nameof(Election.Seats), nameof(Election.Voted), nameof(Election.Valid));
            // a new line takes the next position
            Assembly.Elections.CollectionChanged += (s, e) =>
            {
                // Only an index still at zero is replaced, so a line added with a position already
                // set keeps it.
                if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd &&
                    e.ChangedObject is Election el && el.Index == 0) el.Index = Assembly.NextElectionIndex(el);
            };

            ListColumns.Show(_items, ColumnSortOrder.Ascending,
                nameof(AssemblyItem.Index), nameof(AssemblyItem.Title), nameof(AssemblyItem.Result),
                nameof(AssemblyItem.VotesFor), nameof(AssemblyItem.VotesAgainst), nameof(AssemblyItem.VotesBlank));
            FormatItemColumns();
            // ViewSetUp re-applies the widths whenever the grid's view is set up again, since
            // rebuilt columns would otherwise lose them.
            _items.ViewSetUp += (s, e) => FormatItemColumns();
            Assembly.Items.CollectionChanged += (s, e) =>
            {
                if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd &&
                    e.ChangedObject is AssemblyItem item && item.Index == 0) item.Index = Assembly.NextItemIndex(item);
            };

            ShowMinutes();
            // VoterColumns is passed as a method, and the returned action rebuilds the columns
            // from it, so each rerun picks up the current Sections and Calls.
            Action showColumns = ListColumns.Show(_voters, ColumnSortOrder.Ascending, VoterColumns);
            // Wraps the rebuild so the date formats and widths are applied again after each
            // rebuild.
            _showColumns = () => { showColumns(); FormatVoterColumns(); };
            FormatVoterColumns();
            _voters.ViewSetUp += (s, e) => FormatVoterColumns();
            // Recounts the totals whenever roll rows appear or disappear in the grid.
            _voters.GridView.RowCountChanged += (s, e) => ShowTotals();
            Assembly.Changed += (s, e) =>
            {
                // FirstCall is not listed; only these three properties change which roll columns
                // exist.
                if (e.PropertyName is nameof(GeneralAssembly.SecondCall) or nameof(GeneralAssembly.ThirdCall)
                    or nameof(GeneralAssembly.Sections)) _showColumns();
            };
            ShowTotals();
        }

        /// <summary>
        /// Formats the roll grid's time columns and sets its column widths.
        /// </summary>
        private void FormatVoterColumns()
        {
            GridView view = _voters.GridView;
            view.BeginUpdate();
            try
            {
                // Auto width is off while widths are assigned and turned back on afterwards, so
                // the grid fits the columns to its width starting from these sizes.
                view.OptionsView.ColumnAutoWidth = false;
                foreach (GridColumn column in view.Columns)
                {
                    // Columns named with the "col" prefix are matched by the rest of the name, for
                    // example "colNotes" gives "Notes"; any other column is matched by its field
                    // name.
                    string name = column.Name.StartsWith("col", StringComparison.Ordinal)
                        ? column.Name["col".Length..] : column.FieldName;
                    // Qualified and every column whose name starts with "Present" show a moment as
                    // day/month and hour:minute.
                    if (name == nameof(AssemblyVoter.Qualified) || name.StartsWith("Present",
                        StringComparison.Ordinal))
                    {
                        column.DisplayFormat.FormatType = FormatType.DateTime;
                        column.DisplayFormat.FormatString = "dd/MM HH:mm";
                    }
                    // Any column not listed, including Qualified and the Present columns, gets
                    // 110.
                    column.Width = name switch
                    {
                        nameof(AssemblyVoter.Section) => 55,
                        nameof(AssemblyVoter.TransactorId) => 230,
                        nameof(AssemblyVoter.CanVote) => 95,
                        nameof(AssemblyVoter.Reason) => 170,
                        nameof(AssemblyVoter.Notes) => 130,
                        _ => 110
                    };
                }

                view.OptionsView.ColumnAutoWidth = true;
            }
            finally { view.EndUpdate(); }
        }

        /// <summary>
        /// Sets the agenda grid's column widths.
        /// </summary>
        private void FormatItemColumns()
        {
            GridView view = _items.GridView;
            view.BeginUpdate();
            try
            {
                view.OptionsView.ColumnAutoWidth = false;
                // Matched by field name only; the vote count columns fall to the default of 75.
                foreach (GridColumn column in view.Columns)
                    column.Width = column.FieldName switch
                    {
                        nameof(AssemblyItem.Index) => 50,
                        nameof(AssemblyItem.Title) => 420,
                        nameof(AssemblyItem.Result) => 120,
                        _ => 75
                    };
                view.OptionsView.ColumnAutoWidth = true;
            }
            finally { view.EndUpdate(); }
        }

        /// <summary>
        /// Adds an information label to a tab.
        /// </summary>
        private static LabelControl AddLabel(LayoutControlGroup group, string name)
        {
            // The label grows in height with its text while keeping the group's width.
            LabelControl label = new LabelControl { Name = name, AutoSizeMode = LabelAutoSizeMode.Vertical };
            LayoutControlItem item = group.AddItem(string.Empty, label);
            // The item name is derived from the label name, for example "labelMinutes" gives
            // "lciMinutes", so the name must start with "label", as both callers' names do.
            item.Name = "lci" + name["label".Length..];
            item.TextVisible = false;
            return label;
        }

        /// <summary>
        /// Writes the filed minutes, or that none has been filed.
        /// </summary>
        private void ShowMinutes()
        {
            if (IsDisposed || Assembly == null) return;
            Registry registry = Assembly.MinutesRegistryId;
            // The format receives the registry's code, date and subject as arguments 0, 1 and 2.
            _minutes.Text = registry != null
                ? string.Format(Generic.AssemblyMinutesFiled, registry.RegCode, registry.Date, registry.Subject)
                : Generic.AssemblyMinutesNotFiled;
        }

        /// <summary>
        /// A decimal entry for a percentage.
        /// </summary>
        private static SpinEdit Percent() => new SpinEdit
        {
            Properties = { IsFloatValue = true, MinValue = 0, MaxValue = 100, AllowNullInput = DefaultBoolean.True }
        };

        /// <summary>
        /// Adds a grey caption to the layout.
        /// </summary>
        private static void AddHint(CodeLayout layout, string name, string itemName, string text)
        {
            // Unlike AddLabel, the hint goes to the layout's root group and its item name is
            // passed in explicitly.
            LabelControl label = new LabelControl { Name = name, Text = text, AutoSizeMode = LabelAutoSizeMode.Vertical };
            label.Appearance.ForeColor = SystemColors.GrayText;
            LayoutControlItem item = layout.Layout.Root.AddItem(string.Empty, label);
            item.Name = itemName;
            item.TextVisible = false;
        }

        /// <summary>
        /// The roll grid's columns, the present moments of the active calls among them.
        /// </summary>
        private string[] VoterColumns()
        {
            List<string> columns = new List<string>();
            // The section column appears only when the assembly has more than one section; with
            // Sections at 1 it is left out.
            if (Assembly.Sections > 1) columns.Add(nameof(AssemblyVoter.Section));
            columns.AddRange(new[] { nameof(AssemblyVoter.TransactorId), nameof(AssemblyVoter.CanVote),
                nameof(AssemblyVoter.Reason), nameof(AssemblyVoter.Qualified) });
            // One present column per active call, in the order Calls yields them. With Sections 2
            // and calls 1 and 2, the order is Section, TransactorId, CanVote, Reason, Qualified,
            // PresentProperty(1), PresentProperty(2), Notes.
            foreach (int call in Assembly.Calls)
                columns.Add(AssemblyVoter.PresentProperty(call));
            columns.Add(nameof(AssemblyVoter.Notes));
            return columns.ToArray();
        }

        /// <summary>
        /// How many may vote, how many owe and what, and how many were present at each call.
        /// </summary>
        private void ShowTotals()
        {
            if (IsDisposed || Assembly == null) return;
            // Until the roll is closed, only the roll-open notice is shown and no counts are made.
            if (!Assembly.IsRollClosed)
            {
                _totals.Text = Generic.AssemblyRollOpen;
                return;
            }
            // Deleted voters are left out of every count below.
            List<AssemblyVoter> voters = Assembly.Voters.Where(v => !v.IsDeleted).ToList();
            int quorum = voters.Count(v => v.CanVote);
            // Voters who may not vote make up the owed group, and their Owed amounts are summed
            // for the total. Example: three voters, two of whom can vote and one owing 20, give
            // quorum 2, owed count 1 and sum 20.
            List<AssemblyVoter> owed = voters.Where(v => !v.CanVote).ToList();
            string text = string.Format(Generic.AssemblyTotals, quorum, owed.Count, owed.Sum(v => v.Owed));
            // Presence is counted only among voters who can vote, so in that example one of the
            // two present at call 1 adds " · " with the first-call letter and 1.
            foreach (int call in Assembly.Calls)
                text += " · " + string.Format(Generic.AssemblyTotalsPresent, CallLetter(call),
                    voters.Count(v => v.CanVote && v.PresentAt(call).HasValue));
            _totals.Text = text;
        }

        /// <summary>
        /// Calls 2 and 3 get their own letters; every other value, 1 included, falls to the first.
        /// </summary>
        private static string CallLetter(int call) => call switch { 2 => "Β΄", 3 => "Γ΄", _ => "Α΄" };

        /// <summary>
        /// Adds closing the roll, the recheck, the check in, printing, the minutes, the board and the activity report.
        /// </summary>
        public override List<BarItem> GetExtraToolbarButtons()
        {
            // The base buttons come first and the assembly's own are appended after them.
            List<BarItem> buttons = base.GetExtraToolbarButtons();
            buttons.Add(Button(Generic.AssemblyRollClose, "SvgImages/Business Objects/BO_Validation.svg",
                id => AssemblyCommands.CloseRoll(FindForm(), id)));
            buttons.Add(Button(Generic.AssemblyRecheck, "SvgImages/Icon Builder/Actions_Refresh.svg",
                id => AssemblyCommands.Recheck(FindForm(), id)));
            buttons.Add(Button(Generic.AssemblyCheckIn, "SvgImages/Icon Builder/Actions_CheckCircled.svg",
                id => { AssemblyCommands.CheckIn(FindForm(), id); return true; }));
            // The form and id are passed as a function, so SavedId, and any save it triggers, runs
            // when the menu calls it rather than while the toolbar is built.
            buttons.Add(AssemblyCommands.PrintMenu(_ => (FindForm(), SavedId())));
            // MinutesFiled is handed to the menu as the callback that receives a registry id.
            buttons.Add(AssemblyCommands.MinutesMenu(_ => (FindForm(), SavedId()), MinutesFiled));
            buttons.Add(BoardMenu());
            BarButtonItem activity = new BarButtonItem { Caption = Generic.ActivityReport, Hint = Generic.ActivityReportAssemblyHint };
            activity.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Report.svg");
            activity.ItemClick += (s, e) =>
            {
                if (Assembly == null) return;
                // The report form is disposed when its dialog closes.
                using (frmActivityReport form = new frmActivityReport(ActivityReport.ForAssembly(Assembly)))
                    form.ShowDialog(FindForm());
            };
            buttons.Add(activity);
            return buttons;
        }

        /// <summary>
        /// A menu that forms the board from one of the assembly's elections.
        /// </summary>
        private BarSubItem BoardMenu()
        {
            Type boardType = typeof(BoardTerm);
            BarSubItem menu = new BarSubItem { Caption = Generic.BoardFromElection };
            // With no class settings, a null image path is passed on.
            menu.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(boardType.GetClassSettings()?.SvgImage);
            menu.Popup += (s, e) =>
            {
                // The menu is cleared and rebuilt on every popup, so it lists the current
                // elections and never duplicates entries.
                menu.ItemLinks.Clear();
                List<Election> elections = (Assembly?.Elections.Where(el => !el.IsDeleted).OrderBy(el => el.Index)
                    .ToList()) ?? new List<Election>();
                if (elections.Count == 0)
                {
                    menu.AddItem(new BarStaticItem { Manager = menu.Manager, Caption = Generic.BoardNoElections });
                    return;
                }
                foreach (Election election in elections)
                {
                    BarButtonItem option = new BarButtonItem(menu.Manager,
                        string.IsNullOrWhiteSpace(election.Body) ? $"{election.Index}" : election.Body);
                    option.ItemClick += (_, _) => FormBoard(election);
                    menu.AddItem(option);
                }
            };
            return menu;
        }

        /// <summary>
        /// Opens the new board over the election's result.
        /// </summary>
        private void FormBoard(Election election)
        {
            // Nothing happens if the save in SavedId is refused or the election was deleted.
            if (SavedId() == null || election.IsDeleted) return;
            try
            {
                // The board is built in a new session of its own, not the assembly's, and opened
                // in its own edit form.
                BoardTerm term = BoardRegister.FromElection(XPOHelper.CreateSession(), election.ElectionId);
                Functions.OpenEditForm(term.ClassInfo, term, out BaseDBItem _);
            }
            catch (AssemblyRollException e)
            {
                // Only roll errors are shown as a warning; any other exception propagates.
                Functions.ShowMessage(e.Message, Generic.BoardFromElection, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Takes the filed minutes over, or reloads the record when it has no pending changes.
        /// </summary>
        private void MinutesFiled(int registryId)
        {
            if (IsDisposed || Assembly == null) return;
            // With nothing pending, a reload brings back the stored record; otherwise the minutes
            // are set on the object in memory so the unsaved edits are kept.
            if (Assembly.Session.GetObjectsToSave().Count == 0) { Reload(); return; }
            Assembly.MinutesRegistryId = Assembly.Session.GetObjectByKey<Registry>(registryId);
            ShowMinutes();
        }

        /// <summary>
        /// A roll button, on the saved record.
        /// </summary>
        private BarButtonItem Button(string caption, string svgImage, Func<int, bool> act)
        {
            BarButtonItem button = new BarButtonItem { Caption = caption };
            button.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage);
            button.ItemClick += (s, e) =>
            {
                // A save that is refused yields no id and the action is skipped.
                if (SavedId() is not int id) return;
                act(id);
                // Reloads after the action so the roll and labels show what it stored.
                Reload();
            };
            return button;
        }

        /// <summary>
        /// The id of the record, the form having to be saved first.
        /// </summary>
        private int? SavedId()
        {
            if (Assembly == null) return null;
            // Saves only when the record is new or its session holds pending changes; otherwise
            // the stored id is returned as is.
            if (Assembly.IsNew() || Assembly.Session.GetObjectsToSave().Count > 0)
            {
                // A refused form save stops here with null, and every caller treats null as "do
                // nothing".
                if (!Save()) return null;
                Assembly.Save();
                (Assembly.Session as UnitOfWork)?.CommitChanges();
            }
            return Assembly.GeneralAssemblyId;
        }

        /// <summary>
        /// Shows the record as saved, the attendance rows among them.
        /// </summary>
        private void Reload()
        {
            if (IsDisposed || Assembly == null || Assembly.IsNew()) return;
            // The object, and then its voters collection, are reloaded from the database before
            // the grid refresh, so the attendance rows show stored values; a new record has
            // nothing stored and is skipped above.
            Assembly.Session.Reload(Assembly);
            Assembly.Voters.Reload();
            _voters.GridView.RefreshData();
            ShowTotals();
            ShowMinutes();
        }
    }
}
