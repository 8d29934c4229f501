using DevExpress.Xpo;
using Framework.Entities.Customers;
using Framework.Entities.Transactors;
using Framework.Entities.Users;
using Framework.Functions;
using Framework.Objects;
using Framework.XPO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Framework.Tests;

/// <summary>
/// A club database of its own for the test run, opened the way the login screen opens it: XPOHelper.InitializeDataLayer on the
/// connection string of the database settings; on the SQL Server stand-in that makes the tables from the persistent classes.
/// </summary>
public sealed class ClubDatabase : IDisposable
{
    public const string Password = "Μυστικό-123";
    public readonly string Catalog = "FrameworkTests_" + Guid.NewGuid().ToString("N");

    public static void Main() { }

    public ClubDatabase()
    {
        // The program's entry assembly is MelsaTor.exe; here the test assembly takes that place (it runs its empty Main).
        if (System.Reflection.Assembly.GetEntryAssembly() == null)
            AppDomain.CurrentDomain.ExecuteAssembly(typeof(ClubDatabase).Assembly.Location);
        var settings = new DatabaseConfigurationCore { DataSource = "localhost", InitialCatalog = Catalog, UserId = "sa", Password = "x" };
        // On an empty catalog the safe-mode start makes the tables; the normal start then also reads the custom entities.
        XPOHelper.InitializeDataLayer(settings.ConnectionString, true);
        XPOHelper.InitializeDataLayer(settings.ConnectionString, false);
        using var session = XPOHelper.CreateSession();
        var role = new UserRole(session) { Name = "Διαχειριστές", Enabled = true };
        var employee = new TransactorCore(session) { Email = "employee@club.local" };
        AddUser(session, "admin@club.local", employee, role, enabled: true);
        AddUser(session, "disabled@club.local", employee, role, enabled: false);
        AddUser(session, "nobody@club.local", null, null, enabled: false);
        session.CommitChanges();
    }

    static void AddUser(Session session, string email, TransactorCore transactor, UserRole role, bool enabled)
    {
        var user = new User(session) { Email = email, Password = Password.EncryptString() };
        if (transactor != null)
            new CustomerUser(session) { UserId = user, TransactorId = transactor, UserRoleId = role, Enabled = enabled };
    }

    public void Dispose()
    {
        GlobalVariables.CustomerUser = null;
        XpoDefault.Session = null;
        XpoDefault.DataLayer = null;
        GC.Collect();
        GC.WaitForPendingFinalizers();
        foreach (var file in Directory.GetFiles(Path.GetFullPath(Path.Combine("SqlStandIn", "localhost")), Catalog + ".sqlite*"))
            try { File.Delete(file); } catch (IOException) { }
    }
}

[CollectionDefinition(nameof(ClubDatabase))]
public sealed class ClubDatabaseCollection : ICollectionFixture<ClubDatabase> { }
