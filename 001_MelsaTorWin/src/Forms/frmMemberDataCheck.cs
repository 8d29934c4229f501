/*
 * Shows the results of MemberDataCheck.Run in a read-only grid, one row per finding, with the
 * member's code and name, the field, its value and the problem. The constructor builds the
 * controls and wires the events. Run executes the check in a fresh XPO session when the form is
 * first shown, when the active-only toggle changes, and when a member edit form opened from a row
 * completes. Double-click or Enter on a row opens that member. The Excel button saves the grid to
 * an xlsx file and then opens it. The label under the grid reports how many findings there are and
 * how many distinct members they cover.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using Framework;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Forms;

/// <summary>
/// Üzvlərin məlumat keyfiyyəti yoxlamasının nəticələrini göstərən ekran. Yalnız oxuyur.
/// </summary>
[Framework.Attributes.HelpPage("member-data-check")]
public sealed class frmMemberDataCheck : DevExpress.XtraEditors.XtraForm
{
    
    public const string SvgImage = "SvgImages/Business Objects/BO_Validation.svg";
    /// <summary>
    /// Starts checked, so the first Run passes true as the active-only argument of
    /// MemberDataCheck.Run; every toggle reruns the whole check.
    /// </summary>
    private readonly DevExpress.XtraEditors.CheckEdit _activeOnly = new DevExpress.XtraEditors.CheckEdit { Name = "checkActiveOnly", Checked = true };
    private readonly DevExpress.XtraGrid.GridControl _grid = new DevExpress.XtraGrid.GridControl { Dock = System.Windows.Forms.DockStyle.Fill, Name = "gridFindings" };
    /// <summary>
    /// Assigned in the constructor because the view is created with _grid as its owner, and that
    /// must happen before BuildGrid configures it.
    /// </summary>
    private readonly DevExpress.XtraGrid.Views.Grid.GridView _view;
    private readonly DevExpress.XtraEditors.LabelControl _summary = new DevExpress.XtraEditors.LabelControl
    {
        Dock = System.Windows.Forms.DockStyle.Bottom,
        AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None,
        Padding = new System.Windows.Forms.Padding(8, 4, 8, 4)
    };

    public frmMemberDataCheck()
    {
        Text = Generic.MemberDataCheck;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        // Both dimensions follow the user's text scale; for example, a scale of 1.25 gives
        // 1375×800.
        Size = new System.Drawing.Size((int)(1100 * Framework.Win.Objects.UserConfiguration.TextScale),
                                         (int)(640 * Framework.Win.Objects.UserConfiguration.TextScale));
        IconOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(SvgImage);

        // ——— buttons
        var btExcel = new DevExpress.XtraEditors.SimpleButton { Name = "buttonExcel", Text = Generic.MemberDataCheckExcel, AutoWidthInLayoutControl = true };
        var btClose = new DevExpress.XtraEditors.SimpleButton { Name = "buttonClose", Text = Generic.MemberDataCheckClose, DialogResult = System.Windows.Forms.DialogResult.Cancel, AutoWidthInLayoutControl = true };
        var bottom = new DevExpress.XtraLayout.LayoutControl { Dock = System.Windows.Forms.DockStyle.Bottom, Name = "layoutBottom" };
        var emptySpace = bottom.Root.AddItem(new DevExpress.XtraLayout.EmptySpaceItem());
        // The inner call adds the Excel button next to the empty space, and its result is the
        // anchor for the Close button, so the Excel button's item must exist first.
        MelsaTor.Win.Helpers.BenefitCommands.Button(bottom, btClose, MelsaTor.Win.Helpers.BenefitCommands.Button(bottom, btExcel, emptySpace));
        btExcel.Click += (s, e) => ToExcel();
        btClose.Click += (s, e) => Close();
        // With CancelButton set, Escape triggers btClose and closes the form.
        CancelButton = btClose;

        // ——— grid
        _view = new DevExpress.XtraGrid.Views.Grid.GridView(_grid);
        _grid.MainView = _view;
        // BuildGrid must run after _view is assigned and set as MainView, because it configures
        // that view.
        BuildGrid();

        // ——— scope toggle
        _activeOnly.Text = Generic.MemberDataCheckActiveOnly;
        _activeOnly.Properties.AutoWidth = true;
        var top = new DevExpress.XtraLayout.LayoutControl { Dock = System.Windows.Forms.DockStyle.Top, Name = "layoutTop" };
        _activeOnly.StyleController = top;
        var chk = top.Root.AddItem(string.Empty, _activeOnly);
        chk.TextVisible = false;
        top.Root.AddItem(new DevExpress.XtraLayout.EmptySpaceItem(), chk, DevExpress.XtraLayout.Utils.InsertType.Right);
        _activeOnly.CheckedChanged += (s, e) => Run();

        var hint = MelsaTor.Win.Helpers.BenefitCommands.Hint(Generic.MemberDataCheckHint);
        hint.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;

        // WinForms docks controls in reverse order of addition, so the later-added bottom,
        // summary, hint and top bars claim their edges first, and the Fill grid added first takes
        // the space that is left.
        Controls.Add(_grid);
        Controls.Add(top);
        Controls.Add(hint);
        Controls.Add(_summary);
        Controls.Add(bottom);

        // Fit is applied to both layout bars at Load, once they are on the form.
        Load += (s, e) =>
        {
            MelsaTor.Win.Helpers.BenefitCommands.Fit(top);
            MelsaTor.Win.Helpers.BenefitCommands.Fit(bottom);
        };
        // The check runs only after the form is visible, so the wait form appears over it rather
        // than before it.
        Shown += (s, e) => Run();
    }

    // MARK: - Build

    private void BuildGrid()
    {
        _view.OptionsBehavior.Editable = false;
        _view.OptionsBehavior.ReadOnly = true;
        _view.OptionsView.ShowGroupPanel = false;
        _view.OptionsView.ShowIndicator = false;
        _view.OptionsView.RowAutoHeight = true;
        _view.OptionsView.ColumnAutoWidth = true;
        _view.OptionsFind.AlwaysVisible = true;
        _view.OptionsDetail.EnableMasterViewMode = false;

        // Word wrap, together with RowAutoHeight, lets long problem texts wrap and makes their
        // rows taller.
        var memo = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit { WordWrap = true };
        _grid.RepositoryItems.Add(memo);

        MelsaTor.Win.Helpers.BenefitCommands.Column(_view, "RegCode", typeof(Member).GetDBItemPropertyCaption("RegCode")).Width = 70;
        MelsaTor.Win.Helpers.BenefitCommands.Column(_view, "Name", typeof(Member).GetCaption()).Width = 180;
        MelsaTor.Win.Helpers.BenefitCommands.Column(_view, "Field", Generic.MemberDataCheckField).Width = 130;
        MelsaTor.Win.Helpers.BenefitCommands.Column(_view, "Value", Generic.MemberDataCheckValue).Width = 130;
        var problem = MelsaTor.Win.Helpers.BenefitCommands.Column(_view, "Problem", Generic.MemberDataCheckProblem);
        problem.ColumnEdit = memo;
        problem.Width = 420;

        // Sətirə iki dəfə toxunmaq (və ya Enter) həmin üzvü (Member) açır.
        _view.DoubleClick += (s, e) =>
        {
            // DoubleClick gives no position here, so the cursor's screen position is converted to
            // grid coordinates before hit-testing.
            var info = _view.CalcHitInfo(_grid.PointToClient(System.Windows.Forms.Control.MousePosition));
            if (info.InRow && _view.GetRow(info.RowHandle) is MemberDataCheck.Finding f)
                OpenMember(f.MemberId);
        };
        _view.KeyDown += (s, e) =>
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter && _view.GetFocusedRow() is MemberDataCheck.Finding f)
            {
                e.Handled = true;
                OpenMember(f.MemberId);
            }
        };
    }

    // MARK: - Run

    private void Run()
    {
        Framework.Win.Functions.ShowWaitForm(this, Text);
        List<MemberDataCheck.Finding> findings;
        int keepRow;
        try
        {
            using var session = XPOHelper.CreateSession();
            findings = MemberDataCheck.Run(session, _activeOnly.Checked, DateTime.Today);
            // The focused handle is captured before DataSource is replaced. It is restored by
            // position only, so it can land on a different finding if the list changed.
            keepRow = _view.FocusedRowHandle;
        }
        finally
        {
            // The wait form closes even if the check throws; the exception still propagates and
            // the grid keeps its old data.
            Framework.Win.Functions.CloseWaitForm();
        }

        _grid.DataSource = findings;

        // Scope/refresh sonrası fokuslanmış sətiri saxla.
        if (keepRow >= 0 && keepRow < findings.Count)
            _view.FocusedRowHandle = keepRow;

        // For example, 7 findings on 3 members pass 7 and 3 to the format; the member count uses
        // distinct MemberId values.
        _summary.Text = findings.Count == 0
            ? Generic.MemberDataCheckNone
            : string.Format(Generic.MemberDataCheckFound, findings.Count, findings.Select(f => f.MemberId).Distinct().Count());
    }

    private void OpenMember(int memberId)
    {
        // If no Member has that key, nothing opens. Otherwise, the callback reruns the check after
        // editing, unless this form has been closed in the meantime.
        var session = XPOHelper.CreateSession();
        if (session.GetObjectByKey<Member>(memberId) is Member member)
            Framework.Win.Functions.OpenEditForm(member.ClassInfo, member, out _, null, () =>
            {
                if (!IsDisposed)
                    Run();
            });
    }

    // MARK: - Excel

    private void ToExcel()
    {
        using var dialog = new DevExpress.XtraEditors.XtraSaveFileDialog
        {
            FileName = string.Format(Generic.MemberDataCheckFileName, DateTime.Today),
            Filter = "Excel (*.xlsx)|*.xlsx",
            DefaultExt = "xlsx"
        };
        // A cancelled dialog or an empty file name exits without exporting.
        if (dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(dialog.FileName))
            return;

        try
        {
            _grid.ExportToXlsx(dialog.FileName);
        }
        catch (System.IO.IOException ex)
        {
            // Açıq fayla yazmaq mümkün olmadıqda (məsələn Excel-də açıqdır) istifadəçi məlumatlansın.
            Framework.Win.Functions.ShowMessage(ex.Message, Text, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.DialogResult.OK);
            // Returning here means a failed export never tries to open the file.
            return;
        }

        // The data file opens with its associated program instead of being run as an executable.
        GenericFunctions.ShellOpen(dialog.FileName);
    }
}
