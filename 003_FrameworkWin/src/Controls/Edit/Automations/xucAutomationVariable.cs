/*
 * Edits one AutomationVariable. The item constructor wires every editor to a property of the
 * variable with two-way bindings that write on each change. It binds layout-item visibility to the
 * variable's boolean Is* flags, then runs the visibility, operator-list and warning updates once
 * for the starting state. After that, Variable_PropertyChanged re-runs only the updates that
 * depend on the property that changed. Button handlers open folder, file and SQL builder dialogs
 * and write their results back into the variable or a bound editor. The parameterless constructor
 * only prepares the editors and leaves Variable null.
 */
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Data.Mask.Internal;
using DevExpress.DataAccess.Sql;
using DevExpress.Mvvm;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Mask;
using Framework.Automations;
using Framework.Localization;
using Framework.SqlFilters;
using Framework.Win.Controls.Editor;
using Framework.Win.Controls.Editor.ExpressionEditor;
using Framework.Win.Controls.Editor.ScriptEditor;
using Framework.Win.Helpers;
using Framework.Win.Objects;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Messages = Framework.Localization.Messages;

namespace Framework.Win.Controls.Edit.Automations {
	public partial class xucAutomationVariable : xucAutomationBase {
		/// <summary>
		/// Shows non-blocking warnings on teName and ecbType. It is created in the item constructor
		/// before the first check runs and is disposed with the control.
		/// </summary>
		DXErrorProvider _errorProvider;

		/// <summary>
		/// Visible to the designer serializer. It is null until the item constructor assigns it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AutomationVariable Variable { get; set; }
		/// <summary>
		/// Sets up only the editors. Nothing here reads Variable, so this constructor also works
		/// when no item exists.
		/// </summary>
		public xucAutomationVariable(): base() {
			InitializeComponent();
			(teName.Properties.MaskSettings as MaskSettings<MaskType>).Configure<MaskSettings<MaskType>.RegExp>(settings => {
				// The first character must be a letter and the rest letters or digits. For
				// example, "Total2" is accepted, while "2Total" or "my_var" cannot be typed.
				settings.MaskExpression = @"[a-zA-Z][0-9a-zA-Z]*";
				settings.ShowPlaceholders = false;
			});
			// The expression's record type depends on the variable's current Type and parent, so
			// it is worked out each time the editor opens rather than once here.
			eeExpression.Properties.BeforeEditorShow += eeExpression_BeforeEditorShow;
			// Both script editors receive the same global data names and external libraries path.
			var globalData = AutomationScriptEditorHelper.GetGlobalDataNames();
			seScript.CurrentGlobalData = globalData;
			seSqlQuery.CurrentGlobalData = globalData;
			seScript.ExternalLibrariesPath = AutomationHelper.GetExternalLibrariesPath();
			seSqlQuery.ExternalLibrariesPath = AutomationHelper.GetExternalLibrariesPath();
		}
		/// <summary>
		/// Chains to this() first so every editor exists before Variable is used.
		/// </summary>
		public xucAutomationVariable(AutomationVariable item) : this() {
			Variable = item;
			AutomationScriptEditorHelper.SetupScriptEditor(seScript, Variable.GetVariables(), Variable);
			AutomationScriptEditorHelper.SetupSqlEditor(seSqlQuery, Variable.GetVariables());
			// Rebuilds the SQL editor's variable list whenever it gains focus, so variables added
			// or renamed after construction are offered.
			seSqlQuery.Enter += (s, e) => {
				AutomationScriptEditorHelper.SetupSqlEditor(seSqlQuery, Variable.GetVariables());
			};
			// prepare
			InitializeLookupEdits();
			// Lookups are filled before binding, so the combo boxes already have their enum types
			// and items when the binding pushes the variable's current values into them.
			InitializeBindings();
			// Called for its place in the setup order only. It reads Variable and changes nothing.
			ApplyLocalization();
			// asterisk marks for mandatory fields
			AutomationUIHelp.ApplyLayoutHelp(layoutControl1, "Variable");
			// Marks the name field as required in the layout.
			AutomationUIHelp.MarkRequired(lciName);
			// hide spin float point, not used
			seValueNumber.Properties.IsFloatValue = false;
			// Must exist before the checks at the end of the constructor, which call SetError on
			// it.
			_errorProvider = new DXErrorProvider(this);
			// The subscription lives on the variable, which can outlive this control. The Disposed
			// handler removes it and releases the error provider.
			Variable.PropertyChanged += Variable_PropertyChanged;
			Disposed += (s, e) => {
				Variable.PropertyChanged -= Variable_PropertyChanged;
				_errorProvider.Dispose();
			};
			// A variable with no Type gets the first type the combo offers. If the combo has no
			// items, FirstOrDefault yields the enum's default value.
			if (!Variable.Type.HasValue) {
				Variable.Type = ecbType.Properties.Items.Cast<AutomationInputType>().FirstOrDefault();
			}
			// The handler reacts only to changes, so the starting layout and warnings are computed
			// explicitly here.
			UpdateValueTypeVisibility();
			UpdateOperatorVisibility();
			CheckDuplicateName();
			CheckUserInputNotAsked();
		}

