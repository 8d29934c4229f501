using DevExpress.Mvvm;

namespace Framework.Win.Forms
{
    partial class frmSpreadsheet
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpHome;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgActions;
        private DevExpress.XtraBars.BarButtonItem bbiSelectAndClose;
        private DevExpress.XtraSpreadsheet.SpreadsheetControl spreadsheetControl1;
        private bool _modified;

        public DelegateCommand SelectAndCloseCommand { get; set; }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            bbiSelectAndClose = new DevExpress.XtraBars.BarButtonItem();
            rpHome = new DevExpress.XtraBars.Ribbon.RibbonPage();
            rpgActions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            spreadsheetControl1 = new DevExpress.XtraSpreadsheet.SpreadsheetControl();
            SuspendLayout();

            bbiSelectAndClose.Caption = "Επιλογή και κλείσιμο";
            bbiSelectAndClose.Name = "bbiSelectAndClose";
            ribbonControl.Items.Add(bbiSelectAndClose);
            rpgActions.ItemLinks.Add(bbiSelectAndClose);
            rpgActions.Name = "rpgActions";
            rpHome.Groups.Add(rpgActions);
            rpHome.Name = "rpHome";
            rpHome.Text = "Αρχική";
            ribbonControl.Pages.Add(rpHome);
            ribbonControl.Name = "ribbonControl";

            spreadsheetControl1.Dock = DockStyle.Fill;
            spreadsheetControl1.Name = "spreadsheetControl1";

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1100, 700);
            Controls.Add(spreadsheetControl1);
            Controls.Add(ribbonControl);
            Name = "frmSpreadsheet";
            Ribbon = ribbonControl;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Υπολογιστικό φύλλο";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
