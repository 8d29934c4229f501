/*
 * Shows one logged exception record as a read-only dialog page. The constructor first builds the
 * designer layout through InitializeComponent. It then makes the editors read-only and copies the
 * record's fields into them as text. Network adapters are built at run time, with one tab per
 * adapter, each hosting its own NetworkAdapterDetails. The layout puts application, exception,
 * computer, OS and network groups on the left, and a splitter and the call stack on the right. The
 * computer, OS and network groups start collapsed.
 */
using Framework.Attributes;
using Framework.Entities.ExceptionHandling;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace Framework.Win.Controls.Dialog;

[HelpPage("errors", "details")]
public class xucExceptionDetails : DialogUserControl
{
    private IContainer components;
    private LayoutControl layoutControl1;
    private LayoutControlGroup Root;
    private TextEdit teApplicationStartDate;
    private LayoutControlGroup lcgApplication;
    private LayoutControlItem lciApplicationStartDate;
    private TextEdit teApplicationName;
    private LayoutControlItem lciApplicationName;
    private TextEdit teApplicationVersion;
    private LayoutControlItem lciApplicationVersion;
    private TextEdit teApplicationRunningTime;
    private TextEdit teApplicationVersionDate;
    private LayoutControlItem lciApplicationVersionDate;
    private LayoutControlItem lciApplicationRunningTime;
    private TextEdit teFullMessage;
    private TextEdit teMessage;
    private TextEdit teExceptionType;
    private TextEdit teExceptionMethod;
    private TextEdit teExceptionClass;
    private TextEdit teExceptionModule;
    private TextEdit teExceptionDate;
    private LayoutControlGroup lcgException;
    private LayoutControlItem lciExceptionDate;
    private LayoutControlItem lciExceptionModule;
    private LayoutControlItem lciExceptionClass;
    private LayoutControlItem lciExceptionMethod;
    private LayoutControlItem lciExceptionType;
    private LayoutControlItem lciMessage;
    private LayoutControlItem lciFullMessage;
    private TextEdit teComputerName;
    private LayoutControlGroup lcgComputer;
    private LayoutControlItem lciComputerInfoName;
    private TextEdit teComputerProcessor;
    private TextEdit teComputerSystemUpTime;
    private TextEdit teComputerDisk;
    private TextEdit teComputerMemory;
    private LayoutControlItem lciComputerMemory;
    private LayoutControlItem lciComputerDisk;
    private LayoutControlItem lciComputerSystemUpTime;
    private LayoutControlItem lciComputerProcessor;
    private TextEdit teOSType;
    private LayoutControlItem lciOSType;
    private TextEdit teOSLanguage;
    private TextEdit teOSBuild;
    private LayoutControlGroup lcgOS;
    private LayoutControlItem lciOSBuild;
    private LayoutControlItem lciOSLanguage;
    private TextEdit teOSCharset;
    private LayoutControlItem lciOSCharset;
    private LayoutControlGroup lcgNetwork;
    private TabbedControlGroup tcgNetworkAdapters;
    private LayoutControlGroup lcgAdapter1;
    /// <summary>
    /// Designer placeholder that sits in the lcgAdapter1 tab. The constructor clears that tab, so
    /// the tabs shown at run time come only from the record.
    /// </summary>
    private NetworkAdapterDetails networkAdapterDetails1;
    private LayoutControlItem layoutControlItem1;
    private LayoutControlGroup lcgStackTrace;
    private MemoEdit meStackTrace;
    private LayoutControlItem lciStackTrace;
    private SplitterItem splitterItem1;

    public xucExceptionDetails(ExceptionLogItem exceptionLogItem)
    {
        this.InitializeComponent();

        // Runs after InitializeComponent so every designer-created editor already exists.
        // NetworkAdapterDetails controls added later in the constructor are not part of this pass.
        Functions.GetAllControls(this).ToList().ForEach(control =>
        {
            if (control is BaseEdit edit)
                edit.ReadOnly = true;
        });

        // "G" uses the current culture's general date and long time pattern, so the shown text
        // follows the user's locale.
        this.teApplicationStartDate.Text = exceptionLogItem.ApplicationStartDate.ToString("G");
        this.teApplicationName.Text = exceptionLogItem.ApplicationName;
        this.teApplicationVersion.Text = exceptionLogItem.ApplicationBuildNumber;
        this.teApplicationVersionDate.Text = exceptionLogItem.ApplicationBuildDate.ToString("G");
        this.teApplicationRunningTime.Text = exceptionLogItem.ApplicationRunningTime;

        this.teExceptionDate.Text = exceptionLogItem.ExceptionDate.ToString("G");
        this.teExceptionModule.Text = exceptionLogItem.ExceptionModuleName;
        this.teExceptionClass.Text = exceptionLogItem.ExceptionClass;
        this.teExceptionMethod.Text = exceptionLogItem.ExceptionMethod;
        this.teExceptionType.Text = exceptionLogItem.ExceptionType;
        this.teMessage.Text = exceptionLogItem.ExceptionMessage;
        this.teFullMessage.Text = exceptionLogItem.ExceptionOuterMessage;

        this.teComputerName.Text = exceptionLogItem.ComputerName;
        // The values are shown as stored, with only " MB" appended and no unit conversion. For
        // example, free 2048 and total 16384 give "2,048 MB / 16,384 MB" under an en-US culture,
        // where N0 adds group separators and no decimals.
        this.teComputerMemory.Text = $"{exceptionLogItem.ComputerFreeMemory:N0} MB / {exceptionLogItem.ComputerTotalMemory:N0} MB";
        this.teComputerDisk.Text = $"{exceptionLogItem.ComputerFreeDisk:N0} MB / {exceptionLogItem.ComputerTotalDisk:N0} MB";
        this.teComputerSystemUpTime.Text = exceptionLogItem.ComputerUpTime;
        this.teComputerProcessor.Text = exceptionLogItem.ComputerProcessor;

        this.teOSType.Text = exceptionLogItem.OsType;
        this.teOSBuild.Text = exceptionLogItem.OsBuildNumber;
        this.teOSLanguage.Text = exceptionLogItem.OsLanguage;
        this.teOSCharset.Text = exceptionLogItem.OsCharset;
        
        // Drops the designer's placeholder tab before adding real ones. An empty NetworkInfo
        // leaves the group with no tabs, and a null NetworkInfo makes the ForEach call throw.
        this.tcgNetworkAdapters.TabPages.Clear();
        exceptionLogItem.NetworkInfo.ForEach(adapter =>
        {
            // Each adapter gets its own tab, captioned with the adapter's name.
            var group = this.tcgNetworkAdapters.AddTabPage(adapter.Name);

            var details = new NetworkAdapterDetails(adapter)
            {
                Dock = DockStyle.Fill
            };

            var item = new LayoutControlItem
            {
                Control = details
            };
            // Hiding the label lets the details control use the whole tab width.
            item.TextVisible = false;

            group.AddItem(item);
        });

        // Guards the index assignment so that a record with no adapters never selects a tab that
        // does not exist.
        if (this.tcgNetworkAdapters.TabPages.Count > 0)
            this.tcgNetworkAdapters.SelectedTabPageIndex = 0;

        this.meStackTrace.Text = exceptionLogItem.ExceptionCallStack;
    }

