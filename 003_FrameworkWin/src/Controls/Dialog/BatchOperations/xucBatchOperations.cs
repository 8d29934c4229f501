/*
 * Hosts a background job in a dialog: it runs a MethodExecutionDelegate and hands it a
 * cancellation token, a progress-bar callback, a log callback, a user-interaction callback and a
 * pause token, and it shows what comes back in a grid and in progress bars. StartOperation resets
 * the state, runs the delegate and always ends in DoOnFinishOperation, which stops the
 * elapsed-time timer and can close the host. Callbacks may arrive on worker threads, so the grid,
 * progress bars and property-change notifications are marshalled to the UI thread before they
 * touch controls. The job can pause itself to ask for user parameters in a docked panel, and it
 * resumes when that panel raises DoOnFillData. Closing the form or document while the job runs is
 * routed through DoOnCancelOperation, which can veto the close.
 */
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.Utils.Win;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraPrinting;
using Framework.Attributes;
using Framework.Automations;
using Framework.BatchOperations;
using Framework.Entities;
using Framework.Enums;
using Framework.Functions;
using Framework.Localization;
using Framework.Win.Controls.Base;
using Framework.Win.Forms;
using Framework.Win.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Messages = Framework.Localization.Messages;

namespace Framework.Win.Controls.Dialog.BatchOperations;
/// <summary>
/// The UserControl responsible to control Background Methods executions like Export, BulkOperations, etc.
/// </summary>
[HelpPage("progress")]
public class xucBatchOperations : DialogUserControl, INotifyPropertyChanged
{
    #region Properties
    /// <summary>
    /// The job to run. When it is null, StartOperation returns at once, which is how the log-only
    /// constructor gives a read-only viewer.
    /// </summary>
    private MethodExecutionDelegate MethodExecutor;

    /// <summary>
    /// Starts the job when the host form is shown, when the control is parented to a document
    /// container, or when its parent is a LayoutControl.
    /// </summary>
    private readonly bool _autoStartOperation = true;

    /// <summary>
    /// When true, DoOnCancelOperation asks Yes/No before cancelling. When false, it cancels without
    /// asking.
    /// </summary>
    private readonly bool _showMessageOnFormClosing = true;

    private readonly bool _canCancelOperation = true;

    private readonly bool _canStartOperation = true;

    private readonly bool _canPauseOperation;

    private bool _closeOnSuccess;

    /// <summary>
    /// Which progress bars the job will drive. When this is null, StartOperation shows the marquee
    /// bar instead, until the first UpdateProgressBar call hides it.
    /// </summary>
    private List<ProgressBarEnum> _operationProgressBars;

    /// <summary>
    /// Turns on the GroupInfo column, grouping in the grid and the counter-prefixed group keys
    /// built in AddLogMessageToDataTable.
    /// </summary>
    private bool _groupLogMessages;

    /// <summary>
    /// Messages supplied up front by the log-only constructor. Initialize copies them into the grid
    /// table and does not read them again.
    /// </summary>
    private OperationLogMessageCollection _operationLogMessages;

    /// <summary>
    /// Next number handed to AutoIncrement for a new log group. StartOperation resets it together
    /// with counterString.
    /// </summary>
    private int count;

    /// <summary>
    /// Current group prefix, such as "00002", that joins the extra info in a GroupInfo value.
    /// </summary>
    private string counterString = string.Empty;

    /// <summary>
    /// The next three delegates are bound in Initialize and passed to the job. They are null until
    /// Initialize runs, so Initialize must come before StartOperation.
    /// </summary>
    private ProgressBarUpdateDelegate _progressBarUpdate;

    /// <summary>
    /// A new source is created on each run. Cancelling it is how closing or the Cancel button stops
    /// the job.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;

    /// <summary>
    /// Created on each run and shared with the job, the Pause and Continue buttons and the
    /// user-parameter wait. TogglePause and DoOnCancelOperation expect it to exist, so they need a
    /// run to have started first.
    /// </summary>
    private PauseTokenSource _pauseTokenSource;

    private LogUpdateDelegate _gridLogUpdate;

    private UserInteractionDelegate _userInteractionDelegate;

    /// <summary>
    /// Backing table of the grid. It is replaced, not cleared, when a new run starts on a non-empty
    /// log.
    /// </summary>
    private DataTable _logDataTable;

    /// <summary>
    /// This initial instance is replaced in Initialize. IsOperationSuccessful treats a null source
    /// as success.
    /// </summary>
    private BindingSource _logBindingSource = new BindingSource();

    #region Progress bars
    /// <summary>
    /// These three fields cache the lookups done by the MasterProgressBar, Detail1ProgressBar and
    /// Detail2ProgressBar getters. ResetProgressBars sets them back to null, so the next lookup
    /// runs again.
    /// </summary>
    private ProgressBarControl _masterProgressBar;

    private ProgressBarControl _detail1ProgressBar;

    private ProgressBarControl _detail2ProgressBar;

    /// <summary>
    /// Backing flags for the LayoutVisibility properties bound to the layout items. They only take
    /// effect once a property-changed event for them is raised.
    /// </summary>
    private bool _marqueeProgressBarVisibility;

    private bool _masterProgressBarVisibility;

    private bool _detail1ProgressBarVisibility;

    private bool _detail2ProgressBarVisibility;

    /// <summary>
    /// Set when the user confirms cancelling. While it is true, a fresh progress-bar lookup starts
    /// with that bar hidden.
    /// </summary>
    private bool _userCancelledOperation;
    #endregion Progress bars

    /// <summary>
    /// The first GridControl found under this control. Every log write goes through it, both for
    /// marshalling to the UI thread and for the disposed check.
    /// </summary>
    private GridControl _logGridControl;

    #region Grid Messages
    /// <summary>
    /// Returns/Sets True if the <see cref="GridControl"/> data source will always shows the last row.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsAutoScrollDown { get; set; } = true;
    #endregion Grid Messages

    #region Elapsed Time
    /// <summary>
    /// Thread-pool timer that fires every 1000 ms while a run is active and updates ElapsedCaption.
    /// DoOnFinishOperation stops it with Timeout.Infinite.
    /// </summary>
    private System.Threading.Timer elapsedTimer;

    /// <summary>
    /// Measures the run. It is also the timer's state object, which CallElapsedTimeCaptionChanged
    /// casts back.
    /// </summary>
    private Stopwatch stopWatch;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int DebugSleepThreadMS { get; set; } = 50;

    private string _elapsedCaption = string.Empty;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ElapsedCaption
    {
        get { return _elapsedCaption; }
        set
        {
            _elapsedCaption = value;
            RaisePropertyChanged(nameof(ElapsedCaption));
        }
    }
    #endregion Elapsed Time

    #region User Parameters
    /// <summary>
    /// The first control inside the first dock panel. With the designer layout this is the
    /// xucUserParameters instance, and its grandparent is the parameters DockPanel.
    /// </summary>
    private UserControl _userParametersControl;

    /// <summary>
    /// The last interaction request from the job. DoOnFillData reads its parameters back when the
    /// user submits.
    /// </summary>
    private AutomationUserInteractionEventArgs _automationUserInteractionEventArgs;

    /// <summary>
    /// Result handed to the job after the user submits parameters. It stays null until DoOnFillData
    /// runs.
    /// </summary>
    private List<ParameterCondition> _scenarioParameterConditions;

    /// <summary>
    /// True while the job is held paused waiting for the user to submit parameters. Start is
    /// disabled during that time, and closing still goes through DoOnCancelOperation.
    /// </summary>
    private bool _isAwaitingUserParameters;

    /// <summary>
    /// OnlyInCustomizing keeps the debug delay editor out of normal view. The ribbon's
    /// customization menu is also suppressed in RibbonControlShowCustomizationMenu.
    /// </summary>
    public BarItemVisibility IsDelayControlVisible => BarItemVisibility.OnlyInCustomizing;
    #endregion User Parameters

