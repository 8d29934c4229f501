/*
 * Tests the login form against the club's connection file in the settings folder. Login points the
 * user configuration at that file and opens frmLogin. It checks that the data source box selected
 * the file, fills in the club's e-mail and the given password, and presses Connect. Message
 * returns the ribbon's first message as caption and text, or null once the form is disposed. A
 * good password closes the form and sets a customer user whose transactor is a TransactorCore; a
 * wrong one leaves the form open, showing the invalid-credentials message, with no user set.
 */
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
        // The user is cleared first so that the assertions see only what this login sets.
        GlobalVariables.CustomerUser = null;
        using var form = Login(Club.Password);

        // The ribbon message is passed as the failure text, so a refused login reports its reason.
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

    // The Load button copies a chosen connection file into the settings folder; one chosen there already stays as it is.
    [Fact]
    public void LoadingAConnectionFileOfTheSettingsFolderKeepsIt() => Ui.Run(() =>
    {
        string file = Path.Combine(GlobalVariables.SettingsPath, Club.ConnectionFile + ".dbConfig");
        string text = File.ReadAllText(file);
        // Loading replaces the current configuration, so the original is kept here and restored
        // afterwards to leave later tests on the club database.
        var database = GlobalVariablesWin.DatabaseConfiguration;
        using var form = new frmLogin("1.0", typeof(TransactorCore));
        form.Show();
        using var answer = new System.Windows.Forms.Timer { Interval = 50 };
        // The file dialog opened by Load blocks this thread, so a timer finds it by its form type
        // name and fills it in.
        answer.Tick += (s, e) =>
        {
            if (System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm") is not { } box) return;
            answer.Stop();
            // Mono's file dialog: the window's owner is the dialog, which holds the file name box and the Open button.
            var dialog = box.GetType().GetField("owner", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box);
            System.Windows.Forms.Control Part(string name) => (System.Windows.Forms.Control)typeof(System.Windows.Forms.FileDialog).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
            // The dialog is given the full path of the file already in the settings folder, so the
            // copy has the same file as its source and target.
            Part("fileNameComboBox").Text = file;
            ((System.Windows.Forms.Button)Part("openSaveButton")).PerformClick();
        };
        answer.Start();
        var files = Ui.Field<LookUpEdit>(form, "lueDataSource");
        files.PerformClick(files.Properties.Buttons.Single(b => b.Tag?.ToString() == "Load"));

        var loaded = GlobalVariablesWin.DatabaseConfiguration;
        GlobalVariablesWin.DatabaseConfiguration = database;
        // The file's text must be unchanged, and the configuration that was loaded must name the
        // club's catalog.
        Assert.Equal(text, File.ReadAllText(file));
        Assert.Equal(club.Catalog, loaded.InitialCatalog);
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
