/*
 * Signature for handlers told of a failed transaction through FailedTransactionEventArgs.
 */
namespace Framework.EventArguments;

public delegate void OnFailedTransactionEventHandler(object sender, FailedTransactionEventArgs e);
