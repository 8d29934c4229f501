/*
 * Request statuses in ascending numeric order: Submitted 0, Assigned 1, InProgress 2, then
 * Completed. Each carries a localized description key.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("RequestStatusType", typeof(EnumsLocalization))]
public enum RequestStatusType
{
    [LocalizedDescription("RequestStatusType_Submitted", typeof(EnumsLocalization))]
    Submitted = 0,
    [LocalizedDescription("RequestStatusType_Assigned", typeof(EnumsLocalization))]
    Assigned = 1,
    [LocalizedDescription("RequestStatusType_InProgress", typeof(EnumsLocalization))]
    InProgress = 2,
    /// <summary>
    /// Completed is fixed at 99, leaving 3 to 98 unassigned, so casting one of those numbers yields
    /// a value with no named member.
    /// </summary>
    [LocalizedDescription("RequestStatusType_Completed", typeof(EnumsLocalization))]
    Completed = 99
}
