namespace Framework.Win.Controls.Editor;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using global::Framework.Entities.ExceptionHandling;

public class NetworkAdapterDetails : UserControl
{
    IContainer components = null;
    LayoutControl layoutControl1;
    TextEdit teIPAddress;
    LayoutControlGroup Root;
    LayoutControlItem lciIPAddress;
    TextEdit teDHCP;
    TextEdit teDNS2;
    TextEdit teDNS1;
    TextEdit teGateway;
    TextEdit teSubmask;
    LayoutControlItem lciSubmask;
    LayoutControlItem lciGateway;
    LayoutControlItem lciDNS1;
    LayoutControlItem lciDNS2;
    LayoutControlItem lciDHCP;

    public NetworkAdapterDetails()
    {
    }
    public NetworkAdapterDetails(NetworkInfo adapter)
    {
        this.InitializeComponent();
        this.teIPAddress.Text = adapter.IpAddress;
        this.teSubmask.Text = adapter.Submask;
        this.teGateway.Text = adapter.Gateway;
        this.teDNS1.Text = adapter.DNS1;
        this.teDNS2.Text = adapter.DNS2;
        this.teDHCP.Text = adapter.DHCP;
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(NetworkAdapterDetails));
        this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
        this.teDHCP = new DevExpress.XtraEditors.TextEdit();
        this.teDNS2 = new DevExpress.XtraEditors.TextEdit();
        this.teDNS1 = new DevExpress.XtraEditors.TextEdit();
        this.teGateway = new DevExpress.XtraEditors.TextEdit();
        this.teSubmask = new DevExpress.XtraEditors.TextEdit();
        this.teIPAddress = new DevExpress.XtraEditors.TextEdit();
        this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
        this.lciIPAddress = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciSubmask = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciGateway = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciDNS1 = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciDNS2 = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciDHCP = new DevExpress.XtraLayout.LayoutControlItem();

        ((ISupportInitialize)(this.layoutControl1)).BeginInit();
        this.layoutControl1.SuspendLayout();

        ((ISupportInitialize)(this.teDHCP.Properties)).BeginInit();
        ((ISupportInitialize)(this.teDNS2.Properties)).BeginInit();
        ((ISupportInitialize)(this.teDNS1.Properties)).BeginInit();
        ((ISupportInitialize)(this.teGateway.Properties)).BeginInit();
        ((ISupportInitialize)(this.teSubmask.Properties)).BeginInit();
        ((ISupportInitialize)(this.teIPAddress.Properties)).BeginInit();
        ((ISupportInitialize)(this.Root)).BeginInit();
        ((ISupportInitialize)(this.lciIPAddress)).BeginInit();
        ((ISupportInitialize)(this.lciSubmask)).BeginInit();
        ((ISupportInitialize)(this.lciGateway)).BeginInit();
        ((ISupportInitialize)(this.lciDNS1)).BeginInit();
        ((ISupportInitialize)(this.lciDNS2)).BeginInit();
        ((ISupportInitialize)(this.lciDHCP)).BeginInit();

        this.SuspendLayout();

        resources.ApplyResources(this.layoutControl1, "layoutControl1");
        this.layoutControl1.Controls.Add(this.teDHCP);
        this.layoutControl1.Controls.Add(this.teDNS2);
        this.layoutControl1.Controls.Add(this.teDNS1);
        this.layoutControl1.Controls.Add(this.teGateway);
        this.layoutControl1.Controls.Add(this.teSubmask);
        this.layoutControl1.Controls.Add(this.teIPAddress);
        this.layoutControl1.Name = "layoutControl1";
        this.layoutControl1.Root = this.Root;

        resources.ApplyResources(this.teDHCP, "teDHCP");
        this.teDHCP.Name = "teDHCP";
        this.teDHCP.StyleController = this.layoutControl1;

        resources.ApplyResources(this.teDNS2, "teDNS2");
        this.teDNS2.Name = "teDNS2";
        this.teDNS2.StyleController = this.layoutControl1;

        resources.ApplyResources(this.teDNS1, "teDNS1");
        this.teDNS1.Name = "teDNS1";
        this.teDNS1.StyleController = this.layoutControl1;

        resources.ApplyResources(this.teGateway, "teGateway");
        this.teGateway.Name = "teGateway";
        this.teGateway.StyleController = this.layoutControl1;

        resources.ApplyResources(this.teSubmask, "teSubmask");
        this.teSubmask.Name = "teSubmask";
        this.teSubmask.StyleController = this.layoutControl1;
        resources.ApplyResources(this.teIPAddress, "teIPAddress");
        this.teIPAddress.Name = "teIPAddress";
        this.teIPAddress.StyleController = this.layoutControl1;

