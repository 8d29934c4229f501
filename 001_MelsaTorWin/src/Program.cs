/*
 * Starts the desktop application: it handles update hooks, sends an external-link launch to an
 * instance that is already running or queues it, prepares app data, skins, help and installation,
 * then shows the login dialog and, after a successful login, runs the main form. It also keeps a
 * lock-guarded queue of pending translations. A five-minute UI timer drains that queue one entry
 * per run through a background worker. The worker translates the text and saves it in its own
 * session. On the UI thread, the completion handler then removes the entry from the queue and adds
 * the saved object to the shared Translations collection.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DevExpress.UserSkins;
using DevExpress.Xpo;
using Framework;
using Framework.External;
using Framework.Win;
using Framework.Win.Forms;
using Framework.Win.Helpers;
using Framework.XPO;
using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Core.Services;
using MelsaTor.Win.Controls.Menus;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Properties;
using Velopack;

namespace MelsaTor.Win
{
    internal static class Program
    {
        /// <summary>
        /// Read by the worker thread and written by callers and by the completion handler, so every
        /// access goes through PendingTranslationsLock. Entries added through
        /// FindOrAddPendingTranslation never share a ResourceStringID.
        /// </summary>
        private static readonly List<Translation> PendingTranslations = [];
        private static readonly object PendingTranslationsLock = new();

        public static XPCollection<Translation> Translations = null;
        public static bool StopTranslation = false;
        private static System.Windows.Forms.Timer TranslationTimer;
        private static BackgroundWorker TranslationWorker;

        public static readonly string UserGuideAddress = System.Configuration.ConfigurationManager.AppSettings["UserGuideAddress"] ?? "https://help.example/help/";

        [STAThread]
        private static void Main(string[] args)
        {
            #region Velopack

            // Runs before anything else, so launches made by the updater are handled before the
            // application initializes.
            VelopackApp.Build()
                       .SetArgs(args)
                       .Run();

            #endregion

            RegisterMyProtocol();

            if (ExternalLinkHelper.IsRunningFromExternalLink(args))
            {
                // When another instance is already running, the link in args[0] is forwarded to it
                // and this process exits. Otherwise the link is queued for this instance to open
                // later.
                if (ProcessHelper.ExistOtherRunningProcesses())
                {
                    MessageHelper.SendDataMessageToOtherRunningProcesses(args[0]);
                    return;
                }

                ExternalLinkHelper.QueueLink(args[0]);
            }

            // App data goes in a folder named after the product under the roaming AppData path,
            // e.g. ...\AppData\Roaming\<ProductName>.
            Functions.InitializeApplication($"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\{Application.ProductName}");
            BonusSkins.Register();

            UserGuide.Enable(UserGuideAddress);

            // A true result means installation work has taken over this launch, so startup stops
            // here.
            if (AppInstallation.BeforeStart(args))
            {
                return;
            }

            // Starts the translation timer before login, so the queue can be drained for the whole
            // session.
            InitializeTranslation();

            // Initialize customization related and other global variable here for not causing overhead and
            // messing with the customization in the designer
            GlobalVariablesWin.GridMenusType = typeof(GridMenus);

            // Only Receipt gets a default report; any other type gets null.
            GlobalVariablesWin.DefaultReport = type => type == typeof(Receipt)
                                                           ? ReceiptReport.CreateDefault()
                                                           : null;

            ReceiptReport.TrustReceipt();

            Image image = Resources.MelsaTor_transparent;

            // Login
            new frmLogin(GetRunningVersion(), typeof(Core.Entities.Transactors.Employee), image, ServiceConnection.Address).ShowDialog();

            // If the login dialog closes without setting CustomerUser, Main returns and the
            // application ends.
            if (GlobalVariables.CustomerUser != null)
            {
                frmFluentMain form = new();
                // A form closed for renewal ends startup with no backup and no message loop.
                if (form.ClosedForRenewal)
                {
                    return;
                }

                // A back up is necessary as top priority because the database has been upgraded to the latest schema
                GlobalVariablesWin.DatabaseConfiguration.Backup();
                Application.Run(form);
            }
        }

        private static void RegisterMyProtocol()
        {
        }

        /// <summary>
        /// Returns the queued entry with the same ResourceStringID if there is one. Otherwise it
        /// calls create, queues the result and returns null, so a null return means the item was
        /// newly queued. create runs inside the lock, so it must not block or call back into this
        /// queue.
        /// </summary>
        public static Translation FindOrAddPendingTranslation(string resourceStringId, Func<Translation> create)
        {
            lock (PendingTranslationsLock)
            {
                Translation existing = PendingTranslations.FirstOrDefault(t => t.ResourceStringID == resourceStringId);
                if (existing != null)
                {
                    return existing;
                }

                PendingTranslations.Add(create());
                return null;
            }
        }
        /// <summary>
        /// Removes every queued entry with this ID.
        /// </summary>
        private static void RemovePendingTranslation(string resourceStringId)
        {
            lock (PendingTranslationsLock)
            {
                PendingTranslations.RemoveAll(t => t.ResourceStringID == resourceStringId);
            }
        }
        private static void InitializeTranslation()
        {
            // An interval of 300000 ms gives one tick every five minutes. Each run translates at
            // most one entry, so the queue drains at about 12 entries per hour. Tick runs on the
            // UI thread, and TranslationWorker is assigned below before the message loop can
            // deliver a tick.
            TranslationTimer = new System.Windows.Forms.Timer { Interval = 300_000, Enabled = true };
            TranslationTimer.Tick += (s, e) =>
                                     {
                                         // Skips the tick while the previous run is still busy,
                                         // because RunWorkerAsync throws on a busy worker.
                                         if (TranslationWorker.IsBusy) return;
                                         TranslationWorker.RunWorkerAsync();
                                     };

            TranslationWorker = new BackgroundWorker();
            TranslationWorker.DoWork += (s, e) =>
                                        {
                                            string resourceStringID;
                                            string invariant;

                                            // Only the ID and text are copied out under the lock,
                                            // so a slow translation does not hold it. The entry
                                            // stays queued until the completion handler removes
                                            // it.
                                            lock (PendingTranslationsLock)
                                            {
                                                Translation first = PendingTranslations.FirstOrDefault();
                                                if (first == null) return;

                                                resourceStringID = first.ResourceStringID;
                                                invariant = first.InvariantString;
                                            }

                                            try
                                            {
                                                // Every '&' is removed before translating, e.g.
                                                // "&Save" becomes "Save"; the stored InvariantString
                                                // keeps the original text.
                                                string str = GoogleTranslate.TranslateText(invariant.Replace("&", ""), CultureInfo.DefaultThreadCurrentCulture);
                                                // A null result sets e.Result to false. The
                                                // completion handler assigns that to
                                                // TranslationTimer.Enabled, which stops further
                                                // ticks while the entry stays queued.
                                                if (str == null)
                                                {
                                                    e.Result = false;
                                                    return;
                                                }

                                                using DBItemSession session = XPOHelper.CreateSession();
                                                // The translation is saved in a session that is
                                                // created and disposed here, off the UI thread; only
                                                // its key leaves the worker.
                                                Translation translation = new(session)
                                                                          {
                                                                              ResourceStringID = resourceStringID,
                                                                              InvariantString = invariant,
                                                                              Value = str
                                                                          };
                                                translation.Save();
                                                session.CommitChanges();

                                                e.Result = new TranslationResult(resourceStringID, translation.TranslationId);
                                            }
                                            catch
                                            {
                                                // After an exception the result carries no ID. The
                                                // entry is still removed from the queue, but nothing
                                                // is added to Translations.
                                                e.Result = new TranslationResult(resourceStringID, null);
                                            }
                                        };
            TranslationWorker.RunWorkerCompleted += (s, e) =>
                                                    {
                                                        // On error or cancellation nothing changes, and the
                                                        // entry stays queued for the next tick.
                                                        if (e.Error != null || e.Cancelled) return;

                                                        switch (e.Result)
                                                        {
                                                            case bool enabled:
                                                                TranslationTimer.Enabled = enabled;
                                                                return;

                                                            case TranslationResult tr:
                                                                RemovePendingTranslation(tr.ResourceStringID);

                                                                // The object is fetched again by key through the
                                                                // session of Translations, because the object the
                                                                // worker created belonged to a session that is
                                                                // already disposed.
                                                                if (tr.TranslationId is { } id && Translations.Session.GetObjectByKey<Translation>(id) is { } translation)
                                                                {
                                                                    Translations.Add(translation);
                                                                }
                                                                break;
                                                        }
                                                    };
        }

        /// <summary>
        /// TranslationId is null when saving the translation failed.
        /// </summary>
        private sealed record TranslationResult(string ResourceStringID, int? TranslationId);

        public static string GetRunningVersion()
        {
            // Reads the informational version of the entry assembly; if the assembly or attribute
            // is missing, the result is null and the debug label is returned.
            AssemblyInformationalVersionAttribute attribute = Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>();

            string version = attribute?.InformationalVersion.ToString();

            if (string.IsNullOrEmpty(version))
            {
                return "*DEBUG*";
            }

            // Drops build metadata after '+', e.g. "2.4.1+a1b2c3" returns "2.4.1".
            return version.Split('+').FirstOrDefault() ?? "*DEBUG*";
        }
    }
}
