/*
 * Points one or more script editors' SQL connection factory at the application's global connection
 * string, skipping null editors.
 */
using Framework.Win.Controls.Editor.ScriptEditor;
using System.Data.Common;

namespace Framework.Win.Controls.Edit.Automations;

internal static class ScriptEditorConnections
{
    public static void UseCompanyDatabase(params ScriptEditor[] editors)
    {
        foreach (ScriptEditor editor in editors)
        {
            if (editor != null)
            {
                editor.SqlConnectionFactory = CreateCompanyConnection;
            }
        }
    }

    /// <summary>
    /// Each call creates a new, unopened SqlConnection.
    /// </summary>
    static DbConnection CreateCompanyConnection() => new Microsoft.Data.SqlClient.SqlConnection(GlobalVariables.ConnectionString);
}
