using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using DevExpress.XtraEditors;
using Framework.Win.Localization;

namespace Framework.Win.Forms
{
    /// <summary>
    /// The in-app user guide: one window, reused, showing the page asked for, with back, home and
    /// open-in-browser buttons.
    /// </summary>
    public class frmHelp : XtraForm
    {
        static frmHelp _open;
        // Mono's WebBrowser has no engine and stays blank: there the page is fetched and shown as plain text under its address.
        public static readonly bool Plain = Type.GetType("Mono.Runtime") != null;
        static readonly HttpClient Client = new() { Timeout = TimeSpan.FromSeconds(30) };
        readonly WebBrowser _browser = Plain ? null : new() { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
        readonly TextBox _address = new() { Dock = DockStyle.Top, ReadOnly = true };
        readonly RichTextBox _text = new() { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window, Font = new Font(FontFamily.GenericSansSerif, 11f) };
        readonly Stack<string> _history = new();
        readonly string _home;

        public static void Open(string url, string home, Form owner)
        {
            if (_open is null || _open.IsDisposed)
            {
                _open = new frmHelp(home);
                _open.Show(owner);
            }

            _open.Navigate(url);
            _open.Activate();
        }

        frmHelp(string home)
        {
            _home = home;
            Text = Generic.UserGuide;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(1000, 750);

            SimpleButton back = new() { Text = Generic.Back, Dock = DockStyle.Left, Width = 120 };
            SimpleButton homeButton = new() { Text = Generic.UserGuide, Dock = DockStyle.Left, Width = 160 };
            SimpleButton browser = new() { Text = Generic.OpenInBrowser, Dock = DockStyle.Right, Width = 180 };
            back.Click += (s, e) => GoBack();
            homeButton.Click += (s, e) => Navigate(_home);
            browser.Click += (s, e) => Framework.Functions.GenericFunctions.ShellOpen((Plain ? _address.Text : _browser.Url?.ToString()) ?? _home);

            PanelControl buttons = new() { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
            buttons.Controls.Add(browser);
            buttons.Controls.Add(homeButton);
            buttons.Controls.Add(back);
            if (Plain)
            {
                Controls.Add(_text);
                Controls.Add(_address);
            }
            else
                Controls.Add(_browser);
            Controls.Add(buttons);
        }

        void Navigate(string url)
        {
            if (!Plain)
            {
                _browser.Navigate(url);
                return;
            }

            if (_address.Text.Length > 0)
                _history.Push(_address.Text);
            ShowPage(url);
        }

        void GoBack()
        {
            if (!Plain)
                _browser.GoBack();
            else if (_history.Count > 0)
                ShowPage(_history.Pop());
        }

        async void ShowPage(string url)
        {
            _address.Text = url;
            string text = await PageText(url);

            // A later page asked for while this one was on its way wins.
            if (!IsDisposed && _address.Text == url)
                _text.Text = text;
        }

        // The page's text as the plain view shows it, or the error met fetching it.
        public static async Task<string> PageText(string url)
        {
            try
            {
                // The part after # names a section inside the page; the server is asked for the page alone.
                return PlainText(await Client.GetStringAsync(url.Split('#')[0]));
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }

        // The page's readable text: head, scripts and styles dropped, blocks on their own lines, entities decoded.
        static string PlainText(string html)
        {
            html = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>|<!--.*?-->", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"\s+", " ");
            html = Regex.Replace(html, @"<li\b[^>]*>", "\n• ", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(br|/?(p|div|h[1-6]|ul|ol|tr|table|section|article|pre|blockquote))\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            html = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
            return Regex.Replace(string.Join("\n", html.Split('\n').Select(l => l.Trim())), @"\n{3,}", "\n\n").Trim();
        }
    }
}
