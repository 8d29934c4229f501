/*
 * Sets up a DevExpress WinForms application and provides the shared UI helpers its forms call.
 * InitializeApplication must run first: it sets the settings path, the error-log hook, fonts,
 * skins, the Greek culture, the global exception handlers and a custom criteria function.
 * Exceptions are written to the database through an XPO session; when no session can be created,
 * they go to daily files under the settings path. OpenEditForm is the main editing entry point. It
 * either finds an EditUserControl constructor by reflection and shows it in a frmEdit, or edits
 * the row in place in the calling GridView or TreeList. The remaining helpers walk control trees
 * and turn search text into criteria that match Greek and Latin lookalike letters.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.ToastNotifications;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Framework.Attributes;
using Framework.Entities.AppLogs;
using Framework.Enums;
using Framework.Win.Controls.Dialog;
using Framework.Win.Controls.Dialog.BatchOperations;
using Framework.Win.Controls.Edit.Automations;
using Framework.Win.Controls.Select;
using Framework.Win.Extensions;
using Framework.Win.Forms;
using Framework.Win.Localization;
using Framework.Win.Objects;
using Framework.XPO;

namespace Framework.Win;

public class Functions
{
    /// <summary>
    /// Order matters here. The settings path and the error hook are set before anything that can
    /// fail and log. Fonts are applied before visual styles and skins are enabled, and the culture
    /// is fixed before any form is created.
    /// </summary>
    public static void InitializeApplication(string settingsPath)
    {
        GlobalVariables.SettingsPath = settingsPath;
        // Routes framework ErrorLog reports into the database log, using the caller-supplied
        // source as the log's Source.
        ErrorLog.Handler = (exception, source) => { SaveAppLog(exception, source); };

        GlobalVariablesWin.UserConfiguration = new UserConfiguration(string.Empty);
        GlobalVariablesWin.UserConfiguration.LoadEncrypted();

        WindowsFormsSettings.LoadApplicationSettings();
        
        // Fonts come from the encrypted user configuration loaded just above, so they must be read
        // after LoadEncrypted.
        ApplyTextSize(GlobalVariablesWin.UserConfiguration.Font, GlobalVariablesWin.UserConfiguration.FontSize);

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        SkinManager.EnableFormSkins();
        WindowsFormsSettings.EnableMdiFormSkins();

        ApplyTheme(GlobalVariablesWin.UserConfiguration.Theme);

        // Turns off DevExpress's detection of data-controller access from non-UI threads for the
        // whole process.
        CurrencyDataController.DisableThreadingProblemsDetection = true;
        
        Application.ThreadException += Application_ThreadException; 
        // CatchException makes WinForms raise ThreadException for UI-thread errors instead of
        // ending the process. Errors on other threads still reach the AppDomain handler below.
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException); 
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        WindowsFormsSettings.AllowRoundedWindowCorners = DefaultBoolean.False;
        XtraMessageBox.SmartTextWrap = true;

        InitializeCulture();

        // Registers RemoveDiacriticsFunction so criteria strings parsed after this point can call
        // it by name.
        CriteriaOperator.RegisterCustomFunction(new RemoveDiacriticsFunction());
    }

    /// <summary>
    /// Returns an already completed task with true, so callers can await it without any client
    /// being created.
    /// </summary>
    public static Task<bool> InitializeWebApiClient()
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// Fixes both formatting and UI culture to el-GR, on the current thread and as the default for
    /// every thread started later.
    /// </summary>
    private static void InitializeCulture()
    {
        CultureInfo newCulture = CultureInfo.CreateSpecificCulture("el-GR");
        Thread.CurrentThread.CurrentUICulture = newCulture;
        Thread.CurrentThread.CurrentCulture = newCulture;

        CultureInfo.DefaultThreadCurrentCulture = newCulture;
        CultureInfo.DefaultThreadCurrentUICulture = newCulture;
    }

    /// <summary>
    /// The wait form is closed before anything else so that the error dialog is not left behind it.
    /// Payloads that are not Exception objects are dropped without logging.
    /// </summary>
    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        SplashScreenManager.CloseForm(false);
        if (e.ExceptionObject is not Exception exception)
        {
            return;
        }

        HandleException(exception);
    }

    /// <summary>
    /// Handles UI-thread exceptions. Cancelled tasks are ignored silently. Everything else is
    /// logged first, then shown either as a short localized message or as the full exception
    /// dialog, depending on the exception type.
    /// </summary>
    private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
        if (e.Exception is TaskCanceledException)
        {
            return;
        }

        SplashScreenManager.CloseForm(false);

        SaveAppLog(e.Exception);

        // IsSubclassOf matches only types derived from IgnoredException. An exception whose exact
        // type is IgnoredException falls through to the later branches.
        if (e.Exception.GetType().IsSubclassOf(typeof(Exceptions.IgnoredException)))
        {
            ShowMessage(e.Exception.Message, Framework.Localization.Generic.Error, MessageBoxIcon.Error);
        }
        else if (e.Exception is DevExpress.Xpo.DB.Exceptions.ConstraintViolationException)
        {
            ShowMessage(Framework.Localization.Exceptions.ConstraintViolationException, Framework.Localization.Generic.Error, MessageBoxIcon.Error);
        }
        else if (e.Exception is DevExpress.Xpo.DB.Exceptions.LockingException)
        {
            ShowMessage(Framework.Localization.Exceptions.LockingException, Framework.Localization.Generic.Error, MessageBoxIcon.Error);
        }
        else
        {
            ShowException(e.Exception);
        }
    }

    /// <summary>
    /// Creates the batch-operations control, wraps it in a modeless dialog, initializes it and
    /// shows it. The caller gets the form so it can track or close it.
    /// </summary>
    public static frmDialog ShowBatchOperations(string title, BatchOperations.MethodExecutionDelegate methodExecutor,
        bool autoStartOperation = true, bool showMessageOnFormClosing = true, bool canStartOperation = false,
        bool canCancelOperation = false, bool groupLogMessages = false, bool canPauseOperation = false, bool closeOnSuccess = false)
    {
        xucBatchOperations xuc = new(methodExecutor, autoStartOperation, showMessageOnFormClosing, canStartOperation, canCancelOperation, groupLogMessages, canPauseOperation, closeOnSuccess);
        frmDialog frm = new frmBatchOperations(xuc, title);
        xuc.Initialize();
        frm.Show();

        return frm;
    }
    
    /// <summary>
    /// Same setup as ShowBatchOperations, but the control is added as a document of the main form
    /// instead of opening its own window.
    /// </summary>
    public static void ShowBatchOperationsTab(string title, BatchOperations.MethodExecutionDelegate methodExecutor,
        bool autoStartOperation = true, bool showMessageOnFormClosing = true, bool canStartOperation = false,
        bool canCancelOperation = false, bool groupLogMessages = false, bool canPauseOperation = false, bool closeOnSuccess = false)
    {
        xucBatchOperations xuc = new(methodExecutor, autoStartOperation, showMessageOnFormClosing, canStartOperation, canCancelOperation, groupLogMessages, canPauseOperation, closeOnSuccess);
        xuc.Initialize();
        GlobalVariablesWin.MainForm.AddDocument(xuc, title);
    }

    public static void ApplyTheme(string themeName)
    {
        UserLookAndFeel.Default.SkinName = themeName;
    }
    
    /// <summary>
    /// A size of 10 is the baseline. Only the default font changes, and menus keep their size. Any
    /// other size scales the menu font proportionally: for example, an 8.25pt menu font with size
    /// 12 becomes 8.25 * 12 / 10 = 9.9pt.
    /// </summary>
    public static void ApplyTextSize(string font, int size)
    {
        WindowsFormsSettings.DefaultFont = new Font(font, size);

        if (size == 10) // Don't change the menus
        {
            return;
        }
        
        Font menuFont = WindowsFormsSettings.DefaultMenuFont;
        WindowsFormsSettings.DefaultMenuFont = new Font(menuFont.FontFamily, menuFont.SizeInPoints * size / 10.0f, menuFont.Style, GraphicsUnit.Point);
    }

    /// <summary>
    /// A null exception shows nothing. When an inner exception exists, the dialog shows it instead
    /// of the outer wrapper.
    /// </summary>
    public static void ShowException(Exception ex)
    {
        if (ex is null)
        {
            return;
        }
        
        frmDialog frm = new frmDialog(new xucException(ex.InnerException ?? ex));
        frm.ShowDialog();
    }

    /// <summary>
    /// With no buttons passed, only OK is offered. HTML text is off, so the message is shown
    /// literally. The returned DialogResult is the button the user pressed.
    /// </summary>
    public static DialogResult ShowMessage(string message, string caption, MessageBoxIcon icon = MessageBoxIcon.Warning, params DialogResult[] buttons)
    {
        XtraMessageBoxArgs args = new()
        {
            Text = message,
            Caption = caption,
            AllowHtmlText = DefaultBoolean.False,
            ImageOptions =
            {
                MessageBoxIcon = icon
            },
            Buttons = buttons is { Length: > 0 } ? buttons : [DialogResult.OK],
        };
        // Any hyperlink the user clicks in the message is opened through the shell.
        args.HyperlinkClick += delegate(object _,  HyperlinkClickEventArgs e)
        {
            Framework.Functions.GenericFunctions.ShellOpen(e.Link);
        };

        XtraMessageBox.SmartTextWrap = true;
        return XtraMessageBox.Show(args);
    }

    /// <summary>
    /// A message with a check box (checkText) that the user may tick to apply the answer to all
    /// that follow; closes by itself after autoClose, if given. onClosed gets the message and
    /// whether the message should be shown again (Visible is false when the box was ticked).
    /// </summary>
    public static Framework.Automations.UIActionResult MessageBoxShowEx(string text, string caption, string checkText, TimeSpan? autoClose, bool isChecked, Action<string, MessageBoxExClosedArgs> onClosed = null)
    {
        using Controls.MessageBoxes.MessageBoxBase frm = new(caption);
        // The label fills the space above the check box. AutoSizeMode Vertical lets long text grow
        // downward within the 420x180 client area.
        CheckEdit check = new() { Text = checkText, Checked = isChecked, Dock = DockStyle.Bottom };
        LabelControl label = new() { Text = text, Dock = DockStyle.Fill, AutoSizeMode = LabelAutoSizeMode.Vertical };
        frm.ContentArea.Controls.Add(label);
        frm.ContentArea.Controls.Add(check);
        frm.ClientSize = new Size(420, 180);
        using System.Windows.Forms.Timer timer = new();
        // The timer is armed only for a positive wait. For example, five seconds gives an Interval
        // of 5000 ms. On the first tick the dialog result is set to OK, which closes the modal
        // form as if the user had confirmed.
        if (autoClose is { } wait && wait > TimeSpan.Zero)
        {
            timer.Interval = (int)wait.TotalMilliseconds;
            timer.Tick += (s, e) => { timer.Stop(); frm.DialogResult = DialogResult.OK; };
            timer.Start();
        }

        DialogResult result = frm.ShowDialog(GlobalVariablesWin.MainForm as Form);
        // onClosed runs on every close, including cancel. Visible is the inverse of the tick, so a
        // ticked box reports that the message should not be shown again.
        onClosed?.Invoke(text, new MessageBoxExClosedArgs(!check.Checked));
        // Any result other than OK, such as closing with the window button, counts as cancelled
        // whatever the check box says.
        if (result != DialogResult.OK)
        {
            return Framework.Automations.UIActionResult.Cancelled;
        }

        return check.Checked ? Framework.Automations.UIActionResult.ContinueAndApplyToAll : Framework.Automations.UIActionResult.Continue;
    }

    /// <summary>
    /// Passed to the onClosed callback of MessageBoxShowEx. Visible is false when the user asked
    /// not to see the message again.
    /// </summary>
    public sealed class MessageBoxExClosedArgs(bool visible)
    {
        public bool Visible { get; } = visible;
    }

    /// <summary>
    /// Logs an arbitrary message. The stack trace skips this method's own frame, so it starts at
    /// the caller. When no session exists, nothing is recorded, and every failure while saving is
    /// swallowed so that logging never throws.
    /// </summary>
    public static void SaveAppLog(string source, NotificationType type, string message)
    {
        try
        {
            using DBItemSession session = XPOHelper.CreateSession();
            if (session is null)
            {
                return;
            }

            AppLog log = new(session)
            {
                UserRowId = GlobalVariables.CustomerUser?.UserRowId,
                Source = source,
                LogType = type,
                Message = message,
                StackTrace = new StackTrace(1).ToString()
            };

            log.Save();
            // Save only queues the object; CommitChanges is what writes it to the database.
            session.CommitChanges();
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Used as the ErrorLog handler. StackTrace stores e.ToString(), which includes the type, the
    /// message, inner exceptions and the trace. Without a session, the entry goes to a file with
    /// the "silent" prefix.
    /// </summary>
    public static void SaveAppLog(Exception e, string source)
    {
        try
        {
            using DBItemSession session = XPOHelper.CreateSession();
            if (session is null)
            {
                SaveAppLogToFile(e, source, "silent");
                return;
            }

            AppLog log = new(session)
            {
                UserRowId = GlobalVariables.CustomerUser?.UserRowId,
                Source = source,
                LogType = NotificationType.Error,
                Message = e.Message,
                StackTrace = e.ToString()
            };

            log.Save();
            session.CommitChanges();
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Used by the exception handlers. Without a session, the entry goes to the file log with the
    /// default "errors" prefix. Otherwise it stores the exception's own Source and StackTrace, not
    /// a caller-supplied source.
    /// </summary>
    public static void SaveAppLog(Exception e)
    {
        try
        {
            using DBItemSession session = XPOHelper.CreateSession();
            if (session is null)
            {
                SaveAppLogToFile(e, e?.Source);
                return;
            }

            AppLog log = new(session)
            {
                UserRowId = GlobalVariables.CustomerUser?.UserRowId,
                Source = e.Source,
                LogType = NotificationType.Error,
                Message = e.Message,
                StackTrace = e.StackTrace
            };

            log.Save();
            session.CommitChanges();
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Appends to one file per prefix per day, named prefix_yyyyMMdd.log, inside an ErrorLogs
    /// folder under the settings path. CreateDirectory does nothing if the folder already exists.
    /// Each entry is a timestamp and source line, then the full exception text and a blank line.
    /// </summary>
    private static void SaveAppLogToFile(Exception e, string source, string prefix = "errors")
    {
        try
        {
            string dir = Path.Combine(GlobalVariables.SettingsPath, "ErrorLogs");
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, $"{prefix}_{DateTime.Now:yyyyMMdd}.log"),
                $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {source}{Environment.NewLine}{e}{Environment.NewLine}{Environment.NewLine}");
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Shared by the AppDomain handler and the edit paths. It logs first and then decides on the
    /// message: derived IgnoredException types get a short error box, and every other exception
    /// gets the full exception dialog.
    /// </summary>
    public static void HandleException(Exception exception)
    {
        if (exception is null)
        {
            return;
        }

        SaveAppLog(exception);
        if (exception.GetType().IsSubclassOf(typeof(Exceptions.IgnoredException)))
        {
            ShowMessage(exception.Message, Framework.Localization.Generic.Error, MessageBoxIcon.Error);
        }
        else
        {
            ShowException(exception);
        }
    }

    /// <summary>
    /// Any open wait form is closed first, so only one is ever shown. With a parent form, the wait
    /// form is tied to that form; otherwise it is shown on its own. The caption is the passed
    /// title.
    /// </summary>
    public static void ShowWaitForm(Form form, string title)
    {
        CloseWaitForm();
        if (form is null)
        {
            SplashScreenManager.ShowForm(typeof (Forms.frmWait));
        }
        else
        {
            SplashScreenManager.ShowForm(form, typeof (Forms.frmWait), true, true, false);
        }

        SplashScreenManager.Default.SetWaitFormCaption(title);
    }
    
    public static void CloseWaitForm()
    {
        SplashScreenManager.CloseForm(false);
    }

    /// <summary>
    /// Searches every local assembly for types whose direct base type is controlType; deeper
    /// descendants are not considered. It returns a public constructor taking the given argument
    /// types. If several types match, the last one found wins because rtn is overwritten.
    /// </summary>
    public static ConstructorInfo FindControlConstructor(Type controlType, params object[] parameters)
    {
        ConstructorInfo rtn = null;
        List<Type> editControlTypes = Framework.Functions.ReflectionFunctions.GetLocalAssemblies()
            .SelectMany(a => a.GetTypes())
            .Where(t => t.BaseType == controlType).ToList();

        List<Type> parameterTypes = [];
        // Arguments that are Type objects are looked up as typeof(Type), not as RuntimeType. Each
        // argument must be non-null, because GetType is called on it.
        parameters.ForEach(parameter => { parameterTypes.Add(parameter is Type ? typeof(Type) : parameter.GetType()); });
        
        editControlTypes.ForEach(editControlType =>
        {
            ConstructorInfo ci = editControlType.GetConstructor(parameterTypes.ToArray());
            if (ci != null)
            {
                rtn = ci;
            }
        });

        return rtn;
    }

    /// <summary>
    /// The edit control is built only when the panel loads. The control is found by the row's type
    /// through FindControlConstructor. Its layout is disabled, so the panel shows the row
    /// read-only, and the panel is sized to the control. If no matching control exists, the panel
    /// stays empty.
    /// </summary>
    public static FlyoutPanel GetFlyoutPanel(BaseDBItem row)
    {
        FlyoutPanel flyoutPanel = new FlyoutPanel();
        flyoutPanel.Load += delegate(object s, EventArgs e)
        {
            ConstructorInfo ci = FindControlConstructor(typeof (Controls.Base.EditUserControl), [row]);
            if (ci is null)
                return;

            if (ci.Invoke([row]) is not Controls.Base.EditUserControl xuc)
            {
                return;
            }

            xuc.LayoutControl.Enabled = false;
            flyoutPanel.Controls.Add(xuc);
            flyoutPanel.ClientSize = xuc.Size;
        };

        return flyoutPanel;
    }

    /// <summary>
    /// Builds a read-only tree view of the JSON text inside a fixed 400x300 user control when the
    /// panel loads, with the layout item caption hidden.
    /// </summary>
    public static FlyoutPanel GetFlyoutPanel(string json)
    {
        FlyoutPanel flyoutPanel = new FlyoutPanel();
        flyoutPanel.Load += delegate(object s, EventArgs e)
        {
            XtraUserControl xuc = new()
            {
                Size = new Size(400, 300)
            };
            LayoutControl lc = new()
            {
                Dock = DockStyle.Fill
            };
            LayoutControlItem lci = new LayoutControlItem();
            Controls.Base.JsonTreeView jtv = new Controls.Base.JsonTreeView();
            jtv.ShowJson(json);
            lci.Control = jtv;
            lci.TextVisible = false;
            lc.AddItem(lci);
            xuc.Controls.Add(lc);
                
            flyoutPanel.Controls.Add(xuc);
            flyoutPanel.ClientSize = xuc.Size;
        };

        return flyoutPanel;
    }

    public static SvgImage GetOperatorSvgImage(Operator @operator)
    {
        // Images are looked up by the enum member's name, so each Operator value needs an image of
        // the same name in the main form's collection.
        return GlobalVariablesWin.MainForm.SvgImageCollectionOperators[$"{@operator}"];
    }

    /// <summary>
    /// Shows a modal picker for rowType, optionally filtered by criteria. It returns null unless
    /// the user confirms with OK and an object is selected.
    /// </summary>
    public static BaseDBItem OpenSelectForm(Type rowType, CriteriaOperator criteria = null)
    {
        BaseDBItem rtn = null;
        
        Controls.Select.xucSelect xuc = new Controls.Select.xucSelect(rowType, criteria);
        frmSelect frm = new frmSelect(xuc, rowType);
        
        // The selection is read in FormClosing, while the control still exists, and stored in the
        // captured local returned after ShowDialog.
        frm.FormClosing += delegate(object s, FormClosingEventArgs e)
        {
            if (frm.DialogResult == DialogResult.OK && xuc.SelectedObject is not null)
            {
                rtn = xuc.SelectedObject;
            }
        };
        frm.ShowDialog();

        return rtn;
    }

    /// <summary>
    /// A null row starts a new, empty automation. An existing row is loaded from the store by its
    /// file name, falling back to the automation held on the row. The form is modeless, and
    /// loadData runs only when it closes with OK.
    /// </summary>
    public static Controls.Edit.Automations.FrmAutomationEdit OpenAutomationEditForm(Entities.Automations.AutomationDBItem row, Action loadData = null)
    {
        bool isNew = row is null;
        Framework.Automations.Automation automation = isNew ? new Framework.Automations.Automation() : (Framework.Automations.AutomationStore.Load(row.Filename) ?? row.Automation);

        Controls.Edit.Automations.FrmAutomationEdit frm = new Controls.Edit.Automations.FrmAutomationEdit(automation, isNew);
        frm.FormClosed += delegate(object s, FormClosedEventArgs e)
        {
            if (frm.DialogResult == DialogResult.OK)
            {
                loadData?.Invoke();
            }
        };

        frm.Show();

        return frm;
    }

    /// <summary>
    /// Edits or creates a row. createdRow returns the object actually being edited, which can be
    /// new. The returned form is non-null only when a dedicated edit control was found and shown.
    /// Inline grid or tree editing, automation rows and early exits all return null.
    /// </summary>
    public static frmEdit OpenEditForm(DevExpress.Xpo.Metadata.XPClassInfo classInfo, BaseDBItem row, out BaseDBItem createdRow, object callerObject = null, Action loadData = null, BaseDBItem parentItem = null, object[] constructorParameters = null)
    {
        BaseDBItem localRow = null;
        frmEdit frm = null;
        createdRow = row;
        
        // Automation rows always open their own editor, and null is returned.
        if (classInfo.ClassType == typeof(Entities.Automations.AutomationDBItem))
        {
           OpenAutomationEditForm(row as Entities.Automations.AutomationDBItem, loadData);
           return frm;
        }

        // Without a parent, the row gets a fresh session. With a parent, it shares the parent's
        // unit of work, so its changes are committed together with the parent.
        DevExpress.Xpo.UnitOfWork uow;
        if (parentItem is null)
        {
            uow = XPOHelper.CreateSession();
        }
        else
        {
            // use the parent object's unit of work
            uow = parentItem.Session as DevExpress.Xpo.UnitOfWork;
        }

        if (uow is null)
        {
            return frm;
        }
        
        // In a nested unit of work, an existing row must be swapped for its copy inside that
        // nested session before editing.
        if (uow is DevExpress.Xpo.NestedUnitOfWork nestedUow && row is not null)
            row = nestedUow.GetNestedObject<BaseDBItem>(row);
        
        if (row is null)
        {
            localRow = classInfo.CreateNewObject(uow) as BaseDBItem;
            // New rows get their user OnNew automations right after creation, before any editor
            // sees them.
            Framework.Automations.AutomationHelper.ExecuteAutomations(Framework.Automations.AutomationType.User, localRow, Framework.Automations.AutomationEvent.OnNew);
        }
        else
        {
            localRow = row;
        }
        
        if (localRow is null)
        {
            return frm;
        }

        createdRow = localRow;

        // The caption falls back to a generic "record" word when the type has none. New rows are
        // titled as creation of that type, and existing rows use the row's Header.
        string rowCaption = localRow.GetType().GetCaption(CaptionType.Singular)?.ToLower() ?? Generic.RecordGenitive;
        string title = localRow.IsNew() ? Generic.RecordCreating + " " + rowCaption : Generic.RecordEditing + " " + row.Header;
        
        // The wait form is anchored to whichever form hosts the calling grid, tree or pivot. Any
        // other caller gets a standalone wait form.
        Form parentForm = null;
        GridView gridView = callerObject as GridView;
        TreeList treeList = callerObject as TreeList;
        PivotGridControl pivotGridControl = callerObject as PivotGridControl;
        if (gridView is not null)
        {
            parentForm = gridView.GridControl.FindForm();
        }
        else if (treeList is not null)
        {
            parentForm = treeList.FindForm();
        }
        else if (pivotGridControl is not null)
        {
            parentForm = pivotGridControl.FindForm();
        }

        Functions.ShowWaitForm(parentForm, title);

        // The edit control constructor must take the row first, followed by any extra constructor
        // parameters in the given order.
        List<object> objs = new List<object> {localRow};
        if (constructorParameters is not null)
        {
            objs.AddRange(constructorParameters.ToList());
        }
        
        ConstructorInfo ci = FindControlConstructor(typeof (Controls.Base.EditUserControl), objs.ToArray());
        // No edit control exists for this argument list, so the row is edited inline. This needs
        // the caller's grid or tree to be bound to an XPO collection; otherwise nothing is shown.
        if (ci is null)
        {
            DevExpress.Xpo.XPBaseCollection ds = null;
            if (gridView is not null)
            {
                ds = gridView.GridControl.DataSource as DevExpress.Xpo.XPBaseCollection;
            }
            else if (treeList is not null)
            {
                ds = treeList.DataSource as DevExpress.Xpo.XPBaseCollection;
            }

            if (ds is null)
            {
                CloseWaitForm();
                return frm;
            }

            // A new row must live in the data source's session to be added to it. When the
            // sessions differ, the row created earlier is dropped from the parent's save list and
            // a fresh row is created in the collection's session.
            if (row is null)
            {
                if (localRow.Session == ds.Session)
                {
                    row = localRow;
                }
                else
                {
                    if (parentItem is not null)
                    {
                        uow.RemoveFromSaveList(localRow); // do not save local empty row
                    }

                    row = classInfo.CreateNewObject(ds.Session) as BaseDBItem;
                }

                createdRow = row;
            }

            if (row is null)
            {
                CloseWaitForm();
                return frm;
            }

            // Grid callers are handed to the popup edit form, which decides what createdRow ends
            // up being.
            if (gridView is not null)
            {
                CloseWaitForm();
                createdRow = EditInPopupForm(gridView, ds, row, parentItem, loadData);
                return frm;
            }

            // This is reached only with a tree data source, because the grid case has already
            // returned, so treeList is non-null here. The tree is temporarily made editable and
            // its edit form is opened on the focused node.
            treeList.OptionsBehavior.EditingMode = TreeListEditingMode.EditForm;
            if (row.IsNew())
            {
                if (ds is not null)
                {
                    ds.BaseAdd(row);
                }

                // A newly added row must be focused, because ShowEditForm edits the focused node.
                treeList.FocusedNode = treeList.FindNodeByKeyID(row.RecordId);
            }

            treeList.OptionsBehavior.Editable = true;
            treeList.OptionsBehavior.ReadOnly = false;
            treeList.Columns.ForEach(delegate(TreeListColumn col)
            {
                col.OptionsColumn.AllowEdit = true;
                col.OptionsColumn.ReadOnly = false;
            });
            CloseWaitForm();
            treeList.ShowEditForm();
            // Only a standalone session is committed here. Nested edits are left for the parent to
            // commit. If the commit fails, a new row is deleted again before the error is
            // reported.
            try
            {
                if (parentItem is null)
                {
                    (row.Session as Framework.XPO.DBItemSession).CommitChanges();
                }
            }
            catch (Exception exception)
            {
                if (row.IsNew())
                {
                    row.Delete();
                }

                HandleException(exception);
            }
            // The tree is always put back into read-only mode after editing, whatever the outcome.
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsBehavior.ReadOnly = true;
            treeList.Columns.ForEach(delegate(TreeListColumn col)
            {
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.ReadOnly = true;
            });

            if (loadData != null)
            {
                loadData();
            }
        }
        else
        {
            row = localRow;

            // support for nested Unit of Work, pass parent object to the created object
            if (row.IsNew() && parentItem is not null)
            {
                PropertyInfo propertyInfo = row.GetType().GetProperties().FirstOrDefault(p => p.Name != "This" &&  
                    (p.PropertyType == parentItem.GetType() || p.PropertyType == parentItem.GetType().BaseType || parentItem.GetType().IsSubclassOf(p.PropertyType)));
                if (propertyInfo is not null)
                {
                    propertyInfo.SetValue(row, parentItem);
                }
            }

            try
            {
                // If the constructor does not produce an EditUserControl, the method returns
                // without a form. The finally block still closes the wait form on that path and on
                // exceptions.
                if (ci.Invoke(objs.ToArray()) is not Controls.Base.EditUserControl xuc)
                {
                    return frm;
                }

                frm = new frmEdit(xuc, loadData, parentItem);

                frm.Show();
            }
            finally
            {
                CloseWaitForm();
            }
        }
        
        return frm;
    }
    
    /// <summary>
    /// Audit fields that the framework stamps automatically. They are never reported as missing.
    /// </summary>
    private static readonly HashSet<string> Stamps = ["DateCreated", "UserCreatedId", "DateLastModified", "UserLastModifiedId"];

    /// <summary>
    /// Edits one row in the grid's popup edit form and returns the row, or null when a new row was
    /// cancelled or failed to save. The grid's editability, column options, filter and find text
    /// are always restored afterwards. Changes are committed only when no parent unit of work is
    /// involved.
    /// </summary>
    private static BaseDBItem EditInPopupForm(GridView gridView, DevExpress.Xpo.XPBaseCollection ds, BaseDBItem row, BaseDBItem parentItem, Action loadData)
    {
        PopupEditFormOutcome outcome = new();
        bool isNew = row.IsNew();
        bool filterEnabled = gridView.ActiveFilterEnabled;
        string findFilterText = gridView.FindFilterText;
        
        gridView.OptionsBehavior.EditingMode = GridEditingMode.EditFormInplace; // must set Editable to true
        // Complex binding keeps edits buffered in the form, so a cancel after validation leaves
        // the row unchanged.
        gridView.OptionsEditForm.BindingMode = EditFormBindingMode.Complex; // so we can cancel before commit on error
        gridView.OptionsBehavior.Editable = true;
        gridView.OptionsBehavior.ReadOnly = false;

        // prepare record to add/ edit, before edit to support committed property events
        gridView.PrepareEditForm(row.GetType(), ds.Session); 

        try
        {
            if (isNew)
            {
                ds.BaseAdd(row); // from now DO save
            }
            
            // If active filters or find text hide the row, FindRow fails. Both are then switched
            // off temporarily and the search is repeated.
            int rowHandle = gridView.FindRow(row); // find rows regardless of any filter
            if (!gridView.IsValidRowHandle(rowHandle)) // only if filter is wrong
            {
                gridView.ActiveFilterEnabled = false;
                if (!string.IsNullOrEmpty(findFilterText)) // Find Panel Functinos and Find Panel Search Filter
                {
                    gridView.ApplyFindFilter(string.Empty);
                }

                rowHandle = gridView.FindRow(row);
            }

            if (gridView.IsValidRowHandle(rowHandle))
            {
                // The popup edits the focused row, so it opens only if the row was found.
                gridView.FocusedRowHandle = rowHandle; // no focused row, no popup
                gridView.EditFormHidden += outcome.Hidden;
                try
                {
                    // Reopens the popup until the user cancels or no required value is missing.
                    // Each pass resets the outcome so that a result from the previous pass is not
                    // mistaken for this one.
                    while (true)
                    {
                        outcome.Reset();
                        gridView.ShowPopupEditForm();

                        if (outcome.Result != EditFormResult.Update)
                            break; // User cancelled
        
                        var missingValues = MissingValues(row);
                        if (missingValues is null)
                        {
                            break;
                        }

                        if (missingValues.Count > 0) // required values missing
                        {
                            // Marks that values were already written to the row. If the user later
                            // cancels, an existing row is reloaded from the database instead of
                            // keeping the partial input.
                            outcome.Posted = true; // just to reload modified data
                            ShowMessage(string.Join(Environment.NewLine, missingValues), Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                            gridView.FocusedRowHandle = gridView.FindRow(row);
                        } 
                        else
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    gridView.EditFormHidden -= outcome.Hidden;
                }
            }
        }
        finally
        {
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsBehavior.ReadOnly = true;
            gridView.Columns.ForEach(delegate(GridColumn col)
            {
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.ReadOnly = true;
            });
            if (gridView.ActiveFilterEnabled != filterEnabled)
            {
                gridView.ActiveFilterEnabled = filterEnabled;
            }
            if (!string.IsNullOrEmpty(findFilterText) && gridView.FindFilterText != findFilterText) // Find Panel Functinos and Find Panel Search Filter
            {
                gridView.ApplyFindFilter(findFilterText);
            }
        }
        
        // Cancel path. An existing row is returned, reloaded first if values were posted. A new
        // row is taken out of the collection and the save list, and null is returned.
        if (outcome.Result != EditFormResult.Update)
        {
            if (!isNew && outcome.Posted)
            {
                ds.Session.Reload(row); // refresh the cache to reflect the latest database updates
            }

            if (!isNew)
            {
                return row;
            }

            ds.BaseRemove(row);
            ds.Session.RemoveFromSaveList(row); //  do not save the cancelled row
            return null;
        }

        // Rows in a parent's nested unit of work are left uncommitted for the parent. Otherwise
        // the session is committed, or the row is saved when the session is not a unit of work.
        if (parentItem is null) // not nested unit of work
        {
            try
            {
                if (ds.Session is DevExpress.Xpo.UnitOfWork uow)
                {
                    uow.CommitChanges();
                }
                else
                {
                    row.Save();
                }
            }
            catch (Exception e)
            {
                // On a failed save, every pending change in the session is dropped. A new row is
                // also removed from the collection, and null is returned for it. An existing row
                // is returned after loadData refreshes the UI.
                ds.Session.DropChanges();
                if (isNew)
                {
                    ds.BaseRemove(row);
                }

                HandleException(e);
                if (isNew)
                {
                    return null;
                }

                loadData?.Invoke(); // on error restore UI ovewritten by it's change_events with default values
                return row;
            }
        }

        loadData?.Invoke();
        return row;
    }

    /// <summary>
    /// Returns one localized message per empty field that must have a value. Only writable,
    /// edit-form-visible, non-read-only properties with PropertySettings are checked, excluding
    /// audit stamps, keys and non-persistent members. An empty list means the row can be saved.
    /// </summary>
    private static List<string> MissingValues(BaseDBItem row)
    {
        List<string> rtn = new List<string>();
        foreach (PropertyInfo pi in row.GetType().GetProperties())
        {
            if (pi.GetCustomAttributes<PropertySettingsAttribute>(true).FirstOrDefault() is not PropertySettingsAttribute a ||
                (a.ReadOnly || !a.EditFormVisible || !pi.CanWrite || Stamps.Contains(pi.Name)))
                continue;

            DevExpress.Xpo.Metadata.XPMemberInfo memberInfo = row.ClassInfo.FindMember(pi.Name);
            if (memberInfo is null || !memberInfo.IsPersistent || memberInfo.IsKey)
                continue; 

            object objValue = pi.GetValue(row);
            
            // DateTime.MinValue counts as empty, because non-nullable date properties cannot hold
            // null. Whitespace-only strings count as empty only for required fields.
            bool isNull = objValue is null or DBNull 
                || objValue is DateTime { } dt && dt == DateTime.MinValue // for not nullable DateTime properties
                || a.IsRequired && objValue is string string1 && string.IsNullOrWhiteSpace(string1);
            
            if (isNull)
            {
                // An empty optional field is an error only when its database column exists and
                // does not allow nulls. Required fields are always reported.
                if (!a.IsRequired) // test with option (Not) Null Allowed
                {
                    DevExpress.Xpo.DB.DBColumn column = XPOHelper.GetColumnInfo(row.ClassInfo, pi.Name);
                    if (column is null || column.IsNullable) // column (should) exist at this point
                    {
                        continue;
                    }
                }

                rtn.Add(string.Format(Framework.Localization.Generic.NotNullableFieldIsEmpty, pi.GetCaption()));
            }
        }
        return rtn;
    }

    /// <summary>
    /// Records how the popup edit form was closed, through the grid's EditFormHidden event. Result
    /// stays null until the form is hidden.
    /// </summary>
    private sealed class PopupEditFormOutcome
    {
        public EditFormResult? Result { get; private set; }
        public bool Posted { get; set; }

        public void Reset() => Result = null;

        public void Hidden(object sender, EditFormHiddenEventArgs e)
            => Result = e.Result;
    }
        
    /// <summary>
    /// Returns all descendants, deepest first: each child's descendants come before the children
    /// themselves. For a form with a panel holding a button, the order is button, then panel. The
    /// sequence is lazy and reads the live tree each time it is enumerated.
    /// </summary>
    public static IEnumerable<Control> GetAllControls(Control control)
    {
        var controls = control.Controls.Cast<Control>();
        return controls.SelectMany(ctrl => GetAllControls(ctrl)).Concat(controls);
    }

    /// <summary>
    /// Reads the designer components field of the control's type by reflection. Only that control's
    /// own container is searched, not its children's. If the field is missing or not an IContainer,
    /// the result is empty.
    /// </summary>
    public static IEnumerable<Component> GetAllComponents(Control control)
    {
        var containerField = control.GetType().GetField("components", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (containerField?.GetValue(control) is IContainer container)
        {
            return container.Components.OfType<Component>();
        }
        return Enumerable.Empty<Component>();
    }
       
    /// <summary>
    /// Calls from other threads are posted to the form's UI thread and rerun there. Each toast gets
    /// a new ID. An image path selects the image-and-text template with a 32x32 rendering, and
    /// otherwise a text-only template is used.
    /// </summary>
    public static void ShowNotification(XtraForm parentForm, string title, string body, string svgImagePath = null)
    {
        if (parentForm.InvokeRequired)
        {
            parentForm.BeginInvoke(new Action(() => { ShowNotification(parentForm, title, body, svgImagePath); }));
            return;
        }

        // This changes SVG rendering mode for the whole application, not only for this toast.
        WindowsFormsSettings.SvgImageRenderingMode = SvgImageRenderingMode.HighSpeed;
        ToastNotification toastNotification = new ();
        toastNotification.ID = Guid.NewGuid();
        toastNotification.AppLogoImage = Framework.Win.GlobalVariablesWin.MainForm.IconOptions.Image;
        toastNotification.Body = body;
        toastNotification.Header = title;
        
        if (!string.IsNullOrEmpty(svgImagePath))
        {
            SvgImage image = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(svgImagePath);
            toastNotification.Image = image.Render(new Size(32, 32));
            toastNotification.Template = ToastNotificationTemplate.ImageAndText04;
        }
        else
        {
            toastNotification.Template = ToastNotificationTemplate.Text01;
        }

        GlobalVariablesWin.MainForm.NotificationManager.Notifications.Add(toastNotification);
        GlobalVariablesWin.MainForm.NotificationManager.ShowNotification(toastNotification);
    }

    /// <summary>
    /// Searches only rootControl's own components container, not its child controls, and returns
    /// the first component of type T or null.
    /// </summary>
    public static T FindComponentRecursive<T>(Control rootControl) where T : Component
    {
        return GetAllComponents(rootControl).FirstOrDefault(c => c is T) as T;
    }

    /// <summary>
    /// Because GetAllControls lists descendants before their parents, a deeper match is returned
    /// ahead of a shallower one. An empty name matches by type alone.
    /// </summary>
    public static T FindControlRecursive<T>(Control rootControl, string name = null) where T : Control
    {
        return (string.IsNullOrEmpty(name) 
            ? GetAllControls(rootControl).FirstOrDefault(c => c is T) 
            : GetAllControls(rootControl).FirstOrDefault(c => c is T && c.Name == name)) as T;
    }

    /// <summary>
    /// Unlike GetAllControls, this lists each control before its descendants. The result is a new
    /// list and is empty when nothing matches.
    /// </summary>
    public static List<T> FindControlsRecursive<T>(Control rootControl) where T : Control
    {
        List<T> rtn = new List<T>();
        foreach (Control control in rootControl.Controls)
        {
            if (control is T castedControl)
                rtn.Add(castedControl);
            rtn.AddRange(FindControlsRecursive<T>(control));
        }
        
        return rtn;
    }

    /// <summary>
    /// ORs one "like" condition per visible column, except the checkbox selector, using the
    /// find-panel text with lookalike letters expanded. For example, find text "ka" on a Name
    /// column gives [Name] like '%[κk][αaά]%'. Returns null when the view is null or has no
    /// qualifying columns.
    /// </summary>
    public static CriteriaOperator CreateNewCriteriaWithUnifiedCharacters(GridView view)
    {
        CriteriaOperator criteriaOperator = null;
        if (view is not null)
        {
            foreach (GridColumn col in view.VisibleColumns)
            {
                if (col.FieldName.Contains("CheckboxSelectorColumn") == false)
                {
                    criteriaOperator = CriteriaOperator.Or(criteriaOperator, CriteriaOperator.Parse($"[{col.FieldName}] like ?", $"%{UnifiedCharacters(view.FindFilterText)}%"));
                }
            }
        }

        return criteriaOperator;
    }
    
    /// <summary>
    /// Null in gives null out. Anything else is rebuilt by ReconstructCriteriaOperator.
    /// </summary>
    public static CriteriaOperator CreateNewCriteriaWithUnifiedCharacters(CriteriaOperator criteriaOperator)
    {
        CriteriaOperator rtn = null;
        if (criteriaOperator is not null)
        {
            rtn = ReconstructCriteriaOperator(criteriaOperator);
        }

        return rtn;
    }

    /// <summary>
    /// Turns comparisons into contains-style "like" tests with lookalike letters expanded. A
    /// function uses its first operand as the property and its second as the text. A binary
    /// operator uses its left and right sides. A group is rebuilt operand by operand, keeping its
    /// And or Or type. Any other operator type yields null.
    /// </summary>
    public static CriteriaOperator ReconstructCriteriaOperator(CriteriaOperator criteriaOperator)
    {
        CriteriaOperator rtn = null;

        if (criteriaOperator is FunctionOperator functionOperator)
        {
            // Quotes are stripped because the value prints with its own quotes and is put inside a
            // new quoted literal. For example, [Name] = 'Ko' becomes [Name] like '%[κk][οoό]%'.
            rtn = CriteriaOperator.Or(rtn, CriteriaOperator.Parse($"{functionOperator.Operands[0]} like '%{UnifiedCharacters(functionOperator.Operands[1].ToString().Replace("'", ""))}%'"));
        }
        else if (criteriaOperator is BinaryOperator binaryOperator)
        {
            rtn = CriteriaOperator.Or(rtn, CriteriaOperator.Parse($"{binaryOperator.LeftOperand} like '%{UnifiedCharacters(binaryOperator.RightOperand.ToString().Replace("'", ""))}%'"));
        }
        else if (criteriaOperator is GroupOperator groupOperator)
        {
            GroupOperator newOperator = new GroupOperator();
            newOperator.OperatorType = groupOperator.OperatorType;

            foreach (CriteriaOperator operand in groupOperator.Operands)
            {
                newOperator.Operands.Add(ReconstructCriteriaOperator(operand));
            }

            rtn = CriteriaOperator.Or(rtn, newOperator);
        }

        return rtn;
    }
    
    /// <summary>
    /// Lower-cases the text and replaces each mapped Greek or Latin letter with a bracket set of
    /// its lookalikes, so "ab" becomes "[αaά][βb]". Unmapped characters are copied unchanged. Null
    /// or empty input returns an empty string.
    /// </summary>
    public static string UnifiedCharacters(object criteria)
    {
        string str = string.Empty;

        if (criteria is null)
        {
            return str;
        }

        string crit = criteria.ToString();
            
        if (string.IsNullOrEmpty(crit))
        {
            return str;
        }

        // Maps each single character to its lookalike set. Some keys appear more than once, and
        // the lookup uses the first entry for a key.
        List<(char, string)> greekGlossies =
        [
            ('α', $"[αaά]"),
            ('a', $"[αaά]"),
            ('β', $"[βb]"),
            ('σ', $"[σsς]"),
            ('ε', $"[εeέ]"),
            ('ζ', $"[ζz]"),
            ('η', $"[ηhή]"),
            ('ι', $"[ιiίϊΐ]"),
            ('κ', $"[κk]"),
            ('μ', $"[μm]"),
            ('ν', $"[νn]"),
            ('ο', $"[οoό]"),
            ('ρ', $"[ρp]"),
            ('τ', $"[τt]"),
            ('υ', $"[υyύϋΰ]"),
            ('χ', $"[χx]"),
            ('ά', $"[αaά]"),
            ('ο', $"[οoό]"),
            ('ό', $"[οoό]"),
            ('κ', $"[κk]"),
            ('τ', $"[τt]"),
            ('ς', $"[σsς]"),
            ('χ', $"[χx]"),
            ('b', $"[βb]"),
            ('e', $"[εeέ]"),
            ('z', $"[ζz]"),
            ('h', $"[ηhή]"),
            ('i', $"[ιiίϊΐ]"),
            ('k', $"[κk]"),
            ('m', $"[μm]"),
            ('n', $"[νn]"),
            ('o', $"[οoό]"),
            ('p', $"[ρp]"),
            ('t', $"[τt]"),
            ('y', $"[υyύϋΰ]"),
            ('x', $"[χx]"),
            ('a', $"[αaά]"),
            ('a', $"[αaά]"),
            ('o', $"[οoό]"),
            ('o', $"[οoό]"),
            ('k', $"[κk]"),
            ('t', $"[τt]"),
            ('s', $"[σsς]"),
            ('x', $"[χx]")
        ];

        // If the text already contains one of the bracket sets, it was expanded before and is
        // returned as is. This stops a second pass from wrapping the brackets again.
        if (greekGlossies.Any(a => { return crit.ToLower().Contains(a.Item2); }))
        {
            return crit;
        }

        string test = crit.ToLower();
        for (int i = 0; i < test.Length; i++)
        {
            char letter = test[i];

            // When no entry matches, FirstOrDefault returns a default tuple whose Item2 is null,
            // so the letter is kept as it is.
            string replaceString = greekGlossies.FirstOrDefault(f => f.Item1.Equals(letter)).Item2;
            
            if (!string.IsNullOrEmpty(replaceString))
            {
                str += replaceString;
            }
            else
            {
                str += letter;
            }
        }
        
        return str;
    }
}
