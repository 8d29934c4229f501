using DevExpress.XtraLayout;

namespace Framework.Win.Controls.Base
{
    /// <summary>
    /// The layout control of the edit screens.
    /// </summary>
    public class LayoutControlEx : LayoutControl
    {
    }
}
