using DevExpress.XtraBars.Docking;

namespace Framework.Win.Extensions;

/// <summary>
/// Extension methods for DockManager
/// </summary>
public static class DockManagerExtensions
{
    /// <summary>
    /// Saves the dock manager layout to an XML string
    /// </summary>
    /// <param name="dockManager">The DockManager instance</param>
    /// <returns>XML string representation of the layout</returns>
    public static string SaveLayoutToXmlString(this DockManager dockManager)
    {
        string result = "";

        using System.IO.MemoryStream stream = new();
        dockManager.SaveLayoutToStream(stream);
        // Rewind after saving, because the reader starts at the current position and would
        // otherwise read nothing.
        stream.Seek(0, System.IO.SeekOrigin.Begin);

        using System.IO.StreamReader reader = new(stream);
        result = reader.ReadToEnd();

        return result;
    }

    /// <summary>
    /// Restores the dock manager layout from an XML string
    /// </summary>
    /// <param name="dockManager">The DockManager instance</param>
    /// <param name="layoutXml">XML string representation of the layout</param>
    public static void RestoreLayoutFromXmlString(this DockManager dockManager, string layoutXml)
    {
        // A null or empty layout leaves the current arrangement untouched instead of attempting to
        // restore.
        if (string.IsNullOrEmpty(layoutXml)) return;

        using System.IO.MemoryStream stream = new (System.Text.Encoding.UTF8.GetBytes(layoutXml));
        dockManager.RestoreLayoutFromStream(stream);
    }
}
