/*
 * Locks down every bar of a DevExpress BarManager: no quick customization, closing or
 * customization, and no drag border; each bar wraps its items over several lines and fills a whole
 * row.
 */
using DevExpress.XtraBars;
using System.Linq;

namespace Framework.Win.Objects
{
    public static class BarManagerHelper
    {
        public static void Init(BarManager barManager)
        {
            barManager.Bars.ToList().ForEach(bar =>
            {
                bar.OptionsBar.AllowQuickCustomization = false;
                bar.OptionsBar.DisableClose = true;
                bar.OptionsBar.DisableCustomization = true;
                bar.OptionsBar.DrawDragBorder = false;
                bar.OptionsBar.MultiLine = true;
                bar.OptionsBar.UseWholeRow = true;
            });
        }
    }
}
