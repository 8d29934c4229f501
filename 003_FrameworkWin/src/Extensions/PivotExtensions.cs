/*
 * Gives pivot grids the same layout-to-string round trip as the other layout helpers. Saving
 * writes to a memory stream, rewinds it and reads it back as text. Restoring encodes the text as
 * UTF-8 and loads it from a new stream.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPivotGrid;

namespace Framework.Win.Extensions;

public static class PivotExtensions
{
    public static void Setup(this PivotGridControl pivot, Type objectType, DevExpress.Xpo.UnitOfWork session, string rootPath, bool restoreLayout = true, bool createColumns = true)
    {
    }

    public static string SaveLayoutToXmlString(this PivotGridControl pivot)
    {
        string result = "";
        var ms = new System.IO.MemoryStream();
        pivot.SaveLayoutToStream(ms);
        ms.Seek(0, System.IO.SeekOrigin.Begin);
        using (var reader = new System.IO.StreamReader(ms))
        {
            result = reader.ReadToEnd();
        }
        return result;
    }

    public static void RestoreLayoutFromXmlString(this PivotGridControl pivot, string layoutXml)
    {
        // A null or empty string skips the restore and keeps the current layout.
        if (string.IsNullOrEmpty(layoutXml))
        {
            return;
        }

        using var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layoutXml));
        pivot.RestoreLayoutFromStream(ms);
    }
}
