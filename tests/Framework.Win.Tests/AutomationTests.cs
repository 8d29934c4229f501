/*
 * Runs a grid automation, with UI and result saving enabled, on one transactor found by its test
 * e-mail. Its single enabled custom-script action sets the record's notes and returns them.
 * ExecuteAutomation opens the batch window and returns a task, which is polled for up to 60
 * seconds. The test then checks the automation's reported success, rereads the record from a new
 * session to see the saved notes, and closes every batch window from a copied list.
 */
using System.Windows.Forms;
using DevExpress.Xpo;
using Framework.Automations;
using Framework.Entities.Transactors;
using Framework.Win.Forms;
using Framework.Win.Helpers;
using Framework.XPO;
using Xunit;

namespace Framework.Win.Tests;

[Collection(nameof(Club))]
public class AutomationTests(Club club)
{
    // An automation of list rows whose action is a C# script runs in the batch window on the chosen record, sets its
    // value and saves it.
    [Fact]
    public void ScriptAutomationRunsOnTheRowsAndSavesTheValueItSets() => Ui.Run(() =>
    {
        var transactor = new XPQuery<TransactorCore>(XPOHelper.CreateSession()).First(t => t.Email == "employee@club.local");
        var automation = new Automation { Placement = AutomationPlacement.Grid, SourceType = typeof(TransactorCore), EnableUI = true, SaveResults = true };
        _ = new AutomationAction(automation)
        {
            Enabled = true,
            AutomationActionType = AutomationActionType.CustomScript,
            Script = "var t = (Framework.Entities.Transactors.TransactorCore)parameters[0]; t.Notes = \"υπάλληλος\"; return t.Notes;",
        };

        var run = AutomationUIHelper.ExecuteAutomation(automation, [transactor]);

        Assert.True(Ui.Until(() => run.IsCompleted, 60000));
        Assert.True(automation.Result.Success);
        Assert.Equal("υπάλληλος", new XPQuery<TransactorCore>(XPOHelper.CreateSession()).First(t => t.Email == "employee@club.local").Notes);
        foreach (var form in Application.OpenForms.OfType<frmBatchOperations>().ToList()) form.Close();
    });
}
