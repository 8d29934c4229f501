/*
 * Connects stored automations to the WinForms ribbon and runs them with DevExpress dialogs.
 * GetAutomations filters the global automation list by placement and object type.
 * LoadAutomationsToRibbon rebuilds an "Automations" submenu each time it opens, and a click
 * reloads the automation from its file and passes it to ExecuteAutomation. The XML-file and
 * DataSet overloads of ExecuteAutomation narrow their input down to a row list and pass it to the
 * list overload. That overload runs the automation in a batch-operations form or directly, and
 * routes its RequestUIAction requests to Automation_RequestUIAction on the UI thread. It raises
 * Completed itself when the run ends without doing so. The remaining helpers set up lookup
 * editors, pick a sample file and preview a dataset.
 */
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Xpo.DB;
using Framework.Attributes;
using Framework.Automations;
using Framework.Entities.ExceptionHandling;
using Framework.Functions;
using Framework.Localization;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Edit.Automations;
using Framework.Win.Controls.Editor;
using Framework.Win.Forms;
using Framework.XPO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Framework.Win.Controls.Edit.Automations.DatasetVisualizer.xucDatasetVisualizer;
using Messages = Framework.Localization.Messages;

namespace Framework.Win.Helpers
{
    public static class AutomationUIHelper
    {
        /// <summary>
        /// Name of the ribbon group that LoadAutomationsToRibbon and GetAutomationsBarSubItem look
        /// for on the first ribbon page, and give to the group when they create it.
        /// </summary>
        private const string AUTOMATIONS_GROUP_NAME = "rpgAutomations";

        /// <summary>
        /// Executes an automation based on dataset loaded from xml
        /// </summary>
        /// <param name="automation"></param>
        /// <param name="dataSetFilename"></param>
        /// <param name="saveBeforeRun"></param>
        /// <returns></returns>
        public static async Task ExecuteAutomation(Automation automation, string dataSetFilename, Func<bool> saveBeforeRun = null)
        {
            // The whole file is read before anything runs. A missing or unreadable file throws
            // here, outside the try block of the list overload, so the exception reaches the
            // caller.
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(dataSetFilename);

            await ExecuteAutomation(automation, dataSet, saveBeforeRun);
        }

        /// <summary>
        /// Executes an automation based on a dataset datable
        /// </summary>
        /// <param name="automation"></param>
        /// <param name="dataSet"></param>
        /// <param name="saveBeforeRun"></param>
        /// <returns></returns>
        public static async Task ExecuteAutomation(Automation automation, DataSet dataSet, Func<bool> saveBeforeRun = null)
        {
            // The full DataSet is kept on the automation so it can reach other tables, while only
            // the rows of DatasetTable become items.
            automation.DatasetSource = dataSet;
            // Each DataRow of the named table becomes one item. If no table has that name, the
            // DataTableCollection indexer returns null and this line throws before execution
            // starts.
            var items = dataSet.Tables[automation.DatasetTable].Rows.Cast<object>().ToList();

            await ExecuteAutomation(automation, items, saveBeforeRun);
        }

