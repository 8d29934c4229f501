/*
 * Issues a member certificate from a toolbar button or a direct call. Give loads the member, asks
 * for a purpose and paid-up flag, then issues the certificate and renders it as .docx. OK saves
 * and opens the file; Yes, offered only when Registry is licensed, opens a registry entry editor
 * with a callback that links the certificate to that entry. The session is disposed on the
 * not-found, cancel, declined and save paths but left open on the registry path.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Functions;
using static Framework.Win.Functions;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using System;
using System.Drawing;
using System.Windows.Forms;
using Framework.Objects;
using Framework.XPO;
using Framework.WebApi.Client;
using Localization = MelsaTor.Win.Localization;

namespace MelsaTor.Win.Helpers {
  public static class MemberCertificateCommands {
    /// <summary>
    /// target maps the click sender to the dialog owner and member id; a null id makes the click do
    /// nothing.
    /// </summary>
    public static BarButtonItem Button(Func<object, (Form Owner, int? MemberId)> target) {
      var button = new BarButtonItem {
        Caption       = Framework.Extensions.GetCaption(typeof(MemberCertificate)),
        Hint          = Localization::Generic.MemberCertificateHint,
        ImageOptions  = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Contract.svg") }
      };
      button.ItemClick += (s, e) => {
        var (owner, memberId) = target(s);
        if (memberId is { } member) Give(owner, member);
      };
      return button;
    }

    public static void Give(Form owner, int memberId) {
      var caption    = Framework.Extensions.GetCaption(typeof(MemberCertificate));
      var session    = XPOHelper.CreateSession();
      var member     = session.GetObjectByKey<Member>(memberId, true);
      if (member is null) {
        session.Dispose();
        Framework.Win.Functions.ShowMessage(Localization::Generic.MemberCertificateNotFound, caption, icon: MessageBoxIcon.Error);
        return;
      }
      // A non-null notice explains why the member is not paid up; it disables the paid-up box and
      // is shown under it in grey.
      var notice     = MemberCertificates.WhyNotPaidUp(session, member);
      var memberName = ((member.LastName + " " + member.FirstName).Trim());
      using var form = BenefitCommands.NewForm(caption, 640, 280, new HelpTopic("member", "certificate"));
      // The former-member paragraph is added only when IsMember is false for today.
      var hint       = BenefitCommands.Hint(string.Format(Localization::Generic.MemberCertificateExplain, memberName) + (MemberCertificates.IsMember(member, DateTime.Today) ? string.Empty : Environment.NewLine + Environment.NewLine + string.Format(Localization::Generic.MemberCertificateFormer, memberName)));
      var top      = new LayoutControl { Dock = DockStyle.Fill };
      top.Root.GroupBordersVisible = false;
      var purpose = new TextEdit { StyleController = top };
      purpose.Properties.MaxLength                = 200;
      purpose.Properties.NullValuePrompt          = Localization::Generic.MemberCertificateAnyUse;
      purpose.Properties.NullValuePromptShowForEmptyValue = true;
      top.Root.AddItem(Framework.Extensions.GetDBItemPropertyCaption(typeof(MemberCertificate), nameof(MemberCertificate.Purpose)), purpose);
      var paidUp = new CheckEdit {
        Text    = Localization::Generic.MemberCertificatePaidUp,
        Enabled = notice is null,
        StyleController = top
      };
      top.Root.AddItem(string.Empty, paidUp).TextVisible = false;
      if (notice is not null) {
        var warn = new LabelControl { Text = notice, AutoSizeMode = LabelAutoSizeMode.Vertical };
        warn.Appearance.ForeColor = SystemColors.GrayText;
        top.Root.AddItem(string.Empty, warn).TextVisible = false;
      }
      top.Root.AddItem(new EmptySpaceItem());
      var bottom           = new LayoutControl { Dock = DockStyle.Bottom };
      var ok               = new SimpleButton { Text = Localization::Generic.BenefitDecisionWord, DialogResult = DialogResult.OK, AutoWidthInLayoutControl = true };
      // The filing button returns DialogResult.Yes, so Yes later means opening a registry entry
      // rather than saving a file.
      var file             = GlobalVariables.IsLicensed(typeof(Core.Entities.Registries.Registry)) ? new SimpleButton { Text = Localization::Generic.BenefitDecisionFile, DialogResult = DialogResult.Yes, AutoWidthInLayoutControl = true } : null;
      var cancel           = new SimpleButton { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
      // Each BenefitCommands.Button call gets the item from the previous call, starting at an
      // empty space item, so the order is OK, file, Cancel.
      var item             = BenefitCommands.Button(bottom, ok, bottom.Root.AddItem(new EmptySpaceItem()));
      if (file is not null) item = BenefitCommands.Button(bottom, file, item);
      BenefitCommands.Button(bottom, cancel, item);
      form.Controls.Add(top);
      form.Controls.Add(hint);
      form.Controls.Add(bottom);
      form.AcceptButton      = ok;
      form.CancelButton      = cancel;
      form.Load             += (s, e) => BenefitCommands.Fit(bottom);
      var result             = form.ShowDialog(owner);
      if (result == DialogResult.OK || result == DialogResult.Yes) {
        Guid? service = null;
        ShowWaitForm(owner, caption);
        // Any failure reaching the portal is swallowed and leaves service null, which the next
        // line answers by asking the user.
        try { service = WebApiClient.Required.GetPortal().Id; }
        catch (Exception) { }
        finally { CloseWaitForm(); }
        // Declining to issue without a portal id disposes the session and ends without issuing.
        if (service is null && XtraMessageBox.Show(owner, Localization::Generic.MemberCertificateNoService, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) { session.Dispose(); return; }
        ShowWaitForm(owner, caption);
        MemberCertificate certificate;
        byte[] document;
        try {
          certificate = MemberCertificates.Issue(session, memberId, service, paidUp.Checked, purpose.Text);
          document    = MemberCertificates.ToDocx(certificate, GlobalVariables.Customer?.Name);
        }
        finally {
          CloseWaitForm();
        }
        if (result == DialogResult.OK) {
          var name = MemberCertificates.FileName(certificate);
          // Only the file name and bytes are needed after this, so the session can go.
          session.Dispose();
          AssemblyCommands.SaveAndOpen(owner, document, name, caption);
        }
        else {
          // The callback opens its own short-lived session and links by the saved certificate id
          // and the entry's RegistryId.
          var id    = certificate.MemberCertificateId;
          var entry = MemberCertificates.ForRegistry(certificate, document);
          Framework.Win.Functions.OpenEditForm(entry.ClassInfo, entry, out var saved, null, () => {
            using var link = XPOHelper.CreateSession();
            MemberCertificates.Link(link, id, entry.RegistryId);
          });
        }
      }
      else session.Dispose();
    }
  }
}
