/*
 * Runs a dialog that creates a monthly dues package for one chosen month. The constructor builds
 * the controls and fills them from suggested values. After that, every change to month, day or
 * amount re-runs ShowSummary, which decides whether the create button is enabled and what it says.
 * Create hands off to a batch operation that creates the subscriptions in the background, then
 * calls the optional callback. One database session, opened with the form, serves every lookup and
 * the package creation.
 */
using Framework;

namespace MelsaTor.Win.Forms;

/// <summary>Creates the monthly dues package for a chosen month.</summary>
[Framework.Attributes.HelpPage("installment", "monthly-dues")]
public sealed class frmMonthlyDues : DevExpress.XtraEditors.XtraForm
{
	public frmMonthlyDues() : this(null)
	{
	}

	public frmMonthlyDues(Action? created)
	{
		_created = created;
		Text = Localization.Generic.MonthlyDues;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		// The base size of 600×330 is multiplied by the user's text scale, the same factor Scaled
		// applies.
		Size = new((int)(600 * Framework.Win.Objects.UserConfiguration.TextScale), (int)(330 * Framework.Win.Objects.UserConfiguration.TextScale));
		KeyPreview = true;
		IconOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(SvgImage);
		KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };

		// BuildLayout must run before Fill and before the handlers below, because it creates
		// _layout and _buttons, which FitHeight reads.
		BuildLayout();
		Fill();
		// The height is fitted once the form is shown, and again whenever the wrapping summary
		// label changes height. The IsHandleCreated check skips resizes fired while Fill sets text
		// before the window exists.
		Shown += (s, e) => FitHeight();
		_summary.SizeChanged += (s, e) => { if (IsHandleCreated) FitHeight(); };
	}

	private static string MonthName(DateTime month)
	{
		// The first character is upper-cased because some cultures write month names in lower
		// case, e.g. "março 2025" becomes "Março 2025". The length check keeps text[1..] from
		// running on an empty string.
		var text = month.ToString("MMMM yyyy", System.Globalization.CultureInfo.CurrentCulture);
		return text.Length > 0
			? char.ToUpper(text[0], System.Globalization.CultureInfo.CurrentCulture) + text[1..]
			: text;
	}

	private void BuildLayout()
	{
		_month.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
		// Twelve rows show a year of months without scrolling.
		_month.Properties.DropDownRows = 12;
		_day.Properties.IsFloatValue = false;
		_day.Properties.MinValue = 1;
		_day.Properties.MaxValue = 31;
		_amount.Properties.MinValue = 0;
		_amount.Properties.MaxValue = 100000;
		_amount.Properties.Increment = 1;
		_amount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
		_amount.Properties.DisplayFormat.FormatString = "#,##0.00 €";
		_amount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
		_amount.Properties.EditFormat.FormatString = "#,##0.00";
		// Any change to these three editors recomputes the summary and the state of the create
		// button.
		foreach (var edit in new DevExpress.XtraEditors.BaseEdit[] { _month, _day, _amount })
			edit.EditValueChanged += (s, e) => ShowSummary();
		_summary.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
		_create.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Sale.svg");
		_create.ImageOptions.SvgImageSize = Scaled(new(18, 18));
		_create.Click += (s, e) => Create();
		// Editing the open contribution package is a grid workflow.
		_openPackages.Text = typeof(MelsaTor.Core.Entities.Accounting.SubscriptionBatch).GetCaption();
		_openPackages.Click += (s, e) =>
		{
			Close();
			Framework.Win.GlobalVariablesWin.MainForm?.AddDocument(typeof(Framework.Win.Controls.Grid.xucGrid), typeof(MelsaTor.Core.Entities.Accounting.SubscriptionBatch).GetCaption(),
				typeof(MelsaTor.Core.Entities.Accounting.SubscriptionBatch), Framework.Functions.ImageFunctions.GetDevExpressSVGImage(SvgImage));
		};
		_cancel.Text = Framework.Localization.Generic.Cancel;
		_cancel.Click += (s, e) => Close();

		_layout = new() { Dock = DockStyle.Fill };
		_layout.Root.GroupBordersVisible = false;
		_layout.Root.AddItem(Localization.Generic.MonthlyDuesMonth, _month);
		_layout.Root.AddItem(Localization.Generic.MonthlyDuesDay, _day);
		_layout.Root.AddItem(Localization.Generic.MonthlyDuesAmount, _amount);
		var summary = _layout.Root.AddItem(string.Empty, _summary);
		summary.TextVisible = false;
		summary.Padding = new(2, 2, 12, 12);
		_buttons = new()
		{
			FlowDirection = FlowDirection.RightToLeft,
			AutoSize = true,
			Dock = DockStyle.Bottom,
			Padding = new(8),
			BackColor = Color.Transparent
		};
		var buttonHeight = Scaled(new(0, 34)).Height;
		// With right-to-left flow, the first button added (_cancel) sits at the far right. A
		// maximum width of 0 leaves the width unbounded while the height stays fixed.
		foreach (var button in new DevExpress.XtraEditors.SimpleButton[] { _cancel, _create, _openPackages })
		{
			button.AutoSize = true;
			button.MinimumSize = new(Scaled(new(100, 0)).Width, buttonHeight);
			button.MaximumSize = new(0, buttonHeight);
			button.Margin = new(6, 0, 0, 0);
			_buttons.Controls.Add(button);
		}
		Controls.Add(_layout);
		Controls.Add(_buttons);
	}

	private static Size Scaled(Size size) => new((int)(size.Width * Framework.Win.Objects.UserConfiguration.TextScale), (int)(size.Height * Framework.Win.Objects.UserConfiguration.TextScale));

	private void FitHeight()
	{
		// The height is the layout's minimum height plus the button strip plus 8 scaled pixels.
		// The early return skips setting ClientSize when nothing would change.
		var height = _layout.Root.MinSize.Height + _buttons.Height + Scaled(new(0, 8)).Height;
		if (ClientSize.Height == height) return;
		ClientSize = new(ClientSize.Width, height);
	}

	private void Fill()
	{
		var (suggested, day, amount) = MelsaTor.Core.Services.MonthlyDues.Suggest(_session);
		var months = MelsaTor.Core.Services.MonthlyDues.MonthsWithPackages(_session);
		var today = MelsaTor.Core.Services.MonthlyDues.MonthOf(DateTime.Today);
		// The list spans from twelve months back to six months ahead, widened to include the
		// suggested month when it falls outside that range. For example, if the suggested month is
		// 18 months ago, the list starts there.
		var first = suggested < today.AddMonths(-12) ? suggested : today.AddMonths(-12);
		var last = suggested > today.AddMonths(6) ? suggested : today.AddMonths(6);
		for (var month = first; month <= last; month = month.AddMonths(1))
			_month.Properties.Items.Add(new MonthItem(month, months.Contains(month)));
		// First throws unless suggested equals one of the stepped months. This relies on suggested
		// and today sharing the same position within the month as produced by MonthOf.
		_month.SelectedItem = _month.Properties.Items.Cast<MonthItem>().First(item => item.Month == suggested);
		_day.Value = day;
		_amount.Value = amount;
		// The assignments above already fire ShowSummary through EditValueChanged. This explicit
		// call covers the case where none of them changed a value.
		ShowSummary();
	}

	private void ShowSummary()
	{
		if (_month.SelectedItem is not MonthItem option)
			return;
		var due = MelsaTor.Core.Services.MonthlyDues.DateFor(option.Month, (int)_day.Value);
		// A package is looked up only for months flagged as having dues. Other months go straight
		// to the creation checks.
		var existing = option.HasDues ? MelsaTor.Core.Services.MonthlyDues.FindPackage(_session, option.Month) : null;
		_openPackages.Visible = existing is not null;
		// The button is reset to disabled before the checks, so only the final branch can enable
		// it.
		_create.Enabled = false;
		_create.Text = Localization.Generic.MonthlyDuesCreateNone;
		if (existing is not null)
		{
			_summary.Text = string.Format(Localization.Generic.MonthlyDuesExists, MonthName(option.Month), existing.DateDue, existing.Amount);
			return;
		}
		if (_amount.Value <= 0)
		{
			_summary.Text = Localization.Generic.MonthlyDuesNoAmount;
			return;
		}
		var members = MelsaTor.Core.Services.MonthlyDues.CountMembers(_session, due);
		if (members == 0)
		{
			_summary.Text = string.Format(Localization.Generic.MonthlyDuesNoMembers, due);
			return;
		}
		// The total is members times amount, e.g. 40 members at 12.50 gives 500.00.
		_summary.Text = string.Format(Localization.Generic.MonthlyDuesSummary, due, members, _amount.Value, members * _amount.Value);
		_create.Text = string.Format(Localization.Generic.MonthlyDuesCreate, members);
		_create.Enabled = true;
	}

	private void Create()
	{
		if (_month.SelectedItem is not MonthItem option)
			return;
		var due = MelsaTor.Core.Services.MonthlyDues.DateFor(option.Month, (int)_day.Value);
		// A null batch means CreatePackage made nothing. The month is then re-flagged and the
		// summary shows the existing package.
		if (MelsaTor.Core.Services.MonthlyDues.CreatePackage(_session, due, _amount.Value, string.Format(Localization.Generic.MonthlyDuesNotes, MonthName(option.Month))) is not { } batch)
		{
			// A package for this month has appeared since the dialog was opened.
			var index = _month.Properties.Items.IndexOf(option);
			// Records are immutable, so a copy with HasDues set replaces the item at the same
			// index. Because record equality is by value, IndexOf finds the item.
			var refreshed = option with { HasDues = true };
			_month.Properties.Items.RemoveAt(index);
			_month.Properties.Items.Insert(index, refreshed);
			_month.SelectedItem = refreshed;
			ShowSummary();
			return;
		}
		Close();
		// The callback is copied to a local, so the background lambda does not read a field of the
		// form that has just been closed.
		var afterCreate = _created;
		Framework.Win.Functions.ShowBatchOperations($"{Localization.Generic.MonthlyDues} · {MonthName(option.Month)}", async (cancellationToken, progressBar, gridLog, userInteraction, pauseToken) =>
		{
			// CreateSubscriptions runs on a worker thread. It gets the batch window's
			// cancellation, progress, log, interaction and pause hooks.
			await Task.Run(() => batch.CreateSubscriptions(new(cancellationToken, progressBar, gridLog, userInteraction, pauseToken)));
			afterCreate?.Invoke();
		}, true, true, false, false, false, false, false);
	}

	/// <summary>
	/// All lookups and the package creation share this session, which is opened when the form is
	/// constructed.
	/// </summary>
	private readonly Framework.XPO.DBItemSession _session = Framework.XPO.XPOHelper.CreateSession();
	private DevExpress.XtraLayout.LayoutControl _layout = null!;
	private System.Windows.Forms.FlowLayoutPanel _buttons = null!;
	private readonly DevExpress.XtraEditors.ComboBoxEdit _month = new();
	private readonly DevExpress.XtraEditors.SpinEdit _day = new();
	private readonly DevExpress.XtraEditors.SpinEdit _amount = new();
	private readonly DevExpress.XtraEditors.LabelControl _summary = new() { AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical };
	private readonly DevExpress.XtraEditors.SimpleButton _create = new();
	private readonly DevExpress.XtraEditors.SimpleButton _openPackages = new();
	private readonly DevExpress.XtraEditors.SimpleButton _cancel = new();
	private readonly Action? _created;

	/// <summary>
	/// ToString supplies the combo's display text, appending a marker for months that already have
	/// dues.
	/// </summary>
	private sealed record MonthItem(DateTime Month, bool HasDues)
	{
		public override string ToString() => HasDues ? $"{MonthName(Month)} · {Localization.Generic.MonthlyDuesHasDues}" : MonthName(Month);
	}

	public const string SvgImage = "SvgImages/Icon Builder/Business_EuroCircled.svg";
}
