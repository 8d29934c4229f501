using Framework.Automations;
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
}
