using Framework.Automations;
using Framework.SqlParsing.Utils;
using Xunit;

namespace Framework.Tests;

[Collection(nameof(ClubDatabase))]
public class SqlTemplateTests(ClubDatabase database)
{
    // An automation variable's SQL template: the SQL Server dialect turns the user's value into a parameter and the
    // query runs on the club database.
    [Fact]
    public void TemplateWithAParameterCountsTheMatchingRows()
    {
        using (var session = XPO.XPOHelper.CreateSession())
        {
            new Ticket(session) { Title = "Αίτηση μέλους" };
            new Ticket(session) { Title = "Παραίτηση" };
            session.CommitChanges();
        }
        var title = new AutomationVariable { Name = "Title", ValueType = AutomationVariableValueType.String, Value = "Αίτηση μέλους" };

        var count = AutomationHelper.EvaluateSqlQueryResult(null, "SELECT COUNT(*) FROM dbo.tblTestTicket WHERE Title = " + SqlTemplateSyntax.Value("Title"), [title], true);

        Assert.Equal(1, Convert.ToInt32(count));
    }
}
