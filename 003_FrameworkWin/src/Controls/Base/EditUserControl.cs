/*
 * Connects a loaded database object to the WinForms editors on a layout, builds extra editors for
 * the object's custom columns, and validates and saves the object. Editors are matched to
 * properties through a property name stored in each control's Tag. Initialize must run first: it
 * sets up layout persistence, then creates custom-column editors, bindings, captions, the shared
 * error collection and the optional per-field warning checks, in that order. ValidateEditForm
 * refills the shared error collection and shows it as ribbon messages when hosted in frmEdit. Save
 * then reads that collection to decide whether to go on, asking the user when only warnings are
 * present.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Framework.Attributes;
using Framework.Automations;
using Framework.Entities.Custom;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Functions;
using Framework.Localization;
using Framework.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Framework.Entities.Customers;
using Framework.Win.Extensions;
using Framework.Win.Forms;
using Framework.Win.Localization;
using Framework.Win.Objects;
using Framework.XPO;

namespace Framework.Win.Controls.Base {
    public class EditUserControl : BaseUserControl {
        /// <summary>
        /// Created by InitializeErrorProvider and cleared and refilled on each ValidateEditForm
        /// call; Save reads its critical-error and warning flags. It stays null until Initialize
        /// runs, so ValidateEditForm and Save need Initialize to have been called first.
        /// </summary>
        protected ErrorInfoExtCollection _errorInfoExtCollection;
        /// <summary>
        /// Only created when HasFieldChecks is true and an object is loaded; ValidateEditForm runs
        /// the field checks only when this is non-null.
        /// </summary>
        DXErrorProvider _fieldChecks;

        /// <summary>
        /// These prefixes are joined with "_" and the custom column name, e.g. column "Color" gives
        /// editor "customEditor_Color" and layout item "customLayout_Color".
        /// InitializeCustomFieldEditors finds existing layout items by that name, so renaming a
        /// prefix stops existing items from matching and a second editor is added.
        /// </summary>
        public const string customEditorPrefix = "customEditor";
        public const string customLayoutPrefix = "customLayout";
        public const string customGridColumnPrefix = "customGridColumn";
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Null when no object is loaded or when its session is not an IDBItemSession.
        /// </summary>
        public override IDBItemSession Session {
            get {
                return LoadedObject?.Session as IDBItemSession;
            }
        }

        /// <summary>
        /// Null without a loaded object. Most methods below call GetProperty on this without a null
        /// check, so they need LoadedObject to be set.
        /// </summary>
        public override Type LoadedObjectType {
            get {
                return LoadedObject?.GetType();
            }
        }

        /// <summary>
        /// Hidden from designer serialization, so the forms designer never writes this property
        /// into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual BaseDBItem LoadedObject { get; set; }

        /// <summary>
        /// The layout control the derived editor places its fields in.
        /// </summary>
        public LayoutControl LayoutControl => Controls.OfType<LayoutControl>().FirstOrDefault();

        /// <summary>
        /// Returns true by default; derived editors override it to hide the menu item.
        /// </summary>
        public virtual bool ShowSaveMenuItem {
            get {
                return true;
            }
        }

        public virtual bool ShowSaveAndNewMenuItem {
            get {
                return true;
            }
        }

        /// <summary>
        /// Looks the group up by name on every access and creates and adds it only when it is
        /// missing, so repeated reads return the same group. The default caption is the plural
        /// caption of CustomDBItem, which InitializeCustomFieldEditors may replace. It needs a
        /// LayoutControl among the direct child controls.
        /// </summary>
        public LayoutControlGroup CustomColumnGroup {
            get {
                var customGroup = LayoutControl.Items.FirstOrDefault(f => f.Name == "lcgCustomColumns") as LayoutControlGroup;
                if (customGroup == null) {
                    customGroup = new LayoutControlGroup() {
                        Name = "lcgCustomColumns",
                        Text = Framework.Extensions.GetCaption(typeof(CustomDBItem), CaptionType.Plural),
                        CustomizationFormText = this.Text,
                        ShowInCustomizationForm = true
                    };
                    LayoutControl.AddGroup(customGroup);
                }

                return customGroup;
            }
        }

        public EditUserControl() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only stores the object. Initialize still has to be called before the bindings and checks
        /// exist.
        /// </summary>
        public EditUserControl(BaseDBItem loadedObject)
            : this() {
            LoadedObject = loadedObject;
        }

        /// <summary>
        /// Custom editors are created before bindings and captions run. Their controls either have
        /// no Tag or carry a CustomDBItemColumn in it, which the string-Tag checks in BindControl
        /// and CaptionControl skip. Field checks come last, so their first pass sees the bound
        /// editors.
        /// </summary>
        public override void Initialize() {
            base.Initialize();

            // With persisted layouts the customization form learns the object type when it opens,
            // and the bindings are re-read when it closes. Otherwise users cannot customize the
            // layout at all.
            if (PersistLayout) {
                LayoutControlHelper.Setup(LayoutControl, LoadedObjectType);
                LayoutControl.RegisterUserCustomizationForm(typeof(LayoutCustomizationForm));
                LayoutControl.ShowCustomization += (s, e) => {
                    ((LayoutCustomizationForm)LayoutControl.CustomizationForm).ObjectType = LoadedObjectType;
                };
                LayoutControl.HideCustomization += (s, e) => {
                    RefreshBindings();
                };
            }
            else {
                LayoutControl.AllowCustomization = false;
            }

            InitializeCustomFieldEditors();
            InitializeBindings();
            InitializeCaptions();
            InitializeErrorProvider();
            InitializeFieldChecks();
        }

        /// <summary>
        /// Each call replaces the collection, dropping any earlier errors.
        /// </summary>
        protected void InitializeErrorProvider() {
            _errorInfoExtCollection = new ErrorInfoExtCollection();
        }

        /// <summary>
        /// Hook for derived editors: override this to return true to turn on per-field warning
        /// checks.
        /// </summary>
        protected virtual bool HasFieldChecks {
            get {
                return false;
            }
        }

        /// <summary>
        /// Hook paired with HasFieldChecks. It returns a warning text for the named property, and
        /// null or empty means the value is fine.
        /// </summary>
        protected virtual string CheckFieldValue(string propertyName) {
            return null;
        }

        /// <summary>
        /// Collects every BaseEdit whose Tag names a property of the loaded type and records each
        /// property's value at open time. It re-shows all warnings whenever an editor is validated,
        /// then shows them once right away.
        /// </summary>
        void InitializeFieldChecks() {
            if (!HasFieldChecks || LoadedObject == null)
                return;

            _fieldChecks = new DXErrorProvider(this);
            _checkedEdits = this.GetAllControls().OfType<BaseEdit>()
                .Where(edit => {
                    var propertyName = edit.Tag as string;
                    return propertyName != null && LoadedObjectType.GetProperty(propertyName) != null;
                })
                .ToList();
            foreach (var edit in _checkedEdits) {
                var propertyName = (string)edit.Tag;
                // Snapshot used by AddFieldCheckWarnings, so only fields changed since opening add
                // warnings to the save check.
                _valuesWhenOpened[propertyName] = LoadedObjectType.GetProperty(propertyName).GetValue(LoadedObject);
                edit.Validated += (s, e) => {
                    ShowFieldChecks();
                };
                // BeginInvoke defers the check until the current event processing has finished.
                // The handler only clears an existing warning once the check passes; new warnings
                // appear only on Validated or ValidateEditForm.
                edit.EditValueChanged += (_, _) => this.BeginInvoke(() => {
                    if (!string.IsNullOrEmpty(_fieldChecks.GetError(edit)) && string.IsNullOrEmpty(CheckFieldValue(propertyName)))
                        _fieldChecks.SetError(edit, null);
                });
            }
            ShowFieldChecks();
        }

        /// <summary>
        /// Sets a warning icon on each checked editor, or clears it by passing ErrorType.None when
        /// the check returns null or empty.
        /// </summary>
        void ShowFieldChecks() {
            foreach (var edit in _checkedEdits) {
                var message = CheckFieldValue((string)edit.Tag);
                _fieldChecks.SetError(edit, message, string.IsNullOrEmpty(message) ? ErrorType.None : ErrorType.Warning);
            }
        }

        /// <summary>
        /// Compares the current property value with the open-time snapshot using object.Equals. For
        /// example, a Name opened as "A" and now "B", whose check returns "too short", adds the
        /// warning "&lt;Name caption&gt;: too short". Unchanged fields add nothing here, even if
        /// they still show a warning icon.
        /// </summary>
        void AddFieldCheckWarnings() {
            foreach (var edit in _checkedEdits) {
                var propertyName = (string)edit.Tag;
                var property = LoadedObjectType.GetProperty(propertyName);
                if (!Equals(property.GetValue(LoadedObject), _valuesWhenOpened.GetValueOrDefault(propertyName))) {
                    var checkMessage = CheckFieldValue(propertyName);
                    if (!string.IsNullOrEmpty(checkMessage))
                        _errorInfoExtCollection.Add(new ErrorInfoExt(property.GetCaption() + ": " + checkMessage, ErrorType.Warning));
                }
            }
        }

        /// <summary>
        /// Keyed by property name; editors sharing a Tag read the same property, so they share one
        /// entry.
        /// </summary>
        readonly Dictionary<string, object> _valuesWhenOpened = new Dictionary<string, object>();
        List<BaseEdit> _checkedEdits = new List<BaseEdit>();

        /// <summary>
        /// Called after layout customization closes. For each binding on a tagged control, it
        /// builds a Binding with the same control property and data member against the current
        /// LoadedObject and calls ReadValue on it.
        /// </summary>
        public void RefreshBindings() {
            this.GetAllControls()
            .Where(c => c.Tag != null)
            .ToList()
            .ForEach(ctrl => {
                ctrl.DataBindings.Cast<Binding>().ToList().ForEach(dataBinding => {
                    dataBinding = new Binding(dataBinding.PropertyName, LoadedObject, dataBinding.BindingMemberInfo.BindingField, true, DataSourceUpdateMode.OnPropertyChanged);
                    dataBinding.ReadValue();
                });
            });
        }

        /// <summary>
        /// Binds every tagged control once. BindControl adds bindings without removing existing
        /// ones, and WinForms rejects a second binding to the same control property, so calling
        /// this again for the same controls throws.
        /// </summary>
        public virtual void InitializeBindings() {
            this.GetAllControls()
            .Where(c => c.Tag != null)
            .ToList()
            .ForEach(BindControl);
        }

        /// <summary>
        /// For editors added after Initialize: binds the control and sets its layout caption in one
        /// step.
        /// </summary>
        protected void BindAdded(Control ctrl) {
            BindControl(ctrl);
            CaptionControl(ctrl);
        }

        /// <summary>
        /// Does nothing unless Tag is a non-empty string naming a public property of the loaded
        /// type. The branch order matters because DateEdit, SpinEdit, MemoEdit and the lookups
        /// derive from TextEdit or ButtonEdit, so the more specific types are tested first.
        /// </summary>
        void BindControl(Control ctrl) {
            var fld = ctrl.Tag as string;
            if (string.IsNullOrEmpty(fld))
                return;

            if (LoadedObjectType.GetProperty(fld) == null)
                return;

            if (string.IsNullOrEmpty(fld))
                return;

            var prop = LoadedObjectType.GetProperty(fld);
            if (prop == null) return;

            // Matches the attribute by exact type, so a subclass of PropertySettingsAttribute is
            // not picked up here.
            var settings = prop?.GetCustomAttributes(true).FirstOrDefault(ca => ca.GetType().Equals(typeof(PropertySettingsAttribute))) as PropertySettingsAttribute;

            // IdFieldName swaps only the bound member. For example, Tag "Customer" with
            // IdFieldName "CustomerId" binds EditValue to CustomerId, while lookup filling and
            // column size still use the Customer property.
            var name = fld;
            if (!string.IsNullOrEmpty(settings?.IdFieldName)) {
                name = settings.IdFieldName;
            }
            
            if (ctrl is DateEdit dateEdit) {
                if (settings?.ShowTime == true) {
                    // "g" is the general date with short time pattern of the current culture, also
                    // used as the display format.
                    dateEdit.Properties.EditMask = "g";
                    dateEdit.Properties.UseMaskAsDisplayFormat = true;
                    dateEdit.Properties.CalendarTimeEditing = DefaultBoolean.True;
                }
                ctrl.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            else if (ctrl is MemoEdit memoEdit) {
                memoEdit.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);

                // A positive XPO column size caps the text length; a size of zero or less leaves
                // MaxLength unchanged.
                var columnInfo = XPOHelper.GetColumnInfo(LoadedObject.ClassInfo, fld);
                if (columnInfo != null) {
                    if (columnInfo.Size > 0)
                        memoEdit.Properties.MaxLength = columnInfo.Size;
                }
            }
            else if (ctrl is Win.Controls.Editor.EnumComboBoxEdit enumComboBoxEdit) {
                enumComboBoxEdit.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
                enumComboBoxEdit.Properties.EnumType = prop.PropertyType;
            }
            else if (ctrl is Editor.AdvancedSearchLookupEdit advancedSearchLookupEdit) {
                // Formatting is disabled for lookups, so EditValue reaches the property without
                // the format and parse step.
                advancedSearchLookupEdit.DataBindings.Add("EditValue", LoadedObject, name, false, DataSourceUpdateMode.OnPropertyChanged);

                // BaseDBItem-derived property types are filled from the current session, and Type
                // properties from the loaded type. For any other property type no data source is
                // set here.
                if (prop.PropertyType.IsSubclassOf(typeof(BaseDBItem))) {
                    advancedSearchLookupEdit.FillFromDBItem(prop.PropertyType, Session);
                }
                else if (prop.PropertyType == typeof(Type)) {
                    advancedSearchLookupEdit.FillFromType(LoadedObjectType);
                }
            }
            else if (ctrl is TreeListLookUpEdit treeListLookupEdit) {
                treeListLookupEdit.DataBindings.Add("EditValue", LoadedObject, name, false, DataSourceUpdateMode.OnPropertyChanged);
                treeListLookupEdit.FillFromDBItem(prop.PropertyType, Session);
            }
            else if (ctrl is SearchLookUpEdit searchLookLookupEdit) {
                searchLookLookupEdit.DataBindings.Add("EditValue", LoadedObject, name, false, DataSourceUpdateMode.OnPropertyChanged);

                if (prop.PropertyType.IsSubclassOf(typeof(BaseDBItem))) {
                    searchLookLookupEdit.FillFromDBItem(prop.PropertyType, Session);
                }
                else if (prop.PropertyType == typeof(Type)) {
                    searchLookLookupEdit.FillFromType(LoadedObjectType);
                }
            }
            else if (ctrl is SpinEdit spinEdit) {
                spinEdit.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
                // Applied only to decimal properties whose display format was left empty in the
                // designer. For example, 1234.5 displays as "1,234.50" and edits as "1234.50",
                // while 1.23456 displays as "1.2346".
                if (prop.PropertyType.GetActualType() == typeof(decimal)) {
                    if (string.IsNullOrEmpty(spinEdit.Properties.DisplayFormat.FormatString)) {
                        spinEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
                        spinEdit.Properties.DisplayFormat.FormatString = "#,##0.00##";
                        spinEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
                        spinEdit.Properties.EditFormat.FormatString = "0.00##";
                    }
                }
            }
            else if (ctrl is TreeListLookUpEdit) {
                ctrl.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            else if (ctrl.GetType() == typeof(TextEdit)) {
                var textEdit = ctrl as TextEdit;
                textEdit.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);


                var columnInfo = XPOHelper.GetColumnInfo(LoadedObject.ClassInfo, fld);
                if (columnInfo != null) {
                    if (columnInfo.Size > 0)
                        textEdit.Properties.MaxLength = columnInfo.Size;
                }
            }
            else if (ctrl is CheckEdit) {
                ctrl.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            else if (ctrl is Editor.CollectionEditUserControl collectionEditUserControl) {
                // The collection editor also gets the owning object as its ParentItem.
                collectionEditUserControl.DataBindings.Add("DataSource", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
                collectionEditUserControl.ParentItem = LoadedObject;
            }
            else if (ctrl is GridControl gridControl) {
                // The view is set up for the element type taken from the property's first generic
                // argument, e.g. a collection of Order gives Order. Returning when the focused
                // view is not a GridView also skips the read-only handling at the end.
                gridControl.DataBindings.Add("DataSource", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
                var gridView = gridControl.FocusedView as GridView;
                if (gridView == null) return;

                gridView.Setup(prop.PropertyType.GenericTypeArguments.FirstOrDefault(), Session, true, true);
            }
            else if (ctrl is Zoople.HTMLEditControl) {
                // The HTML editor binds its DocumentHTML property instead of EditValue.
                ctrl.DataBindings.Add("DocumentHTML", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            else if (ctrl is ToggleSwitch) {
                ctrl.DataBindings.Add("IsOn", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            else if (ctrl is ButtonEdit buttonEdit) {
                ctrl.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            else if (ctrl is PictureEdit pictureEdit) {
                // Store mode Object keeps the image itself as the edit value; Squeeze shrinks
                // large images to fit without enlarging small ones.
                pictureEdit.Properties.PictureStoreMode = DevExpress.XtraEditors.Controls.PictureStoreMode.Object;
                pictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
                ctrl.DataBindings.Add("EditValue", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            else if (ctrl is ListBoxControl) {
                ctrl.DataBindings.Add("DataSource", LoadedObject, name, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            else {
                // Unknown control types get no binding; the debugger breaks here only when one is
                // attached. Enabled is still set below.
                if (Debugger.IsAttached)
                    Debugger.Break();
            }

            // With no settings attribute, the null-conditional yields null and the editor stays
            // enabled; ReadOnly = true disables it.
            ctrl.Enabled = !settings?.ReadOnly ?? true;
        }

        public virtual void InitializeCaptions() {
            this.GetAllControls()
            .Where(c => c.Tag != null)
            .ForEach(CaptionControl);

        }

        /// <summary>
        /// Only controls whose direct parent is a LayoutControl get a caption, written as the
        /// property caption followed by ": ".
        /// </summary>
        void CaptionControl(Control ctrl) {
            if (ctrl.Tag is string fld) {
                var prop = LoadedObjectType.GetProperty(fld);
                if (prop == null) return;

                if (ctrl.Parent is not LayoutControl layoutControl) return;
                var item = (BaseLayoutItem)layoutControl.GetItemByControl(ctrl);
                item.Text = prop.GetCaption() + ": ";
                item.CustomizationFormText = item.Text;
            }
        }

        /// <summary>
        /// Checks every control that has at least one binding, then field-check warnings, then the
        /// object's automation validations. Ribbon messages are cleared and rebuilt only when the
        /// form is an frmEdit, so they always show the latest run.
        /// </summary>
        public virtual void ValidateEditForm() {
            _errorInfoExtCollection.Clear();
            this.GetAllControls()
            .Where(c => c.DataBindings.Count > 0)
            .ForEach(ctrl => {
                CheckPropertyIsNullable(ctrl);
                CheckPropertyIsUnique(ctrl);
            });

            if (_fieldChecks != null) {
                ShowFieldChecks();
                AddFieldCheckWarnings();
            }

            if (LoadedObject != null) {
                AutomationHelper.PerformAutomationValidation(LoadedObject, AutomationPlacement.Validation).ForEach(error => {
                    _errorInfoExtCollection.Add(error);
                });
            }

            var ribbon = FindForm() is Win.Forms.frmEdit frm ? frm.Ribbon : null;
            if (ribbon == null)
                return;

            ribbon.Messages.Clear();
            _errorInfoExtCollection.ForEach(error => {
                // Critical, Warning and Information map to the matching message box icons; any
                // other error type shows no icon.
                MessageBoxIcon quickBarIcon = MessageBoxIcon.None;
                if (error.ErrorType == ErrorType.Critical) {
                    quickBarIcon = MessageBoxIcon.Error;
                }
                else if (error.ErrorType == ErrorType.Warning) {
                    quickBarIcon = MessageBoxIcon.Warning;
                }
                else if (error.ErrorType == ErrorType.Information) {
                    quickBarIcon = MessageBoxIcon.Information;
                }

                var args = new RibbonMessageArgs();
                args.Text = error.ErrorText;
                args.Icon = quickBarIcon;

                ribbon.ShowMessage(args);
            });
        }

        /// <summary>
        /// Reads EditValue by reflection, so controls without that property, such as grids, are
        /// skipped. fldIsNullable becomes true for a non-nullable XPO column or an IsRequired
        /// setting. An error is raised only if a PropertySettingsAttribute exists, so a
        /// non-nullable column without the attribute never fails here.
        /// </summary>
        void CheckPropertyIsNullable(Control control) {
            var prop = control.GetType().GetProperty("EditValue");
            if (prop != null) {
                var fld = control.Tag as string;
                if (string.IsNullOrEmpty(fld))
                    return;

                var value = prop.GetValue(control);
                var property = LoadedObjectType.GetProperty(fld);
                if (property == null) return;

                var fldIsNullable = false;
                var columnInfo = XPOHelper.GetColumnInfo(LoadedObject.ClassInfo, fld);
                if (columnInfo != null) {
                    fldIsNullable = !columnInfo.IsNullable;
                }

                var settings = property.GetCustomAttributes<PropertySettingsAttribute>(true).FirstOrDefault();
                var valueIsEmpty = value == null || (value == DBNull.Value);

                if (settings?.IsRequired ?? false) {
                    fldIsNullable = true;
                    // Only for required fields does a whitespace-only string count as empty; for
                    // example, "  " in a required Name gives a critical error.
                    valueIsEmpty = valueIsEmpty || value is string s && string.IsNullOrWhiteSpace(s);
                }

                if (settings != null && fldIsNullable && valueIsEmpty) {
                    _errorInfoExtCollection.Add(new ErrorInfoExt(string.Format(Framework.Localization.Generic.NotNullableFieldIsEmpty, property.GetCaption()), ErrorType.Critical));
                }
            }
        }

        /// <summary>
        /// Uses the editor's current EditValue rather than the property value. Any field for which
        /// IsUniqueValue returns false adds a critical error that names the value and the field
        /// caption.
        /// </summary>
        void CheckPropertyIsUnique(Control control) {
            var prop = control.GetType().GetProperty("EditValue");
            if (prop != null) {
                var fld = control.Tag as string;
                if (string.IsNullOrEmpty(fld))
                    return;

                var value = prop.GetValue(control);
                var property = LoadedObjectType.GetProperty(fld);
                if (property == null) return;


                if (!LoadedObject.IsUniqueValue(fld, value)) {
                    _errorInfoExtCollection.Add(new ErrorInfoExt(string.Format(Framework.Localization.Generic.FieldValueIsNotUnique, value, property.GetCaption()), ErrorType.Critical));
                }
            }
        }

        /// <summary>
        /// RefreshSuggestedRegCode runs before validation for numbered items. Critical errors make
        /// this return false. Warnings close the wait form so the question is visible: Yes reopens
        /// it and saves the object, No returns false. With neither, it returns true without calling
        /// LoadedObject.Save here.
        /// </summary>
        public virtual bool Save() {
            (LoadedObject as NumberedDBItem)?.RefreshSuggestedRegCode();
            ValidateEditForm();
            var resval = !_errorInfoExtCollection.HasCriticalErrors;

            if (resval) {
                if (_errorInfoExtCollection.HasWarnings) {
                    Functions.CloseWaitForm();
                    if (XtraMessageBox.Show(Localization.Generic.IgnoreWarningsAndContinue, Localization.Generic.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                        Functions.ShowWaitForm(FindForm(), Framework.Localization.Generic.Saving);
                        LoadedObject.Save();
                    }
                    else {
                        resval = false;
                    }
                }
            }

            return resval;
        }

        /// <summary>
        /// Empty by default; derived editors override this to add their own buttons.
        /// </summary>
        public virtual List<BarItem> GetExtraToolbarButtons() {
            return new List<BarItem>();
        }

        /// <summary>
        /// Skips the check when no object is loaded or the user's role has no permission entry for
        /// the type. A new object needs CanCreate and an existing one needs CanEdit; otherwise
        /// AccessDeniedException is thrown naming the missing right.
        /// </summary>
        protected override void ValidatePermissions() {
            if (LoadedObjectType == null || LoadedObject == null)
                return;

            var permission = GlobalVariables.CustomerUser?.UserRoleId?.Permissions?.FirstOrDefault(p => p.Type == LoadedObjectType);
            if (permission == null)
                return;

            var hasEditRights = true;
            var MissingRight = "";

            if (LoadedObject.IsNew() && !permission.CanCreate) {
                hasEditRights = false;
                MissingRight = Win.Localization.Generic.PermissionCreate;
            }
            else if (!LoadedObject.IsNew() && !permission.CanEdit) {
                hasEditRights = false;
                MissingRight = Win.Localization.Generic.PermissionEdit;
            }

            if (!hasEditRights) {
                throw new AccessDeniedException(LoadedObjectType, MissingRight);
            }
        }

        /// <summary>
        /// The group caption is replaced only when at least one custom column exists and the custom
        /// item has a non-blank singular caption. Without custom columns, the group is never
        /// accessed here, so it is not created.
        /// </summary>
        public virtual void InitializeCustomFieldEditors() {
            var customColumns = CustomDBItemHelper.GetCustomColumns(LoadedObjectType, Session);
            var groupCaption = customColumns.Count == 0 ? null : CustomDBItemHelper.GetCustomDBItem(LoadedObjectType, Session)?.CaptionSingle;

            if (!string.IsNullOrWhiteSpace(groupCaption)) {
                CustomColumnGroup.Text = CustomColumnGroup.CustomizationFormText = groupCaption;
            }

            customColumns.ForEach(col => {
                var layoutItem = LayoutControl.Items.FirstOrDefault(f => f.Name.Equals(customLayoutPrefix + "_" + col.Name));
                if (layoutItem == null) {
                    AddCustomEditor(col);
                }
                else {
                    // Layout items that sit in the layout's hidden list are moved back into the
                    // custom column group instead of creating a second editor.
                    if (layoutItem.IsHidden) {
                        layoutItem.Parent = CustomColumnGroup;
                    }
                }
            });
        }

        /// <summary>
        /// Chooses the editor by column type and binds it, with formatting disabled, to a member
        /// named after the column. DBItem columns get a lookup that writes its own value, so they
        /// get no binding. Unknown column types add nothing.
        /// </summary>
        public void AddCustomEditor(CustomDBItemColumn customColumn) {
            var newEditor = default(Control);
            var propertyName = string.Empty;
            var customColumnName = string.Empty;

            switch (customColumn.ColumnType) {
            case CustomColumnType.Integer:
                newEditor = new SpinEdit();
                (newEditor as SpinEdit).Properties.IsFloatValue = false;
                propertyName = "EditValue";
                customColumnName = customColumn.Name;
                break;
            case CustomColumnType.Decimal:
                newEditor = new SpinEdit();
                (newEditor as SpinEdit).Properties.IsFloatValue = true;
                (newEditor as SpinEdit).Properties.DisplayFormat.FormatType = FormatType.Numeric;
                (newEditor as SpinEdit).Properties.DisplayFormat.FormatString = "#,##0.00##";
                (newEditor as SpinEdit).Properties.EditFormat.FormatType = FormatType.Numeric;
                (newEditor as SpinEdit).Properties.EditFormat.FormatString = "0.00##";
                propertyName = "EditValue";
                customColumnName = customColumn.Name;
                break;
            case CustomColumnType.TextSmall:
                newEditor = new TextEdit();
                propertyName = "EditValue";
                customColumnName = customColumn.Name;
                break;
            case CustomColumnType.TextMax:
                newEditor = new MemoEdit();
                propertyName = "EditValue";
                customColumnName = customColumn.Name;
                break;
            case CustomColumnType.Boolean:
                newEditor = new ToggleSwitch();
                (newEditor as ToggleSwitch).Properties.ShowText = false;
                // Boolean columns bind the switch's IsOn instead of EditValue.
                propertyName = "IsOn";
                customColumnName = customColumn.Name;
                break;
            case CustomColumnType.DateTime:
                newEditor = new DateEdit();
                propertyName = "EditValue";
                customColumnName = customColumn.Name;
                break;
            case CustomColumnType.DBItem:
                newEditor = CreateSearchLookUpEdit(customColumn);
                break;
            }

            if (newEditor == null)
                return;

            newEditor.Name = customEditorPrefix + "_" + customColumn.Name;

            if (!string.IsNullOrEmpty(propertyName) && !string.IsNullOrEmpty(customColumnName)) {
                newEditor.DataBindings.Add(propertyName, LoadedObject, customColumnName, false, DataSourceUpdateMode.OnPropertyChanged);
            }

            var newLayoutItem = CustomColumnGroup.Items.AddItem() as LayoutControlItem;
            newLayoutItem.Name = customLayoutPrefix + "_" + customColumn.Name;
            newLayoutItem.Text = customColumn.DisplayText;
            newLayoutItem.CustomizationFormText = customColumn.DisplayText;
            newLayoutItem.Control = newEditor;
            newLayoutItem.TextVisible = true;
        }

        /// <summary>
        /// Builds a lookup listing the column's item type by its "Header" member, sorted ascending,
        /// with column headers hidden. Its Tag holds the CustomDBItemColumn rather than a string,
        /// so the string-Tag binding and checks skip it.
        /// </summary>
        private SearchLookUpEdit CreateSearchLookUpEdit(CustomDBItemColumn customColumn) {
            var resval = new Editor.AdvancedSearchLookupEdit();

            var gridCol = resval.Properties.View.Columns.Add();
            gridCol.Name = customGridColumnPrefix + "_" + customColumn.Name;
            gridCol.Caption = Win.Localization.Generic.Description;
            gridCol.FieldName = "Header";
            gridCol.Visible = true;
            gridCol.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            gridCol.SortIndex = 1;

            // Starting from "1 = 1" keeps a non-null criteria when the column defines none;
            // otherwise the column criteria are combined with it by And.
            var criteria = CriteriaOperator.Parse("1 = 1");
            if (!ReferenceEquals(customColumn.Criteria, null)) {
                criteria = CriteriaOperator.And(criteria, customColumn.Criteria);
            }

            // The query runs in the loaded object's session only when that session is an XPO
            // Session; otherwise the cast yields null.
            var data = new XPCollection(Session as Session, customColumn.DBItemType, criteria);
            resval.Properties.DataSource = data;
            resval.Properties.DisplayMember = "Header";
            resval.Properties.View.OptionsView.ShowColumnHeaders = false;
            resval.Properties.NullText = string.Empty;
            resval.Tag = customColumn;

            // The initial value is set before the change handler is attached, so loading it does
            // not write back to the object.
            RefreshCustomColumnSearchLookupEdit(customColumn, resval);

            var prop = LoadedObject.ClassInfo.FindMember(customColumn.Name);
            // Writes the selection through the XPO member info; if the object's class has no
            // member with the column name, changes are ignored.
            resval.EditValueChanged += (s, e) => {
                if (prop == null)
                    return;

                prop.SetValue(LoadedObject, resval.EditValue);
            };

            return resval;
        }

        /// <summary>
        /// Copies the member's current value into the lookup, leaving it unchanged when the class
        /// has no such member.
        /// </summary>
        private void RefreshCustomColumnSearchLookupEdit(CustomDBItemColumn customColumn, SearchLookUpEdit searchLookUpEdit) {
            var prop = LoadedObject.ClassInfo.FindMember(customColumn.Name);
            if (!ReferenceEquals(prop, null)) {
                searchLookUpEdit.EditValue = prop.GetValue(LoadedObject);
            }
        }

        /// <summary>
        /// Disposes the designer component container, then lets the base class dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
