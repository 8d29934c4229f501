/*
 * Empty shared base, so ProgressEventArgs can carry either ProgressMessage or Progress.
 */
#region System

namespace Framework.Entities.ProgressLogs;

public class ProgressBase
{
    #region Constructors

    public ProgressBase()
    {
    }

    #endregion Constructors
}

#endregion
