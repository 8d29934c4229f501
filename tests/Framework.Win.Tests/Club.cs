using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using DevExpress.Xpo;
using Framework.Entities.Customers;
using Framework.Entities.Transactors;
using Framework.Entities.Users;
using Framework.Functions;
using Framework.Win.Objects;
using Framework.XPO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Framework.Win.Tests;

/// <summary>
/// The program as it starts (Functions.InitializeApplication on a settings folder), with a club database of its own on the
/// SQL Server stand-in and a connection file for it in the settings folder, the way the login form finds its databases.
/// </summary>
public sealed class Club : IDisposable
{
    public const string Email = "admin@club.local", Password = "Μυστικό-123", ConnectionFile = "Σύλλογος";
    public readonly string Catalog = "FrameworkWinTests_" + Guid.NewGuid().ToString("N");
    public readonly string Settings = Path.Combine(Path.GetTempPath(), "FrameworkWinTests_" + Guid.NewGuid().ToString("N"));

    public static void Main() { }

    public Club()
    {
        // The program's entry assembly is MelsaTor.exe; here the test assembly takes that place (it runs its empty Main).
        if (System.Reflection.Assembly.GetEntryAssembly() == null)
            AppDomain.CurrentDomain.ExecuteAssembly(typeof(Club).Assembly.Location);
        Directory.CreateDirectory(Settings);
        Ui.Run(() => Functions.InitializeApplication(Settings));
        var database = new DatabaseConfiguration(ConnectionFile + ".dbConfig") { DataSource = "localhost", InitialCatalog = Catalog, UserId = "sa", Password = "x" };
        database.SaveEncrypted();
        GlobalVariablesWin.DatabaseConfiguration = database;
        XPOHelper.InitializeDataLayer(database.ConnectionString, true);
        XPOHelper.InitializeDataLayer(database.ConnectionString, false);
        using var session = XPOHelper.CreateSession();
        var role = new UserRole(session) { Name = "Διαχειριστές", Enabled = true };
        new TransactorCore(session) { Email = "cashier@club.local", Notes = "ταμίας" };
        var user = new User(session) { Email = Email, Password = Password.EncryptString() };
        new CustomerUser(session) { UserId = user, TransactorId = new TransactorCore(session) { Email = "employee@club.local" }, UserRoleId = role, Enabled = true };
        session.CommitChanges();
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
        try { Directory.Delete(Settings, true); } catch (IOException) { }
    }
}

[CollectionDefinition(nameof(Club))]
public sealed class ClubCollection : ICollectionFixture<Club> { }
