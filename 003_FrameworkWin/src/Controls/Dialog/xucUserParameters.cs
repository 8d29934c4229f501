/*
 * Builds a parameter form from a list of UserParameter objects. For each visible parameter it
 * creates a typed editor in layoutControl1 and binds it to the parameter's UserValueFrom. For
 * range operators it adds a second "_Clone" editor bound to UserValueTo. Each layout item's Tag is
 * QueryIdentifier + FieldName (plus the suffix for a clone), and that key is how validation,
 * restore, clear and value and operator reading find their parameter again. Apply validates,
 * raises DoOnFillData then DoOnRunDIScenario, and closes a modal host with OK. GetCriteriaAll
 * turns the collected values into SQL fragments and puts them into @Name@ placeholders of the
 * caller's conditions.
 */
using Framework.Automations;
using Framework.Entities;
using Framework.Functions;
using Framework.Localization;
using Framework.Win.Controls.Editor;
using Framework.Win.Controls.Editor.DateRangePicker;
using Framework.XPO;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.DataAccess.Sql;
using DevExpress.Images;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DateRange = DevExpress.XtraEditors.Controls.DateRange;
using EditorButton = DevExpress.XtraEditors.Controls.EditorButton;
using SelectedData = DevExpress.Xpo.DB.SelectedData;

#region EventHandlers

/// <summary>
/// Handler raised by ApplyParameters, which always passes reset true, fillFromDB false and
/// closePreviousTransactions true.
/// </summary>
public delegate void FillDataDelegate(bool reset, bool fillFromDB, bool closePreviousTransactions);
/// <summary>
/// Parameterless callback that ApplyParameters raises right after DoOnFillData, and only when
/// validation passed.
/// </summary>
public delegate void RunDataIntegrationScenario();

#endregion

namespace Framework.Win.Controls.Dialog
{
	/// <summary>
	/// Holds the parameter editors in layoutControl1 under a toolbar of Apply, Defaults and Clear;
	/// apart from the controls themselves, its only state is _userParameters.
	/// </summary>
	public class xucUserParameters : UserControl
	{
        #region Events
        public event FillDataDelegate DoOnFillData;		
        public event RunDataIntegrationScenario DoOnRunDIScenario;

        #endregion

        #region Local Variables
        /// <summary>
        /// Set by InitializeUserParameters. ValidateParameters, RestoreParameters, ClearParameters
        /// and GetCriteriaAll call Find on it for each tagged layout item, so it must be assigned
        /// before they run.
        /// </summary>
        private List<UserParameter> _userParameters;
		/// <summary>
		/// Appended to the name and tag of the "To" editor that range operators add. Code strips it
		/// to get back the base key and uses EndsWith to tell a clone from a main editor.
		/// </summary>
		private const string CLONE_CONTROL_SUFFIX = "_Clone";
		/// <summary>
		/// Column whose values lookups store and multi-select lookups return; the multi-select grid
		/// matches it case-insensitively.
		/// </summary>
		private const string LOOKUPEDIT_VALUEMEMBER = "RecordId";
		private const string LOOKUPEDIT_DISPLAYMEMBER = "Description";		
		#endregion

		#region Constructors

		public xucUserParameters()
		{
			InitializeComponent();
		}

		#endregion

		#region User Parameters

		/// <summary>
		/// Rebuilds the editors for the given parameters. A null list or one with no parameter
		/// whose Visible is true returns at once and leaves the current layout untouched. fillAsync
		/// is passed through to the lookup builders.
		/// </summary>
		public void InitializeUserParameters(List<UserParameter> userParameters, bool fillAsync = true)
		{
			_userParameters = userParameters;

			var visibleParameters = _userParameters?.Where(p => p.Visible == true);
			if(visibleParameters != null && visibleParameters.Any())
			{
				// Walks backwards so that removing an item does not shift the indexes still to
				// visit. Only items with a non-empty Tag go, which are the ones this method and
				// ChangeOperatorValue add; untagged designer items stay.
				for(int i = layoutControl1.Items.Count - 1; i >= 0; i--)
				{
					if(layoutControl1.Items[i].Tag != null && !string.IsNullOrEmpty(layoutControl1.Items[i].Tag.ToString()))
					{
                        layoutControl1.Remove(layoutControl1.Items[i], true);
					}
				}
				// The lookup builders contain no await, so their tasks are already complete when
				// awaited and the rest of this lambda runs inline. Every editor is therefore in
				// the layout before this method returns.
				visibleParameters.ToList().ForEach(async parameter =>
				{
					BaseEdit editor = null;
                    // A parameter whose SqlDataSource has a query always gets a lookup, whatever
                    // its FieldType. MultiSelect picks the checkbox popup grid over the single
                    // search lookup.
                    if(parameter.SqlDataSource?.Queries?.FirstOrDefault() != null)
                    {
                        editor = parameter.MultiSelect ? await InitializeMultiSelectLookUpEdit(parameter, fillAsync) : await InitializeLookUpEdit(parameter, fillAsync);
                    }
                    else
					{
                        // With no query and no FieldType there is nothing to build. The return
                        // only leaves this lambda, so later parameters are still handled.
                        if(parameter.FieldType == null) return;
                        // FieldType picks the editor: int and decimal share a spin edit with an
                        // operator button, and DateTime gets the range picker. Any type not listed
                        // below gets no editor and no layout item.
                        if(parameter.FieldType.Equals(typeof(int)) || parameter.FieldType.Equals(typeof(decimal)))
						{
							editor = CreateFilterSpinEditControl(parameter);
						}
						else if(parameter.FieldType.Equals(typeof(string)))
						{
							editor = new TextEdit() { Name = "te" + parameter.QueryIdentifier + parameter.FieldName };
						}
						else if(parameter.FieldType.Equals(typeof(DateTime)))
						{
							editor = CreateFilterDateRangePickerControl(parameter);
						}
						else if(parameter.FieldType.Equals(typeof(bool)))
						{
							// The first item has an empty caption and a null value, so the user
							// can leave the flag unset. Unset gives no condition in
							// GetCriteriaAll, while No and Yes give false and true.
							editor = new ImageComboBoxEdit()
							{
								Name = "icbe" + parameter.QueryIdentifier + parameter.FieldName,
								Properties =
								{
									Items =
									{
										{ string.Empty, null, -1 },
										{ Framework.Localization.Generic.No, false, -1 },
										{ Framework.Localization.Generic.Yes, true, -1 }
									}
								}
							};
						}
						else if(parameter.FieldType.IsEnum)
						{
							editor = new EnumComboBoxEdit()
							{
								Name = "ecb" + parameter.QueryIdentifier + parameter.FieldName,								
								Properties =
								{
									EnumType = parameter.FieldType
								}
							};
						}
                        else if(parameter.FieldType.Equals(typeof(AutomationUserFile)))
                        {
                            editor = CreateFileDialogControl(parameter);
                        }
                        else if(parameter.FieldType.Equals(typeof(AutomationPrinterDialog)))
                        {
                            editor = CreatePrinterDialogControl(parameter);
                        }
                    }                    

					// FieldName is part of the item key, so a parameter without one never gets a
					// layout item.
					if(editor != null && !string.IsNullOrEmpty(parameter.FieldName))
					{
						var def = parameter.ActualDefaultValueFrom;
						// A DateTime default is applied by AssignDefaultDateTimeRangeValues as a
						// DateRange. Other defaults are converted to FieldType, for example "5"
						// becomes 5 for an int, and Convert.ChangeType throws on a value it cannot
						// convert.
						if(def != null && !parameter.FieldType.Equals(typeof(DateTime))) editor.EditValue = Convert.ChangeType(def, parameter.FieldType);
						// Tag is the key that every later lookup uses; AccessibleDescription keeps
						// the parameter Name.
						var layoutItem = new LayoutControlItem()
						{
							Name = "lci" + parameter.QueryIdentifier + parameter.FieldName,
							Text = parameter.DisplayText,
							Control = editor,
							AccessibleDescription = parameter.Name,
							Tag = parameter.QueryIdentifier + parameter.FieldName
						};
						// The editor's Tag holds the parameter Name, unlike the item's Tag key. It
						// is used to spot a second parameter with the same Name and to find the
						// twin editor in GetUserParameterValues.
						editor.Tag = parameter.Name;

						// If an editor for the same parameter Name is already laid out, this one
						// is still added but with visibility Never, so the user only ever edits
						// the first.
						var existingVisibleItem = layoutControl1.Items.FirstOrDefault(item => ((item as LayoutControlItem)?.Control?.Tag)?.ToString() == parameter.Name) as LayoutControlItem;
						if(existingVisibleItem != null)
						{
							layoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
						}

						// The item must be in layoutControl1.Items before ChangeOperatorValue
						// below, which looks it up by its Tag and returns early if it is missing.
						layoutControl1.AddItem(layoutItem);
						layoutControl1.Controls.Add(editor);
                        // CreateFilterDateRangePickerControl left the picker's properties inside
                        // BeginInit; this EndInit closes that pair once the picker sits in the
                        // layout.
                        if(parameter.FieldType.Equals(typeof(DateTime)))
                        {
                            ((ISupportInitialize)editor.Properties).EndInit();
                            editor.Focus();
                        }						
						// Sets the operator caption and, for a range operator, adds the "To"
						// clone. A DateTime picker shows its operator through
						// DefaultOperatorCaption instead.
						if(!parameter.FieldType.Equals(typeof(DateTime))) ChangeOperatorValue(editor, parameter.DefaultOperator, parameter);
					}

					// Popup editors are skipped: the multi-select writes UserValueFrom itself in
					// EditValueChanged, and RestoreParameters treats the date picker as a
					// PopupContainerEdit too. Other editors push EditValue to UserValueFrom on
					// every change, and DataSourceNullValue makes a cleared editor write null.
					if(editor != null && !(editor is PopupContainerEdit))
					{
						var binding = new Binding("EditValue", parameter, "UserValueFrom", true, DataSourceUpdateMode.OnPropertyChanged) { DataSourceNullValue = null };
						editor.DataBindings.Add(binding);
					}
				});
			}
		}

