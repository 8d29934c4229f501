using DevExpress.XtraWaitForm;

namespace Framework.Win.Forms
{
    /// <summary>
    /// The wait form shown by Functions.ShowWaitForm, captioned with the running job's title.
    /// </summary>
    public class frmWait : WaitForm
    {
    }
}
