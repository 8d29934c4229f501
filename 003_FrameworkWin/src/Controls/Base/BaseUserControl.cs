using DevExpress.XtraEditors;
using Framework.XPO;

namespace Framework.Win.Controls.Base
{
    /// <summary>
    /// Base of every screen control (lists, editors, dialogs): the loaded record type, the session it
    /// works in, and the permission check made when the screen is initialized.
    /// </summary>
    public class BaseUserControl : XtraUserControl
    {
        private IDBItemSession _session;

        /// <summary>
        /// The control's own session, created on first use. It is not disposed with the control: an edit
        /// window opened from a list edits the list's own row and still saves after the list is closed.
        /// </summary>
        public virtual IDBItemSession Session => _session ??= XPOHelper.CreateSession();

        public virtual Type LoadedObjectType { get; set; }

        /// <summary>
        /// Whether the user's layout of this screen is saved and restored.
        /// </summary>
        public virtual bool PersistLayout => true;

        public virtual void Initialize()
        {
            ValidatePermissions();
        }

        protected virtual void ValidatePermissions()
        {
        }
    }
}