		/// <summary>
		/// Single-value lookup that shows only the Description column and stores RecordId. Rows are
		/// loaded synchronously by GetLookupEditDatasource while the editor is built.
		/// </summary>
		private async Task<SearchLookUpEdit> InitializeLookUpEdit(UserParameter parameter, bool fillAsync = true)
		{
			var editor = new SearchLookUpEdit();
			editor.Properties.ValueMember = LOOKUPEDIT_VALUEMEMBER;
			editor.Properties.DisplayMember = LOOKUPEDIT_DISPLAYMEMBER;
			// Clearing the auto-created columns first leaves Description as the only visible
			// column.
			editor.Properties.View.Columns.Clear();
			editor.Properties.View.Columns.AddVisible(LOOKUPEDIT_DISPLAYMEMBER);
			editor.Properties.View.OptionsView.ShowColumnHeaders = false;
			// An empty NullText shows a blank box while no record is chosen.
			editor.Properties.NullText = string.Empty;
			editor.Properties.DataSource = GetLookupEditDatasource(parameter);
			
			return editor;			
		}

		/// <summary>
		/// Builds a PopupContainerEdit whose popup holds a GridControl. The selected rows become a
		/// List&lt;object&gt; of RecordId values as EditValue and a comma-joined string in
		/// UserValueFrom. Every handler reaches the grid as Controls[0] of the popup control, so
		/// the grid must stay its first child.
		/// </summary>
		private async Task<PopupContainerEdit> InitializeMultiSelectLookUpEdit(UserParameter parameter, bool fillAsync = true)
		{
			GridControl gridControl = new GridControl()
			{
				Name = "gc" + parameter.QueryIdentifier + parameter.FieldName,
				Dock = DockStyle.Fill
			};
			PopupContainerEdit popup = new PopupContainerEdit();

			popup.CustomDisplayText += (s, e) =>
			{
				// Display text is the selected rows' descriptions joined with ", ", for example
				// "Alpha, Beta". It uses the Description column or, if there is none, the first
				// column not named RecordId; with neither, the default text stays.
				var view = ((PopupContainerControl)(s as PopupContainerEdit).Properties.PopupControl).Controls[0] as GridControl;
				if(!(view.FocusedView is GridView gv)) return;

				var descCol = gv.Columns[LOOKUPEDIT_DISPLAYMEMBER] ?? gv.Columns.FirstOrDefault(c => !string.Equals(c.FieldName, LOOKUPEDIT_VALUEMEMBER, StringComparison.OrdinalIgnoreCase));
				if(descCol == null) return;

				var displayValues = new List<string>();
				foreach(var handle in gv.GetSelectedRows())
				{
					displayValues.Add(gv.GetRowCellValue(handle, descCol)?.ToString());
				}

                gv.ShowFindPanel();

				e.DisplayText = string.Join(", ", displayValues);
			};

            // When the popup closes, EditValue becomes the RecordId values of the selected rows,
            // falling back to the first column. UpdateSelection reads this list back, and
            // GetCriteriaAll turns it into an IN list.
            popup.QueryResultValue += (s, e) =>
            {
                var view = ((PopupContainerControl)popup.Properties.PopupControl).Controls[0] as GridControl;
                GridView gv = view.FocusedView as GridView;
                
                var valueCol = gv.Columns.FirstOrDefault(c => string.Equals(c.FieldName, LOOKUPEDIT_VALUEMEMBER, StringComparison.OrdinalIgnoreCase)) ?? gv.Columns.FirstOrDefault();
                int[] handles = gv.GetSelectedRows();
                var res = new List<object>();
                foreach(int handle in handles)
                {
                    res.Add(gv.GetRowCellValue(handle, valueCol));
                }

                gv.ShowFindPanel();

                // With nothing selected this is an empty list, which ValidateParameters counts as
                // missing for a required parameter.
                e.Value = res;
            };

			// Grid options and the row selection are reapplied on every opening, from the current
			// EditValue.
			popup.Popup += (s, e) =>
			{
				UpdateSelection(s as PopupContainerEdit);
			};

			popup.EditValueChanged += (s, e) =>
			{
                // Only ChangingEventArgs carry the new value; other arguments are ignored. A null,
                // non-list or empty value clears UserValueFrom, otherwise the values are joined
                // with commas, for example 3 and 7 give "3,7".
                if(!(e is DevExpress.XtraEditors.Controls.ChangingEventArgs chEventArgs)) return;

				if(!(chEventArgs.NewValue is IList lst) || lst.Count == 0)
				{
					parameter.UserValueFrom = null;
					return;
				}

				object[] selectedVals = new object[lst.Count];
				lst.CopyTo(selectedVals, 0);
				parameter.UserValueFrom = string.Join(",", selectedVals);
			};

			// The text part cannot be typed into; the value comes only from the grid selection.
			popup.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			
			PopupContainerControl control = new PopupContainerControl();
			control.Controls.Add(gridControl);
			control.Size = new Size(500, 300);
			popup.Properties.PopupControl = control;

			gridControl.DataSource = GetLookupEditDatasource(parameter);

			return popup;			
		}

