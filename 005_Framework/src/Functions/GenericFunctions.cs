/*
 * Static helpers for the host application: writing stored external-library binaries to the temp
 * folder, packing an age into years and months, locating MSBuild, deploying a dacpac to SQL Server
 * and fetching the first customer record. The MSBuild lookup runs in two stages. GetMSBuildPath
 * first asks GetVisualStudioInstallPath for the newest Visual Studio install found through the
 * Setup Configuration COM API, and runs vswhere only when that yields no MSBuild.exe.
 * GetExternalLibraries, and GetCustomer when no session is passed, open their own XPO session
 * through XPOHelper.
 */
using Framework.Entities.Binaries;
using Framework.Entities.Customers;
using Framework.Enums;
using Framework.XPO;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Microsoft.SqlServer.Dac;
using Microsoft.VisualStudio.Setup.Configuration;
using Microsoft.Data.SqlClient;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Binary = Framework.Entities.Binaries.Binary;

namespace Framework.Functions
{
    public static class GenericFunctions
    {
        /// <summary>
        /// Loads every Binary whose ContentType is ExternalLibrary and writes its Content to the
        /// temp folder under its stored Filename, replacing any existing file, then returns the
        /// written paths. Two records with the same Filename add the same path twice, and the later
        /// write wins.
        /// </summary>
        public static List<string> GetExternalLibraries()
        {
            var rtn = new List<string>();
            var session = XPOHelper.CreateSession();
            var criteria = CriteriaOperator.Parse("ContentType = ? ", BinaryContentType.ExternalLibrary);
            var libraries = new XPCollection<Binary>(session, criteria);
            var temp = Path.GetTempPath();
            libraries.ToList().ForEach(externalLibrary =>
            {
                var filename = Path.Combine(temp, externalLibrary.Filename);
                if (File.Exists(filename))
                    File.Delete(filename);
                File.WriteAllBytes(filename, externalLibrary.Content);
                rtn.Add(filename);
            });
            return rtn;
        }
        /// <summary>
        /// Packs years and full months into one decimal as years + months/100, and returns 0 for a
        /// null birth date. Only year and month are compared, never the day. Example: birth month
        /// 5, target month 3, 24 calendar years apart gives years 23; months 3 - 5 = -2 wraps to
        /// 10, so the result is 23.1, while 23 years and 1 month would give 23.01.
        /// </summary>
        public static decimal CalculateAge(DateTime? dateOfBirth, DateTime? calculateFor = null)
        {
            decimal rtn = 0;
            if (dateOfBirth == null)
                return rtn;

            var birthDate = dateOfBirth.Value;
            var calculateForDate = calculateFor ?? DateTime.Now;

            // Compute full years 
            var years = calculateForDate.Year - birthDate.Year;
            if (calculateForDate.Month < birthDate.Month)
                years--;

            // Advance calculateForDate by the years so we only look at the months afterwards 
            calculateForDate = calculateForDate.AddYears(-years);

            // Compute full months
            var months = calculateForDate.Month - birthDate.Month;
            // A negative difference means the birth month is still ahead in the target year, which
            // the years-- above already counted, so it wraps into 0-11.
            if (months < 0)
                months = 12 + months;

            // 60.25 => 60 years 3 months
            rtn = years + decimal.Divide(months, 100);

            return rtn;
        }
        /// <summary>
        /// Returns the install folder of the highest-versioned Visual Studio instance that has an
        /// MSBuild\Current\Bin folder. Returns null when no instance qualifies or the setup API
        /// can't be used; errors are swallowed, and instances collected before an error are still
        /// ranked.
        /// </summary>
        public static string? GetVisualStudioInstallPath()
        {
            var candidates = new List<(Version version, string path)>();

            try
            {
                var snapshot = new SetupConfiguration();
                var instances = ((ISetupConfiguration2)snapshot).EnumAllInstances();

                int fetched;
                var arr = new ISetupInstance[1];

                do
                {
                    // Instances are fetched one at a time. A fetched count of 0 means the
                    // enumeration is done, and the continue jumps straight to the while check that
                    // ends the loop.
                    instances.Next(1, arr, out fetched);
                    if (fetched <= 0) continue;

                    var instance = (ISetupInstance2)arr[0];
                    var installPath = instance.GetInstallationPath();
                    var versionStr = instance.GetInstallationVersion();

                    if (Version.TryParse(versionStr, out var version) &&
                        Directory.Exists(Path.Combine(installPath, "MSBuild", "Current", "Bin")))
                    {
                        candidates.Add((version, installPath));
                    }
                }
                while (fetched > 0);
            }
            catch (COMException ex) when (ex.HResult == unchecked((int)0x80040154))
            {
                // REGDB_E_CLASSNOTREG — Visual Studio Installer not installed
            }
            catch (Exception)
            {
                // Any other failure — fall through to vswhere fallback
            }

            // With no candidates, FirstOrDefault gives the default tuple, whose path is null.
            return candidates.OrderByDescending(r => r.version).FirstOrDefault().path;
        }
        /// <summary>
        /// Returns a full path to an existing MSBuild.exe, preferring the Visual Studio install
        /// over vswhere, or null when neither finds one.
        /// </summary>
        public static string? GetMSBuildPath()
        {
            var rtn = GetVisualStudioInstallPath();
            if (!string.IsNullOrEmpty(rtn))
            {
                //Prefer the 64-bit worker over the legacy 32-bit one.
                foreach (var path in new[]
                 {
                    Path.Combine(rtn, @"MSBuild\Current\Bin\amd64\MSBuild.exe"),
                    Path.Combine(rtn, @"MSBuild\Current\Bin\MSBuild.exe"),
                })
                {
                    if (File.Exists(path))
                        return path;
                }
            }

            // Fallback: vswhere
            var vswhere = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                @"Microsoft Visual Studio\Installer\vswhere.exe");

