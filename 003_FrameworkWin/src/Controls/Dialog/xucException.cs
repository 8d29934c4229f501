/*
 * Records and shows an exception in a dialog. The constructor turns the exception into an
 * ExceptionLogItem, saves it to the database as an AppLog in a new session, then shows only the
 * exception message. The hyperlink handler reuses that stored log item to open a details dialog.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework.Attributes;
using Framework.Entities.AppLogs;
using Framework.Entities.ExceptionHandling;
using Framework.Win.Controls.Base;
using Framework.Win.Forms;
using Framework.Win.Objects;
using Framework.XPO;
using System;
using System.Windows.Forms;

namespace Framework.Win.Controls.Dialog {
    [ClassSettings(false, "SvgImages/Icon Builder/Security_WarningCircled2.svg")]
    [HelpPage("errors")]
    public partial class xucException : DialogUserControl {
        private ExceptionLogItem _logItem;
        public xucException(Exception exception) {
            InitializeComponent();

            _logItem = new ExceptionLogItem();
            _logItem.FillData(exception);

            DBItemSession session = XPOHelper.CreateSession();
            AppLog appLog = new AppLog(session);
            // With no customer user set, the user id passed is null.
            appLog.FillFromExceptionLogItem(_logItem, GlobalVariables.CustomerUser?.UserRowId);
            appLog.Save();
            session.CommitChanges();

            lcException.Text = exception.Message;
        }
        private void hllcMore_HyperlinkClick(object sender, HyperlinkClickEventArgs e) {
            // Details come from the log item, not the exception.
            new frmDialog(new xucExceptionDetails(_logItem)).ShowDialog(this);
        }
    }
}
