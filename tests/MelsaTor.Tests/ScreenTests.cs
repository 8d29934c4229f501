using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework.Entities.Binaries;
using Framework.Entities.Users;
using Framework.Win.Controls.Editor;
using Framework.Win.Forms;
using Framework.XPO;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Win.Controls.Edit;
using Xunit;

namespace MelsaTor.Tests;

/// <summary>Screens used as a user does: values typed, saved with the form's Save, the record opened again; a dialog's buttons.</summary>
[Collection(nameof(Club))]
public class ScreenTests(Club club)
{
    static frmEdit Open(Type type, BaseDBItem row = null)
    {
        var form = Framework.Win.Functions.OpenEditForm(XPOHelper.CreateSession().GetClassInfo(type), row, out _);
        Assert.True(Ui.Until(() => form.Visible));
        return form;
    }

    static T Editor<T>(Control form, string name) where T : Control => Ui.All(form).OfType<T>().First(c => c.Name == name);

    static void Save(frmEdit form)
    {
        Ui.Field<BarButtonItem>(form, "bbiSave").PerformClick();
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));
    }

    // A screen laid out in code (the portal notice) saves what is typed and shows it again when the notice is reopened.
    [Fact]
    public void PortalNoticeTypedInItsScreenIsSavedAndShownAgain() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var form = Open(typeof(PortalNotice));
        Editor<TextEdit>(form, "editTitle").Text = "Γενική συνέλευση";
        Editor<DateEdit>(form, "editDate").EditValue = new DateTime(2026, 3, 1);
        Save(form);

        var notice = new XPQuery<PortalNotice>(XPOHelper.CreateSession()).Single(n => n.Title == "Γενική συνέλευση");
        Assert.Equal(new DateTime(2026, 3, 1), notice.Date);
        var again = Open(typeof(PortalNotice), notice);
        Assert.Equal("Γενική συνέλευση", Editor<TextEdit>(again, "editTitle").Text);
        Assert.Equal(new DateTime(2026, 3, 1), Editor<DateEdit>(again, "editDate").EditValue);
        again.Close();
    });

    // A role's permission is added from the role's screen: Add on its list, the entity type picked, saved with the role.
    [Fact]
    public void RoleGetsAPermissionAddedFromItsList() => Ui.Run(() =>
    {
        var form = Open(typeof(UserRole));
        Editor<TextEdit>(form, "teName").Text = "Γραμματεία";
        var list = Ui.All(form).OfType<CollectionEditUserControl>().Single();
        Ui.Field<BarButtonItem>(list, "bbiAdd").PerformClick();

        var permission = Application.OpenForms.OfType<frmEdit>().Last();
        var type = Editor<SearchLookUpEdit>(permission, "lueType");
        var types = ((IEnumerable<object>)type.Properties.DataSource).ToList();
        Assert.Contains(types, t => ((DBItemType)t).Type == typeof(PortalNotice));
        type.EditValue = typeof(PortalNotice);
        Save(permission);
        Save(form);

        var role = new XPQuery<UserRole>(XPOHelper.CreateSession()).Single(r => r.Name == "Γραμματεία");
        Assert.Equal(typeof(PortalNotice), Assert.Single(role.Permissions).Type);
    });

    // A new attachment picked from the temp folder stays on disk after it is saved and its screen closes.
    [Fact]
    public void AttachmentPickedFromTheTempFolderIsKeptWhenItsScreenCloses() => Ui.Run(() =>
    {
        string picked = Path.Combine(Path.GetTempPath(), "πρακτικά.txt");
        File.WriteAllText(picked, "Πρακτικά συνέλευσης");
        var attachment = new Binary(XPOHelper.CreateSession(), Framework.GlobalVariables.Customer);
        var form = new frmEdit(new xucBinary(attachment), null, null);
        form.Show();
        Assert.True(Ui.Until(() => form.Visible));
        Editor<FileButtonEdit>(form, "beFilePath").Text = picked;
        Assert.Equal("πρακτικά.txt", attachment.Filename);
        Save(form);
        Assert.True(Ui.Until(() => form.IsDisposed));

        Assert.True(File.Exists(picked));
        File.Delete(picked);
    });

    // The activity report dialog fits its button row to the buttons, so Word and Cancel show inside the window.
    [Fact]
    public void ActivityReportShowsItsButtons() => Ui.Run(() =>
    {
        using var dialog = new MelsaTor.Win.Forms.frmActivityReport();
        dialog.Show();
        var word = (SimpleButton)dialog.AcceptButton;
        Assert.True(Ui.Until(() => word.Visible && word.Height > 15));
        Assert.True(word.Parent.Bottom <= dialog.ClientSize.Height && word.Bottom <= word.Parent.ClientSize.Height);
    });
}
