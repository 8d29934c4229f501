using Framework.BatchOperations;
using Xunit;

namespace Framework.Tests;

public class BatchOperationsTests
{
    // A source made paused holds its workers until Resume lets them go.
    [Fact]
    public void SourceMadePausedHoldsWorkersUntilResumed()
    {
        var source = new PauseTokenSource(paused: true);
        var wait = source.Token.WaitWhilePausedAsync();
        Assert.False(wait.IsCompleted);

        source.Resume();

        Assert.True(wait.IsCompleted);
        Assert.False(source.IsPaused);
    }
}
