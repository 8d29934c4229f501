using System.IO;
using DevExpress.Xpo;
using Framework;
using Framework.XPO;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelsaTor.Core.Tests;

/// <summary>
/// Each test class opens its own club database on the SQLite store, as the program opens one (XPOHelper.InitializeDataLayer),
/// and collects what the code hands to the error log.
/// </summary>
public abstract class DbTest : IDisposable
{
    protected readonly List<string> Reported = [];
    readonly string _file;

    protected DbTest()
    {
        var connection = $"data source=core-tests;initial catalog=club{Guid.NewGuid():N}";
        _file = DevExpress.Xpo.DB.MSSqlConnectionProvider.DatabaseFile(connection);
        // As XPOHelper.InitializeDataLayer does, with the program's assemblies named (a test host has no entry assembly to start from).
        XPOHelper.SuppressMemberInheritanceCheck();
        var dictionary = new DevExpress.Xpo.Metadata.ReflectionDictionary();
        dictionary.GetDataStoreSchema(typeof(Member).Assembly, typeof(BaseDBItem).Assembly);
        XpoDefault.DataLayer = new ThreadSafeDataLayer(dictionary, XpoDefault.GetConnectionProvider(connection, DevExpress.Xpo.DB.AutoCreateOption.SchemaAlreadyExists));
        XpoDefault.Session = XPOHelper.CreateSession();
        using (var script = new StreamReader(typeof(Member).Assembly.GetManifestResourceStream("MelsaTor.Core.Sql.ClubDatabase.sql")!))
            XpoDefault.Session.ExecuteNonQuery(script.ReadToEnd());
        ErrorLog.Handler = (e, where) => Reported.Add($"{where}: {e.Message}");
    }

    public virtual void Dispose()
    {
        ErrorLog.Handler = null;
        (XpoDefault.DataLayer?.ConnectionProvider as IDisposable)?.Dispose();
        XpoDefault.DataLayer = null;
        foreach (var f in Directory.GetFiles(Path.GetDirectoryName(_file)!, Path.GetFileName(_file) + "*")) File.Delete(f);
    }

    protected static DBItemSession Session() => XPOHelper.CreateSession();

    protected static Member NewMember(Session s, string last, string first, string regCode, DateTime? registered = null)
    {
        var m = new Member(s) { LastName = last, FirstName = first, RegCode = regCode, RegisterDate = registered ?? new DateTime(2020, 1, 1) };
        m.Save();
        return m;
    }

    protected static Installment Debt(Session s, TransactorBase who, decimal amount, DateTime due)
    {
        var i = new Installment(s) { TransactorId = who, Amount = amount, DateDue = due };
        i.Save();
        return i;
    }
}
