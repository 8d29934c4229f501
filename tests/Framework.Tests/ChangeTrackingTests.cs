using Framework.Objects;
using Xunit;

namespace Framework.Tests;

/// <summary>The club settings' change-tracking panel: ChangeTrackingInfo on the SQL Server stand-in.</summary>
[Collection(nameof(ClubDatabase))]
public class ChangeTrackingTests(ClubDatabase database)
{
    // Once tracking is on, saving the panel again with a new retention (the panel saves with every save of the club settings)
    // changes the retention.
    [Fact]
    public void RetentionChangeIsSavedWhileTrackingIsOn()
    {
        GlobalVariables.ConnectionString = new DatabaseConfigurationCore { DataSource = "localhost", InitialCatalog = database.Catalog, UserId = "sa", Password = "x" }.ConnectionStringSql;
        try
        {
            new ChangeTrackingInfo(database.Catalog) { Enabled = true }.Save();
            var info = new ChangeTrackingInfo(database.Catalog);
            Assert.True(info.Enabled);
            info.RetentionDays = 7;
            info.Save();

            Assert.Equal(7, new ChangeTrackingInfo(database.Catalog).RetentionDays);
        }
        finally
        {
            new ChangeTrackingInfo(database.Catalog) { Enabled = false }.Save();
            GlobalVariables.ConnectionString = null;
        }
    }
}
