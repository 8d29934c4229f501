/*
 * Reads every SVG key from the image cache once, then refills the list on each change to the
 * search text. The choice is read only when the form closes with OK, and that step sets
 * SelectedImageName and SelectedImage.
 */
using DevExpress.Images;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;

namespace Framework.Win.Forms
{
    /// <summary>
    /// Picks one icon of the SVG image library; the list narrows as a name is typed.
    /// </summary>
    public class frmSvgImagePicker : XtraForm
    {
        readonly TextEdit _search = new() { Dock = DockStyle.Top };
        readonly ListBoxControl _images = new() { Dock = DockStyle.Fill };
        /// <summary>
        /// Keeps only keys ending in .svg in any letter case, sorted by the default string order,
        /// and reads them once per form.
        /// </summary>
        readonly string[] _keys = ImageResourceCache.Default.GetAllResourceKeys().Where(k => k.EndsWith(".svg", StringComparison.OrdinalIgnoreCase)).OrderBy(k => k).ToArray();

        public SvgImage SelectedImage { get; private set; }
        public string SelectedImageName { get; private set; }

        public frmSvgImagePicker()
        {
            Text = "SVG";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 480);

            SimpleButton ok = new() { Text = Framework.Localization.Generic.Ok, Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            AcceptButton = ok;
            Controls.Add(_images);
            Controls.Add(_search);
            Controls.Add(ok);

            _search.EditValueChanged += (s, e) => Fill();
            // Setting DialogResult closes the modal form with OK, the same way the OK button does.
            _images.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };
            FormClosing += (s, e) =>
            {
                // Closing any other way, or with no item selected, leaves both results null.
                if (DialogResult != DialogResult.OK || _images.SelectedItem is not string key)
                    return;

                // Path.GetFileName keeps the text after the last separator, so a key such as
                // a/b/c.svg gives the name c.svg.
                SelectedImageName = Path.GetFileName(key);
                SelectedImage = ImageResourceCache.Default.GetSvgImage(key);
            };
            // The first fill runs with empty search text and so lists every key.
            Fill();
        }

        void Fill()
        {
            string text = _search.Text ?? string.Empty;
            _images.Items.Clear();
            // The match is a case-insensitive substring test. Empty text matches every key because
            // IndexOf of an empty string is 0.
            _images.Items.AddRange(_keys.Where(k => k.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToArray<object>());
        }
    }
}
