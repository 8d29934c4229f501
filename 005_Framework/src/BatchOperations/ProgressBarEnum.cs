namespace Framework.BatchOperations;

/// <summary>
/// The progress bar of the batch-operations dialog a report goes to.
/// </summary>
public enum ProgressBarEnum
{
    None,
    Master,
    Detail1,
    Detail2
}
