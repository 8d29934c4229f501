/*
 * Holds the script editor's fixed text: a header of default references and usings, and a set of
 * insertable snippets keyed by localized captions. Both embed the loaded DevExpress version, so
 * the XPO assembly name follows whatever DevExpress build the application runs with.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using Framework;
using DevExpress.XtraEditors.Mask;

#endregion

namespace Framework.Win.Controls.Editor.ScriptEditor {
public static class Entities {
    /// <summary>
    /// Reads the version of the assembly that contains MemoEdit and keeps only major and minor,
    /// joined by a dot. If the assembly name cannot be read, the null-conditional chain leaves only
    /// ".".
    /// </summary>
    public static string DevExpressVersion {
        get {
            var devExpressInfo = System.Reflection.Assembly.GetAssembly(typeof(DevExpress.XtraEditors.MemoEdit))?.GetName();
            return $"{devExpressInfo?.Version?.Major}.{devExpressInfo?.Version?.Minor}";
        }
    }

    /// <summary>
    /// Recomputed on every read. Lines end with a fixed CRLF, whereas CodeSnippets uses
    /// Environment.NewLine.
    /// </summary>
    public static string DefaultReferences =>
        $"#r DevExpress.Xpo.v{DevExpressVersion}.dll\r\n" +
        $"#r Framework.dll\r\n" +
        $"#r MelsaTor.Core.dll\r\n" +
        $"\r\n" +
        $"using System;\r\n" +
        $"using DevExpress.Xpo;\r\n" +
        $"using Framework;\r\n" +
        $"\r\n";

    /// <summary>
    /// A new dictionary is built on each access, so changes a caller makes are never seen by later
    /// callers. Each value is a reference plus the usings one caption inserts.
    /// </summary>
    public static Dictionary<string, string> CodeSnippets {
        get {
            return new Dictionary<string, string> {
                { ScriptEditorMessages.Scripting_Code_DevExpress, $"#r DevExpress.Xpo.v{DevExpressVersion}.dll{Environment.NewLine}using DevExpress.Xpo;" },
                { ScriptEditorMessages.Scripting_Code_Framework, $"#r Framework.dll{Environment.NewLine}#r Framework.Win.dll{Environment.NewLine}using Framework;{Environment.NewLine}using Framework.Win;" },
                { ScriptEditorMessages.Scripting_Code_Schema, $"#r MelsaTor.Core.dll{Environment.NewLine}using MelsaTor.Core.Entities;" },
                { ScriptEditorMessages.Scripting_Code_Variables, $"#r Framework.dll{Environment.NewLine}#r System.Collections.dll{Environment.NewLine}using Framework;{Environment.NewLine}using System.Collections.Generic;{Environment.NewLine}using Framework.Automations;" }
            };
        }
    }
}
}
