/*
 * Bundles a cancellation token, a pause source and optional callbacks for progress, logging and
 * user interaction into one immutable object that is passed to batch operations. The reporting
 * methods call their callback only when one was supplied. A context built with the defaults, such
 * as None, therefore drops progress and log output. The text-based Log overload wraps its
 * arguments in an OperationLogMessage and forwards it with empty group info.
 */
using System.Threading;

namespace Framework.BatchOperations;

public sealed class OperationContext
{
    public CancellationToken CancellationToken { get; }
    public ProgressBarUpdateDelegate ProgressBarUpdate { get; }
    public LogUpdateDelegate LogUpdate { get; }
    public UserInteractionDelegate UserInteraction { get; }
    public PauseTokenSource PauseTokenSource { get; }

    /// <summary>
    /// Shared instance with a token that is never cancelled and no callbacks, for callers that need
    /// no reporting.
    /// </summary>
    public static OperationContext None { get; } = new OperationContext();
    
    public OperationContext(CancellationToken cancellationToken = default, 
        ProgressBarUpdateDelegate progressBarUpdate = null, 
        LogUpdateDelegate logUpdate = null, 
        UserInteractionDelegate userInteraction = null,
        PauseTokenSource pauseTokenSource = null)
    {
        CancellationToken = cancellationToken;
        ProgressBarUpdate = progressBarUpdate;
        LogUpdate = logUpdate;
        UserInteraction = userInteraction;
        PauseTokenSource = pauseTokenSource;
    }
    
    public bool IsCancellationRequested => CancellationToken.IsCancellationRequested;

    public void ReportProgress(int currentPosition, int maxPosition, string name = "", ProgressBarEnum progressBar = ProgressBarEnum.Master)
    {
        // The null-conditional call makes progress reporting a no-op when no progress callback was
        // given.
        ProgressBarUpdate?.Invoke(currentPosition, maxPosition, name, progressBar);
    }

    public void Log(OperationLogMessage message, string groupInfo = "")
    {
        LogUpdate?.Invoke(message, groupInfo);
    }
    
    public void Log(Enums.NotificationType type, string text)
    {
        Log(new OperationLogMessage(type, text));
    }
}