        /// <summary>
        /// Runs the parameter's first query through a new XPO session and returns the raw
        /// SelectedData. Custom SQL runs as written, and a SelectQuery is rendered to SQL from the
        /// database schema. If neither yields SQL the result is null and the lookup has no rows.
        /// </summary>
        private SelectedData GetLookupEditDatasource(UserParameter parameter)
        {
            SelectedData dataSource = null;
            DBItemSession session = XPOHelper.CreateSession();
            SqlQuery parameterQuery = parameter.SqlDataSource.Queries.FirstOrDefault();
            string sql = string.Empty;
            if(parameterQuery is CustomSqlQuery customSqlQuery)
            {
                sql = customSqlQuery.Sql;
            }
            else if(parameterQuery is SelectQuery selectQuery)
            {
                // The data source's connection is pointed at the session's connection string and
                // opened only long enough to read the schema for GetSql.
                parameter.SqlDataSource.Connection.ConnectionString = session.GetConnectionString();
                parameter.SqlDataSource.Connection.Open();
                sql = selectQuery.GetSql(parameter.SqlDataSource.Connection.GetDBSchema());
                parameter.SqlDataSource.Connection.Close();
            }
            if(!string.IsNullOrEmpty(sql))
            {
                dataSource = session.ExecuteQuery(sql);
            }

            return dataSource;
        }

        /// <summary>
        /// Starts null and accepts null input, so an empty spin edit gives no condition. For int,
        /// IsFloatValue is false to allow whole numbers only. The operator button is added after
        /// the editor's own button, at the index ChangeOperatorValue(BaseEdit, ...) reads.
        /// </summary>
        private SpinEdit CreateFilterSpinEditControl(UserParameter parameter)
		{
			var ctrl = new SpinEdit()
			{
				Name = "se" + parameter.QueryIdentifier + parameter.FieldName,
				EditValue = null,
			};
			if(parameter.FieldType == typeof(int)) ctrl.Properties.IsFloatValue = false;
			ctrl.Properties.Increment = 1m;
			ctrl.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			ctrl.Properties.Buttons.Add(CreateFilterOperatorButton(parameter));

			return ctrl;
		}

		/// <summary>
		/// Sets the picker's operator caption and, when ActualDefaultValueFrom is set, its range.
		/// The start comes from the From default and the end from the To default, or from the From
		/// default again when To is null, which gives a one-day range.
		/// </summary>
		private void AssignDefaultDateTimeRangeValues(UserParameter parameter, Editor.DateRangePicker.DateRangePicker drp)
        {
			drp.Properties.DefaultOperatorCaption = parameter.DefaultOperator;
			if(parameter.ActualDefaultValueFrom != null)
			{
				var def2 = Convert.ChangeType(parameter.ActualDefaultValueFrom, parameter.FieldType);
				var def1 = (parameter.ActualDefaultValueTo == null) ? Convert.ChangeType(parameter.ActualDefaultValueFrom, parameter.FieldType) : Convert.ChangeType(parameter.ActualDefaultValueTo, parameter.FieldType);
				if(def1 != null && def2 != null) drp.EditValue = new DateRange(Convert.ToDateTime(def2), Convert.ToDateTime(def1));
				// Called only when a default exists, so a picker without a default keeps its
				// initial caption display.
				drp.SetDefaultOperatorCaption();
			}
		}

		/// <summary>
		/// The picker is returned still inside BeginInit. InitializeUserParameters calls EndInit
		/// after adding it to the layout, so any other caller must close that pair itself.
		/// </summary>
		private Editor.DateRangePicker.DateRangePicker CreateFilterDateRangePickerControl(UserParameter parameter)
		{
			var ctrl = new Editor.DateRangePicker.DateRangePicker()
			{
				Name = "drp" + parameter.QueryIdentifier + parameter.FieldName,
				EditValue = null,
			};
            AssignDefaultDateTimeRangeValues(parameter, ctrl);
            ctrl.Properties.BeginInit();

			return ctrl;
		}

        /// <summary>
        /// The button opens a file-open, file-save or folder dialog chosen by
        /// AutomationUserFile.Type. The chosen path goes into EditValue, which the binding pushes
        /// to UserValueFrom.
        /// </summary>
        private ButtonEdit CreateFileDialogControl(UserParameter parameter)
        {
            var ctrl = new ButtonEdit()
            {
                Name = "be" + parameter.QueryIdentifier + parameter.FieldName,
                EditValue = null,
            };
            ctrl.ButtonClick += (s, e) =>
            {
                DevExpress.XtraEditors.Base.XtraCommonDialog cd = null;
                switch(parameter.AutomationUserFile.Type)
                {
                    case FileDialogType.OPEN_FILE:
					cd = new XtraOpenFileDialog() { InitialDirectory = parameter.AutomationUserFile.InitialPath };
					// The filter is set only when ExtensionFilter is non-empty, so otherwise the
					// dialog uses its default filter.
					if(!string.IsNullOrEmpty(parameter.AutomationUserFile.ExtensionFilter)) ((XtraOpenFileDialog)cd).Filter = parameter.AutomationUserFile.ExtensionFilter;
					break;
                    case FileDialogType.SAVE_FILE:
					cd = new XtraSaveFileDialog() { InitialDirectory = parameter.AutomationUserFile.InitialPath };
					if(!string.IsNullOrEmpty(parameter.AutomationUserFile.ExtensionFilter)) ((XtraSaveFileDialog)cd).Filter = parameter.AutomationUserFile.ExtensionFilter;
					break;
                    case FileDialogType.SELECT_FOLDER:
                    cd = new XtraFolderBrowserDialog();
                    break;
                }
                // Cancelling keeps the previous path.
                if(cd.ShowDialog(this) != DialogResult.OK) return;
                if(cd is XtraOpenFileDialog ofd)
                {
                    ctrl.EditValue = ofd.FileName;
                }
                else if(cd is XtraSaveFileDialog sfd)
                {
                    ctrl.EditValue = sfd.FileName;
                }
                else if(cd is XtraFolderBrowserDialog fbd)
                {
                    ctrl.EditValue = fbd.SelectedPath;
                }
            };

            return ctrl;
        }
        
        /// <summary>
        /// The button opens the standard print dialog; the chosen printer's name becomes EditValue,
        /// and cancelling keeps the previous name.
        /// </summary>
        private ButtonEdit CreatePrinterDialogControl(UserParameter parameter)
        {
            var ctrl = new ButtonEdit()
            {
                Name = "be" + parameter.QueryIdentifier + parameter.FieldName,
                EditValue = null,
            };
            ctrl.ButtonClick += (s, e) =>
            {
                var p = new PrintDialog();
                if(p.ShowDialog() != DialogResult.OK) return;
                ctrl.EditValue = p.PrinterSettings?.PrinterName;
            };

            return ctrl;
        }

