/*
 * Edits one AutomationAction in a DevExpress layout form. The constructor fills the lookup
 * sources, then binds the editors two-way to Action and to Action.Source, and ties layout-item
 * visibility to their boolean flags so only the sections for the chosen action type and source
 * type show. Property-change events from Action and Source keep the operation group's visibility
 * and the source-type label current, and both subscriptions are removed when the control is
 * disposed. User edits in the command and sub-automation lookups may create variables named after
 * parameters or inputs, raise ItemsAdded, and flag self-calls or result-type mismatches in the
 * error provider.
 */
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using DevExpress.Xpo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraReports.UI;
using Framework.Automations;
using Framework.Localization;
using Framework.Win.Helpers;
using Framework.Win.Objects;
using Messages = Framework.Localization.Messages;

namespace Framework.Win.Controls.Edit.Automations
{
	public partial class xucAutomationAction : Controls.Edit.Automations.xucAutomationBase
	{
		#region Constructor

		/// <summary>
		/// The action being edited, set once by the item constructor; every binding, lookup source
		/// and handler below reads it, so the parameterless constructor leaves the control unusable
		/// for editing.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public AutomationAction Action { get; set; }

		public xucAutomationAction()
		{
			InitializeComponent();

			// Both expression editors share one handler that fills their variables and object type
			// from Action just before the editor opens, so the choices shown always match the
			// current source type.
			eeFindById.Properties.BeforeEditorShow += new EventHandler(ee_BeforeEditorShow);
		    eeExternalLink.Properties.BeforeEditorShow += ee_BeforeEditorShow;
		}

		public xucAutomationAction(AutomationAction item) : this()
		{
			Action = item;

			// Lookup data sources are filled before the bindings are added, so bound values such
			// as Command or VariableGuid can be matched to a row and shown as text as soon as they
			// arrive.
			InitializeLookupEdits();

			InitializeBindings();
            LoadApplyAt();
			InitializeGridControl();

			ApplyLocalization();

			AutomationUIHelp.ApplyLayoutHelp(layoutControl1, "Action");

			// lcgOperation is not data-bound, because its visibility depends on six flags at once;
			// it is set here and then recomputed on each AutomationActionType change.
			UpdateOperationVisibility();
			Action.PropertyChanged += Action_PropertyChanged;
			// Action may outlive this control, so the handler is removed on dispose; otherwise
			// Action would keep a reference to the disposed control and call into it.
			this.Disposed += (s, e) => Action.PropertyChanged -= Action_PropertyChanged;

            UpdateSourceTypeLabel();
            UpdateResultCreateCaption();
            ceResultCreate.CheckedChanged += (s, e) => UpdateResultCreateCaption();
            if (Action.Source != null)
            {
                Action.Source.PropertyChanged += Source_PropertyChanged;
                this.Disposed += (s, e) => Action.Source.PropertyChanged -= Source_PropertyChanged;
            }
            // The label update is queued with BeginInvoke rather than run inline, so it runs after
            // the current edit event finishes and the bound VariableGuid has been written to
            // Source.
            lueVariable.EditValueChanged += (s, e) => BeginInvoke(new System.Windows.Forms.MethodInvoker(UpdateSourceTypeLabel));

			if (Action.IsAutomation)
			{
				// Flags an existing self-reference when an action is loaded, since
				// lueAutomation_EditValueChanged only reacts to user edits.
				CheckSelfCall(Action.Automation);
			}

			// The script editor receives the action's variables and the action itself; the
			// external library path is set afterwards as a separate property.
			AutomationScriptEditorHelper.SetupScriptEditor(seScript, Action.GetVariables(), Action);
			seScript.ExternalLibrariesPath = AutomationHelper.GetExternalLibrariesPath();
		}

		private void Action_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only a change of action type can change which operation editors are needed; the
			// IsDisposed check skips layout work for a control that has already been torn down.
			if (!IsDisposed && e.PropertyName == nameof(AutomationAction.AutomationActionType))
				UpdateOperationVisibility();
		}

		private void UpdateResultCreateCaption()
		{
            if (IsDisposed) return;
			var caption = ceResultCreate.Checked
				? AutomationUIStrings.Action_ResultCreate_On
				: AutomationUIStrings.Action_ResultCreate_Off;
			// An empty localized string leaves the caption loaded from resources in place rather
			// than blanking the check box.
			if (!string.IsNullOrEmpty(caption))
				ceResultCreate.Properties.Caption = caption;
		}

