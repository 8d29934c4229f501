/*
 * Globals object whose members scripts can reach by name. Here that is only parameters, which
 * starts as an empty array rather than null.
 */
#region Imports

using System.Security;

#endregion

namespace Framework.Win.Controls.Editor.ScriptEditor {
public class ScriptGlobals {
    public object[] parameters { get; set; } = [];
}
}