		/// <summary>
		/// Builds one menu item per operator. Each Tag holds a Constants.PARAMETER_OPERATORS entry,
		/// and a click calls ChangeOperatorValue with that entry and the item's icon. Index 0 backs
		/// the equals item, 1 greater, 2 greater-or-equal, 3 less, 4 less-or-equal, 5 not-equal and
		/// 6 between.
		/// </summary>
		private List<BarButtonItem> CreateEqualityBarButtonItems(UserParameter parameter, EditorButton editorButton)
		{
			List<BarButtonItem> resval = new List<BarButtonItem>();
			var greaterThanSymbol = new BarButtonItem()
			{
				ImageToTextAlignment = BarItemImageToTextAlignment.BeforeText,
				Name = "GreaterThanSymbol",				
				Caption = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "el" ? "Mεγαλύτερο από" : "Greater Than",
				Id = 1,
				Tag = Constants.PARAMETER_OPERATORS[1],				
			};
			greaterThanSymbol.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("GreaterThan");
			greaterThanSymbol.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			greaterThanSymbol.ItemClick += (s1, e1) =>
			{
				ChangeOperatorValue(editorButton, Constants.PARAMETER_OPERATORS[1], parameter, greaterThanSymbol.ImageOptions.SvgImage);
			};
			var equalSymbol = new BarButtonItem()
			{
				ImageToTextAlignment = BarItemImageToTextAlignment.BeforeText,
				Name = "EqualSymbol",
				Caption = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "el" ? "Ίσο με" : "Equals To",
				Id = 2,
				Tag = Constants.PARAMETER_OPERATORS[0]
			};
			equalSymbol.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("Equal");
			equalSymbol.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			equalSymbol.ItemClick += (s1, e1) =>
			{
				ChangeOperatorValue(editorButton, Constants.PARAMETER_OPERATORS[0], parameter, equalSymbol.ImageOptions.SvgImage);
			};
			var lessThanSymbol = new BarButtonItem()
			{
				ImageToTextAlignment = BarItemImageToTextAlignment.BeforeText,
				Name = "LessThanSymbol",
				Caption = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "el" ? "Μικρότερο από" : "Less Than",
				Id = 3,
				Tag = Constants.PARAMETER_OPERATORS[3]
			};
			lessThanSymbol.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("LessThan");
			lessThanSymbol.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			lessThanSymbol.ItemClick += (s1, e1) =>
			{
				ChangeOperatorValue(editorButton, Constants.PARAMETER_OPERATORS[3], parameter, lessThanSymbol.ImageOptions.SvgImage);
			};
			var greaterThanOrEqualSymbol = new BarButtonItem()
			{
				ImageToTextAlignment = BarItemImageToTextAlignment.BeforeText,
				Name = "GreaterThanOrEqualSymbol",
				Caption = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "el" ? "Μεγαλύτερο ή Ίσο Από" : "Greater Than Or Equal",
				Id = 4,
				Tag = Constants.PARAMETER_OPERATORS[2]
			};
			greaterThanOrEqualSymbol.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("GreaterThanOrEqual");
			greaterThanOrEqualSymbol.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			greaterThanOrEqualSymbol.ItemClick += (s1, e1) =>
			{
				ChangeOperatorValue(editorButton, Constants.PARAMETER_OPERATORS[2], parameter, greaterThanOrEqualSymbol.ImageOptions.SvgImage);
			};
			var lessThanOrEqualSymbol = new BarButtonItem()
			{
				ImageToTextAlignment = BarItemImageToTextAlignment.BeforeText,
				Name = "LessThanOrEqualSymbol",
				Caption = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "el" ? "Μικρότερο ή Ίσο Από" : "Less Than Or Equal",
				Id = 5,
				Tag = Constants.PARAMETER_OPERATORS[4]
			};
			lessThanOrEqualSymbol.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("LessThanOrEqual");
			lessThanOrEqualSymbol.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			lessThanOrEqualSymbol.ItemClick += (s1, e1) =>
			{
				ChangeOperatorValue(editorButton, Constants.PARAMETER_OPERATORS[4], parameter, lessThanOrEqualSymbol.ImageOptions.SvgImage);
			};
			var diffSymbol = new BarButtonItem()
			{
				ImageToTextAlignment = BarItemImageToTextAlignment.BeforeText,
				Name = "DiffSymbol",
				Caption = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "el" ? "Διάφορο του" : "Not Equal To",
				Id = 6,
				Tag = Constants.PARAMETER_OPERATORS[5]
			};
			diffSymbol.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("NotEqual");
			diffSymbol.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			diffSymbol.ItemClick += (s1, e1) =>
			{
				ChangeOperatorValue(editorButton, Constants.PARAMETER_OPERATORS[5],	parameter, diffSymbol.ImageOptions.SvgImage);
			};
			var between = new BarButtonItem()
			{
				ImageToTextAlignment = BarItemImageToTextAlignment.BeforeText,
				Name = "Between",
				Caption = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "el" ? "Μεταξύ" : "Between",
				Id = 6,
				Tag = Constants.PARAMETER_OPERATORS[6]
			};
			between.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("BetweenEqual");
			between.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			between.ItemClick += (s1, e1) =>
			{
				ChangeOperatorValue(editorButton, Constants.PARAMETER_OPERATORS[6], parameter, between.ImageOptions.SvgImage);
			};

			// The order of these Add calls is the order shown in the menu.
			resval.Add(greaterThanSymbol);
			resval.Add(equalSymbol);
			resval.Add(lessThanSymbol);
			resval.Add(greaterThanOrEqualSymbol);
			resval.Add(lessThanOrEqualSymbol);
			resval.Add(diffSymbol);
			resval.Add(between);

			// When AllowedOperators has entries, only items whose Tag it contains are kept, in the
			// same order. A null or empty list keeps all seven.
			if(parameter.AllowedOperators != null && parameter.AllowedOperators.Any())
			{
				resval = resval.Where(item => parameter.AllowedOperators.Contains(item.Tag as string)).ToList();
			}

			return resval;
		}

		/// <summary>
		/// The caption is the operator string that GetUserParameterOperators reads back, and Tag
		/// "Operator" is how that method and RestoreParameters find the button. It is enabled only
		/// for dynamic parameters, and the click handler checks IsDynamic again.
		/// </summary>
		private EditorButton CreateFilterOperatorButton(UserParameter parameter)
		{
			var button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
			{
				Tag = "Operator",
				Caption = parameter.DefaultOperator,
				IsLeft = true,
			};
			button.Enabled = parameter.IsDynamic;
			button.Click += (s, e) =>
            {
                if(!parameter.IsDynamic) return;
                // A new menu and new items are built on every click. Attaching them to barManager1
                // lets them render, and the menu opens at the mouse pointer.
                PopupMenu pm = new PopupMenu();
                pm.Manager = barManager1;
                List<BarButtonItem> f = CreateEqualityBarButtonItems(parameter, button);
                BarItem[] items = f.ToArray();
                pm.AddItems(items);
                
                pm.ShowPopup(MousePosition);
            };

			SvgImage svgImage = null;
			// The icon follows the default operator, with "=><=" drawn as between. Any other value
			// leaves the button without an icon, but its caption still shows.
			switch(parameter.DefaultOperator)
			{
                case "=":
				svgImage = ImageFunctions.GetDevExpressSVGImage("Equal");
				break;
                case ">":
				svgImage = ImageFunctions.GetDevExpressSVGImage("GreaterThan");
				break;
                case "<":
				svgImage = ImageFunctions.GetDevExpressSVGImage("LessThan");
				break;
                case ">=":
				svgImage = ImageFunctions.GetDevExpressSVGImage("GreaterThanOrEqual");
				break;
                case "<=":
				svgImage = ImageFunctions.GetDevExpressSVGImage("LessThanOrEqual");
				break;
                case "<>":
				svgImage = ImageFunctions.GetDevExpressSVGImage("NotEqual");
				break;
                case "=><=":
				svgImage = ImageFunctions.GetDevExpressSVGImage("BetweenEqual");
				break;
			}			
			button.ImageOptions.SvgImageSize = new Size(14, 14);
			button.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			if(svgImage != null) button.ImageOptions.SvgImage = svgImage;

			return button;
		}

