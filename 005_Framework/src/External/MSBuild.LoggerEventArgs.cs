/*
 * Event data that wraps one build Message.
 */
namespace Framework.External;

public class LoggerEventArgs : EventArgs {

    public Message LoggerMessage { get; set; }

    public LoggerEventArgs(Message loggerMessage) {

        this.LoggerMessage = loggerMessage;
    }
    
}
