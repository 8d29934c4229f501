/*
 * Drives the batch window through Functions.ShowBatchOperations. It takes a caption and an async
 * method that receives a cancellation token and callbacks to report progress, write to the log
 * grid, ask the user and pause. The tests read the window's private log binding source by its
 * field name through Ui.Field and poll it with Ui.Until. They check the logged steps, that a run
 * still logs its elapsed time after its progress bar is reset, and how the parameter screen
 * behaves on close, Defaults and Clear. AskForParameters builds a run that asks for one user
 * parameter and calls back once the question returns.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework.Automations;
using Framework.BatchOperations;
using Framework.Entities;
using Framework.Enums;
using Framework.Win.Controls.Dialog;
using Framework.Win.Controls.Dialog.BatchOperations;
using Framework.Win.Forms;
using Xunit;

namespace Framework.Win.Tests;

[Collection(nameof(Club))]
public class BatchTests(Club club)
{
    // A batch operation runs its method in the batch window, which lists the progress the method logs.
    [Fact]
    public void BatchOperationRunsItsMethodAndLogsItsProgress() => Ui.Run(() =>
    {
        var done = new List<int>();
        using var form = Functions.ShowBatchOperations("Δοκιμή", async (ct, progressBar, gridLog, userInteraction, pause) =>
        {
            for (int step = 1; step <= 3; step++)
            {
                await Task.Delay(10, ct);
                done.Add(step);
                await progressBar(step, 3);
                await gridLog(new OperationLogMessage(NotificationType.Information, $"Βήμα {step}"));
            }
        }, showMessageOnFormClosing: false);
        // Each log row is a DataRowView whose Message column holds the logged text.
        var log = Ui.Field<BindingSource>(Assert.IsType<xucBatchOperations>(form.Control), "_logBindingSource");

        // The log can hold more than the three steps, such as the elapsed-time line, so the test
        // waits for at least three rows and compares only the first three.
        Assert.True(Ui.Until(() => log.List.Count >= 3));
        Assert.Equal([1, 2, 3], done);
        Assert.Equal(["Βήμα 1", "Βήμα 2", "Βήμα 3"], log.List.Cast<DataRowView>().Select(r => (string)r["Message"]).Take(3));
    });

    // After a run the batch window resets its progress bar and still finishes: it logs the time taken.
    [Fact]
    public void BatchRunFinishesAfterItsProgressBarIsReset() => Ui.Run(() =>
    {
        // The method reports step 1 of 2 and returns, leaving the bar part-way; the window must
        // still reach its elapsed-time line.
        using var form = Functions.ShowBatchOperations("Δοκιμή", (ct, progressBar, gridLog, userInteraction, pause) => progressBar(1, 2), showMessageOnFormClosing: false);
        var log = Ui.Field<BindingSource>(Assert.IsType<xucBatchOperations>(form.Control), "_logBindingSource");

        Assert.True(Ui.Until(() => log.List.Cast<DataRowView>().Any(r => ((string)r["Message"]).StartsWith(Framework.Localization.Messages.BatchOperation.TimeElapsed))));
    });

    // Closing the batch window while it asks for the run's parameters closes it and ends the run.
    [Fact]
    public void ClosingTheWindowWhileItAsksForParametersEndsTheRun() => Ui.Run(() =>
    {
        var ended = false;
        using var form = AskForParameters(new UserParameter { Name = "Amount", DisplayText = "Ποσό", FieldName = "Amount", FieldType = typeof(int) }, () => ended = true);
        var parameters = Ui.All(form).OfType<xucUserParameters>().Single();
        // Waiting for IsOperationPaused as well as for the spin editor makes sure the run is
        // stopped on its question before the window is closed.
        Assert.True(Ui.Until(() => Ui.All(parameters).OfType<SpinEdit>().Any() && Assert.IsType<xucBatchOperations>(form.Control).IsOperationPaused));

        form.Close();

        // Close must dispose the window at once, even though the run is still waiting on its
        // question.
        Assert.True(form.IsDisposed);
        Assert.True(Ui.Until(() => ended));
    });

    // A number asked between two values: Defaults puts the default "to" value back, Clear empties it.
    [Fact]
    public void DefaultsAndClearReachTheToValueOfARange() => Ui.Run(() =>
    {
        // The =><= operator asks for a range, so the screen shows two spin editors. The second,
        // named with a _Clone suffix, holds the to value, which defaults to 5.
        using var form = AskForParameters(new UserParameter { Name = "Amount", DisplayText = "Ποσό", FieldName = "Amount", FieldType = typeof(int), DefaultOperator = "=><=", DefaultValueFrom = "1", DefaultValueTo = "5", IsDynamic = true }, () => { });
        var parameters = Ui.All(form).OfType<xucUserParameters>().Single();
        Assert.True(Ui.Until(() => Ui.All(parameters).OfType<SpinEdit>().Count() == 2));
        SpinEdit To() => Ui.All(parameters).OfType<SpinEdit>().Single(e => e.Name == "seAmount_Clone");

        To().EditValue = 9;
        Ui.Field<BarButtonItem>(parameters, "bbiReset").PerformClick();
        Assert.Equal(5, Convert.ToInt32(To().EditValue));

        To().EditValue = 9;
        Ui.Field<BarButtonItem>(parameters, "bbiClear").PerformClick();
        Assert.Null(To().EditValue);
        form.Close();
    });

    /// <summary>
    /// ended runs only after userInteraction returns, so a caller can tell whether closing the
    /// window let the run go on to its end.
    /// </summary>
    static frmDialog AskForParameters(UserParameter parameter, Action ended) => Functions.ShowBatchOperations("Δοκιμή", async (ct, progressBar, gridLog, userInteraction, pause) =>
    {
        // A null sender and a UserParameters interaction carrying the one parameter make the
        // window show its parameter screen.
        await userInteraction(null, new AutomationUserInteractionEventArgs(AutomationUserInteractionType.UserParameters) { AutomationUserBaseArgs = new AutomationUserParametersArgs { UserParameters = [parameter] } });
        ended();
    }, showMessageOnFormClosing: false);
}
