// Stand-in for the Zoople HTML editor control: the HTML text in a text box, bound through DocumentHTML.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zoople
{
    public class HTMLEditControl : UserControl
    {
        /// <summary>
        /// Unlike the Zoople editor, which edits HTML visually, this shows raw HTML text; the other
        /// properties are only stored.
        /// </summary>
        readonly TextBox _text = new() { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, AcceptsTab = true };

        public HTMLEditControl()
        {
            Controls.Add(_text);
            _text.TextChanged += (s, e) => DocumentHTMLChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DocumentHTMLChanged;

        public string DocumentHTML { get => _text.Text; set => _text.Text = value ?? ""; }
        public bool AcceptsReturn { get => _text.AcceptsReturn; set => _text.AcceptsReturn = value; }
        public string BaseURL { get; set; }
        public bool CleanMSWordHTMLOnPaste { get; set; }
        public string CSSText { get; set; }
        public bool EnableInlineSpelling { get; set; }
        public string FontSizesList { get; set; }
        public string FontsList { get; set; }
        public string HiddenButtons { get; set; }
        public string ImageStorageLocation { get; set; }
        public bool InCodeView { get; set; }
        public int IndentAmount { get; set; }
        public bool IndentsUseBlockuote { get; set; }
        public string LanguageFile { get; set; }
        public string LicenceActivationKey { get; set; }
        public string LicenceKey { get; set; }
        public string LicenceKeyInlineSpelling { get; set; }
        public Size ToolstripImageScalingSize { get; set; }
        public bool UseParagraphAsDefault { get; set; }
    }
}
