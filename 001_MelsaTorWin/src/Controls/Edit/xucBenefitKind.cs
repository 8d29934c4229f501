/*
 * Edits a benefit kind's settings, with two grid tabs for its age bands and yearly budgets and a
 * label summarising the current year's budget. The constructor lays out all items, calls
 * Initialize, then adjusts captions, grid columns and which cells may be typed. Handlers on both
 * child collections suggest an age or year for each added row. Budget changes, whether by adding a
 * row or by typing in a cell, refresh the summary label through ShowThisYear. The two toolbar
 * commands need the kind's stored id, so Saved commits pending changes first.
 */
#nullable enable

using System.Linq;
using DevExpress.Xpo;
using Framework;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls.Edit;

/// <summary>
/// A kind of benefit with its yearly budgets and its age bands.
/// </summary>
public class xucBenefitKind : EditUserControl
{
    /// <summary>
    /// Null when the loaded object is not a BenefitKind; ShowThisYear and Saved then do nothing.
    /// </summary>
    private BenefitKind? Kind => LoadedObject as BenefitKind;

    private readonly CollectionEditUserControl _budgets;
    private readonly CollectionEditUserControl _bands;
    /// <summary>
    /// Shows the current year's figures; ShowThisYear rewrites its text.
    /// </summary>
    private readonly DevExpress.XtraEditors.LabelControl _thisYear;

    /// <summary>
    /// Budget columns the user may type.
    /// </summary>
    private static readonly string[] BudgetTyped = ["Year", "Amount", "Notes"];

    /// <summary>
    /// Band columns the user may type.
    /// </summary>
    private static readonly string[] BandTyped = ["FromAge", "ToAge", "Amount", "Gift"];

    public xucBenefitKind(BenefitKind kind) : base(kind)
    {
        Name = nameof(xucBenefitKind);

        var layout = new CodeLayout(this, new System.Drawing.Size(860, 760), "layoutBenefitKind");

        layout.Row(("Name", CodeLayout.Text()));
        layout.Row(("Amount", CodeLayout.Amount()), ("Limit", CodeLayout.Choice()));

        var limits = layout.Row(("MinimumMonths", CodeLayout.Count()),
            ("ForChild", CodeLayout.Check()));
        var dues = layout.Row(("DuesPaid", CodeLayout.Check()),
            ("GraceMonths", CodeLayout.Count()));

        layout.Row(("AccountingCategoryId", CodeLayout.Lookup()));

        var flags = layout.Row(("InKind", CodeLayout.Check()),
            ("Inactive", CodeLayout.Check()));

        var portal = layout.Row(("PortalApply", CodeLayout.Check()));

        layout.Fill("Documents", CodeLayout.Memo(), 50).MaxSize = new System.Drawing.Size(0, 80);
        layout.Fill("Notes", CodeLayout.Memo(), 40).MaxSize = new System.Drawing.Size(0, 60);

        // The tab order sets the indexes used below: tabs[0] holds the bands and tabs[1] the
        // budgets.
        var tabs = layout.Tabs((nameof(BenefitKind.Bands), typeof(BenefitBand).GetCaption()),
            (nameof(BenefitKind.Budgets), typeof(BenefitKind).GetDBItemPropertyCaption(nameof(BenefitKind.Budgets))));

        var bandsHint = new DevExpress.XtraEditors.LabelControl
        {
            Name = "labelBandsHint",
            Text = Generic.BenefitBandsHint,
            AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical
        };
        bandsHint.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;

        var bandsHintItem = tabs[0].AddItem(string.Empty, bandsHint);
        bandsHintItem.Name = "lciBandsHint";
        bandsHintItem.TextVisible = false;

        _bands = new CollectionEditUserControl { Mode = Framework.Enums.CollectionEditMode.Insert };
        var bandsItem = layout.Fill(tabs[0], "Bands", _bands, 140);

        _budgets = new CollectionEditUserControl { Mode = Framework.Enums.CollectionEditMode.Insert };
        var budgetsItem = layout.Fill(tabs[1], "Budgets", _budgets, 140);

        _thisYear = new DevExpress.XtraEditors.LabelControl
        {
            Name = "labelThisYear",
            AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical
        };
        _thisYear.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
        // Added to the root group, so the summary sits outside both tabs.
        var thisYear = layout.Layout.Root.AddItem(string.Empty, _thisYear);
        thisYear.Name = "lciThisYear";
        thisYear.TextVisible = false;

        Initialize();

        // Captions are turned on only for these items; the two grid items hide theirs, since their
        // tab captions name them.
        limits[1].TextVisible = true;
        dues[0].TextVisible = true;
        flags[0].TextVisible = true;
        flags[1].TextVisible = true;
        portal[0].TextVisible = true;
        portal[0].OptionsToolTip.ToolTip = Generic.BenefitPortalApplyHint;
        bandsItem.TextVisible = false;
        budgetsItem.TextVisible = false;

        // Shows only these columns, with bands in ascending order and budgets in descending order.
        ListColumns.Show(_bands, DevExpress.Data.ColumnSortOrder.Ascending,
            nameof(BenefitBand.FromAge), nameof(BenefitBand.ToAge),
            nameof(BenefitBand.Amount), nameof(BenefitBand.Gift));
        ListColumns.Show(_budgets, DevExpress.Data.ColumnSortOrder.Descending,
            nameof(BenefitBudget.Year), nameof(BenefitBudget.Amount), nameof(BenefitBudget.Notes));

        LetTypeIn(_bands, BandTyped);
        LetTypeIn(_budgets, BudgetTyped);
        // LetTypeIn runs once now and again on every ViewSetUp of either grid.
        _bands.ViewSetUp += (_, _) => LetTypeIn(_bands, BandTyped);
        _budgets.ViewSetUp += (_, _) => LetTypeIn(_budgets, BudgetTyped);

        // Suggest the year and the age band right away - nobody wants to type
        // them when one was added.
        kind.Bands.CollectionChanged += (_, args) =>
        {
            // Only additions matter; removals and other change types are ignored here.
            if (args.CollectionChangedType != XPCollectionChangedType.AfterAdd) return;
            // A band added with its ages already set, or an object that is not a band, is left
            // alone.
            if (args.ChangedObject is not BenefitBand band || band.FromAge != 0 || band.ToAge != 0) return;
            band.FromAge = band.ToAge = BenefitBand.NextAge(kind, band);
        };
        kind.Budgets.CollectionChanged += (_, args) =>
        {
            if (args.CollectionChangedType == XPCollectionChangedType.AfterAdd
                && args.ChangedObject is BenefitBudget budget && budget.Year == 0)
                budget.Year = BenefitBudget.NextYear(kind, budget);
            // Runs for every change type, so removing a budget also refreshes the summary.
            ShowThisYear();
        };

        ShowThisYear();
    }

