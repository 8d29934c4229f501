/*
 * Turns a layout control's layout into a string and back through an in-memory stream; restoring
 * from a null or empty string leaves the layout unchanged.
 */
using DevExpress.XtraLayout;

namespace Framework.Win.Extensions;

public static class LayoutControlExtensions
{
    public static string SaveLayoutToXmlString(this LayoutControl layoutControl)
    {
        string result = "";
        var ms = new System.IO.MemoryStream();
        layoutControl.SaveLayoutToStream(ms);
        // Saving leaves the position at the end; without this rewind ReadToEnd returns an empty
        // string.
        ms.Seek(0, System.IO.SeekOrigin.Begin);
        using (var reader = new System.IO.StreamReader(ms))
        {
            result = reader.ReadToEnd();
        }
        return result;
    }

    public static void RestoreLayoutFromXmlString(this LayoutControl layoutControl, string layoutXml)
    {
        if (string.IsNullOrEmpty(layoutXml))
        {
            return;
        }

        using var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layoutXml));
        layoutControl.RestoreLayoutFromStream(ms);
    }
}