		public void ApplyLocalization() {
			var _ = Variable;
		}
		void InitializeBindings() {
			// formattingEnabled is true, and OnPropertyChanged writes each edit into the variable
			// at once instead of waiting for validation.
			ceEnabled.DataBindings.Add(new Binding("Checked", Variable, nameof(AutomationVariable.Enabled), true, DataSourceUpdateMode.OnPropertyChanged));
			teName.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.Name), true, DataSourceUpdateMode.OnPropertyChanged));
			teDescription.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.Description), true, DataSourceUpdateMode.OnPropertyChanged));
			ecbType.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.Type), true, DataSourceUpdateMode.OnPropertyChanged));
			ecbValueType.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.ValueType), true, DataSourceUpdateMode.OnPropertyChanged));
			eeExpression.DataBindings.Add(new Binding("Text", Variable, nameof(AutomationVariable.Expression), true, DataSourceUpdateMode.OnPropertyChanged));
			seScript.DataBindings.Add(new Binding("ScriptText", Variable, nameof(AutomationVariable.Script), true, DataSourceUpdateMode.OnPropertyChanged));
			seSqlQuery.DataBindings.Add(new Binding("ScriptText", Variable, nameof(AutomationVariable.SqlQuery), true, DataSourceUpdateMode.OnPropertyChanged));
			beSql.DataBindings.Add(new Binding("Text", Variable, nameof(AutomationVariable.Sql), true, DataSourceUpdateMode.OnPropertyChanged));
			lueEnumType.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.EnumType), true, DataSourceUpdateMode.OnPropertyChanged));
			lueActionIndex.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.ActionGuid), true, DataSourceUpdateMode.OnPropertyChanged));
			teValueString.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.ValueString), true, DataSourceUpdateMode.OnPropertyChanged));
			seValueNumber.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.ValueNumber), true, DataSourceUpdateMode.OnPropertyChanged));
			deValueDateTime.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.ValueDateTime), true, DataSourceUpdateMode.OnPropertyChanged));
			ceValueBoolean.DataBindings.Add(new Binding("Checked", Variable, nameof(AutomationVariable.ValueBoolean), true, DataSourceUpdateMode.OnPropertyChanged));
			// beFilename and teValueString both write the same ValueString property.
			beFilename.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.ValueString), true, DataSourceUpdateMode.OnPropertyChanged));
			ceMandatory.DataBindings.Add(new Binding("Checked", Variable, nameof(AutomationVariable.Mandatory), true, DataSourceUpdateMode.OnPropertyChanged));
			ceMultiSelect.DataBindings.Add(new Binding("Checked", Variable, nameof(AutomationVariable.MultiSelect), true, DataSourceUpdateMode.OnPropertyChanged));
			ceIsVisible.DataBindings.Add(new Binding("Checked", Variable, nameof(AutomationVariable.IsVisible), true, DataSourceUpdateMode.OnPropertyChanged));
			ceIsDynamic.DataBindings.Add(new Binding("Checked", Variable, nameof(AutomationVariable.IsDynamic), true, DataSourceUpdateMode.OnPropertyChanged));
			ecbDefaultOperator.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.DefaultOperator), true, DataSourceUpdateMode.OnPropertyChanged));
			ccbAllowedOperators.DataBindings.Add(new Binding("EditValue", Variable, nameof(AutomationVariable.AllowedOperators), true, DataSourceUpdateMode.OnPropertyChanged));
			eeDefaultValue.DataBindings.Add(new Binding("Text", Variable, nameof(AutomationVariable.DefaultValueExpression), true, DataSourceUpdateMode.OnPropertyChanged));
			eeDefaultValueTo.DataBindings.Add(new Binding("Text", Variable, nameof(AutomationVariable.DefaultValueExpressionTo), true, DataSourceUpdateMode.OnPropertyChanged));
			// These three bind by string property names to the AutomationUserFile object held at
			// bind time. A rename on that type is not caught by the compiler.
			ecbFileDialogType.DataBindings.Add(new Binding("EditValue", Variable.AutomationUserFile, "Type", true, DataSourceUpdateMode.OnPropertyChanged));
			beFileDialogInitialPath.DataBindings.Add(new Binding("EditValue", Variable.AutomationUserFile, "InitialPath", true, DataSourceUpdateMode.OnPropertyChanged));
			teFileDialogExtensionFilter.DataBindings.Add(new Binding("EditValue", Variable.AutomationUserFile, "ExtensionFilter", true, DataSourceUpdateMode.OnPropertyChanged));
			// From here on, layout items appear or disappear according to the variable's boolean
			// Is* properties rather than through code in this class.
			lciValueString.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsDirectString), true, DataSourceUpdateMode.OnPropertyChanged));
			lciValueNumber.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsDirectNumber), true, DataSourceUpdateMode.OnPropertyChanged));
			lciValueDateTime.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsDirectDateTime), true, DataSourceUpdateMode.OnPropertyChanged));
			lciValueBoolean.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsDirectBoolean), true, DataSourceUpdateMode.OnPropertyChanged));
			lciMandatory.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsUserInput), true, DataSourceUpdateMode.OnPropertyChanged));
			lciMultiSelect.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsUserSelect), true, DataSourceUpdateMode.OnPropertyChanged));
			lciFilename.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsDirectFile), true, DataSourceUpdateMode.OnPropertyChanged));
			lciExpression.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsExpression), true, DataSourceUpdateMode.OnPropertyChanged));
			lciScript.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsScript), true, DataSourceUpdateMode.OnPropertyChanged));
			lciSqlQuery.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsSqlQuery), true, DataSourceUpdateMode.OnPropertyChanged));
			lciActionIndex.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsActionResult), true, DataSourceUpdateMode.OnPropertyChanged));
			lciFileDialogType.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsFileDialog), true, DataSourceUpdateMode.OnPropertyChanged));
			lciFileDialogInitialPath.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsFileDialog), true, DataSourceUpdateMode.OnPropertyChanged));
			lciFileDialogExtensionFilter.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Variable, nameof(AutomationVariable.IsFileDialog), true, DataSourceUpdateMode.OnPropertyChanged));
		}

		/// <summary>
		/// One change can trigger several updates. For example, a new Type refreshes value-type
		/// visibility and the user-input warning, but not the operator list.
		/// </summary>
		private void Variable_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Skips all work once the control is disposed.
			if(IsDisposed) {
				return;
			}
			if(e.PropertyName == nameof(AutomationVariable.Type) || e.PropertyName == nameof(AutomationVariable.ValueType)) {
				UpdateValueTypeVisibility();
			}
			if(e.PropertyName == nameof(AutomationVariable.Type)) {
				CheckUserInputNotAsked();
			}
			if(e.PropertyName == nameof(AutomationVariable.ValueType) || e.PropertyName == nameof(AutomationVariable.MultiSelect)) {
				// The compatible operators depend on both ValueType and MultiSelect.
				FillOperatorItems();
			}
			if(e.PropertyName == nameof(AutomationVariable.IsDynamic) || e.PropertyName == nameof(AutomationVariable.DefaultOperator)) {
				UpdateOperatorVisibility();
			}
			if(e.PropertyName == nameof(AutomationVariable.Name)) {
				CheckDuplicateName();
			}
		}

		void UpdateValueTypeVisibility() {
			// Worked example: a user-input select variable shows the value type, the SQL button
			// and the user-input group, and hides the value group. The value group is shown only
			// when the variable is neither user input nor a value.
			var show = Variable.IsUserInput || Variable.IsValue || Variable.Type == AutomationInputType.VariableSelect|| Variable.Type == AutomationInputType.InputMultipleVariables;
			lciValueType.Visibility = ToLayoutVisibility(show);
			lciSql.Visibility = ToLayoutVisibility(Variable.IsUserInput && Variable.IsSelect);
			lciEnum.Visibility = ToLayoutVisibility(Variable.IsUserInput && Variable.IsEnumSelect);
			lcgValue.Visibility = ToLayoutVisibility(!Variable.IsUserInput && !Variable.IsValue);
			lcgUserInput.Visibility = ToLayoutVisibility(Variable.IsUserInput);
		}

		void FillOperatorItems() {
			// Rebuilds the checked list from the operators compatible with the variable. Each
			// operator's string serves as both the item's value and its description.
			var items = Variable.GetCompatibleOperators();
			ccbAllowedOperators.Properties.Items.BeginUpdate();
			try {
				ccbAllowedOperators.Properties.Items.Clear();
				items.ForEach(op => {
					ccbAllowedOperators.Properties.Items.Add(op.ToString(), op.ToString());
				});
			} finally {
				// EndUpdate sits in finally, so the list is not left in update mode if adding an
				// item throws.
				ccbAllowedOperators.Properties.Items.EndUpdate();
			}
			// Clearing the items dropped the checks, so the variable's AllowedOperators are
			// re-applied to the rebuilt list.
			ccbAllowedOperators.SetEditValue(Variable.AllowedOperators);
		}

		void UpdateOperatorVisibility() {
			// Allowed operators can be edited only for dynamic variables. The second default value
			// is shown when the variable is dynamic or when the default operator is BETWEEN.
			lciAllowedOperators.Enabled = Variable.IsDynamic;
			lciDefaultValueTo.Visibility = ToLayoutVisibility(Variable.IsDynamic || Variable.DefaultOperator == ConditionalOperator.BETWEEN);
		}

		static DevExpress.XtraLayout.Utils.LayoutVisibility ToLayoutVisibility(bool visible) {
			// Never hides the layout item completely instead of leaving an empty slot.
			return visible ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
		}

		void CheckDuplicateName() {
			// The comparison ignores case and skips this variable by reference, so "Total" and
			// "total" on two variables warn. An empty name or a null Parent never warns, and an
			// empty message clears the warning.
			var name = Variable.Name;
			var duplicate = !string.IsNullOrEmpty(name) && Variable.Parent != null &&
				Variable.GetVariables().Any(v => !ReferenceEquals(v, Variable) && string.Equals(v.Name, name, System.StringComparison.OrdinalIgnoreCase));
			_errorProvider.SetError(teName, duplicate ? AutomationUIStrings.Variable_DuplicateName : string.Empty, ErrorType.Warning);
		}

		void CheckUserInputNotAsked() {
			// Warns when a user-input variable belongs to an automation whose placement is
			// PostForm or Popup. Any other parent or placement clears the warning.
			var show = Variable.IsUserInput && Variable.Parent is Automation a && (a.Placement == AutomationPlacement.PostForm || a.Placement == AutomationPlacement.Popup);
			_errorProvider.SetError(ecbType, show?AutomationUIStrings.Variable_UserInputNotAsked: string.Empty, ErrorType.Warning);
		}

		void InitializeLookupEdits() {
			// The Type combo's items depend on the variable, so the helper receives it.
			AutomationUIHelper.InitializeAutomationInputTypeComboBox(ecbType, Variable);
			ecbValueType.Properties.EnumType = typeof(AutomationVariableValueType);
			// Integer is another name of Number, the value type the run reads.
			ecbValueType.Properties.EnumList = Enum.GetValues(typeof(AutomationVariableValueType)).Cast<Enum>().Where(t => t is not AutomationVariableValueType.Integer).ToList();
			ecbDefaultOperator.Properties.EnumType = typeof(ConditionalOperator);
			var variables = GlobalVariables.GetParameterInfos();
			// When no parameter infos are returned, both default-value editors keep their current
			// variable lists.
			if(variables != null) { //design time
				eeDefaultValue.Properties.Variables = variables;
				eeDefaultValueTo.Properties.Variables = variables;
			}
			// Fills the operator list for the starting state. Later fills come from the
			// PropertyChanged handler.
			FillOperatorItems();
			ecbFileDialogType.Properties.EnumType = typeof(FileDialogType);
			AutomationUIHelper.InitializeTypeRepositoryItemLookupEdit(lueEnumType.Properties, false, false, true, false);
			// Action-result lookups list the actions available to this variable.
			AutomationUIHelper.InitializeActionIndexLookupEdit(lueActionIndex, Variable.GetActions());
		}

		void beFileDialogInitialPath_ButtonClick(object sender, ButtonPressedEventArgs e) {
			var dlg = new XtraFolderBrowserDialog();
			// A cancelled dialog leaves the path unchanged. Setting Text reaches InitialPath
			// through the binding.
			if(dlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return;
			}
			beFileDialogInitialPath.Text = dlg.SelectedPath;
		}

		void eeExpression_BeforeEditorShow(object sender, System.EventArgs e) {
			// Property variables take their record from the parent. An Automation parent supplies
			// its source type and source properties, and an action parent supplies its source type
			// and record properties. ActionResultSelect variables on an action use the result
			// type, with columns read from that type when ResultCreate or IsWebRequest is set, and
			// otherwise the action's record properties. Any other Type keeps the record set by the
			// previous opening.
			var parent = Variable.Parent;
			if(Variable.Type == AutomationInputType.Property) {
				if(parent is Automation a) {
					SetExpressionRecord(parent.SourceType, a.SourceProperties);
				}else if(parent is AutomationAction aa) {
					SetExpressionRecord(aa.SourceType, aa.GetRecordProperties());
				}
			}
			else if(Variable.Type == AutomationInputType.ActionResultSelect) {
				// use record to get the data by the name as a column
				if(parent is AutomationAction aa) {
					// if the result will create a new value on this source target, we can use the properties
					SetExpressionRecord(aa.ResultType, aa.ResultCreate || aa.IsWebRequest
						? AutomationHelper.GetObjectProperties(aa.ResultType)
						: aa.GetRecordProperties());
				}
			}
			eeExpression.Properties.IncludeNonPersistentProperties = true; // calculated fields can be used as reference
			// The variable list is refreshed on every opening, so newly added variables can be
			// referenced.
			eeExpression.Properties.Variables = Variable.GetVariablesAsParameterInfos();
		}
		void SetExpressionRecord(System.Type objectType, List<ObjectProperty> columns) {
			// Column-record types are edited as a string-to-object dictionary with an explicit
			// column list. Other types use the real type and clear the column list.
			if(AutomationHelper.IsColumnRecordType(objectType)) {
				eeExpression.Properties.ObjectType = typeof(IDictionary<string, object>);
				eeExpression.Properties.Columns = columns;
			}
			else {
				eeExpression.Properties.ObjectType = objectType;
				eeExpression.Properties.Columns = null;
			}
		}

		void beSql_ButtonClick(object sender, ButtonPressedEventArgs e) {
			SqlQueryBuilder dlg;
			// With no saved SQL, the builder starts from a new custom query with empty text.
			// Otherwise it opens the saved SQL.
			if(string.IsNullOrEmpty(Variable.Sql)) {
				dlg = new SqlQueryBuilder(null, new CustomSqlQuery("newCustomQuery", ""));
			}else {
				dlg = new SqlQueryBuilder(Variable.Sql, null);
			}
			var result =dlg.Show();
			// A null result leaves Variable.Sql unchanged. A non-null result is written to the
			// variable, and beSql shows it through its binding.
			if(result == null) {
				return;
			}
			Variable.Sql = result;
		}

		void beFilename_ButtonClick(object sender, ButtonPressedEventArgs e) {
			var dlg = new XtraOpenFileDialog();
			dlg.InitialDirectory = GlobalVariables.SettingsPath;
			if(dlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return;
			}
			// Files are stored relative to SettingsPath. For example, with SettingsPath
			// C:\App\Settings, choosing C:\App\Settings\in\a.csv stores "in\a.csv". A file outside
			// that folder stays a rooted path, so a warning is shown and nothing is stored.
			var selectedFile = dlg.FileName.Replace(GlobalVariables.SettingsPath + @"\", "");
			if(System.IO.Path.IsPathRooted(selectedFile)){
				XtraMessageBox.Show(this, AutomationUIStrings.Variable_FileOutsideSettingsFolder, Messages.Automation.Warning, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return;
			}
			beFilename.Text = selectedFile;
		}
	}
}