            if (!File.Exists(vswhere))
                return null;

            try
            {
                var psi = new ProcessStartInfo
                {
                    FileName = vswhere,
                    // -prerelease picks up previews too
                    Arguments = @"-latest -prerelease -products * -requires Microsoft.Component.MSBuild " +
                                @"-find MSBuild\**\Bin\amd64\MSBuild.exe",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                };

                // Standard output is read to its end before WaitForExit, so the child can't block
                // on a full output pipe.
                using var process = Process.Start(psi)!;
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                // vswhere prints one match per line; the first line naming an existing file wins,
                // and no output gives null.
                return output
                    .Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries)
                    .Select(l => l.Trim())
                    .FirstOrDefault(File.Exists);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Opens a file or a web address with the program the desktop associates with it: shell execute on Windows. Mono's
        /// shell execute (6.x) stops at "Access denied" for a document and "Cannot find the specified file" for a web address
        /// and never asks the desktop's opener, so under Mono the target goes to xdg-open.
        /// </summary>
        public static void ShellOpen(string target) =>
            Process.Start(Type.GetType("Mono.Runtime") == null
                              ? new ProcessStartInfo(target) { UseShellExecute = true }
                              : new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false })?.Dispose();
        public static void DeployDatabase(string connectionString, Stream dacPac)
        {
            var services = new DacServices(connectionString);
            var package = DacPackage.Load(dacPac);

            var connectionBuilder = new SqlConnectionStringBuilder(connectionString);

            // Objects missing from the package are kept, except constraints, DML triggers,
            // extended properties and indexes, which are dropped. Possible data loss and drift
            // don't block the deployment, and no backup is taken. The target database is the
            // connection string's Initial Catalog.
            var options = new DacDeployOptions
            {
                BackupDatabaseBeforeChanges = false,
                BlockOnPossibleDataLoss = false,
                CommandTimeout = 120,
                DropConstraintsNotInSource = true,
                DropDmlTriggersNotInSource = true,
                DropExtendedPropertiesNotInSource = true,
                DropIndexesNotInSource = true,
                DropObjectsNotInSource = false,
                GenerateSmartDefaults = true,
                RegisterDataTierApplication = true,
                VerifyDeployment = true,
                BlockWhenDriftDetected = false,
            };

            services.Deploy(package, connectionBuilder.InitialCatalog, upgradeExisting: true, options);
        }
        /// <summary>
        /// Returns the first Customer the session finds, or null when there is none.
        /// </summary>
        public static Customer? GetCustomer(Session? session = null)
        {
            if (session == null)
                session = XPOHelper.CreateSession();
            return new XPCollection<Customer>(session).FirstOrDefault();
        }
    }
}
