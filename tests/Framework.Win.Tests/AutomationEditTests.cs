using System.Windows.Forms;
using DevExpress.XtraBars;
using Framework.Automations;
using Framework.Win.Controls.Edit.Automations;
using Framework.Win.Controls.Editor.ScriptEditor;
using Xunit;

namespace Framework.Win.Tests;

[Collection(nameof(Club))]
public class AutomationEditTests(Club club)
{
    // In the automation editor a new action is shown for editing; made an "Execute Code" action it shows the script
    // field, and what is typed there is the action's script.
    [Fact]
    public void NewActionTakesATypedScript() => Ui.Run(() =>
    {
        var form = Functions.OpenAutomationEditForm(null);
        try
        {
            var tree = Ui.Field<AutomationTreeView>(form, "automationTreeView");
            Ui.Field<BarButtonItem>(tree, "bbiNewAction").PerformClick();
            Assert.True(Ui.Until(() => Ui.All(form).OfType<xucAutomationAction>().Any()));
            var panel = Ui.All(form).OfType<xucAutomationAction>().Single();
            var script = Ui.All(panel).OfType<ScriptEditor>().Single();
            Assert.False(script.Visible);

            Ui.Field<DevExpress.XtraEditors.BaseEdit>(panel, "ecbAutomationActionType").EditValue = AutomationActionType.CustomScript;
            Assert.True(Ui.Until(() => script.Visible && script.Height > 20));
            Ui.All(script).OfType<ScintillaNET.Scintilla>().Single().Text = "return 2;";
            Assert.Equal("return 2;", Assert.Single(tree.Automation.Actions).Script);
        }
        finally
        {
            form.Dispose();
        }
    });
}
