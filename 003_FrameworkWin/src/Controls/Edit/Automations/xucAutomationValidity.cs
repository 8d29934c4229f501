/*
 * Lets the user edit one AutomationValidity through two-way bindings, so every change to an editor
 * is written straight back to the item. The item constructor wires the editors and the script
 * editor to the item, fills the combo boxes, and gives Type a default when it has none. A
 * PropertyChanged handler refreshes the group icon from the item. Both expression editors are set
 * up again each time they open, using the source type of the parent action, or of the automation
 * when the parent is not an action.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework.Automations;
using Framework.Functions;
using Framework.Win.Controls.Editor.ScriptEditor;
using Framework.Win.Controls.Editor.ExpressionEditor;
using Framework.Win.Helpers;
using Framework.Win.Objects;

namespace Framework.Win.Controls.Edit.Automations
{
    public partial class xucAutomationValidity : XtraUserControl
    {
        /// <summary>
        /// Set only by the item constructor. The editor-show handler reads it, so expression
        /// editing needs that constructor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public AutomationValidity Validity { get; set; }
        public xucAutomationValidity()
        {
            InitializeComponent();
            // Both expression editors share one handler, and the sender tells which editor is
            // opening.
            eeExpression.Properties.BeforeEditorShow += eeExpression_BeforeEditorShow;
            eeFailureMessage.Properties.BeforeEditorShow += eeExpression_BeforeEditorShow;
            seScript.CurrentGlobalData = AutomationScriptEditorHelper.GetGlobalDataNames();
            seScript.ExternalLibrariesPath = AutomationHelper.GetExternalLibrariesPath();
        }
        public xucAutomationValidity(AutomationValidity item) : this()
        {
            this.Validity = item;
            lcgAutomationValidity.CaptionImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(this.Validity.IconUri);
            // Removing the handler before adding it leaves at most one subscription of this
            // handler on the item.
            this.Validity.PropertyChanged -= Item_PropertyChanged;
            this.Validity.PropertyChanged += Item_PropertyChanged;
            // Detaching on dispose stops the item from calling into this control after it is
            // disposed.
            this.Disposed += (s, e) => this.Validity.PropertyChanged -= Item_PropertyChanged;
            AutomationScriptEditorHelper.SetupScriptEditor(seScript, this.Validity.GetVariables(),this.Validity);
            InitializeBindings();
            InitializeLookupEdits();
            AutomationUIHelp.ApplyLayoutHelp(layoutControl1, "Validity");
            // This runs after InitializeLookupEdits, so the first listed type becomes the default.
            // With an empty list, FirstOrDefault yields the default AutomationInputType.
            if (!this.Validity.Type.HasValue) 
                this.Validity.Type = this.ecbType.Properties.Items.Cast<AutomationInputType>().FirstOrDefault();
        }
        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a FailureAction change redraws the icon. Changes to other properties keep the
            // current image.
            if (e.PropertyName == nameof(AutomationValidity.FailureAction))
            {
                lcgAutomationValidity.CaptionImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(this.Validity.IconUri);
            }
        }
        void InitializeBindings()
        {
            // Formatting is enabled, and OnPropertyChanged pushes each edit to the item
            // immediately rather than on validation.
            this.ceEnabled.DataBindings.Add(new Binding("Checked", this.Validity, "Enabled", true, DataSourceUpdateMode.OnPropertyChanged));
            this.seIndex.DataBindings.Add(new Binding("EditValue", this.Validity, "Index", true, DataSourceUpdateMode.OnPropertyChanged));
            this.ecbType.DataBindings.Add(new Binding("EditValue", this.Validity, "Type", true, DataSourceUpdateMode.OnPropertyChanged));
            this.eeExpression.DataBindings.Add(new Binding("Text", this.Validity, "Expression", true, DataSourceUpdateMode.OnPropertyChanged));
            this.seScript.DataBindings.Add(new Binding("ScriptText", this.Validity, "Script", true, DataSourceUpdateMode.OnPropertyChanged));
            this.ecbFailureAction.DataBindings.Add(new Binding("EditValue", this.Validity, "FailureAction", true, DataSourceUpdateMode.OnPropertyChanged));
            this.eeFailureMessage.DataBindings.Add(new Binding("Text", this.Validity, nameof(AutomationValidity.FailureMessageExpression), true, DataSourceUpdateMode.OnPropertyChanged));
            // These layout items show or hide according to the item's IsExpression and IsScript
            // flags.
            this.lciExpression.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this.Validity, nameof(AutomationValidity.IsExpression), true, DataSourceUpdateMode.OnPropertyChanged));
            this.lciScript.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this.Validity, nameof(AutomationValidity.IsScript), true, DataSourceUpdateMode.OnPropertyChanged));
        }
        void InitializeLookupEdits()
        {
            AutomationUIHelper.InitializeAutomationInputTypeComboBox(this.ecbType, this.Validity);
            this.ecbFailureAction.Properties.EnumType = typeof(AutomationValidityFailureAction);
        }
        void eeExpression_BeforeEditorShow(object sender, EventArgs e)
        {
            // The sender is the editor's repository item, so the settings below apply to whichever
            // editor is opening.
            var ree = sender as RepositoryItemExpressionEdit;
            var action = this.Validity.Parent as AutomationAction;
            var auto = this.Validity.GetAutomation();
            // A parent action supplies the source type. Otherwise it comes from the automation.
            var st = action == null ? auto.SourceType : action.SourceType;
            ree.IncludeNonPersistentProperties = true;
            // For column-record types, fields come from explicit columns over a string-keyed
            // dictionary. Otherwise the source type itself is used and the columns are cleared.
            if (AutomationHelper.IsColumnRecordType(st))
            {
                ree.ObjectType = typeof(System.Collections.Generic.IDictionary<string, object>);
                ree.Columns = action == null ? auto.SourceProperties : action.GetRecordProperties();
            }
            else
            {
                ree.ObjectType = st;
                ree.Columns = null;
            }
            // Variables are read again on each opening, so changed variables show up without
            // rebuilding the control.
            ree.Variables = this.Validity.GetVariablesAsParameterInfos();
        }
    }
}
