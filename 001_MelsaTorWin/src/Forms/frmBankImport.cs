/*
 * Imports a bank statement file into the books of one chosen bank. The user picks a bank and a
 * file, and the sheet read from the file is kept in _sheet. Its columns are either remembered for
 * the bank or guessed, and they are shown in one combo per field. Each change of bank, file,
 * header row or combo leads to ReadLines, which turns the sheet into entries through
 * BankImport.Prepare and binds them to the grid. In the grid the user ticks lines and picks a
 * member or an account for each; ShowSummary recounts after every such change. Record writes the
 * ticked lines through a fresh session, stores the column choice on the bank and reads the lines
 * again. The _loading flag keeps the combos from each starting a read while Columns refills them.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework.Enums;
using Framework.Win.Objects;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Entry = MelsaTor.Core.Services.BankImport.Entry;

namespace MelsaTor.Win.Forms
{
	[Framework.Attributes.HelpPage("transaction", "bank-import")]
	public sealed class frmBankImport : XtraForm
	{
		/// <summary>
		/// Path of the icon set on the window in the constructor.
		/// </summary>
		public const string SvgImage = "SvgImages/PDF Viewer/Import.svg";

		/// <summary>
		/// Session for the whole form: banks, members and accounts are loaded from it and Prepare
		/// works in it. It is disposed on FormClosed, and its identity map is dropped after each
		/// recording.
		/// </summary>
		private readonly Framework.XPO.DBItemSession _session = Framework.XPO.XPOHelper.CreateSession();
		private readonly LookUpEdit _bank = new();
		private readonly ButtonEdit _file = new();
		private readonly SpinEdit _headerRow = new();
		/// <summary>
		/// One combo per entry of ColumnFields, keyed by field name. CurrentColumns and Columns
		/// match each key to a property of BankStatement.Columns by reflection, so a key with no
		/// such property is never read or set.
		/// </summary>
		private readonly Dictionary<string, ComboBoxEdit> _columns = [];
		private readonly GridControl _grid = new() { Dock = DockStyle.Fill, Name = "gridLines" };
		private readonly LabelControl _hint;
		private readonly GridView _view;
		private readonly LabelControl _summary = new() { Dock = DockStyle.Top, AutoSizeMode = LabelAutoSizeMode.Vertical, Padding = new(8, 6, 8, 2) };
		private readonly SimpleButton _record = new() { AutoWidthInLayoutControl = true };
		private readonly SimpleButton _close = new() { AutoWidthInLayoutControl = true };
		private readonly LayoutControl _top = new() { Dock = DockStyle.Top };
		private readonly LayoutControl _bottom = new() { Dock = DockStyle.Bottom };

		/// <summary>
		/// Null until a file has been read; ReadLines does nothing while it is null. A failed read
		/// leaves the previous sheet in place.
		/// </summary>
		private BankStatement.Sheet? _sheet;
		/// <summary>
		/// Grid data source and the basis of the summary. It is replaced by each read, and
		/// CustomColumnDisplayText indexes it by list-source row.
		/// </summary>
		private List<Entry> _entries = [];
		/// <summary>
		/// True while Columns refills the header row and the combos, so their change events neither
		/// guess again nor read lines once per combo.
		/// </summary>
		private bool _loading;

		public frmBankImport()
		{
			Text = Generic.BankImport;
			StartPosition = FormStartPosition.CenterScreen;
			// Scaled by the text scale; at 1.25, for example, the window opens at 1550 by 900.
			Size = new((int)(1240 * UserConfiguration.TextScale), (int)(720 * UserConfiguration.TextScale));
			IconOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(SvgImage);

			_hint = BenefitCommands.Hint(Generic.BankImportHint);
			_hint.Appearance.ForeColor = SystemColors.GrayText;

			_view = new GridView(_grid);
			_grid.MainView = _view;

			BuildTop();
			BuildGrid();
			BuildBottom();

			// The filling grid is added first, so it takes whatever room the docked controls added
			// after it leave.
			Controls.Add(_grid);
			Controls.Add(_hint);
			Controls.Add(_top);
			Controls.Add(_summary);
			Controls.Add(_bottom);

			Load += (s, e) =>
			{
				BenefitCommands.Fit(_top);
				BenefitCommands.Fit(_bottom);
			};

			Shown += (s, e) =>
			{
				// Without any bank there is nothing to import into, so this is said as soon as the window shows.
				if (_bank.Properties.DataSource is List<Choice> banks && banks.Count == 0)
				{
					Framework.Win.Functions.ShowMessage(Generic.BankImportNoBank, Text, MessageBoxIcon.Warning);
				}
			};

			// The form's session lives exactly as long as the window.
			FormClosed += (s, e) => _session.Dispose();

			// With no entries yet, this shows zero counts and leaves the record button disabled.
			ShowSummary();
		}

		/// <summary>
		/// Id and name pair behind the bank lookup and both grid lookups, bound through ValueMember
		/// Id and DisplayMember Name.
		/// </summary>
		private sealed record Choice(int Id, string Name);

		private void BuildTop()
		{
			var banks = new XPCollection<Bank>(_session).OrderBy(b => b.Name, StringComparer.CurrentCulture)
			                                            .Select(b => new Choice(b.BankId, b.Name)).ToList();
			_bank.Properties.DataSource = banks;
			_bank.Properties.ValueMember = nameof(Choice.Id);
			_bank.Properties.DisplayMember = nameof(Choice.Name);
			_bank.Properties.Columns.Add(new LookUpColumnInfo(nameof(Choice.Name)));
			_bank.Properties.ShowHeader = false;
			_bank.Properties.ShowFooter = false;
			_bank.Properties.NullText = string.Empty;
			// A sole bank is preselected. This runs before the change handler below is attached,
			// so no read starts here.
			if (banks.Count == 1) _bank.EditValue = banks[0].Id;

			// Changing bank reads the file again with that bank's remembered columns; with no file
			// chosen, ReadFile returns at once.
			_bank.EditValueChanged += (s, e) => ReadFile(true);

			// The path is only set through the dialog, so the text box is read-only.
			_file.Properties.Buttons[0].Kind = ButtonPredefines.Ellipsis;
			_file.Properties.ReadOnly = true;
			_file.ButtonClick += (s, e) => ChooseFile();
			_file.DoubleClick += (s, e) => ChooseFile();

			// The header is not always on the first row, so its row number can be given.
			_headerRow.Properties.IsFloatValue = false;
			_headerRow.Properties.MinValue = 1;
			_headerRow.Properties.MaxValue = 1000;
			_headerRow.EditValue = 1;
			_headerRow.EditValueChanged += (s, e) =>
			{
				// A header row typed by the user makes the columns be guessed from that row.
				// Columns sets this value itself under _loading, so its own change does not loop
				// back here.
				if (!_loading && _sheet != null) Columns(BankStatement.Guess(_sheet, Convert.ToInt32(_headerRow.Value) - 1));
			};

			foreach (BaseEdit edit in new BaseEdit[] { _bank, _file, _headerRow })
			{
				edit.StyleController = _top;
			}

			var grid = _top.Root;
			// A table of FieldColumns by FieldRows cells holds the file fields and the column
			// combos.
			grid.LayoutMode = LayoutMode.Table;
			grid.OptionsTableLayoutGroup.ColumnDefinitions.Clear();
			grid.OptionsTableLayoutGroup.RowDefinitions.Clear();
			// Four columns of a quarter of the width each.
			for (int c = 0; c < FieldColumns; c++)
			{
				grid.OptionsTableLayoutGroup.ColumnDefinitions.Add(new ColumnDefinition { SizeType = SizeType.Percent, Width = 25 });
			}

			for (int r = 0; r < FieldRows; r++)
			{
				grid.OptionsTableLayoutGroup.RowDefinitions.Add(new RowDefinition { SizeType = SizeType.AutoSize });
			}

			// Row 0 holds the bank in column 0, the file across columns 1 and 2, and the header
			// row in column 3.
			Item(Generic.BankImportBank, _bank, 0, 0);
			Item(Generic.BankImportFile, _file, 0, 1, span: 2);
			Item(Generic.BankImportHeaderRow, _headerRow, 0, 3);

			for (int i = 0; i < ColumnFields.Length; i++)
			{
				(string field, string key) = ColumnFields[i];
				var combo = new ComboBoxEdit { Name = "combo" + field };
				combo.StyleController = _top;
				combo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
				combo.EditValueChanged += (s, e) => ReadLines();
				_columns[field] = combo;
				// Combo i goes to row 1 + i / 4 and column i % 4, so Description (i = 5) lands in
				// row 2, column 1. The caption comes from the resource key and falls back to the
				// field name.
				Item(Generic.ResourceManager.GetString(key, Generic.Culture) ?? field, combo, 1 + i / FieldColumns, i % FieldColumns);
			}
		}

		private const int FieldColumns = 4;
		/// <summary>
		/// One row for the file fields plus two rows for the eight combos at four per row.
		/// </summary>
		private const int FieldRows = 3;

		/// <summary>
		/// The order here sets each combo's place in the layout. Each Field must be a property name
		/// of BankStatement.Columns.
		/// </summary>
		private static readonly (string Field, string Key)[] ColumnFields =
		[
			("Date", "BankImportColumnDate"),
			("Amount", "BankImportColumnAmount"),
			("Sign", "BankImportColumnSign"),
			("Credit", "BankImportColumnCredit"),
			("Debit", "BankImportColumnDebit"),
			("Description", "BankImportColumnDescription"),
			("Payer", "BankImportColumnPayer"),
			("Reference", "BankImportColumnReference")
		];

		private void Item(string text, Control editor, int row, int column, int span = 1)
		{
			var item = _top.Root.AddItem(text, editor);
			item.OptionsTableLayoutItem.RowIndex = row;
			item.OptionsTableLayoutItem.ColumnIndex = column;
			item.OptionsTableLayoutItem.ColumnSpan = span;
		}

		/// <summary>
		/// Width is scaled by the text scale. A column stays read-only unless it is marked
		/// editable.
		/// </summary>
		private GridColumn AddColumn(string field, string caption, int width, bool editable = false)
		{
			var column = _view.Columns.AddVisible(field, caption);
			column.Width = (int)(width * UserConfiguration.TextScale);
			column.OptionsColumn.AllowEdit = editable;
			return column;
		}

		private void BuildGrid()
		{
			_view.OptionsView.ShowGroupPanel = false;
			_view.OptionsView.ShowIndicator = false;
			_view.OptionsView.ColumnAutoWidth = true;
			_view.OptionsDetail.EnableMasterViewMode = false;
			_view.OptionsFind.AlwaysVisible = true;
			// The view allows editing, but only Ticked, Action, MemberId and AccountId are created
			// editable.
			_view.OptionsBehavior.Editable = true;
			_view.OptionsSelection.EnableAppearanceFocusedCell = false;

			// Anonymised members are left out. A member's registration code is appended in
			// brackets only when it is not blank.
			var members = new XPCollection<Member>(_session, CriteriaOperator.Parse("[Anonymised] Is Null")).Select(m => new Choice(m.TransactorId, string.IsNullOrWhiteSpace(m.RegCode) ? $"{m.LastName} {m.FirstName}".Trim() : $"{m.LastName} {m.FirstName} ({m.RegCode})".Trim())).OrderBy(c => c.Name, StringComparer.CurrentCulture).ToList();

			// Cash and bank accounts are left out of the accounts a line can be booked against.
			var cash = BudgetReport.CashAndBankAccounts(_session);
			var accounts = new XPCollection<AccountingCategory>(_session).Where(a => !cash.Contains(a.AccountingCategoryId)).Select(a => new Choice(a.AccountingCategoryId, a.Header)).OrderBy(c => c.Name, StringComparer.CurrentCulture).ToList();

			var LKPMember = new RepositoryItemSearchLookUpEdit { DataSource = members, ValueMember = nameof(Choice.Id), DisplayMember = nameof(Choice.Name), NullText = string.Empty };
			LKPMember.PopupView.Columns.AddVisible(nameof(Choice.Name), Framework.Extensions.GetCaption(typeof(Member), CaptionType.Singular));

			var LKPAccount = new RepositoryItemSearchLookUpEdit { DataSource = accounts, ValueMember = nameof(Choice.Id), DisplayMember = nameof(Choice.Name), NullText = string.Empty };
			LKPAccount.PopupView.Columns.AddVisible(nameof(Choice.Name), Framework.Extensions.GetCaption(typeof(AccountingCategory), CaptionType.Singular));

			// One item per enum value, with the value itself stored, so the grid cell holds the
			// Action directly.
			var actions = new RepositoryItemImageComboBox();
			foreach (BankImport.Action kind in Enum.GetValues<BankImport.Action>()) actions.Items.Add(new ImageComboBoxItem(ActionCaption(kind), kind));
			var CHKDone = new RepositoryItemCheckEdit();
			_grid.RepositoryItems.AddRange(new RepositoryItem[] { LKPMember, LKPAccount, actions, CHKDone });

			var ticked = AddColumn(nameof(Entry.Ticked), string.Empty, 30, editable: true);
			ticked.ColumnEdit = CHKDone;
			ticked.OptionsColumn.ShowCaption = false;
			ticked.OptionsColumn.FixedWidth = true;

			var date = AddColumn(nameof(BankStatementLine.Date), Framework.Extensions.GetDBItemPropertyCaption(typeof(BankStatementLine), nameof(BankStatementLine.Date)), 110);
			date.MinWidth = (int)(100 * UserConfiguration.TextScale);
			date.DisplayFormat.FormatType = FormatType.DateTime;
			// Dates are shown in a fixed day/month/year format whatever the culture.
			date.DisplayFormat.FormatString = "dd/MM/yyyy";

			var amount = AddColumn(nameof(BankStatementLine.Amount), Framework.Extensions.GetDBItemPropertyCaption(typeof(BankStatementLine), nameof(BankStatementLine.Amount)), 90);
			amount.DisplayFormat.FormatType = FormatType.Numeric;
			amount.DisplayFormat.FormatString = "N2";

			AddColumn(nameof(BankStatementLine.Payer), Framework.Extensions.GetDBItemPropertyCaption(typeof(BankStatementLine), nameof(BankStatementLine.Payer)), 170);
			AddColumn(nameof(BankStatementLine.Description), Framework.Extensions.GetDBItemPropertyCaption(typeof(BankStatementLine), nameof(BankStatementLine.Description)), 260);
			AddColumn(nameof(BankStatementLine.Reference), Framework.Extensions.GetDBItemPropertyCaption(typeof(BankStatementLine), nameof(BankStatementLine.Reference)), 150);

			var action = AddColumn(nameof(Entry.Action), Generic.BankImportAction, 140, editable: true);
			action.ColumnEdit = actions;
			var pickMember = AddColumn(nameof(Entry.MemberId), Framework.Extensions.GetCaption(typeof(Member), CaptionType.Singular), 220, editable: true);
			pickMember.ColumnEdit = LKPMember;
			var pickAccount = AddColumn(nameof(Entry.AccountId), Framework.Extensions.GetCaption(typeof(AccountingCategory), CaptionType.Singular), 200, editable: true);
			pickAccount.ColumnEdit = LKPAccount;

			// Read-only; for ticked but incomplete lines its text is replaced in
			// CustomColumnDisplayText.
			AddColumn(nameof(Entry.Note), Generic.BankImportNote, 300);

			_view.ShowingEditor += (s, e) =>
			{
				// Lines that are already imported cannot be edited again.
				if (_view.GetFocusedRow() is Entry entry && entry.Imported) e.Cancel = true;
			};
			_view.CellValueChanged += (s, e) =>
			{
				if (_view.GetRow(e.RowHandle) is not Entry entry) return;

				// Picking a member or an account decides the line's action and ticks it.
				if (e.Column.FieldName == nameof(Entry.MemberId) && entry.MemberId != null)
				{
					(entry.Action, entry.Ticked) = (MelsaTor.Core.Services.BankImport.Action.Member, true);
				}
				else if (e.Column.FieldName == nameof(Entry.AccountId) && entry.AccountId != null)
				{
					(entry.Action, entry.Ticked) = (MelsaTor.Core.Services.BankImport.Action.Account, true);
				}

				// Redraws the row so the new action and tick show, then recounts the summary and
				// the record button.
				_view.RefreshRow(e.RowHandle);
				ShowSummary();
			};

			// A tick is posted at once rather than when the focus leaves the cell.
			_view.CellValueChanging += (s, e) =>
			{
				// BeginInvoke lets PostEditor run after this event returns. Posting raises
				// CellValueChanged, so the summary and the record button follow each click at
				// once.
				if (e.Column.FieldName == nameof(Entry.Ticked)) BeginInvoke(new Action(() => _view.PostEditor()));
			};

			// Imported lines are greyed in every cell. Otherwise negative amounts, and the note of
			// a ticked incomplete line, get the critical colour.
			_view.RowCellStyle += (s, e) =>
			{
				if (_view.GetRow(e.RowHandle) is not Entry entry) return;
				if (entry.Imported)
				{
					e.Appearance.ForeColor = SystemColors.GrayText;
					return;
				}

				if (e.Column.FieldName == nameof(Entry.Amount) && entry.Amount < 0)
				{
					e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
				}
				else if (e.Column.FieldName == nameof(Entry.Note) && entry.Ticked && !entry.IsComplete)
				{
					e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
				}
			};

			// A ticked line still missing its member or account says which one has to be chosen.
			_view.CustomColumnDisplayText += (s, e) =>
			{
				// The index is checked against _entries because the list is replaced on each read.
				if (e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= _entries.Count) return;
				var entry = _entries[e.ListSourceRowIndex];
				if (entry.Imported && e.Column.FieldName == nameof(Entry.Action)) e.DisplayText = string.Empty;
				else if (e.Column.FieldName == nameof(Entry.Note) && entry is { Imported: false, Ticked: true, IsComplete: false })
				{
					// A Member action asks for a member; any other action asks for an account.
					e.DisplayText = entry.Action == BankImport.Action.Member ? Generic.BankImportChooseMember : Generic.BankImportChooseAccount;
				}
			};
		}

		/// <summary>
		/// Any value other than Member or Account is shown with the skip caption.
		/// </summary>
		private static string ActionCaption(BankImport.Action action) => action switch
		{
			BankImport.Action.Member => Generic.BankImportActionMember,
			BankImport.Action.Account => Generic.BankImportActionAccount,
			_ => Generic.BankImportActionSkip
		};

		private void BuildBottom()
		{
			_record.Text = string.Format(Generic.BankImportRecord, 0);
			_record.Enabled = false;
			_record.Click += (s, e) => Record();

			_close.Text = Generic.BankImportClose;
			_close.Click += (s, e) => Close();

			// The inner calls run first, so the empty space is added before the record button, and
			// the close button follows the record button.
			BenefitCommands.Button(_bottom, _close, BenefitCommands.Button(_bottom, _record, _bottom.Root.AddItem(new EmptySpaceItem())));
		}

		private void ChooseFile()
		{
			using var dialog = new XtraOpenFileDialog { Filter = Generic.BankImportFilter, Title = Generic.BankImportFile };
			// Cancelling keeps the current file and lines.
			if (dialog.ShowDialog(this) != DialogResult.OK) return;

			_file.Text = dialog.FileName;
			ReadFile(useBankColumns: true);
		}

		private void ReadFile(bool useBankColumns)
		{
			// Also reached when the bank changes before any file is chosen; nothing is read then.
			if (string.IsNullOrEmpty(_file.Text) || !System.IO.File.Exists(_file.Text)) return;

			try
			{
				_sheet = BankStatement.Read(_file.Text);
			}
			catch (Exception ex) when (ex is System.IO.IOException or InvalidOperationException or ArgumentException or NotSupportedException)
			{
				Framework.Win.Functions.ShowMessage(string.Format(Generic.BankImportUnreadable, ex.Message), Text, MessageBoxIcon.Warning);
				return;
			}

			// The columns remembered for the bank are used when the file still has their date column;
			// otherwise they are guessed from the file.
			BankStatement.Columns? saved = useBankColumns && _bank.EditValue is int bank
				? BankStatement.Columns.FromJson(_session.GetObjectByKey<Bank>(bank)?.StatementColumns) : null;
			// Saved columns are used only when they are complete and the saved header row of this
			// file still contains the saved date header. If the date header has moved or been
			// renamed, the columns are guessed from the whole sheet instead.
			bool remembered = saved != null && saved.IsComplete && BankStatement.Headers(_sheet, saved.HeaderRow).Contains(saved.Date);
			Columns(remembered ? saved! : BankStatement.Guess(_sheet!));
		}

		// Turns what is chosen on screen into columns, matched to their properties by name.
		private BankStatement.Columns CurrentColumns()
		{
			// The spin value is one-based, so row 1 on screen becomes HeaderRow 0.
			var columns = new BankStatement.Columns { HeaderRow = Convert.ToInt32(_headerRow.Value) - 1 };
			foreach ((string field, ComboBoxEdit combo) in _columns)
			{
				// An empty combo gives null, which leaves that field unmapped.
				if (typeof(BankStatement.Columns).GetProperty(field) is { } property) property.SetValue(columns, combo.Text is { Length: > 0 } text ? text : null);
			}
			return columns;
		}

		// Fills the combos with the columns the file actually has, selecting what is already there.
		private void Columns(BankStatement.Columns columns)
		{
			// Reset in finally, so a failure while filling cannot leave reading switched off.
			_loading = true;
			try
			{
				_headerRow.EditValue = columns.HeaderRow + 1;
				var headers = BankStatement.Headers(_sheet!, columns.HeaderRow);
				foreach ((string field, ComboBoxEdit combo) in _columns)
				{
					combo.Properties.Items.Clear();
					// The empty first item lets any field be left unmapped.
					combo.Properties.Items.Add(string.Empty);
					combo.Properties.Items.AddRange(headers);
					combo.EditValue = typeof(BankStatement.Columns).GetProperty(field)?.GetValue(columns) as string ?? string.Empty;
				}
			}
			finally
			{
				_loading = false;
			}

			// One read after all combos are set, instead of one per combo.
			ReadLines();
		}

		private void ReadLines()
		{
			if (_loading || _sheet == null) return;

			var columns = CurrentColumns();
			// Lines are read only when the columns are complete and a bank is chosen. Otherwise
			// the grid is emptied and the hint names what is still needed: the columns when a bank
			// is chosen, the bank when it is not.
			if (!(columns.IsComplete && _bank.EditValue is int bank))
			{
				_entries = [];
				_grid.DataSource = _entries;
				_hint.Text = Generic.BankImportHint + Environment.NewLine + (_bank.EditValue is int ? Generic.BankImportNeedColumns : Generic.BankImportNeedBank);
				ShowSummary();
				return;
			}

			// Filled by BankStatement.Lines; at most five of its entries are appended to the hint.
			var unrecognised = new List<string>();
			// The wait form is closed in finally even if reading or Prepare throws.
			Framework.Win.Functions.ShowWaitForm(this, Framework.Win.Localization.Generic.LoadingData);
			try
			{
				var lines = BankStatement.Lines(_sheet!, columns, unrecognised);
				_entries = BankImport.Prepare(_session, bank, lines);
			}
			finally
			{
				Framework.Win.Functions.CloseWaitForm();
			}

			_grid.DataSource = _entries;

			// Payer and reference are shown only when a column is chosen for them.
			foreach ((string field, string? column) in new[] { (nameof(Entry.Payer), columns.Payer), (nameof(Entry.Reference), columns.Reference) })
			{
				// Payer and Reference are visible only when a column is chosen for them.
				if (_view.Columns.ColumnByFieldName(field) is { } gridColumn) gridColumn.Visible = !string.IsNullOrEmpty(column);
			}

			// The visible columns keep the order they were added in.
			int order = 0;
			// A column shown again could take the last position; renumbering by AbsoluteIndex puts
			// Payer back between Amount and Description.
			foreach (GridColumn column in _view.Columns.Cast<GridColumn>().Where(c => c.Visible).OrderBy(c => c.AbsoluteIndex).ToList())
				column.VisibleIndex = order++;

			_view.RefreshData();

			// Counts the entries already imported; this number is the fourth value in the read
			// message.
			int candidates = _entries.Count(e => e.Imported);
			// Shows the total, the money-in lines and the money-out lines. A zero amount is
			// counted in neither.
			_hint.Text = Generic.BankImportHint + Environment.NewLine + string.Format(Generic.BankImportRead, _entries.Count, _entries.Count(e => e.Amount > 0), _entries.Count(e => e.Amount < 0), candidates)
			             + (unrecognised.Count == 0 ? string.Empty : Environment.NewLine + string.Join(Environment.NewLine, unrecognised.Take(5)));
			ShowSummary();
		}

		// What a recording would do, counted before it is started.
		private void ShowSummary()
		{
			// Only lines that are ticked and not yet imported count toward a recording.
			var ticked = _entries.Where(e => e.Ticked && !e.Imported).ToList();
			var payments = ticked.Where(e => e.Action == MelsaTor.Core.Services.BankImport.Action.Member).ToList();
			var movements = ticked.Where(e => e.Action == MelsaTor.Core.Services.BankImport.Action.Account).ToList();
			// A ticked line still lacking its member or account blocks recording.
			int unresolved = ticked.Count(e => !e.IsComplete);

			// Money out is negated so it shows as positive: movements of -20 and -5 give 25. The
			// last value counts the ticked lines set to Skip.
			_summary.Text = string.Format(Generic.BankImportSummary,
				payments.Count, payments.Sum(e => e.Amount), movements.Count(e => e.Amount > 0), movements.Where(e => e.Amount > 0).Sum(e => e.Amount), movements.Count(e => e.Amount < 0), -movements.Where(e => e.Amount < 0).Sum(e => e.Amount), ticked.Count(e => e.Action == MelsaTor.Core.Services.BankImport.Action.Skip))
				+ (unresolved > 0 ? " · " + string.Format(Generic.BankImportMissing, unresolved) : string.Empty);
			_summary.Appearance.ForeColor = unresolved > 0 ? DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical : SystemColors.ControlText;
			_record.Text = string.Format(Generic.BankImportRecord, ticked.Count);
			// Recording needs at least one ticked line and no unresolved one.
			_record.Enabled = ticked.Count > 0 && unresolved == 0;
		}

		private void Record()
		{
			if (_bank.EditValue is not int bank) return;
			// Commits a cell still being edited, so the count and the recording see its value.
			_view.PostEditor();
			int ticked = _entries.Count(e => e.Ticked && !e.Imported);

			if (XtraMessageBox.Show(this, string.Format(Generic.BankImportConfirm, ticked), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

			Framework.Win.Functions.ShowWaitForm(this, Text);
			BankImport.Result result;
			try
			{
				// A separate session is used for recording and disposed afterwards; the form's
				// session is not written through.
				using (var session = Framework.XPO.XPOHelper.CreateSession())
				{
					// The chosen columns are remembered against the bank for the next statement.
					if (session.GetObjectByKey<Bank>(bank) is { } owner) owner.StatementColumns = CurrentColumns().ToJson();
					// The whole list is passed, imported and unticked lines included.
					result = BankImport.Record(session, bank, _entries);
				}
			}
			finally
			{
				Framework.Win.Functions.CloseWaitForm();
			}

			var message = string.Format(Generic.BankImportDone, result.Payments, result.PaymentsAmount, result.Movements, result.MoneyIn, result.MoneyOut, result.Skipped);
			// At most ten problems are listed. Any problem turns the message into a warning.
			if (result.Problems.Count > 0) message += Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, result.Problems.Take(10));
			Framework.Win.Functions.ShowMessage(message, Text, result.Problems.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);

			// The form's session forgets its cached objects and the lines are read again, so recorded lines show as imported.
			_session.DropIdentityMap();
			ReadLines();
		}
	}
}
