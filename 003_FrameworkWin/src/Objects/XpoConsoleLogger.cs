/*
 * An XPO ILogger that keeps no messages. Log does nothing whether or not it is enabled, the
 * counters and the capacity stay 0, and the server is reported as active.
 */
using DevExpress;
using Framework.Objects;
using Framework.Security;

namespace Framework.Win.Objects {
	internal class XpoConsoleLogger : DevExpress.Xpo.Logger.ILogger {
		public int Count { get; }

		public int LostMessageCount { get; }

		public bool IsServerActive => true;

		public bool Enabled { get; set; } = true;

		public int Capacity { get; }

		public void ClearLog() {
		}

		public void Log(DevExpress.Xpo.Logger.LogMessage message) {
			if(Enabled) {
			}
		}

		public void Log(DevExpress.Xpo.Logger.LogMessage[] messages) {
			// Forwards each message to the single-message Log.
			messages.ToList().ForEach(message => Log(message));
		}
	}
}
