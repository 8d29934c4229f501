/*
 * Edits a user's email and shows a note on how that user's password is handled. After a successful
 * save, it registers a new or changed email with a web service, which either sends an invitation
 * or links an existing account. _savedEmail holds the email as last stored: Initialize sets it,
 * and Save compares against it and then updates it. The service is therefore called only when the
 * trimmed email really changed. Validation checks the typed email text directly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraDataLayout;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraLayout;
using Framework.Entities.Users;
using Framework.Validation;
using Framework.Win.Controls.Base;
using Framework.WebApi.Client;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucUser : EditUserControl
    {
        /// <summary>
        /// Trimmed email of the stored user. It is null for a new user, so the first save with an
        /// email always reaches the service.
        /// </summary>
        private string _savedEmail;

        private IContainer components = null;
        private LayoutControlEx layoutControl;
        private LayoutControlGroup Root;
        private DevExpress.XtraEditors.TextEdit teEmail;
        private LayoutControlItem lciEmail;
        private DevExpress.XtraEditors.LabelControl lblPassword;
        private LayoutControlItem lciPassword;
        public xucUser(User user) : base(user)
        {
            InitializeComponent();
            Initialize();
        }

        public override void Initialize()
        {
            base.Initialize();
            var user = LoadedObject as User;
            _savedEmail = user == null || user.IsNew() ? null : user.Email?.Trim();
            // False when there is no user or any step of the global customer user chain is null.
            var isCurrentUser = user != null && Framework.GlobalVariables.CustomerUser?.UserId?.UserId == user.UserId;
            // Three cases: a new user gets the invitation note, the signed-in user is told to use
            // the change-password menu, and anyone else is pointed to password reset at sign-in.
            lblPassword.Text = _savedEmail == null
                ? "Ο χρήστης ορίζει μόνος του τον κωδικό του: με την αποθήκευση στέλνεται " +
                  "πρόσκληση στο email του."
                : isCurrentUser
                ? "Τον κωδικό σας τον αλλάζετε από το μενού χρήστη, με «Αλλαγή κωδικού». " +
                  "Ισχύει σε όλους τους συλλόγους σας."
                : "Ο χρήστης έχει τον ίδιο κωδικό σε όλους τους συλλόγους του και τον αλλάζει μόνος του. " +
                  "Αν τον ξέχασε, πατά «Επαναφορά κωδικού» στην οθόνη σύνδεσης.";
        }

        public override bool Save()
        {
            var user = (User)LoadedObject;
            // A null password becomes an empty string before the base save runs.
            user.Password ??= string.Empty;
            var saved = base.Save();
            var email = user.Email?.Trim();
            if (saved && !string.IsNullOrEmpty(email) &&
                !string.Equals(email, _savedEmail, StringComparison.OrdinalIgnoreCase))
            {
                AddToService(email);
                // Recording the sent email stops a repeated save from sending another invitation.
                _savedEmail = email;
            }
            return saved;
        }

        public override void ValidateEditForm()
        {
            base.ValidateEditForm();
            if (!UserAddress.IsValid(teEmail.Text))
            {
                _errorInfoExtCollection.Add(new ErrorInfoExt(LoadedObject, "Email",
                    "Γράψτε τη διεύθυνση email του χρήστη: εκεί πηγαίνει η πρόσκληση και " +
                    "κάθε κωδικός επιβεβαίωσης.", ErrorType.Default));
            }
        }

        private void AddToService(string email)
        {
            string message;
            MessageBoxIcon icon = MessageBoxIcon.Information;
            try
            {
                // A "linked" status means the address already had an account. Any other status is
                // reported as a sent invitation.
                var result = WebApiClient.Required.AddUser(email);
                message = result.Status == "linked"
                    ? $"Ο χρήστης {email} μπαίνει πλέον και σε αυτόν τον σύλλογο, με τον κωδικό που ήδη έχει."
                    : $"Στάλθηκε πρόσκληση στο {email}. Ο χρήστης ορίζει μόνος του τον κωδικό του, " +
                      $"από την οθόνη σύνδεσης με «Επαναφορά κωδικού» και τον κωδικό επιβεβαίωσης της πρόσκλησης.";
            }
            catch (Exception ex) when (Framework.External.ServiceErrors.IsServiceFailure(ex))
            {
                // Only exceptions that IsServiceFailure accepts land here. Any other exception
                // escapes Save even though the base save already succeeded.
                icon = MessageBoxIcon.Warning;
                message =
                    $"Ο χρήστης αποθηκεύτηκε, αλλά η πρόσκληση δεν στάλθηκε: {Why(ex)}. " +
                    $"Μπορεί να ορίσει κωδικό από την οθόνη σύνδεσης, με «Επαναφορά κωδικού».";
            }
            // The box is owned by the containing form and titled with the plural caption of User.
            DevExpress.XtraEditors.XtraMessageBox.Show(
                FindForm(), message,
                Framework.Extensions.GetCaption(typeof(User), Framework.Enums.CaptionType.Plural),
                MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Turns a service failure into a short clause for the warning. A 502 means the email could
        /// not be sent, any other status such as 404 is quoted as is, and a non-WebApiException is
        /// reported as no connection.
        /// </summary>
        private static string Why(Exception ex)
        {
            if (ex is WebApiException webApiException)
            {
                return webApiException.StatusCode == 502
                    ? "η αποστολή του email απέτυχε"
                    : $"η υπηρεσία απάντησε {webApiException.StatusCode}";
            }
            return "δεν υπάρχει σύνδεση με την υπηρεσία";
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.layoutControl = new Framework.Win.Controls.Base.LayoutControlEx();
            this.lblPassword = new DevExpress.XtraEditors.LabelControl();
            this.teEmail = new DevExpress.XtraEditors.TextEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciEmail = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciPassword = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teEmail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPassword)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl
            // 
            this.layoutControl.Controls.Add(this.lblPassword);
            this.layoutControl.Controls.Add(this.teEmail);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.Root = this.Root;
            this.layoutControl.Size = new System.Drawing.Size(488, 159);
            this.layoutControl.TabIndex = 0;
            this.layoutControl.Text = "layoutControl1";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblPassword.Location = new System.Drawing.Point(12, 36);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(464, 13);
            this.lblPassword.StyleController = this.layoutControl;
            this.lblPassword.TabIndex = 5;
            // 
            // teEmail
            // 
            this.teEmail.Location = new System.Drawing.Point(130, 12);
            this.teEmail.Name = "teEmail";
            this.teEmail.Size = new System.Drawing.Size(346, 20);
            this.teEmail.StyleController = this.layoutControl;
            this.teEmail.TabIndex = 4;
            this.teEmail.Tag = "Email";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciEmail,
            this.lciPassword});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(488, 159);
            this.Root.TextVisible = false;
            // 
            // lciEmail
            // 
            this.lciEmail.Control = this.teEmail;
            this.lciEmail.Location = new System.Drawing.Point(0, 0);
            this.lciEmail.Name = "lciEmail";
            this.lciEmail.Size = new System.Drawing.Size(468, 24);
            this.lciEmail.TextSize = new System.Drawing.Size(106, 13);
            // 
            // lciPassword
            // 
            this.lciPassword.Control = this.lblPassword;
            this.lciPassword.Location = new System.Drawing.Point(0, 24);
            this.lciPassword.Name = "lciPassword";
            this.lciPassword.Size = new System.Drawing.Size(468, 115);
            this.lciPassword.TextVisible = false;
            // 
            // xucUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl);
            this.Name = "xucUser";
            this.Size = new System.Drawing.Size(488, 159);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teEmail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPassword)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