        resources.ApplyResources(this.Root, "Root");
        this.Root.BackgroundImageOptions.ImageKey = resources.GetString("Root.BackgroundImageOptions.ImageKey");
        this.Root.CaptionImageOptions.ImageKey = resources.GetString("Root.CaptionImageOptions.ImageKey");
        this.Root.ContentImageOptions.ImageKey = resources.GetString("Root.ContentImageOptions.ImageKey");
        this.Root.EnableIndentsWithoutBorders = global::DevExpress.Utils.DefaultBoolean.True;
        this.Root.GroupBordersVisible = false;
        this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { this.lciIPAddress, this.lciSubmask, this.lciGateway, this.lciDNS1, this.lciDNS2, this.lciDHCP });
        this.Root.Name = "Root";
        this.Root.Size = new Size(391, 180);
        this.Root.TextVisible = false;

        resources.ApplyResources(this.lciIPAddress, "lciIPAddress");
        this.lciIPAddress.Control = this.teIPAddress;
        this.lciIPAddress.ImageOptions.ImageKey = resources.GetString("lciIPAddress.ImageOptions.ImageKey");
        this.lciIPAddress.Location = new Point(0, 0);
        this.lciIPAddress.Name = "lciIPAddress";
        this.lciIPAddress.Size = new Size(371, 24);
        this.lciIPAddress.TextSize = new Size(67, 13);

        resources.ApplyResources(this.lciSubmask, "lciSubmask");
        this.lciSubmask.Control = this.teSubmask;
        this.lciSubmask.ImageOptions.ImageKey = resources.GetString("lciSubmask.ImageOptions.ImageKey");
        this.lciSubmask.Location = new Point(0, 24);
        this.lciSubmask.Name = "lciSubmask";
        this.lciSubmask.Size = new Size(371, 24);
        this.lciSubmask.TextSize = new Size(67, 13);

        resources.ApplyResources(this.lciGateway, "lciGateway");
        this.lciGateway.Control = this.teGateway;
        this.lciGateway.ImageOptions.ImageKey = resources.GetString("lciGateway.ImageOptions.ImageKey");
        this.lciGateway.Location = new Point(0, 48);
        this.lciGateway.Name = "lciGateway";
        this.lciGateway.Size = new Size(371, 24);
        this.lciGateway.TextSize = new Size(67, 13);
        resources.ApplyResources(this.lciDNS1, "lciDNS1");

        this.lciDNS1.Control = this.teDNS1;
        this.lciDNS1.ImageOptions.ImageKey = resources.GetString("lciDNS1.ImageOptions.ImageKey");
        this.lciDNS1.Location = new Point(0, 72);
        this.lciDNS1.Name = "lciDNS1";
        this.lciDNS1.Size = new Size(371, 24);
        this.lciDNS1.TextSize = new Size(67, 13);

        resources.ApplyResources(this.lciDNS2, "lciDNS2");
        this.lciDNS2.Control = this.teDNS2;
        this.lciDNS2.ImageOptions.ImageKey = resources.GetString("lciDNS2.ImageOptions.ImageKey");
        this.lciDNS2.Location = new Point(0, 96);
        this.lciDNS2.Name = "lciDNS2";
        this.lciDNS2.Size = new Size(371, 24);
        this.lciDNS2.TextSize = new Size(67, 13);

        resources.ApplyResources(this.lciDHCP, "lciDHCP");
        this.lciDHCP.Control = this.teDHCP;
        this.lciDHCP.ImageOptions.ImageKey = resources.GetString("lciDHCP.ImageOptions.ImageKey");
        this.lciDHCP.Location = new Point(0, 120);
        this.lciDHCP.Name = "lciDHCP";
        this.lciDHCP.Size = new Size(371, 40);
        this.lciDHCP.TextSize = new Size(67, 13);

        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.layoutControl1);
        this.Name = "NetworkAdapterDetails";

        ((ISupportInitialize)(this.layoutControl1)).EndInit();
        this.layoutControl1.ResumeLayout(false);
        ((ISupportInitialize)(this.teDHCP.Properties)).EndInit();
        ((ISupportInitialize)(this.teDNS2.Properties)).EndInit();
        ((ISupportInitialize)(this.teDNS1.Properties)).EndInit();
        ((ISupportInitialize)(this.teGateway.Properties)).EndInit();
        ((ISupportInitialize)(this.teSubmask.Properties)).EndInit();
        ((ISupportInitialize)(this.teIPAddress.Properties)).EndInit();
        ((ISupportInitialize)(this.Root)).EndInit();
        ((ISupportInitialize)(this.lciIPAddress)).EndInit();
        ((ISupportInitialize)(this.lciSubmask)).EndInit();
        ((ISupportInitialize)(this.lciGateway)).EndInit();
        ((ISupportInitialize)(this.lciDNS1)).EndInit();
        ((ISupportInitialize)(this.lciDNS2)).EndInit();
        ((ISupportInitialize)(this.lciDHCP)).EndInit();

        this.ResumeLayout(false);
    }
}
