/*
 * Edit control for one budget. The constructor builds a header form (year, status, approval date,
 * a lookup and notes) over three tabs: an editable grid of lines, a read-only comparison grid and
 * a read-only cash grid. ShowState recomputes the totals and checks labels whenever a line cell
 * changes, the row count changes or Year changes. ShowReport fills both report grids from
 * BudgetReport.For, but only while a tab other than the lines tab is selected. Toolbar items fill
 * the lines from other sources, and document menus save the budget first so they have an id to
 * work with.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Framework.Enums;
using static Framework.Extensions;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using Framework.XPO;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.Xpo;

using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucBudget : EditUserControl
    {
        /// <summary>
        /// Insert-mode collection editor for the budget lines; LetTypeIn overrides its grid's edit
        /// rules and widths.
        /// </summary>
        private readonly CollectionEditUserControl _lines;

        private readonly GridControl _compare, _cash;
        private readonly GridView _compareView, _cashView;

        /// <summary>
        /// The totals label sits on the lines tab and the result label on the comparison tab. The
        /// checks label sits outside the tabs and is hidden whenever there are no checks.
        /// </summary>
        private readonly LabelControl _totals, _result, _checks;

        /// <summary>
        /// Tab order is fixed: 0 is lines, 1 is comparison and 2 is cash. ShowReport compares
        /// against index 0 to tell whether the lines tab is showing.
        /// </summary>
        private readonly LayoutControlGroup[] _tabs;
        private readonly CodeLayout _layout;

        /// <summary>
        /// Column keys that stay editable in the lines grid; every other column is made read-only.
        /// </summary>
        private static readonly string[] Typed = { "Side", "Amount", "Notes" };

        /// <summary>
        /// Null when the loaded object is not a Budget, which is why each handler checks for null
        /// first.
        /// </summary>
        Budget Budget => LoadedObject as Budget;

        public xucBudget(Budget budget) : base(budget)
        {
            this.Name = "xucBudget";

            var layout = _layout = new CodeLayout(this, new(1180, 860), "layoutBudget");

            layout.Row(("Year", CodeLayout.Year(false)), ("Status", CodeLayout.Choice()));
            layout.Row(("ApprovedDate", CodeLayout.Date()), ("AssemblyItemId", CodeLayout.Lookup()));
            // Both the fill size and the maximum height scale with TextScale. At a scale of 1.5
            // they become 60 and 105.
            layout.Fill("Notes", CodeLayout.Memo(), (int)(40 * UserConfiguration.TextScale)).MaxSize = new(0, (int)(70 * UserConfiguration.TextScale));

            _tabs = layout.Tabs(("Lines", typeof(Budget).GetDBItemPropertyCaption("Lines")),
                ("Compare", Generic.BudgetCompareTab), ("Cash", Generic.BudgetCashTab));

            _lines = new CollectionEditUserControl { Mode = CollectionEditMode.Insert };
            var linesItem = layout.Fill(_tabs[0], "Lines", _lines, 260);

            _totals = AddLabel(_tabs[0], "labelTotals");

            (_compare, _compareView) = NewGrid("gridCompare");
            AddGrid(_tabs[1], _compare);
            _result = AddLabel(_tabs[1], "labelResult");

            (_cash, _cashView) = NewGrid("gridCash");
            AddGrid(_tabs[2], _cash);

            // Added to the layout root rather than a tab, so the warnings stay visible whichever
            // tab is selected.
            _checks = AddLabel(layout.Layout.Root, "labelChecks");
            _checks.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;

            Initialize();

            linesItem.TextVisible = false;

            ListColumns.Show(_lines, DevExpress.Data.ColumnSortOrder.Ascending,
                "AccountingCategoryId", "Side", "Amount", "Notes");
            // Applied once now and again on every ViewSetUp, so the column rules also hold for a
            // view the collection control sets up again.
            LetTypeIn();
            _lines.ViewSetUp += (_, _) => LetTypeIn();
            // Totals and checks follow cell edits as well as added or removed rows.
            _lines.GridView.CellValueChanged += (_, _) => ShowState();
            _lines.GridView.RowCountChanged += (_, _) => ShowState();

            SetUpCompare();
            SetUpCash();

            // Only switching tabs loads the report. ShowReport itself returns early while the
            // lines tab is the selected page.
            _tabs[0].ParentTabbedGroup?.SelectedPageChanged += (_, _) => ShowReport();
            budget.Changed += Budget_Changed;
            ShowState();
        }

        /// <summary>
        /// Only a Year change refreshes the totals and the report; other property changes are
        /// ignored here.
        /// </summary>
        private void Budget_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (e.PropertyName == "Year")
            {
                ShowState();
                ShowReport();
            }
        }

        // --- Setup ---

        private static LabelControl AddLabel(LayoutControlGroup group, string name)
        {
            var label = new LabelControl { Name = name, AutoSizeMode = LabelAutoSizeMode.Vertical };
            var item = group.AddItem(string.Empty, label);
            // Drops the first five characters of the name, so "labelTotals" becomes "lciTotals".
            // The name therefore needs at least five characters.
            item.Name = "lci" + name[5..];
            item.TextVisible = false;
            return label;
        }

        /// <summary>
        /// Returns a read-only grid with a footer, no group panel and master-detail turned off;
        /// each caller adjusts the footer afterwards.
        /// </summary>
        private static (GridControl grid, GridView view) NewGrid(string name)
        {
            var grid = new GridControl { Name = name };
            var view = new GridView(grid) { Name = name + "View" };
            grid.MainView = view;

            view.OptionsBehavior.Editable = false;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ShowFooter = true;
            view.OptionsView.ColumnAutoWidth = false;
            view.OptionsDetail.EnableMasterViewMode = false;

            return (grid, view);
        }

        private static void AddGrid(LayoutControlGroup group, GridControl grid)
        {
            var item = group.AddItem(string.Empty, grid);
            item.Name = "lci" + grid.Name;
            item.TextVisible = false;
            item.SizeConstraintsType = SizeConstraintsType.Custom;
            // Grids keep at least 240 pixels of height, and a maximum size of zero leaves their
            // growth unlimited.
            item.MinSize = new(0, 240);
            item.MaxSize = new(0, 0);
        }

        private static GridColumn Column(GridView view, string field, string caption, int width,
            bool money = false)
        {
            var column = view.Columns.AddVisible(field, caption);
            // Widths are scaled by TextScale, so a width of 110 at scale 1.25 becomes 137 after
            // truncation.
            column.Width = (int)(width * UserConfiguration.TextScale);
            if (money)
            {
                column.DisplayFormat.FormatType = FormatType.Numeric;
                column.DisplayFormat.FormatString = "N2";
            }
            return column;
        }

        /// <summary>
        /// Adds a grand total in the view footer and, when group is true, a group summary tied to
        /// the same column so each group footer shows its sum under it.
        /// </summary>
        private static void Sum(GridColumn column, bool group = false)
        {
            column.Summary.Add(DevExpress.Data.SummaryItemType.Sum, column.FieldName, "{0:N2}");
            if (group)
                ((GridView)column.View).GroupSummary.Add(new GridGroupSummaryItem(
                    DevExpress.Data.SummaryItemType.Sum, column.FieldName, column, "{0:N2}"));
        }

        /// <summary>
        /// Turns the lines grid editable, limits editing to the Typed columns and assigns width
        /// weights, all inside one BeginUpdate/EndUpdate block so the view repaints once.
        /// </summary>
        private void LetTypeIn()
        {
            GridView view = _lines.GridView;
            view.BeginUpdate();
            try
            {
                view.OptionsBehavior.Editable = true;
                view.OptionsBehavior.ReadOnly = false;
                // Auto width is off while the widths are assigned and turned back on at the end,
                // so the assigned widths act as relative weights across the grid.
                view.OptionsView.ColumnAutoWidth = false;

                foreach (GridColumn column in view.Columns)
                {
                    // Strips a "col" prefix from the column name, so "colAmount" gives "Amount".
                    // Columns without that prefix fall back to their field name.
                    string key = column.Name.StartsWith("col", StringComparison.Ordinal) ? column.Name[3..] : column.FieldName;
                    // A column is editable if either its derived key or its field name appears in
                    // Typed.
                    column.OptionsColumn.AllowEdit = Typed.Contains(key) || Typed.Contains(column.FieldName);
                    column.OptionsColumn.ReadOnly = !column.OptionsColumn.AllowEdit;
                    // These widths are not scaled; any column not listed, such as the account,
                    // gets 380.
                    column.Width = key switch
                    {
                        nameof(BudgetLine.Side) => 110,
                        nameof(BudgetLine.Amount) => 120,
                        nameof(BudgetLine.Notes) => 360,
                        _ => 380
                    };
                }

                view.OptionsView.ColumnAutoWidth = true;
            }
            finally
            {
                // Ends the update in finally so the view is not left locked if a step throws.
                view.EndUpdate();
            }
        }

        /// <summary>
        /// Columns bind by name to the properties of BudgetReport.Row, while the twelve month
        /// columns are unbound and filled from Row.Months.
        /// </summary>
        private void SetUpCompare()
        {
            var view = _compareView;

            var side = Column(view, "Side", typeof(BudgetLine).GetDBItemPropertyCaption("Side"), 100);
            Column(view, "Account", typeof(BudgetLine).GetDBItemPropertyCaption("AccountingCategoryId"), 300);
            Sum(Column(view, "Budget", Generic.BudgetColumnBudget, 110, money: true), group: true);
            Sum(Column(view, "Actual", Generic.BudgetColumnActual, 110, money: true), group: true);
            Sum(Column(view, "Difference", Generic.BudgetColumnDifference, 110, money: true), group: true);
            var percent = Column(view, "Percent", "%", 60);
            percent.DisplayFormat.FormatType = FormatType.Numeric;
            percent.DisplayFormat.FormatString = "N0";

            // AbbreviatedMonthNames has 13 entries; the loop uses only the first 12.
            string[] months = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames;
            for (int i = 0; i < 12; i++)
            {
                var month = view.Columns.AddVisible($"Month{i + 1}", months[i]);
                month.UnboundDataType = typeof(decimal);
                month.Width = (int)(80 * UserConfiguration.TextScale);
                month.DisplayFormat.FormatType = FormatType.Numeric;
                month.DisplayFormat.FormatString = "N0";
            }
            view.CustomUnboundColumnData += (s, e) =>
            {
                // Maps a month column to its index in Months, so "Month3" parses 3 and reads
                // Months[2].
                if (e.IsGetData && e.Row is Core.Services.BudgetReport.Row row
                    && e.Column.FieldName.StartsWith("Month", StringComparison.Ordinal))
                    e.Value = row.Months[int.Parse(e.Column.FieldName[5..],
                        System.Globalization.CultureInfo.InvariantCulture) - 1];
            };

            view.CustomColumnDisplayText += (s, e) =>
            {
                // BudgetSide values show the income or expense group caption on group rows and the
                // enum caption in ordinary cells.
                if (e.Value is BudgetSide partner)
                    e.DisplayText = e.IsForGroupRow
                        ? (partner == BudgetSide.Income ? Generic.BudgetGroupIncome : Generic.BudgetGroupExpense)
                        : partner.GetEnumItemCaption();
            };

            // Overrun amounts in red; the budget itself stays plain.
            view.RowCellStyle += (s, e) =>
            {
                // Only the Actual, Difference and Percent cells of rows flagged Overrun are
                // coloured.
                if (view.GetRow(e.RowHandle) is Core.Services.BudgetReport.Row row && row.Overrun)
                    if (e.Column.FieldName is "Actual" or "Difference" or "Percent")
                        e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
            };

            // Grouped by side, each group closing with its own sum line, groups expanded.
            side.SortMode = ColumnSortMode.Value;
            // Sorting by value orders the groups by the enum value rather than by the displayed
            // text.
            side.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            side.GroupIndex = 0;
            // The "{1}" format shows only the group value, without the column caption.
            view.GroupFormat = "{1}";
            view.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            view.OptionsBehavior.AutoExpandAllGroups = true;
            // The view footer is switched off here because the group footers carry the sums.
            view.OptionsView.ShowFooter = false;
        }

        private void SetUpCash()
        {
            var view = _cashView;
            Column(view, "Account", typeof(BudgetLine).GetDBItemPropertyCaption("AccountingCategoryId"), 320);
            Sum(Column(view, "Opening", Generic.BudgetColumnOpening, 130, money: true));
            Sum(Column(view, "In", Generic.BudgetColumnIn, 130, money: true));
            Sum(Column(view, "Out", Generic.BudgetColumnOut, 130, money: true));
            Sum(Column(view, "Closing", Generic.BudgetColumnClosing, 130, money: true));
            view.OptionsView.ShowFooter = true;
            view.OptionsView.ColumnAutoWidth = true;
            view.OptionsFind.AlwaysVisible = false;
            // Also hides the find panel on the comparison view.
            _compareView.OptionsFind.AlwaysVisible = false;
        }

        // --- State & report ---

        private void ShowState()
        {
            if (IsDisposed || Budget == null) return;

            // The sign of the result is expressed by the word from ResultWord, and Math.Abs
            // supplies the amount. For example, a result of -500 prints that word for -500
            // followed by 500.
            _totals.Text = string.Format(Generic.BudgetTotals,
                Budget.IncomeTotal, Budget.ExpenseTotal,
                Core.Services.BudgetReport.ResultWord(Budget.Result).ToLower(System.Globalization.CultureInfo.CurrentCulture),
                Math.Abs(Budget.Result));

            var checks = Budget.Checks();
            _checks.Text = string.Join(Environment.NewLine, checks.Select(c => "• " + c));
            var item = _layout.Layout.GetItemByControl(_checks);
            // The label's layout item is collapsed when there are no checks, so no empty space
            // remains.
            if (item != null)
                item.Visibility = checks.Count > 0 ? LayoutVisibility.Always : LayoutVisibility.Never;
        }

        private void ShowReport()
        {
            // With no tabbed parent the comparison is null != _tabs[0], so the report still loads.
            if (IsDisposed || Budget == null
                || _tabs[0].ParentTabbedGroup?.SelectedTabPage == _tabs[0]) return;

            // The wait form is closed in finally, so a failing report query still removes it
            // before the exception propagates.
            Framework.Win.Functions.ShowWaitForm(FindForm(), Framework.Win.Localization.Generic.LoadingData);
            Core.Services.BudgetReport.Result report;
            try
            {
                report = Core.Services.BudgetReport.For(Budget.Session, Budget);
            }
            finally
            {
                Framework.Win.Functions.CloseWaitForm();
            }

            _compare.DataSource = report.Rows;
            // Groups are expanded again after each rebind of the data source.
            _compareView.ExpandAllGroups();
            _cash.DataSource = report.Cash;
            // Arguments are the report end point, actual income and expense, then the word and
            // absolute amount for the actual result and for the budgeted result.
            _result.Text = string.Format(Generic.BudgetCompareResult, report.Until,
                report.IncomeActual, report.ExpenseActual,
                Core.Services.BudgetReport.ResultWord(report.ResultActual).ToLower(System.Globalization.CultureInfo.CurrentCulture),
                Math.Abs(report.ResultActual),
                Core.Services.BudgetReport.ResultWord(report.ResultBudget).ToLower(System.Globalization.CultureInfo.CurrentCulture),
                Math.Abs(report.ResultBudget));
        }

        // --- Re-init & toolbar ---

        public override List<BarItem> GetExtraToolbarButtons()
        {
            var result = base.GetExtraToolbarButtons();

            // Submenu grouping the three fill sources.
            var fill = new BarSubItem
            {
                Caption = Generic.BudgetFill,
                Hint = Generic.BudgetFillHint,
                ImageOptions = { SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/PDF Viewer/Import.svg") }
            };
            var previous = new BarButtonItem { Caption = Generic.BudgetFillLastBudget };
            previous.ItemClick += (s, e) => Fill(Core.Services.BudgetFill.Source.PreviousBudget);
            var actual = new BarButtonItem { Caption = Generic.BudgetFillLastActual };
            actual.ItemClick += (s, e) => Fill(Core.Services.BudgetFill.Source.LastActual);
            var benefits = new BarButtonItem { Caption = Generic.BudgetFillBenefits };
            benefits.ItemClick += (s, e) => FillBenefits();
            fill.AddItems(previous, actual, benefits);
            result.Add(fill);

            // Adds one document menu per Kind value. Each callback supplies the form and an id
            // from SavedId, which may save first or return null.
            foreach (Core.Services.BudgetDocuments.Kind kind in
                     Enum.GetValues<Core.Services.BudgetDocuments.Kind>())
                result.Add(Helpers.BudgetCommands.DocumentMenu(kind, _ => (FindForm(), SavedId())));
            return result;
        }

        /// <summary>
        /// A fill from the previous budget is refused when BudgetFill.Previous finds none for this
        /// year. Existing lines need a Yes to be replaced before BudgetFill.Fill runs and the grid
        /// and totals refresh.
        /// </summary>
        private void Fill(Core.Services.BudgetFill.Source source)
        {
            if (Budget == null) return;
            if (source == Core.Services.BudgetFill.Source.PreviousBudget
                && Core.Services.BudgetFill.Previous(Budget.Session, Budget.Year) == null)
            {
                Framework.Win.Functions.ShowMessage(Generic.BudgetFillNoPrevious, Generic.BudgetFill, icon: System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // With 12 current lines, the prompt shows 12, and any answer other than Yes cancels
            // the fill.
            int current = Budget.CurrentLines.Count;
            if (current > 0 && DevExpress.XtraEditors.XtraMessageBox.Show(FindForm(),
                    string.Format(Generic.BudgetFillReplace, current), Generic.BudgetFill,
                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                return;

            // The count returned by BudgetFill.Fill is reported to the user after the refresh.
            int filled = Core.Services.BudgetFill.Fill(Budget, source);
            _lines.GridView.RefreshData();
            ShowState();
            Framework.Win.Functions.ShowMessage(string.Format(Generic.BudgetFillDone, filled), Generic.BudgetFill,
                icon: System.Windows.Forms.MessageBoxIcon.Information);
        }

        private void FillBenefits()
        {
            if (Budget == null) return;
            // A zero result only adds a warning naming the year; the grid and totals are still
            // refreshed.
            if (Core.Services.BudgetFill.ApplyBenefits(Budget) == 0)
                Framework.Win.Functions.ShowMessage(string.Format(Generic.BudgetFillNoBenefits, Budget.Year),
                    Generic.BudgetFill, icon: System.Windows.Forms.MessageBoxIcon.Warning);
            _lines.GridView.RefreshData();
            ShowState();
        }

        /// <summary>Saves the budget first when it is new or has unsaved changes, then returns its id.</summary>
        private int? SavedId()
        {
            if (Budget == null) return null;
            // A save is needed when the budget is new or the session holds any pending object, not
            // only this budget.
            if (Budget.IsNew() || Budget.Session.GetObjectsToSave().Count > 0)
            {
                // If the control's own Save fails, no id is returned and the commit is skipped.
                if (!Save()) return null;
                Budget.Save();
                (Budget.Session as UnitOfWork)?.CommitChanges();
                // The grid and totals are refreshed after the commit so they show the saved state.
                _lines.GridView.RefreshData();
                ShowState();
            }
            return Budget.BudgetId;
        }
    }
}
