/*
 * Builds the edit form for a portal notice and keeps a status line below it current. The
 * constructor lays out the title, the two dates, the publish and pin checkboxes, a text memo, an
 * insert-only file collection, a status label and a grey hint. The checkbox and file captions are
 * set after Initialize(). The control subscribes to the notice's Changed event, so edits to
 * Published, Date or ShowUntil re-run ShowShown. ShowShown sets the label's text and colour from
 * the notice as of today.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework.Enums;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using System.Windows.Forms;

namespace MelsaTor.Win.Controls.Edit {
    public class xucPortalNotice : EditUserControl {

        private readonly LabelControl _shown;
        private readonly CollectionEditUserControl _files;

        #region Properties

        private PortalNotice Notice {
            get { return LoadedObject as PortalNotice; }
        }

        #endregion

        #region CONSTRUCTORS

        public xucPortalNotice(PortalNotice notice)
            : base(notice) {
            Name = "xucPortalNotice";
            // The form size is scaled by TextScale; for example, a scale of 1.25 gives 950 by 775.
            var l = new CodeLayout(this, new System.Drawing.Size((int)(760f * UserConfiguration.TextScale), (int)(620f * UserConfiguration.TextScale)), "layoutPortalNotice");
            l.Row(("Title", CodeLayout.Text()));
            l.Row(("Date", CodeLayout.Date()),
                  ("ShowUntil", CodeLayout.Date()));
            var check = l.Row(("Published", CodeLayout.Check()),
                              ("Pinned", CodeLayout.Check()));
            // The memo starts at a scaled height of 110 and grows to at most a scaled 200; a width
            // of 0 in MaxSize leaves the width unconstrained.
            l.Fill("Text", CodeLayout.Memo(), (int)(110f * UserConfiguration.TextScale)).MaxSize = new System.Drawing.Size(0, (int)(200f * UserConfiguration.TextScale));
            _files = new CollectionEditUserControl { Name = "ceFiles", Mode = CollectionEditMode.Insert };
            var files = l.Fill("Binaries", _files, (int)(170f * UserConfiguration.TextScale));
            _shown = new LabelControl { Name = "labelShown", AutoSizeMode = LabelAutoSizeMode.Vertical };
            // The item has an empty caption and its text is hidden, so the label spans the row
            // without a caption column.
            var shown = l.Layout.Root.AddItem(string.Empty, _shown);
            shown.Name = "lciShown";
            shown.TextVisible = false;
            var hint = new LabelControl { Name = "labelHint", Text = Generic.PortalNoticeHint, AutoSizeMode = LabelAutoSizeMode.Vertical };
            hint.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            var hintItem = l.Layout.Root.AddItem(string.Empty, hint);
            hintItem.Name = "lciHint";
            hintItem.TextVisible = false;
            Initialize();
            // Row returns its items in argument order, so index 0 is Published and index 1 is
            // Pinned.
            check[0].TextVisible = check[1].TextVisible = true;
            files.Text = Generic.PortalNoticeFiles;
            files.TextLocation = DevExpress.Utils.Locations.Top;
            files.TextVisible = true;
            notice.Changed += Notice_Changed;
            ShowShown();
        }

        /// <summary>
        /// Only these three properties feed the status text, so changes to any other property are
        /// ignored.
        /// </summary>
        private void Notice_Changed(object sender, DevExpress.Xpo.ObjectChangeEventArgs e) {
            if (e.PropertyName == "Published" ||
                e.PropertyName == "Date" ||
                e.PropertyName == "ShowUntil")
                ShowShown();
        }

        #endregion

        #region PRIVATE METHODS

        private void ShowShown() {
            // Returns early when the label is already disposed or LoadedObject is not a
            // PortalNotice, so late Changed events do nothing.
            if (_shown.IsDisposed || Notice is not {} notice) return;
            var today = System.DateTime.Today;
            // The cases are checked in order. For example, a published notice that is not shown
            // today and is dated tomorrow gets PortalNoticeFrom with its date. Only the date part
            // is compared with today.
            _shown.Text = notice.IsShownOn(today)        ? Generic.PortalNoticeShownToday
                        : !notice.Published              ? Generic.PortalNoticeNotPublished
                        : notice.Date.Date > today       ? string.Format(Generic.PortalNoticeFrom, notice.Date)
                        :                                  Generic.PortalNoticeEnded;
            // Information colour marks a notice shown today; every other state uses Warning.
            _shown.Appearance.ForeColor = notice.IsShownOn(today) ? DevExpress.LookAndFeel.DXSkinColors.ForeColors.Information
                                                                  : DevExpress.LookAndFeel.DXSkinColors.ForeColors.Warning;
        }

        #endregion
    }
}
