/*
 * Provides a DevExpress button editor that checks the mail domain typed into it and shows the
 * result as an icon on a left-side status button. A click on any other button parses the text as a
 * mail address and looks up its host through the web API client. An active domain is marked Valid,
 * and an inactive one opens a DNS dialog. A user edit resets the status to None. The repository
 * item class registers the editor under the name DomainButtonEdit and supplies the default
 * Validate button, and both static constructors call that registration.
 */
namespace Framework.Win.Controls.Editor;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Framework;
using Framework.Enums;
using Framework.Win.Forms;
using System;
using System.ComponentModel;
using System.Net.Mail;

public class DomainButtonEdit : ButtonEdit
{
    /// <summary>
    /// Raised on every SetStatus call, including resets to None, with the status that was applied.
    /// </summary>
    public event EventHandler<DomainStatusEventArgs>? StatusChanged;

    private const string STATUS_BUTTON_TAG = "Status";

    static DomainButtonEdit()
    {
        RepositoryItemDomainButtonEdit.RegisterDomainButtonEdit();
    }

    public DomainButtonEdit()
    {
        ButtonClick += (s, e) =>
        {
            // The status button is only an indicator, so clicks on it never start a domain check.
            if (e.Button.Tag?.ToString() == STATUS_BUTTON_TAG)
                return;

            MailAddress address;
            try
            {
                address = new MailAddress(Text); 
            }
            catch
            {
                SetStatus(DomainStatus.Invalid);
                return;
            }
            Framework.WebApi.Client.EmailDomain res;
            try
            {
                // Service failures are shown in a message box and leave the current status
                // unchanged, while any other exception propagates out of the click handler.
                res = Framework.WebApi.Client.WebApiClient.Required.GetDomain(address.Host);
            }
            catch (Exception ex) when (Framework.External.ServiceErrors.IsServiceFailure(ex))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this.FindForm(), Framework.External.ServiceErrors.Describe(ex), Framework.Localization.Generic.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only an active domain sets a status here.
            if (res.Active)
            {
                SetStatus(DomainStatus.Valid);
                return;
            }
            // An inactive domain opens the DNS dialog with the returned domain data, and the
            // status button is not updated on this path.
            new frmDomainDNS(res).ShowDialog(this.FindForm());
        };
        EditValueChanged += (s, e) =>
        {
            // Only ChangingEventArgs carry the ModifiedByUser flag, so any other argument type is
            // ignored.
            if (e is not DevExpress.XtraEditors.Controls.ChangingEventArgs ce) return;
            // A user edit invalidates the last check, so the indicator goes back to None until the
            // next click.
            if (ce.ModifiedByUser)
                SetStatus(DomainStatus.None);
            else
            {
                (s as EmailButtonEdit)?.FindForm();

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
            }
        };
    }

    public override string EditorTypeName
    {
        get { return RepositoryItemDomainButtonEdit.CustomEditName; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public new RepositoryItemDomainButtonEdit? Properties
    {
        get { return base.Properties as RepositoryItemDomainButtonEdit; }
    }

    private EditorButton GetStatusButton()
    {
        // The status button is found by its tag rather than its index, so it is created on the
        // first status change and reused afterwards.
        EditorButton? buttonOk = Properties.Buttons.FirstOrDefault(b => b.Tag?.ToString() == STATUS_BUTTON_TAG);

        if (buttonOk == null)
        {
            buttonOk = new EditorButton(ButtonPredefines.Glyph);
            buttonOk.Tag = STATUS_BUTTON_TAG;
            // Placing it on the left keeps it apart from the Validate button that the repository
            // item adds.
            buttonOk.IsLeft = true;

            Properties.Buttons.Add(buttonOk);
        }

        return buttonOk;
    }

    private void SetStatus(DomainStatus? status)
    {
        // A null status is treated as None so the event below always carries a value.
        status ??= DomainStatus.None;

        EditorButton statusButton = GetStatusButton();
        // The image and tooltip both come from the enum value through extension methods, and the
        // image is fixed at 16 by 16 pixels.
        statusButton.ImageOptions.SvgImage = status.GetSVGImage();
        statusButton.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
        statusButton.ToolTip = status.GetEnumItemCaption();

        StatusChanged?.Invoke(this, new DomainStatusEventArgs(status.Value));
    }
}

[UserRepositoryItem("RegisterCustomEdit")]
public class RepositoryItemDomainButtonEdit : RepositoryItemButtonEdit
{
    public const string CustomEditName = "DomainButtonEdit";

    static RepositoryItemDomainButtonEdit()
    {
        RegisterDomainButtonEdit();
    }

    public static void RegisterDomainButtonEdit()
    {
        // If the embedded bitmap cannot be loaded, the exception is swallowed and the editor is
        // registered without a toolbox image.
        System.Drawing.Image? img = null;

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
            typeof(DomainButtonEdit), typeof(RepositoryItemDomainButtonEdit),
            typeof(ButtonEditViewInfo), new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true, img));
    }

    public new DomainButtonEdit? OwnerEdit
    {
        get
        {
            return base.OwnerEdit as DomainButtonEdit;
        }
    }

    public RepositoryItemDomainButtonEdit()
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
        // BeginUpdate and EndUpdate batch the copied properties into one update, and the finally
        // block ends the update even if Assign throws.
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
        // Validate text, and clicking it runs the domain check.
        EditorButton buttonOk = new EditorButton(); // EditorButton with custom settings

        buttonOk.IsDefaultButton = true;
        buttonOk.Kind = ButtonPredefines.Glyph;
        buttonOk.Caption = Framework.Localization.Generic.Validate;

        Buttons.Add(buttonOk);
    }
}

public class DomainStatusEventArgs
{
    public DomainStatus Status { get; set; }

    public DomainStatusEventArgs(DomainStatus status)
    {
        Status = status;
    }
}
