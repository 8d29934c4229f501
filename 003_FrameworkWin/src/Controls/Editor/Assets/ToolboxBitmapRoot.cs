/*
 * Empty type that DateRangePicker's ToolboxBitmap attribute uses to locate its bitmap resource.
 */
namespace Framework.Win.Controls.Editor.Assets
{
    public class ToolboxBitmapRoot
    {
    }
}
