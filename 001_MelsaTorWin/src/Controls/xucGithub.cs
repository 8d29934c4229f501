using Framework.Win.Controls.Base;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls
{
    /// <summary>
    /// "What's new": the release notes page of the release feed, shown as a document of the main form.
    /// </summary>
    public class xucGithub : BaseUserControl
    {
        readonly WebBrowser _browser = new() { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };

        public xucGithub()
        {
            Name = nameof(xucGithub);
            Controls.Add(_browser);
            _browser.Navigate(AppInstallation.ReleasesAddress);
        }
    }
}
