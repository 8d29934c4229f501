using Framework.XPO;

namespace Framework.Win.Controls.Base
{
    /// <summary>
    /// A control that lets the user pick one record; frmSelect hosts it and its Select button calls
    /// SelectRow.
    /// </summary>
    public class SelectUserControl : BaseUserControl
    {
        public BaseDBItem SelectedObject { get; protected set; }

        /// <summary>
        /// Takes the current record as the choice and closes the hosting form with OK.
        /// </summary>
        public virtual void SelectRow()
        {
            SelectedObject = CurrentObject();
            if (SelectedObject is not null && FindForm() is Form form)
            {
                form.DialogResult = DialogResult.OK;
                form.Close();
            }
        }

        protected virtual BaseDBItem CurrentObject() => null;
    }
}
