/*
 * Editor control for an email or SMS message and its recipient list. For a new message, toolbar
 * buttons add and remove members as recipients, and Send calls Save. Save checks content, credit
 * and service settings, commits the form session (and its parent, when nested), then runs
 * Message.Send in a background batch that receives only record ids and reloads the objects in a
 * fresh session. For an existing message the fields are locked: Resend calls the same Save with
 * the recipients visible in the grid, and Refresh Status updates delivery statuses in a separate
 * session, then reloads them into the form session. Clicking a hyperlink cell in the recipient
 * grid shows a flyout built from that recipient's ResultJson.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Framework;
using Framework.BatchOperations;
using Framework.Entities;
using Framework.Enums;
using Framework.Functions;
using Framework.Win;
using Framework.Win.Controls;
using Framework.Win.Controls.Base;
using Framework.Win.Extensions;
using Framework.Win.Forms;
using Framework.XPO;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Transactors;
using System.Windows.Forms;
using MelsaTor.Win.Localization;
using System.Text.RegularExpressions;
using System.Net;

namespace MelsaTor.Win.Controls.Edit;

/// <summary>
/// The Email and SMS subtypes decide which editors are shown and which checks Save applies. Whether
/// LoadedObject IsNew decides the editable state and the toolbar buttons.
/// </summary>
public class xucMessage : EditUserControl
{
    private IContainer components;
    private LayoutControlEx layoutControl;
    private DevExpress.XtraLayout.LayoutControlGroup Root;
    private MemoEdit meSMSBody;
    private TextEdit teSubject;
    private DevExpress.XtraLayout.LayoutControlItem lciSubject;
    private DevExpress.XtraLayout.LayoutControlItem lciSMSBody;
    /// <summary>
    /// Recipient grid: its Tag is "MessageRecipients", and InitializeGridView configures its view
    /// for MessageRecipient rows.
    /// </summary>
    private DevExpress.XtraGrid.GridControl gridControl;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView;
    private DevExpress.XtraGrid.Columns.GridColumn colRegCode;
    private DevExpress.XtraGrid.Columns.GridColumn colFullName;
    private DevExpress.XtraGrid.Columns.GridColumn colEmail;
    private DevExpress.XtraGrid.Columns.GridColumn colMobile;
    /// <summary>
    /// HTML editor for the email body; Save rejects a new email whose HTML, once tags are stripped,
    /// has no visible text and no image.
    /// </summary>
    private Zoople.HTMLEditControl heEmailBody;
    private DevExpress.XtraLayout.LayoutControlItem lciEmailBody;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
    private DevExpress.XtraLayout.SplitterItem splitterItem1;
    /// <summary>
    /// Cost editor whose Tag is "Cost"; the Send button compares Message.Cost against the customer
    /// balance before saving.
    /// </summary>
    private SpinEdit seCost;
    private DevExpress.XtraLayout.LayoutControlItem lciCost;
    /// <summary>
    /// Display-only balance: it is disabled in InitializeComponent and bound to Customer.Balance in
    /// the constructor.
    /// </summary>
    private SpinEdit seBalance;
    private DevExpress.XtraLayout.LayoutControlItem lciBalance;

    /// <summary>
    /// The grid is set up after InitializeComponent and Initialize, because it needs the grid view
    /// and Session to exist.
    /// </summary>
    public xucMessage(MelsaTor.Core.Entities.Messages.Message message) : base(message)
    {
        InitializeComponent();
        Initialize();

        InitializeGridView();
        // Find panel and master-detail are switched off after Setup, so these settings win over
        // anything Setup applied.
        gridView.OptionsFind.AlwaysVisible = false;
        gridView.OptionsDetail.EnableMasterViewMode = false;

        // After the first send the content can no longer be edited; the HTML editor is disabled
        // outright rather than made read-only.
        teSubject.ReadOnly = !LoadedObject.IsNew();
        meSMSBody.ReadOnly = !LoadedObject.IsNew();
        heEmailBody.Enabled = LoadedObject.IsNew();

        ShowHideControls();

        // Bind balance to customer
        seBalance.DataBindings.Add("EditValue", Customer, "Balance", true, DataSourceUpdateMode.OnPropertyChanged);
    }

    /// <summary>
    /// The flyout currently shown for a clicked result cell; the grid's MouseDown handler replaces
    /// it, or hides it and sets it to null. It is hidden from designer serialization so it is never
    /// written into InitializeComponent.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DevExpress.Utils.FlyoutPanel FlyoutPanel { get; set; }

    /// <summary>
    /// Puts a hyperlink editor on the Result column so that a click on a result cell opens a flyout
    /// with the recipient's ResultJson.
    /// </summary>
    private void InitializeGridView()
    {
        // When Setup produces no "Result" column the method stops here, and the grid gets no
        // hyperlink editor or mouse handler.
        gridView.Setup(typeof(MessageRecipient), Session, true, true);

        var resultColumn = gridView.Columns.FirstOrDefault(c => c.FieldName == "Result");
        if (resultColumn == null)
            return;

        // Reuses the first hyperlink editor already in the grid's repository, so repeated setup
        // does not pile up new items.
        var repo = gridView.GridControl.RepositoryItems
            .OfType<DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit>()
            .FirstOrDefault();

        if (repo == null)
        {
            repo = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            // The OpenLink handler is attached but empty.
            repo.OpenLink += (s, e) => { };
            gridView.GridControl.RepositoryItems.Add(repo);
        }

        // The column is made editable so that the hyperlink editor reacts to clicks.
        resultColumn.OptionsColumn.AllowEdit = true;
        resultColumn.OptionsColumn.ReadOnly = false;
        resultColumn.ColumnEdit = repo;

        gridView.MouseDown += (s, e) =>
        {
            // Screen coordinates are read first, because ShowBeakForm takes a screen point while
            // CalcHitInfo takes the control-relative e.Location.
            var pt = Control.MousePosition;

            var hit = gridView.CalcHitInfo(e.Location);
            // A click outside a data row, or on a column without a hyperlink editor, hides the
            // current flyout and clears it. This covers any column using a hyperlink editor, not
            // only Result.
            if (!hit.InDataRow ||
                hit.Column?.ColumnEdit is not DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit)
            {
                FlyoutPanel?.HideBeakForm();
                FlyoutPanel = null;

                return;
            }

            // An empty cell leaves the current flyout as it is.
            var cellValue = gridView.GetRowCellValue(hit.RowHandle, hit.Column);
            if (cellValue == null) return;

            if (gridView.GetRow(hit.RowHandle) is not MessageRecipient r)
                return;

            // The flyout's content comes from the row's ResultJson, not from the clicked cell's
            // value.
            FlyoutPanel = Framework.Win.Functions.GetFlyoutPanel(r.ResultJson);
            FlyoutPanel.OwnerControl = gridView.GridControl;
            FlyoutPanel.ShowBeakForm(pt);
        };
    }

    /// <summary>
    /// Hides all three content items first, then shows those for the message's subtype. Any Message
    /// that is neither Email nor SMS shows no content editor.
    /// </summary>
    private void ShowHideControls()
    {
        lciSubject.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        lciEmailBody.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        lciSMSBody.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

        if (LoadedObject is Email)
        {
            lciSubject.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            lciEmailBody.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }
        else if (LoadedObject is SMS)
        {
            lciSMSBody.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }
    }

    /// <summary>
    /// Disposes the designer container only on an explicit dispose, then lets the base class
    /// release the rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Null when LoadedObject is not a Message.
    /// </summary>
    protected MelsaTor.Core.Entities.Messages.Message Message => LoadedObject as MelsaTor.Core.Entities.Messages.Message;

    /// <summary>
    /// The shared global customer; its Balance feeds both the balance editor and the credit checks.
    /// </summary>
    protected Framework.Entities.Customers.Customer Customer => Framework.GlobalVariables.Customer;

    /// <summary>
    /// The standard save entry is hidden; persisting happens only through the Send or Resend
    /// buttons, which call Save.
    /// </summary>
    public override bool ShowSaveMenuItem
    {
        get
        {
            return false;
        }
    }

    public override bool ShowSaveAndNewMenuItem
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Returns false when a check fails or no persisted id exists. Otherwise it commits and starts
    /// the batch; the true it returns does not depend on how the send went.
    /// </summary>
    public override bool Save()
    {
        MelsaTor.Core.Entities.Messages.Message msg = LoadedObject as MelsaTor.Core.Entities.Messages.Message;
        if (msg == null)
            return false;

        // Validate subject/body and recipients before persisting
        string error = null;

        // The checks run in order and only the first failure is kept; an SMS's text is checked
        // through Subject, the property the memo's Tag names. Example: a new email with no
        // recipients reports NoRecipients even if its subject is also empty.
        if (msg.IsNew() && msg.MessageRecipients.Count == 0)
            error = MelsaTor.Win.Localization.Controls.Edit.xucMessage.NoRecipients;

        else if (msg is SMS s && string.IsNullOrWhiteSpace(s.Subject))
            error = MelsaTor.Win.Localization.Controls.Edit.xucMessage.EmptySms;

        else if (msg is Email em)
        {
            if (string.IsNullOrWhiteSpace(em.Subject))
                error = MelsaTor.Win.Localization.Controls.Edit.xucMessage.EmptyEmailSubject;
            else if (!HasText(em.Body))
                error = MelsaTor.Win.Localization.Controls.Edit.xucMessage.EmptyEmailBody;
        }

        // Content errors block only a new message; for an existing one, a resend, any error found
        // above is ignored. The wait form is closed first so the message box is not left under it.
        if (msg.IsNew() && error != null)
        {
            Framework.Win.Functions.CloseWaitForm();
            XtraMessageBox.Show(this.FindForm(), error, Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        // Check if user has configured the messaging service
        if (LoadedObject is Email && !Framework.GlobalVariables.Customer.CanSendEmails)
        {
            XtraMessageBox.Show(MelsaTor.Win.Localization.Controls.Edit.xucMessage.EmailParametersNotDefined, Framework.Localization.Generic.Error, MessageBoxButtons.OK);
            return false;
        }
        else if (LoadedObject is SMS && !Framework.GlobalVariables.Customer.CanSendSMS)
        {
            XtraMessageBox.Show(MelsaTor.Win.Localization.Controls.Edit.xucMessage.SMSParametersNotDefined, Framework.Localization.Generic.Error, MessageBoxButtons.OK);
            return false;
        }

        // Stays null for a new message, so the batch then receives a null recipient id list and
        // Send gets null recipients.
        List<MessageRecipient> messageRecipients = null;
        if (!LoadedObject.IsNew())
        {
            // Get Requested Recipients
            messageRecipients = new List<MessageRecipient>();
            // Walks visible rows only, so rows hidden by a grid filter are not resent; group rows
            // are skipped by IsDataRow.
            for (int i = 0; i < gridView.RowCount; i++)
            {
                int rowHandle = gridView.GetVisibleRowHandle(i);
                if (gridView.IsDataRow(rowHandle))
                {
                    var r = gridView.GetRow(rowHandle) as MessageRecipient;
                    if (r == null)
                        continue;

                    messageRecipients.Add(r);
                }
            }

            // Do we have recipients?
            if (messageRecipients.Count == 0)
                return false;

            // Check if there are enough credits to send the message to all recipients
            if (Customer.Balance < msg.EstimateCost(messageRecipients.Count))
            {
                XtraMessageBox.Show(MelsaTor.Core.Localization.Entities.Messages.Message.Error_LowBalance, Framework.Localization.Generic.Error, MessageBoxButtons.OK);
                return false;
            }
        }
        else
            msg.DateSent = DateTime.Now;

        // Commit the session and its parent so the message and its
        // recipients are persisted before sending.
        var formSession = msg.Session as UnitOfWork;
        // The nested session is committed first so its changes reach the parent, and the parent
        // commit then writes them to the database; either step is skipped when that session type
        // does not apply.
        formSession?.CommitChanges();
        var nestedParent = (formSession as DBItemNestedSession)?.Parent as UnitOfWork;
        nestedParent?.CommitChanges();

        // In a NestedUnitOfWork the key is read from the parent session's copy of the object;
        // otherwise the object itself is used.
        BaseDBItem ResolvePersistedObject(BaseDBItem item)
            => (formSession as NestedUnitOfWork)?.GetParentObject(item) ?? item;

        // Zero or a negative value means no usable key, so nothing is sent.
        int messageId = ResolvePersistedObject(msg).RecordId;
        if (messageId <= 0)
            return false;

        var recipientIds = messageRecipients?
            .Select(r => ResolvePersistedObject(r).RecordId)
            .ToList();
        int customerId = Framework.GlobalVariables.Customer.CustomerId;

        // Runs inside the batch window with its cancellation, progress, log, interaction and pause
        // hooks, which are passed on to Send as an OperationContext.
        async Task MessagingDelegate(

            System.Threading.CancellationToken cancellationToken,
            ProgressBarUpdateDelegate            progressBar,
            LogUpdateDelegate                    gridLog,
            UserInteractionDelegate              userInteraction,
            PauseTokenSource                     pauseToken)
        {
            await Task.Run(() =>
            {
                // Only ids and the customer id cross into the worker thread; the message and
                // recipients are reloaded in a session created there, so the form's session is not
                // used from that thread.
                using (DBItemSession sendSession = XPOHelper.CreateSession())
                {
                    var message = sendSession.GetObjectByKey<MelsaTor.Core.Entities.Messages.Message>(messageId);
                    // A message deleted since the commit aborts the batch with an exception;
                    // recipients that can no longer be found are dropped silently instead.
                    if (message == null)
                        throw new Exception(string.Format(Framework.Localization.Generic.ObjectWithIdNotFound, "Message", messageId));

                    var recipients = recipientIds?
                        .Select(id => sendSession.GetObjectByKey<MessageRecipient>(id))
                        .Where(r => r != null)
                        .ToList();

                    message.Send(customerId, recipients, new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken));
                }
            });

            // Reloaded after the worker finishes so that the bound balance reflects what the send
            // charged.
            Framework.GlobalVariables.Customer.Reload();
        }

        Framework.Win.Functions.ShowBatchOperations(MelsaTor.Win.Localization.Generic.SendMessage, MessagingDelegate, true, true, false, false, false, false, false);

        return true;
    }

    /// <summary>
    /// Does nothing unless the message is an SMS or Email with a Kind set. Kind picks whether the
    /// mobile number or the email address becomes the recipient.
    /// </summary>
    private void AddRecipient()
    {
        var msg = Message;
        if (msg is not SMS and not Email)
            return;
        if (msg.Kind is not { } mt) return;

        // A cancelled picker yields null and nothing is added.
        var member = Framework.Win.Functions.OpenSelectForm(typeof(Member)) as Member;
        if (member == null)
            return;

        // Rebind the selected member to the message's session so collection
        // assignment doesn't hit "could not be assigned because they belong
        // to different sessions", since the picker uses its own session.
        var boundMember = msg.Session.GetObjectByKey<Member>(member.TransactorId);

        // Computed with null-conditional access because boundMember is checked only on the next
        // lines.
        string recipient = (mt == Framework.Enums.MessageType.SMS) ? boundMember?.Mobile : boundMember?.Email;
        string err = null;

        if (boundMember == null)
            return;

        // Only the first failing check is reported: missing contact, then refusal of this message
        // type, then a member already listed (matched by TransactorId).
        if (string.IsNullOrWhiteSpace(recipient))
            err = string.Format(mt == Framework.Enums.MessageType.SMS
                    ? MelsaTor.Win.Localization.Controls.Edit.xucMessage.RecipientNoMobile
                    : MelsaTor.Win.Localization.Controls.Edit.xucMessage.RecipientNoEmail,
                boundMember.Header);
        else if (boundMember.RefusesMessages(mt))
            err = string.Format(mt == Framework.Enums.MessageType.SMS
                    ? MelsaTor.Win.Localization.Controls.Edit.xucMessage.RecipientRefusesSms
                    : MelsaTor.Win.Localization.Controls.Edit.xucMessage.RecipientRefusesEmail,
                boundMember.Header);
        else if (msg.MessageRecipients.Any(r => r.TransactorId?.TransactorId == boundMember.TransactorId))
            err = string.Format(MelsaTor.Win.Localization.Controls.Edit.xucMessage.RecipientListed, boundMember.Header);

        if (err != null)
        {
            XtraMessageBox.Show(this.FindForm(), err, msg.GetType().GetCaption(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The trimmed contact value is stored, e.g. " 6912345678 " becomes "6912345678".
        msg.MessageRecipients.Add(new MessageRecipient(msg.Session)
            { TransactorId = boundMember, Recipient = recipient.Trim() });
    }

    /// <summary>
    /// Removes the focused recipient from the collection and also deletes the object, so it is not
    /// kept as an orphan in the session. Nothing happens when no data row is focused.
    /// </summary>
    private void RemoveRecipient()
    {
        MessageRecipient messageRecipient;

        if (Message == null || !gridView.IsDataRow(gridView.FocusedRowHandle)
            || (messageRecipient = gridView.GetRow(gridView.FocusedRowHandle) as MessageRecipient) == null)
            return;

        Message.MessageRecipients.Remove(messageRecipient);
        messageRecipient.Delete();
    }

    /// <summary>
    /// True if the HTML contains real text OR an embedded image. Strips
    /// tags and decodes entities, then checks what's left for printable
    /// (non-whitespace) content. Image detection short-circuits the
    /// regex pass because images carry their payload as attributes
    /// rather than inner text.
    /// </summary>
    private static bool HasText(string html)
    {
        if (string.IsNullOrWhiteSpace(html))
            return false;

        // Any "<img" substring counts, case-insensitively, e.g. "<P><IMG src='a.png'></P>" returns
        // true without the regex pass.
        if (html.Contains("<img", StringComparison.OrdinalIgnoreCase))
            return true;

        // Tags are replaced by spaces so that adjacent words stay apart. Non-breaking spaces,
        // which IsNullOrWhiteSpace treats as whitespace, are normalised too. For example,
        // "<p>&nbsp;</p>" decodes to blanks only and counts as empty.
        string visible = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")).Replace('\u00A0', ' ');
        return !string.IsNullOrWhiteSpace(visible);
    }

    /// <summary>
    /// Returns false when the message cannot be refreshed; otherwise it starts the batch and
    /// returns true, whatever the batch outcome.
    /// </summary>
    public bool RefreshStatus()
    {
        var message = LoadedObject as MelsaTor.Core.Entities.Messages.Message;
        if (message == null)
            return false;

        // CanRefreshStatus gates the lookup; when it is false the user sees MessageTooOld and no
        // batch runs.
        if (!message.CanRefreshStatus)
        {
            XtraMessageBox.Show(MelsaTor.Win.Localization.Generic.MessageTooOld, Framework.Localization.Generic.Error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        // Only the id is captured, so the worker can load its own copy.
        var messageId = message.MessageId;

        MethodExecutionDelegate RefreshStatusDelegate = async (
            System.Threading.CancellationToken cancellationToken,
            ProgressBarUpdateDelegate progressBar,
            LogUpdateDelegate gridLog,
            UserInteractionDelegate userInteraction,
            PauseTokenSource pauseToken) =>
        {
            // Refresh the remote statuses in a separate session and commit
            // the result.
            await Task.Run(() =>
            {
                using (DBItemSession refreshSession = XPOHelper.CreateSession())
                {
                    var refreshed = refreshSession.GetObjectByKey<MelsaTor.Core.Entities.Messages.Message>(messageId);
                    // A message no longer found ends the refresh quietly, unlike the send batch,
                    // which throws.
                    if (refreshed == null)
                        return;

                    // The committed result is what the form later reloads; without CommitChanges
                    // the reload would see the old statuses.
                    refreshed.RefreshStatus(new OperationContext(cancellationToken, progressBar, gridLog, userInteraction, pauseToken));
                    refreshSession.CommitChanges();
                }
            });

            // The form's pinned Session snapshot doesn't see the separate
            // session's update by itself. Reload the message and all recipients so the
            // grid picks up the fresh LastStatus values. Skip the reload if
            // the form closed while the batch was running to avoid surfacing
            // a disposal race as a top-level exception.
            if (IsDisposed)
                return;

            var formSession = message.Session;
            if (formSession == null)
                return;

            formSession.Reload(message);
            message.MessageRecipients.ToList().ForEach(recipient => formSession.Reload(recipient));
            gridView.RefreshData();
        };

        Framework.Win.Functions.ShowBatchOperations(MelsaTor.Win.Localization.Generic.RefreshStatuses, RefreshStatusDelegate, true, true, false, false, false, false, false);

        return true;
    }

    /// <summary>
    /// New messages get Send, Add and Remove buttons; persisted ones get Resend and Refresh Status.
    /// All are appended to the base class's buttons.
    /// </summary>
    public override List<BarItem> GetExtraToolbarButtons()
    {
        var baseButtons = base.GetExtraToolbarButtons();

        if (LoadedObject.IsNew())
        {
            var saveButton = new BarButtonItem { Caption = Win.Localization.Controls.Edit.xucMessage.Send };
            saveButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Send.svg");
            saveButton.ItemClick += (s, e) =>
            {
                // The balance is checked against Message.Cost before anything else; Save then
                // repeats its own checks.
                if (Customer.Balance < Message.Cost)
                {
                    XtraMessageBox.Show(MelsaTor.Core.Localization.Entities.Messages.Message.Error_LowBalance, Framework.Localization.Generic.Error, MessageBoxButtons.OK);
                    return;
                }

                // Each cast must succeed, or the click is ignored: a ribbon sender, a button item,
                // an frmEdit hosting the ribbon, and an edit control in it.
                if (s is not RibbonBarManager ribbon) return;
                if (e.Item is not BarButtonItem btn) return;
                if (ribbon.Ribbon.Parent is not frmEdit parentForm) return;
                if (parentForm.Control is not EditUserControl form) return;

                // The button is disabled while Save runs so it cannot be clicked twice; on success
                // the form closes, on failure the button is enabled again.
                btn.Enabled = false;
                if (form.Save())
                    parentForm.Close();
                else
                    btn.Enabled = true;
            };

            baseButtons.Add(saveButton);

            var addRecipientButton = new BarButtonItem { Caption = MelsaTor.Win.Localization.Controls.Edit.xucMessage.AddRecipient };
            addRecipientButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_AddCircled.svg");
            addRecipientButton.ItemClick += (s, e) =>
            {
                AddRecipient();
            };
            baseButtons.Add(addRecipientButton);

            var RemoveRecipientButton = new BarButtonItem { Caption = MelsaTor.Win.Localization.Controls.Edit.xucMessage.RemoveRecipient };
            RemoveRecipientButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Trash.svg");
            RemoveRecipientButton.ItemClick += (s, e) =>
            {
                RemoveRecipient();
            };
            baseButtons.Add(RemoveRecipientButton);
        }
        else
        {
            // Resend button — asks for confirmation, then sends the message
            // again to the recipients listed in the grid.
            var resendButton = new BarButtonItem { Caption = MelsaTor.Win.Localization.Controls.Edit.xucMessage.Resend };
            resendButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Send.svg");
            resendButton.ItemClick += (s, e) =>
            {
                if (s is not RibbonBarManager ribbon) return;
                if (e.Item is not BarButtonItem btn) return;
                if (ribbon.Ribbon.Parent is not frmEdit parentForm) return;
                if (parentForm.Control is not EditUserControl form) return;

                // Anything but Yes cancels before the button is touched.
                var q = XtraMessageBox.Show(MelsaTor.Win.Localization.Controls.Edit.xucMessage.ResendQuestion,
                    MelsaTor.Win.Localization.Controls.Edit.xucMessage.Resend, MessageBoxButtons.YesNo);
                if (q != DialogResult.Yes) return;

                btn.Enabled = false;
                if (form.Save())
                    parentForm.Close();
                else
                    btn.Enabled = true;
            };
            baseButtons.Add(resendButton);

            // Refresh Status — lookup of the latest delivery status.
            // Visible only on persisted records; spawns a background batch.
            var refreshStatusButton = new BarButtonItem { Caption = MelsaTor.Win.Localization.Controls.Edit.xucMessage.RefreshStatuses };
            refreshStatusButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(@"SvgImages/Icon Builder/Actions_Refresh.svg");
            refreshStatusButton.ItemClick += (s, e) =>
            {
                if (s is not RibbonBarManager ribbon) return;
                if (e.Item is not BarButtonItem btn) return;
                if (ribbon.Ribbon.Parent is not frmEdit parentForm) return;
                // Needs this control type, because RefreshStatus is not part of EditUserControl.
                if (parentForm.Control is not xucMessage form) return;

                // The button is re-enabled as soon as RefreshStatus returns, whether it returned
                // true or false.
                btn.Enabled = false;
                form.RefreshStatus();
                btn.Enabled = true;
            };

            baseButtons.Add(refreshStatusButton);
        }

        return baseButtons;
    }

    /// <summary>
    /// Designer-style layout. The left column holds the subject, the cost and balance pair, the SMS
    /// text and the email body, and a splitter separates it from the recipient grid on the right.
    /// Tags name the bound properties: Subject (on both the subject box and the SMS memo), Cost,
    /// Body and MessageRecipients.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        layoutControl = new LayoutControlEx();
        seCost = new SpinEdit();
        gridControl = new DevExpress.XtraGrid.GridControl();
        gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        colRegCode = new DevExpress.XtraGrid.Columns.GridColumn();
        colFullName = new DevExpress.XtraGrid.Columns.GridColumn();
        colEmail = new DevExpress.XtraGrid.Columns.GridColumn();
        colMobile = new DevExpress.XtraGrid.Columns.GridColumn();
        heEmailBody = new Zoople.HTMLEditControl();
        meSMSBody = new MemoEdit();
        teSubject = new TextEdit();
        Root = new DevExpress.XtraLayout.LayoutControlGroup();
        lciSubject = new DevExpress.XtraLayout.LayoutControlItem();
        lciSMSBody = new DevExpress.XtraLayout.LayoutControlItem();
        lciEmailBody = new DevExpress.XtraLayout.LayoutControlItem();
        layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
        splitterItem1 = new DevExpress.XtraLayout.SplitterItem();
        lciCost = new DevExpress.XtraLayout.LayoutControlItem();
        seBalance = new SpinEdit();
        lciBalance = new DevExpress.XtraLayout.LayoutControlItem();
        ((ISupportInitialize)layoutControl).BeginInit();
        layoutControl.SuspendLayout();
        ((ISupportInitialize)seCost.Properties).BeginInit();
        ((ISupportInitialize)gridControl).BeginInit();
        ((ISupportInitialize)gridView).BeginInit();
        ((ISupportInitialize)meSMSBody.Properties).BeginInit();
        ((ISupportInitialize)teSubject.Properties).BeginInit();
        ((ISupportInitialize)Root).BeginInit();
        ((ISupportInitialize)lciSubject).BeginInit();
        ((ISupportInitialize)lciSMSBody).BeginInit();
        ((ISupportInitialize)lciEmailBody).BeginInit();
        ((ISupportInitialize)layoutControlItem1).BeginInit();
        ((ISupportInitialize)splitterItem1).BeginInit();
        ((ISupportInitialize)lciCost).BeginInit();
        ((ISupportInitialize)seBalance.Properties).BeginInit();
        ((ISupportInitialize)lciBalance).BeginInit();
        SuspendLayout();
        //
        // layoutControl
        //
        layoutControl.Controls.Add(seBalance);
        layoutControl.Controls.Add(seCost);
        layoutControl.Controls.Add(gridControl);
        layoutControl.Controls.Add(heEmailBody);
        layoutControl.Controls.Add(meSMSBody);
        layoutControl.Controls.Add(teSubject);
        layoutControl.Dock = DockStyle.Fill;
        layoutControl.LayoutVersion = "1";
        layoutControl.Location = new System.Drawing.Point(0, 0);
        layoutControl.Name = "layoutControl";
        layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1059, 436, 650, 400);
        layoutControl.Root = Root;
        layoutControl.Size = new System.Drawing.Size(1030, 607);
        layoutControl.TabIndex = 0;
        layoutControl.Text = "layoutControl1";
        //
        // seCost
        //
        seCost.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
        seCost.Location = new System.Drawing.Point(121, 36);
        seCost.Name = "seCost";
        seCost.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        seCost.Size = new System.Drawing.Size(123, 20);
        seCost.StyleController = layoutControl;
        seCost.TabIndex = 9;
        seCost.Tag = "Cost";
        //
        // gridControl
        //
        gridControl.Location = new System.Drawing.Point(494, 12);
        gridControl.MainView = gridView;
        gridControl.Name = "gridControl";
        gridControl.Size = new System.Drawing.Size(524, 583);
        gridControl.TabIndex = 8;
        gridControl.Tag = "MessageRecipients";
        gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
        //
        // gridView
        //
        gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colRegCode, colFullName, colEmail, colMobile });
        gridView.GridControl = gridControl;
        gridView.Name = "gridView";
        //
        // colRegCode
        //
        colRegCode.Caption = "Κωδικός";
        colRegCode.FieldName = "RegCode";
        colRegCode.Name = "colRegCode";
        colRegCode.Visible = true;
        colRegCode.VisibleIndex = 0;
        //
        // colFullName
        //
        colFullName.Caption = "Όνομα";
        colFullName.FieldName = "FullName";
        colFullName.Name = "colFullName";
        colFullName.Visible = true;
        colFullName.VisibleIndex = 1;
        //
        // colEmail
        //
        colEmail.Caption = "Email";
        colEmail.FieldName = "Email";
        colEmail.Name = "colEmail";
        colEmail.Visible = true;
        colEmail.VisibleIndex = 2;
        //
        // colMobile
        //
        colMobile.Caption = "Κινητό";
        colMobile.FieldName = "Mobile";
        colMobile.Name = "colMobile";
        colMobile.Visible = true;
        colMobile.VisibleIndex = 3;
        //
        // heEmailBody
        //
        heEmailBody.AcceptsReturn = true;
        heEmailBody.BaseURL = null;
        heEmailBody.CleanMSWordHTMLOnPaste = true;
        heEmailBody.CSSText = null;
        heEmailBody.DocumentHTML = null;
        heEmailBody.EnableInlineSpelling = false;
        heEmailBody.FontSizesList = null;
        heEmailBody.FontsList = null;
        heEmailBody.HiddenButtons = null;
        heEmailBody.ImageStorageLocation = null;
        heEmailBody.InCodeView = false;
        heEmailBody.IndentAmount = 2;
        heEmailBody.IndentsUseBlockuote = false;
        heEmailBody.LanguageFile = null;
        heEmailBody.LicenceActivationKey = null;
        heEmailBody.LicenceKey = null;
        heEmailBody.LicenceKeyInlineSpelling = null;
        heEmailBody.Location = new System.Drawing.Point(121, 241);
        heEmailBody.Margin = new Padding(8, 9, 8, 9);
        heEmailBody.Name = "heEmailBody";
        heEmailBody.Size = new System.Drawing.Size(359, 354);
        heEmailBody.TabIndex = 8;
        heEmailBody.Tag = "Body";
        heEmailBody.ToolstripImageScalingSize = new System.Drawing.Size(16, 16);
        heEmailBody.UseParagraphAsDefault = true;
        //
        // meSMSBody
        //
        meSMSBody.Location = new System.Drawing.Point(121, 60);
        meSMSBody.Name = "meSMSBody";
        meSMSBody.Size = new System.Drawing.Size(359, 177);
        meSMSBody.StyleController = layoutControl;
        meSMSBody.TabIndex = 6;
        meSMSBody.Tag = "Subject";
        //
        // teSubject
        //
        teSubject.Location = new System.Drawing.Point(121, 12);
        teSubject.Name = "teSubject";
        teSubject.Size = new System.Drawing.Size(359, 20);
        teSubject.StyleController = layoutControl;
        teSubject.TabIndex = 5;
        teSubject.Tag = "Subject";
        //
        // Root
        //
        Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        Root.GroupBordersVisible = false;
        Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            lciSubject, lciSMSBody, lciEmailBody, layoutControlItem1, splitterItem1, lciCost, lciBalance});
        Root.Name = "Root";
        Root.Size = new System.Drawing.Size(1030, 607);
        Root.TextVisible = false;
        //
        // lciSubject
        //
        lciSubject.Control = teSubject;
        lciSubject.Location = new System.Drawing.Point(0, 0);
        lciSubject.Name = "lciSubject";
        lciSubject.Size = new System.Drawing.Size(472, 24);
        lciSubject.TextSize = new System.Drawing.Size(97, 13);
        //
        // lciSMSBody
        //
        lciSMSBody.Control = meSMSBody;
        lciSMSBody.Location = new System.Drawing.Point(0, 48);
        lciSMSBody.Name = "lciSMSBody";
        lciSMSBody.Size = new System.Drawing.Size(472, 181);
        lciSMSBody.Text = "Κείμενο";
        lciSMSBody.TextLocation = DevExpress.Utils.Locations.Top;
        lciSMSBody.TextSize = new System.Drawing.Size(97, 13);
        //
        // lciEmailBody
        //
        lciEmailBody.Control = heEmailBody;
        lciEmailBody.Location = new System.Drawing.Point(0, 229);
        lciEmailBody.Name = "lciEmailBody";
        lciEmailBody.Size = new System.Drawing.Size(472, 358);
        lciEmailBody.Text = "Περιεχόμενο";
        lciEmailBody.TextSize = new System.Drawing.Size(97, 13);
        //
        // layoutControlItem1
        //
        layoutControlItem1.Control = gridControl;
        layoutControlItem1.Location = new System.Drawing.Point(482, 0);
        layoutControlItem1.Name = "layoutControlItem1";
        layoutControlItem1.Size = new System.Drawing.Size(528, 587);
        layoutControlItem1.TextVisible = false;
        //
        // splitterItem1
        //
        splitterItem1.Location = new System.Drawing.Point(472, 0);
        splitterItem1.Name = "splitterItem1";
        splitterItem1.Size = new System.Drawing.Size(10, 587);
        //
        // lciCost
        //
        lciCost.Control = seCost;
        lciCost.Location = new System.Drawing.Point(0, 24);
        lciCost.Name = "lciCost";
        lciCost.Size = new System.Drawing.Size(236, 24);
        lciCost.TextSize = new System.Drawing.Size(97, 13);
        //
        // seBalance
        //
        seBalance.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
        seBalance.Enabled = false;
        seBalance.Location = new System.Drawing.Point(357, 36);
        seBalance.Name = "seBalance";
        seBalance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        seBalance.Size = new System.Drawing.Size(123, 20);
        seBalance.StyleController = layoutControl;
        seBalance.TabIndex = 10;
        //
        // lciBalance
        //
        lciBalance.Control = seBalance;
        lciBalance.Location = new System.Drawing.Point(236, 24);
        lciBalance.Name = "lciBalance";
        lciBalance.Size = new System.Drawing.Size(236, 24);
        lciBalance.Text = "Διαθέσιμο υπόλοιπο:";
        lciBalance.TextSize = new System.Drawing.Size(97, 13);
        //
        // xucMessage
        //
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(layoutControl);
        Margin = new Padding(2);
        Name = "xucMessage";
        Size = new System.Drawing.Size(1030, 607);
        ((ISupportInitialize)layoutControl).EndInit();
        layoutControl.ResumeLayout(false);
        ((ISupportInitialize)seCost.Properties).EndInit();
        ((ISupportInitialize)gridControl).EndInit();
        ((ISupportInitialize)gridView).EndInit();
        ((ISupportInitialize)meSMSBody.Properties).EndInit();
        ((ISupportInitialize)teSubject.Properties).EndInit();
        ((ISupportInitialize)Root).EndInit();
        ((ISupportInitialize)lciSubject).EndInit();
        ((ISupportInitialize)lciSMSBody).EndInit();
        ((ISupportInitialize)lciEmailBody).EndInit();
        ((ISupportInitialize)layoutControlItem1).EndInit();
        ((ISupportInitialize)splitterItem1).EndInit();
        ((ISupportInitialize)lciCost).EndInit();
        ((ISupportInitialize)seBalance.Properties).EndInit();
        ((ISupportInitialize)lciBalance).EndInit();
        ResumeLayout(false);
    }
}
