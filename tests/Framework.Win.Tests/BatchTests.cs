using System.Data;
using System.Windows.Forms;
using Framework.BatchOperations;
using Framework.Enums;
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
        var log = Ui.Field<BindingSource>(Assert.IsType<xucBatchOperations>(form.Control), "_logBindingSource");

        Assert.True(Ui.Until(() => log.List.Count >= 3));
        Assert.Equal([1, 2, 3], done);
        Assert.Equal(["Βήμα 1", "Βήμα 2", "Βήμα 3"], log.List.Cast<DataRowView>().Select(r => (string)r["Message"]).Take(3));
    });

    // After a run the batch window resets its progress bar and still finishes: it logs the time taken.
    [Fact]
    public void BatchRunFinishesAfterItsProgressBarIsReset() => Ui.Run(() =>
    {
        using var form = Functions.ShowBatchOperations("Δοκιμή", (ct, progressBar, gridLog, userInteraction, pause) => progressBar(1, 2), showMessageOnFormClosing: false);
        var log = Ui.Field<BindingSource>(Assert.IsType<xucBatchOperations>(form.Control), "_logBindingSource");

        Assert.True(Ui.Until(() => log.List.Cast<DataRowView>().Any(r => ((string)r["Message"]).StartsWith(Framework.Localization.Messages.BatchOperation.TimeElapsed))));
    });
}
