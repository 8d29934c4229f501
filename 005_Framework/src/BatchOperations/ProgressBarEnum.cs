namespace Framework.BatchOperations;

/// <summary>
/// The progress bar of the batch-operations dialog a report goes to. The callers' other names of
/// the same bar are the same value.
/// </summary>
public enum ProgressBarEnum
{
    None,
    Master,
    MasterProgressBar = Master,
    Primary = Master,
    Progress = Master,
    Detail1,
    Detail1ProgressBar = Detail1,
    ProgressIndeterminate = Detail1,
    ProgressUndetermined = Detail1,
    Detail2
}
