namespace Framework.Win.Controls.Editor.ScriptEditor;

/// <summary>
/// The script editor's texts, from ScriptEditorMessages.resx.
/// </summary>
internal static class ScriptEditorMessages
{
    private static System.Resources.ResourceManager resourceMan;

    internal static System.Resources.ResourceManager ResourceManager =>
        resourceMan ??= new System.Resources.ResourceManager("Framework.Win.Controls.Editor.ScriptEditor.ScriptEditorMessages", typeof(ScriptEditorMessages).Assembly);

    internal static System.Globalization.CultureInfo Culture { get; set; }

    internal static string Find_Find => ResourceManager.GetString("Find_Find", Culture);
    internal static string Find_FindNext => ResourceManager.GetString("Find_FindNext", Culture);
    internal static string Find_FindPrevious => ResourceManager.GetString("Find_FindPrevious", Culture);
    internal static string Find_MatchCase => ResourceManager.GetString("Find_MatchCase", Culture);
    internal static string Find_NotFound => ResourceManager.GetString("Find_NotFound", Culture);
    internal static string Find_Regex => ResourceManager.GetString("Find_Regex", Culture);
    internal static string Find_Replace => ResourceManager.GetString("Find_Replace", Culture);
    internal static string Find_ReplaceAll => ResourceManager.GetString("Find_ReplaceAll", Culture);
    internal static string Find_ReplaceOne => ResourceManager.GetString("Find_ReplaceOne", Culture);
    internal static string Find_Replaced => ResourceManager.GetString("Find_Replaced", Culture);
    internal static string Find_WholeWord => ResourceManager.GetString("Find_WholeWord", Culture);
    internal static string ObjectBrowser_Hint => ResourceManager.GetString("ObjectBrowser_Hint", Culture);
    internal static string ObjectBrowser_Search => ResourceManager.GetString("ObjectBrowser_Search", Culture);
    internal static string ScriptEditor_Find => ResourceManager.GetString("ScriptEditor_Find", Culture);
    internal static string ScriptEditor_ObjectBrowser => ResourceManager.GetString("ScriptEditor_ObjectBrowser", Culture);
    internal static string Scripting_Code_DevExpress => ResourceManager.GetString("Scripting_Code_DevExpress", Culture);
    internal static string Scripting_Code_Framework => ResourceManager.GetString("Scripting_Code_Framework", Culture);
    internal static string Scripting_Code_Schema => ResourceManager.GetString("Scripting_Code_Schema", Culture);
    internal static string Scripting_Code_Variables => ResourceManager.GetString("Scripting_Code_Variables", Culture);
}
