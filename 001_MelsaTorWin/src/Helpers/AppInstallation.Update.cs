using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Framework;
using MelsaTor.Win.Forms;
using Velopack;
using UpdateText = MelsaTor.Win.Localization.Update;

namespace MelsaTor.Win.Helpers {

    public static partial class AppInstallation {
        /// <summary>
        /// Looks for a newer release, downloads it and applies it with a restart.
        /// </summary>
        /// <returns>True if the application should exit; false when there is no update, the release feed cannot be reached or the download did not finish.</returns>
        static bool Update(UpdateManager manager, string[] args) {
            UpdateInfo update;
            try {
                var check = Task.Run(() => manager.CheckForUpdatesAsync());
                if (!check.Wait(CheckTimeout)) {
                    return false;
                }
                update = check.Result;
            } catch (Exception ex) {
                ErrorLog.Report(ex, "AppInstallation.Update", "Update");
                return false;
            }
            if (update == null) {
                return false;
            }
            var result = frmAppDownload.Run(UpdateText.UpdateTitle, string.Format(UpdateText.UpdateDownloading, Math.Max(1, update.TargetFullRelease.Size / 1000000)),
                (progress, cancellation) => manager.DownloadUpdatesAsync(update, progress, cancellation), out var error);
            if (result == DialogResult.Abort) {
                ErrorLog.Report(error, "AppInstallation.Update", "Update");
                XtraMessageBox.Show(UpdateText.UpdateFailed + error?.Message, UpdateText.UpdateTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (result != DialogResult.OK) {
                return false; // run the installed version as it is.
            }
            manager.ApplyUpdatesAndRestart(update.TargetFullRelease, args);
            return true;
        }
    }
}