    /// <summary>
    /// Only the given columns may be typed.
    /// </summary>
    private void LetTypeIn(CollectionEditUserControl list, string[] typed)
    {
        var view = list.GridView;
        // The whole view is opened for editing; the per-column flags below then lock all but the
        // listed fields.
        view.OptionsBehavior.Editable = true;
        view.OptionsBehavior.ReadOnly = false;

        foreach (DevExpress.XtraGrid.Columns.GridColumn column in view.Columns)
            column.OptionsColumn.ReadOnly = !(column.OptionsColumn.AllowEdit = typed.Contains(column.FieldName));

        // Only the budgets grid feeds the current-year summary, so the bands grid gets no cell
        // handler.
        if (list != _budgets) return;

        // Removing before adding keeps a single subscription, since this method runs again on
        // every ViewSetUp.
        view.CellValueChanged -= BudgetChanged;
        view.CellValueChanged += BudgetChanged;
    }

    private void BudgetChanged(object? sender, System.EventArgs e) => ShowThisYear();

    private void ShowThisYear()
    {
        // Nothing to show until a BenefitKind is loaded.
        if (Kind == null) return;

        var year = Kind.YearOf(System.DateTime.Today.Year);

        // With a budget, the label includes the amount and what is left; without one, it shows
        // only the year, approved and pending.
        _thisYear.Text = year.Budget is decimal budget
            ? string.Format(Generic.BenefitKindYear, year.Year, budget, year.Approved, year.Pending, year.Left)
            : string.Format(Generic.BenefitKindYearNoBudget, year.Year, year.Approved, year.Pending);
    }

    public override System.Collections.Generic.List<DevExpress.XtraBars.BarItem> GetExtraToolbarButtons()
    {
        var buttons = base.GetExtraToolbarButtons();

        var batch = new DevExpress.XtraBars.BarButtonItem
        {
            Caption = Generic.BenefitBatch,
            Hint = Generic.BenefitBatchHint,
            RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText,
            ImageOptions = { SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Shopping_Gift.svg") }
        };
        batch.ItemClick += (_, _) =>
        {
            // A null id means saving was refused or no kind is loaded, and the command does not
            // run.
            if (Saved() is int id)
                BenefitCommands.Batch(FindForm(), id);
        };
        buttons.Add(batch);

        var signList = new DevExpress.XtraBars.BarButtonItem
        {
            Caption = Generic.BenefitSignList,
            Hint = Generic.BenefitSignListHint,
            RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText,
            ImageOptions = { SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Print/Print.svg") }
        };
        signList.ItemClick += (_, _) =>
        {
            if (Saved() is int id)
                BenefitCommands.SignList(FindForm(), id);
        };
        buttons.Add(signList);

        return buttons;
    }

    /// <summary>
    /// The command needs a stored kind - save it first if it is still new.
    /// </summary>
    private int? Saved()
    {
        var kind = Kind;
        if (kind == null) return null;

        // Saving happens when the kind is new or when its session holds any unsaved object.
        if (kind.IsNew() || kind.Session.GetObjectsToSave().Count > 0)
        {
            // Save is the control's own save; if it returns false, Saved returns null and the
            // command does not run.
            if (!Save()) return null;

            // The kind is then stored, and the changes are committed only when its session is a
            // UnitOfWork; with any other session type nothing is committed here.
            kind.Save();
            (kind.Session as UnitOfWork)?.CommitChanges();
        }

        return kind.BenefitKindId;
    }
}
