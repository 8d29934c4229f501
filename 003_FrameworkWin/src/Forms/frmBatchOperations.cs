using Framework.Win.Controls.Dialog.BatchOperations;

namespace Framework.Win.Forms
{
    /// <summary>
    /// The dialog of a batch operation; an automation running in it can show or hide its pause button.
    /// </summary>
    public class frmBatchOperations : frmDialog
    {
        readonly xucBatchOperations _xuc;

        public frmBatchOperations(xucBatchOperations xuc, string caption = null) : base(xuc, caption)
        {
            _xuc = xuc;
        }

        public bool ShowPauseButton
        {
            get => _xuc.ShowPauseButton;
            set => _xuc.ShowPauseButton = value;
        }
    }
}
