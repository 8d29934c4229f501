/*
 * Builds the start page as one tile control with up to three groups: an optional numbered setup
 * group, a today group of figures and a group of shortcut tiles. Every tile is created once, and
 * later refreshes only change its texts, colours and visibility; the setup group is the exception
 * and is rebuilt each time. The figures come from one worker-thread pass that opens its own
 * session and returns an immutable record, which the UI thread then writes into the matching
 * tiles; a second worker pass counts today's name days. Setup progress is loaded the same way, and
 * its started or hidden state is kept in a small text file per database. OnLoad, the Visible
 * handler and several dialog callbacks trigger these refreshes, and busy flags drop any call that
 * arrives while one is running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using Framework;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.External;
using Framework.Functions;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Grid;
using Framework.Win.Forms;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Requests;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Controls.Dialog;
using MelsaTor.Win.Controls.Edit;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Helpers;
using Message = MelsaTor.Core.Entities.Messages.Message;

namespace MelsaTor.Win.Controls
{
    /// <summary>
    /// Η αρχική σελίδα του προγράμματος: πλακίδια με τα νούμερα της ημέρας, τα πρώτα βήματα
    /// και συντομεύσεις.
    /// </summary>
    public class xucStartPage : BaseUserControl
    {
        /// <summary>
        /// Group separator, two decimals and the euro sign. decimal.ToString applies the current
        /// culture's separators, so 1234.5 gives 1,234.50 € with English separators.
        /// </summary>
        const string AMOUNT_FORMAT = "#,##0.00 €";

        /* The dashboard palette — fixed colours, not chosen by the user and not tied to any
         * theme's accent. */
        static readonly Color ColorDue = Color.FromArgb(222, 125, 44);
        static readonly Color ColorOverdue = Color.FromArgb(192, 57, 43);
        /// <summary>
        /// Shared by the payments tile and by the budget tile while spending stays within budget;
        /// it has the same values as ColorDone.
        /// </summary>
        static readonly Color ColorPayments = Color.FromArgb(39, 128, 84);
        static readonly Color ColorMembers = Color.FromArgb(45, 108, 200);
        static readonly Color ColorBirthdays = Color.FromArgb(142, 68, 173);
        static readonly Color ColorNameDays = Color.FromArgb(22, 145, 125);
        static readonly Color ColorPending = Color.FromArgb(52, 73, 94);
        /// <summary>
        /// Background of every shortcut tile, and of setup steps that are not done yet.
        /// </summary>
        static readonly Color ColorAction = Color.FromArgb(74, 90, 112);
        /// <summary>
        /// Used for finished setup steps and for an assembly that has reached quorum.
        /// </summary>
        static readonly Color ColorDone = Color.FromArgb(39, 128, 84);

        /// <summary>
        /// Everything a refresh reads, gathered off the UI thread in one go.</summary>
        private sealed record Statistics(int DueTodayCount, decimal DueTodayAmount,
                                       int OverdueCount, decimal OverdueAmount,
                                       int PaymentsCount, decimal PaymentsAmount,
                                       int ActiveMembers, int Birthdays,
                                       PendingWork Pending,
                                       VoucherApprovals Vouchers,
                                       (int Count, DateTime? Oldest) MemberChanges,
                                       (int Count, DateTime? Oldest) JoinApplications,
                                       EventAnswersSummary Events,
                                       AssemblySummary Assembly,
                                       BenefitWork Benefits,
                                       (DateTime Date, int Voters)? BoardMeeting,
                                       List<ClubDeadlines.Deadline> Deadlines,
                                       BudgetReport.Result Budget,
                                       (int Count, int Members, decimal Amount)? DuesAfterLeaving);

        /// <summary>The name days ride their own round trip after the statistics.</summary>
        sealed record NameDaysResult(int Count, string Names, CriteriaOperator Criteria);

        /// <summary>
        /// Only the layout is built here, and no query runs yet. OnLoad and the Visible handler
        /// both need a handle before they load anything, so the figure tiles first show the
        /// placeholder that CreateTile puts in them.
        /// </summary>
        public xucStartPage()
        {
            this.Name = nameof(xucStartPage);
            this.Dock = DockStyle.Fill;

            // Drag and selection are off, so a click only runs the tile's action. ItemSize follows
            // the user's text scale: a scale of 1.25 gives 137, which is 110 × 1.25 truncated by
            // the cast.
            _tileControl = new TileControl
            {
                Dock = DockStyle.Fill,
                AllowDrag = false,
                AllowSelectedItem = false,
                ShowGroupText = true,
                ShowText = false,
                ItemSize = (int)(110 * UserConfiguration.TextScale),
                IndentBetweenGroups = 48,
                IndentBetweenItems = 12,
                Padding = new Padding(32, 24, 32, 24),
                HorizontalContentAlignment = DevExpress.Utils.HorzAlignment.Near,
                VerticalContentAlignment = DevExpress.Utils.VertAlignment.Top,
            };
            // Group captions use the default font family at 13 points times the text scale, in
            // bold.
            _tileControl.AppearanceGroupText.Font = new Font(DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont.FontFamily,
                                                            13 * UserConfiguration.TextScale, FontStyle.Bold);

            Controls.Add(_tileControl);
            // BuildTiles reads the club and licence state once, here, so the set of tiles is fixed
            // for the life of this control.
            BuildTiles();

            /* Το κουμπί «Έναρξη» δείχνει αυτή τη σελίδα· αν δεν ξαναφορτώνει, τα νούμερα παγώνουν
             * στο άνοιγμα του προγράμματος και δεν ενημερώνονται ποτέ μέσα στο ίδιο άνοιγμα */
            VisibleChanged += (s, e) =>
            {
                // Hiding the page fires this handler too, and nothing is written into the tiles
                // before the handle exists, so both cases return.
                if (!Visible || !IsHandleCreated) return;
                // Statistics reload only when more than a minute has passed since the last load
                // began; _lastLoaded is stamped at the start of a load, not at its end. The setup
                // steps are checked every time the page is shown.
                if (DateTime.Now - _lastLoaded > TimeSpan.FromMinutes(1))
                    LoadStatistics();
                LoadSetup();
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // This is the first load. If the Visible handler already started one, the _loading
            // flag makes this call return at once.
            LoadStatistics();
            LoadSetup();
        }

        public override bool PersistLayout { get { return false; } }
        /// <summary>
        /// Set while LoadSetup awaits its worker. A second call in that time returns without
        /// queueing, so the group shown comes from the call already running.
        /// </summary>
        bool _loadingSetup;
        /// <summary>
        /// The same guard for LoadStatistics. It is held across both awaits, the statistics pass
        /// and the name-days pass, and cleared in the finally.
        /// </summary>
        bool _loading;
        /// <summary>
        /// MinValue makes the first Visible change always pass the one-minute test.
        /// </summary>
        DateTime _lastLoaded = DateTime.MinValue;

        /// <summary>
        /// These are the only two values written to the setup state file. No file, or any other
        /// content, means the user has made no choice yet.
        /// </summary>
        const string SetupStarted = "started", SetupHidden = "hidden";

        /// <summary>True μόνο όταν υπάρχει συνδεδεμένος πελάτης (GlobalVariables.Customer)</summary>
        static bool HasClub { get { return GlobalVariables.Customer != null; } }

        readonly TileControl _tileControl;
        /// <summary>
        /// Figure tiles stay null when BuildTiles skips them for an unlicensed feature. Writes to
        /// them go through SetTile, which ignores null, or sit behind a null check. The
        /// member-change and join tiles are the exception, since they exist whenever there is a
        /// club.
        /// </summary>
        TileItem _tileDueToday, _tileOverdue, _tilePayments;
        TileItem _tileActiveMembers, _tileBirthdays, _tileNameDays;
        TileItem _tilePendingRequests, _tilePendingDocuments, _tileHearings, _tileWaitingApplications,
                 _tileVouchers, _tileMemberChanges, _tileJoinApplications;
        TileItem _tileEvents, _tileAssembly, _tileBoardMeeting, _tileDeadlines, _tileBenefits, _tileBudget, _tileDuesAfterLeaving;

        /// <summary>
        /// Holds the last assembly summary shown; OpenAssembly reads it on click to choose between
        /// check-in and the list.
        /// </summary>
        AssemblySummary _assembly;
        /// <summary>
        /// Holds the last deadlines shown, for the read-only list opened on click. It starts empty,
        /// so that click does nothing before the first load.
        /// </summary>
        List<ClubDeadlines.Deadline> _deadlines = new List<ClubDeadlines.Deadline>();
        /// <summary>
        /// Set by LoadStatistics from today's name-day criteria. It is null before the first load,
        /// on days with no names and after a failed query, and it is passed as it is to OpenList.
        /// </summary>
        GridViewFilterItem _nameDaysFilter;

        /// <summary>Φορτώνει τα πρώτα βήματα εκτός του UI thread και τα δείχνει, εφόσον ο χρήστης
        /// δεν τα έχει κρύψει</summary>
        async void LoadSetup()
        {
            // Once the user has hidden the steps, nothing is queried again for this database;
            // without a club, nothing is queried at all.
            if (!HasClub || _loadingSetup || SetupState == SetupHidden)
                return;
            _loadingSetup = true;
            try
            {
                // The two licence answers are read before the worker starts, and they decide
                // whether the debts step and the balance step are included.
                var includeDebts = GlobalVariables.IsLicensed(typeof(SubscriptionBatch));
                var includeBalance = GlobalVariables.IsLicensed(typeof(Message));
                var setup = await Task.Run(() =>
                {
                    // The worker uses its own session, which is disposed when ClubSetup.Load
                    // returns.
                    using (var session = XPOHelper.CreateSession())
                        return ClubSetup.Load(session, includeDebts, includeBalance);
                });
                // The page may have been closed while the query ran.
                if (IsDisposed) return;
                // The file records started as soon as Load reports the club is starting. From then
                // on the steps keep showing until they are complete or hidden, even after
                // IsStarting turns false.
                if (setup.IsStarting && SetupState != SetupStarted)
                    SetupState = SetupStarted;
                // Passing null removes the group. A club in the started state with 2 of 4 steps
                // done shows the group, while a complete setup, or a club never marked started,
                // shows none.
                ShowSetup(!setup.IsComplete && SetupState == SetupStarted ? setup : null);
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the setup group keeps whatever it showed before.
                ErrorLog.Report(ex, nameof(xucStartPage), nameof(LoadSetup));
            }
            finally { _loadingSetup = false; }
        }

        /// <summary>
        /// The setup group currently in the tile control, or null. ShowSetup always replaces it as
        /// a whole.
        /// </summary>
        TileGroup _groupSetup;

        /// <summary>
        /// Rebuilds the setup group from scratch; passing null only removes it.
        /// </summary>
        void ShowSetup(ClubSetup setup)
        {
            // Groups the removal and the insertion into one redraw. The finally also runs on the
            // early return taken when setup is null.
            _tileControl.BeginUpdate();
            try
            {
                if (_groupSetup != null)
                {
                    _tileControl.Groups.Remove(_groupSetup);
                    _groupSetup = null;
                }
                if (setup == null)
                    return;

                // The caption fills the localized title with DoneCount and the step total, for
                // example 2 and 4.
                _groupSetup = new TileGroup
                {
                    Text = string.Format(Localization.Generic.SetupTitle, setup.DoneCount, setup.Steps.Count)
                };

                // Steps are numbered from 1, in the order ClubSetup lists them.
                var number = 0;
                foreach (var step in setup.Steps)
                    CreateSetupTile(++number, step);

                // The hide tile is always added after the steps, as the last tile in the group.
                CreateActionTile(_groupSetup, Localization.Generic.SetupHide,
                    "SvgImages/Icon Builder/Actions_RemoveCircled.svg", HideSetup);

                // Index 0 puts the steps before the today and shortcut groups.
                _tileControl.Groups.Insert(0, _groupSetup);
            }
            finally { _tileControl.EndUpdate(); }
        }

        /// <summary>
        /// Each step kind maps to a title, a to-do text and the window that completes it. Any kind
        /// not named in the switch falls to the balance step.
        /// </summary>
        void CreateSetupTile(int number, ClubSetupStep step)
        {
            string title, detail;
            Color color;
            Action open;

            switch (step.Kind)
            {
                case ClubSetupStepKind.Members:
                    title = (typeof(Member).GetCaption(CaptionType.Plural));
                    detail = Localization.Generic.SetupMembersTodo;
                    open = OpenImport;
                    break;
                case ClubSetupStepKind.ClubDetails:
                    title = (Localization.Generic.SetupClubDetails);
                    // Lists the club fields that the step reports as missing, separated by commas.
                    detail = string.Format(Localization.Generic.SetupClubTodo, string.Join(", ", step.Missing));
                    open = OpenClubDetails;
                    break;
                case ClubSetupStepKind.Debts:
                    title = (Localization.Generic.SetupDebts);
                    detail = Localization.Generic.SetupDebtsTodo;
                    open = OpenMonthlyDues;
                    break;
                default:
                    title = (Localization.Generic.SetupBalance);
                    detail = Localization.Generic.SetupBalanceTodo;
                    open = OpenTopUp;
                    break;
            }

            // Done steps turn green and show the done text instead of the to-do detail, but
            // clicking them still opens their window.
            color = step.Done ? ColorDone : ColorAction;
            var tile = new TileItem { ItemSize = TileItemSize.Wide };
            tile.AppearanceItem.Normal.BackColor = color;
            tile.AppearanceItem.Normal.BorderColor = color;
            tile.AppearanceItem.Normal.ForeColor = Color.White;

            var titleElement = new TileItemElement
            {
                Text = $"{number}. {title}",
                TextAlignment = TileItemContentAlignment.TopLeft,
            };
            // The step title uses 1.2 times the default font size, in bold.
            titleElement.Appearance.Normal.Font = new Font(DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont.FontFamily,
                                                          DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont.Size * 1.2f, FontStyle.Bold);
            tile.Elements.Add(titleElement);

            tile.Elements.Add(new TileItemElement
            {
                Text = step.Done ? Localization.Generic.SetupDone : detail,
                TextAlignment = TileItemContentAlignment.BottomLeft,
            });
            // Elements[1] is the detail element just added; it is kept on one line.
            tile.Elements[1].Appearance.Normal.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;

            // Each tile keeps the open action chosen in the switch above.
            tile.ItemClick += (s, e) => open();
            _groupSetup.Items.Add(tile);
        }

        /// <summary>
        /// Asks first. Only a Yes writes hidden to the file; after that, LoadSetup returns at its
        /// first check, now and in later sessions, for this database.
        /// </summary>
        void HideSetup()
        {
            if (XtraMessageBox.Show(FindForm(), Localization.Generic.SetupHideQuestion, Localization.Generic.SetupHide,
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            SetupState = SetupHidden;
            ShowSetup(null);
        }

        /// <summary>
        /// Opens the import wizard without blocking; closing it rechecks the setup steps.
        /// </summary>
        void OpenImport()
        {
            var form = new frmImportWizard { Text = Localization.Generic.DataImport };
            form.FormClosed += (s, e) => LoadSetup();
            form.Show();
        }

        /// <summary>
        /// Opens the club details editor without blocking; closing it rechecks the setup steps.
        /// </summary>
        void OpenClubDetails()
        {
            var form = new frmEdit(new Controls.Edit.xucCustomer(), null, null);
            form.FormClosed += (s, e) => LoadSetup();
            form.Show();
        }

        /// <summary>
        /// Modal. The form receives a callback that refreshes both the figures and the steps, and
        /// the callback does nothing once the page is disposed.
        /// </summary>
        void OpenMonthlyDues()
        {
            using (var form = new frmMonthlyDues(() => { if (!IsDisposed) { LoadStatistics(); LoadSetup(); } }))
                form.ShowDialog(FindForm());
        }

        /// <summary>
        /// After the modal payment form closes, the customer is reloaded before the setup check, so
        /// LoadSetup reads the customer's current data.
        /// </summary>
        void OpenTopUp()
        {
            using (var form = new frmPayment())
                form.ShowDialog(FindForm());
            GlobalVariables.Customer?.Reload();
            LoadSetup();
        }

        /// <summary>Η επιλογή του χρήστη για τα πρώτα βήματα («started» ή «hidden»), σε αρχείο
        /// ανά βάση δεδομένων</summary>
        static string SetupState
        {
            // Returns the stored choice, trimmed. No database, no file, or an IO or access error
            // all give null, which LoadSetup treats as no choice yet.
            get
            {
                try
                {
                    var file = SetupStateFile;
                    return file != null && File.Exists(file) ? File.ReadAllText(file).Trim() : null;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                { return null; }
            }
            // An IO or access error leaves the file as it was and is not reported. Nothing is
            // cached, so every read goes back to the file.
            set
            {
                try
                {
                    var file = SetupStateFile;
                    if (file != null) File.WriteAllText(file, value);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { }
            }
        }

        /// <summary>Ένα αρχείο ανά βάση δεδομένων, στον φάκελο ρυθμίσεων</summary>
        static string SetupStateFile
        {
            // One file per catalog name, with each character not allowed in a file name replaced
            // by an underscore; catalog Club:A gives gettingstarted.Club_A.txt in the settings
            // folder. The result is null when no database configuration is loaded.
            get
            {
                var database = GlobalVariablesWin.DatabaseConfiguration?.InitialCatalog;
                return database == null ? null : Path.Combine(GlobalVariables.SettingsPath,
                    "gettingstarted." + new string(database.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray()) + ".txt");
            }
        }

        /// <summary>
        /// Creates every tile once. Which tiles exist depends on the club and the licences at this
        /// moment, and tiles for later features start hidden until LoadStatistics finds data for
        /// them.
        /// </summary>
        void BuildTiles()
        {
            /* Χωρίς συνδεδεμένο πελάτη δεν υπάρχει τι να φορτωθεί */
            if (HasClub)
            {
                // The caption ends with today's short day name and day/month, fixed when the tiles
                // are built.
                var today = new TileGroup { Text = $"{Localization.Generic.StartToday} · {DateTime.Today:ddd d/M}" };
                // Each figure tile opens a filtered list through the main window when clicked.
                _tileDueToday = CreateTile(today, Localization.Generic.StartDueToday, ColorDue, TileItemSize.Wide,
                    () => OpenList(typeof(Installment), Installment.DueTodayFilter));
                _tileOverdue = CreateTile(today, Localization.Generic.StartOverdue, ColorOverdue, TileItemSize.Wide,
                    () => OpenList(typeof(Installment), Installment.OverdueFilter));
                // The payments tile passes the current-week period together with its filter.
                _tilePayments = CreateTile(today, Localization.Generic.StartPaymentsThisWeek, ColorPayments, TileItemSize.Wide,
                    () => OpenList(typeof(Transaction), PaymentsThisWeekFilter, Framework.Enums.Period.CurrentWeek));
                _tileActiveMembers = CreateTile(today, Localization.Generic.StartActiveMembers, ColorMembers, TileItemSize.Medium,
                    () => OpenList(typeof(Member), Member.ActiveMembersFilter));
                _tileBirthdays = CreateTile(today, Localization.Generic.StartBirthdaysToday, ColorBirthdays, TileItemSize.Medium,
                    () => OpenList(typeof(Member), BirthdaysTodayFilter));
                // The lambda reads _nameDaysFilter at click time, so the tile opens whatever the
                // last refresh stored.
                _tileNameDays = CreateTile(today, Localization.Generic.StartNameDaysToday, ColorNameDays, TileItemSize.Wide,
                    () => OpenList(typeof(Member), _nameDaysFilter));
                if (GlobalVariables.IsLicensed(typeof(Voucher)))
                    _tileVouchers = CreateTile(today, Localization.Generic.StartVouchersWaiting, ColorPending, TileItemSize.Wide,
                        () => OpenList(typeof(Voucher), Voucher.WaitingFilter));
                _tileMemberChanges = CreateTile(today, Localization.Generic.StartMemberChanges, ColorPending, TileItemSize.Wide,
                    () => OpenList(typeof(MemberChange), MemberChange.WaitingFilter));
                // Shown from the start only when the club uses the member portal; LoadStatistics
                // also shows it whenever changes are waiting.
                _tileMemberChanges.Visible = GlobalVariables.Customer?.MemberPortal ?? false;
                _tileJoinApplications = CreateTile(today, Localization.Generic.StartJoinApplications, ColorPending, TileItemSize.Wide,
                    () => OpenList(typeof(MembershipApplication), MembershipApplication.WaitingFilter));
                // Same rule for join applications, tied to the portal join setting.
                _tileJoinApplications.Visible = GlobalVariables.Customer?.PortalJoin ?? false;
                // Εκκρεμότητες
                if (GlobalVariables.IsLicensed(typeof(Request)))
                {
                    _tilePendingRequests = CreateTile(today, Localization.Generic.StartPendingRequests, ColorPending, TileItemSize.Wide,
                        () => OpenList(typeof(Request), Request.PendingFilter));
                    _tilePendingDocuments = CreateTile(today, Localization.Generic.StartPendingDocuments, ColorPending, TileItemSize.Wide,
                        () => OpenList(typeof(Registry), Registry.PendingFilter));
                    _tileHearings = CreateTile(today, Localization.Generic.StartHearings, ColorPending, TileItemSize.Wide,
                        () => OpenList(typeof(Lawsuit), Lawsuit.UpcomingHearingFilter));
                    _tileWaitingApplications = CreateTile(today, Localization.Generic.StartWaitingApplications, ColorPending, TileItemSize.Wide,
                        () => OpenList(typeof(LawsuitApplication), LawsuitApplication.WaitingFilter));
                }
                if (GlobalVariables.IsLicensed(typeof(Event)))
                {
                    _tileEvents = CreateTile(today, Localization.Generic.StartEventsAnswering, ColorPending, TileItemSize.Wide,
                        () => OpenList(typeof(Event), Event.AnsweringFilter));
                    // Hidden until LoadStatistics finds at least one event.
                    _tileEvents.Visible = false;
                }
                if (GlobalVariables.IsLicensed(typeof(GeneralAssembly)))
                {
                    _tileAssembly = CreateTile(today, typeof(GeneralAssembly).GetCaption(), ColorPending, TileItemSize.Wide,
                        OpenAssembly);
                    // Hidden until a next assembly is found. Its click goes to OpenAssembly, which
                    // chooses between check-in and the list.
                    _tileAssembly.Visible = false;
                }
                if (GlobalVariables.IsLicensed(typeof(BoardMeeting)))
                {
                    _tileBoardMeeting = CreateTile(today, Localization.Generic.StartBoardMeeting, ColorPending, TileItemSize.Wide,
                        () => OpenList(typeof(BoardMeeting), BoardMeeting.UpcomingFilter));
                    // Hidden until LoadStatistics finds a next meeting.
                    _tileBoardMeeting.Visible = false;
                }
                if (GlobalVariables.IsLicensed(typeof(BoardTerm)))
                {
                    _tileDeadlines = CreateTile(today, Localization.Generic.StartDeadlines, ColorPending, TileItemSize.Wide,
                        ShowDeadlines);
                    // Hidden until there are deadlines. Its click shows the stored list instead of
                    // opening a grid.
                    _tileDeadlines.Visible = false;
                }
                if (GlobalVariables.IsLicensed(typeof(Benefit)))
                {
                    _tileBenefits = CreateTile(today, Localization.Generic.StartBenefits, ColorPending, TileItemSize.Wide,
                        () => OpenList(typeof(Benefit), Benefit.OpenFilter));
                    _tileBenefits.Visible = false;
                }
                _tileBudget = CreateTile(today, string.Format(Localization.Generic.StartBudget, DateTime.Today.Year), ColorPayments, TileItemSize.Wide,
                    () => OpenList(typeof(Budget), Budget.ThisYearFilter));
                // Hidden until a budget for the current year exists. The year in the caption is
                // fixed when the tile is built.
                _tileBudget.Visible = false;
                if (GlobalVariables.IsLicensed(typeof(SubscriptionBatch)))
                {
                    _tileDuesAfterLeaving = CreateTile(today, Localization.Generic.StartDuesAfterLeaving, ColorOverdue, TileItemSize.Wide,
                        CorrectDuesAfterLeaving);
                    // Shown only when dues after leaving are found. Its click runs the correction
                    // instead of opening a list.
                    _tileDuesAfterLeaving.Visible = false;
                }
                // The today group is added before the shortcut group.
                _tileControl.Groups.Add(today);
            }

            // Συντομεύσεις
            var quick = new TileGroup { Text = Localization.Generic.StartQuickActions };
            // Every shortcut except Refresh needs a club. The Refresh tile is always added, and
            // without a club LoadStatistics returns at once.
            if (HasClub)
            {
                // Το ίδιο Ctrl+K που ανοίγει την αναζήτηση από οπουδήποτε στο πρόγραμμα
                if (frmFluentMain.CanSearchMembers)
                    CreateActionTile(quick, Localization.Generic.MemberSearch + " (Ctrl+K)", "SvgImages/Icon Builder/Actions_Zoom.svg",
                        () => (GlobalVariablesWin.MainForm as frmFluentMain)?.ShowMemberSearch());
                // Αναζήτηση μέλους και είσπραξη
                if (frmFluentMain.CanSearchMembers && GlobalVariables.IsLicensed(typeof(Installment)))
                    CreateActionTile(quick, Localization.Generic.CollectPayment, "SvgImages/Icon Builder/Business_Cash.svg", CollectPayment);
                CreateActionTile(quick, Localization.Generic.StartNewMember, "SvgImages/Icon Builder/Actions_AddCircled.svg", NewMember);
                if (GlobalVariables.IsLicensed(typeof(SubscriptionBatch)))
                    CreateActionTile(quick, Localization.Generic.MonthlyDues, "SvgImages/Icon Builder/Business_EuroCircled.svg", OpenMonthlyDues);
                // Ανοίγουν ως απλός πίνακας
                CreateActionTile(quick, typeof(Member).GetCaption(CaptionType.Plural), typeof(Member).GetClassSettings()?.SvgImage, () => this.OpenList(typeof(Member)));
                // Like the members tile, these three open an unfiltered grid through the instance
                // OpenList overload, titled with the plural caption and using the class image.
                CreateActionTile(quick, typeof(Installment).GetCaption(CaptionType.Plural), typeof(Installment).GetClassSettings()?.SvgImage, () => this.OpenList(typeof(Installment)));
                CreateActionTile(quick, typeof(InstallmentTransaction).GetCaption(CaptionType.Plural), typeof(InstallmentTransaction).GetClassSettings()?.SvgImage, () => this.OpenList(typeof(InstallmentTransaction)));
                CreateActionTile(quick, typeof(Message).GetCaption(CaptionType.Plural), typeof(Message).GetClassSettings()?.SvgImage, () => this.OpenList(typeof(Message)));
            }
            // Refresh skips the one-minute rule, but it still returns at once while a load is
            // running.
            CreateActionTile(quick, Localization.Generic.StartRefresh, "SvgImages/Icon Builder/Actions_Refresh.svg", LoadStatistics);
            _tileControl.Groups.Add(quick);
        }

        /// <summary>
        /// Every figure tile holds three elements in this order: title, large value and detail
        /// line. SetTile writes to indexes 1 and 2 and depends on that order. The value starts as
        /// an ellipsis until the first refresh.
        /// </summary>
        TileItem CreateTile(TileGroup group, string title, Color color, TileItemSize size, Action onClick)
        {
            var tile = new TileItem { ItemSize = size };
            tile.AppearanceItem.Normal.BackColor = color;
            tile.AppearanceItem.Normal.BorderColor = color;
            tile.AppearanceItem.Normal.ForeColor = Color.White;
            tile.Elements.Add(new TileItemElement { Text = title, TextAlignment = TileItemContentAlignment.TopLeft });
            var value = new TileItemElement { Text = "…", TextAlignment = TileItemContentAlignment.MiddleLeft };
            // The value font is 20 points times the text scale, in bold.
            value.Appearance.Normal.Font = new Font(DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont.FontFamily,
                                                   20 * UserConfiguration.TextScale, FontStyle.Bold);
            value.Appearance.Normal.ForeColor = Color.White;
            tile.Elements.Add(value);
            tile.Elements.Add(new TileItemElement { Text = string.Empty, TextAlignment = TileItemContentAlignment.BottomLeft });
            // A null action makes the click do nothing.
            tile.ItemClick += (s, e) => onClick?.Invoke();
            group.Items.Add(tile);
            return tile;
        }

        /// <summary>A small tile with an image and a caption, in the action colour.</summary>
        void CreateActionTile(TileGroup group, string title, string svgImage, Action onClick)
        {
            // Builds a medium tile with the image at the top and the caption at the bottom. It has
            // only two elements, so SetTile must not be used on it.
            var tile = new TileItem { ItemSize = TileItemSize.Medium };
            tile.AppearanceItem.Normal.BackColor = ColorAction;
            tile.AppearanceItem.Normal.BorderColor = ColorAction;
            tile.AppearanceItem.Normal.ForeColor = Color.White;

            var image = new TileItemElement();
            // The image is recoloured for the dark background. OnDarkTile passes a null image
            // through, which leaves a tile with only its caption.
            image.ImageOptions.SvgImage = OnDarkTile(ImageFunctions.GetDevExpressSVGImage(svgImage));
            // The image is 32 pixels square times the text scale, so 40 at a scale of 1.25.
            image.ImageOptions.SvgImageSize = new Size((int)(32 * UserConfiguration.TextScale),
                                                      (int)(32 * UserConfiguration.TextScale));
            image.ImageOptions.ImageAlignment = TileItemContentAlignment.TopCenter;
            tile.Elements.Add(image);
            tile.Elements.Add(new TileItemElement { Text = title, TextAlignment = TileItemContentAlignment.BottomCenter });
            tile.ItemClick += (s, e) => onClick?.Invoke();
            group.Items.Add(tile);
        }

        /// <summary>The shared images draw in a dark grey; this copy of the image replaces that
        /// colour with white so it shows on a dark tile.</summary>
        static DevExpress.Utils.Svg.SvgImage OnDarkTile(DevExpress.Utils.Svg.SvgImage image)
        {
            // The image is written out as SVG text, edited as a string and loaded back as a new
            // image object.
            if (image == null) return null;
            using (var source = new MemoryStream())
            {
                image.Save(source);
                // Three replacements: the class attribute, the matching style selector and the
                // colour value. The colour match ignores letter case, so both upper and lower case
                // forms are changed.
                var svg = Encoding.UTF8.GetString(source.ToArray())
                                     .Replace("class=\"Black\"", "class=\"OnDarkTile\"")
                                     .Replace(".Black{", ".OnDarkTile{")
                                     .Replace("#727272", "#FFFFFF", StringComparison.OrdinalIgnoreCase);
                using (var target = new MemoryStream(Encoding.UTF8.GetBytes(svg)))
                    return DevExpress.Utils.Svg.SvgImage.FromStream(target);
            }
        }

        /// <summary>
        /// Index 1 is the value and index 2 the detail, as CreateTile lays them out. Omitting the
        /// detail clears that line.
        /// </summary>
        static void SetTile(TileItem tile, string value, string detail = "")
        {
            if (tile == null) return;
            tile.Elements[1].Text = value;
            tile.Elements[2].Text = detail;
        }

        /// <summary>
        /// Opens an unfiltered grid document with the type's plural caption and class image.
        /// Nothing happens when there is no main window.
        /// </summary>
        void OpenList(Type type)
        {
            var svg = ImageFunctions.GetDevExpressSVGImage(type.GetClassSettings()?.SvgImage);
            GlobalVariablesWin.MainForm?.AddDocument(typeof(xucGrid), type.GetCaption(CaptionType.Plural),
                                                        type, svg);
        }

        /// <summary>
        /// Opens a filtered list. It only does so when the main window is an frmFluentMain;
        /// otherwise the click does nothing.
        /// </summary>
        static void OpenList(Type type, BaseFilterItem filter, Framework.Enums.Period? period = null)
        {
            (GlobalVariablesWin.MainForm as frmFluentMain)?.OpenList(type, filter, period);
        }

        /// <summary>Οι εισπράξεις της τρέχουσας εβδομάδας</summary>
        static GridViewFilterItem PaymentsThisWeekFilter
        {
            // Built anew on every read, so the week follows today's date. The tile click and the
            // worker query both use it. Both ends of the week are inclusive, and only cash-in
            // transactions count.
            get
            {
                var (from, to) = DateFunctions.GetCurrentWeek(DateTime.Today);
                var criteria = CriteriaOperator.Parse("[TransactionType] = ? AND [TransactionDate] >= ? AND [TransactionDate] <= ?",
                    TransactionType.CashIn, from, to);
                return new GridViewFilterItem(Localization.Generic.StartPaymentsThisWeek,
                                              string.Empty, criteria);
            }
        }

        static GridViewFilterItem BirthdaysTodayFilter
        {
            // Matches active members whose birth day and month equal today's, ignoring the year. A
            // 29 February birthday therefore matches only in leap years.
            get
            {
                var criteria = CriteriaOperator.And(Member.GetActiveMemberCriteria(null),
                    CriteriaOperator.Parse("GetDay([DateOfBirth]) = ? AND GetMonth([DateOfBirth]) = ?",
                                           DateTime.Today.Day, DateTime.Today.Month));
                return new GridViewFilterItem(Localization.Generic.StartBirthdaysToday,
                                              string.Empty, criteria);
            }
        }

        /// <summary>Γρήγορη καταχώρηση νέου μέλους· μετά ξαναφορτώνονται τα νούμερα και τα πρώτα βήματα</summary>
        void NewMember()
        {
            // The callback runs after the quick entry. LoadStatistics is posted through
            // BeginInvoke, so it starts on this control's thread after the callback returns, while
            // LoadSetup runs at once.
            Edit.xucMemberQuick.Open(() =>
            {
                if (IsDisposed) return;
                BeginInvoke(new Action(LoadStatistics));
                LoadSetup();
            });
        }

        /// <summary>Αναζήτηση μέλους και άνοιγμα της είσπραξης</summary>
        void CollectPayment()
        {
            // Choose returns a nullable member key; null means no member was chosen, and nothing
            // opens.
            var member = frmMemberSearch.Choose(FindForm(), Localization.Generic.CollectPayment);
            if (member == null) return;
            using (var dialog = new frmDialog(new xucPayment(member.Value, null), null))
                dialog.ShowDialog(FindForm());
            // Refreshes once the dialog closes, whatever was done in it.
            LoadStatistics();
        }

        /// <summary>The queries run off the UI thread; a tile is not touched until the answer
        /// has come back.</summary>
        public async void LoadStatistics()
        {
            // Returns without work when there is no club or when a load is already running. The
            // time is stamped before the queries, so the one-minute check counts from the start of
            // this load.
            if (!HasClub || _loading) return;
            _loading = true;
            _lastLoaded = DateTime.Now;
            try
            {
                // All queries run on a pool thread. The await resumes on the UI thread, where the
                // tiles are written.
                var statistics = await Task.Run(CalculateStatistics);
                if (IsDisposed) return;

                // A failed pass, or one without a session, puts a dash and the not-available text
                // on the count tiles listed here. Every other tile keeps its last state.
                if (statistics == null)
                {
                    foreach (var tile in new[] { _tileDueToday, _tileOverdue, _tilePayments, _tileActiveMembers, _tileBirthdays,
                                                 _tilePendingRequests, _tilePendingDocuments, _tileHearings, _tileWaitingApplications,
                                                 _tileVouchers, _tileMemberChanges, _tileJoinApplications, _tileEvents })
                        SetTile(tile, "—", Localization.Generic.StartNotAvailable);
                }
                else
                {
                    // The amount goes in the value and the count in the detail line; 3
                    // installments totalling 150 show 150.00 € with 3 filled into StartItems.
                    SetTile(_tileDueToday, statistics.DueTodayAmount.ToString(AMOUNT_FORMAT),
                        string.Format(Localization.Generic.StartItems, statistics.DueTodayCount));
                    SetTile(_tileOverdue, statistics.OverdueAmount.ToString(AMOUNT_FORMAT),
                        string.Format(Localization.Generic.StartItems, statistics.OverdueCount));
                    SetTile(_tilePayments, statistics.PaymentsAmount.ToString(AMOUNT_FORMAT),
                        string.Format(Localization.Generic.StartItems, statistics.PaymentsCount));
                    SetTile(_tileActiveMembers, statistics.ActiveMembers.ToString("#,##0"));
                    SetTile(_tileBirthdays, statistics.Birthdays.ToString("#,##0"));

                    if (statistics.Vouchers != null)
                        ShowVouchers(statistics.Vouchers);

                    // The detail shows the date of the oldest waiting change when there is one.
                    SetTile(_tileMemberChanges, statistics.MemberChanges.Count.ToString("#,##0"),
                        statistics.MemberChanges.Oldest is DateTime oldestChange
                            ? string.Format(Localization.Generic.StartMemberChangesDetail, oldestChange) : string.Empty);
                    // Visible while changes are waiting, even without the portal, and always while
                    // the portal is on.
                    _tileMemberChanges.Visible = statistics.MemberChanges.Count > 0 || (GlobalVariables.Customer?.MemberPortal ?? false);

                    SetTile(_tileJoinApplications, statistics.JoinApplications.Count.ToString("#,##0"),
                        statistics.JoinApplications.Oldest is DateTime oldestApplication
                            ? string.Format(Localization.Generic.StartJoinApplicationsDetail, oldestApplication) : string.Empty);
                    _tileJoinApplications.Visible = statistics.JoinApplications.Count > 0 || (GlobalVariables.Customer?.PortalJoin ?? false);

                    var pending = statistics.Pending;
                    if (pending != null)
                    {
                        // The request detail is chosen in this order: the set-up hint when
                        // requests are not set up, otherwise the oldest request date, otherwise
                        // nothing.
                        SetTile(_tilePendingRequests, pending.Requests.ToString("#,##0"),
                            !pending.RequestsSetUp ? Localization.Generic.StartPendingRequestsSetUp
                            : pending.OldestRequest is DateTime oldestRequest
                                ? string.Format(Localization.Generic.StartPendingRequestsDetail, oldestRequest) : string.Empty);
                        SetTile(_tilePendingDocuments, pending.Documents.ToString("#,##0"),
                            !pending.DocumentsSetUp ? Localization.Generic.StartPendingDocumentsSetUp
                            : string.Format(Localization.Generic.StartPendingDocumentsDetail, pending.OverdueDocuments));
                        SetTile(_tileHearings, pending.Hearings.ToString("#,##0"),
                            pending.NextHearing is DateTime nextHearing
                                ? string.Format(Localization.Generic.StartHearingsDetail, nextHearing) : string.Empty);
                        SetTile(_tileWaitingApplications, pending.WaitingApplications.ToString("#,##0"),
                            pending.OldestWaiting is DateTime oldestWaiting
                                ? string.Format(Localization.Generic.StartWaitingApplicationsDetail, oldestWaiting) : string.Empty);
                        // The two lawsuit tiles follow the LawsuitsInUse flag on every refresh.
                        foreach (var tile in new[] { _tileHearings, _tileWaitingApplications })
                            if (tile != null)
                                tile.Visible = pending.LawsuitsInUse;
                    }

                    var events = statistics.Events;
                    if (events != null && _tileEvents != null)
                    {
                        SetTile(_tileEvents, events.Count.ToString("#,##0"), EventsDetail(events));
                        // Hidden again when the count falls to zero.
                        _tileEvents.Visible = events.Count > 0;
                    }

                    if (_tileAssembly != null)
                        ShowAssembly(statistics.Assembly);

                    if (_tileBoardMeeting != null)
                    {
                        _tileBoardMeeting.Visible = statistics.BoardMeeting.HasValue;
                        // The value is the meeting's short day name and day/month; the detail adds
                        // the date and the voter count.
                        if (statistics.BoardMeeting is { } meeting)
                            SetTile(_tileBoardMeeting, $"{meeting.Date:ddd d/M}",
                                string.Format(Localization.Generic.StartBoardMeetingDetail, meeting.Date, meeting.Voters));
                    }

                    // Runs on every refresh; ShowDeadlines returns when its tile was not created.
                    ShowDeadlines(statistics.Deadlines);
                    if (_tileBenefits != null && statistics.Benefits != null)
                        ShowBenefits(statistics.Benefits);
                    // ShowBudget and ShowDuesAfterLeaving check their own tiles.
                    ShowBudget(statistics.Budget);
                    ShowDuesAfterLeaving(statistics.DuesAfterLeaving);
                }

                // The second pass runs whether or not the first one succeeded.
                var nameDays = await Task.Run(CalculateNameDays);
                if (IsDisposed) return;

                // A null result, which comes from a failure, shows a dash and the not-available
                // text. A day with no names shows 0 and an empty detail.
                SetTile(_tileNameDays, nameDays?.Count.ToString("#,##0") ?? "—",
                        nameDays?.Names ?? Localization.Generic.StartNotAvailable);
                // The click filter follows the latest result, and becomes null when there is
                // nothing to filter on.
                _nameDaysFilter = nameDays?.Criteria is null ? null
                    : new GridViewFilterItem(Localization.Generic.StartNameDaysToday, string.Empty, nameDays.Criteria);
            }
            finally { _loading = false; }
        }

        /// <summary>The query half of the refresh, kept free of every GUI object so it can run
        /// on a worker thread. Every session opened here belongs to that thread.</summary>
        static Statistics CalculateStatistics()
        {
            // Everything runs in one session inside one try. Any exception is logged and the whole
            // result becomes null, so no tile is given partial figures.
            try
            {
                using (var session = XPOHelper.CreateSession())
                {
                    // A missing session is returned as null, the same as a failure.
                    if (session == null) return null;

                    var (dueTodayCount, dueTodayAmount) = Installment.SumDueToday(session);
                    var (overdueCount, overdueAmount) = Installment.SumOverdue(session);

                    // The same filter the payments tile opens, so the count shown matches the list
                    // opened on click.
                    var weekFilter = PaymentsThisWeekFilter.Criteria;
                    // Evaluate returns an object; a null result is taken as zero before the
                    // conversion.
                    var paymentsCount = Convert.ToInt32(session.Evaluate<Transaction>(CriteriaOperator.Parse("Count()"), weekFilter) ?? 0);
                    var paymentsAmount = Convert.ToDecimal(session.Evaluate<Transaction>(CriteriaOperator.Parse("Sum([Amount])"), weekFilter) ?? 0m);

                    var activeMembers = Convert.ToInt32(session.Evaluate<Member>(CriteriaOperator.Parse("Count()"), Member.GetActiveMemberCriteria(null)) ?? 0);
                    var birthdays = Convert.ToInt32(session.Evaluate<Member>(CriteriaOperator.Parse("Count()"), BirthdaysTodayFilter.Criteria) ?? 0);

                    // Unlicensed features skip their query and pass null instead; the code that
                    // shows the results treats null as nothing to show.
                    var pending = GlobalVariables.IsLicensed(typeof(Request))
                                  ? PendingWork.Count(session) : null;
                    var vouchers = GlobalVariables.IsLicensed(typeof(Voucher))
                                   ? VoucherApprovals.Count(session, GlobalVariables.CustomerUser?.TransactorRowId) : null;
                    var memberChanges = MemberChange.CountWaiting(session);
                    var joinApplications = MembershipApplication.CountWaiting(session);

                    var events = GlobalVariables.IsLicensed(typeof(Event))
                                 ? Event.SummarizeAnswering(session) : null;
                    var assembly = GlobalVariables.IsLicensed(typeof(GeneralAssembly))
                                   ? AssemblySummary.Next(session, DateTime.Today) : null;
                    var benefits = GlobalVariables.IsLicensed(typeof(Benefit))
                                   ? BenefitWork.Count(session) : null;
                    // The next meeting, if there is one, becomes its date plus the count of its
                    // current items, which the tile shows as voters.
                    var boardMeeting = GlobalVariables.IsLicensed(typeof(BoardMeeting))
                                       ? BoardMeeting.Next(session) is BoardMeeting found
                                         ? ((DateTime, int)?)(found.Date, found.CurrentItems.Count) : null : null;
                    // Deadlines fall back to an empty list rather than null.
                    var deadlines = GlobalVariables.IsLicensed(typeof(BoardTerm))
                                    ? ClubDeadlines.Of(session, DateTime.Today)
                                    : new List<ClubDeadlines.Deadline>();
                    // The budget report is built only when a budget exists for the current year;
                    // otherwise it is null and the tile stays hidden.
                    var budget = Budget.Of(session, DateTime.Today.Year) is Budget current
                                 ? BudgetReport.For(session, current) : null;

                    // Dues after leaving are counted only with the subscription licence; otherwise
                    // null keeps that tile hidden.
                    return new Statistics(
                        dueTodayCount, dueTodayAmount,
                        overdueCount, overdueAmount,
                        paymentsCount, paymentsAmount,
                        activeMembers, birthdays,
                        pending, vouchers, memberChanges, joinApplications, events, assembly, benefits, boardMeeting, deadlines, budget,
                        GlobalVariables.IsLicensed(typeof(SubscriptionBatch))
                            ? MemberDues.CountAfterLeaving(session) : null);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Report(ex, nameof(xucStartPage), nameof(CalculateStatistics));
                return null;
            }
        }

        /// <summary>
        /// The detail is chosen in this order: vouchers waiting for this user, then the oldest
        /// waiting date, then nothing. The tile uses the due colour while any voucher waits for
        /// this user, and the pending colour otherwise.
        /// </summary>
        void ShowVouchers(VoucherApprovals vouchers)
        {
            if (_tileVouchers == null) return;
            SetTile(_tileVouchers, vouchers.Waiting.ToString("#,##0"),
                vouchers.WaitingForYou > 0 ? string.Format(Localization.Generic.StartVouchersWaitingForYou, vouchers.WaitingForYou)
                : vouchers.Oldest is DateTime oldest ? string.Format(Localization.Generic.StartVouchersWaitingDetail, oldest)
                : string.Empty);
            var color = vouchers.WaitingForYou > 0 ? ColorDue : ColorPending;
            _tileVouchers.AppearanceItem.Normal.BackColor = color;
            _tileVouchers.AppearanceItem.Normal.BorderColor = color;
        }

        /// <summary>
        /// Shows the next event's title and seats taken, adding the seat limit when one is set,
        /// then the shortfall to the minimum when bookings are below it. With a limit of 50, 12
        /// taken and a minimum of 20, the seats-of text is followed by 8 as the missing count. With
        /// no NextTitle the line is empty.
        /// </summary>
        static string EventsDetail(EventAnswersSummary events)
        {
            if (events.NextTitle == null)
                return string.Empty;
            var detail = events.NextSeats is int seats
                         ? string.Format(Localization.Generic.StartEventsSeatsOf, events.NextTitle, events.NextSeatsTaken, seats)
                         : string.Format(Localization.Generic.StartEventsSeats, events.NextTitle, events.NextSeatsTaken);
            if (events.NextMinimum is int minimum && events.NextSeatsTaken < minimum)
                detail = string.Format(Localization.Generic.StartEventsMinimum, detail, minimum - events.NextSeatsTaken);
            return detail;
        }

        /// <summary>
        /// Stores the summary for the click handler and hides the tile when there is none. On the
        /// assembly day, with attendance data, the value is the present count and the detail gives
        /// the required and voter numbers. On any other day the value is the next call's day/month.
        /// </summary>
        void ShowAssembly(AssemblySummary assembly)
        {
            _assembly = assembly;
            _tileAssembly.Visible = assembly != null;
            if (assembly == null) return;

            var color = ColorPending;
            if (assembly.IsToday && assembly.Attendance is AssemblyAttendance today)
            {
                SetTile(_tileAssembly, today.Present.ToString("#,##0"),
                    string.Format(Localization.Generic.StartAssemblyToday, today.Required, today.Voters));
                // A required number of 0 never counts as quorum here: 0 required with HasQuorum
                // true stays in the pending colour.
                if (today.Required > 0 && today.HasQuorum)
                    color = ColorDone;
            }
            else
            {
                // Before the day, the detail names the voter count when attendance exists, and
                // otherwise shows the open-roll text.
                SetTile(_tileAssembly, $"{assembly.NextCall:dd/MM}", assembly.Attendance is AssemblyAttendance voters
                    ? string.Format(Localization.Generic.StartAssemblyVoters, assembly.Title, voters.Voters)
                    : string.Format(Localization.Generic.StartAssemblyRollOpen, assembly.Title));
            }
            _tileAssembly.AppearanceItem.Normal.BackColor = color;
            _tileAssembly.AppearanceItem.Normal.BorderColor = color;
        }

        /// <summary>
        /// The value is spending as a percentage of the expense budget, shown as a whole number, so
        /// 4,500 spent of 6,000 gives 75%. A zero budget shows 0% instead of dividing by zero. The
        /// tile turns to the overdue colour once spending passes the budget.
        /// </summary>
        void ShowBudget(BudgetReport.Result budget)
        {
            if (_tileBudget == null) return;
            _tileBudget.Visible = budget != null;
            if (budget == null) return;

            var percent = budget.ExpenseBudget == 0 ? 0m : budget.ExpenseActual / budget.ExpenseBudget * 100;
            SetTile(_tileBudget, percent.ToString("#,##0", System.Globalization.CultureInfo.CurrentCulture) + "%",
                string.Format(Localization.Generic.StartBudgetDetail, budget.IncomeActual, budget.IncomeBudget,
                              budget.ExpenseActual, budget.ExpenseBudget));
            var color = budget.ExpenseActual > budget.ExpenseBudget ? ColorOverdue : ColorPayments;
            _tileBudget.AppearanceItem.Normal.BackColor = color;
            _tileBudget.AppearanceItem.Normal.BorderColor = color;
        }

        /// <summary>
        /// Keeps the list for the click and shows the count. The detail is the late count if any
        /// are late, else the date of the first non-late dated deadline in list order, else the
        /// no-date text. Three deadlines with one late show 3, the late text for 1, and the overdue
        /// colour.
        /// </summary>
        void ShowDeadlines(List<ClubDeadlines.Deadline> deadlines)
        {
            if (_tileDeadlines == null) return;
            _deadlines = deadlines ?? new List<ClubDeadlines.Deadline>();
            _tileDeadlines.Visible = _deadlines.Count > 0;
            if (_deadlines.Count == 0) return;

            var late = _deadlines.Count(d => d.Late);
            var next = _deadlines.Where(d => !d.Late && d.Date.HasValue).Select(d => d.Date).FirstOrDefault();
            SetTile(_tileDeadlines, _deadlines.Count.ToString("#,##0"),
                late > 0 ? string.Format(Localization.Generic.StartDeadlinesLate, late)
                : next is DateTime when ? string.Format(Localization.Generic.StartDeadlinesNext, when)
                : Localization.Generic.StartDeadlinesNoDate);
            var color = late > 0 ? ColorOverdue : ColorPending;
            _tileDeadlines.AppearanceItem.Normal.BackColor = color;
            _tileDeadlines.AppearanceItem.Normal.BorderColor = color;
        }

        /// <summary>
        /// One line of the list: the date as dd/MM/yyyy, or the no-date text, followed by the
        /// deadline text.
        /// </summary>
        static string DeadlineLine(ClubDeadlines.Deadline deadline)
        {
            return deadline.Date is DateTime when ? $"{when:dd/MM/yyyy} · {deadline.Text}"
                                                  : Localization.Generic.StartDeadlinesNoDate + " · " + deadline.Text;
        }

        /// <summary>Η λίστα των προθεσμιών, μόνο για ανάγνωση</summary>
        void ShowDeadlines()
        {
            // The click does nothing when there are no deadlines; otherwise it shows a bulleted
            // list and a hint in a warning message.
            if (_deadlines.Count == 0) return;
            Framework.Win.Functions.ShowMessage(string.Join(Environment.NewLine,
                _deadlines.Select(d => "• " + DeadlineLine(d))) + Environment.NewLine + Environment.NewLine +
                Localization.Generic.StartDeadlinesHint,
                Localization.Generic.StartDeadlines, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Visible only when a result exists and its Count is above zero; otherwise the tile hides
        /// and keeps its old texts.
        /// </summary>
        void ShowDuesAfterLeaving((int Count, int Members, decimal Amount)? dues)
        {
            if (_tileDuesAfterLeaving == null) return;
            _tileDuesAfterLeaving.Visible = dues != null && dues.Value.Count > 0;
            if (dues != null && dues.Value.Count > 0)
                SetTile(_tileDuesAfterLeaving, dues.Value.Count.ToString("#,##0"),
                    string.Format(Localization.Generic.StartDuesAfterLeavingDetail, dues.Value.Members, dues.Value.Amount));
        }

        void CorrectDuesAfterLeaving()
        {
            // Refreshes only when the correction returns true.
            if (MemberDuesCommands.CorrectAfterLeaving(FindForm())) LoadStatistics();
        }

        /// <summary>
        /// Only called when the tile exists. The detail joins whichever parts apply: oldest pending
        /// date, count and amount to pay, and items to hand over, separated by a middle dot. With
        /// nothing to pay or hand over, only the oldest date remains.
        /// </summary>
        void ShowBenefits(BenefitWork work)
        {
            _tileBenefits.Visible = work.Any;
            if (!work.Any) return;

            var details = new List<string>();
            if (work.OldestPending is DateTime oldest)
                details.Add(string.Format(Localization.Generic.StartBenefitsOldest, oldest));
            if (work.ToPay > 0)
                details.Add(string.Format(Localization.Generic.StartBenefitsToPay, work.ToPay, work.ToPayAmount));
            if (work.ToHandOver > 0)
                details.Add(string.Format(Localization.Generic.StartBenefitsToHandOver, work.ToHandOver));
            SetTile(_tileBenefits, work.Pending.ToString("#,##0"), string.Join(" · ", details));
        }

        void OpenAssembly()
        {
            // On the assembly day, with attendance data, the click opens check-in for that
            // assembly. Before that day, or with no summary, it opens the list of upcoming
            // assemblies.
            if (_assembly?.IsToday == true && _assembly.Attendance != null)
                AssemblyCommands.CheckIn(FindForm(), _assembly.AssemblyId);
            else OpenList(typeof(GeneralAssembly), GeneralAssembly.UpcomingFilter);
        }

        /// <summary>
        /// Finds today's entry in the name-day calendar and builds an OR of StartsWith tests on
        /// first name, one per name, so a name also matches longer first names that begin with it.
        /// It then counts the active members who match. The detail shows the first three names,
        /// with an ellipsis when there are more: A, B, C, D gives "A, B, C…". A day without names
        /// returns zero and no criteria, and an exception is logged and returns null.
        /// </summary>
        static NameDaysResult CalculateNameDays()
        {
            try
            {
                // The time part of the calendar date is dropped before comparing it with today.
                var today = GreekNameDays.Namedays().FirstOrDefault(n => n.Date.Date == DateTime.Today);
                if (today == null || today.Names == null || today.Names.Count == 0)
                    return new NameDaysResult(0, string.Empty, null);

                var criteria = new GroupOperator(GroupOperatorType.Or,
                    today.Names.Select(name => new FunctionOperator(FunctionOperatorType.StartsWith,
                        new OperandProperty(nameof(Member.FirstName)), new OperandValue(name))).Cast<CriteriaOperator>());

                // This is a separate session from the statistics pass, opened on this worker
                // thread.
                using (var session = XPOHelper.CreateSession())
                {
                    // The combined filter is returned, so the tile click lists the same members
                    // that were counted.
                    var filter = CriteriaOperator.And(Member.GetActiveMemberCriteria(null), criteria);
                    var count = Convert.ToInt32(session.Evaluate<Member>(CriteriaOperator.Parse("Count()"), filter) ?? 0);
                    var names = string.Join(", ", today.Names.Take(3));
                    if (today.Names.Count > 3) names += "…";
                    return new NameDaysResult(count, names, filter);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Report(ex, nameof(xucStartPage), nameof(CalculateNameDays));
                return null;
            }
        }
    }
}
