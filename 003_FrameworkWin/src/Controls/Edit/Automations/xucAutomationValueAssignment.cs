/*
 * Edits one AutomationValueAssignment in a form that binds each editor to the assignment and shows
 * value editors according to the chosen input type. It also works out the CLR type of the target
 * property from the parent action's result type. The item constructor stores the assignment,
 * prepares the script editor and calls Initialize, which fills the lookups and the select list
 * before it adds the data bindings. Edits to the property expression refresh the type label and
 * the select-list visibility, and so does a change of input type. The select list is a database
 * lookup for BaseDBItem properties or an enum combo for enum properties.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Framework.Automations;
using Framework.XPO;
using Framework.Win.Helpers;
using Framework.Win.Objects;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Xpo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.Utils;
using System.Data;

namespace Framework.Win.Controls.Edit.Automations
{
    public partial class xucAutomationValueAssignment : XtraUserControl
    {
        /// <summary>
        /// Every method below reads this, so it must be set before Initialize runs; the item
        /// constructor sets it first.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public AutomationValueAssignment ValueAssignment { get; set; }

        /// <summary>
        /// Nothing is stored between reads, so each get repeats the reflection or metadata lookup,
        /// and for plain types it also creates a new instance.
        /// </summary>
        public Type PropertyActualType
        {
            get
            {
                return CacheType();


            Type CacheType()
            {
                // A null result type means the target property cannot be resolved, so callers get
                // null and show no select list.
                var resultType = (ValueAssignment.Parent as AutomationAction).ResultType;

                if (resultType == null)
                    return null;


                Type propertyType = null;

                // For column records the property text may carry brackets, which are stripped
                // before a case-insensitive match: "[customerId]" becomes "customerId" and matches
                // a record property named "CustomerId".
                if (AutomationHelper.IsColumnRecordType(resultType))
                {
                    string propertyName = ValueAssignment.Property?.Replace("[", string.Empty).Replace("]", string.Empty);

                    propertyType = (ValueAssignment.Parent as AutomationAction).GetRecordProperties().FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase))?.Type;
                }
                else if (resultType.IsSubclassOf(typeof(BaseDBItem)))
                {
                    // BaseDBItem types are resolved through XPO member metadata, so nested paths
                    // use persistent member info rather than reflection.
                    AutomationHelper.FindNestedProperty(resultType, ValueAssignment.Property, out var _, out DevExpress.Xpo.Metadata.XPMemberInfo xpMemberInfo, out var _);
                    propertyType = xpMemberInfo?.MemberType;
                }
                else
                {
                    // Other types are resolved by reflection against a fresh instance, which
                    // Activator.CreateInstance can only build if the type has a public
                    // parameterless constructor.
                    object obj = Activator.CreateInstance(resultType);
                    AutomationHelper.FindNestedProperty(resultType, ValueAssignment.Property, out var _, out PropertyInfo propertyInfo, out _, obj);
                    propertyType = propertyInfo?.PropertyType;
                }

                if (propertyType == null)
                    return propertyType;

                // Nullable<T> is unwrapped so a nullable enum such as Status? still passes the
                // IsEnum checks and the label shows "Status".
                if (propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    propertyType = propertyType.GetGenericArguments().FirstOrDefault();

                return propertyType;
            }
            }
        }


        /// <summary>
        /// Text shown in sliPropertyType; null when the property type cannot be resolved.
        /// </summary>
        public string PropertyActualTypeString => PropertyActualType?.Name;

        
        /// <summary>
        /// True only for BaseDBItem subclasses; an unresolved type gives false.
        /// </summary>
        public bool IsForeignKey => PropertyActualType?.IsSubclassOf(typeof(BaseDBItem)) ?? false;

        #region Constructors

        /// <summary>
        /// The expression editors get their object type and columns when they open, through the
        /// BeforeEditorShow handlers, because those depend on the parent action's state at that
        /// moment.
        /// </summary>
        public xucAutomationValueAssignment()
        {
            InitializeComponent();

            seScript.CurrentGlobalData = AutomationScriptEditorHelper.GetGlobalDataNames();
            seScript.ExternalLibrariesPath = AutomationHelper.GetExternalLibrariesPath();

            eeProperty.Properties.BeforeEditorShow += eeProperty_BeforeEditorShow;
            eeExpression.Properties.BeforeEditorShow += eeExpression_BeforeEditorShow;
        }

        /// <summary>
        /// The assignment must be stored before SetupScriptEditor and Initialize, which both read
        /// it; help text and the required mark are applied once the layout items exist.
        /// </summary>
        public xucAutomationValueAssignment(AutomationValueAssignment item) : this()
        {
            ValueAssignment = item;
            AutomationScriptEditorHelper.SetupScriptEditor(seScript, ValueAssignment.GetVariables(), ValueAssignment);

            bindingSource.DataSource = ValueAssignment;

            Initialize();

            AutomationUIHelp.ApplyLayoutHelp(layoutControl1, "ValueAssignment");
            AutomationUIHelp.MarkRequired(lciProperty);
        }

        #endregion

        /// <summary>
        /// Call once per instance: InitializeBindings adds bindings each time, and WinForms rejects
        /// a second binding to the same control property. Lookup data sources are filled first, so
        /// the bound values have lists to resolve against.
        /// </summary>
        public void Initialize()
        {
            InitializeLookupEdits();
            GetFieldNames();
            FillSelectList();
            InitializeBindings();
        }

        private void InitializeBindings()
        {
            // OnPropertyChanged pushes each edit into the assignment at once instead of on
            // validation.
            ceEnabled.DataBindings.Add(nameof(ceEnabled.Checked), this.ValueAssignment, nameof(ValueAssignment.Enabled), true, DataSourceUpdateMode.OnPropertyChanged);
            seIndex.DataBindings.Add(nameof(seIndex.EditValue), this.ValueAssignment, nameof(ValueAssignment.Index), true, DataSourceUpdateMode.OnPropertyChanged);
            eeProperty.DataBindings.Add(nameof(eeProperty.EditValue), this.ValueAssignment, nameof(ValueAssignment.Property), true, DataSourceUpdateMode.OnPropertyChanged);
            // PropertyActualTypeString raises no change notification, so this binding is re-read
            // by hand in UpdatePropertyType.
            sliPropertyType.DataBindings.Add(nameof(sliPropertyType.Text), this, nameof(PropertyActualTypeString), true, DataSourceUpdateMode.OnPropertyChanged);
            ecbType.DataBindings.Add(nameof(ecbType.EditValue), this.ValueAssignment, nameof(ValueAssignment.Type), true, DataSourceUpdateMode.OnPropertyChanged);
            // nameof yields just "Text", so this binds eeExpression's own Text property.
            eeExpression.DataBindings.Add(nameof(eeProperty.Text), this.ValueAssignment, nameof(ValueAssignment.Expression), true, DataSourceUpdateMode.OnPropertyChanged);
            seScript.DataBindings.Add(nameof(seScript.ScriptText), this.ValueAssignment, nameof(ValueAssignment.Script), true, DataSourceUpdateMode.OnPropertyChanged);
            lueColumn.DataBindings.Add(nameof(lueColumn.EditValue), this.ValueAssignment, nameof(ValueAssignment.FieldName), true, DataSourceUpdateMode.OnPropertyChanged);
            // lueSelect and ecmbSelectEnum share SelectId; at most one of them is made visible,
            // depending on whether the property is a database item or an enum.
            lueSelect.DataBindings.Add(nameof(lueSelect.EditValue), this.ValueAssignment, nameof(ValueAssignment.SelectId), true, DataSourceUpdateMode.OnPropertyChanged);
            ecmbSelectEnum.DataBindings.Add(nameof(ecmbSelectEnum.EditValue), this.ValueAssignment, nameof(ValueAssignment.SelectId), true, DataSourceUpdateMode.OnPropertyChanged);
            lueVariable.DataBindings.Add(nameof(lueVariable.EditValue), this.ValueAssignment, nameof(ValueAssignment.VariableGuid), true, DataSourceUpdateMode.OnPropertyChanged);
            lueActionIndex.DataBindings.Add(nameof(lueActionIndex.EditValue), this.ValueAssignment, nameof(ValueAssignment.ActionGuid), true, DataSourceUpdateMode.OnPropertyChanged);

            // These items follow flags on the assignment; lciSelect and lciSelectEnum are not
            // bound here and are driven by UpdateSelectListVisibility instead.
            lciExpression.DataBindings.Add(new LayoutItemVisibilityBinding(nameof(lciExpression.Visibility), this.ValueAssignment, nameof(ValueAssignment.IsExpression), true, DataSourceUpdateMode.OnPropertyChanged));
            lciScript.DataBindings.Add(new LayoutItemVisibilityBinding(nameof(lciScript.Visibility), this.ValueAssignment, nameof(ValueAssignment.IsScript), true, DataSourceUpdateMode.OnPropertyChanged));
            lciColumn.DataBindings.Add(new LayoutItemVisibilityBinding(nameof(lciColumn.Visibility), this.ValueAssignment, nameof(ValueAssignment.IsDirect), true, DataSourceUpdateMode.OnPropertyChanged));
            lciVariable.DataBindings.Add(new LayoutItemVisibilityBinding(nameof(lciVariable.Visibility), this.ValueAssignment, nameof(ValueAssignment.IsVariable), true, DataSourceUpdateMode.OnPropertyChanged));
            lciActionIndex.DataBindings.Add(new LayoutItemVisibilityBinding(nameof(lciActionIndex.Visibility), this.ValueAssignment, nameof(ValueAssignment.IsActionResult), true, DataSourceUpdateMode.OnPropertyChanged));
        }

        public void Save()
        {
        }

        private void InitializeLookupEdits()
        {
            AutomationUIHelper.InitializeAutomationInputTypeComboBox(ecbType, ValueAssignment);
            AutomationUIHelper.InitializeVariableLookupEdit(lueVariable, ValueAssignment.GetVariables());
            AutomationUIHelper.InitializeActionIndexLookupEdit(lueActionIndex, ValueAssignment.GetActions());
        }

        /// <summary>
        /// Returns early unless the property type is a BaseDBItem subclass or an enum; because
        /// &amp;&amp; binds tighter than ||, a null type also returns early. Each database call
        /// assigns a new XPCollection on a newly created session.
        /// </summary>
        private void FillSelectList()
        {
            if (PropertyActualType == null || !PropertyActualType.IsSubclassOf(typeof(BaseDBItem)) && !PropertyActualType.IsEnum)
                return;


            Cursor.Current = Cursors.WaitCursor;

            if (PropertyActualType.IsSubclassOf(typeof(BaseDBItem)))
            {
                lueSelect.Properties.DataSource = new XPCollection(XPOHelper.CreateSession(), PropertyActualType);
            }
            else if (PropertyActualType.IsEnum)
            {
                ecmbSelectEnum.Properties.EnumType = PropertyActualType;
            }


            Cursor.Current = Cursors.Default;
        }

        #region Event Handler

        /// <summary>
        /// Column-record results are edited as a string-keyed dictionary with the record properties
        /// as columns; any other result type is used directly with no column list.
        /// </summary>
        private void eeProperty_BeforeEditorShow(object sender, EventArgs e)
        {
            var scriptAction = ValueAssignment.Parent as AutomationAction;

            if (AutomationHelper.IsColumnRecordType(scriptAction.ResultType))
            {
                eeProperty.Properties.ObjectType = typeof(IDictionary<string, object>);
                eeProperty.Properties.Columns = scriptAction.GetRecordProperties();
            }
            else
            {
                eeProperty.Properties.ObjectType = scriptAction.ResultType;
                eeProperty.Properties.Columns = null;
            }
            
            eeProperty.Properties.IncludeNonPersistentProperties = true;

        }
        /// <summary>
        /// SourceAction uses the action's source type and BaseAction its result type. For any other
        /// input type the editor is left unchanged. Columns come from the action's record
        /// properties when the source is used or when the action does not create its result;
        /// otherwise they come from the source's properties.
        /// </summary>
        private void eeExpression_BeforeEditorShow(object sender, EventArgs e)
        {
            Type objectType = default;
            var scriptAction = ValueAssignment.Parent as AutomationAction;
            ValueAssignment.GetAutomation();

            if (ValueAssignment.Type == AutomationInputType.SourceAction)
                objectType = scriptAction.SourceType;
            else if (ValueAssignment.Type == AutomationInputType.BaseAction)
                objectType = scriptAction.ResultType;

            if (objectType == null)
                return;

            if (AutomationHelper.IsColumnRecordType(objectType))
                objectType = typeof(IDictionary<string, object>);

            var useActionRecordProperties = ValueAssignment.Type == AutomationInputType.SourceAction || !scriptAction.ResultCreate;

            eeExpression.Properties.IncludeNonPersistentProperties = true;
            eeExpression.Properties.ObjectType = objectType;
            eeExpression.Properties.Columns = useActionRecordProperties ?  scriptAction.GetRecordProperties() : scriptAction.Source.Properties;
            eeExpression.Properties.Variables = ValueAssignment.GetVariablesAsParameterInfos();
        }

        /// <summary>
        /// Only the property names feed the column lookup, so FieldName stores a plain name.
        /// </summary>
        private void GetFieldNames()
        {
            var action = ValueAssignment.Parent as AutomationAction;

            lueColumn.Properties.DataSource = action.GetRecordProperties().Select(p => p.Name).ToList();
        }

        #endregion

        /// <summary>
        /// The list is rebuilt before every popup so it matches the action's current record
        /// properties.
        /// </summary>
        private void lueColumn_BeforePopup(object sender, EventArgs e)
        {
            GetFieldNames();
        }

        /// <summary>
        /// BeginInvoke needs a window handle, so before the handle exists the update runs
        /// synchronously; otherwise it is queued to run after the current edit event finishes.
        /// </summary>
        private void eeProperty_EditValueChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(UpdatePropertyType));
            else
                UpdatePropertyType();
        }

        private void UpdatePropertyType()
        {
            // A queued call can arrive after the control has been disposed, so it stops here.
            if (IsDisposed)
                return;

            sliPropertyType.DataBindings[nameof(sliPropertyType.Text)]?.ReadValue();
            UpdateSelectListVisibility();
        }

        private void ecbType_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateSelectListVisibility();
        }

        /// <summary>
        /// Both select items are hidden first and only one is shown again. Example: the input type
        /// is Select and the property is Int32. The warning is set and both items stay hidden. If
        /// the property is an enum, lciSelectEnum is shown and the combo receives that enum type.
        /// </summary>
        private void UpdateSelectListVisibility()
        {
            var type = ecbType.EditValue as AutomationInputType?;

            lciSelect.Visibility = LayoutVisibility.Never;
            lciSelectEnum.Visibility = LayoutVisibility.Never;
            var propertyIsDBItemOrIsEnum = PropertyActualType != null && (PropertyActualType.IsSubclassOf(typeof(BaseDBItem)) || PropertyActualType.IsEnum);

            // An empty message clears the warning; the warning is set only when Select is chosen
            // but the property is neither a database item nor an enum.
            dxErrorProvider.SetError(ecbType, type == AutomationInputType.Select && !propertyIsDBItemOrIsEnum ? AutomationUIStrings.ValueAssignment_SelectNotAvailable : string.Empty, ErrorType.Warning);

            if (type == null)
                return;

            if (PropertyActualType == null)
                return;

            if (type == AutomationInputType.Select)
            {
                if (PropertyActualType.IsSubclassOf(typeof(BaseDBItem)))
                {
                    lciSelect.Visibility = LayoutVisibility.Always;
                    FillSelectList();
                }

                else if (PropertyActualType.IsEnum)
                {
                    lciSelectEnum.Visibility = LayoutVisibility.Always;
                    FillSelectList();
                }
            }
        }
    }
}
