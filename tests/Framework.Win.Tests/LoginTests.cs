using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Framework.Entities.Transactors;
using Framework.Win.Forms;
using Xunit;

namespace Framework.Win.Tests;

[Collection(nameof(Club))]
public class LoginTests(Club club)
{
    // The login form lists the connection files of the settings folder, signs in on the chosen file's database and closes.
    [Fact]
    public void SignsInWithConnectionFile() => Ui.Run(() =>
    {
        GlobalVariables.CustomerUser = null;
        using var form = Login(Club.Password);

        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible), Message(form));
        Assert.Equal(Club.Email, GlobalVariables.CustomerUser?.UserId.Email);
        Assert.IsType<TransactorCore>(GlobalVariables.CustomerUser.TransactorId);
    });

    [Fact]
    public void WrongPasswordIsRefusedWithItsMessage() => Ui.Run(() =>
    {
        GlobalVariables.CustomerUser = null;
        using var form = Login("λάθος");

        Assert.True(Ui.Until(() => Message(form) != null));
        Assert.Contains(Localization.Generic.InvalidUsernameOrPassword, Message(form));
        Assert.True(form.Visible);
        Assert.Null(GlobalVariables.CustomerUser);
    });

    static frmLogin Login(string password)
    {
        GlobalVariablesWin.UserConfiguration.DataSource = Club.ConnectionFile;
        var form = new frmLogin("1.0", typeof(TransactorCore));
        form.Show();
        Assert.Equal(Club.ConnectionFile + ".dbConfig", Path.GetFileName((Ui.Field<LookUpEdit>(form, "lueDataSource").EditValue as Objects.DatabaseConfiguration)?.FullName));
        Ui.Field<TextEdit>(form, "teLoginUser").Text = Club.Email;
        Ui.Field<TextEdit>(form, "teLoginPassword").Text = password;
        Ui.Field<SimpleButton>(form, "sbConnect").PerformClick();
        return form;
    }

    static string Message(frmLogin form) => form.IsDisposed ? null : Ui.Field<RibbonControl>(form, "ribbon").Messages.Select(m => m.Caption + "\n" + m.Text).FirstOrDefault();
}
