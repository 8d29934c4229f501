/*
 * Adds extension-method forms of existing static helpers. Each one forwards its receiver unchanged
 * to Functions or ImageFunctions, so null input and errors behave exactly as in the helper it
 * calls.
 */
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using Framework.Functions;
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

    public static Color ContrastColor(this Color color) => ImageFunctions.ContrastColor(color);

    /// <summary>
    /// The receiver string is the url passed to ImageFunctions.GetDevExpressSVGImage.
    /// </summary>
    public static SvgImage GetDevExpressSVGImage(this string url) => ImageFunctions.GetDevExpressSVGImage(url);
}
