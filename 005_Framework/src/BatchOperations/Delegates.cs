/*
 * Callback shapes for a long batch method: it receives a cancellation token, awaitable
 * progress-bar and log updaters, a user-interaction callback that returns the answer as an object,
 * and a pause token.
 */
using System.Threading;
using Framework.Automations;

namespace Framework.BatchOperations;

public delegate Task ProgressBarUpdateDelegate(int position, int maximum, string name = "", ProgressBarEnum progressBar = ProgressBarEnum.Master);

public delegate Task LogUpdateDelegate(OperationLogMessage message, string groupInfo = "");

public delegate Task<object> UserInteractionDelegate(object sender, AutomationUserInteractionEventArgs e);

public delegate Task MethodExecutionDelegate(CancellationToken ct, ProgressBarUpdateDelegate progressBar, LogUpdateDelegate gridLog, UserInteractionDelegate userInteraction, PauseTokenSource pauseToken);
