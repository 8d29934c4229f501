using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using Framework;
using Framework.Win;
using Framework.Win.Forms;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Win.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelsaTor.Tests;

/// <summary>
/// The club as the stand-ins make it (stubs/ClubDatabase: the club database and its connection file in the program's
/// settings folder), the local hosts stand-in, and the program started once through its own Program.Main, logging in
/// with the connection file (the test's settings point the club service at a closed port).
/// </summary>
public sealed class Club : IDisposable
{
    public const string Email = "admin@club.local", Password = "Admin!2345", ConnectionFile = "MelsaTor";
    // Program.Main's settings folder: the application data folder and the product name of the entry assembly.
    public static readonly string Settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MelsaTor.Tests");
    public static readonly Type Program = typeof(frmFluentMain).Assembly.GetType("MelsaTor.Win.Program");
    public readonly LocalHosts.Server Hosts = new(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), 5191);
    public string MainTitle;
    public List<string> Menu, Pages;
    public bool LoggedIn;

    public static void Main() { }

    public Club()
    {
        // The program's entry assembly is MelsaTor.exe; here the test assembly takes that place (it runs its empty Main).
        if (Assembly.GetEntryAssembly() == null)
            AppDomain.CurrentDomain.ExecuteAssembly(typeof(Club).Assembly.Location);
        Directory.CreateDirectory(Settings);
        Assert.Equal(0, ClubDatabase.Program.Main(["--settings", Settings]));
        Hosts.Start();
        Ui.Run(Start);
    }

    /// <summary>Program.Main up to the main window: the login with the connection file, then the main window is closed.</summary>
    void Start()
    {
        bool sent = false;
        int ticks = 0;
        using var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            var forms = Application.OpenForms.Cast<Form>().ToList();
            if (++ticks > 600) forms.ForEach(f => f.Close());
            if (!sent && forms.OfType<frmLogin>().FirstOrDefault(f => f.Visible) is { } login)
            {
                sent = true;
                var files = Ui.Field<LookUpEdit>(login, "lueDataSource");
                files.EditValue = ((Dictionary<string, DatabaseConfiguration>)files.Properties.DataSource)[ConnectionFile];
                Ui.Field<TextEdit>(login, "teLoginUser").Text = Email;
                Ui.Field<TextEdit>(login, "teLoginPassword").Text = Password;
                Ui.Field<SimpleButton>(login, "sbConnect").PerformClick();
            }
            if (forms.OfType<frmFluentMain>().FirstOrDefault(f => f.Visible) is { } main)
            {
                timer.Stop();
                MainTitle = main.Text;
                Menu = Ui.Field<Win.Controls.AccordionControlWithLogo>(main, "accordion").Elements.Select(p => p.Text).ToList();
                Pages = Ui.Field<List<MainMenuPage>>(main, "_mainMenu").Select(p => p.Text).ToList();
                main.Close();
            }
        };
        timer.Start();
        Program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, [new string[0]]);
        LoggedIn = GlobalVariables.CustomerUser?.UserId.Email == Email;
    }

    public void Dispose()
    {
        Hosts.Dispose();
        XpoDefault.Session = null;
        XpoDefault.DataLayer = null;
        GC.Collect();
        GC.WaitForPendingFinalizers();
        foreach (var file in Directory.GetFiles(Path.GetFullPath(Path.Combine("SqlStandIn", "localhost")), "MelsaTor.sqlite*"))
            try { File.Delete(file); } catch (IOException) { }
        try { Directory.Delete(Settings, true); } catch (IOException) { }
    }
}

[CollectionDefinition(nameof(Club))]
public sealed class ClubCollection : ICollectionFixture<Club> { }