    #region Controls
    protected ProgressBarControl MasterProgressBar
    {
        get
        {
            // Lazy lookup by name. The first time the bar is found, it is shown unless the user
            // has cancelled, and the binding is notified through the UI-thread-aware raiser.
            if (_masterProgressBar is null)
            {
                _masterProgressBar = Functions.FindControlRecursive<ProgressBarControl>(this, MasterProgressBarName);
                _masterProgressBarVisibility = !_userCancelledOperation;
                RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(MasterProgressBarVisibility));
            }
            return _masterProgressBar;
        }
    }

    protected ProgressBarControl Detail1ProgressBar
    {
        get
        {
            if (_detail1ProgressBar is null)
            {
                _detail1ProgressBar = Functions.FindControlRecursive<ProgressBarControl>(this, Detail1ProgressBarName);
                _detail1ProgressBarVisibility = !_userCancelledOperation;
                RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(Detail1ProgressBarVisibility));
            }
            return _detail1ProgressBar;
        }
    }

    protected ProgressBarControl Detail2ProgressBar
    {
        get
        {
            if (_detail2ProgressBar is null)
            {
                _detail2ProgressBar = Functions.FindControlRecursive<ProgressBarControl>(this, Detail2ProgressBarName);
                _detail2ProgressBarVisibility = !_userCancelledOperation;
                RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(Detail2ProgressBarVisibility));
            }
            return _detail2ProgressBar;
        }
    }
    #endregion Controls

    #region Properties Bindings
    /// <summary>
    /// Maps the marquee flag to a layout visibility, since layout items bind to LayoutVisibility
    /// rather than bool. The next three properties do the same for their bars.
    /// </summary>
    public LayoutVisibility MarqueeProgressBarVisibility
    {
        get
        {
            if (_marqueeProgressBarVisibility)
            {
                return LayoutVisibility.Always;
            }
            return LayoutVisibility.Never;
        }
    }

    public LayoutVisibility MasterProgressBarVisibility
    {
        get
        {
            if (_masterProgressBarVisibility)
            {
                return LayoutVisibility.Always;
            }
            return LayoutVisibility.Never;
        }
    }

    public LayoutVisibility Detail1ProgressBarVisibility
    {
        get
        {
            if (_detail1ProgressBarVisibility)
            {
                return LayoutVisibility.Always;
            }
            return LayoutVisibility.Never;
        }
    }

    public LayoutVisibility Detail2ProgressBarVisibility
    {
        get
        {
            if (_detail2ProgressBarVisibility)
            {
                return LayoutVisibility.Always;
            }
            return LayoutVisibility.Never;
        }
    }
    #endregion Properties Bindings

    #region Components Properties
    /// <summary>
    /// Set in InitializeProperties from the designer controls, and used by the lazy progress-bar
    /// getters to find them.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string MasterProgressBarName { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Detail1ProgressBarName { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Detail2ProgressBarName { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DelegateCommand StartOperationCommand { get; protected set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DelegateCommand CancelOperationCommand { get; protected set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DelegateCommand ExportGridMessagesCommand { get; protected set; }
    #endregion Components Properties

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// True from the start of a run until DoOnFinishOperation runs without cancellation, or until
    /// ShowUserParameters clears it while the job waits for parameters. Start, Cancel and Export
    /// availability depend on it.
    /// </summary>
    private bool _isOperationInProgress { get; set; }

    /// <summary>
    /// False before the first run, because no token source exists yet.
    /// </summary>
    public bool IsOperationCancelled
    {
        get
        {
            return (_cancellationTokenSource is not null) ? _cancellationTokenSource.IsCancellationRequested : false;
        }
    }

    public bool IsOperationSuccessful
    {
        get
        {
            // Success means the log holds no row whose LogLevel is Error. An exception caught in
            // StartOperation is logged as Error, so it makes this false and blocks
            // close-on-success.
            return _logBindingSource is null || _logBindingSource.List.Cast<DataRowView>().Any(drv =>
            {
                return drv.Row["LogLevel"] is NotificationType type && type == NotificationType.Error;
            }) is false;
        }
    }

    public bool IsOperationPaused
    {
        get
        {
            return _pauseTokenSource is not null && _pauseTokenSource.IsPaused;
        }
    }

    public bool PauseButtonEnabled
    {
        get
        {
            // Both pause-button properties are bound to Enabled. They only refresh when
            // TogglePause or DoOnFinishOperation raises their change.
            return (IsOperationPaused is false) && _isOperationInProgress;
        }
    }

    public bool ContinueButtonEnabled
    {
        get
        {
            return IsOperationPaused && _isOperationInProgress;
        }
    }

    private GridView logGridView
    {
        get { return _logGridControl?.MainView as GridView; }
    }

    public bool CanStartOperation
    {
        get { return _canStartOperation; }
    }

    public bool CanCancelOperation
    {
        get { return _canCancelOperation; }
    }

    public bool CanPauseOperation
    {
        get { return _canPauseOperation; }
    }

    /// <summary>
    /// Shows or hides the pause and continue buttons, whatever the operation was started with.
    /// </summary>
    public bool ShowPauseButton
    {
        // Visible unless set to Never. The setter always sets both buttons together.
        get { return bbiPauseOperation.Visibility != BarItemVisibility.Never; }
        set { bbiPauseOperation.Visibility = bbiContinueOperation.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never; }
    }

    public XtraForm RootForm
    {
        // Null while the control is not on a form. Several handlers check this before marshalling
        // through it.
        get { return this.FindForm() as XtraForm; }
    }
    #endregion Properties

    #region Constructors
    /// <summary>
    /// Default constructor that sets up user interface components.
    /// </summary>
    public xucBatchOperations()
    {
        // The icons must be rebuilt after InitializeComponent, because InitializeComponent fills
        // the image collection and combo items first.
        InitializeComponent();
        InitializeLogTypeIcons();
    }

    /// <summary>
    /// This constructor creates a instance of the class with a method delegate to run Async (other Thread).
    /// </summary>
    /// <param name="methodExecutor">A delegate that executes some method.</param>
    public xucBatchOperations(MethodExecutionDelegate methodExecutor)
    {
        InitializeComponent();
        InitializeLogTypeIcons();
        MethodExecutor = methodExecutor;
    }

    /// <summary>
    /// Rebuilds the LogLevel editor so each NotificationType value maps to its caption and, when
    /// the enum attribute names an SVG, to an icon. For example, a value without an SvgImage is
    /// added with image index -1 and shows no icon.
    /// </summary>
    private void InitializeLogTypeIcons()
    {
        // Clear all image icons from image collections
        svgImageCollection1.Clear();
        // Clears the designer-made items so the list always matches the enum's current values.
        repositoryItemImageComboBox1.Items.Clear();

        foreach (NotificationType value in Enum.GetValues(typeof(NotificationType)))
        {
            int imageIndex = -1;
            // Attempt to get the image from EnumPropertiesAttribute
            var imageName = value.GetAttribute<EnumPropertiesAttribute>()?.SvgImage;
            SvgImage image = string.IsNullOrEmpty(imageName) ? null : ImageFunctions.GetDevExpressSVGImage(imageName);

            if (image is not null)
            {
                // Map value to image
                svgImageCollection1.Add(value.ToString(), image);
                // The image index is the new item's position in the collection, which is the count
                // minus one after the add.
                imageIndex = svgImageCollection1.Count - 1;
            }
            // Add to the combo box with the image reference
            repositoryItemImageComboBox1.Items.Add(
                    new ImageComboBoxItem(value.GetEnumItemCaption(), (int)value, imageIndex)
                );
        }

        repositoryItemImageComboBox1.SmallImages = svgImageCollection1;
    }

    /// <summary>
    /// This constructor creates a instance of the class with a method delegate to run Async (other Thread).
    /// </summary>
    /// <param name="methodExecutor">A delegate that executes some method.</param>
    public xucBatchOperations(MethodExecutionDelegate methodExecutor, bool autoStartOperation, bool showMessageOnFormClosing, bool canStartOperation, bool canCancelOperation, bool groupLogMessages, bool canPauseOperation, bool closeOnSuccess)
        : this(methodExecutor)
    {
        // These flags are readonly, so this constructor chain is the only place they can differ
        // from their field initializers.
        this._autoStartOperation = autoStartOperation;
        this._showMessageOnFormClosing = showMessageOnFormClosing;
        this._canStartOperation = canStartOperation;
        this._canCancelOperation = canCancelOperation;
        this._groupLogMessages = groupLogMessages;
        this._canPauseOperation = canPauseOperation;
        this._closeOnSuccess = closeOnSuccess;
    }

    /// <summary>
    /// This constructor creates a instance of the class with a method delegate to run Async (other Thread) and has the option to decide which ProgressBars will be shown.
    /// </summary>
    /// <param name="methodExecutor">A delegate that executes some method.</param>
    /// <param name="operationProgressBars">The ProgressBars used by the operation.</param>
    public xucBatchOperations(MethodExecutionDelegate methodExecutor, bool autoStartOperation, bool stopOperationOnClosing, bool canStartOperation, bool canCancelOperation, bool groupLogMessages, bool canPauseOperation, bool closeOnSuccess, List<ProgressBarEnum> operationProgressBars)
        : this(methodExecutor, autoStartOperation, stopOperationOnClosing, canStartOperation, canCancelOperation, groupLogMessages, canPauseOperation, closeOnSuccess)
    {
        // Stored only. Its null-ness decides in StartOperation whether the marquee bar is shown.
        this._operationProgressBars = operationProgressBars;
    }

    /// <summary>
    /// This constructor creates a instance of the class with a log messages data source to be logged into the Grid.
    /// </summary>
    /// <param name="operationLogMessages">The log messages collection.</param>
    public xucBatchOperations(bool groupLogMessages, bool closeOnSuccess, OperationLogMessageCollection operationLogMessages)
        : this(null, false, false, false, false, groupLogMessages, false, closeOnSuccess)
    {
        // The null executor and false flags make this a viewer: no auto-start, no start, cancel or
        // pause, and no prompt on closing.
        this._operationLogMessages = operationLogMessages;
    }
    #endregion Constructors

    #region Initialization
    public override void Initialize()
    {
        // Grouping by GroupInfo only works after the grid view exists, so this runs after the grid
        // is bound.
        void ModifyGroupInfoColumn()
        {
            if (_groupLogMessages)
            {
                GridColumn groupColumn = logGridView?.Columns["GroupInfo"];
                if (groupColumn is not null)
                {
                    groupColumn.Visible = true;
                    groupColumn.Group();
                }
            }
        }

        // These setup steps run before base.Initialize. The grid and delegates are bound only
        // after it.
        InitializeProperties();
        InitializeCommands();
        InitializeBindings();
        InitializeEvents();
        base.Initialize();

        // The log table must exist before any log call, because AddLogMessageToDataTable and
        // StartOperation use it directly.
        _logGridControl = Functions.FindControlRecursive<GridControl>(this);
        _logDataTable = CreateLogDataTable();
        _logBindingSource = new BindingSource();
        _logBindingSource.DataSource = _logDataTable;
        _logGridControl.DataSource = _logBindingSource;

        _progressBarUpdate = UpdateProgressBar;
        _gridLogUpdate = UpdateOperationLogGrid;
        _userInteractionDelegate = DoOnUserInteraction;

        // Walks DockManager → first panel → its container → first child. If any step is missing,
        // the result is null and ShowUserParameters does nothing.
        _userParametersControl = Functions.FindComponentRecursive<DockManager>(this)?.Panels.FirstOrDefault()?.Controls.Cast<Control>().FirstOrDefault()?.Controls.Cast<Control>().FirstOrDefault() as UserControl;

        // When grouping is on, the grouping commands are removed from the column menu so the user
        // cannot change the group column.
        logGridView.PopupMenuShowing += (sender, e) =>
        {
            if (_groupLogMessages is false || e.Menu is null)
            {
                return;
            }

            var moveGroupItem = e.Menu.Items.FirstOrDefault(item => { return item.Tag is not null && (GridStringId)item.Tag == GridStringId.MenuColumnMoveAndGroupByColumn; });
            var groupByColumnItem = e.Menu.Items.FirstOrDefault(item => { return item.Tag is not null && (GridStringId)item.Tag == GridStringId.MenuColumnGroup; });
            if (moveGroupItem is not null)
            {
                ((DXSubMenuItem)e.Menu).Items.Remove(moveGroupItem);
            }
            if (groupByColumnItem is not null)
            {
                ((DXSubMenuItem)e.Menu).Items.Remove(groupByColumnItem);
            }
        };

        // When the control is hosted as a tabbed document, closing that document must pass the
        // same cancel check as closing a form.
        ParentChanged += (s, e) =>
        {
            if (this.Parent is DevExpress.XtraBars.Docking2010.DocumentContainer container)
            {
                container.Manager.View.DocumentClosing += (b, c) =>
                {
                    var documentData = c as DocumentCancelEventArgs;
                    if (documentData is null)
                    {
                        return;
                    }

                    // The view's closing event fires for every document, so only this control's
                    // own document is handled.
                    if (documentData.Document.Control != this)
                    {
                        return;
                    }

                    if (_isOperationInProgress || _isAwaitingUserParameters)
                    {
                        // Setting Cancel to true keeps the document open. DoOnCancelOperation
                        // returns false once it has cancelled the job.
                        c.Cancel = DoOnCancelOperation();
                    }
                };

                // Auto-starts when hosted as a document, because the root form's Shown event may
                // already have fired.
                if (_autoStartOperation && _isOperationInProgress is false)
                {
                    StartOperationCommand.Execute(null);
                }
            }
        };

        // The form hooks are added only if the control is already on a form when Initialize runs.
        if (RootForm is not null)
        {
            RootForm.FormClosing += async (object sender, FormClosingEventArgs e) =>
            {
                if (_isOperationInProgress || _isAwaitingUserParameters)
                {
                    // A true return keeps the form open, either because the user said No or
                    // because cancelling is not allowed.
                    e.Cancel = DoOnCancelOperation();
                }
            };

            // Starts after the form is visible, so the first progress and log updates have a shown
            // window to marshal to.
            RootForm.Shown += async (object sender, EventArgs e) =>
            {
                if (_autoStartOperation && _isOperationInProgress is false)
                {
                    StartOperationCommand.Execute(null);
                }
            };
        }

        // Runs after the grid has its data source, so the GroupInfo column exists.
        ModifyGroupInfoColumn();

        if (_operationLogMessages is not null)
        {
            // Load mode suspends notifications during the bulk insert. AcceptChanges then marks
            // the rows unchanged.
            _logDataTable.BeginLoadData();
            foreach (var logMessage in _operationLogMessages)
            {
                DataRow row = _logDataTable.NewRow();
                // With no message text, the first line of the exception is used. For example,
                // "Timeout\r\nat X" splits on '\r' and '\n' and gives "Timeout". If both are
                // empty, Message stays DBNull.
                if (string.IsNullOrWhiteSpace(logMessage.Message))
                {
                    if (!string.IsNullOrWhiteSpace(logMessage.ExceptionMessage))
                    {
                        var firstMessageLine = logMessage.ExceptionMessage.Split(Environment.NewLine.ToCharArray());
                        row["Message"] = firstMessageLine[0];
                    }
                }
                else
                {
                    row["Message"] = logMessage.Message;
                }
                row["Exception"] = logMessage.ExceptionMessage;
                row["LogLevel"] = logMessage.LogLevel;
                row["StackTrace"] = logMessage.StackTrace;
                _logDataTable.Rows.Add(row);
            }
            _logDataTable.EndLoadData();
            _logDataTable.AcceptChanges();
        }

        // The type must be exactly LayoutControl, because Equals on the type does not match
        // subclasses.
        if (this.Parent is not null
            && this.Parent.GetType().Equals(typeof(DevExpress.XtraLayout.LayoutControl))
            && _autoStartOperation)
        {
            StartOperationCommand.Execute(null);
        }
    }

    protected override void InitializeLayoutControl()
    {
    }

    private void InitializeProperties()
    {
        // The lazy getters find the bars by these names.
        MasterProgressBarName = pbcMaster.Name;
        Detail1ProgressBarName = pbcDetail1.Name;
    }

    private void InitializeCommands()
    {
        // Each command gets a can-execute predicate. The predicates are rechecked only when
        // RaiseCanExecuteChanged is called, which happens in TogglePause, in
        // RaiseAllCommandsCanExecuteChanged and in StartOperation.
        this.StartOperationCommand = new DelegateCommand(StartOperation, DoOnCanStartOperation);
        this.CancelOperationCommand = new DelegateCommand(CancelOperation, DoOnCanCancelOperation);
        this.ExportGridMessagesCommand = new DelegateCommand(ExportGridMessages, DoOnCanExportGridMessages);
    }

    private void InitializeBindings()
    {
        // Each binding updates when this control raises PropertyChanged for the named property. So
        // every state change below must raise the matching name.
        bbiAutoScrollDown.DataBindings.Add("Down", this, nameof(IsAutoScrollDown), true, DataSourceUpdateMode.OnPropertyChanged);
        beiDebugSleepTimer.DataBindings.Add("EditValue", this, nameof(DebugSleepThreadMS), true, DataSourceUpdateMode.OnPropertyChanged);
        bsiElapsedTimeCaption.DataBindings.Add("Caption", this, nameof(ElapsedCaption), true, DataSourceUpdateMode.OnPropertyChanged);
        bbiPauseOperation.DataBindings.Add("Enabled", this, nameof(PauseButtonEnabled), true, DataSourceUpdateMode.OnPropertyChanged);
        bbiContinueOperation.DataBindings.Add("Enabled", this, nameof(ContinueButtonEnabled), true, DataSourceUpdateMode.OnPropertyChanged);
        // Control Bindings
        lciMarqueeProgressBar.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this, nameof(MarqueeProgressBarVisibility), true, DataSourceUpdateMode.OnPropertyChanged));
        lciMasterProgressBar.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this, nameof(MasterProgressBarVisibility), true, DataSourceUpdateMode.OnPropertyChanged));
        lciDetail1ProgressBar.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this, nameof(Detail1ProgressBarVisibility), true, DataSourceUpdateMode.OnPropertyChanged));
        bbiStartOperation.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this, nameof(CanStartOperation), true, DataSourceUpdateMode.OnPropertyChanged));
        bbiCancelOperation.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this, nameof(CanCancelOperation), true, DataSourceUpdateMode.OnPropertyChanged));
        beiDebugSleepTimer.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this, nameof(IsDelayControlVisible), true, DataSourceUpdateMode.OnPropertyChanged));
        bbiPauseOperation.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this, nameof(CanPauseOperation), true, DataSourceUpdateMode.OnPropertyChanged));
        bbiContinueOperation.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", this, nameof(CanPauseOperation), true, DataSourceUpdateMode.OnPropertyChanged));
    }

    private void InitializeEvents()
    {
        // Both bars share one text formatter, which reads the bar's Tag as a label.
        pbcMaster.CustomDisplayText += DoOnProgressBarCustomDisplayText;
        pbcDetail1.CustomDisplayText += DoOnProgressBarCustomDisplayText;
        gvMessageLog.CustomColumnDisplayText += GridViewCustomColumnDisplayText;
        bbiAutoScrollDown.DownChanged += bbiAutoScrollDown_DownChanged;
        beiDebugSleepTimer.EditValueChanged += DebugSleepTimer_EditValueChanged;
        ribbonControl1.ShowCustomizationMenu += RibbonControlShowCustomizationMenu;
        // Pause and Continue call the same method with opposite flags.
        bbiPauseOperation.ItemClick += (s, e) => TogglePause(true);
        bbiContinueOperation.ItemClick += (s, e) => TogglePause(false);
    }

    /// <summary>
    /// Handle Custom Display Text of the ProgressBars.
    /// </summary>
    /// <param name="sender">The <see cref="ProgressBarControl"/> instance.</param>
    /// <param name="e">The event arguments that holds the <see cref="CustomDisplayTextEventArgs"/> information.</param>
    private void DoOnProgressBarCustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
    {
        // Shows a label with position and maximum only once the bar has moved. For example, Tag
        // "Rows", Position 5 and Maximum 10 give "Rows <value> (5 / 10)". At Position 0, only the
        // value text is shown.
        ProgressBarControl progressBarControl = sender as ProgressBarControl;
        var maximum = progressBarControl.Properties.Maximum;
        var tag = progressBarControl.Tag;
        string name = string.Empty;
        if (tag is not null)
        {
            name = tag.ToString();
        }

        if (progressBarControl.Position > 0)
        {
            e.DisplayText = $"{name} {e.Value} ({progressBarControl.Position} / {maximum})";
            return;
        }
        e.DisplayText = $"{e.Value}";
    }

    private void GridViewCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
        // Empty cells keep their default text.
        if (e.Value is null || e.Value == DBNull.Value)
        {
            return;
        }

        if (e.Column.FieldName.Equals("LogLevel", StringComparison.InvariantCultureIgnoreCase))
        {
            // LogLevel is stored as NotificationType in the table, so the cast is valid, and the
            // text comes from the enum's caption.
            e.DisplayText = ((NotificationType)e.Value).GetEnumItemCaption();
        }
    }

    private void bbiAutoScrollDown_DownChanged(object sender, ItemClickEventArgs e)
    {
        // Flips the flag instead of reading the button's state, then notifies the binding.
        IsAutoScrollDown = !IsAutoScrollDown;
        RaisePropertyChanged(nameof(IsAutoScrollDown));
    }

    private void DebugSleepTimer_EditValueChanged(object sender, EventArgs e)
    {
        // Acts only when the arguments are ChangingEventArgs with a non-null new value. Text that
        // does not parse as an int leaves the current delay unchanged, but the change is still
        // raised.
        var data = e as ChangingEventArgs;
        if (data is null)
        {
            return;
        }
        if (data.NewValue is null || data.NewValue == DBNull.Value)
        {
            return;
        }
        int debugSleep = this.DebugSleepThreadMS;
        if (int.TryParse(data.NewValue.ToString(), out debugSleep))
        {
            this.DebugSleepThreadMS = debugSleep;
        }
        RaisePropertyChanged(nameof(DebugSleepThreadMS));
    }

    private void RibbonControlShowCustomizationMenu(object sender, RibbonCustomizationMenuEventArgs e)
    {
        // Hides the ribbon's right-click customization menu.
        e.ShowCustomizationMenu = false;
    }

    /// <summary>
    /// Needs _pauseTokenSource, which exists only after StartOperation. After switching the pause
    /// state, it refreshes the button bindings and the Start and Cancel commands.
    /// </summary>
    private void TogglePause(bool pause)
    {
        if (pause)
        {
            _pauseTokenSource.Pause();
        }
        else
        {
            _pauseTokenSource.Resume();
        }
        RaisePropertiesChanged(nameof(PauseButtonEnabled), nameof(ContinueButtonEnabled));
        StartOperationCommand.RaiseCanExecuteChanged();
        CancelOperationCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Used whenever _isOperationInProgress changes, because all three predicates read it.
    /// </summary>
    private void RaiseAllCommandsCanExecuteChanged()
    {
        StartOperationCommand.RaiseCanExecuteChanged();
        CancelOperationCommand.RaiseCanExecuteChanged();
        ExportGridMessagesCommand.RaiseCanExecuteChanged();
    }
    #endregion Initialization

    #region Controls Events
    private void bbiStartOperation_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        StartOperationCommand.Execute(null);
    }

    private void bbiCancelOperation_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        CancelOperationCommand.Execute(null);
    }

    private void bbiExportMessages_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
        ExportGridMessagesCommand.Execute(null);
    }
    #endregion Controls Events

    #region Methods
    public bool DoOnCanStartOperation()
    {
        // Start is also blocked while the job waits for user parameters, when the in-progress flag
        // is cleared but the job is still alive.
        return _isOperationInProgress is false && _isAwaitingUserParameters is false;
    }

    public bool DoOnCanCancelOperation()
    {
        return _isOperationInProgress;
    }

    public bool DoOnCanExportGridMessages()
    {
        // Export is blocked while rows may still be added from another thread.
        return _isOperationInProgress is false;
    }

    /// <summary>
    /// This is async void, so the caller does not wait for it. Every exception is handled inside,
    /// because an unhandled one would go to the synchronization context.
    /// </summary>
    public async void StartOperation()
    {
        // does not have protection gate for reentrance
        if (this.MethodExecutor is null)
        {
            return;
        }

        // Reset Status
        count = 0;
        counterString = string.Empty;
        _userCancelledOperation = false;
        // Shows the marquee only when no progress bar list was given. The first UpdateProgressBar
        // call then hides it.
        SetProgressBarsInititialVisibility();

        // A new table restarts the Id auto-increment at 1, which clearing rows would not. The
        // binding source is pointed at it so the grid follows.
        if (_logDataTable.Rows.Count > 0)
        {
            _logDataTable = CreateLogDataTable();
            _logBindingSource.DataSource = _logDataTable;
        }

        stopWatch = new Stopwatch();

        // Reset Cancellation Token source and operation flag
        _cancellationTokenSource = new CancellationTokenSource();
        // Kept in a local so that finally checks this run's token, even if the field has been
        // replaced.
        var cancellationTokenSource = _cancellationTokenSource;
        _pauseTokenSource = new PauseTokenSource(false);
        _isOperationInProgress = true;
        RaiseAllCommandsCanExecuteChanged();

        try
        {
            // Start stopwatch
            if (RootForm is not null && RootForm.InvokeRequired)
            {
                // When off the UI thread, the stopwatch is started on it through BeginInvoke.
                RootForm?.BeginInvoke(new Action(() => { stopWatch.Start(); }));
            }
            else
            {
                stopWatch.Start();
            }
            // A due time of 0 updates the caption at once, and then every second.
            elapsedTimer = new System.Threading.Timer(new TimerCallback(CallElapsedTimeCaptionChanged), stopWatch, 0, 1000);
            // Run the method defined by the delegate
            await this.MethodExecutor(_cancellationTokenSource.Token, _progressBarUpdate, _gridLogUpdate, _userInteractionDelegate, _pauseTokenSource);
            // Turns a job that returned normally after being cancelled into the cancellation path.
            _cancellationTokenSource.Token.ThrowIfCancellationRequested();
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception exception)
        {
            ErrorLog.Report(exception, nameof(xucBatchOperations), nameof(StartOperation));
            // An AggregateException is unwrapped to its inner exception, so the log shows the real
            // message instead of the wrapper's.
            Exception reportedException = exception is AggregateException aggregateException && aggregateException.InnerException is not null ? aggregateException.InnerException : exception;
            await UpdateOperationLogGrid(new OperationLogMessage(NotificationType.Error, reportedException.Message));
        }
        finally
        {
            // When cancelled, DoOnCancelOperation has already run the full finish, so this call
            // only hides the marquee. Otherwise it does the full finish here.
            await DoOnFinishOperation(cancellationTokenSource.IsCancellationRequested);
        }
    }

    /// <summary>
    /// The cancelled flag means only the marquee is hidden. A false flag resets state, stops
    /// timing, logs the elapsed time and can close the host.
    /// </summary>
    private async Task DoOnFinishOperation(bool isOperationFinishedFromCancellation = false)
    {
        _marqueeProgressBarVisibility = false;
        RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(MarqueeProgressBarVisibility));
        if (isOperationFinishedFromCancellation)
        {
            return;
        }
        _isOperationInProgress = false;
        ResetProgressBars();
        RaisePropertiesChanged(nameof(PauseButtonEnabled), nameof(ContinueButtonEnabled));
        RaiseAllCommandsCanExecuteChanged();

        stopWatch.Stop();
        // The hh\:mm\:ss format uses the TimeSpan hours component, 0–23. For example, 1 h 2 min 3
        // s shows as "01:02:03".
        ElapsedCaption = stopWatch.Elapsed.ToString(@"hh\:mm\:ss");
        elapsedTimer.Change(Timeout.Infinite, Timeout.Infinite);
        // This information row is added before the success check. It does not affect the check,
        // because only Error rows count.
        await UpdateOperationLogGrid(new OperationLogMessage(NotificationType.Information, Messages.BatchOperation.TimeElapsed + ": " + ElapsedCaption));

        // Auto-close is skipped in developer mode so the log stays readable.
        if (_closeOnSuccess && IsOperationSuccessful && (GlobalVariables.DeveloperMode is false))
        {
            // A document is closed through its manager. Otherwise the whole root form is closed.
            if (Parent is DevExpress.XtraBars.Docking2010.DocumentContainer container)
            {
                container.Manager.View.Controller.Close(container.Document);
            }
            else
            {
                RootForm.Close();
            }
        }
    }

    private void SetProgressBarsInititialVisibility()
    {
        // An explicit bar list means the job will call UpdateProgressBar, so no marquee is needed.
        if (this._operationProgressBars is null)
        {
            _marqueeProgressBarVisibility = true;
            RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(MarqueeProgressBarVisibility));
        }
    }

    private DataTable CreateLogDataTable()
    {
        // LogLevel is typed as NotificationType so IsOperationSuccessful can pattern-match it.
        // GroupInfo holds "counter_extraInfo" keys, and Id starts at 1 and steps by 1.
        DataTable logTable = new DataTable("LogDataTable")
        {
            Columns = {
                        new DataColumn(){ColumnName = "Id", DataType = typeof(int), AllowDBNull = false, AutoIncrement = true, AutoIncrementSeed  = 1, AutoIncrementStep = 1},
                        new DataColumn(){ColumnName = "Message", DataType = typeof(string)},
                        new DataColumn(){ColumnName = "Exception", DataType = typeof(string)},
                        new DataColumn(){ColumnName = "LogLevel", DataType = typeof(NotificationType)},
                        new DataColumn(){ColumnName = "StackTrace", DataType = typeof(string)},
                        new DataColumn(){ColumnName = "GroupInfo", DataType = typeof(string)},
                        new DataColumn(){ColumnName = "ExtraInformation", DataType = typeof(string)},
                     }
        };
        return logTable;
    }

    /// <summary>
    /// Runs on a thread-pool thread, one call per timer tick. The stopwatch arrives as the timer's
    /// state.
    /// </summary>
    private void CallElapsedTimeCaptionChanged(object state)
    {
        var stopwatch = state as Stopwatch;
        if (stopwatch is null)
        {
            return;
        }

        if (RootForm is not null && RootForm.InvokeRequired)
        {
            // The caption setter raises PropertyChanged for a bound status item, so it is set on
            // the UI thread.
            RootForm?.BeginInvoke(new Action(() => { ElapsedCaption = stopwatch?.Elapsed.ToString(@"hh\:mm\:ss"); }));
        }
        else
        {
            ElapsedCaption = stopwatch?.Elapsed.ToString(@"hh\:mm\:ss");
        }
    }

    /// <summary>
    /// Resets value and text, then drops the cached controls so the next lookup finds them again.
    /// It also hides all three bars and raises the change.
    /// </summary>
    private void ResetProgressBars()
    {
        _masterProgressBar?.Reset();
        _detail1ProgressBar?.Reset();
        _detail2ProgressBar?.Reset();
        _masterProgressBar?.ResetText();
        _detail1ProgressBar?.ResetText();
        _detail2ProgressBar?.ResetText();

        _masterProgressBar = null;
        _detail1ProgressBar = null;
        _detail2ProgressBar = null;

        _masterProgressBarVisibility = false;
        _detail1ProgressBarVisibility = false;
        _detail2ProgressBarVisibility = false;

        RaisePropertiesChanged(nameof(MasterProgressBarVisibility), nameof(Detail1ProgressBarVisibility), nameof(Detail2ProgressBarVisibility));
    }

    /// <summary>
    /// This is the log callback given to the job. It blocks the calling thread with Invoke until
    /// the row is added on the UI thread, and it drops messages once the grid is disposed.
    /// </summary>
    private async Task UpdateOperationLogGrid(OperationLogMessage logMessage, string groupInfo = "")
    {
        if (_logGridControl.IsDisposed)
        {
            return;
        }

        if (_logGridControl.InvokeRequired && _logGridControl.IsDisposed is false)
        {
            _logGridControl.Invoke(new LogUpdateDelegate(UpdateOperationLogGrid), new object[] { logMessage, groupInfo });
        }
        else
        {
            AddLogMessageToDataTable(logMessage, groupInfo);
        }
    }

    /// <summary>
    /// <see cref="ProgressBarControl"/> LayoutVisibilities are linked to Properties using the Binding property, and are updated when the property change is raised on the UI thread.
    /// </summary>
    /// <param name="progressBarLayoutVisibilityProperty"></param>
    private void RaiseProgressBarLayoutItemVisibilityPropertyChanged(string progressBarLayoutVisibilityProperty)
    {
        // When off the UI thread, it re-enters itself through BeginInvoke and returns at once, so
        // the binding updates later on the UI thread.
        if (RootForm is not null && RootForm.InvokeRequired)
        {
            RootForm?.BeginInvoke(new Action(() => { RaiseProgressBarLayoutItemVisibilityPropertyChanged(progressBarLayoutVisibilityProperty); })); ;
        }
        else
        {
            RaisePropertyChanged(progressBarLayoutVisibilityProperty);
        }
    }

    private void AddLogMessageToDataTable(OperationLogMessage logMessage, string extraInfo = "")
    {
        // Debug messages are dropped unless developer mode is on.
        if (GlobalVariables.DeveloperMode is false)
        {
            if (logMessage.LogLevel.Equals(NotificationType.Debug))
            {
                return;
            }
        }
        // With auto-scroll on, the current row is the last one added. It supplies the group the
        // previous message belonged to.
        var lastDataRow = _logBindingSource.Current as DataRowView;

        string lastGroupInfo = string.Empty;
        if (_groupLogMessages && lastDataRow is not null)
        {
            lastGroupInfo = lastDataRow.Row["GroupInfo"]?.ToString();
            // GroupInfo has the form "counter_extraInfo". Removing the part up to and including
            // the first '_' gives the extra info, so "00003_Import" becomes "Import".
            int index = lastGroupInfo.IndexOf('_');
            if (index > 0)
            {
                lastGroupInfo = lastGroupInfo.Replace(lastGroupInfo.Substring(0, index + 1), string.Empty);
            }
        }

        DataRow row = _logDataTable.NewRow();
        row["LogLevel"] = logMessage.LogLevel;
        row["ExtraInformation"] = logMessage.ExtraInformation;
        row["Message"] = logMessage.GetMessage();
        row["Exception"] = logMessage.GetExceptionFullMessage();
        row["StackTrace"] = logMessage.GetExceptionStackTrace();

        if (_groupLogMessages && string.IsNullOrEmpty(extraInfo) is false)
        {
            // When the group changes, the row is given Id 1 after the column's increment settings
            // are toggled and restored to seed 1, step 1.
            if (string.IsNullOrEmpty(lastGroupInfo) is false && lastGroupInfo.Equals(extraInfo) is false)
            {
                _logDataTable.Columns["Id"].AutoIncrementStep = -1;
                _logDataTable.Columns["Id"].AutoIncrementSeed = -1;
                _logDataTable.Columns["Id"].AutoIncrementStep = 1;
                _logDataTable.Columns["Id"].AutoIncrementSeed = 1;
                row["Id"] = 1;
            }

            // The key is looked up with the current counter. If it is not found, the group is new
            // and takes the next counter. For example, groups A, A, B, A give 00000_A, 00000_A,
            // 00001_B and 00002_A, so returning to A starts a new block.
            string findGroupInfo = counterString + "_" + extraInfo;
            if (_logBindingSource.Find("GroupInfo", findGroupInfo) < 0)
            {
                counterString = AutoIncrement(count++);
            }

            row["GroupInfo"] = counterString + "_" + extraInfo;
        }

        _logDataTable.Rows.Add(row);

        if (IsAutoScrollDown)
        {
            // Moving to the last row scrolls the grid to it and makes it the current row for the
            // next group check.
            _logBindingSource.MoveLast();
        }
    }

    /// <summary>
    /// Formats the counter with at least five digits, so 3 becomes "00003" and 123456 stays
    /// "123456". Lexical order matches numeric order up to 99999.
    /// </summary>
    private static string AutoIncrement(int i)
    {
        var text = i.ToString("D5");
        int digits = text.Length;
        if (text.Length < 4)
        {
            digits = text.Length + 1;
        }
        return text.PadLeft(digits, '0');
    }

    /// <summary>
    /// The Cancel command ignores the close-veto result that DoOnCancelOperation returns.
    /// </summary>
    private void CancelOperation()
    {
        DoOnCancelOperation();
    }

    /// <summary>
    /// The return value is used as the Cancel flag of a closing event. True keeps the form or
    /// document open (cancelling is not allowed while the job runs, or the user answered No).
    /// False means the job was cancelled and closing may go on.
    /// </summary>
    private bool DoOnCancelOperation()
    {
        // When cancelling is disabled, a running job vetoes the close, but a job waiting for
        // parameters can still be cancelled.
        if (_canCancelOperation is false && _isAwaitingUserParameters is false)
        {
            return true;
        }

        // The job is paused while the question is shown, so it does not keep running behind the
        // dialog. Answering No resumes it, unless it is waiting for user parameters.
        if (!_pauseTokenSource.IsPaused)
        {
            TogglePause(true);
        }

        bool cancel = true;
        if (_showMessageOnFormClosing)
        {
            // Only a Yes answer cancels. Without the prompt, the job is cancelled directly.
            cancel = Functions.ShowMessage(Messages.BatchOperation.ClosingCaption, RootForm.Text, MessageBoxIcon.Question, DialogResult.Yes, DialogResult.No).Equals(DialogResult.Yes);
        }

        if (cancel)
        {
            try
            {
                if (!_cancellationTokenSource.IsCancellationRequested)
                {
                    _userCancelledOperation = true;
                    _cancellationTokenSource?.Cancel();
                    // Throws on purpose so the catch below logs the user-cancel message under the
                    // Cancel group.
                    _cancellationTokenSource?.Token.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException)
            {
                UpdateOperationLogGrid(new OperationLogMessage(NotificationType.Information, Messages.BatchOperation.UserCancel), Generic.Cancel);
            }
            finally
            {
                _isAwaitingUserParameters = false;
                // Resuming lets a paused job, or the parameter wait loop, run on and see the
                // cancelled token. Finishing here does the full cleanup, and StartOperation's own
                // finish then only hides the marquee.
                TogglePause(false);
                DoOnFinishOperation(isOperationFinishedFromCancellation: false);
            }
            return false;
        }
        else if (_isAwaitingUserParameters is false)
        {
            // After a No, a job that was running is resumed. A job waiting for parameters stays
            // paused until DoOnFillData runs.
            TogglePause(false);
        }
        return true;
    }

    public void ExportGridMessages()
    {
        try
        {
            // Exports the grid as displayed, with grouping, to an xlsx in memory and opens it in
            // the spreadsheet form. Any exception is caught and nothing is shown.
            using (var ms = new MemoryStream())
            {
                XlsxExportOptionsEx xlsxExportOptions1 = new XlsxExportOptionsEx();
                xlsxExportOptions1.ExportType = DevExpress.Export.ExportType.WYSIWYG;
                _logGridControl.ExportToXlsx(ms, xlsxExportOptions1);
                // The stream is rewound so the viewer reads from its start.
                ms.Position = 0;
                new frmSpreadsheet(ms, true).Show(RootForm);
            }
        }
        catch (Exception)
        {
        }
    }

    protected void RaisePropertyChanged(string propertyName)
    {
        if (PropertyChanged is not null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    protected void RaisePropertiesChanged(params string[] propertyNames)
    {
        if (propertyNames is null || propertyNames.Length == 0)
        {
            // An empty property name means, under INotifyPropertyChanged, that all properties
            // changed.
            RaisePropertyChanged(string.Empty);
        }
        else
        {
            foreach (var propertyName in propertyNames)
            {
                RaisePropertyChanged(propertyName);
            }
        }
    }

    /// <summary>
    /// This method updates the value of the <see cref="ProgressBarControl"/> selected by the <see cref="ProgressBarEnum"/> parameter, invoking itself on the UI thread when required. It is passed as a delegate to the executed method.
    /// </summary>
    /// <param name="position">The position of the ProgressBar.</param>
    /// <param name="maximum">The maximum value to be displayed in the ProgressBar.</param>
    /// <param name="name">The name to be displayed along the progress position.</param>
    /// <param name="progressBar">The ProgressBar to be updated.</param>
    /// <returns></returns>
    private async Task UpdateProgressBar(int position, int maximum, string name = "", ProgressBarEnum progressBar = ProgressBarEnum.Master)
    {
        // The bar is looked up before the visibility flags are set. A first lookup after a cancel
        // can hide the bar, and the lines below show it again.
        var progress = GetProgressBar(progressBar);

        if (progressBar == ProgressBarEnum.Master)
        {
            _masterProgressBarVisibility = true;
            _marqueeProgressBarVisibility = false;
            RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(MasterProgressBarVisibility));
            RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(MarqueeProgressBarVisibility));
        }
        else if (progressBar == ProgressBarEnum.Detail1)
        {
            _detail1ProgressBarVisibility = true;
            _marqueeProgressBarVisibility = false;
            RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(Detail1ProgressBarVisibility));
            RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(MarqueeProgressBarVisibility));
        }
        else if (progressBar == ProgressBarEnum.Detail2)
        {
            _detail2ProgressBarVisibility = true;
            _marqueeProgressBarVisibility = false;
            RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(Detail2ProgressBarVisibility));
            RaiseProgressBarLayoutItemVisibilityPropertyChanged(nameof(MarqueeProgressBarVisibility));
        }

        // The visibility changes above happen even when no bar control is found.
        if (progress is null)
        {
            return;
        }

        if (progress.IsDisposed)
        {
            return;
        }

        // Sempre que o modo de desenvolvedor estiver ativado, esperar um tempo antes de atualizar as barras de progresso
        if (GlobalVariables.DeveloperMode)
        {
            // This sleep runs on the calling thread before marshalling, so it slows the job rather
            // than the UI. After an Invoke it runs again on the UI thread.
            Thread.Sleep(DebugSleepThreadMS);
        }
        else
        {
            Thread.Sleep(1);
        }

        if (progress.InvokeRequired)
        {
            // Re-enters on the UI thread with the same arguments. Invoke blocks the job until the
            // bar is updated.
            progress.Invoke(new ProgressBarUpdateDelegate(UpdateProgressBar), new object[] { position, maximum, name, progressBar });
        }
        else
        {
            // Position 0 clears the bar. Otherwise Maximum is set before Position, so a position
            // above the previous maximum (3 in the designer) is not limited by it.
            if (position == 0)
            {
                progress.Reset();
            }
            else
            {
                progress.Properties.Maximum = maximum;
                progress.Position = position;
            }
            // The Tag becomes the label shown by DoOnProgressBarCustomDisplayText.
            progress.Tag = name;
            progress.Properties.Minimum = 0;

            progress.Properties.ShowTitle = true;
            // Update Message in the UI
            progress.Refresh();
        }
    }
    #endregion Methods

    #region Progress Bars
    private ProgressBarControl GetProgressBar(ProgressBarEnum progressBar = ProgressBarEnum.Master)
    {
        ProgressBarControl progress = null;
        // Unknown enum values return null, which UpdateProgressBar treats as "no bar".
        switch (progressBar)
        {
            case ProgressBarEnum.Master:
                progress = this.MasterProgressBar;
                break;
            case ProgressBarEnum.Detail1:
                progress = this.Detail1ProgressBar;
                break;
            case ProgressBarEnum.Detail2:
                progress = this.Detail2ProgressBar;
                break;
            default:
                break;
        }
        return progress;
    }
    #endregion Progress Bars

    #region User Interaction
    /// <summary>
    /// Handles the user interaction requested by the running operation, showing the user parameters when they are requested.
    /// </summary>
    /// <returns></returns>
    private async Task<object> DoOnUserInteraction(object sender, AutomationUserInteractionEventArgs e)
    {
        object result = null;
        if (IsDisposed)
        {
            return result;
        }
        _automationUserInteractionEventArgs = e;

        // Interaction types other than UserParameters get a null result.
        if (e.Type == AutomationUserInteractionType.UserParameters)
        {
            await ShowUserParameters(e.AutomationUserBaseArgs as AutomationUserParametersArgs);

            // DoOnFillData or a cancel resumes the pause token. Until then the job is held here,
            // checking every 500 ms.
            while (IsOperationPaused)
            {
                await Task.Delay(500);
            }

            result = _scenarioParameterConditions;
        }
        return result;
    }

    /// <summary>
    /// Shows the parameters panel, subscribes DoOnFillData to the control's submit event, then
    /// pauses the job. Both members are reached by name through reflection, so a missing method or
    /// event makes it return early, before the pause.
    /// </summary>
    public async Task ShowUserParameters(AutomationUserParametersArgs e)
    {
        if (this._userParametersControl is null)
        {
            return;
        }
        // Under the designer layout, the control sits in a dock container inside the DockPanel, so
        // the panel is its grandparent.
        var dpParameters = this._userParametersControl.Parent?.Parent as DockPanel;
        if (dpParameters is null)
        {
            return;
        }

        var initializeUserParametersMethod = this._userParametersControl.GetType().GetMethod("InitializeUserParameters");
        if (initializeUserParametersMethod == null)
        {
            return;
        }
        // The panel is shown and filled on the UI thread. BeginInvoke does not wait, so the event
        // wiring below can run before that.
        _logGridControl.BeginInvoke(() =>
        {
            dpParameters.Visibility = DockVisibility.Visible;
            // Calls InitializeUserParameters(parameters, false) on the panel's control.
            initializeUserParametersMethod.Invoke(this._userParametersControl, new object[] { e.UserParameters, false });
        });

        var doOnFillDataEvent = this._userParametersControl.GetType().GetEvent("DoOnFillData");
        if (doOnFillDataEvent is null)
        {
            return;
        }

        // CreateDelegate needs DoOnFillData's signature to match the event's handler type, which
        // is why its unused parameters exist.
        MethodInfo doOnFillDataMethod = this.GetType().GetMethod(nameof(DoOnFillData), BindingFlags.NonPublic | BindingFlags.Instance);
        Delegate deleg = Delegate.CreateDelegate(doOnFillDataEvent.EventHandlerType, this, doOnFillDataMethod);
        doOnFillDataEvent.AddEventHandler(this._userParametersControl, deleg);
        // When the wait returns and the job is not paused, pausing with the in-progress flag
        // cleared holds the job in the polling loop of DoOnUserInteraction. Because TogglePause
        // re-evaluates the commands after the flag is cleared, Start and Cancel are
        // disabled until DoOnFillData resumes.
        await this._pauseTokenSource.Token.WaitWhilePausedAsync();
        _logGridControl.Invoke(new Action(() =>
        {
            if (IsOperationPaused is false)
            {
                this._isAwaitingUserParameters = true;
                this._isOperationInProgress = false;
                TogglePause(true);
            }
        }));
    }

    /// <summary>
    /// Handler for the parameters control's DoOnFillData event. It copies the entered values into
    /// the request's parameters, builds the conditions, hides the panel and resumes the job that
    /// DoOnUserInteraction is holding.
    /// </summary>
    protected void DoOnFillData(bool forceItems = false, bool includeActiveFilters = false, bool showWaitForm = true)
    {
        var xucUserParameters = Functions.FindControlRecursive<xucUserParameters>(this);
        if (xucUserParameters is null)
        {
            return;
        }

        var getValuesMethod = xucUserParameters.GetType().GetMethod("GetUserParameterValues");
        if (getValuesMethod == null)
        {
            return;
        }
        // Values are read by reflection from the GetUserParameterValues method of the
        // xucUserParameters control.
        var values = getValuesMethod.Invoke(xucUserParameters, null) as Dictionary<string, object>;
        if (values is null)
        {
            return;
        }

        var userParameters = (_automationUserInteractionEventArgs.AutomationUserBaseArgs as AutomationUserParametersArgs);
        if (userParameters is null)
        {
            return;
        }

        // Matching is by parameter name. Parameters with no entered value keep their current
        // RuntimeValue.
        userParameters.UserParameters.ForEach(parameter =>
        {
            if (values.ContainsKey(parameter.Name))
            {
                parameter.RuntimeValue = values[parameter.Name];
            }
        });

        // The job receives these conditions as the result of DoOnUserInteraction.
        _scenarioParameterConditions = GetCriteriaAll(userParameters.ParameterConditions);

        var dockTableLayoutPanel = this._userParametersControl?.Parent?.Parent as DockPanel;
        if (dockTableLayoutPanel is not null)
        {
            dockTableLayoutPanel.Hide();
        }

        // Restores the in-progress state that ShowUserParameters cleared, then resumes, which
        // refreshes Start and Cancel.
        if (IsOperationPaused)
        {
            this._isAwaitingUserParameters = false;
            this._isOperationInProgress = true;
            TogglePause(false);
        }
    }

    private List<ParameterCondition> GetCriteriaAll(List<ParameterCondition> parameterConditions)
    {
        // Returns an empty list if the control has no GetCriteriaAll method, and null if the
        // method returns another type.
        var getValuesMethod = this._userParametersControl.GetType().GetMethod("GetCriteriaAll");
        if (getValuesMethod == null)
        {
            return [];
        }
        return getValuesMethod.Invoke(this._userParametersControl, [parameterConditions]) as List<ParameterCondition>;
    }
    #endregion User Interaction

    #region Designer
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
    private DevExpress.XtraBars.Ribbon.RibbonPage rpActions;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgActions;
    private DevExpress.XtraBars.BarButtonItem bbiStartOperation;
    private DevExpress.XtraBars.BarButtonItem bbiCancelOperation;
    private DevExpress.XtraLayout.LayoutControl layoutControl1;
    private DevExpress.XtraGrid.GridControl gcMessageLog;
    private DevExpress.XtraGrid.Views.Grid.GridView gvMessageLog;
    private DevExpress.XtraGrid.Columns.GridColumn colLogMessage;
    private DevExpress.XtraEditors.ProgressBarControl pbcDetail1;
    private DevExpress.XtraLayout.LayoutControlGroup Root;
    private DevExpress.XtraLayout.LayoutControlItem lciDetail1ProgressBar;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
    private DevExpress.XtraGrid.Columns.GridColumn colLogId;
    private DevExpress.XtraGrid.Columns.GridColumn colLogException;
    private DevExpress.XtraGrid.Columns.GridColumn colLogType;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
    private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
    private DevExpress.XtraGrid.Columns.GridColumn colStackTrace;
    private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
    private DevExpress.XtraBars.BarButtonItem bbiAutoScrollDown;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
    private DevExpress.XtraEditors.ProgressBarControl pbcMaster;
    private DevExpress.XtraLayout.LayoutControlItem lciMasterProgressBar;
    private DevExpress.XtraBars.BarButtonItem bbiExportMessages;
    private DevExpress.XtraBars.BarEditItem beiDebugSleepTimer;
    private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit1;
    private DevExpress.XtraBars.BarStaticItem bsiElapsedTime;
    private DevExpress.XtraBars.BarStaticItem bsiElapsedTimeCaption;
    private DevExpress.XtraGrid.Columns.GridColumn colLogGroupInfo;
    /// <summary>
    /// Hidden at design time. ShowUserParameters shows it and DoOnFillData hides it again.
    /// </summary>
    private DevExpress.XtraBars.Docking.DockPanel dpParameters;
    private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
    private DevExpress.XtraBars.Docking.DockManager dockManager;
    private DevExpress.XtraGrid.Columns.GridColumn colExtraInformation;
    private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit2;
    private DevExpress.XtraBars.BarButtonItem bbiPauseOperation;
    private DevExpress.XtraBars.BarButtonItem bbiContinueOperation;
    /// <summary>
    /// Filled by the designer but cleared and rebuilt from the NotificationType enum in
    /// InitializeLogTypeIcons.
    /// </summary>
    private DevExpress.Utils.SvgImageCollection svgImageCollection1;
    /// <summary>
    /// Sits inside dpParameters. Initialize finds it as _userParametersControl, and DoOnFillData
    /// finds it again by type.
    /// </summary>
    private xucUserParameters xucUserParameters;
    /// <summary>
    /// The marquee bar is visible at design time. Its layout item is driven by
    /// MarqueeProgressBarVisibility.
    /// </summary>
    private DevExpress.XtraEditors.MarqueeProgressBarControl mpbcMaster;
    private DevExpress.XtraLayout.LayoutControlItem lciMarqueeProgressBar;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-built tree. The master and detail progress items start with Never visibility, the
    /// marquee item starts visible, the grid is read-only, sorted by Id and has no group panel, and
    /// the group row shows only the group value through the "{1}" format.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new(typeof(xucBatchOperations));
        this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
        this.bbiStartOperation = new DevExpress.XtraBars.BarButtonItem();
        this.bbiCancelOperation = new DevExpress.XtraBars.BarButtonItem();
        this.bbiAutoScrollDown = new DevExpress.XtraBars.BarButtonItem();
        this.bbiExportMessages = new DevExpress.XtraBars.BarButtonItem();
        this.beiDebugSleepTimer = new DevExpress.XtraBars.BarEditItem();
        this.repositoryItemCalcEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
        this.bsiElapsedTime = new DevExpress.XtraBars.BarStaticItem();
        this.bsiElapsedTimeCaption = new DevExpress.XtraBars.BarStaticItem();
        this.bbiPauseOperation = new DevExpress.XtraBars.BarButtonItem();
        this.bbiContinueOperation = new DevExpress.XtraBars.BarButtonItem();
        this.rpActions = new DevExpress.XtraBars.Ribbon.RibbonPage();
        this.rpgActions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
        this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
        this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
        this.mpbcMaster = new DevExpress.XtraEditors.MarqueeProgressBarControl();
        this.pbcMaster = new DevExpress.XtraEditors.ProgressBarControl();
        this.gcMessageLog = new DevExpress.XtraGrid.GridControl();
        this.gvMessageLog = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colLogId = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colLogMessage = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colLogException = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colLogType = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
        this.svgImageCollection1 = new DevExpress.Utils.SvgImageCollection(this.components);
        this.colStackTrace = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemMemoExEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
        this.colLogGroupInfo = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colExtraInformation = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemMemoExEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
        this.pbcDetail1 = new DevExpress.XtraEditors.ProgressBarControl();
        this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
        this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciDetail1ProgressBar = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciMasterProgressBar = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciMarqueeProgressBar = new DevExpress.XtraLayout.LayoutControlItem();
        this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
        this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
        this.dpParameters = new DevExpress.XtraBars.Docking.DockPanel();
        this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
        this.xucUserParameters = new Framework.Win.Controls.Dialog.xucUserParameters();
        ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
        this.layoutControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.mpbcMaster.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pbcMaster.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gcMessageLog)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gvMessageLog)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pbcDetail1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciDetail1ProgressBar)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciMasterProgressBar)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciMarqueeProgressBar)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
        this.dpParameters.SuspendLayout();
        this.dockPanel1_Container.SuspendLayout();
        this.SuspendLayout();
        // 
        // ribbonControl1
        // 
        this.ribbonControl1.ColorScheme = DevExpress.XtraBars.Ribbon.RibbonControlColorScheme.Orange;
        resources.ApplyResources(this.ribbonControl1, "ribbonControl1");
        this.ribbonControl1.CommandLayout = DevExpress.XtraBars.Ribbon.CommandLayout.Classic;
        this.ribbonControl1.ExpandCollapseItem.Id = 0;
        this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.bbiStartOperation,
            this.bbiCancelOperation,
            this.bbiAutoScrollDown,
            this.bbiExportMessages,
            this.beiDebugSleepTimer,
            this.bsiElapsedTime,
            this.bsiElapsedTimeCaption,
            this.bbiPauseOperation,
            this.bbiContinueOperation});
        this.ribbonControl1.MaxItemId = 11;
        this.ribbonControl1.Name = "ribbonControl1";
        this.ribbonControl1.OptionsExpandCollapseMenu.EnableExpandCollapseMenu = DevExpress.Utils.DefaultBoolean.False;
        this.ribbonControl1.OptionsExpandCollapseMenu.ShowQuickAccessToolbarItem = DevExpress.Utils.DefaultBoolean.False;
        this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rpActions});
        this.ribbonControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCalcEdit1});
        this.ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
        this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
        this.ribbonControl1.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
        this.ribbonControl1.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
        this.ribbonControl1.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
        this.ribbonControl1.ShowToolbarCustomizeItem = false;
        this.ribbonControl1.StatusBar = this.ribbonStatusBar1;
        this.ribbonControl1.Toolbar.ShowCustomizeItem = false;
        this.ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
        // 
        // bbiStartOperation
        // 
        this.bbiStartOperation.Id = 1;
        this.bbiStartOperation.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiStartOperation.ImageOptions.SvgImage")));
        this.bbiStartOperation.Name = "bbiStartOperation";
        resources.ApplyResources(this.bbiStartOperation, "bbiStartOperation");
        this.bbiStartOperation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiStartOperation_ItemClick);
        // 
        // bbiCancelOperation
        // 
        this.bbiCancelOperation.Id = 2;
        this.bbiCancelOperation.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiCancelOperation.ImageOptions.SvgImage")));
        this.bbiCancelOperation.Name = "bbiCancelOperation";
        resources.ApplyResources(this.bbiCancelOperation, "bbiCancelOperation");
        this.bbiCancelOperation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCancelOperation_ItemClick);
        // 
        // bbiAutoScrollDown
        // 
        this.bbiAutoScrollDown.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
        this.bbiAutoScrollDown.Down = true;
        this.bbiAutoScrollDown.Id = 4;
        this.bbiAutoScrollDown.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiAutoScrollDown.ImageOptions.SvgImage")));
        this.bbiAutoScrollDown.Name = "bbiAutoScrollDown";
        resources.ApplyResources(this.bbiAutoScrollDown, "bbiAutoScrollDown");
        // 
        // bbiExportMessages
        // 
        this.bbiExportMessages.Id = 5;
        this.bbiExportMessages.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiExportMessages.ImageOptions.SvgImage")));
        this.bbiExportMessages.Name = "bbiExportMessages";
        resources.ApplyResources(this.bbiExportMessages, "bbiExportMessages");
        this.bbiExportMessages.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExportMessages_ItemClick);
        // 
        // beiDebugSleepTimer
        // 
        this.beiDebugSleepTimer.Edit = this.repositoryItemCalcEdit1;
        this.beiDebugSleepTimer.Id = 6;
        this.beiDebugSleepTimer.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("beiDebugSleepTimer.ImageOptions.SvgImage")));
        this.beiDebugSleepTimer.Name = "beiDebugSleepTimer";
        resources.ApplyResources(this.beiDebugSleepTimer, "beiDebugSleepTimer");
        // 
        // repositoryItemCalcEdit1
        // 
        this.repositoryItemCalcEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit1.Buttons"))))});
        this.repositoryItemCalcEdit1.Name = "repositoryItemCalcEdit1";
        resources.ApplyResources(this.repositoryItemCalcEdit1, "repositoryItemCalcEdit1");
        this.repositoryItemCalcEdit1.Precision = 0;
        // 
        // bsiElapsedTime
        // 
        this.bsiElapsedTime.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
        this.bsiElapsedTime.Id = 7;
        this.bsiElapsedTime.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bsiElapsedTime.ImageOptions.SvgImage")));
        this.bsiElapsedTime.Name = "bsiElapsedTime";
        this.bsiElapsedTime.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
        resources.ApplyResources(this.bsiElapsedTime, "bsiElapsedTime");
        // 
        // bsiElapsedTimeCaption
        // 
        this.bsiElapsedTimeCaption.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
        this.bsiElapsedTimeCaption.Id = 8;
        this.bsiElapsedTimeCaption.Name = "bsiElapsedTimeCaption";
        resources.ApplyResources(this.bsiElapsedTimeCaption, "bsiElapsedTimeCaption");
        // 
        // bbiPauseOperation
        // 
        this.bbiPauseOperation.Id = 9;
        this.bbiPauseOperation.Name = "bbiPauseOperation";
        resources.ApplyResources(this.bbiPauseOperation, "bbiPauseOperation");
        // 
        // bbiContinueOperation
        // 
        this.bbiContinueOperation.Id = 10;
        this.bbiContinueOperation.Name = "bbiContinueOperation";
        resources.ApplyResources(this.bbiContinueOperation, "bbiContinueOperation");
        // 
        // rpActions
        // 
        this.rpActions.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgActions});
        this.rpActions.Name = "rpActions";
        resources.ApplyResources(this.rpActions, "rpActions");
        // 
        // rpgActions
        // 
        this.rpgActions.ItemLinks.Add(this.bbiStartOperation);
        this.rpgActions.ItemLinks.Add(this.bbiCancelOperation);
        this.rpgActions.ItemLinks.Add(this.bbiPauseOperation);
        this.rpgActions.ItemLinks.Add(this.bbiContinueOperation);
        this.rpgActions.ItemLinks.Add(this.bbiAutoScrollDown);
        this.rpgActions.ItemLinks.Add(this.bbiExportMessages);
        this.rpgActions.ItemLinks.Add(this.beiDebugSleepTimer);
        this.rpgActions.Name = "rpgActions";
        resources.ApplyResources(this.rpgActions, "rpgActions");
        // 
        // ribbonStatusBar1
        // 
        this.ribbonStatusBar1.ItemLinks.Add(this.bsiElapsedTime);
        this.ribbonStatusBar1.ItemLinks.Add(this.bsiElapsedTimeCaption);
        resources.ApplyResources(this.ribbonStatusBar1, "ribbonStatusBar1");
        this.ribbonStatusBar1.Name = "ribbonStatusBar1";
        this.ribbonStatusBar1.Ribbon = this.ribbonControl1;
        // 
        // layoutControl1
        // 
        this.layoutControl1.AllowCustomization = false;
        this.layoutControl1.Controls.Add(this.mpbcMaster);
        this.layoutControl1.Controls.Add(this.pbcMaster);
        this.layoutControl1.Controls.Add(this.gcMessageLog);
        this.layoutControl1.Controls.Add(this.pbcDetail1);
        resources.ApplyResources(this.layoutControl1, "layoutControl1");
        this.layoutControl1.Name = "layoutControl1";
        this.layoutControl1.Root = this.Root;
        // 
        // mpbcMaster
        // 
        this.mpbcMaster.MenuManager = this.ribbonControl1;
        resources.ApplyResources(this.mpbcMaster, "mpbcMaster");
        this.mpbcMaster.Name = "mpbcMaster";
        this.mpbcMaster.StyleController = this.layoutControl1;
        // 
        // pbcMaster
        // 
        this.pbcMaster.MenuManager = this.ribbonControl1;
        this.pbcMaster.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("pbcMaster.Properties.Appearance.Font")));
        this.pbcMaster.Properties.Maximum = 3;
        this.pbcMaster.Properties.ShowTitle = true;
        this.pbcMaster.Properties.Step = 1;
        resources.ApplyResources(this.pbcMaster, "pbcMaster");
        this.pbcMaster.Name = "pbcMaster";
        this.pbcMaster.StyleController = this.layoutControl1;
        // 
        // gcMessageLog
        // 
        this.gcMessageLog.MainView = this.gvMessageLog;
        this.gcMessageLog.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBox1,
            this.repositoryItemMemoExEdit1,
            this.repositoryItemMemoExEdit2});
        this.gcMessageLog.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMessageLog});
        resources.ApplyResources(this.gcMessageLog, "gcMessageLog");
        this.gcMessageLog.Name = "gcMessageLog";
        // 
        // gvMessageLog
        // 
        this.gvMessageLog.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLogId,
            this.colLogMessage,
            this.colLogException,
            this.colLogType,
            this.colStackTrace,
            this.colLogGroupInfo,
            this.colExtraInformation});
        this.gvMessageLog.GridControl = this.gcMessageLog;
        resources.ApplyResources(this.gvMessageLog, "gvMessageLog");
        this.gvMessageLog.Name = "gvMessageLog";
        this.gvMessageLog.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.EditFormInplaceHideCurrentRow;
        this.gvMessageLog.OptionsBehavior.ReadOnly = true;
        this.gvMessageLog.OptionsEditForm.EditFormColumnCount = 2;
        this.gvMessageLog.OptionsEditForm.FormCaptionFormat = "Log";
        this.gvMessageLog.OptionsEditForm.PopupEditFormWidth = 686;
        this.gvMessageLog.OptionsView.ShowGroupPanel = false;
        this.gvMessageLog.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colLogId, DevExpress.Data.ColumnSortOrder.Ascending)});
        // 
        // colLogId
        // 
        this.colLogId.FieldName = "Id";
        this.colLogId.Name = "colLogId";
        this.colLogId.OptionsEditForm.StartNewRow = true;
        resources.ApplyResources(this.colLogId, "colLogId");
        // 
        // colLogMessage
        // 
        this.colLogMessage.FieldName = "Message";
        this.colLogMessage.Name = "colLogMessage";
        this.colLogMessage.OptionsEditForm.StartNewRow = true;
        resources.ApplyResources(this.colLogMessage, "colLogMessage");
        // 
        // colLogException
        // 
        this.colLogException.FieldName = "Exception";
        this.colLogException.Name = "colLogException";
        this.colLogException.OptionsEditForm.StartNewRow = true;
        resources.ApplyResources(this.colLogException, "colLogException");
        // 
        // colLogType
        // 
        this.colLogType.ColumnEdit = this.repositoryItemImageComboBox1;
        this.colLogType.FieldName = "LogLevel";
        this.colLogType.Name = "colLogType";
        this.colLogType.OptionsEditForm.StartNewRow = true;
        resources.ApplyResources(this.colLogType, "colLogType");
        // 
        // repositoryItemImageComboBox1
        // 
        this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBox1.Buttons"))))});
        this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items"), resources.GetObject("repositoryItemImageComboBox1.Items1"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items3"), resources.GetObject("repositoryItemImageComboBox1.Items4"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items6"), resources.GetObject("repositoryItemImageComboBox1.Items7"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items9"), resources.GetObject("repositoryItemImageComboBox1.Items10"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items11")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items12"), resources.GetObject("repositoryItemImageComboBox1.Items13"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items14")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items15"), resources.GetObject("repositoryItemImageComboBox1.Items16"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items17")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items18"), resources.GetObject("repositoryItemImageComboBox1.Items19"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items20"))))});
        this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
        resources.ApplyResources(this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
        this.repositoryItemImageComboBox1.SmallImages = this.svgImageCollection1;
        // 
        // svgImageCollection1
        // 
        this.svgImageCollection1.Add("actions_zoom", "image://svgimages/icon builder/actions_zoom.svg");
        this.svgImageCollection1.Add("security_bug", "image://svgimages/icon builder/security_bug.svg");
        this.svgImageCollection1.Add("about", "image://svgimages/outlook inspired/about.svg");
        this.svgImageCollection1.Add("bo_attention", "image://svgimages/business objects/bo_attention.svg");
        this.svgImageCollection1.Add("actions_deletecircled", "image://svgimages/icon builder/actions_deletecircled.svg");
        this.svgImageCollection1.Add("security_warningcircled1", "image://svgimages/icon builder/security_warningcircled1.svg");
        this.svgImageCollection1.Add("changestatus2", "image://svgimages/scheduling/changestatus2.svg");
        // 
        // colStackTrace
        // 
        this.colStackTrace.ColumnEdit = this.repositoryItemMemoExEdit1;
        this.colStackTrace.FieldName = "StackTrace";
        this.colStackTrace.Name = "colStackTrace";
        this.colStackTrace.OptionsEditForm.StartNewRow = true;
        this.colStackTrace.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;
        resources.ApplyResources(this.colStackTrace, "colStackTrace");
        // 
        // repositoryItemMemoExEdit1
        // 
        this.repositoryItemMemoExEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemMemoExEdit1.Buttons"))))});
        this.repositoryItemMemoExEdit1.Name = "repositoryItemMemoExEdit1";
        resources.ApplyResources(this.repositoryItemMemoExEdit1, "repositoryItemMemoExEdit1");
        // 
        // colLogGroupInfo
        // 
        this.colLogGroupInfo.FieldName = "GroupInfo";
        this.colLogGroupInfo.GroupFormat.FormatString = "{1}";
        this.colLogGroupInfo.Name = "colLogGroupInfo";
        this.colLogGroupInfo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colLogGroupInfo.OptionsColumn.ShowCaption = false;
        this.colLogGroupInfo.OptionsEditForm.StartNewRow = true;
        resources.ApplyResources(this.colLogGroupInfo, "colLogGroupInfo");
        // 
        // colExtraInformation
        // 
        this.colExtraInformation.ColumnEdit = this.repositoryItemMemoExEdit2;
        this.colExtraInformation.FieldName = "ExtraInformation";
        this.colExtraInformation.Name = "colExtraInformation";
        this.colExtraInformation.OptionsEditForm.StartNewRow = true;
        this.colExtraInformation.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;
        resources.ApplyResources(this.colExtraInformation, "colExtraInformation");
        // 
        // repositoryItemMemoExEdit2
        // 
        this.repositoryItemMemoExEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemMemoExEdit2.Buttons"))))});
        this.repositoryItemMemoExEdit2.Name = "repositoryItemMemoExEdit2";
        resources.ApplyResources(this.repositoryItemMemoExEdit2, "repositoryItemMemoExEdit2");
        // 
        // pbcDetail1
        // 
        this.pbcDetail1.MenuManager = this.ribbonControl1;
        this.pbcDetail1.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("pbcDetail1.Properties.Appearance.Font")));
        this.pbcDetail1.Properties.Maximum = 3;
        this.pbcDetail1.Properties.ShowTitle = true;
        this.pbcDetail1.Properties.Step = 1;
        resources.ApplyResources(this.pbcDetail1, "pbcDetail1");
        this.pbcDetail1.Name = "pbcDetail1";
        this.pbcDetail1.StyleController = this.layoutControl1;
        // 
        // Root
        // 
        this.Root.GroupBordersVisible = false;
        this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem4,
            this.lciDetail1ProgressBar,
            this.lciMasterProgressBar,
            this.lciMarqueeProgressBar});
        this.Root.Name = "Root";
        this.Root.Size = new System.Drawing.Size(992, 459);
        this.Root.TextVisible = false;
        // 
        // layoutControlItem4
        // 
        this.layoutControlItem4.Control = this.gcMessageLog;
        this.layoutControlItem4.Location = new System.Drawing.Point(0, 0);
        this.layoutControlItem4.Name = "layoutControlItem4";
        this.layoutControlItem4.Size = new System.Drawing.Size(992, 409);
        this.layoutControlItem4.TextVisible = false;
        // 
        // lciDetail1ProgressBar
        // 
        this.lciDetail1ProgressBar.Control = this.pbcDetail1;
        this.lciDetail1ProgressBar.Location = new System.Drawing.Point(0, 441);
        this.lciDetail1ProgressBar.Name = "lciDetail1ProgressBar";
        this.lciDetail1ProgressBar.Size = new System.Drawing.Size(992, 18);
        this.lciDetail1ProgressBar.TextVisible = false;
        this.lciDetail1ProgressBar.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        // 
        // lciMasterProgressBar
        // 
        this.lciMasterProgressBar.Control = this.pbcMaster;
        this.lciMasterProgressBar.Location = new System.Drawing.Point(0, 423);
        this.lciMasterProgressBar.Name = "lciMasterProgressBar";
        this.lciMasterProgressBar.Size = new System.Drawing.Size(992, 18);
        this.lciMasterProgressBar.TextVisible = false;
        this.lciMasterProgressBar.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        // 
        // lciMarqueeProgressBar
        // 
        this.lciMarqueeProgressBar.Control = this.mpbcMaster;
        this.lciMarqueeProgressBar.Location = new System.Drawing.Point(0, 409);
        this.lciMarqueeProgressBar.Name = "lciMarqueeProgressBar";
        this.lciMarqueeProgressBar.Size = new System.Drawing.Size(992, 14);
        this.lciMarqueeProgressBar.TextVisible = false;
        // 
        // layoutControlItem1
        // 
        this.layoutControlItem1.Control = this.pbcDetail1;
        this.layoutControlItem1.Location = new System.Drawing.Point(0, 555);
        this.layoutControlItem1.MaxSize = new System.Drawing.Size(0, 48);
        this.layoutControlItem1.MinSize = new System.Drawing.Size(54, 48);
        this.layoutControlItem1.Name = "lciProgressBarVisibility";
        this.layoutControlItem1.Size = new System.Drawing.Size(961, 48);
        this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
        this.layoutControlItem1.TextVisible = false;
        this.layoutControlItem1.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        // 
        // dockManager
        // 
        this.dockManager.Form = this;
        this.dockManager.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dpParameters});
        this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane",
            "DevExpress.XtraBars.TabFormControl",
            "DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl",
            "DevExpress.XtraBars.ToolbarForm.ToolbarFormControl"});
        // 
        // dpParameters
        // 
        this.dpParameters.Controls.Add(this.dockPanel1_Container);
        this.dpParameters.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
        this.dpParameters.ID = new System.Guid("76989175-14cd-4812-9f13-c439cab8a3c1");
        resources.ApplyResources(this.dpParameters, "dpParameters");
        this.dpParameters.Name = "dpParameters";
        this.dpParameters.OriginalSize = new System.Drawing.Size(400, 200);
        this.dpParameters.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
        this.dpParameters.SavedIndex = 0;
        this.dpParameters.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
        // 
        // dockPanel1_Container
        // 
        this.dockPanel1_Container.Controls.Add(this.xucUserParameters);
        resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
        this.dockPanel1_Container.Name = "dockPanel1_Container";
        // 
        // xucUserParameters
        // 
        resources.ApplyResources(this.xucUserParameters, "xucUserParameters");
        this.xucUserParameters.Name = "xucUserParameters";
        // 
        // xucBatchOperations
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.layoutControl1);
        this.Controls.Add(this.ribbonControl1);
        this.Controls.Add(this.ribbonStatusBar1);
        this.Name = "xucBatchOperations";
        ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
        this.layoutControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.mpbcMaster.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pbcMaster.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gcMessageLog)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gvMessageLog)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pbcDetail1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciDetail1ProgressBar)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciMasterProgressBar)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciMarqueeProgressBar)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
        this.dpParameters.ResumeLayout(false);
        this.dockPanel1_Container.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion Designer
}