		/// <summary>
		/// Forwards to the button overload with Buttons[1], the operator button added after the
		/// editor's own button. Editors other than a spin edit or the range picker are ignored.
		/// </summary>
		private void ChangeOperatorValue(BaseEdit editor, string oper, UserParameter parameter, SvgImage svgImage = null)
		{
			if(editor is SpinEdit spinEdit)
			{				
				ChangeOperatorValue(spinEdit.Properties.Buttons[1], oper, parameter, svgImage);
			}
			else if(editor is Editor.DateRangePicker.DateRangePicker dateRange)
			{
                ChangeOperatorValue(dateRange.Properties.Buttons[1], oper, parameter, svgImage);
            }
        }

		/// <summary>
		/// Sets the caption, resets the main label and rebuilds the "To" clone. It returns early
		/// when no layout item has the parameter's key. Any existing clone is removed after saving
		/// its value; for a range operator a new SpinEdit or DateEdit clone bound to UserValueTo is
		/// added.
		/// </summary>
		private void ChangeOperatorValue(EditorButton button, string oper, UserParameter parameter, SvgImage svgImage = null)
		{
			button.Caption = oper;
            var curItem = layoutControl1.Items.Where(i => i.Tag != null && !string.IsNullOrEmpty(i.Tag.ToString())
																										&& i.Tag.ToString().Equals(parameter?.QueryIdentifier + parameter?.FieldName))
																			.Cast<LayoutControlItem>()
																			.FirstOrDefault();
			if(curItem == null) return;
			curItem.Text = parameter.DisplayText;

			var cloneItem = layoutControl1.Items.Where(i => i.Tag != null && !string.IsNullOrEmpty(i.Tag.ToString())
																													&& i.Tag.ToString().Equals(parameter.QueryIdentifier + parameter.FieldName + CLONE_CONTROL_SUFFIX))
																			.Cast<LayoutControlItem>()
																			.FirstOrDefault();
			// Saving the removed clone's value keeps the "To" value when switching between the two
			// range operators. Without one, ActualDefaultValueTo is used when DefaultValueTo is
			// set.
			object controlVal = null;
			if(cloneItem != null)
			{
				controlVal = ((BaseEdit)cloneItem.Control).EditValue;
				// The clone is removed on every operator change, so picking a single-value
				// operator leaves only the main editor.
				layoutControl1.Remove(cloneItem, true);
			}
			if(controlVal == null && parameter?.DefaultValueTo != null && parameter.ActualDefaultValueTo != null) controlVal = Convert.ChangeType(parameter.ActualDefaultValueTo, parameter.FieldType);

			// "><" and "=><=" are the range operators, exclusive and inclusive, as GetCriteriaAll
			// maps them to >/< and >=/<=.
			if(oper.Equals("><") || oper.Equals("=><="))
			{
				// The main label gets the "From" suffix and the clone's label the "To" suffix.
				curItem.Text = parameter.DisplayText + " " + Framework.Localization.Generic.From;
				Control ctrl = null;
				if(parameter.FieldType.Equals(typeof(int)) || parameter.FieldType.Equals(typeof(decimal)))
				{
					ctrl = new SpinEdit()
					{
						Name = "se" + parameter.QueryIdentifier + parameter.FieldName + CLONE_CONTROL_SUFFIX,
						EditValue = controlVal
					};
					((SpinEdit)ctrl).Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
				}
				else if(parameter.FieldType.Equals(typeof(DateTime)))
				{
					ctrl = new DateEdit()
					{
						Name = "de" + parameter.QueryIdentifier + parameter.FieldName + CLONE_CONTROL_SUFFIX,
						EditValue = controlVal
					};
				}

				if(ctrl != null)
				{
					var layoutItem = new LayoutControlItem()
					{
						Name = "lci" + parameter.QueryIdentifier + parameter.FieldName + CLONE_CONTROL_SUFFIX,
						Text = parameter.DisplayText + " " + Framework.Localization.Generic.To,
						Control = ctrl,
						Tag = parameter.QueryIdentifier + parameter.FieldName + CLONE_CONTROL_SUFFIX
					};
					// The clone writes UserValueTo, while the main editor writes UserValueFrom.
					ctrl.DataBindings.Add(new Binding("EditValue", parameter, "UserValueTo", true, DataSourceUpdateMode.OnPropertyChanged));

					DevExpress.XtraLayout.Utils.InsertType insertPos = DevExpress.XtraLayout.Utils.InsertType.Bottom;
					// InsertType.Bottom places the "To" editor directly under its "From" editor.
					layoutControl1.AddItem(layoutItem, curItem, insertPos);
					layoutControl1.Controls.Add(ctrl);
				}
			}

			// The icon changes only when one is given. RestoreParameters passes null, so it
			// changes the caption but keeps the last icon.
			if(svgImage != null)
			{
				button.ImageOptions.SvgImageSize = new Size(14, 14);
				button.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
				button.ImageOptions.SvgImage = svgImage;
			}
		}

		/// <summary>
		/// Runs on every popup opening. It sets the grid to read-only checkbox multi-select, hides
		/// the RecordId column and reselects the rows whose RecordId is in EditValue. It returns if
		/// the popup's first child is not a grid with a GridView.
		/// </summary>
		private void UpdateSelection(PopupContainerEdit edit)
		{
			if(!(((PopupContainerControl)edit.Properties.PopupControl).Controls[0] is GridControl control && control.FocusedView is GridView gridView)) return;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.OptionsView.ShowColumnHeaders = false;
			gridView.OptionsBehavior.Editable = false;
			gridView.OptionsBehavior.ReadOnly = true;
			gridView.OptionsSelection.MultiSelect = true;
			gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;

			var valueCol = gridView.Columns.FirstOrDefault(c => string.Equals(c.FieldName, LOOKUPEDIT_VALUEMEMBER, StringComparison.OrdinalIgnoreCase));
			if(valueCol != null) valueCol.Visible = false;

			// BeginSelection and EndSelection batch the clear and the reselection into one
			// selection change.
			gridView.BeginSelection();
			gridView.ClearSelection();

			if(edit.EditValue != null)
			{
				edit.Focus();
				// EditValue is read as List<object>; any other type gives null, so GetSelection
				// returns nothing and no row is selected.
				var rowsToSelect = GetSelection(edit.EditValue as List<object>, LOOKUPEDIT_VALUEMEMBER, gridView);
				foreach(var row in rowsToSelect)
				{
					gridView.SelectRow(row);
				}
			}
			gridView.EndSelection();

            // When GlobalVariables.UseUnifiedCharacters is set, this replaces the grid's own find
            // criteria with one built by CreateNewCriteriaWithUnifiedCharacters and supplies its
            // own highlight ranges. Otherwise the grid's default search applies.
            gridView.ParseFindPanelText += (s, e) =>
            {
                if(!GlobalVariables.UseUnifiedCharacters) return;

                GridView findView = s as GridView;
                if(findView == null) return;
                CriteriaOperator op = Framework.Win.Functions.CreateNewCriteriaWithUnifiedCharacters(findView);
                e.SetFindCriteriaAndHighlightedRangesGetterFromDisplayTextAndFieldName(op, (displayText, fieldName) =>
                {
                    if(string.IsNullOrEmpty(displayText))
                        return null;
                    // Collects every case-insensitive match of the find text in the display text,
                    // stepping past each match so matches never overlap. For "abcab" and "ab" the
                    // ranges are (0,2) and (3,2).
                    int pos = 0;
                    int len = e.FindPanelText.Length;
                    List<DisplayTextHighlightRange> res = new List<DisplayTextHighlightRange>();
                    do
                    {
                        pos = displayText.IndexOf(e.FindPanelText, pos, StringComparison.CurrentCultureIgnoreCase);
                        if(pos >= 0)
                        {
                            res.Add(new DisplayTextHighlightRange(pos, len));
                            pos = pos + len;
                        }
                    } while(pos >= 0);
                    return res.ToArray();
                });
                // Handled tells the grid to use the criteria set above instead of parsing the find
                // text itself.
                e.Handled = true;
            };
		}

