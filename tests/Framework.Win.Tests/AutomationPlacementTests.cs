/*
 * Exercises where stored automations appear and how their user-input variables are asked. Stored
 * builds an automation on TransactorCore with a single custom-script action; a Grid placement also
 * turns on saving results. Menu finds a ribbon's automations submenu, opens and closes the
 * matching tool-strip drop-down, and returns the submenu's items. Notes rereads the test
 * employee's notes from a new session, so assertions see what reached the database rather than
 * objects held in memory.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Framework.Automations;
using Framework.Entities.Customers;
using Framework.Entities.Transactors;
using Framework.Win.Controls.Dialog;
using Framework.Win.Controls.Grid;
using Framework.Win.Forms;
using Framework.Win.Helpers;
using Framework.XPO;
using Xunit;

namespace Framework.Win.Tests;

[Collection(nameof(Club))]
public class AutomationPlacementTests(Club club)
{
    static Automation Stored(string filename, AutomationPlacement placement, string script, bool enableUI = false)
    {
        var automation = new Automation { Filename = filename, Name = filename, SourceType = typeof(TransactorCore), Placement = placement, EnableUI = enableUI, SaveResults = placement == AutomationPlacement.Grid };
        // The script is assembled around the caller's fragment: the cast of parameters[0] comes
        // first, then the given statements, then a return of the notes. A fragment that sets
        // t.Notes therefore sets and returns the record's notes, and an empty fragment returns
        // them unchanged.
        _ = new AutomationAction(automation) { AutomationActionType = AutomationActionType.CustomScript, Script = "var t = (Framework.Entities.Transactors.TransactorCore)parameters[0]; " + script + " return t.Notes;" };
        return automation;
    }

    // The automations menu a screen's ribbon shows, as it fills when opened.
    static List<BarItem> Menu(RibbonControl ribbon, Control screen)
    {
        var menu = AutomationUIHelper.GetAutomationsBarSubItem(ribbon);
        // The ribbon submenu is matched to a tool-strip drop-down item by its caption text; First
        // throws if the screen shows no such item.
        var view = Ui.All(screen).OfType<ToolStrip>().SelectMany(s => s.Items.OfType<ToolStripDropDownItem>()).First(i => i.Text == menu.Caption);
        // Opening and closing the drop-down is what fills the submenu, so reading ItemLinks before
        // this step would miss its items.
        view.ShowDropDown();
        view.HideDropDown();
        return menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).ToList();
    }

    static string Notes() => new XPQuery<TransactorCore>(XPOHelper.CreateSession()).First(t => t.Email == "employee@club.local").Notes;

    // An automation placed on "Grid" is offered and run on the list's row, one placed on "Edit Form" on the edit form,
    // where it changes the open record, which the form's Save keeps.
    [Fact]
    public void GridAndEditFormAutomationsRunWhereTheyArePlaced() => Ui.Run(() =>
    {
        GlobalVariables.CustomerUser = new XPQuery<CustomerUser>(XPOHelper.CreateSession()).First();
        var onGrid = Stored("OnGrid", AutomationPlacement.Grid, "t.Notes = \"από λίστα\";");
        var onForm = Stored("OnForm", AutomationPlacement.EditForm, "t.Notes = \"από φόρμα\";");
        // Both automations are saved through AutomationStore and also set as
        // GlobalVariables.Automations before the screens below are created.
        AutomationStore.Save(onGrid);
        AutomationStore.Save(onForm);
        GlobalVariables.Automations = [onGrid, onForm];
        using var host = new Form { Size = new Size(900, 600) };
        var list = new xucGrid(typeof(TransactorCore)) { Dock = DockStyle.Fill };
        host.Controls.Add(list);
        host.Show();
        // The club database holds two transactors, so the grid is ready once it shows both.
        Assert.True(Ui.Until(() => list.GridView.RowCount == 2));
        // The focused row is the one whose record carries the test e-mail; Single fails if neither
        // row or both rows match.
        list.GridView.FocusedRowHandle = Enumerable.Range(0, 2).Single(i => (list.GridView.GetRow(i) as TransactorCore)?.Email == "employee@club.local");

        // Only the Grid automation may appear on the list's menu; Assert.Single also fails if the
        // Edit Form one shows up there.
        Assert.Equal("OnGrid", Assert.Single(Menu(list.Ribbon, host)).Caption);
        // Menu is called again because each call reopens the drop-down, and Single picks its one
        // item to run.
        Menu(list.Ribbon, host).Single().PerformClick();
        Assert.True(Ui.Until(() => Notes() == "από λίστα"));

        // Edit opens the form on the focused row, so its editor must show the notes that the grid
        // automation just saved.
        list.Ribbon.Items.OfType<BarButtonItem>().Single(i => i.Caption == Framework.Localization.Generic.Edit).PerformClick();
        var form = Assert.Single(Application.OpenForms.OfType<frmEdit>());
        var edit = Assert.IsType<xucTransactorEdit>(form.Control);
        Assert.True(Ui.Until(() => edit.teNotes.Text == "από λίστα"));
        Assert.Equal("OnForm", Assert.Single(Menu(form.Ribbon, form)).Caption);
        // On the form the automation changes the record shown in the editor; the new value is
        // checked in the database only after Save is pressed.
        Menu(form.Ribbon, form).Single().PerformClick();
        Assert.True(Ui.Until(() => edit.teNotes.Text == "από φόρμα"));
        Ui.Field<BarButtonItem>(form, "bbiSave").PerformClick();
        Assert.True(Ui.Until(() => Notes() == "από φόρμα"));
    });

    // A user-input variable is asked in the batch window, and the automation uses the value given there.
    [Fact]
    public void UserInputVariableIsAskedAndUsed() => Ui.Run(() =>
    {
        var transactor = new XPQuery<TransactorCore>(XPOHelper.CreateSession()).First(t => t.Email == "employee@club.local");
        // EnableUI is set, so running the automation opens the batch window. The script reads the
        // single variable's value from the automation passed as parameters[1] and writes it after
        // a fixed prefix, so entering 5 gives the prefix followed by 5.
        var automation = Stored("Asks", AutomationPlacement.Grid, "t.Notes = \"αριθμός \" + ((Framework.Automations.Automation)parameters[1]).Variables.Single().Value;", true);
        // A UserInput variable with a Number value type gets an editor in the asking screen,
        // tagged with the variable's name.
        _ = new AutomationVariable(automation) { Name = "Count", Type = AutomationInputType.UserInput, ValueType = AutomationVariableValueType.Number };

        // The returned task is not awaited here, because the run waits on the asking screen that
        // the test fills in below.
        var run = AutomationUIHelper.ExecuteAutomation(automation, [transactor]);
        var window = Assert.Single(Application.OpenForms.OfType<frmBatchOperations>());
        var asking = Ui.All(window).OfType<xucUserParameters>().Single();
        // Editors are found by a Tag equal to the variable name, and the wait covers the time
        // until the editor appears in the window.
        Assert.True(Ui.Until(() => Ui.All(asking).OfType<DevExpress.XtraEditors.BaseEdit>().Any(e => "Count".Equals(e.Tag))));
        Ui.All(asking).OfType<DevExpress.XtraEditors.BaseEdit>().Single(e => "Count".Equals(e.Tag)).EditValue = 5;
        Ui.Field<BarButtonItem>(asking, "bbiApply").PerformClick();

        // The longer 60-second limit leaves room for the run to finish after Apply.
        Assert.True(Ui.Until(() => run.IsCompleted, 60000));
        Assert.Equal("αριθμός 5", Notes());
        // The windows are closed from a copied list, because closing a form changes
        // Application.OpenForms during the loop.
        foreach (var form in Application.OpenForms.OfType<frmBatchOperations>().ToList()) form.Close();
    });

    // A required user-input variable is asked by the description typed in its screen, and left empty it is refused.
    [Fact]
    public void RequiredUserInputVariableLeftEmptyIsRefused() => Ui.Run(() =>
    {
        var transactor = new XPQuery<TransactorCore>(XPOHelper.CreateSession()).First(t => t.Email == "employee@club.local");
        // An empty script leaves the record as it is; only the asking step matters in this test.
        var automation = Stored("AsksRequired", AutomationPlacement.Grid, "", true);
        var variable = new AutomationVariable(automation) { Name = "Variable1", Type = AutomationInputType.UserInput, ValueType = AutomationVariableValueType.String, Mandatory = true };
        // The variable's own editor control sets its description: the text typed into
        // teDescription there becomes the caption used when the value is asked. The host form is
        // disposed right after.
        using (var host = new Form { Controls = { new Framework.Win.Controls.Edit.Automations.xucAutomationVariable(variable) } })
        {
            host.Show();
            Ui.Field<DevExpress.XtraEditors.TextEdit>(host.Controls[0], "teDescription").EditValue = "Posotita";
        }

        AutomationUIHelper.ExecuteAutomation(automation, [transactor]);
        var asking = Ui.All(Assert.Single(Application.OpenForms.OfType<frmBatchOperations>())).OfType<xucUserParameters>().Single();
        Assert.True(Ui.Until(() => Ui.All(asking).OfType<DevExpress.XtraEditors.BaseEdit>().Any(e => "Variable1".Equals(e.Tag))));
        // The layout item holding the Variable1 editor is captioned with the typed description,
        // not with the variable name.
        Assert.Equal("Posotita", Ui.Field<DevExpress.XtraLayout.LayoutControl>(asking, "layoutControl1").Items.OfType<DevExpress.XtraLayout.LayoutControlItem>().Single(i => "Variable1".Equals(i.Control?.Tag)).Text);
        // The mandatory value is still empty, so validation must fail.
        Assert.False(asking.ValidateParameters());
        // Closed while it still asks, the window first asks whether to stop the run.
        var answer = new System.Windows.Forms.Timer { Interval = 50 };
        // Closing the window shows a modal question that would block this thread, so a 50 ms timer
        // waits for the first modal form, stops itself and presses that form's accept button.
        answer.Tick += (s, e) =>
        {
            if (Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Modal) is not { } box) return;
            answer.Stop();
            box.AcceptButton.PerformClick();
        };
        answer.Start();
        foreach (var form in Application.OpenForms.OfType<frmBatchOperations>().ToList()) form.Close();
        answer.Dispose();
    });
}
