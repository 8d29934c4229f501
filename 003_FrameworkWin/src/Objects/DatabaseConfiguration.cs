/*
 * Extends the core database configuration with a once-a-day backup of the configured catalog.
 * Backup skips the run when a zip from today already exists; otherwise it queues a batch operation
 * that runs DoBackup on a worker thread and reports the outcome. DoBackup exports a bacpac,
 * compresses it to a zip, deletes the bacpac and prunes old archives in
 * SettingsPath\Backups\<catalog>.
 */
using Framework.BatchOperations;
using Framework.Exceptions;
using Framework.External;
using Framework.Objects;
using Microsoft.SqlServer.Dac;
using Microsoft.SqlServer.Dac.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using static Framework.Win.Localization.Generic;

namespace Framework.Win.Objects
{
    public class DatabaseConfiguration : DatabaseConfigurationCore
    {
        private const int BACKUP_RETENTION_DAYS = 20;

        public DatabaseConfiguration() : base()
        {
        }

        public DatabaseConfiguration(string filename) : base(filename)
        {
        }

        public void Backup()
        {
            string backupPath = GlobalVariables.SettingsPath + "\\Backups";
            // Any zip from today counts, so once a day's archive exists, further calls that day do
            // nothing.
            if (BackupExists(backupPath + "\\" + InitialCatalog))
            {
                return;
            }

            // Runs inside the batch operations tab; the export goes through Task.Run so the
            // awaited work stays off the calling thread.
            MethodExecutionDelegate userMethodExecution = async (cancellationToken, progressBar, gridLog, userInteraction, pauseToken) =>
            {
                Framework.Objects.DatabaseBackupResult result = await Task.Run(() => DoBackup(backupPath, progressBar, gridLog));
                string message = string.Empty;
                switch (result.Type)
                {
                    case Framework.Enums.DatabaseBackupResultType.None: break;
                    case Framework.Enums.DatabaseBackupResultType.Failed:
                        {
                            message = DatabaseBackupFailed + ":" + Environment.NewLine + result.Message;
                            // Failures are also written to the operation log as an error, while
                            // success only produces the notification; None shows nothing.
                            gridLog?.Invoke(new OperationLogMessage(Framework.Enums.NotificationType.Error, message));
                            break;
                        };
                    case Framework.Enums.DatabaseBackupResultType.Success:
                        {
                            message = DatabaseBackupCompleted;
                            break;
                        }
                }
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }

                Functions.ShowNotification(GlobalVariablesWin.MainForm as DevExpress.XtraEditors.XtraForm, Database, message, "SvgImages/Icon Builder/Actions_Database.svg");
            };

            Functions.ShowBatchOperationsTab(DatabaseBackup, userMethodExecution);
        }

        /// <summary>
        /// Returns Success or Failed. An exception in the export, compression or cleanup is caught
        /// and its message is stored in the result instead of propagating.
        /// </summary>
        private Framework.Objects.DatabaseBackupResult DoBackup(string backupPath, ProgressBarUpdateDelegate progressBarUpdate, LogUpdateDelegate logUpdate)
        {
            Framework.Objects.DatabaseBackupResult result = new();

            backupPath = backupPath + "\\" + InitialCatalog;
            if (!Directory.Exists(backupPath))
            {
                Directory.CreateDirectory(backupPath);
            }

            DateTime dt = DateTime.Now;
            // Builds yyyyMMdd_HHmm.bacpac from local time, so a run at 14:05 ends in _1405.bacpac.
            // This is the pattern DeleteOldBackups parses and the day prefix BackupExists matches,
            // and two runs in the same minute produce the same name.
            string bacpacFileName = dt.Year.ToString();
            bacpacFileName += dt.Month.ToString().PadLeft(2, '0');
            bacpacFileName += dt.Day.ToString().PadLeft(2, '0');
            bacpacFileName += "_" + dt.ToString("HHmm");
            bacpacFileName += ".bacpac";
            string bacpacPath = backupPath + "\\" + bacpacFileName;

            string zipPath = Path.ChangeExtension(bacpacPath, ".zip");

            bool zipCreated = false;
            try
            {
                DacServices dacServices = new(ConnectionStringSql);
                // Server messages are forwarded to the operation log, except per-object lines that
                // start with "Processing " and end with " done.".
                dacServices.Message += (_, e) =>
                {
                    if (!(e.Message.Message.StartsWith("Processing ") && e.Message.Message.EndsWith(" done.")))
                    {
                        OperationLogMessage logMessage = new(e.Message);
                        logUpdate?.Invoke(logMessage);
                    }
                };

                dacServices.ExportBacpac(bacpacPath, InitialCatalog);

                // Passes level 9 and the customer GUID of the configuration held in
                // GlobalVariablesWin.
                SharpZipLibHelper.CompressFile(bacpacPath, zipPath, 9, GlobalVariablesWin.DatabaseConfiguration.CustomerGuid.ToString());
                // This is set before the bacpac is deleted, so if a later step throws, the
                // finished zip is kept while the result still reports Failed.
                zipCreated = true;

                File.Delete(bacpacPath);
                DeleteOldBackups(backupPath);

                result.Type = Framework.Enums.DatabaseBackupResultType.Success;
            }
            catch (Exception ex)
            {
                result.Type = Framework.Enums.DatabaseBackupResultType.Failed;
                result.Message = ex.Message;
                // Partial files are removed through TryDeleteFile, so a cleanup error is logged
                // rather than replacing the original failure message.
                TryDeleteFile(bacpacPath);
                if (!zipCreated)
                {
                    TryDeleteFile(zipPath);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when any .zip in the folder starts with today's yyyyMMdd. A missing folder
        /// is created and counts as no backup.
        /// </summary>
        private static bool BackupExists(string backupPath)
        {
            DateTime dt = DateTime.Now;
            string filename = dt.Year.ToString();
            filename += dt.Month.ToString().PadLeft(2, '0');
            filename += dt.Day.ToString().PadLeft(2, '0');

            if (!Directory.Exists(backupPath))
            {
                Directory.CreateDirectory(backupPath);
                return false;
            }

            string[] files = Directory.GetFiles(backupPath, "*.zip");
            string fileBak = files.FirstOrDefault(f => Path.GetFileName(f).StartsWith(filename));
            return fileBak != null;
        }

        /// <summary>
        /// Deletion goes by age: archives older than BACKUP_RETENTION_DAYS (20) days are
        /// removed whatever their count. Names that don't match yyyyMMdd_HHmm are left alone.
        /// </summary>
        private static void DeleteOldBackups(string backupPath)
        {
            List<string> files = Directory.GetFiles(backupPath).ToList();
            files.ForEach(file =>
            {
                DateTime dt;
                // The parse uses the name without its extension, so leftover .bacpac files with
                // that pattern are pruned along with the .zip archives.
                bool validDate = DateTime.TryParseExact(Path.GetFileNameWithoutExtension(file), "yyyyMMdd_HHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
                if (!validDate)
                {
                    return;
                }

                // The comparison is strict and in fractional days: an archive 20.5 days old is
                // removed, and one exactly 20 days old is kept.
                if ((DateTime.Now - dt).TotalDays > BACKUP_RETENTION_DAYS)
                {
                    TryDeleteFile(file);
                }
            });
        }

        /// <summary>
        /// A deletion failure is reported to ErrorLog instead of propagating to the caller.
        /// </summary>
        private static void TryDeleteFile(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Report(ex, nameof(DatabaseConfiguration), nameof(TryDeleteFile));
            }
        }

    }
}
