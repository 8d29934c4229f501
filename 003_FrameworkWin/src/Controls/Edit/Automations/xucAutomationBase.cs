/*
 * Empty DevExpress user control whose constructor only runs its designer setup.
 */
using DevExpress.XtraEditors;

namespace Framework.Win.Controls.Edit.Automations
{
    public partial class xucAutomationBase : XtraUserControl
    {
        public xucAutomationBase()
        {
            InitializeComponent();
        }
    }
}
