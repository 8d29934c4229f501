/*
 * Outcome of one script run. A run counts as succeeded only when both ErrorMessage and Exception
 * are null.
 */
#region Imports

using System;
using System.Security;

#endregion

namespace Framework.Win.Controls.Editor.ScriptEditor {
public sealed class ScriptRunResult {
    public object Result { get; set; }
    public string ErrorMessage { get; set; }
    public Exception Exception { get; set; }
    /// <summary>
    /// Starts empty rather than null, so callers can append or display it without a check.
    /// </summary>
    public string ConsoleOutput { get; set; } = string.Empty;
    public TimeSpan Elapsed { get; set; }
    public bool Succeeded => ErrorMessage == null && Exception == null;
}
}
