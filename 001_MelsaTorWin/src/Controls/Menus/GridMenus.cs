/*
 * Builds the ribbon buttons and grid row context-menu items for the application's list grids, with
 * one static factory per kind of record. Each click handler finds its grid by casting the sender
 * to RibbonBarManager and taking Ribbon.Parent as xucGrid, then reads the focused or selected rows
 * through GetFocusedDBItemRecordId and GetFocusedDBItem. A handler then does one of three things:
 * opens a form, runs a long job through Functions.ShowBatchOperations with an OperationContext on
 * a worker thread, or changes and commits the record itself. Most handlers reload the grid with
 * LoadData afterwards, and check IsDisposed first where the reload happens later. The voucher
 * handlers keep the local Approved/Issued status in step with the club server's redeem-code calls,
 * so the order of the status change, the server call and the undo matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Utils.Menu;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraReports.UI;
using Framework;
using Framework.Automations;
using Framework.BatchOperations;
using Framework.Entities.Automations;
using Framework.Entities.Customers;
using Framework.Entities.Transactors;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Functions;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Grid;
using Framework.Win.Forms;
using Framework.XPO;
using MelsaTor.Core;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Requests;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Controls.Dialog;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using Message = MelsaTor.Core.Entities.Messages.Message;

namespace MelsaTor.Win.Controls.Menus
{
    public partial class GridMenus
    {
        /// <summary>
        /// Shared by the ribbon reply button and the row-menu reply item, so both show the same
        /// icon.
        /// </summary>
        public const string RegistryReplyImage = "SvgImages/Icon Builder/Actions_Send.svg";

        #region Menu: Member
        /// <summary>
        /// Returns five items in this order: the send-message submenu, the e-mail validation
        /// button, the certificate button, the privacy record menu and the anonymise button. Only
        /// the validation and anonymise handlers are defined here; the certificate and privacy
        /// commands build their own items.
        /// </summary>
        public static List<BarItem> GetMenu_Member()
        {
            BarButtonItem email = new BarButtonItem() { Caption = typeof(Email).GetCaption() };
            // The sender passed on is the RibbonBarManager. The private helper overload uses it to
            // find the grid and its selected members.
            email.ItemClick += (s, e) => ShowNewMessageForm(s, MessageType.Email);
            BarButtonItem sms = new BarButtonItem() { Caption = typeof(SMS).GetCaption() };
            // Same path as the e-mail item; only the message type differs, which picks the mobile
            // number as the address.
            sms.ItemClick += (s, e) => ShowNewMessageForm(s, MessageType.SMS);

            // The submenu borrows the Email class's configured icon and groups both message kinds
            // under one entry.
            BarSubItem sendMessage = new BarSubItem()
            {
                Caption = Generic.SendMessage,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(typeof(Email).GetClassSettings().SvgImage) },
                ItemLinks = { email, sms }
            };

            // Checks the e-mail addresses of the visible members through a paid service, after
            // showing the price and checking the customer's balance.
            BarButtonItem validate = new BarButtonItem()
            {
                Caption = Generic.ValidateEmailAddresses,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_CheckCircled.svg") }
            };
            // The order of steps matters: gather addresses, price them, check the balance, ask the
            // user, then run the batch. Each earlier step can end the click without spending
            // anything.
            validate.ItemClick += (s, e) => {
                // Get the current grid
                var manager = s as RibbonBarManager;
                var xuc = manager?.Ribbon.Parent as xucGrid;
                // With no grid there are no rows to check, so the click does nothing and shows no
                // message.
                if (manager == null || xuc == null)
                {
                    return;
                }

                // Gather the visible members that can be verified: have an email and haven't already bounced
                var memberList = new List<TransactorBase>();
                // Walks every visible row, not just the selected ones. GetVisibleRowHandle turns
                // the visible index into a row handle, and IsDataRow skips group rows, which have
                // no member behind them.
                for (int i = 0; i < xuc.GridView.RowCount; i++)
                {
                    var rowHandle = xuc.GridView.GetVisibleRowHandle(i);
                    if (!xuc.GridView.IsDataRow(rowHandle))
                    {
                        continue;
                    }
                    // Only members with a non-blank e-mail that no check has found undeliverable are
                    // sent for checking. Already bounced or empty addresses are not charged.
                    if (xuc.GridView.GetRow(rowHandle) is not Member member ||
                        member.EmailStatus is EmailStatus.InvalidSyntax or EmailStatus.NotFound || String.IsNullOrWhiteSpace(member.Email))
                    {
                        continue;
                    }
                    memberList.Add(member);
                }

                // Nothing to verify
                if (memberList.Count == 0)
                {
                    // Reached when every visible row was skipped, for example when all the members
                    // have blank or already failed addresses.
                    XtraMessageBox.Show(Generic.ValidateEmailAddressesNoEmailsFound, Generic.ValidateEmailAddresses, MessageBoxButtons.OK);
                    return;
                }

                // Price and balance
                decimal price = memberList.Count * Framework.WebApi.Client.Estimates.AddressCheck;
                // The balance is read once, at click time. It is not read again before the job
                // runs.
                decimal balance = GenericFunctions.GetCustomer().Balance;

                // Only a strictly higher price is refused. A price equal to the balance goes on to
                // the question.
                if (price > balance)
                {
                    // The message shows the count, the price and the balance, so the user can see
                    // how far short the balance is.
                    XtraMessageBox.Show(String.Format(Generic.ValidateEmailAddressesInsufficientBalance, memberList.Count, price, balance),
                        Generic.ValidateEmailAddresses, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Ask
                if (XtraMessageBox.Show(String.Format(Generic.ValidateEmailAddressesQuestion, memberList.Count, price),
                    Generic.ValidateEmailAddresses, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }

                // Run
                MethodExecutionDelegate method = async (CancellationToken cancellationToken, ProgressBarUpdateDelegate progressBar, LogUpdateDelegate gridLog,
                    UserInteractionDelegate userInteraction, PauseTokenSource pauseToken) =>
                {
                    // Email.Validate runs on a thread-pool thread so the progress window stays
                    // responsive. The OperationContext hands it the cancellation token, progress
                    // bar, log, user interaction and pause token of that window.
                    await Task.Run(() => Email.Validate(memberList, new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken)));
                };
                // ShowBatchOperations returns the progress form, or null. The validation results
                // are only shown once the grid is reloaded through the handler below.
                var frmWait = Functions.ShowBatchOperations(Generic.ValidateEmailAddresses, method, true, true, false, false, false, false, false);
                if (frmWait != null)
                {
                    // The reload waits for the progress form to close, so the grid shows the
                    // statuses written by the job. The IsDisposed check covers a grid that was
                    // closed while the job ran.
                    frmWait.FormClosed += (_, _) =>
                    {
                        if (!xuc.IsDisposed)
                        {
                            xuc.LoadData();
                        }
                    };
                }
            };

            // Anonymisation itself is done by MemberPrivacyCommands.Anonymise; this item only
            // supplies the owner form and the reload.
            BarButtonItem anonymise = new BarButtonItem()
            {
                Caption = Generic.AnonymiseMembers,
                Hint = Generic.AnonymiseMembersHint,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Clear.svg") }
            };
            anonymise.ItemClick += (s, e) => {
                // Get the grid to reload
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                // Anonymise runs even when no grid was found, with a null owner. The grid is
                // reloaded only when it reports true and the grid is still alive.
                if (MemberPrivacyCommands.Anonymise(xuc?.FindForm()) && xuc != null && !xuc.IsDisposed)
                {
                    xuc.LoadData();
                }
            };

            // The certificate and privacy commands get a function rather than values. At click
            // time it maps the sender to the owner form and the focused record id, so the row
            // focused at that moment is used.
            return new List<BarItem>()
            {
                sendMessage,
                validate,
                MemberCertificateCommands.Button(s => ((s as RibbonBarManager)?.Ribbon.FindForm(), GetFocusedDBItemRecordId(s))),
                MemberPrivacyCommands.RecordMenu(s => ((s as RibbonBarManager)?.Ribbon.FindForm(), GetFocusedDBItemRecordId(s))),
                anonymise
            };
        }

        /// <summary>
        /// Creates a new e-mail or SMS in a nested session of parentSession and adds one recipient
        /// per member with a usable address. It then opens the message editor without blocking.
        /// addressOf picks the address, fill lets the caller add more to the message, and loadData
        /// is handed to the editor form.
        /// </summary>
        public static void ShowNewMessageForm(IDBItemSession parentSession, IEnumerable<Member> members, MessageType messageType, 
            Form owner, Action loadData = null, Func<Member, string> addressOf = null, Action<Message> fill = null)
        {
            // Address to send to
            addressOf ??= member => (messageType == MessageType.Email ? member.Email : member.Mobile);

            // Prepare form for new message
            DBItemNestedSession nestedSession = new DBItemNestedSession(parentSession);
            // Only Email and SMS have a message class. Any other type gives null and ends the call
            // before the wait form is shown.
            Message message = messageType switch 
            { 
                MessageType.Email => new Email(nestedSession), 
                MessageType.SMS => new SMS(nestedSession), 
                _ => null
            };
            if (message == null)
            {
                return;
            }

            // Caller-specific additions
            fill?.Invoke(message);

            // Message recipients
            Functions.ShowWaitForm(owner, Generic.New + " " + message.GetType().GetCaption());
            // Counts only members who refuse this kind of message. Members with a blank address
            // are left out silently and are not counted.
            int skipped = 0;
            foreach (Member member in members)
            {
                // With the default addressOf, e-mail uses Member.Email and SMS uses Member.Mobile.
                string address = addressOf(member);
                if (string.IsNullOrEmpty(address))
                {
                    continue;
                }
                // Checked after the address, so a member with no address is never counted as
                // refusing.
                if (member.RefusesMessages(messageType))
                {
                    skipped++;
                    continue;
                }
                // The recipient is created in the message's session. GetNestedObject gives the
                // member as seen by the nested session, so the recipient and the member belong to
                // the same session.
                MessageRecipient messageRecipient = new MessageRecipient(message.Session)
                {
                    TransactorId = nestedSession.GetNestedObject<Member>(member),
                    Recipient = address
                };
                // Duplicate members in the input give duplicate recipients; nothing here removes
                // repeats.
                message.MessageRecipients.Add(messageRecipient);
            }

            // The editor is shown without blocking, so the wait form is closed right after it
            // appears and not after the message is saved.
            new frmEdit(new Controls.Edit.xucMessage(message), loadData).Show();
            Functions.CloseWaitForm();
            // Example: 3 of 20 selected members refuse SMS. The editor opens with 17 recipients at
            // most, and this note reports 3.
            if (skipped > 0)
            {
                Functions.ShowMessage(
                    string.Format(messageType == MessageType.SMS ? Generic.MessageLeftOutSms : Generic.MessageLeftOutEmail, skipped),
                    message.GetType().GetCaption(), MessageBoxIcon.Information);
            }
        }
        #endregion

        #region Menu: SubscriptionBatch
        /// <summary>
        /// Returns three items: the monthly dues dialog and two batch jobs that create or delete
        /// the installments of the focused subscription batch.
        /// </summary>
        public static List<BarItem> GetMenu_SubscriptionBatch()
        {
            BarButtonItem monthlyDues = new BarButtonItem()
            {
                Caption = Generic.MonthlyDues,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Business_EuroCircled.svg") }
            };
            monthlyDues.ItemClick += (s, e) => {
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                // The dialog gets a callback that reloads the grid. It is shown modally and
                // disposed by the using block once it closes.
                using (frmMonthlyDues f = new frmMonthlyDues(() =>
                {
                    if (xuc != null && !xuc.IsDisposed)
                    {
                        xuc.LoadData();
                    }
                }))
                {
                    // A null owner is passed when no grid was found; the dialog still opens.
                    f.ShowDialog(xuc?.FindForm());
                }
            };

            BarButtonItem createInstallments = new BarButtonItem()
            {
                Caption = Generic.CreateInstallments,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Business Objects/BO_Sale.svg") }
            };
            // Loads the focused batch in its own session, then creates its subscriptions in a
            // batch job and reloads the grid when the job ends.
            createInstallments.ItemClick += (s, e) => {
                // Get record
                var objectId = GetFocusedDBItemRecordId(s);
                // No focused record, for example a group row, means nothing to do.
                if (!objectId.HasValue)
                {
                    return;
                }
                // A fresh session rather than the grid's. The row used by the background job
                // belongs to this session, apart from the objects the grid holds.
                DBItemSession session = XPOHelper.CreateSession();
                SubscriptionBatch row = session.GetObjectByKey(session.GetClassInfo<SubscriptionBatch>(), objectId) as SubscriptionBatch;
                // The record may have been deleted since the grid was loaded, in which case the
                // key gives no object.
                if (row == null)
                {
                    return;
                }

                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;

                MethodExecutionDelegate method = async (CancellationToken cancellationToken, 
                    ProgressBarUpdateDelegate progressBar, LogUpdateDelegate gridLog, UserInteractionDelegate userInteraction, PauseTokenSource pauseToken) =>
                {
                    // CreateSubscriptions runs on a worker thread. The grid reload follows only
                    // after it finishes.
                    await Task.Run(() =>
                        row.CreateSubscriptions(new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken)));
                    // The grid may have been closed during the job, so it is reloaded only if
                    // still alive.
                    if (xuc != null && !xuc.IsDisposed)
                    {
                        xuc.LoadData();
                    }
                };
                // This call's result is not kept. The reload is part of the job delegate, unlike
                // the validation handler, which waits for the form to close.
                Functions.ShowBatchOperations(Generic.CreateInstallments, method, true, true, false, false, false, false, false);
            };

            BarButtonItem deleteInstallments = new BarButtonItem()
            {
                Caption = Generic.DeleteInstallments,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Trash.svg") }
            };
            // Same pattern as creating installments, with a confirmation before the deletion job
            // starts.
            deleteInstallments.ItemClick += (s, e) => {
                // Get record
                var objectId = GetFocusedDBItemRecordId(s);
                if (!objectId.HasValue)
                {
                    return;
                }
                DBItemSession session = XPOHelper.CreateSession();
                SubscriptionBatch row = session.GetObjectByKey(session.GetClassInfo<SubscriptionBatch>(), objectId) as SubscriptionBatch;
                if (row == null)
                {
                    return;
                }
                // The question is the generic delete question, filled with the action's caption
                // and the batch header.
                if (XtraMessageBox.Show(String.Format(Framework.Localization.Generic.DeleteQuestion, Generic.DeleteInstallments + ": " + row.Header),
                    Generic.DeleteInstallments, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;

                MethodExecutionDelegate method = async (CancellationToken cancellationToken,
                    ProgressBarUpdateDelegate progressBar, LogUpdateDelegate gridLog, UserInteractionDelegate userInteraction, PauseTokenSource pauseToken) =>
                {
                    await Task.Run(() =>
                        row.DeleteSubscriptions(new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken)));
                    if (xuc != null && !xuc.IsDisposed)
                    {
                        xuc.LoadData();
                    }
                };
                Functions.ShowBatchOperations(Generic.DeleteInstallments, method, true, true, false, false, false, false, false);
            };

            return new List<BarItem>()
            {
                monthlyDues,
                createInstallments,
                deleteInstallments
            };
        }
        #endregion

        #region Menu: AccountingArticle
        /// <summary>
        /// Returns a single item that creates or updates the missing accounting articles in a batch
        /// job.
        /// </summary>
        public static List<BarItem> GetMenu_AccountingArticle()
        {
            BarButtonItem createMissingArticles = new BarButtonItem()
            {
                Caption = Generic.CreateMissingArticles,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Business Objects/BO_Invoice.svg") }
            };
            createMissingArticles.ItemClick += (s, e) => {
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;

                // The job runs without a focused record; it works on the whole set of articles.
                MethodExecutionDelegate method = async (CancellationToken cancellationToken,
                    ProgressBarUpdateDelegate progressBar, LogUpdateDelegate gridLog, UserInteractionDelegate userInteraction, PauseTokenSource pauseToken) =>
                {
                    var context = new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken);
                    // Reports the starting status with the operation's caption before any work is
                    // done.
                    context.ReportProgress(0, 0, Generic.CreateMissingArticles);

                    (int created, int updated) = await Task.Run(() =>
                    {
                        using DBItemSession session = XPOHelper.CreateSession();
                        // The session is created and disposed on the worker thread. It returns how
                        // many articles were created and how many were updated.
                        return AccountingPosting.CreateMissingArticles(session);
                    });

                    // For example, 3 created and 1 updated are formatted into the ArticlesCreated
                    // text and written to the job's log.
                    context.Log(new OperationLogMessage(NotificationType.Information,
                        String.Format(Generic.ArticlesCreated, created, updated)));

                    if (xuc != null && !xuc.IsDisposed)
                    {
                        xuc.LoadData();
                    }
                };
                Functions.ShowBatchOperations(Generic.CreateMissingArticles, method, true, true, false, false, false, false, false);
            };

            return new List<BarItem>()
            {
                createMissingArticles
            };
        }
        #endregion

        #region Menu: Transaction
        /// <summary>
        /// Returns a receipt button for the focused transaction and a bank import button.
        /// </summary>
        public static List<BarItem> GetMenu_Transaction()
        {
            // The receipt button reads the focused Transaction's own TransactionId as the id of
            // the receipt.
            List<BarItem> returnList = new List<BarItem>()
            {
                ReceiptButton(s => GetFocusedDBItem<Transaction>(s)?.TransactionId)
            };

            // The import opens frmBankImport without blocking and does not reload the grid.
            BarButtonItem import = new BarButtonItem() {Caption = Generic.Import + " " + typeof(Transaction).GetCaption(CaptionType.Plural).ToLower(),
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Spreadsheet/InsertTableRowsBelow.svg") } };
            import.ItemClick += (s, e) => {
                // Create form
                var frmEdit = new frmBankImport();
                frmEdit.Show();
            };
            returnList.Add(import);

            return returnList;
        }
        #endregion

        #region Menu: AutomationDBItem
        /// <summary>
        /// Returns a single item that switches the selected automations on or off together.
        /// </summary>
        public static List<BarItem> GetMenu_AutomationDBItem()
        {
            BarButtonItem enableDisable = new BarButtonItem()
            {
                Caption = Framework.Localization.Messages.Automation.Automation_EnableDisable,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_CheckCircled.svg") }
            };
            enableDisable.ItemClick += (s, e) => {
                // Get the current grid
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as Framework.Win.Controls.Grid.xucGrid;
                // Without a grid there is no selection to change.
                if (xuc == null)
                {
                    return;
                }

                // Takes the selected row handles, fetches their rows and keeps only
                // AutomationDBItem rows, so any other rows in the selection are ignored.
                List<AutomationDBItem> automationDBItems = [.. xuc.GridView.GetSelectedRows().Select(handle => xuc.GridView.GetRow(handle)).OfType<AutomationDBItem>()];
                // Stays null until the first automation that loads. Its inverted state then
                // decides the target for every other selected automation.
                bool? enabled = null;
                automationDBItems.ForEach(row =>
                {
                    var automation = AutomationStore.Load(row.Filename);
                    // An automation file that cannot be loaded is skipped and does not decide the
                    // target state.
                    if (automation == null)
                    {
                        return;
                    }
                    // Example: the first loadable automation is disabled and the second is
                    // enabled. enabled becomes true, so both end up enabled and a mixed selection
                    // becomes uniform.
                    enabled ??= !automation.Enabled;
                    automation.Enabled = (bool)enabled;
                    // Each automation is saved back to the same file it was loaded from.
                    AutomationStore.Save(automation, row.Filename);
                });

                // Reloads whenever anything was selected, even if no file could be loaded.
                if (automationDBItems.Count > 0)
                {
                    xuc.LoadData();
                }
            };

            return new List<BarItem>()
            {
                enableDisable
            };
        }
        #endregion

        #region Menu: Message
        /// <summary>
        /// Returns a single item that refreshes the delivery statuses of the focused message in a
        /// batch job.
        /// </summary>
        public static List<BarItem> GetMenu_Message()
        {
            BarButtonItem refreshStatuses = new BarButtonItem()
            {
                Caption = Generic.RefreshStatuses,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Refresh.svg") }
            };
            refreshStatuses.ItemClick += (s, e) => {
                var messageId = GetFocusedDBItemRecordId(s);
                if (!messageId.HasValue)
                {
                    return;
                }
                bool canRefreshStatus;
                // A short-lived session is used only to read CanRefreshStatus, and is disposed
                // before the job starts.
                using (DBItemSession session = XPOHelper.CreateSession())
                {
                    Message message = session.GetObjectByKey<Message>(messageId.Value);
                    if (message == null)
                    {
                        return;
                    }
                    canRefreshStatus = message.CanRefreshStatus;
                }
                // Messages that can no longer be refreshed get an error box and no job.
                if (!canRefreshStatus)
                {
                    XtraMessageBox.Show(Generic.MessageTooOld, Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;

                MethodExecutionDelegate method = async (CancellationToken cancellationToken, ProgressBarUpdateDelegate progressBar, LogUpdateDelegate gridLog,
                    UserInteractionDelegate userInteraction, PauseTokenSource pauseToken) =>
                {
                    // The job loads the message again in its own session on the worker thread,
                    // refreshes it and commits. If the message has vanished meanwhile, the job
                    // ends without changes.
                    await Task.Run(() =>
                    {
                        using DBItemSession session = XPOHelper.CreateSession();
                        Message message = session.GetObjectByKey<Message>(messageId.Value);
                        if (message == null)
                        {
                            return;
                        }
                        message.RefreshStatus(new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken));
                        session.CommitChanges();
                    });
                    // The grid is reloaded only after the refresh was committed, and only if the
                    // grid is still open.
                    if (xuc != null && !xuc.IsDisposed)
                    {
                        xuc.LoadData();
                    }
                };
                Functions.ShowBatchOperations(Generic.RefreshStatuses, method, true, true, false, false, false, false, false);
            };

            return new List<BarItem>()
            {
                refreshStatuses
            };
        }
        #endregion

        #region Menu: InstallmentTransaction
        /// <summary>
        /// Same items as the transaction menu, but the receipt id is reached through the
        /// installment transaction's Transaction, so a row without one gives null.
        /// </summary>
        public static List<BarItem> GetMenu_InstallmentTransaction()
        {
            List<BarItem> returnList = new List<BarItem>()
            {
                ReceiptButton(s => GetFocusedDBItem<InstallmentTransaction>(s)?.TransactionId?.TransactionId)
            };

            // The import opens frmBankImport without blocking and does not reload the grid.
            BarButtonItem import = new BarButtonItem() {Caption = Generic.Import + " " + typeof(Transaction).GetCaption(CaptionType.Plural).ToLower(),
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Spreadsheet/InsertTableRowsBelow.svg") } };
            import.ItemClick += (s, e) => {
                // Create form
                var frmEdit = new frmBankImport();
                frmEdit.Show();
            };
            returnList.Add(import);

            return returnList;
        }
        #endregion

        #region Menu: Custom DBItems
        /// <summary>
        /// Returns a single item that builds the extended record libraries for the two listed base
        /// classes and reports the result.
        /// </summary>
        public static List<BarItem> GetMenu_CustomDBItem()
        {
            BarButtonItem createLibraries = new BarButtonItem()
            {
                Caption = Generic.CreateLibraries,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Settings.svg") }
            };
            createLibraries.ItemClick += (s, e) => {
                List<Type> baseClasses = [ typeof(BaseUserControl), typeof(TransactorBase) ];
                // A new session is created for the build and is not disposed here.
                var results = Framework.Entities.Custom.CustomDBItemHelper.CreateExtendedDBItemLibraries(XPOHelper.CreateSession(), baseClasses);
                // One result with a build error is enough for the error message. An empty result
                // list counts as success, because Any is then false.
                if (results.Any(r => r.BuildError != Framework.Entities.Custom.AssemblyBuildErrors.NoErrors))
                {
                    XtraMessageBox.Show(Generic.CreateLibrariesError, Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    XtraMessageBox.Show(Generic.CreateLibrariesSuccess, Framework.Localization.Generic.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            };

            return new List<BarItem>()
            {
                createLibraries
            };
        }
        #endregion

        #region Menu: Voucher
        /// <summary>
        /// The approval buttons appear only for the user whose transactor matches the customer's
        /// president or secretary general. A user who matches both gets all four approval buttons.
        /// </summary>
        public static List<BarItem> GetMenu_Voucher()
        {
            List<BarItem> returnList = new List<BarItem>();

            // If the president
            if (GlobalVariables.CustomerUser.TransactorRowId.HasValue &&
                GlobalVariables.CustomerUser.TransactorRowId == GlobalVariables.Customer.PresidentRowId)
            {
                // Each role gets an approve button and a decline button.
                returnList.Add(CreateVoucherApprovalButton(VoucherApprovalType.President, true));
                returnList.Add(CreateVoucherApprovalButton(VoucherApprovalType.President, false));
            }

            // If the secretary general
            if (GlobalVariables.CustomerUser.TransactorRowId.HasValue &&
                GlobalVariables.CustomerUser.TransactorRowId == GlobalVariables.Customer.SecretaryGeneralRowId)
            {
                returnList.Add(CreateVoucherApprovalButton(VoucherApprovalType.SecretaryGeneral, true));
                returnList.Add(CreateVoucherApprovalButton(VoucherApprovalType.SecretaryGeneral, false));
            }

            // Prints the focused voucher from the customer's stored report layout and marks it
            // Issued once printing happens.
            BarButtonItem issue = new BarButtonItem()
            {
                Caption = Generic.Issue,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Print/Print.svg") }
            };
            // Order: find the layout, find the voucher, reload its status, cancel its online code,
            // then build and preview the report.
            issue.ItemClick += (s, e) =>
            {
                var binary = GlobalVariables.Customer.GetBinary(BinaryContentType.Report, typeof(Voucher).Name);
                // Without a stored report layout there is nothing to print, so the click ends with
                // no message.
                if (binary == null || binary?.Content == null)
                {
                    return;
                }

                Voucher row = GetFocusedDBItem<Voucher>(s);
                if (row == null)
                {
                    return;
                }

                // Don't issue vouchers where the status is invalid
                row.Session.Reload(row);
                // The status comes from the database after the reload, not from the grid's cached
                // copy. Approved and Issued vouchers may print, so an issued voucher can be
                // printed again.
                if (row.Status != VoucherStatus.Approved && row.Status != VoucherStatus.Issued)
                {
                    Functions.ShowMessage(Generic.VoucherNotApproved, Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                    return;
                }

                // Make sure the redeem code is available and not used online before issuing the voucher
                if (!CancelVoucherCode(row))
                {
                    // CancelVoucherCode gives false when the code was already used online or the
                    // user declined to go on without the server check.
                    return;
                }

                // Load report with source
                var report = DevExpress.XtraReports.UI.XtraReport.FromStream(new System.IO.MemoryStream(binary.Content), true);
                var source = new XPObjectSource();
                source.Name = typeof(Voucher).GetCaption();
                source.SetEntityType(typeof(Voucher));
                // The filter limits the report's data source to this one voucher, by its id.
                source.Filter = CriteriaOperator.Parse("VoucherId = ?", row.VoucherId);
                report.DataSource = source;

                // Runs while the report is printed, so only previewing it does not mark the
                // voucher. The handler can run more than once; after the first run the status is
                // Issued and later runs return early.
                report.PrintProgress += (a, b) =>
                {
                    // Mark printed
                    row.Session.Reload(row);
                    // Reloading first means a voucher already issued, or changed elsewhere, is not
                    // written again.
                    if (row.Status != VoucherStatus.Approved)
                    {
                        return;
                    }
                    // Saved and committed through the voucher's own session, the grid's session
                    // the row was loaded from.
                    row.Status = VoucherStatus.Issued;
                    row.Save();
                    (row.Session as DBItemSession)?.CommitChanges();
                };

                report.ShowPreview();
            };
            returnList.Add(issue);

            // Sends the focused voucher's redeem code to the member's mobile through the club
            // server.
            BarButtonItem send = new BarButtonItem()
            {
                Caption = Generic.VoucherSend,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Electronics_PhoneAndroid.svg") }
            };
            send.ItemClick += (s, e) =>
            {
                Voucher row = GetFocusedDBItem<Voucher>(s);
                if (row == null)
                {
                    return;
                }
                // The grid is reloaded after the attempt whatever its outcome, since the status
                // may have changed or been reverted.
                SendVoucherToMobile(row);
                ((s as RibbonBarManager)?.Ribbon.Parent as xucGrid)?.LoadData();
            };
            returnList.Add(send);

            return returnList;
        }

        /// <summary>
        /// Checks the status and mobile number and builds a confirmation that warns about paper
        /// copies and missing stores. It then marks an Approved voucher Issued, asks the club
        /// server to send the code, and on failure undoes the mark where it can. The order matters:
        /// the mark is committed before the server call, so the failure path must know whether this
        /// call made it.
        /// </summary>
        private static void SendVoucherToMobile(Voucher row)
        {
            // Don't send vouchers where the status is invalid
            row.Session.Reload(row);
            // Reloaded first so the check uses the stored status rather than the grid's copy.
            if (row.Status != VoucherStatus.Approved && row.Status != VoucherStatus.Issued)
            {
                Functions.ShowMessage(Generic.VoucherNotApproved, Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                return;
            }

            var member = row.TransactorId;
            // Only a Person transactor has a mobile. Any other kind of transactor gives null and
            // is handled as having no mobile.
            string mobile = (member as Person)?.Mobile?.Trim();
            // A non-null result from PersonChecks.PhoneNumber is treated as a rejected number, so
            // blank and rejected numbers end the call the same way.
            if (String.IsNullOrEmpty(mobile) || MelsaTor.Core.Services.PersonChecks.PhoneNumber(mobile, true) != null)
            {
                Functions.ShowMessage(Generic.VoucherNoMobile, Generic.VoucherSend, MessageBoxIcon.Warning);
                return;
            }

            // The question shows the registration code, the issued amount, the mobile and the
            // member's header.
            var message = String.Format(Generic.VoucherSendQuestion, row.RegCode, row.AmountIssued, mobile, member.Header);

            // Already issued on paper: warn before sending it as well
            var sentInStore = PrintedOnPaper(row);
            // A voucher already issued on paper gets a warning put in front of the question, a
            // warning icon, and No (Button2) as the default button.
            if (sentInStore)
            {
                message = String.Format(Generic.VoucherSendPrinted, row.RegCode) + "\n\n" + message;
            }
            // Without store logins the note on missing stores is appended to the question.
            if (!ClubHasStoreLogins(row.Session))
            {
                message += Generic.VoucherSendNoStores;
            }
            if (XtraMessageBox.Show(message, Generic.VoucherSend, MessageBoxButtons.YesNo,
                sentInStore ? MessageBoxIcon.Warning : MessageBoxIcon.Question, sentInStore ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1) != DialogResult.Yes)
            {
                return;
            }

            // Mark it issued before sending
            bool marked = row.Status == VoucherStatus.Approved;
            // marked is true only when this call changes Approved to Issued. A voucher that was
            // already Issued is never reverted on failure.
            if (marked)
            {
                row.Status = VoucherStatus.Issued;
                row.Save();
                (row.Session as DBItemSession)?.CommitChanges();
            }

            // Let the club server send it
            Functions.ShowWaitForm(null, Generic.VoucherSend);
            Framework.WebApi.Client.VoucherIssued response;
            try
            {
                // The club server sends the code; the response carries the mobile used, the expiry
                // and the new balance.
                response = Framework.WebApi.Client.WebApiClient.Required.IssueVoucherCode(row.VoucherId);
            }
            catch (Exception exception) when (MelsaTor.Core.Services.ServiceConnection.IsServiceFailure(exception) ||
                                              exception is InvalidOperationException)
            {
                // The wait form is closed before any message, so it does not stay over the error
                // box.
                Functions.CloseWaitForm();
                // A 400 from the server means no usable mobile, a 409 means the voucher can't be
                // sent, and InvalidOperationException means no service is available. Any other
                // caught exception is described by ServiceConnection.Describe.
                var reason = exception switch
                {
                    Framework.WebApi.Client.WebApiException webApiException when webApiException.StatusCode is 400 => Generic.VoucherNoMobile,
                    Framework.WebApi.Client.WebApiException webApiException when webApiException.StatusCode is 409 => Generic.VoucherCantBeSent,
                    InvalidOperationException => Generic.VoucherNoService,
                    _ => MelsaTor.Core.Services.ServiceConnection.Describe(exception)
                };

                // Marked issued but not sent: undo the mark where possible, otherwise say it stays issued
                bool serviceFailure = exception is Framework.WebApi.Client.WebApiException or InvalidOperationException;
                // Unmark runs only when the voucher was marked and the exception is a
                // WebApiException or InvalidOperationException. Example: marked, a 409 arrives,
                // Unmark succeeds, and VoucherNotSent is shown. If it was marked and any other
                // caught exception occurs, the voucher stays Issued and VoucherNotSentPrinted is
                // shown.
                Functions.ShowMessage(string.Format(marked && (!serviceFailure || !Unmark(row)) ? Generic.VoucherNotSentPrinted : Generic.VoucherNotSent, reason),
                    Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                return;
            }
            Functions.CloseWaitForm();

            // The club server's balance comes back with the sending, show it without asking it again
            if (GlobalVariables.Customer != null)
            {
                // The balance comes back in the same response, so it is stored without asking the
                // server again.
                MelsaTor.Core.Services.ServiceConnection.StoreBalance(GlobalVariables.Customer, response.Balance);
            }
            // One second is taken off the expiry before it is shown in Athens time. An expiry at
            // midnight therefore shows as 23:59:59 of the day before.
            XtraMessageBox.Show(string.Format(Generic.VoucherSent, response.Mobile, InGreece(response.ExpiresAt.AddSeconds(-1))),
                Generic.VoucherSend, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Cancels the redeem code before the voucher is issued. Refused when the code was already used online (return false).
        /// If the club server cannot be reached, the user can still decide to issue the voucher.
        /// </summary>
        private static bool CancelVoucherCode(Voucher row)
        {
            // Without store logins there is no online code to cancel, so issuing goes on without
            // calling the server.
            if (!ClubHasStoreLogins(row.Session))
            {
                return true;
            }

            try
            {
                var response = Framework.WebApi.Client.WebApiClient.Required.CancelVoucherCode(row.VoucherId);
                // A code already redeemed online blocks issuing on paper.
                if (response.Used)
                {
                    Functions.ShowMessage(Generic.VoucherUsedOnline, Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                    return false;
                }
                // The user is told only when the server actually cancelled a code. Otherwise
                // issuing goes on without a message.
                if (response.Cancelled)
                {
                    XtraMessageBox.Show(Generic.VoucherCodeCancelled, Generic.Issue, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return true;
            }
            catch (Exception exception) when (MelsaTor.Core.Services.ServiceConnection.IsServiceFailure(exception) ||
                                              exception is InvalidOperationException)
            {
                // When the server can't be reached or no service is available, the user decides.
                // Yes goes on with issuing without the check.
                return XtraMessageBox.Show(Generic.VoucherCodeNotChecked, Generic.Issue, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                    == DialogResult.Yes;
            }
        }

        /// <summary>
        /// True when the club has store logins, so vouchers also have redeem codes online.
        /// </summary>
        private static bool ClubHasStoreLogins(Session session) => MelsaTor.Core.Services.OnlineVouchers.ClubHasStoreLogins(session);

        /// <summary>
        /// True when the voucher was issued but its code was never sent by the club server.
        /// Also true when the service cannot be reached.
        /// </summary>
        private static bool PrintedOnPaper(Voucher row)
        {
            // Only an Issued voucher can have a paper copy, so other statuses answer false without
            // calling the server.
            if (row.Status != VoucherStatus.Issued)
            {
                return false;
            }
            try
            {
                // Sent tells whether the club server already sent the code. A code never sent
                // means the voucher went out on paper.
                return !Framework.WebApi.Client.WebApiClient.Required.GetVoucherCode(row.VoucherId).Sent;
            }
            catch (Exception exception) when (MelsaTor.Core.Services.ServiceConnection.IsServiceFailure(exception) ||
                                              exception is InvalidOperationException)
            {
                return true;
            }
        }

        /// <summary>
        /// Puts a voucher back to Approved after a failed send. It returns false when a concurrent
        /// change blocks the commit, after rolling back and reloading the stored state. Exceptions
        /// other than a locking error are not caught here.
        /// </summary>
        private static bool Unmark(Voucher row)
        {
            try
            {
                row.Status = VoucherStatus.Approved;
                row.Save();
                (row.Session as DBItemSession)?.CommitChanges();
                return true;
            }
            catch (DevExpress.Xpo.DB.Exceptions.LockingException)
            {
                (row.Session as DBItemSession)?.RollbackTransaction();
                row.Session.Reload(row);
                return false;
            }
        }

        /// <summary>
        /// The Greek wall moment: Europe/Athens, summer time included, read on any machine.
        /// </summary>
        private static DateTime InGreece(DateTimeOffset at)
        {
            // If the Athens time zone is not known on this machine, the machine's local time is
            // shown instead.
            if (!TimeZoneInfo.TryFindSystemTimeZoneById("Europe/Athens", out var greece))
            {
                return at.LocalDateTime;
            }
            // ConvertTime applies the Athens offset for that instant, summer time included, and
            // .DateTime drops the offset for display.
            return TimeZoneInfo.ConvertTime(at, greece).DateTime;
        }

        /// <summary>
        /// One factory serves four buttons: the role picks the president or secretary-general
        /// captions and approve picks the approve or decline caption and icon.
        /// </summary>
        private static BarButtonItem CreateVoucherApprovalButton(VoucherApprovalType type, bool approve)
        {
            BarButtonItem bbi = new BarButtonItem();
            bbi.Caption = type == VoucherApprovalType.President ?
                approve ? Generic.PresidentApproval : Generic.PresidentDecline :
                approve ? Generic.SecretaryGeneralApproval : Generic.SecretaryGeneralDecline;
            bbi.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(approve ? "SvgImages/Icon Builder/Actions_Check.svg" : "SvgImages/Icon Builder/Actions_Delete.svg");
            // Reads the focused voucher, refuses repeating the same decision, asks before a
            // decline, records the decision and reloads the grid.
            bbi.ItemClick += (s, e) =>
            {
                Voucher row = GetFocusedDBItem<Voucher>(s);
                if (row == null)
                {
                    return;
                }

                // Check current status
                bool? current = type == VoucherApprovalType.President ? row.ApprovalPresident : row.ApprovalGSecretary;
                // Only the same decision is refused. null, meaning no decision yet, or the
                // opposite decision passes. Example: declined earlier (false), now approving
                // (true), so the change of mind goes ahead.
                if (current == approve)
                {
                    Functions.ShowMessage(approve ? Generic.VoucherIsAlreadyApproved : Generic.VoucherIsAlreadyDeclined, Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                    return;
                }

                // Confirm a dissent; approving happens without a question
                if (!approve && XtraMessageBox.Show(String.Format(Generic.VoucherDeclineQuestion, row.Header), bbi.Caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Record decision
                try
                {
                    // The decision is recorded with the current user's transactor and committed
                    // through the voucher's session.
                    row.Approve(type, approve, GlobalVariables.CustomerUser.TransactorRowId);
                    (row.Session as DBItemSession)?.CommitChanges();
                }
                catch (Exception exception) when (exception is Core.Objects.Exceptions.VoucherApprovalException or
                    Core.Objects.Exceptions.VoucherUsageException or DevExpress.Xpo.DB.Exceptions.LockingException)
                {
                    (row.Session as DBItemSession)?.RollbackTransaction();
                    // Approval, usage and locking errors are rolled back and shown as a friendly
                    // message. The grid below is reloaded in either case.
                    Functions.ShowMessage(XPOHelper.GetXpoErrorFriendlyMessage(exception), Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                }

                // Reload grid
                ((s as RibbonBarManager)?.Ribbon.Parent as xucGrid)?.LoadData();
            };

            return bbi;
        }
        #endregion

        #region Menu: MembershipApplication
        /// <summary>
        /// The local Button helper passes the owner form and focused id to r, and reloads the grid
        /// only when r returns true.
        /// </summary>
        public static List<BarItem> GetMenu_MembershipApplication()
        {
            BarButtonItem Button(string caption, string hint, string svgImage, Func<Form, int, bool> r)
            {
                BarButtonItem item = new BarButtonItem()
                {
                    Caption = caption,
                    Hint = hint,
                    ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage) }
                };
                item.ItemClick += (s, e) =>
                {
                    var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                    int? objectId = GetFocusedDBItemRecordId(s);
                    // Both a grid and a focused record are needed. Otherwise the click does
                    // nothing.
                    if (xuc != null && objectId.HasValue)
                    {
                        if (r(xuc.FindForm(), objectId.Value))
                        {
                            xuc.LoadData();
                        }
                    }
                };
                return item;
            }

            // The document action returns false, so opening the document never reloads the grid.
            List<BarItem> actions =
            [
                // Document of the application
                Button(Generic.JoinDocument, Generic.JoinDocumentHint, @"SvgImages/Business Objects/BO_Contract.svg",
                    (owner, id) => { MembershipCommands.Document(owner, id); return false; }),
            ];

            // Filing only with the registry licensed
            if (GlobalVariables.IsLicensed(typeof(Registry)))
            {
                // Filing is offered only when the registry module is licensed; it never reloads
                // the grid.
                actions.Add(Button(Generic.JoinFile, Generic.JoinFileHint, @"SvgImages/Icon Builder/Actions_Book.svg",
                    (owner, id) => { MembershipCommands.File(id); return false; }));
            }

            // No editing access to members, no decision
            if (GlobalVariables.CustomerUser?.UserRoleId?.Permissions?
                .FirstOrDefault(p => p.Type == typeof(MelsaTor.Core.Entities.Transactors.Member))?.CanEdit == false)
            {
                // Returns early only when a Member permission exists and denies editing. A missing
                // user, role, permission list or Member entry gives null, which is not false, so
                // approve and reject are then offered.
                return actions;
            }

            BarItem approve = Button(Generic.JoinApprove, null, @"SvgImages/Icon Builder/Actions_Check.svg", MembershipCommands.Approve);
            BarItem reject = Button(Generic.JoinReject, null, @"SvgImages/Icon Builder/Actions_Delete.svg", MembershipCommands.Reject);

            // Approve and reject come first, followed by the document and, when licensed, filing
            // items.
            return [approve, reject, .. actions];
        }
        #endregion

        #region Menu: MemberChange
        /// <summary>
        /// Returns the approve and reject items for member change requests, or nothing when the
        /// same Member permission rule denies editing.
        /// </summary>
        public static List<BarItem> GetMenu_MemberChange()
        {
            // The approval is the same change to the member: no editing access, no approval
            if (GlobalVariables.CustomerUser?.UserRoleId?.Permissions?
                .FirstOrDefault(p => p.Type == typeof(MelsaTor.Core.Entities.Transactors.Member))?.CanEdit == false)
            {
                return [];
            }

            // decide gets the focused change and the sender. A change decided elsewhere in the
            // meantime is rolled back and reported, and the grid reloads either way.
            BarButtonItem Button(string caption, string svgImage, Action<MemberChange, object> decide)
            {
                BarButtonItem item = new BarButtonItem()
                {
                    Caption = caption,
                    ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage) }
                };
                item.ItemClick += (s, e) =>
                {
                    MemberChange row = GetFocusedDBItem<MemberChange>(s);
                    if (row == null)
                    {
                        return;
                    }

                    // If the change was decided in the meantime, the model refuses and the grid shows the row as decided
                    try
                    {
                        // Approve and Reject below each commit their own changes; this call only
                        // adds the handling of a change that has already been decided.
                        decide(row, s);
                    }
                    catch (MelsaTor.Core.Objects.Exceptions.MemberChangeDecidedException exception)
                    {
                        (row.Session as DBItemSession)?.RollbackTransaction();
                        Functions.ShowMessage(exception.Message, Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                    }
                    ((s as RibbonBarManager)?.Ribbon.Parent as xucGrid)?.LoadData();
                };
                return item;
            }

            // Approving writes the change to the member, so it asks first, to be read through
            var approve = Button(Generic.MemberChangeApprove, @"SvgImages/Icon Builder/Actions_Check.svg", (row, _) =>
            {
                // The question lists the changes after a blank line, so the user reads what will
                // be written to the member before answering.
                if (XtraMessageBox.Show(String.Format(Generic.MemberChangeApproveQuestion, row.TransactorName) +
                    Environment.NewLine + Environment.NewLine + row.Changes,
                    Generic.MemberChangeApprove, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                // Writes the change to the member, then commits through the row's session.
                row.Approve();
                (row.Session as DBItemSession)?.CommitChanges();
            });
            var reject = Button(Generic.MemberChangeReject, @"SvgImages/Icon Builder/Actions_Delete.svg", (row, _) =>
            {
                // XtraInputBox gives null when cancelled. An empty string is accepted as a reason
                // and rejects the change.
                string reason = XtraInputBox.Show(Generic.MemberChangeRejectReason, Generic.MemberChangeReject, string.Empty);
                if (reason == null)
                {
                    // Cancelled
                    return;
                }
                row.Reject(reason);
                (row.Session as DBItemSession)?.CommitChanges();
            });

            return [approve, reject];
        }
        #endregion

        #region Menu: GeneralAssembly
        /// <summary>
        /// Returns the roll, recheck and check-in buttons, then the print and minutes submenus. The
        /// local Button reloads the grid when act returns true.
        /// </summary>
        public static List<BarItem> GetMenu_GeneralAssembly()
        {
            BarButtonItem Button(string caption, string svgImage, Func<Form, int, bool> act)
            {
                BarButtonItem item = new BarButtonItem()
                {
                    Caption = caption,
                    ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage) }
                };
                item.ItemClick += (s, e) =>
                {
                    var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                    if (xuc == null) return;
                    int? objectId = GetFocusedDBItemRecordId(s);
                    if (!objectId.HasValue) return;
                    // CloseRoll and Recheck return whether to reload. Check-in returns false, so
                    // it never reloads here.
                    if (act(xuc.FindForm(), objectId.Value))
                    {
                        xuc.LoadData();
                    }
                };
                return item;
            }

            // Reports
            BarSubItem printMenu = AssemblyCommands.PrintMenu(s =>
                (((s as RibbonBarManager)?.Ribbon.Parent as xucGrid)?.FindForm(), GetFocusedDBItemRecordId(s)));

            // Minutes
            xucGrid minutesGrid = null;
            // minutesGrid is set each time the target function runs and is then used by the reload
            // callback. The callback ignores its id argument and reloads the grid last seen, if
            // any.
            BarSubItem minutesMenu = AssemblyCommands.MinutesMenu(s =>
            {
                minutesGrid = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                return (minutesGrid?.FindForm(), GetFocusedDBItemRecordId(s));
            }, id => ((xucBase)minutesGrid)?.LoadData());

            return
            [
                // Roll, recheck and the check-in workflow
                Button(Generic.AssemblyRollClose, @"SvgImages/Business Objects/BO_Validation.svg", AssemblyCommands.CloseRoll),
                Button(Generic.AssemblyRecheck, @"SvgImages/Icon Builder/Actions_Refresh.svg", AssemblyCommands.Recheck),
                Button(Generic.AssemblyCheckIn, @"SvgImages/Icon Builder/Actions_CheckCircled.svg",
                    (owner, id) => { AssemblyCommands.CheckIn(owner, id); return false; }),

                printMenu,
                minutesMenu,
            ];
        }
        #endregion

        #region Menu: Budget
        /// <summary>
        /// Builds one document submenu per value of the budget document kind enum, in the enum's
        /// declared order.
        /// </summary>
        public static List<BarItem> GetMenu_Budget()
        {
            // One menu per budget document kind
            return Enum.GetValues<MelsaTor.Core.Services.BudgetDocuments.Kind>()
                .Select(kind => BudgetCommands.DocumentMenu(kind,
                    s => (((s as RibbonBarManager)?.Ribbon.Parent as xucGrid)?.FindForm(), GetFocusedDBItemRecordId(s))))
                .ToList<BarItem>();
        }
        #endregion

        #region Menu: BoardMeeting
        /// <summary>
        /// Returns the invitation button and the minutes submenu for the focused board meeting.
        /// </summary>
        public static List<BarItem> GetMenu_BoardMeeting()
        {
            // The invitation to the meeting
            BarButtonItem invitation = new BarButtonItem()
            {
                Caption = Generic.BoardMeetingInvitation,
                Hint = Generic.BoardMeetingInvitationHint,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Scheduling/Appointment.svg") }
            };
            invitation.ItemClick += (s, e) =>
            {
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                // The is-int pattern needs a non-null id, so a group row or missing grid does
                // nothing.
                if (xuc != null && GetFocusedDBItemRecordId(s) is int objectId)
                {
                    BoardMeetingCommands.Invitation(xuc.FindForm(), objectId);
                }
            };

            // Minutes
            xucGrid minutesGrid = null;
            // Same captured-grid scheme as the assembly minutes: the target function stores the
            // grid and the reload callback reuses it.
            BarSubItem minutesMenu = BoardMeetingCommands.MinutesMenu(s =>
            {
                minutesGrid = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                return (minutesGrid?.FindForm(), GetFocusedDBItemRecordId(s));
            }, id => ((xucBase)minutesGrid)?.LoadData());

            return
            [
                invitation,
                minutesMenu
            ];
        }
        #endregion

        #region Menu: BoardMeetingItem
        /// <summary>
        /// Returns the minutes extract button and, when benefits are licensed, a button that opens
        /// the benefits of the agenda item's decision.
        /// </summary>
        public static List<BarItem> GetMenu_BoardMeetingItem()
        {
            // The minutes extract, one document per agenda item
            BarButtonItem extract = new BarButtonItem()
            {
                Caption = Generic.BoardMeetingExtract,
                Hint = Generic.BoardMeetingExtractHint,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Business Objects/BO_Document.svg") }
            };
            extract.ItemClick += (s, e) =>
            {
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                if (xuc != null && GetFocusedDBItemRecordId(s) is int objectId)
                {
                    BoardMeetingCommands.Extract(xuc.FindForm(), objectId);
                }
            };
            List<BarItem> returnList = [extract];

            // The benefits of the agenda item's decision
            if (GlobalVariables.IsLicensed(typeof(Benefit)))
            {
                BarButtonItem benefits = new BarButtonItem()
                {
                    Caption = Generic.BoardItemBenefitsButton,
                    ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Shopping_Gift.svg") }
                };
                benefits.ItemClick += (s, e) =>
                {
                    // With no focused record the click ends before a session is opened.
                    if (!(GetFocusedDBItemRecordId(s) is int objectId))
                    {
                        return;
                    }
                    // The session lives until the end of the handler and is disposed there.
                    using var session = XPOHelper.CreateSession();
                    // The benefits open only when the item exists and has decision text. A null
                    // DecisionText fails the string pattern.
                    if (session.GetObjectByKey<BoardMeetingItem>(objectId)?.DecisionText is string decisionText)
                    {
                        BoardMeetingCommands.OpenBenefits(objectId, decisionText);
                    }
                };
                returnList.Add(benefits);
            }

            return returnList;
        }
        #endregion

        #region Menu: Benefit
        /// <summary>
        /// Returns approve, reject, pay-all and hand-over items, then the two document items. Users
        /// denied editing Benefit get only the documents.
        /// </summary>
        public static List<BarItem> GetMenu_Benefit()
        {
            List<BarItem> returnList =
            [
                // The decision document
                BenefitDocument(Generic.BenefitDecisionDoc, Generic.BenefitDecisionDocHint,
                    "SvgImages/Business Objects/BO_Contract.svg", (owner) => BenefitCommands.Decision(owner)),

                // The annual report
                BenefitDocument(Generic.BenefitYearReport, Generic.BenefitYearReportHint,
                    "SvgImages/Icon Builder/Business_EuroCircled.svg", (owner) => BenefitCommands.YearReport(owner))
            ];

            // No editing access, no decisions
            if (GlobalVariables.CustomerUser?.UserRoleId?.Permissions?
                .FirstOrDefault(p => p.Type == typeof(Benefit))?.CanEdit == false)
            {
                // The document items need no editing access, so they are returned on their own.
                return returnList;
            }

            // act gets the owner form and the focused benefit, and returns whether the grid should
            // reload.
            BarButtonItem Button(string caption, string svgImage, Func<Form, Benefit, bool> act)
            {
                BarButtonItem item = new BarButtonItem()
                {
                    Caption = caption,
                    ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage) }
                };
                item.ItemClick += (s, e) =>
                {
                    var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                    Benefit benefit = GetFocusedDBItem<Benefit>(s);
                    // Both a grid and a focused benefit are needed before anything runs.
                    if (xuc == null || benefit == null)
                    {
                        return;
                    }
                    // The record, not the grid's copy
                    benefit.Session.Reload(benefit);
                    // The reload above makes act see the stored state rather than the state the
                    // grid loaded.
                    if (act(xuc.FindForm(), benefit))
                    {
                        xuc.LoadData();
                    }
                };
                return item;
            }

            // Pay all the awarded benefits
            BarButtonItem payAll = new BarButtonItem()
            {
                Caption = Generic.BenefitPayAll,
                Hint = Generic.BenefitPayAllHint,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Business_Cash.svg") }
            };
            payAll.ItemClick += (s, e) =>
            {
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                // Pay runs even without a grid, with a null owner. The reload happens only when it
                // reports true and a grid exists.
                if (BenefitCommands.Pay(xuc?.FindForm()) && xuc != null)
                {
                    xuc.LoadData();
                }
            };

            // Hand over the benefits
            BarButtonItem handOver = new BarButtonItem()
            {
                Caption = Generic.BenefitHandOver,
                Hint = Generic.BenefitHandOverAllHint,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Shopping_Delivery.svg") }
            };
            handOver.ItemClick += (s, e) =>
            {
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                // Same rule as paying: hand-over always runs, and the reload depends on its result
                // and on a grid.
                if (BenefitCommands.HandOver(xuc?.FindForm()) && xuc != null)
                {
                    xuc.LoadData();
                }
            };

            // The decision buttons come first and the document items last.
            return [
                Button(Generic.BenefitApprove, @"SvgImages/Icon Builder/Actions_Check.svg", BenefitCommands.Approve),
                Button(Generic.BenefitReject, @"SvgImages/Icon Builder/Actions_Delete.svg", BenefitCommands.Reject),
                payAll,
                handOver,
                .. returnList
            ];
        }

        /// <summary>
        /// Builds a button that hands the grid's form to act as the owner, or null without a grid.
        /// It never reloads the grid.
        /// </summary>
        private static BarButtonItem BenefitDocument(string caption, string hint, string svgImage, Action<IWin32Window> act)
        {
            BarButtonItem item = new BarButtonItem()
            {
                Caption = caption,
                Hint = hint,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage) }
            };
            item.ItemClick += (s, e) => act(((s as RibbonBarManager)?.Ribbon.Parent as xucGrid)?.FindForm());
            return item;
        }
        #endregion

        #region Menu: BenefitKind
        /// <summary>
        /// Returns the award button, the signature list and the annual report. The award button is
        /// left out when the Benefit permission denies editing.
        /// </summary>
        public static List<BarItem> GetMenu_BenefitKind()
        {
            BarButtonItem Button(string caption, string hint, string svgImage, Action<Form, int> act)
            {
                BarButtonItem item = new BarButtonItem()
                {
                    Caption = caption,
                    Hint = hint,
                    ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage) }
                };
                // act gets the owner form and focused id only when both exist, and the grid is not
                // reloaded afterwards.
                item.ItemClick += (s, e) =>
                {
                    var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                    int? objectId = GetFocusedDBItemRecordId(s);
                    if (xuc != null && objectId.HasValue)
                    {
                        act(xuc.FindForm(), objectId.Value);
                    }
                };
                return item;
            }

            // Award the kind to members
            BarButtonItem membersButton = Button(Generic.BenefitBatch, Generic.BenefitBatchHint,
                "SvgImages/Icon Builder/Shopping_Gift.svg", (owner, id) => BenefitCommands.Batch(owner, id));

            // The signature list
            BarButtonItem signList = Button(Generic.BenefitSignList, Generic.BenefitSignListHint,
                @"SvgImages/Print/Print.svg", BenefitCommands.SignList);

            // The annual report
            BarButtonItem yearReport = BenefitDocument(Generic.BenefitYearReport, Generic.BenefitYearReportHint,
                "SvgImages/Icon Builder/Business_EuroCircled.svg", (owner) => BenefitCommands.YearReport(owner));

            // Awarding needs editing access
            return GlobalVariables.CustomerUser?.UserRoleId?.Permissions?
                .FirstOrDefault(p => p.Type == typeof(Benefit))?.CanEdit != false
                ? [membersButton, signList, yearReport]
                : [signList, yearReport];
        }
        #endregion

        #region Menu: Voucher Packet
        /// <summary>
        /// Returns three batch jobs on the focused voucher packet: create installments, delete the
        /// members' installments, delete the transactors' installments. None of them reloads the
        /// grid.
        /// </summary>
        public static List<BarItem> GetMenu_VoucherPacket()
        {
            List<BarItem> returnList = new List<BarItem>();

            // Create member installments
            BarButtonItem createInstallments = new BarButtonItem()
            {
                Caption = Generic.CreateVoucherInstallments,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Business_Money.svg") }
            };
            createInstallments.ItemClick += (s, e) =>
            {
                // Get record
                var objectId = GetFocusedDBItemRecordId(s);
                if (!objectId.HasValue)
                {
                    return;
                }

                // Each click loads the packet in a fresh session that the background job then
                // uses.
                DBItemSession session = XPOHelper.CreateSession();
                VoucherPacket row = session.GetObjectByKey(session.GetClassInfo<VoucherPacket>(), objectId) as VoucherPacket;
                if (row == null)
                {
                    return;
                }

                MethodExecutionDelegate method = async (CancellationToken cancellationToken, ProgressBarUpdateDelegate progressBar,
                    LogUpdateDelegate gridLog, UserInteractionDelegate userInteraction, PauseTokenSource pauseToken) =>
                {
                    // CreateInstallments runs on a worker thread with the progress window's
                    // context; the grid is not reloaded afterwards.
                    await Task.Run(() => row.CreateInstallments(new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken)));
                };
                Functions.ShowBatchOperations(Generic.CreateVoucherInstallments, method, true, true, false, false, false, false, false);
            };
            returnList.Add(createInstallments);
 
            BarButtonItem deleteMembersInstallments = new BarButtonItem()
            {
                Caption = Generic.DeleteMembersInstallments,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Trash.svg") }
            };
            deleteMembersInstallments.ItemClick += (s, e) =>
            {
                // Get record
                var objectId = GetFocusedDBItemRecordId(s);
                if (!objectId.HasValue)
                {
                    return;
                }

                DBItemSession session = XPOHelper.CreateSession();
                VoucherPacket row = session.GetObjectByKey(session.GetClassInfo<VoucherPacket>(), objectId) as VoucherPacket;
                if (row == null)
                {
                    return;
                }
                // Confirmation comes before the job; any answer but Yes leaves the installments
                // untouched.
                if (XtraMessageBox.Show(String.Format(Framework.Localization.Generic.DeleteQuestion, 
                    Generic.DeleteMembersInstallments + ": " + row.Header), Generic.DeleteMembersInstallments, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                MethodExecutionDelegate method = async (CancellationToken cancellationToken, ProgressBarUpdateDelegate progressBar,
                    LogUpdateDelegate gridLog, UserInteractionDelegate userInteraction, PauseTokenSource pauseToken) =>
                {
                    await Task.Run(() => row.DeleteInstallmentsMember(new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken)));
                };
                Functions.ShowBatchOperations(Generic.DeleteMembersInstallments, method, true, true, false, false, false, false, false);
            };
            returnList.Add(deleteMembersInstallments);

            BarButtonItem deleteTransactorsInstallments = new BarButtonItem()
            {
                Caption = Generic.DeleteTransactorsInstallments,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Trash.svg") }
            };
            deleteTransactorsInstallments.ItemClick += (s, e) =>
            {
                // Get record
                var objectId = GetFocusedDBItemRecordId(s);
                if (!objectId.HasValue)
                {
                    return;
                }

                DBItemSession session = XPOHelper.CreateSession();
                VoucherPacket row = session.GetObjectByKey(session.GetClassInfo<VoucherPacket>(), objectId) as VoucherPacket;
                if (row == null)
                {
                    return;
                }
                // Same confirmation as above, for the transactors' installments.
                if (XtraMessageBox.Show(String.Format(Framework.Localization.Generic.DeleteQuestion,
                    Generic.DeleteTransactorsInstallments + ": " + row.Header), Generic.DeleteTransactorsInstallments, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                MethodExecutionDelegate method = async (CancellationToken cancellationToken, ProgressBarUpdateDelegate progressBar,
                    LogUpdateDelegate gridLog, UserInteractionDelegate userInteraction, PauseTokenSource pauseToken) =>
                {
                    await Task.Run(() => row.DeleteInstallmentsTransactor(new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken)));
                };
                Functions.ShowBatchOperations(Generic.DeleteTransactorsInstallments, method, true, true, false, false, false, false, false);
            };
            returnList.Add(deleteTransactorsInstallments);

            return returnList;
        }
        #endregion

        #region Menu: Installment
        /// <summary>
        /// Returns a payment button for the focused installment, a bank import button and the
        /// payroll debt export.
        /// </summary>
        public static List<BarItem> GetMenu_Installment()
        {
            List<BarItem> returnList = new List<BarItem>();

            BarButtonItem payment = new BarButtonItem() {Caption = typeof(Transaction).GetCaption(),
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(typeof(Transaction).GetClassSettings().SvgImage) } };
            payment.ItemClick += (s, e) => {
                // Record a payment for the focused installment
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                if (xuc == null)
                {
                    return;
                }
                // The focused row may be an Installment or a DataViewRecord. For the latter, its
                // first value is used as the installment's key.
                Installment installment = xuc.GridView.GetFocusedRow() as Installment;
                if (installment == null)
                {
                    // A data view record: load the installment by its key
                    if (xuc.GridView.GetFocusedRow() is not DataViewRecord record)
                    {
                        return;
                    }
                    // Loaded in a new session, separate from the grid's session.
                    installment = XPOHelper.CreateSession().GetObjectByKey<Installment>(record[0]);
                }
                if (installment == null)
                {
                    return;
                }
                // RecordPayment resolves the member and opens the payment dialog, then reloads the
                // grid.
                RecordPayment(xuc, installment);
            };
            returnList.Add(payment);

            BarButtonItem import = new BarButtonItem() {Caption = Generic.Import + " " + typeof(Transaction).GetCaption(CaptionType.Plural).ToLower(),
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(typeof(Transaction).GetClassSettings().SvgImage) } };
            import.ItemClick += (s, e) => {
                // Create form
                var frmEdit = new frmBankImport();
                frmEdit.Show();
            };
            returnList.Add(import);

            // For payments
            BarButtonItem exportPayrollDebts = new BarButtonItem() { Caption = Generic.ExportPayrollDebts,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/XAF/Action_ModelDifferences_Export.svg") } };
            exportPayrollDebts.ItemClick += (s, e) => {
                // The export dialog is shown without blocking and does not reload the grid.
                frmDialog f = new frmDialog(new xucPayrollDebtExport(), Generic.ExportPayrollDebts);
                f.Show();
            };
            returnList.Add(exportPayrollDebts);

            return returnList;
        }
        #endregion

        #region Receipts
        /// <summary>
        /// focusedTransactionId maps the sender to a transaction id at click time; null leads
        /// ShowReceipt to do nothing.
        /// </summary>
        private static BarButtonItem ReceiptButton(Func<object, int?> focusedTransactionId)
        {
            BarButtonItem item = new BarButtonItem
            {
                Caption = Generic.Receipt,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Print/Print.svg") }
            };
            item.ItemClick += (s, e) => ShowReceipt(focusedTransactionId(s));
            return item;
        }

        /// <summary>
        /// Renders and previews the receipt of a payment.
        /// </summary>
        private static void ShowReceipt(int? transactionId)
        {
            // Only a real id gets past this point; a null id does nothing and shows no message.
            if (!transactionId.HasValue)
            {
                return;
            }
            DBItemSession session = XPOHelper.CreateSession();
            var transaction = session.GetObjectByKey<Transaction>(transactionId.Value);
            if (transaction is null)
            {
                return;
            }
            // Receipts exist only for cash-in transactions. Other types get an information box
            // instead.
            if (transaction.TransactionType != TransactionType.CashIn)
            {
                XtraMessageBox.Show(Generic.ReceiptOnlyForPayments, Generic.Receipt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The receipt is built from the transaction in the session that loaded it, then shown
            // as a report.
            ReceiptReport.Show(MelsaTor.Core.Services.Receipt.ForTransaction(session, transaction.TransactionId, true));
        }

        /// <summary>
        /// The id is captured when the row menu is built, so the item prints that row's receipt
        /// even if the focus moves.
        /// </summary>
        private static DXMenuItem ReceiptMenuItem(int transactionId)
        {
            return new DXMenuItem(Generic.Receipt,
                (_, _) => ShowReceipt(transactionId))
            {
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Print/Print.svg") }
            };
        }

        /// <summary>
        /// The receipt of a payment, on its transaction rows.
        /// </summary>
        public static List<DXMenuItem> GetRowMenu_Transaction(xucGrid grid, BaseDBItem row)
        {
            // Rows that are not cash-in transactions get an empty list, so no receipt item
            // appears.
            if (row is not Transaction transaction || transaction.TransactionType != TransactionType.CashIn)
            {
                return new();
            }
            return new() { ReceiptMenuItem(transaction.TransactionId) };
        }

        public static List<DXMenuItem> GetRowMenu_InstallmentTransaction(xucGrid grid, BaseDBItem row)
        {
            // A missing Transaction makes the comparison null != CashIn, which is true, so such
            // rows get an empty list.
            if (row is not InstallmentTransaction { TransactionId: var transaction } ||
                transaction?.TransactionType != TransactionType.CashIn)
            {
                return new();
            }
            return new() { ReceiptMenuItem(transaction.TransactionId) };
        }

        /// <summary>
        /// Records a payment for an installment.
        /// </summary>
        public static List<DXMenuItem> GetRowMenu_Installment(xucGrid grid, BaseDBItem row)
        {
            if (row is not Installment installment)
            {
                return new();
            }
            // The installment object of the clicked row is captured for the payment.
            return new() { PaymentMenuItem(() => RecordPayment(grid, installment)) };
        }

        /// <summary>
        /// Records a payment for a member.
        /// </summary>
        public static List<DXMenuItem> GetRowMenu_Member(xucGrid grid, BaseDBItem row)
        {
            // Payments for a member are offered only when installments are licensed.
            if (row is not Member member || !GlobalVariables.IsLicensed(typeof(Installment)))
            {
                return new();
            }
            return new() { PaymentMenuItem(() => RecordPayment(grid, member.TransactorId)) };
        }

        private static DXMenuItem PaymentMenuItem(Action recordPayment)
        {
            // The payment item calls the captured action; the handler ignores the menu's sender
            // and arguments.
            return new DXMenuItem(Generic.Payment, (s, e) => recordPayment())
            {
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Business_Cash.svg") }
            };
        }

        /// <summary>
        /// Records a payment for the member of an installment; for voucher installments, the member of the voucher or packet.
        /// </summary>
        private static void RecordPayment(xucGrid grid, Installment installment)
        {
            // Voucher installments take the member from their voucher and packet installments from
            // their packet; others use their own transactor. A null at any step gives no member
            // and no dialog.
            int? memberRowId = installment switch
            {
                VoucherInstallment voucherInstallment => voucherInstallment.VoucherId?.TransactorRowId,
                VoucherPacketInstallment packetInstallment => packetInstallment.VoucherPacketId?.TransactorRowId,
                _ => installment.TransactorRowId
            };
            if (memberRowId is int id)
            {
                RecordPayment(grid, id);
            }
        }

        /// <summary>
        /// Records a payment for a member.
        /// </summary>
        private static void RecordPayment(xucGrid grid, int transactorId)
        {
            // The payment dialog is modal and disposed when closed. The grid is reloaded
            // afterwards whether or not a payment was saved.
            using (var frm = new frmDialog(new xucPayment(transactorId), null))
            {
                frm.ShowDialog(grid.FindForm());
            }
            grid.LoadData();
        }
        #endregion

        #region Menu: Registry
        /// <summary>
        /// Read on each use from the Request class settings; it is null when those settings are
        /// missing.
        /// </summary>
        public static string RegistryRequestImage => typeof(Request).GetClassSettings()?.SvgImage;

        /// <summary>
        /// Returns the reply and request buttons for the focused registry entry. Each passes the
        /// grid's LoadData as the callback after saving.
        /// </summary>
        public static List<BarItem> GetMenu_Registry()
        {
            BarButtonItem reply = new BarButtonItem()
            {
                Caption = Generic.RegistryReply,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(RegistryReplyImage) }
            };
            reply.ItemClick += (s, e) =>
            {
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                Registry registry = GetFocusedDBItem<Registry>(s);
                // Both a grid and a focused registry entry are needed before the form opens.
                if (xuc != null && registry != null)
                {
                    OpenRegistryReply(registry.RegistryId, xuc.LoadData);
                }
            };

            BarButtonItem request = new BarButtonItem()
            {
                Caption = Generic.RegistryRequest,
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(RegistryRequestImage) }
            };
            request.ItemClick += (s, e) =>
            {
                var xuc = (s as RibbonBarManager)?.Ribbon.Parent as xucGrid;
                Registry registry = GetFocusedDBItem<Registry>(s);
                if (xuc != null && registry != null)
                {
                    OpenRegistryRequest(registry.RegistryId, xuc.LoadData);
                }
            };

            return [reply, request];
        }

        public static List<DXMenuItem> GetRowMenu_Registry(xucGrid grid, BaseDBItem row)
        {
            // Row menu items are offered only for inbound registry entries. Other rows get an
            // empty list.
            if (row is not Registry incoming || !incoming.IsInbound)
            {
                return new();
            }
            DXMenuItem reply = new DXMenuItem(Generic.RegistryReply, (s, e) => OpenRegistryReply(incoming.RegistryId, grid.LoadData))
            {
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(RegistryReplyImage) }
            };
            DXMenuItem request = new DXMenuItem(Generic.RegistryRequest, (s, e) => OpenRegistryRequest(incoming.RegistryId, grid.LoadData))
            {
                ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(RegistryRequestImage) }
            };
            return new() { reply, request };
        }

        public static void OpenRegistryRequest(int registryId, Action saved)
        {
            // ForRegistry gives null when no request can be made for this entry, which the message
            // below reports as inbound-only.
            Request request = Request.ForRegistry(XPOHelper.CreateSession(), registryId);
            if (request == null)
            {
                Functions.ShowMessage(Generic.RegistryRequestInboundOnly, Generic.RegistryRequest, MessageBoxIcon.Information);
                return;
            }
            // Opens the editor for the new request; saved runs after it is saved.
            Functions.OpenEditForm(request.ClassInfo, request, out _, null, saved, null, null);
        }

        public static void OpenRegistryReply(int incomingId, Action saved)
        {
            // CreateReply gives null when the entry can't be replied to, which the message reports
            // as inbound-only.
            Registry reply = Registry.CreateReply(XPOHelper.CreateSession(), incomingId);
            if (reply == null)
            {
                Functions.ShowMessage(Generic.RegistryReplyInboundOnly, Generic.RegistryReply, MessageBoxIcon.Information);
                return;
            }
            // Opens the editor for the new reply; saved runs after it is saved.
            Functions.OpenEditForm(reply.ClassInfo, reply, out _, null, saved, null, null);
        }
        #endregion

        #region Helpers
        /// <summary>New message to the members selected in the grid of the menu; the grid reloads after it.</summary>
        private static void ShowNewMessageForm(object s, MessageType messageType)
        {
            // Without a grid behind the ribbon there is no selection to message.
            if ((s as RibbonBarManager)?.Ribbon.Parent is not xucGrid xuc)
            {
                return;
            }
            // Takes the selected handles, drops group rows, fetches the rows and keeps only Member
            // rows. An empty selection still opens an editor, with no recipients.
            var members = xuc.GridView.GetSelectedRows().Where(xuc.GridView.IsDataRow).Select(xuc.GridView.GetRow).OfType<Member>().ToList();
            // The grid's session is the parent of the message's nested session, and the grid
            // reloads through LoadData.
            ShowNewMessageForm(xuc.Session, members, messageType, xuc.FindForm(), xuc.LoadData);
        }

        /// <summary>
        /// Returns the RecordId of the grid's focused BaseDBItem. It returns null when the sender
        /// is not a RibbonBarManager, its ribbon is not inside a grid, or the focused row is not a
        /// BaseDBItem, such as a group row.
        /// </summary>
        private static int? GetFocusedDBItemRecordId(object s)
        {
            // Check objects
            if (!(s is RibbonBarManager) || !(((s as RibbonBarManager)?.Ribbon.Parent) is xucGrid xuc))
            {
                return null;
            }

            // Get focused row
            BaseDBItem row = xuc.GridView.GetFocusedRow() as BaseDBItem;
            if (row == null)
            {
                return null;
            }

            return row.RecordId;
        }

        /// <summary>
        /// Loads the focused record by type and key from the grid's own session, so it is the
        /// grid's instance. That is why callers reload it before trusting its status.
        /// </summary>
        private static T GetFocusedDBItem<T>(object s)
        {
            // Check objects
            if (!(s is RibbonBarManager) || !(((s as RibbonBarManager)?.Ribbon.Parent) is xucGrid xuc))
            {
                return default(T);
            }

            int? objectId = GetFocusedDBItemRecordId(s);

            return (T)xuc.Session.GetObjectByKey(typeof(T), objectId);
        }
        #endregion
    }
}
