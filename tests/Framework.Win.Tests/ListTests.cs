/*
 * Covers the generic list and its edit form. xucTransactorEdit is a minimal edit control with one
 * notes editor, whose Tag names the TransactorCore property, laid out before the base class's
 * Initialize is called. ListTests opens xucGrid on transactors in a plain host form, focuses a row
 * and presses the ribbon's Edit button, expecting a single frmEdit that holds that control. One
 * test saves a change and checks both the grid and the database. The other runs an edit-form
 * automation that commits first, then checks the prompt shown on close.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework.Automations;
using Framework.Entities.Customers;
using Framework.Entities.Transactors;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Grid;
using Framework.Win.Forms;
using Framework.Win.Helpers;
using Framework.XPO;
using Xunit;

namespace Framework.Win.Tests;

/// <summary>An edit screen made the way the program's own are: an editor whose Tag names the property it shows.</summary>
public class xucTransactorEdit : EditUserControl
{
    public readonly TextEdit teNotes = new() { Tag = nameof(TransactorCore.Notes) };

    public xucTransactorEdit(TransactorCore transactor) : base(transactor)
    {
        var layout = new LayoutControl { Dock = DockStyle.Fill };
        layout.Controls.Add(teNotes);
        layout.Root.AddItem("Σημειώσεις", teNotes);
        Controls.Add(layout);
        // Initialize runs last, once the tagged editor is already part of the control tree.
        Initialize();
    }
}

[Collection(nameof(Club))]
public class ListTests(Club club)
{
    // The generic list shows the rows of an entity type; Edit opens the edit form on the focused row, whose Save
    // writes the change to the database and reloads the list.
    [Fact]
    public void ListOpensTheEditFormOnARowAndShowsTheSavedChange() => Ui.Run(() =>
    {
        GlobalVariables.CustomerUser = new XPQuery<CustomerUser>(XPOHelper.CreateSession()).First();
        using var host = new Form { Size = new Size(900, 600) };
        var list = new xucGrid(typeof(TransactorCore)) { Dock = DockStyle.Fill };
        host.Controls.Add(list);
        host.Show();

        Assert.True(Ui.Until(() => list.GridView.RowCount == 2));
        // The row is chosen by its notes rather than by its position; Single fails unless exactly
        // one row matches.
        int row = Enumerable.Range(0, 2).Single(i => (list.GridView.GetRow(i) as TransactorCore)?.Notes == "ταμίας");
        list.GridView.FocusedRowHandle = row;
        list.Ribbon.Items.OfType<BarButtonItem>().Single(i => i.Caption == Framework.Localization.Generic.Edit).PerformClick();

        var form = Assert.Single(Application.OpenForms.OfType<frmEdit>());
        var edit = Assert.IsType<xucTransactorEdit>(form.Control);
        Assert.Equal("ταμίας", edit.teNotes.Text);
        edit.teNotes.Text = "ταμίας και λογιστής";
        Ui.Field<BarButtonItem>(form, "bbiSave").PerformClick();

        // Save may either close or hide the form, so both count as done.
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));
        Assert.True(Ui.Until(() => Enumerable.Range(0, list.GridView.RowCount).Any(i => (list.GridView.GetRow(i) as TransactorCore)?.Notes == "ταμίας και λογιστής")));
        // A fresh query must find exactly one record with the new notes, which shows that the save
        // reached the database and not only the grid.
        Assert.Single(new XPQuery<TransactorCore>(XPOHelper.CreateSession()), t => t.Notes == "ταμίας και λογιστής");
    });

    // An automation of the edit form that saves the record before it runs leaves the change it makes unsaved; closing the
    // form then asks about it, and Yes saves it.
    [Fact]
    public void ClosingTheEditFormAfterAnAutomationSavedAsksAboutTheLaterChange() => Ui.Run(() =>
    {
        GlobalVariables.CustomerUser = new XPQuery<CustomerUser>(XPOHelper.CreateSession()).First();
        // CommitBeforeExecution makes the form save the record before the script runs. The typed
        // notes therefore reach the database, while the script's own change stays unsaved.
        var automation = new Automation { Filename = "SavesFirst", Name = "SavesFirst", SourceType = typeof(TransactorCore), Placement = AutomationPlacement.EditForm, CommitBeforeExecution = true };
        _ = new AutomationAction(automation) { AutomationActionType = AutomationActionType.CustomScript, Script = "var t = (Framework.Entities.Transactors.TransactorCore)parameters[0]; t.Notes = \"μετά την αποθήκευση\"; return t.Notes;" };
        AutomationStore.Save(automation);
        GlobalVariables.Automations = [automation];
        using var host = new Form { Size = new Size(900, 600) };
        var list = new xucGrid(typeof(TransactorCore)) { Dock = DockStyle.Fill };
        host.Controls.Add(list);
        host.Show();
        Assert.True(Ui.Until(() => list.GridView.RowCount == 2));
        list.GridView.FocusedRowHandle = Enumerable.Range(0, 2).Single(i => (list.GridView.GetRow(i) as TransactorCore)?.Email == "employee@club.local");
        list.Ribbon.Items.OfType<BarButtonItem>().Single(i => i.Caption == Framework.Localization.Generic.Edit).PerformClick();
        var form = Assert.Single(Application.OpenForms.OfType<frmEdit>());
        var edit = Assert.IsType<xucTransactorEdit>(form.Control);
        edit.teNotes.Text = "πριν την αποθήκευση";

        // The automations menu fills when it opens.
        var menu = AutomationUIHelper.GetAutomationsBarSubItem(form.Ribbon);
        var view = Ui.All(form).OfType<ToolStrip>().SelectMany(s => s.Items.OfType<ToolStripDropDownItem>()).First(i => i.Text == menu.Caption);
        view.ShowDropDown();
        view.HideDropDown();
        menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).Single().PerformClick();
        Assert.True(Ui.Until(() => edit.teNotes.Text == "μετά την αποθήκευση"));
        // The database still holds the value typed before the run, which shows that the commit
        // happened before the script ran.
        Assert.Equal("πριν την αποθήκευση", Notes());

        bool asked = false;
        // Closing the form shows a modal question that blocks this thread. A 50 ms timer therefore
        // looks for a visible modal form other than the edit form and answers Yes by setting its
        // DialogResult.
        using var answer = new System.Windows.Forms.Timer { Interval = 50 };
        answer.Tick += (s, e) =>
        {
            if (Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal && f.Visible) is not { } box) return;
            answer.Stop();
            asked = true;
            box.DialogResult = DialogResult.Yes;
        };
        answer.Start();
        form.Close();
        // The global list is emptied so that later tests in the shared collection start without
        // automations.
        GlobalVariables.Automations = [];

        Assert.True(asked);
        Assert.Equal("μετά την αποθήκευση", Notes());
    });

    static string Notes() => new XPQuery<TransactorCore>(XPOHelper.CreateSession()).First(t => t.Email == "employee@club.local").Notes;
}
