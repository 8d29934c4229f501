/*
 * Hosts a DevExpress report designer for one entity type. It loads that type's stored report
 * layout or builds a fallback, and sends saving through a custom command handler. The constructor
 * hides the designer commands that would create, open, save-as, preview or rebind reports. It then
 * loads the report by the type's name from the customer's binary store. If no stored content
 * exists, it tries a default-report delegate, and failing that builds a blank report bound to an
 * XPO object source of the type.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;


namespace Framework.Win.Forms;

public partial class frmReportDesigner : DevExpress.XtraEditors.XtraForm
{
    public frmReportDesigner(Type type)
    {
        InitializeComponent();
        Initialize();
        // _type must be assigned before LoadReport, which reads its Name; Initialize only
        // subscribes to the panel event, so it can run first.
        _type = type;
        LoadReport();
    }
    private void Initialize()
    {
        reportDesigner.SetCommandVisibility(DevExpress.XtraReports.UserDesigner.ReportCommand.NewReport, DevExpress.XtraReports.UserDesigner.CommandVisibility.None);
        reportDesigner.SetCommandVisibility(DevExpress.XtraReports.UserDesigner.ReportCommand.OpenFile, DevExpress.XtraReports.UserDesigner.CommandVisibility.None);
        reportDesigner.SetCommandVisibility(DevExpress.XtraReports.UserDesigner.ReportCommand.SaveFileAs, DevExpress.XtraReports.UserDesigner.CommandVisibility.None);
        reportDesigner.SetCommandVisibility(DevExpress.XtraReports.UserDesigner.ReportCommand.LoadReportedFieldsFromDataSource, DevExpress.XtraReports.UserDesigner.CommandVisibility.None);
        reportDesigner.SetCommandVisibility(DevExpress.XtraReports.UserDesigner.ReportCommand.SelectReportDataSource, DevExpress.XtraReports.UserDesigner.CommandVisibility.None);
        reportDesigner.SetCommandVisibility(DevExpress.XtraReports.UserDesigner.ReportCommand.ViewCode, DevExpress.XtraReports.UserDesigner.CommandVisibility.None);
        reportDesigner.SetCommandVisibility(DevExpress.XtraReports.UserDesigner.ReportCommand.NewReportWizard, DevExpress.XtraReports.UserDesigner.CommandVisibility.None);
        reportDesigner.SetCommandVisibility(DevExpress.XtraReports.UserDesigner.ReportCommand.PreviewReport, DevExpress.XtraReports.UserDesigner.CommandVisibility.None);

        reportDesigner.DesignPanelLoaded += ReportDesigner_DesignPanelLoaded;
    }

    private void ReportDesigner_DesignPanelLoaded(object sender, DevExpress.XtraReports.UserDesigner.DesignerLoadedEventArgs e)
    {
        var panel = (DevExpress.XtraReports.UserDesigner.XRDesignPanel)sender;
        // The handler captures _binary as LoadReport left it, which may be null when no stored
        // report existed.
        panel.AddCommandHandler(new SaveCommandHandler(panel, _binary, _type));
    }

    private void LoadReport()
    {
        _binary = GlobalVariables.Customer.GetBinary(Framework.Enums.BinaryContentType.Report, _type.Name);
        // A missing record and a record without content are treated alike and fall through to the
        // defaults.
        if (_binary == null || _binary?.Content == null)
        {
            // DefaultReport is optional; when it is unset or returns null, a blank report is built
            // below.
            _report = GlobalVariablesWin.DefaultReport?.Invoke(_type);
            if (_report == null)
            {
                var source = new DevExpress.Xpo.XPObjectSource
                {
                    Name = _type.GetCaption()
                };
                source.SetEntityType(_type);
                _report = new XtraReport
                {
                    DataSource = source
                };
            }
        }
        else
            _report = DevExpress.XtraReports.UI.XtraReport.FromStream(new System.IO.MemoryStream(_binary.Content), true);

        reportDesigner.OpenReport(_report);

    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
