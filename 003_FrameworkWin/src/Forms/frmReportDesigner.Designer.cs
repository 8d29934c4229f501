using DevExpress.XtraReports.UI;
using Framework.Entities.Binaries;

namespace Framework.Win.Forms;

partial class frmReportDesigner
{
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraReports.UserDesigner.XRDesignMdiController reportDesigner;
    private Type _type;
    private Binary _binary;
    private XtraReport _report;

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        reportDesigner = new DevExpress.XtraReports.UserDesigner.XRDesignMdiController(components);
        reportDesigner.Form = this;
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1200, 800);
        Name = "frmReportDesigner";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Report";
    }
}
