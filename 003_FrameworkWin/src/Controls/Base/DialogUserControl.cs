namespace Framework.Win.Controls.Base
{
    /// <summary>
    /// A control shown inside frmDialog. The dialog's OK button calls DialogClose, which closes the
    /// dialog; an override that does not call the base keeps the dialog open.
    /// </summary>
    public class DialogUserControl : BaseUserControl
    {
        /// <summary>The layout of the dialog's own controls, which its subclass hands in.</summary>
        public DevExpress.XtraLayout.LayoutControl LayoutControl { get; set; }

        public override void Initialize()
        {
            base.Initialize();
            InitializeLayoutControl();
        }

        protected virtual void InitializeLayoutControl()
        {
        }

        public virtual void DialogClose()
        {
            if (FindForm() is Form form)
            {
                form.DialogResult = DialogResult.OK;
                form.Close();
            }
        }
    }
}
