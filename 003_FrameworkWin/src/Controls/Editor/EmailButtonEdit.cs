/*
 * Provides a DevExpress button editor that validates a mail address through the web API and shows
 * the verdict as an icon and tooltip on a left-side status button. A click on any button other
 * than the status button passes the text to CheckAddress. CheckAddress maps the service's answer
 * to an EmailStatus, and SetStatus updates the button and raises StatusChanged. User edits reset
 * the status to None. Value changes not made by the user take the status stored on the
 * TransactorCore loaded in the hosting frmEdit. The repository item registers the editor under the
 * name EmailButtonEdit and adds a default Validate button.
 */
namespace Framework.Win.Controls.Editor;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Framework;
using Framework.Entities.Transactors;
using Framework.Enums;
using Framework.External;
using Framework.WebApi.Client;
using Framework.Win.Forms;
using System;
using System.ComponentModel;
using System.Linq;
using EnumExtensions = Framework.Extensions;

public class EmailButtonEdit : ButtonEdit
{
    /// <summary>
    /// Raised on every SetStatus call, including resets to None and statuses copied from the loaded
    /// object.
    /// </summary>
    public event EventHandler<EmailStatusEventArgs>? StatusChanged;

    static EmailButtonEdit()
    {
        RepositoryItemEmailButtonEdit.RegisterEmailButtonEdit();
    }

    private const string STATUS_BUTTON_TAG = "Status";

    public EmailButtonEdit()
    {
        ButtonClick += (s, e) =>
        {
            // Clicks on the status indicator are ignored, so only the other buttons trigger a
            // service check.
            if (e.Button.Tag?.ToString() == STATUS_BUTTON_TAG)
                return;
            SetStatus(CheckAddress(Text));
        };
        EditValueChanged += EmailButtonEdit_EditValueChanged;
    }

    public override string EditorTypeName
    {
        get { return RepositoryItemEmailButtonEdit.CustomEditName; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public new RepositoryItemEmailButtonEdit? Properties
    {
        get { return base.Properties as RepositoryItemEmailButtonEdit; }
    }

    /// <summary>
    /// The status button is looked up by tag, so it is created once, on the first status change,
    /// and reused afterwards.
    /// </summary>
    private EditorButton GetStatusButton()
    {
        EditorButton? buttonOk = Properties.Buttons.FirstOrDefault(b => b.Tag?.ToString() == STATUS_BUTTON_TAG);

        if (buttonOk == null)
        {
            buttonOk = new EditorButton(ButtonPredefines.Glyph);
            buttonOk.Tag = STATUS_BUTTON_TAG;
            buttonOk.IsLeft = true;

            Properties.Buttons.Add(buttonOk);
        }

        return buttonOk;
    }

    private void SetStatus(EmailStatus? status)
    {
        // Null, for example when no TransactorCore is loaded, is shown as None so the event always
        // carries a value.
        status ??= EmailStatus.None;

        EditorButton statusButton = GetStatusButton();
        statusButton.ImageOptions.SvgImage = EnumExtensions.GetSVGImage(status);
        statusButton.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
        statusButton.ToolTip = EnumExtensions.GetEnumItemCaption(status);

        StatusChanged?.Invoke(this, new EmailStatusEventArgs(status.Value));
    }

    private EmailStatus CheckAddress(string address)
    {
        // Blank or whitespace-only text returns None without calling the service.
        if (string.IsNullOrWhiteSpace(address))
            return EmailStatus.None;
        
        try
        {
            // Only one trimmed address is sent, and only the first result is read; a missing
            // result list, an empty list or a null status all become an empty string.
            string status = WebApiClient.Required.CheckAddresses([address.Trim()])
                .Results?.FirstOrDefault()?.Status ?? "";
            EmailStatus status0;

            // Only the exact strings "Valid", "InvalidSyntax" and "NotFound" map to a status, and
            // any other answer, including the empty string, falls to None.
            switch (status)
            {
                case "Valid":
                    status0 = EmailStatus.Valid;
                    break;
                case "InvalidSyntax":
                    status0 = EmailStatus.InvalidSyntax;
                    break;
                case "NotFound":
                    status0 = EmailStatus.NotFound;
                    break;
                default:
                    status0 = EmailStatus.None;
                    break;
            }

            return status0;
        }
        catch (Exception ex) when (ServiceErrors.IsServiceFailure(ex))
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(this.FindForm(), ServiceErrors.Describe(ex), Framework.Localization.Generic.Error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return EmailStatus.None;
        }
    }

    private void EmailButtonEdit_EditValueChanged(object? s, EventArgs e)
    {
        // Only ChangingEventArgs expose ModifiedByUser, so any other argument type leaves the
        // status as it is.
        if (e is not DevExpress.XtraEditors.Controls.ChangingEventArgs ce) return;
        if (ce.ModifiedByUser)
            SetStatus(EmailStatus.None);
        else
        {
            // For a value set by code, such as loading a record, the status comes from the
            // TransactorCore loaded in the hosting frmEdit; if the form, the object or the cast is
            // missing, the null result becomes None.
            frmEdit? f0 = (s as EmailButtonEdit)?.FindForm() as frmEdit;
            SetStatus(((f0?.Control.LoadedObject as TransactorCore)?.EmailStatus));
        }
    }
}

[UserRepositoryItem("RegisterCustomEdit")]
public class RepositoryItemEmailButtonEdit : RepositoryItemButtonEdit
{
    public const string CustomEditName = "EmailButtonEdit";

    static RepositoryItemEmailButtonEdit()
    {
        RegisterEmailButtonEdit();
    }

    public static void RegisterEmailButtonEdit()
    {
        System.Drawing.Image? img = null;

        // A missing or unreadable embedded bitmap is ignored, and registration goes ahead with a
        // null toolbox image.
        try
        {
            img = (System.Drawing.Bitmap?)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp")!);
        }
        catch
        {
            // ignored
        }

        EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName,
            typeof(EmailButtonEdit), typeof(RepositoryItemEmailButtonEdit),
            typeof(ButtonEditViewInfo), new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true, img));
    }

    public new EmailButtonEdit? OwnerEdit
    {
        get
        {
            return base.OwnerEdit as EmailButtonEdit;
        }
    }

    public RepositoryItemEmailButtonEdit()
    {
        NullText = "";
    }

    [DefaultValue(true)]
    public override string EditorTypeName
    {
        get { return CustomEditName; }
    }

    public override void Assign(RepositoryItem item)
    {
        // Batches the copied settings into one update, and the finally block ends the update even
        // when Assign throws.
        BeginUpdate();
        try
        {
            base.Assign(item);
        }
        finally
        {
            EndUpdate();
        }
    }

    public override void CreateDefaultButton()
    {
        // Replaces the stock default button with a glyph button captioned with the localized
        // Validate text, and clicking it runs CheckAddress.
        EditorButton buttonOk = new EditorButton(); // EditorButton with custom settings

        buttonOk.IsDefaultButton = true;
        buttonOk.Kind = ButtonPredefines.Glyph;
        buttonOk.Caption = Framework.Localization.Generic.Validate;

        Buttons.Add(buttonOk);
    }
}

public class EmailStatusEventArgs
{
    public EmailStatus Status { get; set; }

    public EmailStatusEventArgs(EmailStatus status)
    {
        Status = status;
    }
}