		/// <summary>
		/// Returns the row handles, from 0 to RowCount - 1, whose fieldName cell Equals one of the
		/// values. A row is added once per matching value. Equals needs the same type, so an int 5
		/// does not match a long 5.
		/// </summary>
		private List<int> GetSelection(List<object> values, string fieldName, GridView view)
		{
			List<int> selection = new List<int>();
			if(values == null) return selection;
			values.ForEach(val =>
			{
				for(int i = 0; i < view.RowCount; i++)
				{
					var valInRow = view.GetRowCellValue(i, fieldName);
					if(valInRow != null && valInRow.Equals(val))
					{
						selection.Add(i);
					}
				}
			});

			return selection;
		}

		/// <summary>
		/// Checks every main editor (clones excluded) whose parameter is Required. A null EditValue
		/// or an empty collection marks the editor with an error icon and a message naming its
		/// DisplayText. Old errors are cleared first, and all editors are checked rather than
		/// stopping at the first failure.
		/// </summary>
		public bool ValidateParameters()
		{
            bool resval = true;
			layoutControl1.Items.Where(i => i.Tag != null && !string.IsNullOrEmpty(i.Tag.ToString()) && !i.Tag.ToString().EndsWith(CLONE_CONTROL_SUFFIX))
								.Cast<LayoutControlItem>()
								.ToList()
								.ForEach(item =>
								{
									// The parameter is matched on the layout item's key,
									// QueryIdentifier + FieldName.
									var parameter = _userParameters.Find(p => (p.QueryIdentifier + p.FieldName).Equals(item.Tag.ToString()));
									var baseEdit = item.Control as BaseEdit;
									if(baseEdit != null && parameter != null)
									{
										baseEdit.ErrorImageOptions.Image = null;
										baseEdit.ErrorText = null;
										if(parameter.Required && (baseEdit.EditValue == null || (baseEdit.EditValue as ICollection)?.Count == 0))
                                        {
                                            baseEdit.ErrorImageOptions.Image = ImageResourceCache.Default.GetImage("outlook%20inspired/cancel.png");
                                            baseEdit.ErrorText = string.Format(Framework.Localization.Generic.NotNullableFieldIsEmpty, parameter.DisplayText);
                                            resval = false;
                                        }
									}
								});

            return resval;
		}

