/*
 * Event arguments that wrap one progress object, set from the primary constructor and replaceable
 * afterwards.
 */
using Framework.Enums;
using Framework.XPO;
using System;

namespace Framework.Entities.ProgressLogs;

#region System

public class ProgressEventArgs(ProgressBase progress) : EventArgs
{
    public ProgressBase Progress { get; set; } = progress;
}

#endregion