        /// <summary>
        /// Reloads a given Automation from its Filename
        /// </summary>
        /// <param name="automation"></param>
        /// <returns>The new reloaded automation</returns>
        public static Automation ReloadAutomation(Automation automation)
        {
            // A null automation passes a null filename to the store. A null result is reported to
            // the user and returned, so callers must check for null.
            var reloadedAutomation = AutomationStore.Load(automation?.Filename);
            if (reloadedAutomation == null)
            {
                XtraMessageBox.Show(string.Format(Framework.Localization.Messages.Automation.Automation_AutomationNotFound, automation?.FullFilename), Framework.Localization.Messages.Automation.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return reloadedAutomation;
        }

        /// <summary>
        /// Get all automations for the given <see cref="AutomationPlacement"/> and <see cref="Type"/>
        /// </summary>
        /// <param name="placement"></param>
        /// <param name="objectType"></param>
        public static List<Automation> GetAutomations(AutomationPlacement placement, Type objectType)
        {
            // Automations without a SourceType never match, so a null objectType yields an empty
            // list. Order is by Index, then by localized name for equal indexes.
            return GlobalVariables.Automations
                .Where(a => a.Placement == placement && a.SourceType != null && a.SourceType == objectType)
                .OrderBy(a => a.Index)
                .ThenBy(a => a.LocalizedName)
                .ToList();
        }

        /// <summary>
        /// Executes a single automation (task or method) with UI capabilities.
        /// </summary>
        /// <param name="automation">The automation task to execute</param>
        /// <param name="items">Items to process</param>
        /// <param name="saveBeforeRun">Action to determine if data should be saved before execution</param> 
        /// <returns>Task representing the automation execution</returns>
        public static async Task ExecuteAutomation(Automation automation, List<object> items, Func<bool> saveBeforeRun = null)
        {
            // Set only by onCompleted. It tells the finally block whether the automation already
            // raised Completed during this call.
            bool completed = false;
            // RunContinuationsAsynchronously keeps the code after "await runEnded.Task" from
            // running inline inside the Completed or FormClosed handler that sets the result.
            var runEnded = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            EventHandler onCompleted = (s, e) =>
            {
                completed = true;
                runEnded.TrySetResult(true);
            };
            // Attached before any early return, so every exit path passes through the finally
            // block that detaches it.
            automation.Completed += onCompleted;

            try
            {
                if (automation.CommitBeforeExecution)
                {
                    // A null saveBeforeRun skips saving and continues. A delegate that returns
                    // false aborts the run, and the finally block then still raises Completed.
                    if (saveBeforeRun != null && !saveBeforeRun.Invoke())
                    {
                        XtraMessageBox.Show(Framework.Localization.Messages.Automation.FailedToSaveBeforeAutomation, Framework.Localization.Messages.Automation.Error, MessageBoxButtons.OK);
                        return;
                    }
                }

                if (automation.EnableUI)
                {
                    // Run by the batch-operations form with its cancellation, progress, log,
                    // user-interaction and pause hooks. RequestUIAction is handled only while
                    // Execute is in progress.
                    BatchOperations.MethodExecutionDelegate method = async (System.Threading.CancellationToken cancellationToken, BatchOperations.ProgressBarUpdateDelegate progressBar, BatchOperations.LogUpdateDelegate gridLog, BatchOperations.UserInteractionDelegate userInteraction, BatchOperations.PauseTokenSource pauseToken) =>
                    {
                        automation.RequestUIAction += Automation_RequestUIAction;

                        try
                        {
                            await automation.Execute(items, new BatchOperations.OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken));
                        }
                        finally
                        {
                            automation.RequestUIAction -= Automation_RequestUIAction;
                        }
                    };
                    // The progress form runs the delegate. This method does not wait on Execute
                    // itself, only on runEnded.
                    var taskForm = Win.Functions.ShowBatchOperations(string.Format(Messages.Automation.Automation_BatchOperationsTitle, automation.LocalizedName), method, true, true, false, false, true, false, false);
                    // Closing the form also releases the wait, so a form closed before the
                    // automation raises Completed does not leave this method waiting forever.
                    taskForm.FormClosed += (s, e) =>
                    {
                        runEnded.TrySetResult(true);
                    };

                    // Resumes on whichever comes first: Completed raised by the automation, or the
                    // form closing.
                    await runEnded.Task;
                }
                else
                {
                    // Without UI, execution is awaited directly with an empty operation context.
                    // The return below still runs the outer finally.
                    automation.RequestUIAction += Automation_RequestUIAction;
                    try
                    {
                        await automation.Execute(items, BatchOperations.OperationContext.None);
                        return;
                    }
                    finally
                    {
                        automation.RequestUIAction -= Automation_RequestUIAction;
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors from saving, showing the form or executing are handled here and not
                // rethrown, so the returned task still completes normally.
                ExceptionHandling.HandleException(ex);
            }
            finally
            {
                // onCompleted is detached first, so the RaiseCompleted below does not set
                // completed again. When saving fails or Execute throws, completed is false and
                // subscribers such as afterCompleted get one Completed from this line.
                automation.Completed -= onCompleted;
                if (!completed) automation.RaiseCompleted();
            }
        }

        /// <summary>
        /// Fills in a BarSubItem with available task automations
        /// </summary>
        public static BarSubItem LoadAutomationsToRibbon(RibbonControl ribbon, AutomationPlacement placement, Type? objectType, Func<List<object>> getRecords, Func<bool> saveBeforeRun = null, Action<Automation>? afterCompleted = null, Func<Automation, Task> runAutomation = null)
        {
            // Null when the ribbon is null or has no pages, and then nothing is wired.
            var bsiAutomations = GetAutomationsBarSubItem(ribbon);
            if (bsiAutomations == null) return null;

            // Visibility is decided once, when this method runs. The menu entries themselves are
            // rebuilt on every open by the GetItemData handler below.
            var hasAutomations = objectType != null && GetAutomations(placement, objectType).Any();
            bsiAutomations.Visibility = hasAutomations ? BarItemVisibility.Always : BarItemVisibility.Never;

            var automationsGroup = ribbon.Pages.FirstOrDefault()?.Groups.FirstOrDefault(g => g.Name == AUTOMATIONS_GROUP_NAME);
            if (automationsGroup != null) automationsGroup.Visible = hasAutomations;

            // GetItemData fires just before the submenu opens. The links are cleared and rebuilt
            // each time, so visibility conditions are checked against the records selected at that
            // moment.
            bsiAutomations.GetItemData += (s, e) =>
            {
                bsiAutomations.ItemLinks.Clear();
                var records = getRecords?.Invoke() ?? new List<object>();

                GetAutomations(placement, objectType).ForEach(automation =>
                {
                    // The Visibility criteria are evaluated only when exactly one record is
                    // selected. With zero or several records, every automation is listed.
                    if (!string.IsNullOrEmpty(automation.Visibility) && records.Count == 1)
                    {
                        try
                        {
                            // The criteria string is parsed against the properties of objectType,
                            // so it can refer to that type's property names.
                            var expressionEvaluator = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(TypeDescriptor.GetProperties(objectType), automation.Visibility);
                            // A result that is not a bool becomes null, which counts as false. For
                            // example, criteria "[Status] = 1" on a record with Status 2 gives
                            // false, and the item is skipped.
                            var conditionResult = expressionEvaluator.Evaluate(records[0]) as bool?;
                            if (!conditionResult.GetValueOrDefault())
                                return;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // A new button is created on every open, so click handlers from earlier builds
                    // are not reused.
                    var automationMenuItem = CreateAutomationMenuItem(automation);
                    automationMenuItem.ItemClick += async (s, e) =>
                    {
                        // A supplied runAutomation replaces the default path completely: no record
                        // fetch, no reload and no afterCompleted.
                        if (runAutomation != null)
                        {
                            await runAutomation(automation);
                            return;
                        }

                        // Records are fetched again at click time, because the selection may have
                        // changed since the menu opened. With none selected, nothing runs.
                        var items = getRecords?.Invoke() ?? new List<object>();
                        if (items.Count == 0) return;

                        // Reloading from the file runs the latest saved definition on a fresh
                        // instance rather than the listed object. A null result has already been
                        // reported to the user.
                        var run = ReloadAutomation(automation);
                        if (run == null) return;

                        if (afterCompleted != null)
                        {
                            EventHandler handler = null;
                            // The handler detaches itself, so afterCompleted runs at most once for
                            // this run even if Completed is raised again.
                            handler = (s, e) =>
                            {
                                run.Completed -= handler;
                                afterCompleted(run);
                            };
                            run.Completed += handler;
                        }
                        await ExecuteAutomation(run, items, saveBeforeRun);
                    };
                    // Opens the edit menu, which appears only in developer mode.
                    automationMenuItem.ItemRightClick += (s, e) =>
                    {
                        ShowAutomationButtonRightClickMenu(ribbon.Manager, automation);
                    };
                    bsiAutomations.ItemLinks.Add(automationMenuItem);
                });
            };

            return bsiAutomations;
        }

        /// <summary>
        /// Answers an automation's UI request by setting e.Result. Commands that are not
        /// recognized, and requests made when no form is open, get Cancelled.
        /// </summary>
        public static void Automation_RequestUIAction(object sender, UIActionEventArgs e)
        {
            // The first open form is used only as the UI-thread target for marshalling.
            var mainForm = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (mainForm == null)
            {
                e.Result = UIActionResult.Cancelled;
                return;
            }

            // Invoke blocks until the re-entrant call has set e.Result, so the code that raised
            // the event sees the answer once the event returns.
            if (mainForm.InvokeRequired)
            {
                mainForm.Invoke(new Action(() => Automation_RequestUIAction(sender, e)));
                return;
            }

            switch (e.Command)
            {
                case AutomationAction.Commands.ShowMessage:
                    {
                        // An optional third argument of type TimeSpan gives the duration.
                        // Arguments[0] is required, because ToString is called on it, while
                        // Arguments[1] may be null.
                        TimeSpan? duration = e.Arguments.Length > 2 && e.Arguments[2] is TimeSpan ts ? ts : (TimeSpan?)null;
                        bool applyToAll = false;
                        e.Result = Win.Functions.MessageBoxShowEx(e.Arguments[0].ToString(), e.Arguments[1]?.ToString(), Framework.Localization.Messages.Automation.ApplyToAll, duration, false,
                            (message, closedArgs) =>
                            {
                                applyToAll = !closedArgs.Visible;
                            });
                        break;
                    }
                case AutomationAction.Commands.ValidateResults:
                    {
                        // Arguments[1] must be the list of validity results. The count and text
                        // shown come from its failure messages.
                        var validationList = e.Arguments[1] as List<AutomationValidity>;

                        var validationMessages = validationList
                            .Select(v => v.FailureMessage);

                        // Identical failure messages are merged. For example, 30 failures sharing
                        // 3 messages report a count of 3.
                        var distinctValidationMessages = validationMessages.Distinct().ToList();

                        var message = String.Format(Framework.Localization.Messages.Automation.ValidationFailedMessage, distinctValidationMessages.Count);

                        // With no failures there is nothing to ask, so execution continues for all
                        // items.
                        if (distinctValidationMessages.Count == 0)
                        {
                            e.Result = UIActionResult.ContinueAndApplyToAll;
                            break;
                        }

                        // Up to 20 distinct messages are listed in full. With 21 or more, only the
                        // count is shown.
                        if (distinctValidationMessages.Count <= 20)
                        {
                            message += $"\n\n{string.Join("\n", distinctValidationMessages)}";
                        }
                        // Abort/Retry/Ignore is offered only when some failure belongs to an
                        // AutomationAction. Otherwise only Retry/Cancel is offered.
                        var messageBox = XtraMessageBox.Show(message, Messages.Automation.ValidationFailed, validationList.Any(v => v.Parent is AutomationAction) ? MessageBoxButtons.AbortRetryIgnore : MessageBoxButtons.RetryCancel);

                        switch (messageBox)
                        {
                            case DialogResult.Abort:
                                e.Result = UIActionResult.Cancelled;
                                break;
                            case DialogResult.Retry:
                                e.Result = UIActionResult.Retry;
                                break;
                            case DialogResult.Ignore:
                                e.Result = UIActionResult.ContinueAndApplyToAll;
                                break;
                            // Cancel, or closing the dialog, also stops the run.
                            default:
                                e.Result = UIActionResult.Cancelled;
                                break;
                        }

                        break;
                    }
                case AutomationAction.Commands.OpenEditForm:
                    // Arguments[1] is cast to the action and Arguments[2] to the record to edit. A
                    // failed cast passes null, and a null record gives Cancelled.
                    e.Result = OpenEditForm(e.Arguments[1] as AutomationAction, e.Arguments[2] as BaseDBItem);
                    break;
                case AutomationAction.Commands.ShowPauseButton:
                    {
                        // Applies to every open batch-operations form and leaves e.Result
                        // untouched.
                        Application.OpenForms.OfType<Win.Forms.frmBatchOperations>()
                        .ForEach(f => f.ShowPauseButton = (bool)e.Arguments[0]);
                        break;
                    }
                default:
                    e.Result = UIActionResult.Cancelled;
                    break;
            }
        }

        /// <summary>
        /// Returns Continue only when the user saved the object in the edit form. Every other
        /// outcome returns Cancelled.
        /// </summary>
        private static UIActionResult OpenEditForm(AutomationAction action, BaseDBItem dbItem)
        {
            var result = UIActionResult.Cancelled;

            if (dbItem?.Session == null) return result;

            Cursor currentCursor = Cursor.Current;
            frmEdit editForm = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // A constructor is looked up for the edit control matching this item. Without one,
                // the item cannot be edited and the result is Cancelled.
                var ctor = Functions.FindControlConstructor(typeof(EditUserControl), dbItem);
                if (ctor is null) return result;

                var newControl = ctor.Invoke(new object?[] { dbItem });
                if (newControl is not EditUserControl newEditControl)
                    return result;

                editForm = new frmEdit(newEditControl, null, dbItem);
                // The cursor is restored before the modal dialog, so the wait cursor is shown only
                // while the control is built.
                Cursor.Current = currentCursor;
                editForm.ShowDialog();

                result = editForm.ObjectSaved ? UIActionResult.Continue : UIActionResult.Cancelled;
            }
            finally
            {
                // Runs on every exit path, including the early returns. ShowDialog does not
                // dispose the form, so it is disposed here.
                Cursor.Current = currentCursor;
                editForm?.Dispose();
            }

            return result;
        }

        public static void InitializeAutomationInputTypeComboBox(EnumComboBoxEdit ecb, AutomationBase item)
        {
            ecb.Properties.EnumType = typeof(AutomationInputType);
            // Cleared first, so calling this again does not duplicate entries. Only the input
            // types that the item supports can be chosen.
            ecb.Properties.Items.Clear();
            ecb.Properties.Items.AddRange(item.SupportedInputTypes.Cast<System.Enum>().ToList());
        }

        public static void ShowAutomationButtonRightClickMenu(DevExpress.XtraBars.BarManager barManager, Automation automation)
        {
            // Does nothing outside developer mode, or when either argument is null.
            if (!GlobalVariables.DeveloperMode || barManager == null || automation == null) return;

            var popupMenu = new DevExpress.XtraBars.PopupMenu(barManager);

            var localizedEditButton = new DevExpress.XtraBars.BarButtonItem() { Caption = Messages.Automation.Edit };
            localizedEditButton.ItemClick += (s, e) =>
            {
                // A fresh copy is loaded from the file for editing, separate from the instance
                // behind the menu button.
                var automationToEdit = AutomationStore.Load(automation.Filename);
                if (automationToEdit is null) return;

                var frm = new FrmAutomationEdit(automationToEdit, false) { StartPosition = FormStartPosition.CenterParent };
                // Opened modeless and owned by the form that hosts the bar manager, when there is
                // one.
                frm.Show(barManager.Form?.FindForm());
            };
            popupMenu.AddItem(localizedEditButton);

            popupMenu.ShowPopup(Cursor.Position);
        }

        /// <summary>
        /// Finds or creates the automations group on the first ribbon page, and the submenu inside
        /// it. Repeated calls reuse both by name instead of adding duplicates.
        /// </summary>
        public static BarSubItem GetAutomationsBarSubItem(RibbonControl ribbon)
        {
            BarSubItem bsiAutomations = null;
            if (ribbon == null) return bsiAutomations;

            var hp = ribbon?.Pages.FirstOrDefault();
            if (hp == null) return bsiAutomations;

            var automationsGroup = hp.Groups.FirstOrDefault(g => g.Name == AUTOMATIONS_GROUP_NAME);

            if (automationsGroup == null)
            {
                automationsGroup = new RibbonPageGroup(Messages.Automation.Automations)
                {
                    Name = AUTOMATIONS_GROUP_NAME
                };
                hp.Groups.Add(automationsGroup);
            }
            // The submenu is found by its item name, which matches the name given on creation
            // below.
            bsiAutomations = automationsGroup.ItemLinks.FirstOrDefault(il => il.Item.Name == "bsiAutomations")?.Item as BarSubItem;
            if (bsiAutomations == null)
            {
                bsiAutomations = new BarSubItem(ribbon.Manager, Messages.Automation.Automations)
                {
                    Name = "bsiAutomations"
                };
                bsiAutomations.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Product.svg");
                bsiAutomations.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
                automationsGroup.ItemLinks.Add(bsiAutomations);
            }

            bsiAutomations.Manager.ShowScreenTipsInMenus = true;
            // Removing before adding keeps exactly one hint handler on the manager however often
            // this is called.
            bsiAutomations.Manager.HighlightedLinkChanged -= Manager_HighlightedLinkChanged;
            bsiAutomations.Manager.HighlightedLinkChanged += Manager_HighlightedLinkChanged;
            return bsiAutomations;
        }

        private static void Manager_HighlightedLinkChanged(object sender, DevExpress.XtraBars.HighlightedLinkChangedEventArgs e)
        {
            // Leaving all links hides any hint that is showing.
            if (e.Link == null)
            {
                DevExpress.Utils.ToolTipController.DefaultController.HideHint();
            }

            // Only buttons whose Tag holds an Automation show a hint. CreateAutomationMenuItem
            // sets that Tag.
            if (e.Link?.Item?.Tag is not Automation) return;

            DevExpress.Utils.ToolTipController.DefaultController.ShowHint((e.Link.Item as DevExpress.XtraBars.BarButtonItem).Hint);
        }

        public static BarButtonItem CreateAutomationMenuItem(Automation automation)
        {
            // The Tag lets Manager_HighlightedLinkChanged recognise automation buttons, and Hint
            // holds the description shown in the tooltip.
            BarButtonItem button = new BarButtonItem() { Tag = automation, Caption = automation.LocalizedName, Hint = automation.LocalizedDescription };
            button.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(automation.IconUri);
            button.ImageOptions.SvgImageSize = new System.Drawing.Size(20, 20);

            return button;
        }

        /// <summary>
        /// Initialize a repository item lookup edit with the editable object types
        /// </summary>
        /// <param name="lue"></param>
        public static void InitializeTypeRepositoryItemLookupEdit(RepositoryItemSearchLookUpEdit lue, bool includeCustomObjects = false, bool translated = false, bool enumOnly = false, bool includeUdfDetails = false)
        {
            // Collects the types of every assembly returned by GetSafeAssemblies, and drops
            // duplicates.
            var assemblyTypes = ReflectionFunctions.GetSafeAssemblies()
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // When some types in an assembly fail to load, the types that did load are
                        // kept and the null entries are dropped.
                        return ex.Types.Where(t => t != null).ToArray();
                    }
                })
                .Distinct().ToList();

            List<Type> types;
            if (enumOnly)
            {
                // Lists enums whose first public static field carries
                // LocalizedDescriptionAttribute. An enum with no members yields null, which is not
                // true, so it is excluded.
                types = assemblyTypes
                    .Where(t => t.IsEnum && t.GetFields(BindingFlags.Static | BindingFlags.Public).FirstOrDefault()?.IsDefined(typeof(LocalizedDescriptionAttribute), false) == true)
                    .ToList();
            }
            else
            {
                // Lists concrete BaseDBItem subclasses that carry XPO's PersistentAttribute.
                types = assemblyTypes
                    .Where(t => t.IsSubclassOf(typeof(BaseDBItem)) && !t.IsAbstract && t.GetCustomAttribute<DevExpress.Xpo.PersistentAttribute>() != null)
                    .ToList();
            }

            var typesDict = new Dictionary<Type, string>();

            types.ForEach(t =>
            {
                // Keyed by Type, so each type appears once. The display name is the translation
                // when translated is set, otherwise the plain type name.
                typesDict[t] = translated ? AutomationHelper.GetTypeTranslation(t) : t.Name;
            });

            if (!enumOnly)
            {
                // Custom object types always show their plain name, even when translated is set.
                // DataSet is then added as an extra choice.
                var printableTypes = assemblyTypes
                    .Where(t => t.IsSubclassOf(typeof(AutomationCustomObject)))
                    .ToList();

                printableTypes.ForEach(t =>
                {
                    typesDict[t] = t.Name;
                });
                typesDict[typeof(DataSet)] = "DataSet";
            }

            InitializeDictionaryRepositoryItemLookupEdit(lue);
            // Each KeyValuePair exposes Key (the Type) and Value (the name), matching the members
            // set by InitializeDictionaryRepositoryItemLookupEdit.
            lue.DataSource = typesDict.ToList();
            // After that initialization, the only column is "Value", so the list is sorted by
            // display name in ascending order.
            var column = lue.View.Columns.FirstOrDefault();
            if (column is null) return;

            column.SortIndex = 1;
            column.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
        }

        public static void InitializeActionIndexLookupEdit(DevExpress.XtraEditors.LookUpEdit lue, List<AutomationAction> actions)
        {
            lue.Properties.Columns.Clear();
            // The dropdown shows each action's position and name. The selected value stored is the
            // action's Guid.
            lue.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("IndexBasedOnParent"));
            lue.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("LocalizedName"));
            lue.Properties.DisplayMember = "LocalizedName";
            lue.Properties.ValueMember = "Guid";
            lue.Properties.DataSource = actions;
        }