		/// <summary>
		/// Validation must pass before either event is raised. A modal host form closes with OK,
		/// while a non-modal host stays open.
		/// </summary>
		private void ApplyParameters()
		{
            if(!ValidateParameters()) return;
            DoOnFillData?.Invoke(reset: true, fillFromDB: false, closePreviousTransactions: true);
            DoOnRunDIScenario?.Invoke();
			Form frm = FindForm();
            if(frm == null) return;
			if(frm.Modal) frm.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Resets every editor to its defaults. Clones sort first, since true orders before false
		/// in a descending sort, so each clone is reset before its main editor. The main editor
		/// then calls ChangeOperatorValue, which rebuilds the clone and carries over the value just
		/// restored.
		/// </summary>
		private void RestoreParameters()
		{
			layoutControl1.Items.OrderByDescending(i => i.Tag?.ToString().EndsWith(CLONE_CONTROL_SUFFIX) == true).ToList().ForEach(layoutItem =>
			{
				var item = layoutItem as LayoutControlItem;
				if(item == null) return;
				var edit = item.Control as BaseEdit;
				if(edit != null)
				{
					// Stripping the suffix gives a clone the same key as its main editor, so both
					// find the same parameter.
					var parameter = _userParameters.Find(p => (p.QueryIdentifier + p.FieldName).Equals(item.Tag.ToString().Replace(CLONE_CONTROL_SUFFIX, string.Empty)));
                    if(edit.Name.ToString().EndsWith(CLONE_CONTROL_SUFFIX))
                    {
                        // With no DefaultValueTo the clone is cleared. A set DefaultValueTo whose
                        // ActualDefaultValueTo is null leaves the value as it was, and the From
                        // branch below works the same way.
                        if(parameter?.DefaultValueTo == null) edit.EditValue = null;
                        else if(parameter.ActualDefaultValueTo != null) edit.EditValue = Convert.ChangeType(parameter.ActualDefaultValueTo, parameter.FieldType);
                    }
                    else
                    {
                        if(parameter?.DefaultValueFrom == null) edit.EditValue = null;
                        else if(parameter.ActualDefaultValueFrom != null) edit.EditValue = Convert.ChangeType(parameter.ActualDefaultValueFrom, parameter.FieldType);
					// The date picker gets its default range and caption again. The multi-select
					// grid loses its selection so that the next UpdateSelection follows the new
					// EditValue.
					if(edit is PopupContainerEdit popup)
					{
						if(popup is Editor.DateRangePicker.DateRangePicker drp)
						{
							AssignDefaultDateTimeRangeValues(parameter, drp);
						}
						else
						{
							var gv = ((PopupContainerControl)popup.Properties.PopupControl).Controls[0] as GridControl;
							if(gv.FocusedView is GridView view) view.ClearSelection();
						}
						edit.Focus();
					}
					// The operator button is looked up by its "Operator" Tag on a DateEdit, then
					// on a SpinEdit. If one is found, the default operator is restored, which also
					// rebuilds or drops the clone.
					var operatorButton = (edit as DateEdit)?.Properties.Buttons.FirstOrDefault(b => b.Tag != null && b.Tag.ToString().Equals("Operator"));
					if(operatorButton == null) operatorButton = (edit as SpinEdit)?.Properties.Buttons.FirstOrDefault(b => b.Tag != null && b.Tag.ToString().Equals("Operator"));
					if(operatorButton != null) ChangeOperatorValue(operatorButton, parameter?.DefaultOperator, parameter, null);                        
                    }
				}
			});
		}

		/// <summary>
		/// Sets every tagged editor, main and clone, to null, and also clears the date picker's
		/// value and the multi-select grid's selection. Operator captions and existing clones stay
		/// as they are.
		/// </summary>
		private void ClearParameters()
		{
			layoutControl1.Items.Where(i => i.Tag != null && !string.IsNullOrEmpty(i.Tag.ToString()))
								.Cast<LayoutControlItem>()
								.ToList()
								.ForEach(item =>
								{
									var edit = item.Control as BaseEdit;
									var parameter = _userParameters.Find(p => (p.QueryIdentifier + p.FieldName).Equals(item.Tag.ToString().Replace(CLONE_CONTROL_SUFFIX, string.Empty)));
									if(edit != null && parameter != null)
									{
                                        edit.EditValue = null;
										if(edit is PopupContainerEdit popup)
										{
											if(popup is Editor.DateRangePicker.DateRangePicker drp)
											{
												drp.SetNullValue();
											}
											else
											{
												var gv = ((PopupContainerControl)popup.Properties.PopupControl).Controls[0] as GridControl;
												if(gv.FocusedView is GridView view) view.ClearSelection();
											}
											edit.Focus();
										}
									}
								});
		}

		/// <summary>
		/// Returns EditValue per layout item key, with clone keys keeping their suffix. Values
		/// whose text is empty, null included, are left out. A repeated key would make
		/// Dictionary.Add throw.
		/// </summary>
		public Dictionary<string, object> GetUserParameterValues()
		{
			var resval = new Dictionary<string, object>();
			layoutControl1.Items.Where(i => i.Tag != null && !string.IsNullOrEmpty(i.Tag.ToString()))
								.Cast<LayoutControlItem>()
								.ToList()
								.ForEach(item =>
								{
                    // For a main editor, the first layout item whose editor has the same parameter
                    // Name supplies the value, so a hidden duplicate reports the visible editor's
                    // value.
                    var twinItem = layoutControl1.Items.FirstOrDefault(i => (i as LayoutControlItem)?.Control?.Tag?.ToString() == item.Control?.Tag?.ToString()) as LayoutControlItem;
                    var controlValue = (twinItem != null) ? twinItem.Control as BaseEdit : item.Control as BaseEdit;
                    if(!string.IsNullOrEmpty(controlValue?.EditValue?.ToString()))
                    {
                        // The raw value is stored: a List<object> for a multi-select, a DateRange
                        // for the picker, otherwise a number, string or bool.
                        resval.Add(item.Tag.ToString(), controlValue?.EditValue);
                    }                    
                });

			return resval;
		}

		/// <summary>
		/// Returns the operator caption per main editor key. Any parameter with a null
		/// DefaultOperator gets "=" as a side effect. Editors other than the picker and spin edit
		/// report "=".
		/// </summary>
		public Dictionary<string, string> GetUserParameterOperators()
		{
			var resval = new Dictionary<string, string>();
			_userParameters?.ForEach(param => { if(param.DefaultOperator == null) param.DefaultOperator = "="; });
			var userParameters = layoutControl1.Items.Where(i => i.Tag != null && !string.IsNullOrEmpty(i.Tag.ToString()) && !i.Tag.ToString().EndsWith(CLONE_CONTROL_SUFFIX))
																		.Cast<LayoutControlItem>()
																		.ToList();
			userParameters.ForEach(item =>
			{
				// Non-visible editors are skipped, so their keys are missing and GetCriteriaAll
				// falls back to "=".
				if(!item.Control.Visible) return;

				var oper = "=";
				if(item.Control is Editor.DateRangePicker.DateRangePicker dateRangeControl)
				{
					oper = dateRangeControl.Properties.Buttons.FirstOrDefault(b => b.Tag != null && b.Tag.ToString().Equals("Operator"))?.Caption;
				}
				else if(item.Control is SpinEdit spinControl)
				{
					oper = spinControl.Properties.Buttons.FirstOrDefault(b => b.Tag != null && b.Tag.ToString().Equals("Operator"))?.Caption;
				}
                resval.Add(item.Tag.ToString(), oper);
			});

			return resval;
		}
        		
        public List<ParameterCondition> GetCriteriaAll(List<ParameterCondition> userConditions)
        {
            var criteriaAll = new List<ParameterCondition>();
            userConditions.ForEach(item =>
            {
                var c = new ParameterCondition()
                {
                    ConditionIndex = item.ConditionIndex,
                    Condition = item.Condition,
                    QueryIdentifier = item.QueryIdentifier
                };
                criteriaAll.Add(c);
            });

            var conditions = new List<WhereClauseCondition>();
            var userParamValues = GetUserParameterValues();
            var valueOperators = GetUserParameterOperators();
			userParamValues.ToList().ForEach(parameterValue =>
			{
				object val = parameterValue.Value;
				var queryName = parameterValue.Key;

				var isClone = parameterValue.Key.EndsWith(CLONE_CONTROL_SUFFIX);
				queryName = queryName.Replace(CLONE_CONTROL_SUFFIX, string.Empty);
				string newCond = string.Empty;
				var parameter = _userParameters.Find(p => !string.IsNullOrEmpty(p.QueryIdentifier + p.FieldName)
															&& (p.QueryIdentifier + p.FieldName).Equals(queryName));
				if(parameter != null)
				{
					// A List value from a multi-select becomes an IN list whatever the operator.
					// String and DateTime values are quoted with single quotes doubled, for
					// example "F IN ('O''Neil')" or, for ints, "F IN (3,7)". Only lists of
					// reference-typed elements, such as the multi-select's List<object>, pass the
					// IEnumerable<object> cast.
					if(val is IList list
						&& val.GetType().IsGenericType
						&& val.GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(List<>)))
					{
                        var arr = (list as IEnumerable<object>)?.ToArray();
						if(arr != null && arr.Any())
						{
							var quote = string.Empty;
							if(parameter.FieldType.Equals(typeof(string)) || parameter.FieldType.Equals(typeof(DateTime)))
							{
								quote = "'";
							}
							newCond = parameter.FieldName + " IN (" + String.Join(",", arr.Select(v => $"{quote}{v?.ToString().Replace("'", "''")}{quote}").ToArray()) + ")";
						}
					}
					else
					{
						// The operator is looked up by the base key, so a clone uses its main
						// editor's operator. Outside DateTime, "><" becomes ">" for the main
						// editor and "<" for the clone, and "=><=" becomes ">=" and "<=". Values
						// 10 and 20 with "=><=" give "F >= 10" and "F <= 20".
						var oper = valueOperators.FirstOrDefault(o => o.Key.Equals(queryName)).Value;
						if(oper == null) oper = "=";
						else if(!parameter.FieldType.Equals(typeof(DateTime)) && oper.Equals("><"))
						{
							if(isClone) oper = "<"; else oper = ">";
						}
						else if(!parameter.FieldType.Equals(typeof(DateTime)) && oper.Equals("=><="))
						{
							if(isClone) oper = "<="; else oper = ">=";
						}

						if(parameter.FieldType.Equals(typeof(int)))
						{
							// An int value is written into the SQL text directly.
							newCond = $"{parameter.FieldName} {oper} {val}";
						}
						else if(parameter.FieldType.Equals(typeof(decimal)))
						{
                            // The decimal is passed as a criteria parameter so it is written as a
                            // literal; the brackets around the column name are then stripped.
                            newCond = CriteriaOperator.Parse(parameter.FieldName + " " + oper + " ?", val)?.LegacyToString().Replace("[", string.Empty).Replace("]", string.Empty);
                        }
						else if(parameter.FieldType.Equals(typeof(string)))
						{                            
                            // Strings become a LIKE pattern with single quotes doubled and *
                            // turned into %, so "Sm*" gives "Name LIKE 'Sm%'". Without *, the
                            // pattern matches the whole text only.
                            newCond = parameter.FieldName + " LIKE '" + val.ToString().Replace("'", "''").Replace("*", "%") + "'";                                                 
                        }
                        else if(parameter.FieldType.Equals(typeof(DateTime)))
						{
							// Only a DateRange produces a condition, compared on the date part
							// against yyyyMMdd literals. The range operators use both ends, while
							// any other operator uses StartDate alone.
							var dtVal = val as DateRange;
							if(dtVal != null)
							{
								if(oper.Equals("><"))
								{
									newCond = $"CONVERT(DATE,{parameter.FieldName}) > '{dtVal.StartDate.ToString("yyyyMMdd")}' AND CONVERT(DATE,{parameter.FieldName}) < '{dtVal.EndDate.ToString("yyyyMMdd")}'";
								}
								else if(oper.Equals("=><="))
								{
									newCond = $"CONVERT(DATE,{parameter.FieldName}) >= '{dtVal.StartDate.ToString("yyyyMMdd")}' AND CONVERT(DATE,{parameter.FieldName}) <= '{dtVal.EndDate.ToString("yyyyMMdd")}'";
								}
								else
								{
									newCond = $"CONVERT(DATE,{parameter.FieldName}) {oper} '{dtVal.StartDate.ToString("yyyyMMdd")}'";
								}
							}
						}
						else if(parameter.FieldType.Equals(typeof(bool)))
						{
							// Converts the bool to a 1/0 bit; a null value produces no condition.
							var bVal = val as bool?;
							var bitVal = bVal == true ? 1 : (bVal == false ? 0 : (int?)null);
							if(bitVal != null)
							{
								newCond = $"{parameter.FieldName} {oper} {bitVal}";
							}
						}
					}

					// A second fragment for the same QueryIdentifier and parameter Name, such as a
					// clone's, is joined to the first with AND, giving "F >= 10 AND F <= 20".
					var curWhere = conditions.Find(p => p.QueryIdentifier == parameter.QueryIdentifier);
					if(curWhere != null && conditions.Find(p => p.QueryIdentifier == parameter.QueryIdentifier && p.ParameterName == parameter.Name) != null)
					{
						var w = conditions.FirstOrDefault(p => p.QueryIdentifier == parameter.QueryIdentifier && p.ParameterName == parameter.Name);
						w.Condition = w.Condition + " AND " + newCond;
					}
					else conditions.Add(new WhereClauseCondition() { QueryIdentifier = parameter.QueryIdentifier, ParameterName = parameter.Name, Condition = newCond });
				}
			});

            var tmpWhereConditions = new List<WhereClauseCondition>();
            conditions.ToList().ForEach(whereCondition =>
            {
                // Empty fragments are skipped, so their placeholders later become 1=1.
                if(!string.IsNullOrEmpty(whereCondition.Condition))
                {
                    foreach(var c in criteriaAll.Where(pc => pc.QueryIdentifier == whereCondition.QueryIdentifier))
                    {
                        // InitialCondition keeps the text as it was just before this substitution.
                        c.InitialCondition = c.Condition;
                        // When c.ConditionParamNames has entries, a fragment already recorded for
                        // the same ParameterName is used instead of the current one.
                        var updatedWhereCondition = c.ConditionParamNames.Count > 0 ? tmpWhereConditions.FirstOrDefault(nc => nc.ParameterName == whereCondition.ParameterName) : null;
                        string updatedCondition = updatedWhereCondition != null ? updatedWhereCondition.Condition : whereCondition.Condition;
                        // The placeholder form is "@" + Name + "@", replaced by the fragment
                        // wrapped as " ( fragment ) ".
                        c.Condition = c.Condition.Replace("@" + whereCondition.ParameterName + "@", " ( " + updatedCondition+ " ) ");
                        tmpWhereConditions.Add(whereCondition);                        
					}
                }
			});
            
            // Matches an @, one or more non-@ characters and a closing @, for example
            // "@Customer@". Each match becomes 1=1 so the condition stays valid SQL.
            var rxRemainingWhereConditionParameter = new Regex("@[^@]+@");
            foreach(var c in criteriaAll)
            {
                c.Condition = rxRemainingWhereConditionParameter.Replace(c.Condition, "1=1");
            }                    

            return criteriaAll;
        }
        
        /// <summary>
        /// Dispatches on the item's Tag: "Apply", "Defaults" and "Clear". Items with no Tag or any
        /// other Tag do nothing.
        /// </summary>
        private void BarManagerButtonsClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item.Tag == null) return;
            switch (e.Item.Tag.ToString())
            {
                case "Apply":
                ApplyParameters();
                break;

                case "Defaults":
                RestoreParameters();
                break;

                case "Clear":
                ClearParameters();
                break;
            };
        }
		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		/// <summary>
		/// Holds every parameter editor. Items with a non-empty Tag are the parameter items that
		/// this class adds, removes and reads.
		/// </summary>
		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraLayout.LayoutControlGroup Root;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem bbiApply;
		private DevExpress.XtraBars.BarButtonItem bbiReset;
		private DevExpress.XtraBars.BarButtonItem bbiClear;
		private DevExpress.XtraBars.Bar bar2;

