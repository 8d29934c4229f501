/*
 * Event data that carries the exception from a failed transaction.
 */
namespace Framework.EventArguments;

public class FailedTransactionEventArgs(System.Exception exception) : System.EventArgs
{
    public System.Exception Exception { get; set; } = exception;
}
