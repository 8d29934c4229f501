using DevExpress.Utils;
using Framework.XPO;

namespace Framework.Win.Extensions;

/// <summary>
/// The extension forms of Framework.Win.Functions' static helpers, as their callers write them.
/// </summary>
public static class FunctionsExtensions
{
    public static IEnumerable<Control> GetAllControls(this Control control) => Functions.GetAllControls(control);

    public static void SaveAppLog(this Exception e) => Functions.SaveAppLog(e);

    public static FlyoutPanel GetFlyoutPanel(this BaseDBItem row) => Functions.GetFlyoutPanel(row);
}
