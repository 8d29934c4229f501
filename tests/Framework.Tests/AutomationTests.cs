using Framework.Automations;
using Framework.BatchOperations;
using Framework.XPO;
using Xunit;

namespace Framework.Tests;

[Collection(nameof(ClubDatabase))]
public class AutomationTests(ClubDatabase database)
{
    // The script step of an automation action: C# compiled and run by the Westwind stand-in, given the record.
    [Fact]
    public async Task ScriptStepRunsOnTheRecord()
    {
        using var session = XPO.XPOHelper.CreateSession();
        var ticket = new Ticket(session) { Title = "γενική συνέλευση" };

        var result = await AutomationHelper.ExecuteCustomScriptAsync("var ticket = (Framework.Tests.Ticket)parameters[0]; ticket.Title = ticket.Title.ToUpper(); return ticket.Title;", null, null, ticket);

        Assert.True(result.Success, result.Message);
        Assert.Equal("γενική συνέλευση".ToUpper(), result.ReturnObject);
        Assert.Equal("γενική συνέλευση".ToUpper(), ticket.Title);
    }

    [Fact]
    public void ScriptWithForbiddenCodeIsRefused()
    {
        var result = AutomationHelper.ExecuteCustomScript("return \"x\".EncryptString();", null, null);

        Assert.False(result.Success);
        Assert.Equal(Localization.Messages.Automation.Automation_ForbiddenCode, result.Message);
    }

    // A grid automation with a script action, run the way the batch-operations dialog runs it: the action's source is the
    // automation's source, the script sets a value and the automation saves its results.
    [Fact]
    public async Task AutomationRunsEndToEndAndSaves()
    {
        var log = new List<string>();
        var automation = new Automation { SourceType = typeof(Ticket), Placement = AutomationPlacement.Grid, SaveResults = true };
        automation.Actions.Add(new AutomationAction { AutomationActionType = AutomationActionType.CustomScript, Script = "var ticket = (Framework.Tests.Ticket)parameters[0]; ticket.Title = \"Εγκρίθηκε\"; return ticket;" });
        int id;
        using (var session = XPOHelper.CreateSession())
        {
            var ticket = new Ticket(session) { Title = "Αίτηση" };
            session.CommitChanges();
            id = ticket.TicketId;
            await automation.Execute([ticket], new OperationContext(logUpdate: (message, group) => { log.Add(message.GetMessage()); return Task.CompletedTask; }));
        }

        Assert.False(automation.Result.IsFailure, string.Join(Environment.NewLine, log));
        using var check = XPOHelper.CreateSession();
        Assert.Equal("Εγκρίθηκε", check.GetObjectByKey<Ticket>(id).Title);
    }

    // An action whose source cannot be found fails the run, and the reason reaches the run's log.
    [Fact]
    public async Task ActionSourceErrorIsLogged()
    {
        var log = new List<string>();
        var automation = new Automation { SourceType = typeof(Ticket), Placement = AutomationPlacement.Grid };
        var missing = Guid.NewGuid();
        var action = new AutomationAction { AutomationActionType = AutomationActionType.CustomScript, Script = "return null;" };
        automation.Actions.Add(action);
        action.Source.SourceType = AutomationInputType.ActionResult;
        action.Source.ActionGuid = missing;
        using var session = XPOHelper.CreateSession();
        await automation.Execute([new Ticket(session)], new OperationContext(logUpdate: (message, group) => { log.Add(message.GetMessage()); return Task.CompletedTask; }));

        Assert.True(automation.Result.IsFailure);
        Assert.Contains(log, line => line.Contains(string.Format(Localization.Messages.Automation.Automation_ReferencedActionNotFound, missing)));
    }
}
