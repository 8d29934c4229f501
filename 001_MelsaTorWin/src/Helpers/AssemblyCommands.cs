/*
 * Backs the general assembly's toolbar commands: closing and rechecking the attendance roll,
 * opening check-in by badge, printing reports, and producing the minutes either as a Word draft or
 * as a registry entry. Recheck, CheckIn and Print first go through EnsureRollClosed, which reads
 * the assembly and, if its roll is still open, offers CloseRoll on the spot, so they go on only
 * after that close succeeds. Database work mostly opens a short XPO session per step. In
 * FileMinutes the entry handed to the edit form is created in a session that is not disposed here.
 * The two menu builders take a callback that maps the clicked sender to an owner form and an
 * optional assembly id, and a null id makes the click do nothing.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using Framework;
using Framework.Functions;
using Framework.Win;
using Framework.XPO;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Services;
using MelsaTor.Win.Forms;
using SysIO = System.IO;

namespace MelsaTor.Win.Helpers {
    /// <summary>
    /// Toolbar commands of the general assembly.
    /// </summary>
    public static class AssemblyCommands {
        /// <summary>
        /// Paths are resolved through ImageFunctions.GetDevExpressSVGImage, as the menu builders
        /// below do for MinutesImage and PrintImage.
        /// </summary>
        public const string CloseRollImage = "SvgImages/Business Objects/BO_Validation.svg";
        public const string RecheckImage = "SvgImages/Icon Builder/Actions_Refresh.svg";
        public const string CheckInImage = "SvgImages/Icon Builder/Actions_CheckCircled.svg";
        public const string PrintImage = "SvgImages/Icon Builder/Actions_Print.svg";
        public const string MinutesImage = "SvgImages/Business Objects/BO_Contract.svg";

        /// <summary>Asks, then rolls.</summary>
        public static bool CloseRoll(Form owner, int assemblyId) {
            // Read has already shown the not-found message, so a null here just ends the command.
            var assembly = Read(assemblyId);
            if (assembly is null) {
                return false;
            }

            // A roll with a RollClosed value gets the close-again question, with the earlier close
            // and the roll date. Otherwise it gets the first-close question, with the roll date
            // and the dues cutoff.
            string question = assembly.RollClosed is { } already
                ? string.Format(Localization.Generic.AssemblyRollCloseAgain, already, assembly.RollDate)
                : string.Format(Localization.Generic.AssemblyRollCloseQuestion,
                    assembly.RollDate, assembly.DuesCutoff);

            if (XtraMessageBox.Show(owner, question, Localization.Generic.AssemblyRollClose,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                return false;
            }

            // The wait form is shown before the try so that each path through it, including the
            // catch, reaches a CloseWaitForm call.
            Functions.ShowWaitForm(owner, Localization.Generic.AssemblyRollClose);
            int inRoll, assembled;
            try {
                // The session is disposed when the try block ends, before the finally runs. Close
                // returns two counts, the people in the roll and those assembled.
                using var session = XPOHelper.CreateSession();
                (inRoll, assembled) = AssemblyRoll.Close(session, assemblyId);
            } catch (MelsaTor.Core.Objects.Exceptions.AssemblyRollException ex) {
                // Only AssemblyRollException becomes a warning. The wait form is closed first so
                // the message is not left behind it. Other exceptions propagate after the finally.
                Functions.CloseWaitForm();
                Functions.ShowMessage(ex.Message, Localization.Generic.AssemblyRollClose, MessageBoxIcon.Warning);
                return false;
            } finally {
                Functions.CloseWaitForm();
            }

            // Both counts from AssemblyRoll.Close are formatted into the result message.
            Functions.ShowMessage(string.Format(Localization.Generic.AssemblyRollClosed, inRoll, assembled),
                Localization.Generic.AssemblyRollClose, MessageBoxIcon.Warning);
            // EnsureRollClosed returns this value, so a dependent command continues only after a
            // confirmed, completed close.
            return true;
        }

        /// <summary>Recomputes those in the closed roll who changed grade.</summary>
        public static bool Recheck(Form owner, int assemblyId) {
            // A declined or failed close stops the recheck before any session is opened.
            if (!EnsureRollClosed(owner, assemblyId)) {
                return false;
            }

            Functions.ShowWaitForm(owner, Localization.Generic.AssemblyRecheck);
            int changed;
            try {
                // There is no catch here, so a failure in Recheck propagates once the finally has
                // closed the wait form.
                using var session = XPOHelper.CreateSession();
                changed = AssemblyRoll.Recheck(session, assemblyId);
            } finally {
                Functions.CloseWaitForm();
            }

            Functions.ShowMessage(
                changed == 0 ? Localization.Generic.AssemblyRecheckNone
                             : string.Format(Localization.Generic.AssemblyRecheckDone, changed),
                Localization.Generic.AssemblyRecheck, MessageBoxIcon.Warning);
            // For example, 0 changed shows the "none" message and returns false, while 3 changed
            // shows the count and returns true.
            return changed > 0;
        }

        /// <summary>Opens the check-in by badge in its own window.</summary>
        public static void CheckIn(Form owner, int assemblyId) {
            if (!EnsureRollClosed(owner, assemblyId)) {
                return;
            }

            // Show with an owner opens the window modelessly, so CheckIn returns at once.
            new frmAssemblyCheckIn(assemblyId).Show(owner);
        }

        /// <summary>
        /// The minutes: a draft saved as Word, or a record filed in the registry
        /// and linked to the assembly.
        /// </summary>
        public static BarSubItem MinutesMenu(System.Func<object, (Form Owner, int? AssemblyId)> target,
            System.Action<int> filed) {
            var menu = new BarSubItem {
                Caption = Localization.Generic.AssemblyMinutes,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(MinutesImage) }
            };

            var draft = new BarButtonItem { Caption = Localization.Generic.AssemblyMinutesDraft };
            // The target callback runs at click time, so the menu built once resolves the current
            // owner and assembly on each click.
            draft.ItemClick += (s, _) => {
                var (owner, assemblyId) = target(s);
                if (assemblyId is { } id) {
                    DraftMinutes(owner, id);
                }
            };

            var registry = new BarButtonItem { Caption = Localization.Generic.AssemblyMinutesFile };
            registry.ItemClick += (s, _) => {
                var (owner, assemblyId) = target(s);
                if (assemblyId is { } id) {
                    // The filed callback is passed on unchanged and receives the registry id.
                    FileMinutes(owner, id, filed);
                }
            };

            menu.AddItem(draft);
            menu.AddItem(registry);
            return menu;
        }

        /// <summary>The draft, for which the closed roll is irrelevant.</summary>
        public static void DraftMinutes(Form owner, int assemblyId) {
            byte[] document;
            string fileName;
            using (var session = XPOHelper.CreateSession()) {
                // A missing customer passes a null name to Build through the null-conditional.
                var paragraphs = AssemblyMinutes.Build(session, assemblyId, GlobalVariables.Customer?.Name);
                document = AssemblyMinutes.ToDocx(paragraphs);
                fileName = AssemblyMinutes.FileName(session.GetObjectByKey<MelsaTor.Core.Entities.Assemblies.GeneralAssembly>(assemblyId));
            }

            // The document is already a byte array, so saving happens after the session has been
            // disposed.
            SaveAndOpen(owner, document, fileName, Localization.Generic.AssemblyMinutes);
        }

        public static void SaveAndOpen(Form owner, byte[] document, string fileName, string title) {
            using var dialog = new XtraSaveFileDialog {
                FileName = fileName, Filter = "Word (*.docx)|*.docx", DefaultExt = "docx"
            };
            // A cancelled dialog returns without writing or opening anything.
            if (dialog.ShowDialog(owner) != DialogResult.OK) {
                return;
            }

            try {
                // Only an IOException is reported here. The shell opens the file only after a
                // successful write.
                SysIO.File.WriteAllBytes(dialog.FileName, document);
            } catch (SysIO.IOException ex) {
                Functions.ShowMessage(ex.Message, title, MessageBoxIcon.Error, DialogResult.OK);
                return;
            }

            GenericFunctions.ShellOpen(dialog.FileName);
        }

        /// <summary>Builds the chosen printout and shows its preview.</summary>
        public static void Print(Form owner, int assemblyId, AssemblyPrintout printout) {
            if (!EnsureRollClosed(owner, assemblyId)) {
                return;
            }

            Functions.ShowWaitForm(owner, Localization.Generic.AssemblyPrint);
            XtraReport report;
            try {
                using var session = XPOHelper.CreateSession();
                // Create may return null, and then no preview is shown.
                report = AssemblyReports.Create(session, assemblyId, printout);
            } finally {
                Functions.CloseWaitForm();
            }

            if (report is not null) {
                report.ShowPreview();
            }
        }

        public static BarSubItem PrintMenu(System.Func<object, (Form Owner, int? AssemblyId)> target) {
            var menu = new BarSubItem {
                Caption = Localization.Generic.AssemblyPrint,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(PrintImage) }
            };

            // Each AssemblyPrintout value gets its own menu entry, captioned by
            // AssemblyReports.Caption.
            foreach (var printout in System.Enum.GetValues<AssemblyPrintout>()) {
                var item = new BarButtonItem { Caption = AssemblyReports.Caption(printout) };
                // The foreach variable is fresh on each iteration, so each item's lambda prints
                // its own printout.
                item.ItemClick += (s, _) => {
                    var (owner, assemblyId) = target(s);
                    if (assemblyId is { } id) {
                        Print(owner, id, printout);
                    }
                };
                menu.AddItem(item);
            }

            return menu;
        }

        /// <summary>
        /// Files the minutes in the registry and, once saved, links the entry
        /// to the assembly.
        /// </summary>
        public static void FileMinutes(Form owner, int assemblyId, System.Action<int> filed) {
            var session = XPOHelper.CreateSession();
            // The true argument makes XPO read from the database rather than from its cache, so a
            // link written since the last read is seen.
            var assembly = session.GetObjectByKey<MelsaTor.Core.Entities.Assemblies.GeneralAssembly>(assemblyId, true);
            if (assembly is null) {
                Functions.ShowMessage(Localization.Generic.AssemblyNotFound,
                    Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                return;
            }

            // One already filed is opened rather than filed again, which would
            // leave the assembly pointing at the wrong one.
            if (assembly.MinutesRegistryId is { } existing) {
                // The existing entry is reopened in its edit form, and filed gets its RegistryId
                // through the loadData callback.
                Functions.OpenEditForm(existing.ClassInfo, existing, out _,
                    loadData: () => filed?.Invoke(existing.RegistryId));
                return;
            }

            // The document and the registry entry are built in the same session, the one whose
            // entry is handed to the edit form.
            var document = AssemblyMinutes.ToDocx(AssemblyMinutes.Build(session, assemblyId, GlobalVariables.Customer?.Name));
            var entry = AssemblyMinutes.ForRegistry(session, assemblyId, document);

            // The link is written inside the loadData callback with a new session, so
            // entry.RegistryId is read when that callback runs, not now.
            Functions.OpenEditForm(entry.ClassInfo, entry, out _, loadData: () => {
                using var trailing = XPOHelper.CreateSession();
                AssemblyMinutes.Link(trailing, assemblyId, entry.RegistryId);
                filed?.Invoke(entry.RegistryId);
            });
        }

        /// <summary>
        /// This is the gate for commands that need a closed roll. It returns true only if the roll
        /// was already closed or CloseRoll has just completed.
        /// </summary>
        static bool EnsureRollClosed(Form owner, int assemblyId) {
            var assembly = Read(assemblyId);
            if (assembly is null) {
                return false;
            }

            if (assembly.IsRollClosed) {
                return true;
            }

            // Offer to close it rather than refuse and make them go back: on a
            // set that has never been called off, that is exactly what they ask
            // for next.
            if (XtraMessageBox.Show(owner, Localization.Generic.AssemblyRollNotClosed,
                    Localization.Generic.AssemblyRollClose, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes) {
                return false;
            }

            // Accepting leads into CloseRoll, which asks its own confirmation as well, so the user
            // answers two questions before the close.
            return CloseRoll(owner, assemblyId);
        }

        /// <summary>
        /// The assembly is read in a session disposed on return, and callers only read its
        /// properties afterwards.
        /// </summary>
        static MelsaTor.Core.Entities.Assemblies.GeneralAssembly Read(int assemblyId) {
            using var session = XPOHelper.CreateSession();
            var assembly = session.GetObjectByKey<MelsaTor.Core.Entities.Assemblies.GeneralAssembly>(assemblyId, true);
            if (assembly is null) {
                Functions.ShowMessage(Localization.Generic.AssemblyNotFound,
                    Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
            }

            return assembly;
        }
    }
}
