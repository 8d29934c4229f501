/*
 * A node in a caption-and-text template menu. A node with children counts as a group.
 */
#region Imports

using System.Collections.Generic;

#endregion

namespace Framework.Win.Controls.Editor.ScriptEditor {
public class ScriptTemplateShortcut {
    public string Caption { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
    public bool BeginGroup { get; set; }
    public bool IsGroup => Items.Count > 0;
    /// <summary>
    /// Created with the object and never replaced, so IsGroup can read Count without a null check.
    /// </summary>
    public List<ScriptTemplateShortcut> Items { get; } = new List<ScriptTemplateShortcut>();
}
}
