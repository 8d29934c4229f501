/*
 * Checks the backup that runs after login. It must write a zip named by today's date into the
 * catalog's folder under Backups, delete archives older than 20 days, keep newer ones and leave no
 * bacpac file behind. The nested MainForm supplies the IMainForm that is set on
 * GlobalVariablesWin.MainForm, and it shows the user controls it is given as tabbed documents;
 * adding a document by type is not supported.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.ToastNotifications;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Base;
using Framework.Win.Interfaces;
using Xunit;

namespace Framework.Win.Tests;

[Collection(nameof(Club))]
public class BackupTests(Club club)
{
    /// <summary>A main window that shows the documents it is given in tabs, as the program's does.</summary>
    sealed class MainForm : XtraForm, IMainForm
    {
        readonly DocumentManager documents;
        public MainForm() { documents = new DocumentManager { ContainerControl = this, View = new TabbedView() }; }
        public ToastNotificationsManager NotificationManager { get; set; } = new();
        public AlertControl AlertControl { get; set; } = new();
        public SvgImageCollection SvgImageCollectionFileTypes { get; } = new();
        public SvgImageCollection SvgImageCollectionOperators { get; } = new();
        public void AddDocument(Type xucType, string caption, Type objectType = null, SvgImage image = null) => throw new NotSupportedException();
        public void AddDocument(BaseUserControl xuc, string caption) => documents.View.AddDocument(xuc).Caption = caption;
    }

    // The backup after the login exports the club database into a zip in the settings folder's Backups; archives older than 20 days go.
    [Fact]
    public void BackupZipsTheDatabaseAndPrunesOldArchives() => Ui.Run(() =>
    {
        var folder = Path.Combine(club.Settings, "Backups", club.Catalog);
        Directory.CreateDirectory(folder);
        // Names follow the yyyyMMdd_HHmm pattern, so a file dated 30 days back falls past the
        // 20-day limit while one dated 2 days back stays. Both files are empty.
        string Archive(int daysAgo) => Path.Combine(folder, DateTime.Now.AddDays(-daysAgo).ToString("yyyyMMdd_HHmm") + ".zip");
        string old = Archive(30), recent = Archive(2);
        File.WriteAllText(old, "");
        File.WriteAllText(recent, "");
        using var main = new MainForm();
        GlobalVariablesWin.MainForm = main;
        main.Show();

        GlobalVariablesWin.DatabaseConfiguration.Backup();

        // Only the date part of the name is matched, since the minute the backup runs is not
        // known; SingleOrDefault fails if two archives from today exist.
        string Today() => Directory.GetFiles(folder, DateTime.Now.ToString("yyyyMMdd") + "_*.zip").SingleOrDefault();
        Assert.True(Ui.Until(() => Today() != null && !File.Exists(old)));
        Assert.True(File.Exists(recent));
        // A size over 1000 bytes shows that the zip holds an export rather than an empty
        // placeholder.
        Assert.True(new FileInfo(Today()).Length > 1000);
        Assert.Empty(Directory.GetFiles(folder, "*.bacpac"));
    });
}
