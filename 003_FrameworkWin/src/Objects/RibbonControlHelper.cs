/*
 * Two extension methods that configure the chrome of a DevExpress RibbonControl. Init shows page
 * headers only when there are several pages, hides the application button and the quick access
 * toolbar, and uses the Office 2019 style. InitializeRibbon always shows page headers, keeps them
 * out of the form caption and hides the display-options, expand/collapse, more-commands and
 * customize buttons.
 */
using DevExpress.XtraBars.Ribbon;

namespace Framework.Win.Objects {
	public static class RibbonControlHelper {
		public static void Init(this RibbonControl ribbon) {
			ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.ShowOnMultiplePages;
			ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
			ribbon.ToolbarLocation = RibbonQuickAccessToolbarLocation.Hidden;
			ribbon.RibbonStyle = RibbonControlStyle.Office2019;
		}

		public static void InitializeRibbon(this RibbonControl ribbonControl) {
			ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
			ribbonControl.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
			ribbonControl.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
			ribbonControl.ShowMoreCommandsButton = DevExpress.Utils.DefaultBoolean.False;
			ribbonControl.ShowPageHeadersInFormCaption = DevExpress.Utils.DefaultBoolean.False;
			// Both methods set ShowPageHeadersMode, so whichever runs last decides it.
			ribbonControl.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
			ribbonControl.ShowQatLocationSelector = false;
			ribbonControl.ShowToolbarCustomizeItem = false;
			ribbonControl.Toolbar.ShowCustomizeItem = false;
			ribbonControl.ToolbarLocation = RibbonQuickAccessToolbarLocation.Hidden;
		}
	}
}