        public static void InitializeVariableLookupEdit(DevExpress.XtraEditors.LookUpEdit lue, List<AutomationVariable> variables)
        {
            lue.Properties.Columns.Clear();
            // Shows variable name and value type, and stores the variable's Guid as the value.
            lue.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
            lue.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ValueType"));
            lue.Properties.DisplayMember = "Name";
            lue.Properties.ValueMember = "Guid";
            lue.Properties.DataSource = variables;
        }

        public static void InitializeDictionaryRepositoryItemLookupEdit(RepositoryItemSearchLookUpEdit lue)
        {
            // Member names match KeyValuePair's Key and Value properties. The key serves as both
            // identity and stored value, and only the value text is shown.
            lue.DisplayMember = "Value";
            lue.KeyMember = "Key";
            lue.ValueMember = "Key";
            lue.View.Columns.Clear();
            lue.View.Columns.AddVisible("Value");
            lue.View.OptionsView.ShowColumnHeaders = false;
        }

        public static string SelectDatasetSampleFile(UserControl caller)
        {
            var sampleFile = new DevExpress.XtraEditors.XtraOpenFileDialog();
            var dialogResult = sampleFile.ShowDialog(caller);
            // Returns null when the user cancels, so callers must handle a missing path.
            if (dialogResult != DialogResult.OK) return null;

            return sampleFile.FileName;
        }

        public static void DatasetPreview(UserControl caller, AutomationUpperBase automationUpperBase)
        {
            // Nothing is shown until a dataset has been loaded into DatasetSource.
            if (automationUpperBase.DatasetSource == null) return;

            // Opens a maximized, resizable tool window showing the dataset. It is modeless and
            // owned by the caller's form.
            var Frm = new DevExpress.XtraEditors.XtraForm();
            Frm.WindowState = FormWindowState.Maximized;
            Frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Frm.Text = "Dataset: " + automationUpperBase.LocalizedName;
            var vis = new Win.Controls.Edit.Automations.DatasetVisualizer.xucDatasetVisualizer(automationUpperBase.DatasetSource);
            vis.Dock = DockStyle.Fill;
            Frm.Controls.Add(vis);
            Frm.Show(caller);
        }
    }
}
