/*
 * Starts a local server on a free port and checks that the user guide window shows the requested
 * page, with the section put after # in its address box.
 */
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Framework.Objects;
using Framework.Win.Forms;
using Framework.Win.Helpers;
using Xunit;

namespace Framework.Win.Tests;

/// <summary>The user guide window against the help site's stand-in (stubs/LocalHosts): the page asked for shows, under its address.</summary>
public class HelpTests
{
    [Fact]
    public void GuideShowsThePageAndSectionAskedFor()
    {
        // Binding to port 0 lets the system pick a free port. It is released again so the server
        // can take it; for the topic members and section list the address expected is the server
        // address plus help/members/#list.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var server = new LocalHosts.Server(Path.GetTempPath(), port);
        server.Start();

        Ui.Run(() =>
        {
            UserGuide.Enable(server.Address + "help");
            UserGuide.Show(new HelpTopic("members", "list"));
            var help = Application.OpenForms.OfType<frmHelp>().Single();
            var address = Ui.Field<TextBox>(help, "_address");
            var text = Ui.Field<RichTextBox>(help, "_text");
            Assert.True(Ui.Until(() => text.Text.Contains("Σελίδα: members")), text.Text);
            Assert.Equal(server.Address + "help/members/#list", address.Text);
            help.Close();
        });
    }
}
