/*
 * Offers an Init hook for a DockManager that leaves it unchanged.
 */
using DevExpress.XtraBars.Docking;

namespace Framework.Win.Objects
{
    public class DockManagerHelper
    {
        public static void Init(DockManager dockManager)
        {
        }
    }
}
