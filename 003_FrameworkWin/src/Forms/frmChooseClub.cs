using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Framework.Attributes;
using Framework.WebApi.Client;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace Framework.Win.Forms
{
    // After the password, for an account that reaches more than one of this place's sites: one login is one
    // account everywhere, but the application works on one site at a time, because the site is the
    // database a place keeps its records in and every query is made against that database.
    [HelpPage("login", "clubs")]
    public sealed class frmChooseClub : XtraForm
    {
        private readonly ListBoxControl _clubs = new();

        /// <summary>
        /// Null while nothing is selected; Choose then returns it only if the dialog ended with OK.
        /// </summary>
        public UserClub Chosen => _clubs.SelectedItem as UserClub;

        private frmChooseClub(IReadOnlyList<UserClub> clubs, string preferred)
        {
            Text = "Επιλογή συλλόγου";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            Size = new Size(460, 380);

            var label = new LabelControl
            {
                Text = "Ο λογαριασμός σας έχει πρόσβαση σε περισσότερους από έναν συλλόγους. Σε ποιον θέλετε να συνδεθείτε;",
                AutoSizeMode = LabelAutoSizeMode.Vertical,
            };

            // The places answer in whatever order their databases keep. A list of places is kept in
            // alphabetical order, whatever the case, so it is put in that order here rather than taken as it comes.
            _clubs.DisplayMember = "Name";
            // The sorted list is a new List, which is also what the preferred lookup below casts
            // the data source back to.
            _clubs.DataSource = clubs.OrderBy(c => c.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            _clubs.Appearance.Font = new Font(_clubs.Appearance.Font.FontFamily, 11f);
            _clubs.ItemHeight = 28;
            // A double click on empty space with nothing selected does not close the dialog.
            _clubs.DoubleClick += (_, _) => { if (Chosen != null) DialogResult = DialogResult.OK; };

            var ok = new SimpleButton { Text = "Σύνδεση", DialogResult = DialogResult.OK };
            var cancel = new SimpleButton { Text = "Άκυρο", DialogResult = DialogResult.Cancel };
            AcceptButton = ok;
            CancelButton = cancel;

            var layout = new LayoutControl { Dock = DockStyle.Fill };
            layout.Root.GroupBordersVisible = false;
            layout.Root.AddItem(string.Empty, label).TextVisible = false;
            layout.Root.AddItem(string.Empty, _clubs).TextVisible = false;
            var choose = layout.Root.AddItem(string.Empty, ok);
            var close = layout.Root.AddItem(string.Empty, cancel, choose, DevExpress.XtraLayout.Utils.InsertType.Right);
            foreach (var (item, width) in new[] { (choose, 120), (close, 100) })
            {
                item.TextVisible = false;
                item.SizeConstraintsType = SizeConstraintsType.Custom;
                item.MinSize = item.MaxSize = new(width, 32);
            }
            // The empty space to the left of the two fixed-width buttons pushes them to the right
            // edge.
            layout.Root.AddItem(new EmptySpaceItem(), choose, DevExpress.XtraLayout.Utils.InsertType.Left);
            Controls.Add(layout);

            // The place the record says the user works in is where the list starts, never the top of it.
            var remembered = (_clubs.DataSource as List<UserClub>).FindIndex(c => string.Equals(c.Database, preferred, StringComparison.OrdinalIgnoreCase));
            // With no preferred database, or one not in the list, FindIndex gives -1 and the
            // selection falls back to the first club.
            _clubs.SelectedIndex = Math.Max(0, remembered);

            Shown += (_, _) => _clubs.Focus();
        }

        public static UserClub Choose(IWin32Window owner, IReadOnlyList<UserClub> clubs, string preferred)
        {
            using var dialog = new frmChooseClub(clubs, preferred);
            // Cancel or closing the window gives null, which means no club was chosen.
            return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.Chosen : null;
        }
    }
}