		private void Source_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (IsDisposed) return;
            // These four properties are the only inputs UpdateSourceTypeLabel reads from Source,
            // so other property changes are ignored.
            if (e.PropertyName == nameof(AutomationSource.SourceType) ||
                e.PropertyName == nameof(AutomationSource.ApplyAt) ||
                e.PropertyName == nameof(AutomationSource.ActionGuid) ||
                e.PropertyName == nameof(AutomationSource.VariableGuid))
                UpdateSourceTypeLabel();
		}

        /// <summary>
        /// Shows "→ " plus the translated Action.SourceType next to the source combo. For Action
        /// and ActionFromParent sources the type is shown only when ActionGuid is set and matches
        /// an action from GetActions. For example, a guid of a deleted action leaves the label
        /// blank. Any exception, or an unlisted source type, also gives a blank label.
        /// </summary>
        private void UpdateSourceTypeLabel()
        {
            if (IsDisposed || Action?.Source == null) return;
            string typeText = string.Empty;
            try
            {
                var source = Action.Source;
                switch (source.SourceType)
                {
                    case AutomationInputType.Object:
                        typeText = AutomationHelper.GetTypeTranslation(Action.SourceType);
                        break;
                    case AutomationInputType.Action:
                    case AutomationInputType.ActionFromParent:
                        if (source.ActionGuid != Guid.Empty)
                        {
                            var actions = source.GetActions();
                            if (actions != null && actions.Any(a => a.Guid == source.ActionGuid))
                                typeText = AutomationHelper.GetTypeTranslation(Action.SourceType);
                        }
                        break;
                    case AutomationInputType.Variable:
                        typeText = AutomationHelper.GetTypeTranslation(Action.SourceType);
                        break;
                }
            }
            catch
            {
                typeText = string.Empty;
            }

            // A single space rather than an empty string is written so the label item keeps a text
            // to measure when no type is known.
            sliSourceType.Text = string.IsNullOrEmpty(typeText) ? " " : "→ " + typeText;
        }

		private void UpdateOperationVisibility()
		{
			var hasOperation = Action.IsCommand || Action.IsAutomation || Action.IsExternalLink || Action.IsScript || Action.IsFindById || Action.IsWebRequest;
			lcgOperation.Visibility = hasOperation ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
		}
		#endregion

		#region Methods

		public void ApplyLocalization()
		{
			var action = Action;
		}

		private void InitializeGridControl()
		{
		}

		private void InitializeBindings()
		{
			// Every binding uses formatting and OnPropertyChanged, so each edit is written to
			// Action at once; this is what drives the property-change handlers and the visibility
			// bindings while the user types.
			ceEnabled.DataBindings.Add(new System.Windows.Forms.Binding("Checked", Action, "Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			// The control's own Text follows Action.DisplayText, so any container that shows this
			// control's text stays in step with the action.
			DataBindings.Add(new System.Windows.Forms.Binding("Text", Action, "DisplayText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			seIndex.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action, "Index", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			teName.DataBindings.Add(new System.Windows.Forms.Binding("Text", Action, "Name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			ecbAutomationActionType.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action, "AutomationActionType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lueCommand.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action, "Command", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			seScript.DataBindings.Add(new System.Windows.Forms.Binding("ScriptText", Action, "Script", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			ceResultCreate.DataBindings.Add(new System.Windows.Forms.Binding("Checked", Action, "ResultCreate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			// ceResultCreate has two bindings: Checked stores ResultCreate, and Enabled follows
			// ResultCanBeSource, so the option can only be switched where the action allows it.
			ceResultCreate.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", Action, "ResultCanBeSource", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lueResult.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action, "ResultType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            ceOpenEditForm.DataBindings.Add(new System.Windows.Forms.Binding("Checked", Action, "OpenEditForm", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lueAutomation.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action, "Automation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			eeFindById.DataBindings.Add(nameof(Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit.EditValue), Action, nameof(AutomationAction.FindById), true,
				System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
			ceCommitChanges.DataBindings.Add(new System.Windows.Forms.Binding("Checked", Action, "CommitChanges", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

			lueWebRequestVariableGuid.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action, "WebRequestVariableGuid", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			webRequestEdit.DataBindings.Add(new System.Windows.Forms.Binding("Headers", Action, "WebRequestHeaders", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

			lueDatasetTable.DataBindings.Add("Text", Action, "DatasetTable", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
			beDatasetSampleFilename.DataBindings.Add("EditValue", Action, "DatasetSampleFilename", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

			eeExternalLink.DataBindings.Add(nameof(Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit.EditValue), Action, nameof(AutomationAction.ExternalLink), true,
				System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
			// The source editors bind to Action.Source, not Action; a null Source would make these
			// bindings fail.
			ecbSourceType.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action.Source, "SourceType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lueApplyAt.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action.Source, "ApplyAt", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			ceErrorOnNullList.DataBindings.Add(new System.Windows.Forms.Binding("Checked", Action.Source, "ErrorOnNullList", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			beExpression.DataBindings.Add(new System.Windows.Forms.Binding("Text", Action.Source, "Expression", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lueActionIndex.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action.Source, "ActionGuid", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

			lueVariable.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", Action.Source, "VariableGuid", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

			// layout control item's visibility binding
			lciApplyAt.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action.Source, nameof(AutomationSource.IsAutomationSourceOrActionResultOrActionSource), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciErrorOnNullList.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action.Source, nameof(AutomationSource.IsAutomationSourceOrActionResultOrActionSource), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciExpression.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action.Source, nameof(AutomationSource.IsExpression), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciActionIndex.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action.Source, nameof(AutomationSource.IsActionResult), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciVariable.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action.Source, nameof(AutomationSource.IsVariable), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciCommand.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.IsCommand), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciScript.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.IsScript), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciAutomation.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.IsAutomation), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciFindById.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.IsFindById), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            
			lcgWebRequestParameters.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.IsWebRequest), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

			lciExternalLink.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.IsExternalLink), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciResultCreate.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.IsValueAssignment), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			lciOpenEditForm.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.IsValueAssignment), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			// The result type picker appears only while ResultCreate is true, which makes it
			// depend on the check box bound at 1083.
			lciResult.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Action, nameof(AutomationAction.ResultCreate), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
		}

		private void InitializeLookupEdits()
		{

			// Sets up lueResult as a type picker through the shared helper; its value is bound to
			// Action.ResultType.
			AutomationUIHelper.InitializeTypeRepositoryItemLookupEdit(lueResult.Properties, false, false, false, true);

			ecbAutomationActionType.Properties.EnumType = typeof(AutomationActionType);

			// Gives an initial command list; lueCommand_QueryPopUp fills it again whenever the
			// popup opens, so the list follows the current source type.
			FillCommands();

			var automationFiles = AutomationStore.GetFiles();

			lueAutomation.Properties.View.Columns.Clear();
			lueAutomation.Properties.View.Columns.AddVisible(nameof(AutomationFileInfo.FileName));
			lueAutomation.Properties.View.Columns.AddVisible(nameof(AutomationFileInfo.Description));
			lueAutomation.Properties.View.OptionsView.ShowColumnHeaders = false;
			// The value stored in Action.Automation is SubFolderFileFullName, set in the designer,
			// while FileName is displayed; CheckSelfCall and AutomationStore.Load both receive
			// that stored value.
			lueAutomation.Properties.DataSource = automationFiles;

			AutomationUIHelper.InitializeAutomationInputTypeComboBox(ecbSourceType, Action.Source);
			AutomationUIHelper.InitializeActionIndexLookupEdit(lueActionIndex, Action.GetActions().ToList());

			// Commands come back as key/value pairs: Key is the text shown and Value becomes
			// EditValue, which lueCommand_EditValueChanged expects to be a MethodInfo.
			lueCommand.Properties.DisplayMember = "Key";
			lueCommand.Properties.ValueMember = "Value";
			lueCommand.Properties.View.Columns.Clear();
			lueCommand.Properties.View.Columns.AddVisible("Key");
			lueCommand.Properties.View.OptionsView.ShowColumnHeaders = false;

			var variablesDataSource = Action.GetVariables();
			AutomationUIHelper.InitializeVariableLookupEdit(lueVariable, variablesDataSource);
			// Both variable pickers share one data source, so they offer the same variables.
			AutomationUIHelper.InitializeVariableLookupEdit(lueWebRequestVariableGuid, variablesDataSource);
			// If DatasetSource or its Tables is null, the table list becomes null and the picker
			// shows no rows.
			lueDatasetTable.Properties.DataSource = Action.DatasetSource?.Tables?.Cast<System.Data.DataTable>().Select(t => t.TableName).ToList();
		}

		private void LoadApplyAt()
		{
            // Only list-valued properties of the source are offered, by name; this runs again on
            // each popup so that the list follows changes to the source.
            lueApplyAt.Properties.DataSource = Action.Source.Properties.Where(p => p.IsList).Select(p => p.Name).ToList();
		}

		private void gvValueAssignments_EditFormPrepared(object sender, DevExpress.XtraGrid.Views.Grid.EditFormPreparedEventArgs e)
		{

		}
        #endregion

        #region Command events
        private void lueCommand_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FillCommands();
        }

		private void FillCommands()
		{
			// With no source type there is no command list; the old DataSource, if any, stays in
			// place.
			if (Action.SourceType == null)
				return;

			lueCommand.Properties.DataSource = AutomationHelper.GetAutomationCommands(Action.SourceType);
		}

		private void lueCommand_EditValueChanged(object sender, EventArgs e)
		{
			// Only user edits are handled; values set by the binding while an action loads return
			// here, so opening an existing action never creates variables.
			if (!(e is DevExpress.XtraEditors.Controls.ChangingEventArgs args) || !args.ModifiedByUser)
			{
				return;
			}

			if (lueCommand.EditValue is not System.Reflection.MethodInfo selectedMethodInfo)
				return;

			CreateCommandParameters(selectedMethodInfo);
		}

		/// <summary>
		/// Walks the selected command method's parameters and, for each one that is not a Session
		/// or a Session subclass, takes the name at the same position in the attribute's
		/// ParameterNames. For example, Run(Session s, int count) with ParameterNames {"s","count"}
		/// skips s and checks "count". A name already in Action.Variables is skipped; otherwise an
		/// AutomationVariable is constructed with Action passed in.
		/// </summary>
		private void CreateCommandParameters(System.Reflection.MethodInfo methodInfo)
		{
			if (Action.AutomationActionType != AutomationActionType.Command)
				return;

			var methodAutomationAttribute = methodInfo.GetCustomAttribute<AutomationCommandAttribute>();
			if (methodAutomationAttribute == null)
				return;

			bool added = false;
			var parameters = methodInfo.GetParameters().ToList();
			parameters.ForEach(parameter =>
			{
				if (parameter.ParameterType.Equals(typeof(Session)) || parameter.ParameterType.IsSubclassOf(typeof(Session)))
					return;
				// ParameterNames is indexed by the method's parameter position, Session parameters
				// included, so it must hold at least as many entries as the method has parameters.
				var variableName = methodAutomationAttribute.ParameterNames[parameters.IndexOf(parameter)];
				if (Action.Variables.FirstOrDefault(v => v.Name == variableName) != null)
					return;
				var automationVariable = new AutomationVariable(Action)
				{
					Name = methodAutomationAttribute.ParameterNames[parameters.IndexOf(parameter)]
				};
				added = true;
			});
			// ItemsAdded is raised at most once per call, and only when at least one new name was
			// found.
			if (added)
				ItemsAdded?.Invoke(this, EventArgs.Empty);
		}
		#endregion

		private void lueApplyAt_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
		{
            LoadApplyAt();
        }

		private void ee_BeforeEditorShow(object sender, EventArgs e)
		{
			// The sender is the editor's repository item, whose Properties this handler was
			// attached to in the constructor.
			if (!(sender is Controls.Editor.ExpressionEditor.RepositoryItemExpressionEdit ee))
				return;
			ee.Variables = Action.GetVariablesAsParameterInfos();
			Type type = Action.SourceType;
			// Variables are refreshed even when the source type is unknown; ObjectType and Columns
			// then keep their earlier values.
			if (type == null)
				return;
			// For column-record types the editor works against a string-to-object dictionary, and
			// the record's own properties are supplied as columns, since the record type's members
			// do not list the fields.
			if (AutomationHelper.IsColumnRecordType(type))
			{
				type = typeof(System.Collections.Generic.IDictionary<string, object>);
				ee.Columns = Action.GetRecordProperties();
			}
			else
			{
				ee.Columns = null;
			}
			ee.IncludeNonPersistentProperties = true;
			ee.ObjectType = type;
		}

		private void beDatasetSampleFilename_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// The Ellipsis button picks a file and the Plus button opens a preview; other buttons
			// do nothing.
			if (e.Button.Kind == ButtonPredefines.Ellipsis)
			{
				var filename = AutomationUIHelper.SelectDatasetSampleFile(this);
				if (string.IsNullOrEmpty(filename))
					return;
				// The text is set first so the binding writes DatasetSampleFilename before the
				// table names are read from Action.DatasetSource.
				beDatasetSampleFilename.Text = filename;
				lueDatasetTable.Properties.DataSource = Action.DatasetSource?.Tables.Cast<System.Data.DataTable>().Select(t => t.TableName).ToList();
			}
			else if (e.Button.Kind == ButtonPredefines.Plus)
			{
				AutomationUIHelper.DatasetPreview(this, Action);
			}
		}

		#region Events

		public event EventHandler ItemsAdded;

		#endregion

		private void lueAutomation_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// Only the Glyph button, the second button defined in the designer, copies inputs; the
			// drop-down button is left to the editor.
			if (e.Button.Kind != ButtonPredefines.Glyph)
				return;
			var selectedAutomation = lueAutomation.EditValue?.ToString();
			if (string.IsNullOrEmpty(selectedAutomation))
				return;
			var subAutomation = AutomationStore.Load(selectedAutomation);
			if (subAutomation == null)
				return;
			bool added = false;
			// Each Automation-type input of the sub-automation gets a matching variable by name on
			// this action, unless one with that name exists; as in CreateCommandParameters,
			// ItemsAdded is raised once if any were new.
			subAutomation.Variables.Where(v => v.Type == AutomationInputType.Automation)
				.ToList()
				.ForEach(variable =>
				{
					if (Action.Variables.FirstOrDefault(v => v.Name == variable.Name) != null)
						return;
					var automationVariable = new AutomationVariable(Action)
					{
						Name = variable.Name
					};
					added = true;
				});
			if (added)
				ItemsAdded?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns true and sets a critical error on lueAutomation when the file-name part of the
		/// selected value equals this action's own automation file name, ignoring case. For
		/// example, "Folder\Import" against "Import" is a self-call. An empty value on either side
		/// never matches. This method does not clear the error; lueAutomation_EditValueChanged does
		/// before calling it.
		/// </summary>
		private bool CheckSelfCall(string selectedAutomation)
		{
			string selfFileName = Action.GetAutomation()?.FullFilename;
			bool isSelfCall = !string.IsNullOrEmpty(selectedAutomation)
				&& !string.IsNullOrEmpty(selfFileName)
				&& string.Equals(Path.GetFileName(selectedAutomation), selfFileName, StringComparison.OrdinalIgnoreCase);

			if (isSelfCall)
			{
				dxErrorProvider.SetError(lueAutomation, AutomationUIStrings.Action_SelfCall, ErrorType.Critical);
			}

			return isSelfCall;
		}

		private void lueAutomation_EditValueChanged(object sender, EventArgs e)
		{
			if (!(e is DevExpress.XtraEditors.Controls.ChangingEventArgs changingArgs) || !changingArgs.ModifiedByUser)
			{
				return;
			}

			// The previous error is cleared first, so a new selection starts unflagged and the
			// checks below set any error again.
			dxErrorProvider.SetError(lueAutomation, string.Empty);
			var selectedAutomation = changingArgs.NewValue?.ToString();
			if (string.IsNullOrEmpty(selectedAutomation))
				return;
			// A self-call stops here, so the sub-automation is not loaded and no type check is
			// made.
			if (CheckSelfCall(selectedAutomation))
				return;
			var subAutomation = AutomationStore.Load(selectedAutomation);
			if (subAutomation == null)
				return;
			// A differing source type is only a warning; the selection is kept and stays bound to
			// Action.Automation.
			if (Action.ResultType != subAutomation.SourceType)
			{
				dxErrorProvider.SetError(lueAutomation, Messages.Automation.Automation_SourceIsDifferentThanResult, ErrorType.Warning);
			}
		}
	}
}