		/// <summary>
		/// Disposing components also disposes barManager1, which was created with that container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds barManager1 with bar1 holding the Apply, Defaults and Clear buttons. Their Tags
		/// match the cases in BarManagerButtonsClick. It also sets up layoutControl1 with a
		/// borderless, unpadded Root and loads captions and layout from resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucUserParameters));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.bbiApply = new DevExpress.XtraBars.BarButtonItem();
			this.bbiReset = new DevExpress.XtraBars.BarButtonItem();
			this.bbiClear = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
			this.bar2 = new DevExpress.XtraBars.Bar();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.HideBarsWhenMerging = false;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.bbiApply,
			this.bbiReset,
			this.bbiClear});
			this.barManager1.MaxItemId = 3;
			this.barManager1.MdiMenuMergeStyle = DevExpress.XtraBars.BarMdiMenuMergeStyle.Never;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 2";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.bbiApply),
			new DevExpress.XtraBars.LinkPersistInfo(this.bbiReset),
			new DevExpress.XtraBars.LinkPersistInfo(this.bbiClear)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// bbiApply
			// 
			resources.ApplyResources(this.bbiApply, "bbiApply");
			this.bbiApply.Id = 0;
			this.bbiApply.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiApply.ImageOptions.SvgImage")));
			this.bbiApply.Name = "bbiApply";
			this.bbiApply.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.bbiApply.Tag = "Apply";
			this.bbiApply.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarManagerButtonsClick);
			// 
			// bbiReset
			// 
			this.bbiReset.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			resources.ApplyResources(this.bbiReset, "bbiReset");
			this.bbiReset.Id = 1;
			this.bbiReset.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiReset.ImageOptions.SvgImage")));
			this.bbiReset.Name = "bbiReset";
			this.bbiReset.Tag = "Defaults";
			this.bbiReset.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarManagerButtonsClick);
			// 
			// bbiClear
			// 
			this.bbiClear.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			resources.ApplyResources(this.bbiClear, "bbiClear");
			this.bbiClear.Id = 2;
			this.bbiClear.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiClear.ImageOptions.SvgImage")));
			this.bbiClear.Name = "bbiClear";
			this.bbiClear.Tag = "Clear";
			this.bbiClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarManagerButtonsClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = this.barManager1;
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Manager = this.barManager1;
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Manager = this.barManager1;
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Manager = this.barManager1;
			// 
			// layoutControl1
			// 
			resources.ApplyResources(this.layoutControl1, "layoutControl1");
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(744, 128, 650, 400);
			this.layoutControl1.Root = this.Root;
			// 
			// Root
			// 
			this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.Root.GroupBordersVisible = false;
			this.Root.Name = "Root";
			this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.Root.Size = new System.Drawing.Size(408, 459);
			this.Root.TextVisible = false;
			// 
			// bar2
			// 
			this.bar2.BarName = "Custom 3";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 1;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			resources.ApplyResources(this.bar2, "bar2");
			// 
			// xucUserParameters
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.layoutControl1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "xucUserParameters";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
