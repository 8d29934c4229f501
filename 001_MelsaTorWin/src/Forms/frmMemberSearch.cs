/*
 * A modal picker that returns the id of a member chosen by typed text. Choose creates the form,
 * positions it over the owner, shows it modally and reads MemberId, which stays null unless a row
 * is chosen. On Shown, LoadMembersAsync loads a MemberSearch on a worker thread; until it
 * finishes, _search is null and ShowResults does nothing. Each text change calls ShowResults,
 * which filters the in-memory data through _search.Find, binds the result, focuses its first row
 * and updates the status line. Arrow and page keys in the text box move the grid focus so the user
 * can keep typing. Enter or double-click sets MemberId and closes; Escape closes without a choice.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;
using Framework;
using Framework.Functions;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Forms;

/// <summary>
/// Ümumi üzv axtarışı: daxil edilən mətnə görə yaddaşdakı üzv siyahısı süzülür
/// (<see cref="MemberSearch"/>); siyahı pəncərə göstərildikdən sonra verilənlər bazasından yüklənir.
/// </summary>
public sealed class frmMemberSearch : DevExpress.XtraEditors.XtraForm
{
    private readonly DevExpress.XtraEditors.TextEdit _text = new DevExpress.XtraEditors.TextEdit();
    private readonly DevExpress.XtraEditors.LabelControl _status = new DevExpress.XtraEditors.LabelControl { AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal };
    private readonly DevExpress.XtraGrid.GridControl _grid = new DevExpress.XtraGrid.GridControl();
    private readonly DevExpress.XtraGrid.Views.Grid.GridView _view = new DevExpress.XtraGrid.Views.Grid.GridView();
    /// <summary>
    /// Stays null until loading succeeds, and for good if loading fails.
    /// </summary>
    private MemberSearch? _search;

    public const string SvgImage = "SvgImages/Icon Builder/Actions_Zoom.svg";

    /// <summary>Seçilən üzv (ESC və ya boş seçimdə null).</summary>
    public int? MemberId { get; private set; }

    public frmMemberSearch()
    {
        Text = Generic.MemberSearch;
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        ShowInTaskbar = false;
        // Manual placement lets the Location computed in Choose take effect.
        StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        Size = new System.Drawing.Size((int)(820 * Framework.Win.Objects.UserConfiguration.TextScale),
                                        (int)(480 * Framework.Win.Objects.UserConfiguration.TextScale));
        // KeyPreview lets the form's KeyDown see Escape before the focused text box or grid
        // handles it.
        KeyPreview = true;
        IconOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(SvgImage);

        BuildLayout();

        // Pəncərə görünəndən sonra üzv siyahısı yüklənir və mətn sahəsi fokuslanır.
        Shown += async (_, _) => await LoadMembersAsync();
        KeyDown += (_, e) =>
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                e.Handled = true;
                // Closing here leaves MemberId null, so Choose returns null.
                Close();
            }
        };
    }

    /// <summary>Sahibinin mərkəzində açılıb bitənə qədər gözləyir; üzv seçilməyibsə null qaytarır.</summary>
    public static int? Choose(System.Windows.Forms.Form? owner, string? title = null)
    {
        using var form = new frmMemberSearch();
        if (!string.IsNullOrEmpty(title))
            form.Text = title + " · " + form.Text;
        if (owner is not null)
            form.Location = new System.Drawing.Point(
                owner.Left + (owner.Width - form.Width) / 2,
                owner.Top + System.Math.Min(120, System.Math.Max(0, owner.Height - form.Height) / 2));
        form.ShowDialog(owner);
        return form.MemberId;
    }

    // MARK: - Layout

    private void BuildLayout()
    {
        _text.Properties.NullValuePrompt = Generic.MemberSearchPrompt;
        _text.Properties.NullValuePromptShowForEmptyValue = true;
        _text.Properties.Appearance.Font = new System.Drawing.Font(DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont.FontFamily,
                                                                    DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont.Size * 1.2f);
        // Every edit refilters the cached list; no database access happens while typing.
        _text.EditValueChanged += (_, _) => ShowResults();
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
        // Keeps the focused row highlighted while keyboard focus stays in the text box.
        _view.OptionsSelection.EnableAppearanceHideSelection = false;
        _view.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
        // With ColumnAutoWidth on, these widths act as proportions: 32 + 18 + 12 + 18 + 14 = 94
        // shares of the grid width.
        AddColumn(nameof(MemberSearchEntry.Name), Generic.FullName, 32);
        AddColumn(nameof(MemberSearchEntry.FatherName), typeof(Member).GetDBItemPropertyCaption("FatherName"), 18);
        AddColumn(nameof(MemberSearchEntry.RegCode), typeof(Member).GetDBItemPropertyCaption("RegCode"), 12);
        AddColumn(nameof(MemberSearchEntry.Phone), typeof(Member).GetDBItemPropertyCaption("Phone"), 18);
        AddColumn(nameof(MemberSearchEntry.TaxNumber), typeof(Member).GetDBItemPropertyCaption("TaxNumber"), 14);

        _view.RowStyle += (_, e) =>
        {
            // Ayrılmış üzvlər solğun göstərilir; üzv yenə də seçilə bilər.
            if (_view.GetRow(e.RowHandle) is MemberSearchEntry entry && entry.HasLeft && !_view.IsRowSelected(e.RowHandle))
                e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;
        };
        _view.DoubleClick += (_, e) =>
        {
            if (e is DXMouseEventArgs m && _view.CalcHitInfo(m.Location).InDataRow)
                ChooseFocused();
        };
        _grid.KeyDown += (_, e) =>
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                ChooseFocused();
            }
        };

        var layout = new LayoutControl { Dock = System.Windows.Forms.DockStyle.Fill };
        layout.Root.GroupBordersVisible = false;
        // Captions are hidden, so each item shows only its control: text, status, then grid,
        // stacked top to bottom.
        layout.Root.AddItem(string.Empty, _text).TextVisible = false;
        layout.Root.AddItem(string.Empty, _status).TextVisible = false;
        layout.Root.AddItem(string.Empty, _grid).TextVisible = false;
        Controls.Add(layout);
    }

    private void AddColumn(string fieldName, string caption, int width)
    {
        var column = _view.Columns.AddVisible(fieldName, caption);
        column.Width = width;
        // Sorting is disabled so rows keep the order that MemberSearch.Find returns.
        column.OptionsColumn.AllowSort = DefaultBoolean.False;
    }

    // MARK: - Data

    private async System.Threading.Tasks.Task LoadMembersAsync()
    {
        // Focus goes to the text box first, so the user can type while the status still shows the
        // loading text.
        _text.Focus();
        try
        {
            // The database load runs off the UI thread in its own session, which is disposed
            // there. The await resumes on the UI thread, where _search is assigned.
            _search = await System.Threading.Tasks.Task.Run(() =>
            {
                using var session = Framework.XPO.XPOHelper.CreateSession();
                return MemberSearch.Load(session);
            });
        }
        catch (System.Exception ex)
        {
            ErrorLog.Report(ex, nameof(frmMemberSearch), nameof(LoadMembersAsync));
            // The user may have closed the form with Escape while the load was running, so
            // controls are touched only if it still exists.
            if (!IsDisposed)
                _status.Text = Framework.XPO.XPOHelper.GetXpoErrorFriendlyMessage(ex);
            return;
        }
        if (!IsDisposed)
            ShowResults();
    }

    /// <summary>Hazır yaddaş önbələsini cari mətnə görə süzüb nəticə səthini doldurur.</summary>
    private void ShowResults()
    {
        if (_search is null)
            return;

        // total can exceed list.Count when Find returns fewer rows than match; for example, 50 of
        // 230 shows MemberSearchMore with 50 and 230.
        var (list, total) = _search.Find(_text.Text);
        _grid.DataSource = list;
        // Focusing the first row means Enter picks the top match straight away.
        if (list.Count > 0)
            _view.FocusedRowHandle = 0;

        // Blank text shows the hint first, whatever the counts; after that, a zero total, a
        // partial list and a full list are checked in that order.
        _status.Text = string.IsNullOrWhiteSpace(_text.Text) ? Generic.MemberSearchHint
                     : total == 0                              ? Generic.MemberSearchNone
                     : total > list.Count                      ? string.Format(Generic.MemberSearchMore, list.Count, total)
                                                               : string.Format(Generic.MemberSearchFound, total);
    }

    // MARK: - Keys

    private void Text_KeyDown(object? sender, System.Windows.Forms.KeyEventArgs e)
    {
        var count = _view.DataRowCount;
        switch (e.KeyCode)
        {
            case System.Windows.Forms.Keys.Down:
                if (count <= 0) return;
                // Clamped to the last row; for example, with 3 rows and row 2 focused, Down stays
                // on 2, and PageDown from 0 with 25 rows goes to 10.
                _view.FocusedRowHandle = System.Math.Min(count - 1, _view.FocusedRowHandle + 1);
                break;
            case System.Windows.Forms.Keys.Up:
                if (count <= 0) return;
                _view.FocusedRowHandle = System.Math.Max(0, _view.FocusedRowHandle - 1);
                break;
            case System.Windows.Forms.Keys.PageDown:
                if (count <= 0) return;
                _view.FocusedRowHandle = System.Math.Min(count - 1, _view.FocusedRowHandle + 10);
                break;
            case System.Windows.Forms.Keys.PageUp:
                if (count <= 0) return;
                _view.FocusedRowHandle = System.Math.Max(0, _view.FocusedRowHandle - 10);
                break;
            case System.Windows.Forms.Keys.Enter:
                ChooseFocused();
                break;
            default:
                // Other keys return before Handled is set, so typed characters still reach the
                // text editor.
                return;
        }
        e.Handled = true;
        // SuppressKeyPress also keeps the text editor from acting on the key, such as moving the
        // caret for Up and Down.
        e.SuppressKeyPress = true;
    }

    private void ChooseFocused()
    {
        // With no focused entry, for example an empty result list, nothing is chosen and the form
        // stays open.
        if (_view.GetFocusedRow() is not MemberSearchEntry entry)
            return;

        // MemberId is set before Close so that Choose reads it after ShowDialog returns.
        MemberId = entry.MemberId;
        Close();
    }
}
