/*
 * Edits one automation in a ribbon window, with a tree of its items on the left and, on the right,
 * a property editor rebuilt for whichever item the tree focuses. A save commits pending edits and
 * hands the write to the automation's own property control. It then records an XML snapshot as the
 * new baseline. On closing, the current XML is compared with that baseline to decide whether to
 * ask the user. Discarded edits are undone by reloading the automation from its XML file. Action
 * property subscriptions made while browsing trigger tree refreshes and are removed when the form
 * closes.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Action = Framework.Automations.AutomationAction;
using Framework.Automations;
using Framework.Functions;

namespace Framework.Win.Controls.Edit.Automations
{
    /// <summary>
    /// Form for edit an automation.
    /// </summary>
    [Framework.Attributes.HelpPage("automations", "window")]
    public class FrmAutomationEdit : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// True until the first successful save; passed to the automation property control and
        /// cleared by SaveAutomation.
        /// </summary>
        bool _isNewAutomation;
        /// <summary>
        /// Null for a new automation; otherwise the file name at open or at the last save, handed
        /// to xucAutomation.
        /// </summary>
        string _originalFilename;
        /// <summary>
        /// XML of the automation at open or at the last save; a null baseline makes
        /// HasUnsavedChanges report changes.
        /// </summary>
        string _savedSnapshot;
        DevExpress.XtraBars.BarStaticItem _bsiSaveStatus;
        /// <summary>
        /// Item whose property control is on display, so ShowItem can skip rebuilding the control
        /// for the same item.
        /// </summary>
        object _shownItem;
        /// <summary>
        /// Kept in a field so FormClosed can unsubscribe the very delegate instance that was added.
        /// </summary>
        PropertyChangedEventHandler _automationIconHandler;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Automation Automation { get; set; }

        /// <summary>
        /// Designer constructor; Automation stays null, so both closing handlers return at once
        /// until the other constructor sets it.
        /// </summary>
        public FrmAutomationEdit()
        {
            InitializeComponent();
            InitializeHelpAndStatus();
            FormClosing += FrmAutomationEdit_FormClosing;
            FormClosed += FrmAutomationEdit_FormClosed;
        }

        void FrmAutomationEdit_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Automation == null) return;

            if (_automationIconHandler != null)
                Automation.PropertyChanged -= _automationIconHandler;

            //Eliminar handler d'events a l'obtaenr el DetachAutomation
            foreach (var item in AutomationClipboard.GetAllItems(Automation).OfType<Action>())
                item.PropertyChanged -= Action_PropertyChanged;

            automationTreeView.DetachAutomation();

            DataBindings.Clear();
        }

        /// <summary>
        /// Order matters: the icon handler, caption binding and tree are wired first, and the
        /// snapshot is taken last, so the baseline is the state as loaded.
        /// </summary>
        public FrmAutomationEdit(Automation automation, bool isNew = false)
            : this()
        {
            Automation = automation;
            _isNewAutomation = isNew;
            _originalFilename = isNew ? null : automation.FullFilename;
            IconOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(Automation.IconUri);
            _automationIconHandler = (s, e) =>
            {
                // The automation can raise events after this form is gone, so the handler checks
                // IsDisposed before touching the icon.
                if (IsDisposed) return;
                if (e.PropertyName == nameof(Automation.IconUri))
                    IconOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(Automation.IconUri);
            };
            Automation.PropertyChanged += _automationIconHandler;
            // The window caption follows the automation's Name while it is typed, because the
            // binding updates on property change.
            DataBindings.Add(new Binding("Text", Automation, "Name", true, DataSourceUpdateMode.OnPropertyChanged));
            automationTreeView.Automation = Automation;
            _savedSnapshot = GetAutomationSnapshot();
        }

        void InitializeHelpAndStatus()
        {
            AutomationUIHelp.ApplyBarHelp("Form", bbiSave, bbiSaveClose, bbiShare);
            // Share stays hidden; only the other buttons of the save group are visible.
            bbiShare.Visibility = BarItemVisibility.Never;

            // The status label is created in code and starts hidden; ShowSaveStatus reveals it
            // once it has text.
            _bsiSaveStatus = new DevExpress.XtraBars.BarStaticItem();
            _bsiSaveStatus.Name = "bsiSaveStatus";
            _bsiSaveStatus.Visibility = BarItemVisibility.Never;
            ribbonControl.Items.Add(_bsiSaveStatus);
            rpgSave.ItemLinks.Add(_bsiSaveStatus);

            // "Flow diagram" button, opening the diagram in a floating window.
            _bbiFlowDiagram = new BarButtonItem(ribbonControl.Manager,
                AutomationFlowDiagramBuilder.Text("Form_FlowDiagram", "Flow diagram"));
            _bbiFlowDiagram.Name = "bbiFlowDiagram";
            _bbiFlowDiagram.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(
                "SvgImages/Icon Builder/Business_Diagram.svg");
            _bbiFlowDiagram.ItemClick += (s, e) => ShowFlowDiagram();

            // Adds a "View" group to the File page, after the designer-made save group.
            var rpgView = new DevExpress.XtraBars.Ribbon.RibbonPageGroup(
                AutomationFlowDiagramBuilder.Text("Form_rpgView", "View"))
            {
                Name = "rpgView"
            };
            rpgView.ItemLinks.Add(_bbiFlowDiagram);
            rpFile.Groups.Add(rpgView);

            AutomationUIHelp.ApplyBarHelp("Form", _bbiFlowDiagram);
        }

        BarButtonItem _bbiFlowDiagram;
        FrmAutomationFlowDiagram _frmFlowDiagram;

        /// <summary>
        /// Keeps a single diagram window: while one is open, it is refreshed and brought forward
        /// instead of opening another.
        /// </summary>
        void ShowFlowDiagram()
        {
            Validate(); // commits any in-progress edit before diagramming

            if (_frmFlowDiagram != null && !_frmFlowDiagram.IsDisposed)
            {
                _frmFlowDiagram.RefreshDiagram();
                _frmFlowDiagram.Activate();
                return;
            }

            // Clicking an item in the diagram focuses that item in the tree and reactivates this
            // form, unless this form is already disposed.
            _frmFlowDiagram = new FrmAutomationFlowDiagram(Automation,
                item => 
                {
                    if (IsDisposed) return;
                    automationTreeView.FocusItem(item);
                    Activate();
                });
            // Passing this as owner keeps the diagram window tied to the editor.
            _frmFlowDiagram.Show(this);
        }

        /// <summary>
        /// Ctrl+S saves and stays open, Ctrl+Shift+S saves and closes; returning true keeps the
        /// keystroke from reaching the focused control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.S | Keys.Control))
            {
                SaveAutomation();
                return true;
            }
            if (keyData == (Keys.S | Keys.Control | Keys.Shift))
            {
                SaveAndClose();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        void automationTreeView_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (e.Node == null) return;
            // Resolves the focused node to its data item, which decides the property control
            // shown.
            var item = e.Node.TreeList.GetRow(e.Node.Id);
            if (item == null) return;
            ShowItem(item);
        }

        /// <summary>
        /// Picks the property editor by the item's runtime type; an unmatched type just empties the
        /// panel.
        /// </summary>
        void ShowItem(object item)
        {
            //Avoid recreate the property control for the same item
            if (item == _shownItem && xucProperties.Controls.Count > 0) return;
            _shownItem = item;

            Control control = null;
            if (item is Automation aut)
                control = new xucAutomation(aut, _isNewAutomation, _originalFilename);
            else if (item is AutomationVariable av)
                control = new xucAutomationVariable(av);
            else if (item is Action act)
            {
                // Removing before adding keeps repeated displays of the same action from stacking
                // handlers, which would refresh the tree once per duplicate.
                act.PropertyChanged -= Action_PropertyChanged;
                act.PropertyChanged += Action_PropertyChanged;
                var x = new xucAutomationAction(act);
                // When the action editor adds items, the tree is refreshed and then the action's
                // variables are expanded.
                x.ItemsAdded += (s, e) => RefreshTreeKeepingFocus(() => automationTreeView.ExpandVariables(act));
                control = x;
            }
            else if (item is AutomationValueAssignment ava)
                control = new xucAutomationValueAssignment(ava);
            else if (item is AutomationValidity v)
                control = new xucAutomationValidity(v);


            //Remove current control
            if (xucProperties.Controls.Count > 0)
            {
                // The old control is removed and disposed first, so the panel holds at most one
                // control, at index 0, where SelectAndGetAutomationControl looks.
                var currentControl = xucProperties.Controls[0];
                xucProperties.Controls.RemoveAt(0);
                currentControl.Dispose();
            }

            if (control is null) return;
            xucProperties.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        // When the command or the action's type changes, refresh the tree
        // keeping the focused item.
        void Action_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Command or action type refreshes the tree; other edits leave it
            // untouched.
            if (e.PropertyName != nameof(Action.Command) && e.PropertyName != nameof(Action.AutomationActionType)) return;
            if (IsDisposed || !IsHandleCreated) return;
            RefreshTreeKeepingFocus();
        }

        void RefreshTreeKeepingFocus(System.Action afterRefresh = null)
        {
            if (IsDisposed || !IsHandleCreated) return;
            // BeginInvoke defers the refresh until the current event has finished; it needs a
            // created handle, hence the check above.
            BeginInvoke((MethodInvoker)(() =>
            {
                if (IsDisposed) return;
                // A refresh can move focus, so the previously focused item is focused again if it
                // changed.
                var focused = automationTreeView.FocusedItem;
                automationTreeView.RefreshTreeData();
                if (focused != null && automationTreeView.FocusedItem != focused)
                {
                    automationTreeView.FocusItem(focused);
                }
                afterRefresh?.Invoke();
            }));
        }

        /// <summary>
        /// Focusing the automation node makes ShowItem place an xucAutomation at index 0; null is
        /// returned if the panel then holds nothing of that type.
        /// </summary>
        xucAutomation SelectAndGetAutomationControl()
        {
            automationTreeView.SelectAutomationNode();
            if (xucProperties.Controls.Count <= 0) return null;
            return xucProperties.Controls[0] as xucAutomation;
        }

        /// <summary>
        /// Returns false, leaving the baseline unchanged, when there is no automation control or it
        /// rejects the data.
        /// </summary>
        bool SaveAutomation()
        {
            Validate(); // commits any in-progress edit before saving
            var focused = automationTreeView.FocusedItem;
            var autoCont = SelectAndGetAutomationControl();
            if (autoCont == null) return false;
            if (!autoCont.AcceptAutomation())
            {
                ShowSaveStatus(AutomationUIStrings.Form_NotSaved);
                return false;
            }
            // After a successful save the automation counts as existing, and its current file name
            // becomes the original.
            _isNewAutomation = false;
            _originalFilename = Automation.FullFilename;
            _savedAtLeastOnce = true;
            _savedSnapshot = GetAutomationSnapshot();
            // If the localized text is missing, "{0:t}" shows just the short time.
            ShowSaveStatus(string.Format(AutomationUIStrings.Form_SavedAt ?? "{0:t}", DateTime.Now));
            // Selecting the automation node moved focus, so the item the user was on is focused
            // again.
            if (focused != null && !(focused is Automation))
                automationTreeView.FocusItem(focused);
            return true;
        }

        void SaveAndClose()
        {
            // The window closes only after a successful save; on failure it stays open with the
            // edits.
            if (!SaveAutomation()) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        void ShowSaveStatus(string text)
        {
            if (_bsiSaveStatus == null) return;
            _bsiSaveStatus.Caption = text;
            // Empty or null text hides the label again.
            _bsiSaveStatus.Visibility = string.IsNullOrEmpty(text) ? BarItemVisibility.Never : BarItemVisibility.Always;
        }

        string GetAutomationSnapshot()
        {
            if (Automation == null) return null;
            try
            {
                using (var sw = new System.IO.StringWriter())
                {
                    // XmlSerializer writes every serialized property, so any such change makes the
                    // string differ from the baseline.
                    new System.Xml.Serialization.XmlSerializer(Automation.GetType()).Serialize(sw, Automation);
                    return sw.ToString();
                }
            }
            catch
            {
                // If the properties cannot be serialized with the raw serializer, there is no
                // snapshot, and closing asks before the edits are discarded.
                return null;
            }
        }

        bool HasUnsavedChanges()
        {
            // A null baseline means the automation could not be serialized when the window opened
            // or at the last save; changes cannot be ruled out, so closing always prompts.
            if (_savedSnapshot == null) return true;
            var snapshot = GetAutomationSnapshot();
            // A snapshot that fails to serialize now also counts as changed, so the user is asked
            // before the file is reloaded over the edits.
            return snapshot == null || snapshot != _savedSnapshot;
        }

        /// <summary>
        /// Set by the first successful save; makes closing return OK even if later edits are
        /// discarded.
        /// </summary>
        bool _savedAtLeastOnce;

        void FrmAutomationEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Automation == null) return;

            // OK is set by SaveAndClose after a save, so no prompt is needed.
            bool shouldSave = DialogResult == DialogResult.OK;
            // Closes from shutdown, Task Manager or Application.Exit never prompt; without OK they
            // fall through to the reload that discards edits.
            bool canAsk = e.CloseReason != CloseReason.WindowsShutDown
                && e.CloseReason != CloseReason.TaskManagerClosing
                && e.CloseReason != CloseReason.ApplicationExitCall;
            if (!shouldSave && canAsk && HasUnsavedChanges())
            {
                // Yes saves and closes (or cancels the close if the save fails), No discards,
                // Cancel keeps the window open.
                var answer = XtraMessageBox.Show(this, Framework.Localization.Messages.Automation.Save_Changes_Question, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                if (answer == DialogResult.Yes)
                {
                    if (!SaveAutomation())
                    {
                        e.Cancel = true;
                        return;
                    }
                    // Marks the close as saved so the reload below is skipped.
                    shouldSave = true;
                }
            }

            // If the changes are to be discarded restore the file from disk.
            if (!shouldSave)
                Automation.LoadFromXmlFile();

            // If we already saved at least once, always return OK so the
            // caller knows it must refresh its grid.
            if (_savedAtLeastOnce && DialogResult != DialogResult.OK)
                DialogResult = DialogResult.OK;
        }

        void bbiSave_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Save leaves the window open.
            SaveAutomation();
        }

        void bbiSaveClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveAndClose();
        }

        private void bbiShare_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Share only saves here.
            SaveAutomation();
        }

        /// <summary>
        /// Designer-created components and layout items, wired in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private AutomationTreeView automationTreeView;
        private DevExpress.XtraEditors.XtraUserControl xucProperties;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpFile;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSave;
        private DevExpress.XtraBars.BarButtonItem bbiSave;
        private DevExpress.XtraBars.BarButtonItem bbiShare;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.SplitterItem splitterItem1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraBars.BarButtonItem bbiSaveClose;

        /// <summary>
        /// Disposes designer components; event handlers are removed earlier, in FormClosed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tree in the left group, a splitter, the property panel in the right
        /// group, and a ribbon with a single File page.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAutomationEdit));
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            xucProperties = new DevExpress.XtraEditors.XtraUserControl();
            automationTreeView = new AutomationTreeView();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            splitterItem1 = new DevExpress.XtraLayout.SplitterItem();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            bbiSave = new DevExpress.XtraBars.BarButtonItem();
            bbiShare = new DevExpress.XtraBars.BarButtonItem();
            rpFile = new DevExpress.XtraBars.Ribbon.RibbonPage();
            rpgSave = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            bbiSaveClose = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitterItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ribbonControl).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.AllowCustomization = false;
            layoutControl1.Controls.Add(xucProperties);
            layoutControl1.Controls.Add(automationTreeView);
            resources.ApplyResources(layoutControl1, "layoutControl1");
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(2141, 136, 944, 805);
            layoutControl1.Root = Root;
            // 
            // xucProperties
            // 
            resources.ApplyResources(xucProperties, "xucProperties");
            xucProperties.Name = "xucProperties";
            // 
            // automationTreeView
            // 
            automationTreeView.Automation = null;
            resources.ApplyResources(automationTreeView, "automationTreeView");
            automationTreeView.Name = "automationTreeView";
            automationTreeView.FocusedNodeChanged += automationTreeView_FocusedNodeChanged;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { splitterItem1, layoutControlGroup1, layoutControlGroup2 });
            Root.Name = "Root";
            Root.Size = new Size(1271, 452);
            Root.TextVisible = false;
            // 
            // splitterItem1
            // 
            splitterItem1.Location = new Point(614, 0);
            splitterItem1.Name = "splitterItem1";
            splitterItem1.Size = new Size(16, 426);
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem1 });
            layoutControlGroup1.Location = new Point(0, 0);
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Size = new Size(614, 426);
            resources.ApplyResources(layoutControlGroup1, "layoutControlGroup1");
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = automationTreeView;
            layoutControlItem1.Location = new Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new Size(582, 367);
            resources.ApplyResources(layoutControlItem1, "layoutControlItem1");
            layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Right;
            layoutControlItem1.TextVisible = false;
            // 
            // layoutControlGroup2
            // 
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem2 });
            layoutControlGroup2.Location = new Point(630, 0);
            layoutControlGroup2.Name = "layoutControlGroup2";
            layoutControlGroup2.Size = new Size(615, 426);
            resources.ApplyResources(layoutControlGroup2, "layoutControlGroup2");
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = xucProperties;
            layoutControlItem2.Location = new Point(0, 0);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new Size(615, 426);
            resources.ApplyResources(layoutControlItem2, "layoutControlItem2");
            layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Right;
            layoutControlItem2.TextVisible = false;
            // 
            // ribbonControl
            // 
            ribbonControl.CommandLayout = DevExpress.XtraBars.Ribbon.CommandLayout.Simplified;
            ribbonControl.ExpandCollapseItem.Id = 0;
            ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] { ribbonControl.ExpandCollapseItem, bbiSave, bbiShare, bbiSaveClose });
            resources.ApplyResources(ribbonControl, "ribbonControl");
            ribbonControl.MaxItemId = 4;
            ribbonControl.MdiMergeStyle = DevExpress.XtraBars.Ribbon.RibbonMdiMergeStyle.Always;
            ribbonControl.Name = "ribbonControl";
            ribbonControl.OptionsSearchMenu.SearchItemPosition = DevExpress.XtraBars.Ribbon.SearchItemPosition.PageHeader;
            ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] { rpFile });
            ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2019;
            ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            ribbonControl.ShowItemCaptionsInPageHeader = true;
            ribbonControl.ShowMoreCommandsButton = DevExpress.Utils.DefaultBoolean.False;
            ribbonControl.ShowToolbarCustomizeItem = false;
            ribbonControl.Toolbar.ShowCustomizeItem = false;
            ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // bbiSave
            // 
            resources.ApplyResources(bbiSave, "bbiSave");
            bbiSave.Id = 1;
            bbiSave.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Save/Save.svg");
            bbiSave.Name = "bbiSave";
            bbiSave.ItemClick += bbiSave_ItemClick;
            // 
            // bbiShare
            // 
            resources.ApplyResources(bbiShare, "bbiShare");
            bbiShare.Id = 2;
            bbiShare.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Arrows/MoveUp.svg");
            bbiShare.Name = "bbiShare";
            bbiShare.ItemClick += bbiShare_ItemClick;
            // 
            // rpFile
            // 
            rpFile.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { rpgSave });
            rpFile.Name = "rpFile";
            resources.ApplyResources(rpFile, "rpFile");
            // 
            // rpgSave
            // 
            rpgSave.ItemLinks.Add(bbiSave);
            rpgSave.ItemLinks.Add(bbiSaveClose);
            rpgSave.ItemLinks.Add(bbiShare);
            rpgSave.Name = "rpgSave";
            resources.ApplyResources(rpgSave, "rpgSave");
            // 
            // bbiSaveClose
            // 
            resources.ApplyResources(bbiSaveClose, "bbiSaveClose");
            bbiSaveClose.Id = 3;
            bbiSaveClose.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Save/Save.svg");
            bbiSaveClose.Name = "bbiSaveClose";
            bbiSaveClose.ItemClick += bbiSaveClose_ItemClick;
            // 
            // FrmAutomationEdit
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Controls.Add(ribbonControl);
            Name = "FrmAutomationEdit";
            Ribbon = ribbonControl;
            WindowState = FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)splitterItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup2).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)ribbonControl).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
