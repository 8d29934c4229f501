/*
 * Shows a record's id, row guid and audit stamps in read-only editors; assigning LoadedObject
 * stores the item and refreshes them at once. Stamps are filled only for StampedDBItem instances,
 * and for other items their four rows are hidden.
 */
using System.ComponentModel;
using Framework.XPO;

namespace Framework.Win.Controls.Base {
    public partial class RecordInfoUserControl : BaseUserControl {


        /// <summary>
        /// Hidden keeps this runtime value out of designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseDBItem LoadedObject {
            get { return _loadedObject; }
            set {
                _loadedObject = value;
                DisplayData();
            }
        }
        BaseDBItem _loadedObject;

        public RecordInfoUserControl() {
            InitializeComponent();
        }

        void DisplayData() {
            // Until a customer user is set this does nothing, so the editors keep their previous
            // text.
            if (GlobalVariables.CustomerUser == null)
                return;

            BaseDBItem loadedObject = LoadedObject;
            if (loadedObject == null) {
                teRecordId.Text = teGuid.Text = teDateCreated.Text = teUserCreated.Text = teDateLastModified.Text = teUserLastModified.Text = string.Empty;
                return;
            }
            // Unsaved records show the localized new-record caption instead of their id.
            teRecordId.Text = loadedObject.IsNew() ? Framework.Localization.Generic.NewRecord : $"{loadedObject.RecordId}";
            teGuid.Text = $"{loadedObject.RowGuid}";

            if (loadedObject is StampedDBItem stampedInfo) {
                // A missing stamp gives null text; dates render day first with 24-hour time.
                teDateCreated.Text = stampedInfo.DateCreated?.ToString("dd/MM/yyyy HH:mm:ss");
                teUserCreated.Text = stampedInfo.UserCreatedId?.Header;
                teDateLastModified.Text = stampedInfo.DateLastModified?.ToString("dd/MM/yyyy HH:mm:ss");
                teUserLastModified.Text = stampedInfo.UserLastModifiedId?.Header;
                return;
            }

            // Items without audit stamps hide these rows, so the layout closes up around them.
            lciDateCreated.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            lciUserCreated.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            lciDateLastModified.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            lciUserLastModified.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }
    }
}