    protected override void Dispose(bool disposing)
    {
        // InitializeComponent never assigns components, so the null check is what lets disposal
        // proceed.
        if (disposing && this.components != null)
            this.components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-generated layout. Message rows span the full 734-pixel width at the top, and the
    /// groups start at y 68. Editors share layoutControl1 as their style controller, and texts come
    /// from the resource file.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(xucExceptionDetails));
        this.layoutControl1 = new LayoutControl();
        this.meStackTrace = new MemoEdit();
        this.networkAdapterDetails1 = new NetworkAdapterDetails();
        this.teOSCharset = new TextEdit();
        this.teOSLanguage = new TextEdit();
        this.teOSBuild = new TextEdit();
        this.teOSType = new TextEdit();
        this.teComputerProcessor = new TextEdit();
        this.teComputerSystemUpTime = new TextEdit();
        this.teComputerDisk = new TextEdit();
        this.teComputerMemory = new TextEdit();
        this.teComputerName = new TextEdit();
        this.teFullMessage = new TextEdit();
        this.teMessage = new TextEdit();
        this.teExceptionType = new TextEdit();
        this.teExceptionMethod = new TextEdit();
        this.teExceptionClass = new TextEdit();
        this.teExceptionModule = new TextEdit();
        this.teExceptionDate = new TextEdit();
        this.teApplicationRunningTime = new TextEdit();
        this.teApplicationVersionDate = new TextEdit();
        this.teApplicationVersion = new TextEdit();
        this.teApplicationName = new TextEdit();
        this.teApplicationStartDate = new TextEdit();
        this.Root = new LayoutControlGroup();
        this.lcgApplication = new LayoutControlGroup();
        this.lciApplicationStartDate = new LayoutControlItem();
        this.lciApplicationName = new LayoutControlItem();
        this.lciApplicationVersion = new LayoutControlItem();
        this.lciApplicationVersionDate = new LayoutControlItem();
        this.lciApplicationRunningTime = new LayoutControlItem();
        this.lcgException = new LayoutControlGroup();
        this.lciExceptionDate = new LayoutControlItem();
        this.lciExceptionModule = new LayoutControlItem();
        this.lciExceptionClass = new LayoutControlItem();
        this.lciExceptionMethod = new LayoutControlItem();
        this.lciExceptionType = new LayoutControlItem();
        this.lcgOS = new LayoutControlGroup();
        this.lciOSType = new LayoutControlItem();
        this.lciOSBuild = new LayoutControlItem();
        this.lciOSLanguage = new LayoutControlItem();
        this.lciOSCharset = new LayoutControlItem();
        this.lcgComputer = new LayoutControlGroup();
        this.lciComputerInfoName = new LayoutControlItem();
        this.lciComputerMemory = new LayoutControlItem();
        this.lciComputerDisk = new LayoutControlItem();
        this.lciComputerSystemUpTime = new LayoutControlItem();
        this.lciComputerProcessor = new LayoutControlItem();
        this.lcgNetwork = new LayoutControlGroup();
        this.tcgNetworkAdapters = new TabbedControlGroup();
        this.lcgAdapter1 = new LayoutControlGroup();
        this.layoutControlItem1 = new LayoutControlItem();
        this.lciMessage = new LayoutControlItem();
        this.lciFullMessage = new LayoutControlItem();
        this.lcgStackTrace = new LayoutControlGroup();
        this.lciStackTrace = new LayoutControlItem();
        this.splitterItem1 = new SplitterItem();
        ((ISupportInitialize)this.layoutControl1).BeginInit();
        this.layoutControl1.SuspendLayout();
        ((ISupportInitialize)this.meStackTrace.Properties).BeginInit();
        ((ISupportInitialize)this.teOSCharset.Properties).BeginInit();
        ((ISupportInitialize)this.teOSLanguage.Properties).BeginInit();
        ((ISupportInitialize)this.teOSBuild.Properties).BeginInit();
        ((ISupportInitialize)this.teOSType.Properties).BeginInit();
        ((ISupportInitialize)this.teComputerProcessor.Properties).BeginInit();
        ((ISupportInitialize)this.teComputerSystemUpTime.Properties).BeginInit();
        ((ISupportInitialize)this.teComputerDisk.Properties).BeginInit();
        ((ISupportInitialize)this.teComputerMemory.Properties).BeginInit();
        ((ISupportInitialize)this.teComputerName.Properties).BeginInit();
        ((ISupportInitialize)this.teFullMessage.Properties).BeginInit();
        ((ISupportInitialize)this.teMessage.Properties).BeginInit();
        ((ISupportInitialize)this.teExceptionType.Properties).BeginInit();
        ((ISupportInitialize)this.teExceptionMethod.Properties).BeginInit();
        ((ISupportInitialize)this.teExceptionClass.Properties).BeginInit();
        ((ISupportInitialize)this.teExceptionModule.Properties).BeginInit();
        ((ISupportInitialize)this.teExceptionDate.Properties).BeginInit();
        ((ISupportInitialize)this.teApplicationRunningTime.Properties).BeginInit();
        ((ISupportInitialize)this.teApplicationVersionDate.Properties).BeginInit();
        ((ISupportInitialize)this.teApplicationVersion.Properties).BeginInit();
        ((ISupportInitialize)this.teApplicationName.Properties).BeginInit();
        ((ISupportInitialize)this.teApplicationStartDate.Properties).BeginInit();
        ((ISupportInitialize)this.Root).BeginInit();
        ((ISupportInitialize)this.lcgApplication).BeginInit();
        ((ISupportInitialize)this.lciApplicationStartDate).BeginInit();
        ((ISupportInitialize)this.lciApplicationName).BeginInit();
        ((ISupportInitialize)this.lciApplicationVersion).BeginInit();
        ((ISupportInitialize)this.lciApplicationVersionDate).BeginInit();
        ((ISupportInitialize)this.lciApplicationRunningTime).BeginInit();
        ((ISupportInitialize)this.lcgException).BeginInit();
        ((ISupportInitialize)this.lciExceptionDate).BeginInit();
        ((ISupportInitialize)this.lciExceptionModule).BeginInit();
        ((ISupportInitialize)this.lciExceptionClass).BeginInit();
        ((ISupportInitialize)this.lciExceptionMethod).BeginInit();
        ((ISupportInitialize)this.lciExceptionType).BeginInit();
        ((ISupportInitialize)this.lcgOS).BeginInit();
        ((ISupportInitialize)this.lciOSType).BeginInit();
        ((ISupportInitialize)this.lciOSBuild).BeginInit();
        ((ISupportInitialize)this.lciOSLanguage).BeginInit();
        ((ISupportInitialize)this.lciOSCharset).BeginInit();
        ((ISupportInitialize)this.lcgComputer).BeginInit();
        ((ISupportInitialize)this.lciComputerInfoName).BeginInit();
        ((ISupportInitialize)this.lciComputerMemory).BeginInit();
        ((ISupportInitialize)this.lciComputerDisk).BeginInit();
        ((ISupportInitialize)this.lciComputerSystemUpTime).BeginInit();
        ((ISupportInitialize)this.lciComputerProcessor).BeginInit();
        ((ISupportInitialize)this.lcgNetwork).BeginInit();
        ((ISupportInitialize)this.tcgNetworkAdapters).BeginInit();
        ((ISupportInitialize)this.lcgAdapter1).BeginInit();
        ((ISupportInitialize)this.layoutControlItem1).BeginInit();
        ((ISupportInitialize)this.lciMessage).BeginInit();
        ((ISupportInitialize)this.lciFullMessage).BeginInit();
        ((ISupportInitialize)this.lcgStackTrace).BeginInit();
        ((ISupportInitialize)this.lciStackTrace).BeginInit();
        ((ISupportInitialize)this.splitterItem1).BeginInit();
        this.SuspendLayout();
        // 
        // layoutControl1
        // 
        resources.ApplyResources(this.layoutControl1, "layoutControl1");
        this.layoutControl1.Controls.Add(this.meStackTrace);
        this.layoutControl1.Controls.Add(this.networkAdapterDetails1);
        this.layoutControl1.Controls.Add(this.teOSCharset);
        this.layoutControl1.Controls.Add(this.teOSLanguage);
        this.layoutControl1.Controls.Add(this.teOSBuild);
        this.layoutControl1.Controls.Add(this.teOSType);
        this.layoutControl1.Controls.Add(this.teComputerProcessor);
        this.layoutControl1.Controls.Add(this.teComputerSystemUpTime);
        this.layoutControl1.Controls.Add(this.teComputerDisk);
        this.layoutControl1.Controls.Add(this.teComputerMemory);
        this.layoutControl1.Controls.Add(this.teComputerName);
        this.layoutControl1.Controls.Add(this.teFullMessage);
        this.layoutControl1.Controls.Add(this.teMessage);
        this.layoutControl1.Controls.Add(this.teExceptionType);
        this.layoutControl1.Controls.Add(this.teExceptionMethod);
        this.layoutControl1.Controls.Add(this.teExceptionClass);
        this.layoutControl1.Controls.Add(this.teExceptionModule);
        this.layoutControl1.Controls.Add(this.teExceptionDate);
        this.layoutControl1.Controls.Add(this.teApplicationRunningTime);
        this.layoutControl1.Controls.Add(this.teApplicationVersionDate);
        this.layoutControl1.Controls.Add(this.teApplicationVersion);
        this.layoutControl1.Controls.Add(this.teApplicationName);
        this.layoutControl1.Controls.Add(this.teApplicationStartDate);
        this.layoutControl1.Name = "layoutControl1";
        this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(690, 319, 650, 400);
        this.layoutControl1.Root = this.Root;
        // 
        // meStackTrace
        // 
        resources.ApplyResources(this.meStackTrace, "meStackTrace");
        this.meStackTrace.Name = "meStackTrace";
        this.meStackTrace.Properties.AdvancedModeOptions.Label = resources.GetString("meStackTrace.Properties.AdvancedModeOptions.Label");
        this.meStackTrace.StyleController = this.layoutControl1;
        // 
        // networkAdapterDetails1
        // 
        resources.ApplyResources(this.networkAdapterDetails1, "networkAdapterDetails1");
        this.networkAdapterDetails1.Name = "networkAdapterDetails1";
        // 
        // teOSCharset
        // 
        resources.ApplyResources(this.teOSCharset, "teOSCharset");
        this.teOSCharset.Name = "teOSCharset";
        this.teOSCharset.StyleController = this.layoutControl1;
        // 
        // teOSLanguage
        // 
        resources.ApplyResources(this.teOSLanguage, "teOSLanguage");
        this.teOSLanguage.Name = "teOSLanguage";
        this.teOSLanguage.StyleController = this.layoutControl1;
        // 
        // teOSBuild
        // 
        resources.ApplyResources(this.teOSBuild, "teOSBuild");
        this.teOSBuild.Name = "teOSBuild";
        this.teOSBuild.StyleController = this.layoutControl1;
        // 
        // teOSType
        // 
        resources.ApplyResources(this.teOSType, "teOSType");
        this.teOSType.Name = "teOSType";
        this.teOSType.StyleController = this.layoutControl1;
        // 
        // teComputerProcessor
        // 
        resources.ApplyResources(this.teComputerProcessor, "teComputerProcessor");
        this.teComputerProcessor.Name = "teComputerProcessor";
        this.teComputerProcessor.StyleController = this.layoutControl1;
        // 
        // teComputerSystemUpTime
        // 
        resources.ApplyResources(this.teComputerSystemUpTime, "teComputerSystemUpTime");
        this.teComputerSystemUpTime.Name = "teComputerSystemUpTime";
        this.teComputerSystemUpTime.StyleController = this.layoutControl1;
        // 
        // teComputerDisk
        // 
        resources.ApplyResources(this.teComputerDisk, "teComputerDisk");
        this.teComputerDisk.Name = "teComputerDisk";
        this.teComputerDisk.StyleController = this.layoutControl1;
        // 
        // teComputerMemory
        // 
        resources.ApplyResources(this.teComputerMemory, "teComputerMemory");
        this.teComputerMemory.Name = "teComputerMemory";
        this.teComputerMemory.StyleController = this.layoutControl1;
        // 
        // teComputerName
        // 
        resources.ApplyResources(this.teComputerName, "teComputerName");
        this.teComputerName.Name = "teComputerName";
        this.teComputerName.StyleController = this.layoutControl1;
        // 
        // teFullMessage
        // 
        resources.ApplyResources(this.teFullMessage, "teFullMessage");
        this.teFullMessage.Name = "teFullMessage";
        this.teFullMessage.StyleController = this.layoutControl1;
        // 
        // teMessage
        // 
        resources.ApplyResources(this.teMessage, "teMessage");
        this.teMessage.Name = "teMessage";
        this.teMessage.StyleController = this.layoutControl1;
        // 
        // teExceptionType
        // 
        resources.ApplyResources(this.teExceptionType, "teExceptionType");
        this.teExceptionType.Name = "teExceptionType";
        this.teExceptionType.StyleController = this.layoutControl1;
        // 
        // teExceptionMethod
        // 
        resources.ApplyResources(this.teExceptionMethod, "teExceptionMethod");
        this.teExceptionMethod.Name = "teExceptionMethod";
        this.teExceptionMethod.StyleController = this.layoutControl1;
        // 
        // teExceptionClass
        // 
        resources.ApplyResources(this.teExceptionClass, "teExceptionClass");
        this.teExceptionClass.Name = "teExceptionClass";
        this.teExceptionClass.StyleController = this.layoutControl1;
        // 
        // teExceptionModule
        // 
        resources.ApplyResources(this.teExceptionModule, "teExceptionModule");
        this.teExceptionModule.Name = "teExceptionModule";
        this.teExceptionModule.StyleController = this.layoutControl1;
        // 
        // teExceptionDate
        // 
        resources.ApplyResources(this.teExceptionDate, "teExceptionDate");
        this.teExceptionDate.Name = "teExceptionDate";
        this.teExceptionDate.StyleController = this.layoutControl1;
        // 
        // teApplicationRunningTime
        // 
        resources.ApplyResources(this.teApplicationRunningTime, "teApplicationRunningTime");
        this.teApplicationRunningTime.Name = "teApplicationRunningTime";
        this.teApplicationRunningTime.StyleController = this.layoutControl1;
        // 
        // teApplicationVersionDate
        // 
        resources.ApplyResources(this.teApplicationVersionDate, "teApplicationVersionDate");
        this.teApplicationVersionDate.Name = "teApplicationVersionDate";
        this.teApplicationVersionDate.StyleController = this.layoutControl1;
        // 
        // teApplicationVersion
        // 
        resources.ApplyResources(this.teApplicationVersion, "teApplicationVersion");
        this.teApplicationVersion.Name = "teApplicationVersion";
        this.teApplicationVersion.StyleController = this.layoutControl1;
        // 
        // teApplicationName
        // 
        resources.ApplyResources(this.teApplicationName, "teApplicationName");
        this.teApplicationName.Name = "teApplicationName";
        this.teApplicationName.StyleController = this.layoutControl1;
        // 
        // teApplicationStartDate
        // 
        resources.ApplyResources(this.teApplicationStartDate, "teApplicationStartDate");
        this.teApplicationStartDate.Name = "teApplicationStartDate";
        this.teApplicationStartDate.StyleController = this.layoutControl1;
        // 
        // Root
        // 
        resources.ApplyResources(this.Root, "Root");
        this.Root.BackgroundImageOptions.ImageKey = resources.GetString("Root.BackgroundImageOptions.ImageKey");
        this.Root.CaptionImageOptions.ImageKey = resources.GetString("Root.CaptionImageOptions.ImageKey");
        this.Root.ContentImageOptions.ImageKey = resources.GetString("Root.ContentImageOptions.ImageKey");
        this.Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
        this.Root.GroupBordersVisible = false;
        this.Root.Items.AddRange(new BaseLayoutItem[]
        {
            this.lcgApplication,
            this.lcgException,
            this.lcgOS,
            this.lcgComputer,
            this.lcgNetwork,
            this.lciMessage,
            this.lciFullMessage,
            this.lcgStackTrace,
            this.splitterItem1
        });
        this.Root.Name = "Root";
        this.Root.Size = new Size(754, 721);
        this.Root.TextVisible = false;
        // 
        // lcgApplication
        // 
        resources.ApplyResources(this.lcgApplication, "lcgApplication");
        this.lcgApplication.BackgroundImageOptions.ImageKey = resources.GetString("lcgApplication.BackgroundImageOptions.ImageKey");
        this.lcgApplication.CaptionImageOptions.ImageKey = resources.GetString("lcgApplication.CaptionImageOptions.ImageKey");
        this.lcgApplication.ContentImageOptions.ImageKey = resources.GetString("lcgApplication.ContentImageOptions.ImageKey");
        this.lcgApplication.Items.AddRange(new BaseLayoutItem[]
        {
            this.lciApplicationStartDate,
            this.lciApplicationName,
            this.lciApplicationVersion,
            this.lciApplicationVersionDate,
            this.lciApplicationRunningTime
        });
        this.lcgApplication.Location = new Point(0, 68);
        this.lcgApplication.Name = "lcgApplication";
        this.lcgApplication.Size = new Size(363, 165);
        // 
        // lciApplicationStartDate
        // 
        resources.ApplyResources(this.lciApplicationStartDate, "lciApplicationStartDate");
        this.lciApplicationStartDate.Control = this.teApplicationStartDate;
        this.lciApplicationStartDate.ImageOptions.ImageKey = resources.GetString("lciApplicationStartDate.ImageOptions.ImageKey");
        this.lciApplicationStartDate.Location = new Point(0, 0);
        this.lciApplicationStartDate.Name = "lciApplicationStartDate";
        this.lciApplicationStartDate.Size = new Size(339, 24);
        this.lciApplicationStartDate.TextSize = new Size(124, 13);
        // 
        // lciApplicationName
        // 
        resources.ApplyResources(this.lciApplicationName, "lciApplicationName");
        this.lciApplicationName.Control = this.teApplicationName;
        this.lciApplicationName.ImageOptions.ImageKey = resources.GetString("lciApplicationName.ImageOptions.ImageKey");
        this.lciApplicationName.Location = new Point(0, 24);
        this.lciApplicationName.Name = "lciApplicationName";
        this.lciApplicationName.Size = new Size(339, 24);
        this.lciApplicationName.TextSize = new Size(124, 13);
        // 
        // lciApplicationVersion
        // 
        resources.ApplyResources(this.lciApplicationVersion, "lciApplicationVersion");
        this.lciApplicationVersion.Control = this.teApplicationVersion;
        this.lciApplicationVersion.ImageOptions.ImageKey = resources.GetString("lciApplicationVersion.ImageOptions.ImageKey");
        this.lciApplicationVersion.Location = new Point(0, 48);
        this.lciApplicationVersion.Name = "lciApplicationVersion";
        this.lciApplicationVersion.Size = new Size(339, 24);
        this.lciApplicationVersion.TextSize = new Size(124, 13);
        // 
        // lciApplicationVersionDate
        // 
        resources.ApplyResources(this.lciApplicationVersionDate, "lciApplicationVersionDate");
        this.lciApplicationVersionDate.Control = this.teApplicationVersionDate;
        this.lciApplicationVersionDate.ImageOptions.ImageKey = resources.GetString("lciApplicationVersionDate.ImageOptions.ImageKey");
        this.lciApplicationVersionDate.Location = new Point(0, 72);
        this.lciApplicationVersionDate.Name = "lciApplicationVersionDate";
        this.lciApplicationVersionDate.Size = new Size(339, 24);
        this.lciApplicationVersionDate.TextSize = new Size(124, 13);
        // 
        // lciApplicationRunningTime
        // 
        resources.ApplyResources(this.lciApplicationRunningTime, "lciApplicationRunningTime");
        this.lciApplicationRunningTime.Control = this.teApplicationRunningTime;
        this.lciApplicationRunningTime.ImageOptions.ImageKey = resources.GetString("lciApplicationRunningTime.ImageOptions.ImageKey");
        this.lciApplicationRunningTime.Location = new Point(0, 96);
        this.lciApplicationRunningTime.Name = "lciApplicationRunningTime";
        this.lciApplicationRunningTime.Size = new Size(339, 24);
        this.lciApplicationRunningTime.TextSize = new Size(124, 13);
        // 
        // lcgException
        // 
        resources.ApplyResources(this.lcgException, "lcgException");
        this.lcgException.BackgroundImageOptions.ImageKey = resources.GetString("lcgException.BackgroundImageOptions.ImageKey");
        this.lcgException.CaptionImageOptions.ImageKey = resources.GetString("lcgException.CaptionImageOptions.ImageKey");
        this.lcgException.ContentImageOptions.ImageKey = resources.GetString("lcgException.ContentImageOptions.ImageKey");
        this.lcgException.Items.AddRange(new BaseLayoutItem[]
        {
            this.lciExceptionDate,
            this.lciExceptionModule,
            this.lciExceptionClass,
            this.lciExceptionMethod,
            this.lciExceptionType
        });
        this.lcgException.Location = new Point(0, 233);
        this.lcgException.Name = "lcgException";
        this.lcgException.Size = new Size(363, 165);
        // 
        // lciExceptionDate
        // 
        resources.ApplyResources(this.lciExceptionDate, "lciExceptionDate");
        this.lciExceptionDate.Control = this.teExceptionDate;
        this.lciExceptionDate.ImageOptions.ImageKey = resources.GetString("lciExceptionDate.ImageOptions.ImageKey");
        this.lciExceptionDate.Location = new Point(0, 0);
        this.lciExceptionDate.Name = "lciExceptionDate";
        this.lciExceptionDate.Size = new Size(339, 24);
        this.lciExceptionDate.TextSize = new Size(124, 13);
        // 
        // lciExceptionModule
        // 
        resources.ApplyResources(this.lciExceptionModule, "lciExceptionModule");
        this.lciExceptionModule.Control = this.teExceptionModule;
        this.lciExceptionModule.ImageOptions.ImageKey = resources.GetString("lciExceptionModule.ImageOptions.ImageKey");
        this.lciExceptionModule.Location = new Point(0, 24);
        this.lciExceptionModule.Name = "lciExceptionModule";
        this.lciExceptionModule.Size = new Size(339, 24);
        this.lciExceptionModule.TextSize = new Size(124, 13);
        // 
        // lciExceptionClass
        // 
        resources.ApplyResources(this.lciExceptionClass, "lciExceptionClass");
        this.lciExceptionClass.Control = this.teExceptionClass;
        this.lciExceptionClass.ImageOptions.ImageKey = resources.GetString("lciExceptionClass.ImageOptions.ImageKey");
        this.lciExceptionClass.Location = new Point(0, 48);
        this.lciExceptionClass.Name = "lciExceptionClass";
        this.lciExceptionClass.Size = new Size(339, 24);
        this.lciExceptionClass.TextSize = new Size(124, 13);
        // 
        // lciExceptionMethod
        // 
        resources.ApplyResources(this.lciExceptionMethod, "lciExceptionMethod");
        this.lciExceptionMethod.Control = this.teExceptionMethod;
        this.lciExceptionMethod.ImageOptions.ImageKey = resources.GetString("lciExceptionMethod.ImageOptions.ImageKey");
        this.lciExceptionMethod.Location = new Point(0, 72);
        this.lciExceptionMethod.Name = "lciExceptionMethod";
        this.lciExceptionMethod.Size = new Size(339, 24);
        this.lciExceptionMethod.TextSize = new Size(124, 13);
        // 
        // lciExceptionType
        // 
        resources.ApplyResources(this.lciExceptionType, "lciExceptionType");
        this.lciExceptionType.Control = this.teExceptionType;
        this.lciExceptionType.ImageOptions.ImageKey = resources.GetString("lciExceptionType.ImageOptions.ImageKey");
        this.lciExceptionType.Location = new Point(0, 96);
        this.lciExceptionType.Name = "lciExceptionType";
        this.lciExceptionType.Size = new Size(339, 24);
        this.lciExceptionType.TextSize = new Size(124, 13);
        // 
        // lcgOS
        // 
        resources.ApplyResources(this.lcgOS, "lcgOS");
        this.lcgOS.BackgroundImageOptions.ImageKey = resources.GetString("lcgOS.BackgroundImageOptions.ImageKey");
        this.lcgOS.CaptionImageOptions.ImageKey = resources.GetString("lcgOS.CaptionImageOptions.ImageKey");
        this.lcgOS.ContentImageOptions.ImageKey = resources.GetString("lcgOS.ContentImageOptions.ImageKey");
        this.lcgOS.ExpandButtonVisible = true;
        this.lcgOS.Expanded = false;
        this.lcgOS.Items.AddRange(new BaseLayoutItem[]
        {
            this.lciOSType,
            this.lciOSBuild,
            this.lciOSLanguage,
            this.lciOSCharset
        });
        this.lcgOS.Location = new Point(0, 428);
        this.lcgOS.Name = "lcgOS";
        this.lcgOS.Size = new Size(363, 30);
        // 
        // lciOSType
        // 
        resources.ApplyResources(this.lciOSType, "lciOSType");
        this.lciOSType.Control = this.teOSType;
        this.lciOSType.ImageOptions.ImageKey = resources.GetString("lciOSType.ImageOptions.ImageKey");
        this.lciOSType.Location = new Point(0, 0);
        this.lciOSType.Name = "lciOSType";
        this.lciOSType.Size = new Size(603, 24);
        this.lciOSType.TextSize = new Size(124, 13);
        // 
        // lciOSBuild
        // 
        resources.ApplyResources(this.lciOSBuild, "lciOSBuild");
        this.lciOSBuild.Control = this.teOSBuild;
        this.lciOSBuild.ImageOptions.ImageKey = resources.GetString("lciOSBuild.ImageOptions.ImageKey");
        this.lciOSBuild.Location = new Point(0, 24);
        this.lciOSBuild.Name = "lciOSBuild";
        this.lciOSBuild.Size = new Size(603, 24);
        this.lciOSBuild.TextSize = new Size(124, 13);
        // 
        // lciOSLanguage
        // 
        resources.ApplyResources(this.lciOSLanguage, "lciOSLanguage");
        this.lciOSLanguage.Control = this.teOSLanguage;
        this.lciOSLanguage.ImageOptions.ImageKey = resources.GetString("lciOSLanguage.ImageOptions.ImageKey");
        this.lciOSLanguage.Location = new Point(0, 48);
        this.lciOSLanguage.Name = "lciOSLanguage";
        this.lciOSLanguage.Size = new Size(603, 24);
        this.lciOSLanguage.TextSize = new Size(124, 13);
        // 
        // lciOSCharset
        // 
        resources.ApplyResources(this.lciOSCharset, "lciOSCharset");
        this.lciOSCharset.Control = this.teOSCharset;
        this.lciOSCharset.ImageOptions.ImageKey = resources.GetString("lciOSCharset.ImageOptions.ImageKey");
        this.lciOSCharset.Location = new Point(0, 72);
        this.lciOSCharset.Name = "lciOSCharset";
        this.lciOSCharset.Size = new Size(603, 24);
        this.lciOSCharset.TextSize = new Size(124, 13);
        // 
        // lcgComputer
        // 
        resources.ApplyResources(this.lcgComputer, "lcgComputer");
        this.lcgComputer.BackgroundImageOptions.ImageKey = resources.GetString("lcgComputer.BackgroundImageOptions.ImageKey");
        this.lcgComputer.CaptionImageOptions.ImageKey = resources.GetString("lcgComputer.CaptionImageOptions.ImageKey");
        this.lcgComputer.ContentImageOptions.ImageKey = resources.GetString("lcgComputer.ContentImageOptions.ImageKey");
        this.lcgComputer.ExpandButtonVisible = true;
        this.lcgComputer.Expanded = false;
        this.lcgComputer.Items.AddRange(new BaseLayoutItem[]
        {
            this.lciComputerInfoName,
            this.lciComputerMemory,
            this.lciComputerDisk,
            this.lciComputerSystemUpTime,
            this.lciComputerProcessor
        });
        this.lcgComputer.Location = new Point(0, 398);
        this.lcgComputer.Name = "lcgComputer";
        this.lcgComputer.Size = new Size(363, 30);
        // 
        // lciComputerInfoName
        // 
        resources.ApplyResources(this.lciComputerInfoName, "lciComputerInfoName");
        this.lciComputerInfoName.Control = this.teComputerName;
        this.lciComputerInfoName.ImageOptions.ImageKey = resources.GetString("lciComputerInfoName.ImageOptions.ImageKey");
        this.lciComputerInfoName.Location = new Point(0, 0);
        this.lciComputerInfoName.Name = "lciComputerInfoName";
        this.lciComputerInfoName.Size = new Size(348, 24);
        this.lciComputerInfoName.TextSize = new Size(124, 13);
        // 
        // lciComputerMemory
        // 
        resources.ApplyResources(this.lciComputerMemory, "lciComputerMemory");
        this.lciComputerMemory.Control = this.teComputerMemory;
        this.lciComputerMemory.ImageOptions.ImageKey = resources.GetString("lciComputerMemory.ImageOptions.ImageKey");
        this.lciComputerMemory.Location = new Point(0, 48);
        this.lciComputerMemory.Name = "lciComputerMemory";
        this.lciComputerMemory.Size = new Size(348, 24);
        this.lciComputerMemory.TextSize = new Size(124, 13);
        // 
        // lciComputerDisk
        // 
        resources.ApplyResources(this.lciComputerDisk, "lciComputerDisk");
        this.lciComputerDisk.Control = this.teComputerDisk;
        this.lciComputerDisk.ImageOptions.ImageKey = resources.GetString("lciComputerDisk.ImageOptions.ImageKey");
        this.lciComputerDisk.Location = new Point(0, 72);
        this.lciComputerDisk.Name = "lciComputerDisk";
        this.lciComputerDisk.Size = new Size(348, 24);
        this.lciComputerDisk.TextSize = new Size(124, 13);
        // 
        // lciComputerSystemUpTime
        // 
        resources.ApplyResources(this.lciComputerSystemUpTime, "lciComputerSystemUpTime");
        this.lciComputerSystemUpTime.Control = this.teComputerSystemUpTime;
        this.lciComputerSystemUpTime.ImageOptions.ImageKey = resources.GetString("lciComputerSystemUpTime.ImageOptions.ImageKey");
        this.lciComputerSystemUpTime.Location = new Point(0, 96);
        this.lciComputerSystemUpTime.Name = "lciComputerSystemUpTime";
        this.lciComputerSystemUpTime.Size = new Size(348, 24);
        this.lciComputerSystemUpTime.TextSize = new Size(124, 13);
        // 
        // lciComputerProcessor
        // 
        resources.ApplyResources(this.lciComputerProcessor, "lciComputerProcessor");
        this.lciComputerProcessor.Control = this.teComputerProcessor;
        this.lciComputerProcessor.ImageOptions.ImageKey = resources.GetString("lciComputerProcessor.ImageOptions.ImageKey");
        this.lciComputerProcessor.Location = new Point(0, 24);
        this.lciComputerProcessor.Name = "lciComputerProcessor";
        this.lciComputerProcessor.Size = new Size(348, 24);
        this.lciComputerProcessor.TextSize = new Size(124, 13);
        // 
        // lcgNetwork
        // 
        resources.ApplyResources(this.lcgNetwork, "lcgNetwork");
        this.lcgNetwork.BackgroundImageOptions.ImageKey = resources.GetString("lcgNetwork.BackgroundImageOptions.ImageKey");
        this.lcgNetwork.CaptionImageOptions.ImageKey = resources.GetString("lcgNetwork.CaptionImageOptions.ImageKey");
        this.lcgNetwork.ContentImageOptions.ImageKey = resources.GetString("lcgNetwork.ContentImageOptions.ImageKey");
        this.lcgNetwork.ExpandButtonVisible = true;
        this.lcgNetwork.Expanded = false;
        this.lcgNetwork.Items.AddRange(new BaseLayoutItem[]
        {
            this.tcgNetworkAdapters
        });
        this.lcgNetwork.Location = new Point(0, 458);
        this.lcgNetwork.Name = "lcgNetwork";
        this.lcgNetwork.Size = new Size(363, 243);
        // 
        // tcgNetworkAdapters
        // 
        resources.ApplyResources(this.tcgNetworkAdapters, "tcgNetworkAdapters");
        this.tcgNetworkAdapters.Location = new Point(0, 0);
        this.tcgNetworkAdapters.Name = "tcgNetworkAdapters";
        this.tcgNetworkAdapters.SelectedTabPage = this.lcgAdapter1;
        this.tcgNetworkAdapters.Size = new Size(348, 218);
        this.tcgNetworkAdapters.TabPages.AddRange(new BaseLayoutItem[]
        {
            this.lcgAdapter1
        });
        // 
        // lcgAdapter1
        // 
        resources.ApplyResources(this.lcgAdapter1, "lcgAdapter1");
        this.lcgAdapter1.BackgroundImageOptions.ImageKey = resources.GetString("lcgAdapter1.BackgroundImageOptions.ImageKey");
        this.lcgAdapter1.CaptionImageOptions.ImageKey = resources.GetString("lcgAdapter1.CaptionImageOptions.ImageKey");
        this.lcgAdapter1.ContentImageOptions.ImageKey = resources.GetString("lcgAdapter1.ContentImageOptions.ImageKey");
        this.lcgAdapter1.Items.AddRange(new BaseLayoutItem[]
        {
            this.layoutControlItem1
        });
        this.lcgAdapter1.Location = new Point(0, 0);
        this.lcgAdapter1.Name = "lcgAdapter1";
        this.lcgAdapter1.Size = new Size(324, 171);
        // 
        // layoutControlItem1
        // 
        resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
        this.layoutControlItem1.Control = this.networkAdapterDetails1;
        this.layoutControlItem1.ImageOptions.ImageKey = resources.GetString("layoutControlItem1.ImageOptions.ImageKey");
        this.layoutControlItem1.Location = new Point(0, 0);
        this.layoutControlItem1.Name = "layoutControlItem1";
        this.layoutControlItem1.Size = new Size(324, 171);
        this.layoutControlItem1.TextVisible = false;
        // 
        // lciMessage
        // 
        resources.ApplyResources(this.lciMessage, "lciMessage");
        this.lciMessage.Control = this.teMessage;
        this.lciMessage.ImageOptions.ImageKey = resources.GetString("lciMessage.ImageOptions.ImageKey");
        this.lciMessage.Location = new Point(0, 0);
        this.lciMessage.Name = "lciMessage";
        this.lciMessage.Size = new Size(734, 24);
        this.lciMessage.TextSize = new Size(124, 13);
        // 
        // lciFullMessage
        // 
        resources.ApplyResources(this.lciFullMessage, "lciFullMessage");
        this.lciFullMessage.Control = this.teFullMessage;
        this.lciFullMessage.ImageOptions.ImageKey = resources.GetString("lciFullMessage.ImageOptions.ImageKey");
        this.lciFullMessage.Location = new Point(0, 24);
        this.lciFullMessage.Name = "lciFullMessage";
        this.lciFullMessage.Size = new Size(734, 44);
        this.lciFullMessage.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 20);
        this.lciFullMessage.TextSize = new Size(124, 13);
        // 
        // lcgStackTrace
        // 
        resources.ApplyResources(this.lcgStackTrace, "lcgStackTrace");
        this.lcgStackTrace.BackgroundImageOptions.ImageKey = resources.GetString("lcgStackTrace.BackgroundImageOptions.ImageKey");
        this.lcgStackTrace.CaptionImageOptions.ImageKey = resources.GetString("lcgStackTrace.CaptionImageOptions.ImageKey");
        this.lcgStackTrace.ContentImageOptions.ImageKey = resources.GetString("lcgStackTrace.ContentImageOptions.ImageKey");
        this.lcgStackTrace.Items.AddRange(new BaseLayoutItem[]
        {
            this.lciStackTrace
        });
        this.lcgStackTrace.Location = new Point(373, 68);
        this.lcgStackTrace.Name = "lcgStackTrace";
        this.lcgStackTrace.Size = new Size(361, 633);
        // 
        // lciStackTrace
        // 
        resources.ApplyResources(this.lciStackTrace, "lciStackTrace");
        this.lciStackTrace.Control = this.meStackTrace;
        this.lciStackTrace.ImageOptions.ImageKey = resources.GetString("lciStackTrace.ImageOptions.ImageKey");
        this.lciStackTrace.Location = new Point(0, 0);
        this.lciStackTrace.Name = "lciStackTrace";
        this.lciStackTrace.Size = new Size(337, 588);
        this.lciStackTrace.TextVisible = false;
        // 
        // splitterItem1
        // 
        resources.ApplyResources(this.splitterItem1, "splitterItem1");
        this.splitterItem1.Location = new Point(363, 68);
        this.splitterItem1.Name = "splitterItem1";
        this.splitterItem1.Size = new Size(10, 633);
        // 
        // xucExceptionDetails
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.layoutControl1);
        this.Name = "xucExceptionDetails";
        ((ISupportInitialize)this.layoutControl1).EndInit();
        this.layoutControl1.ResumeLayout(false);
        ((ISupportInitialize)this.meStackTrace.Properties).EndInit();
        ((ISupportInitialize)this.teOSCharset.Properties).EndInit();
        ((ISupportInitialize)this.teOSLanguage.Properties).EndInit();
        ((ISupportInitialize)this.teOSBuild.Properties).EndInit();
        ((ISupportInitialize)this.teOSType.Properties).EndInit();
        ((ISupportInitialize)this.teComputerProcessor.Properties).EndInit();
        ((ISupportInitialize)this.teComputerSystemUpTime.Properties).EndInit();
        ((ISupportInitialize)this.teComputerDisk.Properties).EndInit();
        ((ISupportInitialize)this.teComputerMemory.Properties).EndInit();
        ((ISupportInitialize)this.teComputerName.Properties).EndInit();
        ((ISupportInitialize)this.teFullMessage.Properties).EndInit();
        ((ISupportInitialize)this.teMessage.Properties).EndInit();
        ((ISupportInitialize)this.teExceptionType.Properties).EndInit();
        ((ISupportInitialize)this.teExceptionMethod.Properties).EndInit();
        ((ISupportInitialize)this.teExceptionClass.Properties).EndInit();
        ((ISupportInitialize)this.teExceptionModule.Properties).EndInit();
        ((ISupportInitialize)this.teExceptionDate.Properties).EndInit();
        ((ISupportInitialize)this.teApplicationRunningTime.Properties).EndInit();
        ((ISupportInitialize)this.teApplicationVersionDate.Properties).EndInit();
        ((ISupportInitialize)this.teApplicationVersion.Properties).EndInit();
        ((ISupportInitialize)this.teApplicationName.Properties).EndInit();
        ((ISupportInitialize)this.teApplicationStartDate.Properties).EndInit();
        ((ISupportInitialize)this.Root).EndInit();
        ((ISupportInitialize)this.lcgApplication).EndInit();
        ((ISupportInitialize)this.lciApplicationStartDate).EndInit();
        ((ISupportInitialize)this.lciApplicationName).EndInit();
        ((ISupportInitialize)this.lciApplicationVersion).EndInit();
        ((ISupportInitialize)this.lciApplicationVersionDate).EndInit();
        ((ISupportInitialize)this.lciApplicationRunningTime).EndInit();
        ((ISupportInitialize)this.lcgException).EndInit();
        ((ISupportInitialize)this.lciExceptionDate).EndInit();
        ((ISupportInitialize)this.lciExceptionModule).EndInit();
        ((ISupportInitialize)this.lciExceptionClass).EndInit();
        ((ISupportInitialize)this.lciExceptionMethod).EndInit();
        ((ISupportInitialize)this.lciExceptionType).EndInit();
        ((ISupportInitialize)this.lcgOS).EndInit();
        ((ISupportInitialize)this.lciOSType).EndInit();
        ((ISupportInitialize)this.lciOSBuild).EndInit();
        ((ISupportInitialize)this.lciOSLanguage).EndInit();
        ((ISupportInitialize)this.lciOSCharset).EndInit();
        ((ISupportInitialize)this.lcgComputer).EndInit();
        ((ISupportInitialize)this.lciComputerInfoName).EndInit();
        ((ISupportInitialize)this.lciComputerMemory).EndInit();
        ((ISupportInitialize)this.lciComputerDisk).EndInit();
        ((ISupportInitialize)this.lciComputerSystemUpTime).EndInit();
        ((ISupportInitialize)this.lciComputerProcessor).EndInit();
        ((ISupportInitialize)this.lcgNetwork).EndInit();
        ((ISupportInitialize)this.tcgNetworkAdapters).EndInit();
        ((ISupportInitialize)this.lcgAdapter1).EndInit();
        ((ISupportInitialize)this.layoutControlItem1).EndInit();
        ((ISupportInitialize)this.lciMessage).EndInit();
        ((ISupportInitialize)this.lciFullMessage).EndInit();
        ((ISupportInitialize)this.lcgStackTrace).EndInit();
        ((ISupportInitialize)this.lciStackTrace).EndInit();
        ((ISupportInitialize)this.splitterItem1).EndInit();
        this.ResumeLayout(false);
    }
}
