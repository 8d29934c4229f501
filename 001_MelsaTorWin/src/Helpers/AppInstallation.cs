/*
 * Decides at startup whether this copy should run or hand over to another installation. A copy
 * running from the ClickOnce cache either starts an already installed executable or downloads and
 * runs the setup program. An installed copy instead checks for updates through Velopack's
 * UpdateManager, then offers to run the uninstall commands of old ClickOnce entries in the current
 * user's registry. BeforeStart is the only entry point, and a true result tells the caller to
 * exit. Child processes start without the inherited ClickOnce_ environment variables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Framework;
using Microsoft.Win32;
using MelsaTor.Win.Forms;
using Velopack;
using UpdateText = MelsaTor.Win.Localization.Update;

namespace MelsaTor.Win.Helpers {

    public static partial class AppInstallation {
        /// <summary>
        /// Falls back to the built-in address when the setting is absent; SetupAddress is plain
        /// concatenation, so a configured value needs its trailing slash.
        /// </summary>
        public static readonly string ReleasesAddress = System.Configuration.ConfigurationManager.AppSettings["ReleasesAddress"] ?? "https://downloads.example/releases/";
        public const string SetupFileName = "MelsaTor-Setup.exe";
        public static readonly string SetupAddress = ReleasesAddress + SetupFileName;
        public const string PackageId = "DORLEDEX.MelsaTor";

        public static string InstalledExecutable {
            get {
                // MoveFromClickOnce treats the existence of this file as proof that the new
                // installation is already present.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), PackageId, "MelsaTor.exe");
            }
        }

        /// <summary>
        /// Moves a ClickOnce installation to the new installation, otherwise checks for a newer version and applies it.
        /// </summary>
        /// <returns>True if the application should exit, otherwise returns false and the application starts as normal.</returns>
        public static bool BeforeStart(string[] args) {
            try {
                // A ClickOnce copy never reaches UpdateManager; its result alone decides whether
                // to exit.
                if (IsClickOnce) {
                    return MoveFromClickOnce(args);
                }
                var manager = new UpdateManager(ReleasesAddress);
                // A copy not installed by Velopack starts normally, with no update check and no
                // cleanup offer.
                if (!manager.IsInstalled) {
                    return false;
                }
                if (Update(manager, args)) {
                    return true;
                }
                // Reached only when Update did not ask for an exit.
                OfferToRemoveOldInstallation();
            } catch (Exception ex) {
                // Any failure is logged and the application starts as usual.
                ErrorLog.Report(ex, "AppInstallation", "BeforeStart");
            }
            return false;
        }

        public static string DisplayVersion(string packageVersion) {
            // Example: "1.2.123456-beta" gives stamp 123456, shown as "1.2.12.3456"; a third part
            // that is not numeric or is below 10000 returns the input unchanged.
            var parts = packageVersion.Split('.', '-', '+');
            if (parts.Length < 3 || !int.TryParse(parts[2], out var stamp) || stamp < 10000) {
                return packageVersion;
            }
            return $"{parts[0]}.{parts[1]}.{stamp / 10000:00}.{stamp % 10000:0000}";
        }

        /// <summary>
        /// True when the application runs from the ClickOnce application cache.
        /// </summary>
        public static bool IsClickOnce {
            get {
                // The trailing separator makes the prefix match whole folder names only.
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Apps", "2.0") + Path.DirectorySeparatorChar;
                return AppContext.BaseDirectory.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Starts the process without the ClickOnce deployment variables.
        /// </summary>
        static void StartWithoutClickOnce(string path, IEnumerable<string> args) {
            // UseShellExecute must be false for the Environment changes below to take effect.
            var start = new ProcessStartInfo(path) { UseShellExecute = false };
            foreach (var arg in args) {
                start.ArgumentList.Add(arg);
            }
            // Keys are copied into a list first, because removing entries while enumerating the
            // live collection would throw.
            foreach (var name in new List<string>(start.Environment.Keys)) {
                if (name.StartsWith("ClickOnce_", StringComparison.OrdinalIgnoreCase)) {
                    start.Environment.Remove(name);
                }
            }
            // The handle is released at once; the child is not awaited.
            Process.Start(start)?.Dispose();
        }

        static readonly TimeSpan CheckTimeout = TimeSpan.FromSeconds(15);

        static bool MoveFromClickOnce(string[] args) {
            if (File.Exists(InstalledExecutable)) {
                StartWithoutClickOnce(InstalledExecutable, args);
                return true;
            }
            // The download may outlast any fixed client timeout, so only the HEAD check is
            // bounded, by waiting at most CheckTimeout.
            using var http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
            long size;
            try {
                using var request = new HttpRequestMessage(HttpMethod.Head, SetupAddress);
                var check = Task.Run(() => http.SendAsync(request));
                if (!check.Wait(CheckTimeout)) {
                    return false;
                }
                using var response = check.Result;
                if (!response.IsSuccessStatusCode) {
                    return false;
                }
                // A missing Content-Length gives 0; the message then still shows at least 1 MB,
                // and 45,600,000 bytes shows 45.
                size = response.Content.Headers.ContentLength ?? 0;
            } catch (Exception ex) {
                ErrorLog.Report(ex, "AppInstallation.MoveFromClickOnce", "MoveFromClickOnce");
                return false;
            }
            var setup = Path.Combine(Path.GetTempPath(), SetupFileName);
            var result = frmAppDownload.Run(UpdateText.MoveTitle, string.Format(UpdateText.MoveDownloading, Math.Max(1, size / 1000000)),
                (progress, cancellation) => DownloadAsync(http, SetupAddress, setup, progress, cancellation), out var error);
            // Abort carries the download error; a cancelled dialog skips the message and falls
            // back silently.
            if (result == DialogResult.Abort) {
                ErrorLog.Report(error, "AppInstallation.MoveFromClickOnce", "MoveFromClickOnce");
                XtraMessageBox.Show(UpdateText.MoveFailed + error?.Message, UpdateText.MoveTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (result != DialogResult.OK) {
                return false; // run the ClickOnce copy as it is.
            }
            // Returning true makes the caller exit, so the setup program runs without this copy
            // alongside it.
            StartWithoutClickOnce(setup, Array.Empty<string>());
            return true;
        }

        static async Task DownloadAsync(HttpClient http, string address, string path, Action<int> progress, CancellationToken cancellation) {
            using var response = await http.GetAsync(address, HttpCompletionOption.ResponseHeadersRead, cancellation);
            response.EnsureSuccessStatusCode();
            var size = response.Content.Headers.ContentLength;
            using var source = await response.Content.ReadAsStreamAsync(cancellation);
            using var target = File.Create(path);
            var buffer = new byte[81920];
            long done = 0;
            var reported = -1;
            int read;
            while ((read = await source.ReadAsync(buffer, cancellation)) > 0) {
                await target.WriteAsync(buffer.AsMemory(0, read), cancellation);
                done += read;
                // Percent is computed only when the length is known: 50 of 200 bytes gives 25.
                // Otherwise it stays 0 and is reported once, since the callback fires only on
                // change.
                var percent = (size > 0) ? (int)(done * 100 / size.Value) : 0;
                if (percent != reported) {
                    progress(reported = percent);
                }
            }
            // A stream that ends early throws, so a truncated setup file never counts as a
            // successful download.
            if (size.HasValue && done != size.Value) {
                throw new IOException($"{address}: {done:N0} of {size.Value:N0} bytes.");
            }
        }

        /// <summary>
        /// Uninstall commands of installations made by the old ClickOnce deployment.
        /// </summary>
        public static List<string> OldInstallations() {
            var commands = new List<string>();
            // A missing Uninstall key yields an empty list.
            using var uninstall = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
            if (uninstall == null) {
                return commands;
            }
            foreach (var name in uninstall.GetSubKeyNames()) {
                using var product = uninstall.OpenSubKey(name);
                // Entries without a string UninstallString are skipped.
                if (product?.GetValue("UninstallString") is string command && IsOldInstallation(product.GetValue("DisplayName") as string, command)) {
                    commands.Add(command);
                }
            }
            return commands;
        }

        public static bool IsOldInstallation(string displayName, string uninstallCommand) {
            // Needs the display name "MelsaTor" in any case and a dfshim ShArpMaintain command for
            // MelsaTor.application or MelsaTor.Win.application; a null command gives false.
            return string.Equals(displayName, "MelsaTor", StringComparison.OrdinalIgnoreCase) && uninstallCommand != null
                && Regex.IsMatch(uninstallCommand, @"dfshim\.dll,\s*ShArpMaintain\s+MelsaTor(\.Win)?\.application\b", RegexOptions.IgnoreCase);
        }

        static void OfferToRemoveOldInstallation() {
            var commands = OldInstallations();
            if (commands.Count == 0 || XtraMessageBox.Show(UpdateText.OldInstallationRemove, UpdateText.OldInstallationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                return;
            }
            foreach (var command in commands) {
                // The first space separates the program from its argument string; commands with no
                // space, or a leading space, are skipped.
                var cut = command.IndexOf(' ');
                if (cut > 0) {
                    var start = new ProcessStartInfo(command[..cut], command[(cut + 1)..]) { UseShellExecute = false };
                    using var process = Process.Start(start);
                    // Each uninstaller finishes before the next starts, and before startup
                    // continues.
                    process?.WaitForExit();
                }
            }
        }
    }
}
