using System.Threading.Tasks;

namespace Framework.BatchOperations;

/// <summary>
/// An incomplete completion source means paused; a completed one means running. Pause swaps in a
/// fresh incomplete source that waiters block on until Resume completes it.
/// </summary>
public class PauseTokenSource {
    private TaskCompletionSource<bool> _tcs;
    private readonly object _lock = new();
    
    public PauseTokenSource(bool paused = false)
    {
        // When created paused, _tcs stays incomplete, so waiters block until Resume completes it.
        _tcs = new TaskCompletionSource<bool>();
        if (!paused)
        {
            _tcs.SetResult(true);
        }
    }
    
    public bool IsPaused
    {
        get
        {
            return !_tcs.Task.IsCompleted;
        }
    }

    public void Pause()
    {
        lock (_lock)
        {
            // Only replaces a completed source, so repeated Pause calls keep waiters on the same
            // task.
            if (!IsPaused)
                _tcs = new TaskCompletionSource<bool>();
        }
    }

    public void Resume()
    {
        lock (_lock)
            _tcs.TrySetResult(true);
    }

    public Token Token 
        => new (this);
    internal Task WaitHandle
        => _tcs.Task;
}

/// <summary>
/// Lightweight handle for workers; a default Token has no source and WaitWhilePausedAsync would
/// throw on it.
/// </summary>
public readonly struct Token()
{
    private readonly PauseTokenSource _source;

    public Token(PauseTokenSource source) : this()
    {
        _source = source;
    }

    public Task WaitWhilePausedAsync()
    {
        // Returns the task current at call time; a Pause after this call does not affect the
        // returned task.
        return _source.WaitHandle;
    }
}
