/*
 * Creates a throwaway SQL Server database with a unique name and fills it from legacy.sql next to
 * this source file. It then runs LegacyImporter into the test database twice with every step it
 * reports available, checks the members imported, and deletes the throwaway database's files
 * however the test ends.
 */
using System.IO;
using System.Runtime.CompilerServices;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework.BatchOperations;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.LegacyImport;
using Microsoft.Data.SqlClient;
using Xunit;

namespace MelsaTor.Core.Tests;

public class LegacyImportTests : DbTest
{
    /// <summary>
    /// CallerFilePath supplies this source file's path at compile time, so the script is read from
    /// the test's source folder.
    /// </summary>
    static string Script([CallerFilePath] string here = "") => Path.Combine(Path.GetDirectoryName(here)!, "legacy.sql");

    // The import wizard's legacy import: the members of the previous application's database (legacy.sql) become the
    // club's members; a second run finds them again and adds nothing.
    [Fact]
    public void LegacyMembersAreImportedOnce()
    {
        // The GUID in N format, without hyphens, keeps the catalog name unique for every run.
        var source = $"data source=core-tests;initial catalog=legacy{Guid.NewGuid():N}";
        var target = ((MSSqlConnectionProvider)XpoDefault.DataLayer.ConnectionProvider).ConnectionString;
        // Building the provider with AutoCreateOption.DatabaseAndSchema creates the empty
        // database. It is disposed straight away.
        new MSSqlConnectionProvider(source, AutoCreateOption.DatabaseAndSchema).Dispose();
        try
        {
            using (var connection = new SqlConnection(source))
            using (var script = new SqlCommand(File.ReadAllText(Script()), connection))
            {
                connection.Open();
                script.ExecuteNonQuery();
            }
            var steps = LegacyImporter.GetAvailableSteps(source).Where(s => s.IsAvailable).Select(s => s.Step.Name).ToList();
            Assert.Contains("Persons", steps);
            var log = new List<string>();
            // Each run logs through the operation context, so a failing assertion shows every
            // message collected.
            bool Run() => new LegacyImporter(source, target, new LegacyImportOptions { Steps = new(steps) },
                new OperationContext(logUpdate: (message, group) => { log.Add(message.GetMessage()); return Task.CompletedTask; })).Run();

            Assert.True(Run(), string.Join(Environment.NewLine, log));
            // The second run must succeed as well, and the member list below then shows it added
            // nobody.
            Assert.True(Run(), string.Join(Environment.NewLine, log));

            // The source holds two persons. Ordering by RegCode fixes the order checked.
            var members = new XPQuery<Member>(Session()).OrderBy(m => m.RegCode).ToList();
            Assert.Equal(["Παπαδοπούλου", "Γεωργίου"], members.Select(m => m.LastName));
            Assert.Equal(new DateTime(1970, 3, 15), members[0].DateOfBirth);
        }
        finally
        {
            // Removes every file whose name starts with the database file's name.
            var file = MSSqlConnectionProvider.DatabaseFile(source);
            foreach (var f in Directory.GetFiles(Path.GetDirectoryName(file)!, Path.GetFileName(file) + "*")) File.Delete(f);
        }
    }
}
