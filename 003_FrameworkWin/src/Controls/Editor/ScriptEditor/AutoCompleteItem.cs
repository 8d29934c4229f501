/*
 * A plain name and description pair for one autocomplete entry, with both values settable after
 * construction.
 */
#region Imports


#endregion

namespace Framework.Win.Controls.Editor.ScriptEditor {
public class AutoCompleteItem {
    public AutoCompleteItem(string name, string description) {
        Name = name;
        Description = description;
    }
    public string Name { get; set; }
    public string Description { get; set; }
}
}
