using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Framework.WebApi.Client;

namespace Framework.Win.Forms;

/// <summary>
/// The DNS records a mail domain needs before it is active, each with whether it is verified; Validate
/// asks the service to check them again.
/// </summary>
public class frmDomainDNS : XtraForm
{
    readonly GridControl _grid = new() { Dock = DockStyle.Fill };

    public frmDomainDNS(EmailDomain domain)
    {
        Text = $"{Localization.Generic.DNSRecordsFor} {domain.Name}";
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(760, 260);
        _grid.DataSource = domain.Records;

        SimpleButton validate = new() { Text = Framework.Localization.Generic.Validate, Dock = DockStyle.Right, Width = 120 };
        validate.Click += (s, e) =>
        {
            try
            {
                _grid.DataSource = WebApiClient.Required.VerifyDomain(domain.Name).Records;
            }
            catch (Exception ex) when (Framework.External.ServiceErrors.IsServiceFailure(ex))
            {
                XtraMessageBox.Show(this, Framework.External.ServiceErrors.Describe(ex), Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        };
        PanelControl buttons = new() { Dock = DockStyle.Bottom, Height = 36, Padding = new Padding(6) };
        buttons.Controls.Add(validate);
        Controls.Add(_grid);
        Controls.Add(buttons);
    }
}
