/*
 * Lets the user pick a kind of record and a spreadsheet or CSV file, pairs each writable
 * persistent field of that kind with a file column, and creates one record per data row. Choosing
 * a file (ReadFile) and choosing a kind (the lookup's change event) both end in Match, which
 * rebuilds the field-to-column list that the grid shows and edits. Import then reads _table
 * through that list, converts each cell with Value, and either commits every good row in one
 * session or commits none. A second path passes a connection string to LegacyImporter and runs it
 * in the batch operations window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Framework;
using Framework.Functions;
using Framework.BatchOperations;
using Framework.Import;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.LegacyImport;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Forms
{
	/// <summary>
	/// Data import: the kind of record, the file (Excel or CSV) with its rows, which column fills which
	/// field, then one new record per row, all saved together.
	/// </summary>
	public sealed class frmImportWizard : XtraForm
	{
		public const string SvgImage = "SvgImages/PDF Viewer/Import.svg";

		private readonly LookUpEdit _type = new();
		private readonly ButtonEdit _file = new();
		private readonly GridControl _grid = new() { Dock = DockStyle.Fill };
		private readonly GridView _view;
		private readonly RepositoryItemComboBox _columns = new() { TextEditStyle = TextEditStyles.DisableTextEditor };
		private readonly SimpleButton _import = new() { Text = Generic.Import, AutoWidthInLayoutControl = true, Enabled = false };
		private readonly LayoutControl _top = new() { Dock = DockStyle.Top };
		private readonly LayoutControl _bottom = new() { Dock = DockStyle.Bottom };
		/// <summary>
		/// First table of the last file read; it stays unchanged when a later file fails to load.
		/// </summary>
		private DataTable _table;
		/// <summary>
		/// Rebuilt by Match and bound to the grid, so the grid's combo edits write UploadedColumn
		/// on these entries.
		/// </summary>
		private List<FieldMatch> _matches = [];

		/// <summary>
		/// Pairs a record type with its caption for the lookup; the lookup's value is the Type
		/// itself.
		/// </summary>
		private sealed record Choice(Type Type, string Name);

		public frmImportWizard()
		{
			StartPosition = FormStartPosition.CenterScreen;
			// Scaled by the text scale, so 1.25 gives 1125 by 750 pixels.
			Size = new((int)(900 * UserConfiguration.TextScale), (int)(600 * UserConfiguration.TextScale));
			IconOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(SvgImage);

			// Only concrete BaseDBItem types are offered, since Import creates instances of the
			// chosen one; they are sorted by caption in the current culture.
			_type.Properties.DataSource = GlobalVariables.CustomerTypes.Where(t => typeof(BaseDBItem).IsAssignableFrom(t) && !t.IsAbstract)
				.Select(t => new Choice(t, t.GetCaption())).OrderBy(c => c.Name, StringComparer.CurrentCulture).ToList();
			_type.Properties.DisplayMember = nameof(Choice.Name);
			_type.Properties.ValueMember = nameof(Choice.Type);
			_type.Properties.Columns.Add(new LookUpColumnInfo(nameof(Choice.Name)));
			_type.Properties.ShowHeader = false;
			_type.Properties.NullText = string.Empty;
			// Changing the kind rebuilds the field list against the file already loaded.
			_type.EditValueChanged += (s, e) => Match();

			_file.Properties.Buttons[0].Kind = ButtonPredefines.Ellipsis;
			// Read-only, so the path can only come from the file dialog.
			_file.Properties.ReadOnly = true;
			_file.ButtonClick += (s, e) => ReadFile();

			_top.Root.GroupBordersVisible = false;
			_top.Root.AddItem(Generic.BankImportFile, _file);
			_top.Root.AddItem("Είδος εγγραφής", _type);

			_view = new GridView(_grid);
			_grid.MainView = _view;
			_grid.RepositoryItems.Add(_columns);
			_view.OptionsView.ShowGroupPanel = false;
			_view.OptionsCustomization.AllowGroup = false;
			var field = _view.Columns.AddVisible(nameof(FieldMatch.MemberInfoCaption), Generic.ImportFields);
			field.OptionsColumn.AllowEdit = false;
			// The file column is picked from _columns, which ReadFile fills with the loaded column
			// names.
			_view.Columns.AddVisible(nameof(FieldMatch.UploadedColumn), "Στήλη αρχείου").ColumnEdit = _columns;

			var cancel = new SimpleButton { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
			cancel.Click += (s, e) => Close();
			_import.Click += (s, e) => Import();
			var legacy = new SimpleButton { Text = "Από το παλιό σύστημα...", AutoWidthInLayoutControl = true };
			legacy.Click += (s, e) => ImportLegacy();
			// Each Button call is given the layout item returned by the call nested inside it,
			// starting from an empty space item.
			BenefitCommands.Button(_bottom, cancel, BenefitCommands.Button(_bottom, _import, BenefitCommands.Button(_bottom, legacy, _bottom.Root.AddItem(new EmptySpaceItem()))));

			// The fill grid is added before the docked panels, so they take their edges first and
			// the grid gets the rest.
			Controls.Add(_grid);
			Controls.Add(_top);
			Controls.Add(_bottom);
			CancelButton = cancel;
			Load += (s, e) =>
			{
				BenefitCommands.Fit(_top);
				BenefitCommands.Fit(_bottom);
			};
		}

		/// <summary>
		/// Null until a kind is chosen in the lookup.
		/// </summary>
		private Type ObjectType => _type.EditValue as Type;

		private void ReadFile()
		{
			using var dialog = new XtraOpenFileDialog { Filter = Generic.ImportFileFilter };
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return;

			try
			{
				// Only the first table of the loaded data set is used; it is null when the set
				// holds none.
				_table = FileSystemFunctions.LoadFile(dialog.FileName).Tables.Cast<DataTable>().FirstOrDefault();
			}
			catch (Exception ex)
			{
				// On a read error the previous file, table and matches stay as they were.
				Framework.Win.Functions.ShowMessage(string.Format(Generic.BankImportUnreadable, ex.Message), Text, MessageBoxIcon.Warning);
				return;
			}

			_file.EditValue = dialog.FileName;
			_columns.Items.Clear();
			// The empty first entry lets the user clear a column choice, which Import then treats
			// as unused.
			_columns.Items.Add(string.Empty);
			_table?.Columns.Cast<DataColumn>().ToList().ForEach(column => _columns.Items.Add(column.ColumnName));
			Match();
		}

		// Each writable field of the record, matched with the file column of the same caption or name.
		private void Match()
		{
			_matches = [];
			if (ObjectType != null && _table != null)
			{
				using var session = XPOHelper.CreateSession();
				foreach (XPMemberInfo member in session.GetClassInfo(ObjectType).PersistentProperties)
				{
					if (member.IsReadOnly || member.IsKey || member.IsAutoGenerate || member.MemberType == typeof(byte[]))
						continue;
					// For reference members the referenced class is passed, and Value uses it to
					// load the object by key; other members pass null.
					var match = new FieldMatch(member, null, member.ReferenceType?.ClassType);
					// The first column whose trimmed name equals the caption (current culture) or
					// the member name (ordinal), both ignoring case, is preselected. For example,
					// a column " email " matches a member named Email. When nothing matches, the
					// value stays null for the user to pick.
					match.UploadedColumn = _table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).FirstOrDefault(name =>
						string.Equals(name.Trim(), match.MemberInfoCaption, StringComparison.CurrentCultureIgnoreCase) ||
						string.Equals(name.Trim(), member.Name, StringComparison.OrdinalIgnoreCase));
					_matches.Add(match);
				}
			}

			_grid.DataSource = _matches;
			// Import stays disabled until a kind and a file together yield at least one field.
			_import.Enabled = _matches.Count > 0;
		}

		private void Import()
		{
			// Commits an open combo edit to its match before the matches are read.
			_view.CloseEditor();
			// Only fields with a chosen column are written; the rest keep whatever the new record
			// starts with.
			var used = _matches.Where(m => !string.IsNullOrEmpty(m.UploadedColumn)).ToList();
			if (used.Count == 0)
			{
				Framework.Win.Functions.ShowMessage(Generic.FillAllFields, Text, MessageBoxIcon.Warning);
				return;
			}

			var problems = new List<string>();
			int saved = 0;
			Framework.Win.Functions.ShowWaitForm(this, Generic.ReadingFile);
			// One session holds every row, so the commit or rollback below covers the whole
			// import.
			using var session = XPOHelper.CreateSession();
			try
			{
				for (int i = 0; i < _table.Rows.Count; i++)
				{
					BaseDBItem item = null;
					try
					{
						// Each row gets a new instance of the chosen kind, created in that
						// session.
						item = (BaseDBItem)Activator.CreateInstance(ObjectType, session);
						foreach (var match in used)
							match.MemberInfo.SetValue(item, Value(session, match, _table.Rows[i][match.UploadedColumn]));
						item.Save();
						saved++;
					}
					catch (Exception ex)
					{
						session.RemoveFromSaveList(item); // a row that fails is not saved
						// Rows are counted from 1, so the table's first row is reported as 1.
						problems.Add($"{i + 1}: {ex.GetBaseException().Message}");
					}
				}
			}
			finally
			{
				Framework.Win.Functions.CloseWaitForm();
			}

			// Rows that could not be read are listed; the others are kept only if the user goes on.
			if (problems.Count > 0 && (saved == 0 || XtraMessageBox.Show(this,
				    string.Format(Generic.ImportRowsNotImported, problems.Count) + Environment.NewLine + string.Join(Environment.NewLine, problems.Take(20)) +
				    Environment.NewLine + Environment.NewLine + Generic.ImportRowsNotImportedFinish, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes))
			{
				// Reached when any row failed and either none was saved or the user did not answer
				// Yes. For example, with 10 rows and 3 failing the user is asked first, while 10
				// of 10 failing rolls back without asking. The question lists at most the first 20
				// problems.
				session.RollbackTransaction();
				Framework.Win.Functions.ShowMessage(Generic.ImportNothingSaved, Text, MessageBoxIcon.Information);
				return;
			}

			// Also reached with an empty table: nothing fails, and zero saved rows are reported.
			session.CommitChanges();
			Framework.Win.Functions.ShowMessage(string.Format(Generic.ImportRowsSaved, saved), Text, MessageBoxIcon.Information);
			Close();
		}

		// The previous application's database, named by its connection string: every step whose table it holds runs into
		// the club database, in the batch window.
		private void ImportLegacy()
		{
			string source = XtraInputBox.Show(this, "Σύνδεση (connection string) με τη βάση του παλιού συστήματος", Text, string.Empty);
			if (string.IsNullOrWhiteSpace(source))
				return;
			List<LegacyStep> steps;
			try
			{
				// Any error from GetAvailableSteps is shown and ends the legacy import; only steps
				// reported available are kept.
				steps = LegacyImporter.GetAvailableSteps(source).Where(s => s.IsAvailable).Select(s => s.Step).ToList();
			}
			catch (Exception ex)
			{
				Framework.Win.Functions.ShowMessage(ex.Message, Text, MessageBoxIcon.Warning);
				return;
			}
			// The user confirms against the list of step captions; no steps, or any answer but OK,
			// ends here.
			if (steps.Count == 0 || XtraMessageBox.Show(this, string.Join(Environment.NewLine, steps.Select(s => s.Caption)), Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
				return;

			// Step names are matched ignoring case; the email is null when CustomerUser or its
			// UserId is null.
			var options = new LegacyImportOptions { Steps = new(steps.Select(s => s.Name), StringComparer.OrdinalIgnoreCase), CreatedByEmail = GlobalVariables.CustomerUser?.UserId?.Email };
			// The importer runs on a thread-pool thread with the window's cancellation, progress,
			// log and pause hooks, and writes into the database of the current connection string.
			Framework.Win.Functions.ShowBatchOperations(Text, async (cancellationToken, progressBar, gridLog, userInteraction, pauseToken) =>
				await Task.Run(() => new LegacyImporter(source, GlobalVariables.ConnectionString, options,
					new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken)).Run()), canCancelOperation: true);
			// The form closes once ShowBatchOperations returns.
			Close();
		}

		// A cell as the field's type: a reference by its key, an enum by name or number, the rest converted.
		private static object Value(DBItemSession session, FieldMatch match, object cell)
		{
			// Null, DBNull and blank strings all give null, so an empty cell sets the field to
			// null.
			if (cell == null || cell == DBNull.Value || cell is string text && string.IsNullOrWhiteSpace(text))
				return null;

			// Nullable fields convert to their underlying type, for example int? to int.
			Type type = Nullable.GetUnderlyingType(match.MemberInfo.MemberType) ?? match.MemberInfo.MemberType;
			// A reference cell is read as an integer key, so "42" loads key 42 of the referenced
			// class. A key that is not found throws, and Import records that as the row's problem.
			if (match.ForeignKeyOf != null)
				return session.GetObjectByKey(match.ForeignKeyOf, Convert.ToInt32(cell)) ?? throw new InvalidOperationException($"{match.MemberInfoCaption}: {cell}");
			// Enum text is parsed ignoring case and surrounding spaces; a number maps to the
			// member with that value.
			if (type.IsEnum)
				return cell is string name ? Enum.Parse(type, name.Trim(), true) : Enum.ToObject(type, Convert.ToInt32(cell));
			// Strings are only trimmed.
			if (type == typeof(string))
				return Convert.ToString(cell).Trim();
			// Other types use the current culture, so under a culture with a comma decimal
			// separator "1,5" becomes 1.5.
			return Convert.ChangeType(cell, type, System.Globalization.CultureInfo.CurrentCulture);
		}
	}
}
