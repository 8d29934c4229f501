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

/// <summary>
/// Runs the tests' screens on one thread of their own that pumps the window messages, as the program's UI thread does (the
/// synchronization context of the screens' awaits stays bound to the thread that first made it).
/// </summary>
public static class Ui
{
    static readonly System.Collections.Concurrent.BlockingCollection<Action> Queue = [];

    static Ui()
    {
        var thread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            foreach (var action in Queue.GetConsumingEnumerable()) action();
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
    }

    public static void Run(Action body)
    {
        Exception error = null;
        using var done = new ManualResetEventSlim();
        Queue.Add(() =>
        {
            try { body(); } catch (Exception e) { error = e; }
            done.Set();
        });
        done.Wait();
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>Pumps the messages until the condition holds (or the time is up) and says whether it holds.</summary>
    public static bool Until(Func<bool> condition, int milliseconds = 20000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
        while (!condition() && DateTime.UtcNow < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return condition();
    }

    public static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);

    public static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
