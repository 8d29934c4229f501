/*
 * frmEdit shows an EditUserControl as the main document of a tabbed document manager inside a
 * ribbon form, and adds attachments, record-info and change-history tabs that are built on first
 * click and reused after that. The pressed state of the ribbon's check buttons is bound to
 * properties that look at the active document, and these bindings are re-read whenever a tab is
 * activated. Saving runs through closing: the Save button and Ctrl+S set an OK result and close,
 * then FormClosing saves, asks about unsaved changes, or drops and reloads the session.
 * ObjectSaved and _userChangedObject are shared by the Changed handler added in Shown, SaveChanges
 * and FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Framework.Automations;
using Framework.Enums;
using Framework.Exceptions;
using Framework.Functions;
using Framework.Objects;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Dialog;
using Framework.Win.Controls.Editor;
using Framework.Win.Helpers;
using Framework.Win.Interfaces;
using Framework.Win.Localization;
using Framework.Win.Objects;
using Framework.XPO;
using RecordInfoUserControl = Framework.Win.Controls.Base.RecordInfoUserControl;

namespace Framework.Win.Forms
{
    public partial class frmEdit : RibbonForm, IHelpTopicProvider
    {
        /// <summary>
        /// Called after every successful save, and handed on to the next form that save-and-new
        /// opens.
        /// </summary>
        private Action _loadData;
        /// <summary>
        /// When null, SaveChanges commits through NumberedDBItem.CommitTakingNextNumber after
        /// Control.Save; when set, that commit is skipped.
        /// </summary>
        private BaseDBItem _parentItem;
        public EditUserControl Control;

        /// <summary>
        /// Set by SaveChanges and cleared by any Changed event on the loaded object; FormClosing
        /// uses it to let a form close without a prompt after save-and-new or an automation has
        /// already saved.
        /// </summary>
        public bool ObjectSaved;

        /// <summary>
        /// Set only by the Changed handler attached in Shown, so values filled in while the form is
        /// built do not count as user edits.
        /// </summary>
        private bool _userChangedObject;

        /// <summary>
        /// Bound to bbiHistory.Visibility in InitializeBindings, which hides the history button
        /// while the loaded object is new.
        /// </summary>
        public BarItemVisibility HistoryVisible =>
            Control.LoadedObject.IsNew() ? BarItemVisibility.Never : BarItemVisibility.Always;

        /// <summary>
        /// These flags compare the active document's control and feed the Down bindings of the data
        /// buttons; with no active document the null-conditional chain makes them false.
        /// </summary>
        public bool IsMain => documentManager.View.ActiveDocument?.Control == Control;
        public bool IsCollectionEdit => documentManager.View.ActiveDocument?.Control?.GetType() == typeof(CollectionEditUserControl);

        /// <summary>
        /// A collection-edit tab counts only when it lists Binary items, so any other
        /// CollectionEditUserControl gives false.
        /// </summary>
        public bool IsAttachments
        {
            get
            {
                if (!IsCollectionEdit)
                {
                    return false;
                }
                return (documentManager.View.ActiveDocument?.Control as CollectionEditUserControl)?.Type == typeof(Entities.Binaries.Binary);
            }
        }

        public bool IsRecordInfo => documentManager.View.ActiveDocument?.Control?.GetType() == typeof(RecordInfoUserControl);
        public bool IsHistory => documentManager.View.ActiveDocument?.Control?.GetType() == typeof(xucChangeLog);

        /// <summary>
        /// The attachments tab uses a fixed topic; otherwise the topic comes from the active tab's
        /// control, or from the main control when no document is active.
        /// </summary>
        public HelpTopic HelpTopic => IsAttachments
            ? new HelpTopic("attachments")
            : UserGuide.TopicOf(documentManager.View.ActiveDocument?.Control ?? Control);

        public frmEdit(EditUserControl control, Action loadData = null, BaseDBItem parentItem = null)
        {
            InitializeComponent();
            RibbonControlHelper.Init(ribbonControl);
            UserGuide.AddButton(ribbonControl);
            Control = control;
            // Form size is the control's size plus 50 px each way plus the ribbon height: an
            // 800×600 control with a 150 px ribbon gives 850×800.
            var ribbonHeight = ribbonControl.Height;
            _loadData = loadData;
            _parentItem = parentItem;

            Size = Control.Size;
            Width += 50;
            Height += ribbonHeight + 50;

            documentManager.View.AddDocument(Control);

            // The bound properties are computed from the active document, so each button's binding
            // is re-read by hand on every tab switch to update its pressed state.
            documentManager.View.DocumentActivated += (s, e) =>
            {
                bbiMain.DataBindings.Cast<Binding>().FirstOrDefault()?.ReadValue();
                bbiAttachments.DataBindings.Cast<Binding>().FirstOrDefault()?.ReadValue();
                bbiRecordInfo.DataBindings.Cast<Binding>().FirstOrDefault()?.ReadValue();
                bbiHistory.DataBindings.Cast<Binding>().FirstOrDefault()?.ReadValue();
            };

            InitializeStatusBar();
            InitializeBindings();

            var caption = Control.LoadedObjectType.GetCaption();
            // The title says creating or editing depending on whether the session still treats the
            // loaded object as new.
            Text = Control.LoadedObject.Session.IsNewObject(Control.LoadedObject) ? $"{Generic.Creating} {caption}" : $"{Generic.Editing} {caption}";

            // Falls back to a built-in info icon when the class settings give no image.
            bbiMain.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(Control.LoadedObjectType.GetClassSettings()?.SvgImage ?? "SvgImages/Icon Builder/Actions_Info.svg");

            CreateToolbarItems();
            // The save callback reads as (UnitOfWork with nothing to save) || SaveChanges(), so an
            // automation skips saving when nothing is pending, and a session that is not a
            // UnitOfWork always goes through SaveChanges.
            AutomationUIHelper.LoadAutomationsToRibbon(Ribbon,
                AutomationPlacement.EditForm,
                Control.LoadedObjectType,
                () => Control.LoadedObject != null ? new List<object> { Control.LoadedObject } : new List<object>(),
                () => Control.Session is UnitOfWork uow && uow.GetObjectsToSave().Count == 0 || SaveChanges(),
                Automation_Completed);

            bbiAdvancedLayoutEdit.Visibility = Control.PersistLayout ? BarItemVisibility.Always : BarItemVisibility.Never;

            // KeyPreview lets Ctrl+S reach the form even while an editor inside the control has
            // focus.
            KeyPreview = true;
            KeyDown += frmEdit_KeyDown;

            // The Changed handler is attached only once the form is shown, so loading and initial
            // binding do not mark the object as changed.
            Shown += (s, e) =>
            {
                if (Control.LoadedObject != null)
                {
                    Control.LoadedObject.Changed += (s1, e1) =>
                    {
                        _userChangedObject = true;
                        ObjectSaved = false;
                    };
                }
            };
        }

        private void frmEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+S acts only while the Save button is visible and takes the same close-then-save
            // path as the button.
            if (e.Control && e.KeyCode == Keys.S && bbiSave.Visibility == BarItemVisibility.Always)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                bbiSave_ItemClick(this, null);
            }
        }

        /// <summary>
        /// Returns false with no UnitOfWork, a hidden Save item or nothing pending; otherwise
        /// pending changes on an existing object always count, while on a new object they count
        /// only after a user edit.
        /// </summary>
        private bool HasUnsavedChanges()
        {
            if (Control?.Session is not UnitOfWork uow || !Control.ShowSaveMenuItem)
            {
                return false;
            }

            if (uow.GetObjectsToSave().Count == 0)
            {
                return false;
            }

            return _userChangedObject || !Control.LoadedObject.IsNew();
        }

        /// <summary>
        /// Returns false when Control.Save refuses or a SaveRefusedException is caught; other
        /// exceptions propagate, with the wait form closed by finally.
        /// </summary>
        private bool SaveChanges()
        {
            Functions.ShowWaitForm(FindForm(), Framework.Localization.Generic.Save);
            try
            {
                if (!Control.Save())
                {
                    return false;
                }

                if (_parentItem == null)
                {
                    NumberedDBItem.CommitTakingNextNumber(Control.Session, Control.LoadedObject as NumberedDBItem);
                }

                _loadData?.Invoke();

                ObjectSaved = true;

                return true;
            }
            catch (SaveRefusedException ex)
            {
                // The wait form is closed before the message is shown so the message is not left
                // behind it; finally closes it again.
                Functions.CloseWaitForm();
                Functions.ShowMessage(ex.Message, Framework.Localization.Generic.Error, MessageBoxIcon.Stop);
                return false;
            }
            finally
            {
                Functions.CloseWaitForm();
            }
        }

        /// <summary>
        /// Re-reads every binding of every control under the main control so values changed by an
        /// automation show up; calls from another thread are marshalled to the UI thread with
        /// BeginInvoke.
        /// </summary>
        private void Automation_Completed(Automation automation)
        {
            void Refresh()
            {
                foreach (var ctrl in Functions.GetAllControls(Control))
                {
                    foreach (var binding in ctrl.DataBindings.Cast<Binding>())
                    {
                        binding.ReadValue();
                    }

                    ctrl.Refresh();
                }
            }

            if (IsDisposed || Control?.LoadedObject == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new Action(Refresh));
                return;
            }

            Refresh();
        }

        private void InitializeBindings()
        {
            bbiHistory.DataBindings.Add("Visibility", this, "HistoryVisible", true, DataSourceUpdateMode.OnPropertyChanged);
            bbiMain.DataBindings.Add("Down", this, "IsMain", true, DataSourceUpdateMode.OnPropertyChanged);
            bbiAttachments.DataBindings.Add("Down", this, "IsAttachments", true, DataSourceUpdateMode.OnPropertyChanged);
            bbiRecordInfo.DataBindings.Add("Down", this, "IsRecordInfo", true, DataSourceUpdateMode.OnPropertyChanged);
            bbiHistory.DataBindings.Add("Down", this, "IsHistory", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Empty parts are dropped by the Where, so a record with only a creation date shows just
        /// that text, without a stray comma.
        /// </summary>
        private void InitializeStatusBar()
        {
            var createdInfo = "";
            var changedInfo = "";

            if (Control.LoadedObject is StampedDBItem itm)
            {
                if (itm.DateCreated.HasValue)
                {
                    createdInfo = $"{Generic.CreatedAt} {itm.DateCreated} ";
                }

                if (itm.UserCreatedId != null)
                {
                    createdInfo += Generic.ByUser + " " + itm.UserCreatedId.Header;
                }

                if (itm.DateLastModified.HasValue)
                {
                    changedInfo = $"{Generic.LastModifiedAt} {itm.DateLastModified} ";
                }

                if (itm.UserLastModifiedId != null)
                {
                    changedInfo += Generic.ByUser + " " + itm.UserLastModifiedId.Header;
                }
            }

            bsiHistory.Caption = string.Join(", ", new[]
            {
                createdInfo,
                changedInfo
            }.Where(s => !string.IsNullOrEmpty(s)));
        }

        private void CreateToolbarItems()
        {
            bbiSave.Visibility = Control.ShowSaveMenuItem ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiSaveNew.Visibility = Control.ShowSaveAndNewMenuItem ? BarItemVisibility.Always : BarItemVisibility.Never;
            // Buttons supplied by the control are added after Save and Save-and-new in the actions
            // group.
            rpgActions.ItemLinks.AddRange(Control.GetExtraToolbarButtons());
        }

        private void bbiSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Saving is not done here: the OK result makes FormClosing run the save, and a failed
            // save cancels the close.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bbiHistory_ItemClick(object sender, ItemClickEventArgs e)
        {
            // An existing change-log tab is reused, so repeated clicks only activate it.
            var historyTab = documentManager.View.Documents.FirstOrDefault(d => d.Control.GetType() == typeof(xucChangeLog))?.Control as xucChangeLog;
            if (historyTab == null)
            {
                historyTab = new xucChangeLog(Control.LoadedObjectType, Control.LoadedObject.RecordId);
                documentManager.View.AddDocument(historyTab);
            }

            documentManager.View.ActivateDocument(historyTab);
        }

        private void bbiSaveNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Fields are copied into locals before Close, then a fresh edit form for the same
            // class opens. ObjectSaved being true makes FormClosing return early, so the saved
            // session is neither dropped nor reloaded.
            if (!SaveChanges())
            {
                return;
            }

            var type = Control.LoadedObject.ClassInfo;
            var ld = _loadData;
            var parentItem = _parentItem;
            Close();
            Functions.OpenEditForm(type, null, out _, null, ld, parentItem);
        }

        private void Copy_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            Clipboard.SetText((sender as ButtonEdit).Text);
        }

        private void bbiAdvancedLayoutEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            Control.LayoutControl.ShowCustomizationForm();
        }

        private void frmEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // After a save already made through SaveChanges without an OK result, the form closes
            // with no prompt and no discard.
            if (ObjectSaved && DialogResult != DialogResult.OK)
            {
                //unless save successful
                return;
            }

            ObjectSaved = false;

            var save = DialogResult == DialogResult.OK;
            if (!save && HasUnsavedChanges())
            {
                // Yes saves, No discards, and Cancel keeps the form open.
                var result = XtraMessageBox.Show(string.Format(Generic.UnsavedChangesQuestion, Control.LoadedObject?.Header), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                save = result == DialogResult.Yes;
            }

            if (save)
            {
                // Reset before saving, so if the save fails and the close is cancelled the form
                // does not keep an OK result.
                DialogResult = DialogResult.None;
                if (!SaveChanges())
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // Discard any unsaved changes from form
                Control.Session.DropChanges();
                // Reload object to reset any in-memory modifications
                Control.Session.Reload(Control.LoadedObject);
            }
        }

        private void bbiMain_ItemClick(object sender, ItemClickEventArgs e)
        {
            var mainTab = documentManager.View.Documents.FirstOrDefault(d => d.Control == Control)?.Control;
            documentManager.View.ActivateDocument(mainTab);
        }

        private void bbiAttachments_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any CollectionEditUserControl counts as the attachments tab; a new one lists the
            // loaded object's Binaries with Mode None.
            var attachmentsTab = documentManager.View.Documents.FirstOrDefault(d => d.Control.GetType() == typeof(CollectionEditUserControl))?.Control as CollectionEditUserControl;
            if (attachmentsTab == null)
            {
                attachmentsTab = new CollectionEditUserControl()
                {
                    Mode = CollectionEditMode.None,
                    ParentItem = Control.LoadedObject,
                    DataSource = Control.LoadedObject.Binaries
                };

                documentManager.View.AddDocument(attachmentsTab);
            }

            documentManager.View.ActivateDocument(attachmentsTab);
        }

        private void bbiRecordInfo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The record-info tab is created once with the loaded object and reused after that.
            var recordInfoTab = documentManager.View.Documents.FirstOrDefault(d => d.Control.GetType() == typeof(RecordInfoUserControl))?.Control as RecordInfoUserControl;
            if (recordInfoTab == null)
            {
                recordInfoTab = new RecordInfoUserControl
                {
                    LoadedObject = Control.LoadedObject
                };

                documentManager.View.AddDocument(recordInfoTab);
            }

            documentManager.View.ActivateDocument(recordInfoTab);
        }

        private void bbiAdvancedResetLayout_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Restoring the default layout also resets the item captions and the visibility of
            // items bound to the record, so both are applied again afterwards.
            Control.LayoutControl.RestoreDefaultLayout();
            Control.InitializeCaptions();
            Control.LayoutControl.Items.ToList().ForEach(item => item.DataBindings.Cast<Binding>().ToList().ForEach(binding => binding.ReadValue()));
        }
    }
}
