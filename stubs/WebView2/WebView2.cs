// Stand-in for the WebView2 WinForms control: a preview pane that shows the address it is pointed at (Source)
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties { }

    public class WebView2 : Control, ISupportInitialize
    {
        readonly Label _address = new() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        Uri _source;

        public WebView2() { Controls.Add(_address); }

        public bool AllowExternalDrop { get; set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        public Color DefaultBackgroundColor { get => BackColor; set => BackColor = value; }
        public double ZoomFactor { get; set; } = 1d;
        /// <summary>
        /// Unlike the real WebView2, which navigates there, setting Source only shows the address
        /// in a label.
        /// </summary>
        public Uri Source { get => _source; set { _source = value; _address.Text = value == null ? string.Empty : value.IsFile ? value.LocalPath : value.ToString(); } }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
