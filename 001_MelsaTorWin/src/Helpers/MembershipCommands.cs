/*
 * Runs the desktop commands for a membership application identified by its key: approving it into
 * a new or existing member, rejecting it with a reason, producing its Word document, and filing
 * that document in the registry. Each command opens its own XPO session and loads the application.
 * Approve and Reject go through Read, which shows a warning and yields null unless the application
 * exists and is still waiting. Approve and Reject change data through the application's own
 * Approve and Reject and persist with CommitChanges, while Document and File build the generated
 * docx bytes and pass them on.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Objects;
using Framework.Win;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Objects.Exceptions;
using MelsaTor.Core.Services;
using Generic = MelsaTor.Win.Localization.Generic;

namespace MelsaTor.Win.Helpers;

public static class MembershipCommands
{
    public const string ApproveImage = "SvgImages/Icon Builder/Actions_Check.svg";
    public const string RejectImage = "SvgImages/Icon Builder/Actions_Delete.svg";
    public const string DocumentImage = "SvgImages/Business Objects/BO_Contract.svg";
    public const string FileImage = "SvgImages/Icon Builder/Actions_Book.svg";
    
    /// <summary>
    /// Shows a dialog with matching existing members plus a new-member option, the validation
    /// checks, a registration code and a date; returns true only after the approval is committed,
    /// and then opens the member's edit form.
    /// </summary>
    public static bool Approve(IWin32Window owner, int applicationId)
    {
        var session = XPOHelper.CreateSession();
        var application = Read(session, applicationId);
        
        if (application is null)
        {
            return false;
        }
        
        var matches = application.SamePerson();
        var checks = application.Checks();
        var title = string.Format(Generic.JoinApproveTitle, application.FullName);
        // Height grows with the content: 2 matching members and 3 checks give 300 + 52 + 60 = 412.
        var form = BenefitCommands.NewForm(title, 720, 300 + 26 * matches.Count + 20 * checks.Count, new HelpTopic("membership-application", "approve"));
        
        try
        {
            var layout = new LayoutControl { Dock = DockStyle.Fill };
            var hint = new LabelControl
            {
                Text = string.Format(Generic.JoinApproveHint, application.FullName), AutoSizeMode = LabelAutoSizeMode.UseMaximumBounds
            };
            var checkList = new LabelControl
            {
                Text = checks.Count == 0 ? Generic.JoinNoChecks : string.Join(Environment.NewLine, checks.Select(c => "• " + c)),
                AutoSizeMode = LabelAutoSizeMode.UseMaximumBounds
            };
            
            // Gray marks the no-checks message; any listed check is shown in the skin's critical
            // colour.
            checkList.Appearance.ForeColor = checks.Count == 0 ? SystemColors.GrayText : DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
            
            var choice = new RadioGroup { StyleController = layout };
            
            choice.Properties.Columns = 1;
            
            foreach (var m in matches)
            {
                // Each option's value is the matching Member itself; the caption says whether that
                // member is still active or would be taken back.
                choice.Properties.Items.Add(new RadioGroupItem(m.Member, m.Member.IsActive ? string.Format(Generic.JoinAlreadyMember, m.Member.Header) : string.Format(Generic.JoinTakeBack, m.Member.Header)));
            }
            
            // The last option has a null value and means a new member; index 0 preselects the
            // first match, or this option when there are no matches.
            choice.Properties.Items.Add(new RadioGroupItem(null, Generic.JoinNewMember));
            choice.SelectedIndex = 0;
            
            var regCode = new TextEdit { StyleController = layout, Text = Member.SuggestRegCode(session)};
            var date = new DateEdit { StyleController = layout, EditValue = DateTime.Today };
            
            void Row(Control control) => layout.Root.AddItem(string.Empty, control).TextVisible = false;
            
            Row(hint);
            Row(checkList);
            Row(choice);
            
            var regCodeItem = layout.Root.AddItem(Generic.JoinRegCode, regCode);

            layout.Root.AddItem(Generic.JoinRegisterDate, date, regCodeItem, InsertType.Right);
            layout.Root.AddItem(new EmptySpaceItem());
            layout.Root.GroupBordersVisible = false;
            
            // Pins the radio group's height to one 28-pixel row per option, scaled by the text
            // scale, plus 8: two matches at scale 1.0 give 3 * 28 + 8 = 92, used as both minimum
            // and maximum height.
            var rows = (int)((matches.Count + 1) * 28 * UserConfiguration.TextScale) + 8;
            var choiceHeight = layout.GetItemByControl(choice);
            
            choiceHeight.SizeConstraintsType = SizeConstraintsType.Custom;
            choiceHeight.MinSize = new Size(100, rows);
            choiceHeight.MaxSize = new Size(0, rows);
            
            // The code is editable only for a new member; the date is editable for a new member or
            // for taking back an inactive one, but not for a member who is already active.
            void Availability()
            {
                var started = choice.EditValue as Member;
                
                regCode.Enabled = started is null;
                date.Enabled = started?.IsActive != true;
            }
            
            choice.EditValueChanged += (s, e) => Availability();
            // Run once so the editors start out matching the preselected option.
            Availability();
            
            var bottom = new LayoutControl { Dock = DockStyle.Bottom };
            var approveButton = new SimpleButton { Text = Generic.JoinApproveButton, DialogResult = DialogResult.OK, AutoWidthInLayoutControl = true };
            var rejectButton = new SimpleButton { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
            
            BenefitCommands.Button(bottom, rejectButton, BenefitCommands.Button(bottom, approveButton, bottom.Root.AddItem(new EmptySpaceItem())));
            form.Controls.Add(layout);
            form.Controls.Add(bottom);
            form.AcceptButton = approveButton;
            form.CancelButton = rejectButton;
            form.Load += (s, e) => BenefitCommands.Fit(bottom);
            // For a new member, a registration code already held by someone keeps the dialog open,
            // warns with the trimmed code and the holder, and returns focus to the code box.
            form.FormClosing += (s, e) =>
            {
                if (form.DialogResult == DialogResult.OK && choice.EditValue is not Member)
                {
                    var holder = MembershipApplication.RegCodeHolder(session, regCode.Text);

                    if (holder is not null)
                    {
                        e.Cancel = true;

                        Functions.ShowMessage(new MembershipApplicationRegCodeTakenException(regCode.Text.Trim(), holder.Header).Message, title, MessageBoxIcon.Warning);
                        regCode.Focus();
                    }
                }
            };
            
            // Cancelling, or confirming with no date in the editor, ends without saving.
            if (form.ShowDialog(owner) != DialogResult.OK || date.EditValue is not DateTime registered)
            {
                session.Dispose();
                return false;
            }

            Member member;

            try
            {
                // Receives null for a new member or the chosen existing member; the two exception
                // types filtered below become a warning and a rollback, while any other exception
                // propagates after the form is disposed.
                member = application.Approve(registered, choice.EditValue as Member, regCode.Text);
                
                // Declining the date-change confirmation for the resulting member rolls back, so
                // nothing is saved.
                if (!MemberDuesCommands.ConfirmDateChange(owner, member))
                {
                    session?.RollbackTransaction();
                    session.Dispose();
                    return false;
                }
                
                session?.CommitChanges();
            }
            catch (Exception ex) when (ex is MembershipApplicationDecidedException or MembershipApplicationRegCodeTakenException)
            {
                session?.RollbackTransaction();
                Functions.ShowMessage(ex.Message, title, MessageBoxIcon.Warning);
                session.Dispose();
                
                return false;
            }
            
            // The edit form's outcome is ignored; the approval already counts as done.
            Functions.OpenEditForm(member.ClassInfo, member, out _);

            return true;
        }
        finally
        {
            // Runs on every path, including exceptions, because the form is created before the
            // try.
            form?.Dispose();
        }
    }
    
    /// <summary>
    /// Asks for a reason and records it through the application's Reject, committing on success;
    /// the using declaration disposes the session on every return.
    /// </summary>
    public static bool Reject(IWin32Window owner, int applicationId)
    {
        using var session = XPOHelper.CreateSession();
        var application = Read(session, applicationId);
        
        if (application is null)
        {
            return false;
        }
        
        var reason = XtraInputBox.Show(owner, Generic.JoinRejectReason, Generic.JoinReject, string.Empty);
        
        // A null reason leaves the application untouched; an empty string is still passed on.
        if (reason is null)
        {
            return false;
        }
        
        try
        {
            application.Reject(reason);
            session?.CommitChanges();
            
            return true;
        }
        catch (MembershipApplicationDecidedException ex)
        {
            // An already decided application gives a warning and false, without committing.
            Functions.ShowMessage(ex.Message, Generic.JoinReject, MessageBoxIcon.Warning);
            
            return false;
        }
    }
    
    /// <summary>
    /// Builds the docx bytes and file name inside a short-lived session and saves and opens them
    /// only after that session is disposed; the customer name is null when no customer is set.
    /// </summary>
    public static void Document(IWin32Window owner, int applicationId)
    {
        byte[] document;
        string name;
        
        using (var session = XPOHelper.CreateSession())
        {
            var application = session.GetObjectByKey<MembershipApplication>(applicationId, true);
            
            if (application is null)
            {
                Functions.ShowMessage(Generic.JoinNotFound, Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
                return;
            }

            document = MembershipApplicationDocument.ToDocx(application, GlobalVariables.Customer?.Name);
            name = MembershipApplicationDocument.FileName(application);
        }
        
        // The owner is passed as null when it is not a Form.
        AssemblyCommands.SaveAndOpen(owner as Form, document, name, Generic.JoinDocument);
    }
    
    /// <summary>
    /// Opens the registry entry already linked to the application, or else builds a new entry
    /// holding the generated docx and opens it for editing.
    /// </summary>
    public static void File(int applicationId)
    {
        var session = XPOHelper.CreateSession();
        var application = session.GetObjectByKey<MembershipApplication>(applicationId, true);
        
        if (application is null)
        {
            Functions.ShowMessage(Generic.JoinNotFound, Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
            return;
        }
        
        if (application.RegistryId is not null)
        {
            Functions.OpenEditForm(application.RegistryId.ClassInfo, application.RegistryId, out _);
            return;
        }
        
        var entry = MembershipApplicationDocument.ForRegistry(application, MembershipApplicationDocument.ToDocx(application, GlobalVariables.Customer?.Name));
        
        // The callback links the application to the entry's registry id in a separate session.
        Functions.OpenEditForm(entry.ClassInfo, entry, out _, null, () =>
        {
            using var session = XPOHelper.CreateSession();
            MembershipApplicationDocument.Link(session, applicationId, entry.RegistryId);
        });
    }
    
    /// <summary>
    /// Loads the application with alwaysGetFromDb set, so its status is read from the database
    /// rather than from cached objects.
    /// </summary>
    private static MembershipApplication Read(Session session, int applicationId)
    {
        var application = session.GetObjectByKey<MembershipApplication>(applicationId, true);
        
        if (application is null)
        {
            Functions.ShowMessage(Generic.JoinNotFound, Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
            
            return null;
        }
        
        // Any status other than Waiting counts as decided and is refused with that exception's
        // message.
        if (application.Status != MemberChangeStatus.Waiting)
        {
            Functions.ShowMessage(new MembershipApplicationDecidedException().Message, Generic.JoinApprove, MessageBoxIcon.Warning);
            
            return null;
        }
        
        return application;
    }
}
