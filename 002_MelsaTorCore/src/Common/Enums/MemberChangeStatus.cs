using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Approval state of a member change
    /// </summary>
    [LocalizedDescription(nameof(MemberChangeStatus), typeof(Localization.Common.Enums))]
    public enum MemberChangeStatus
    {
        /// <summary>
        /// MemberChangeStatus Waiting Object
        /// </summary>
        [LocalizedDescription(nameof(MemberChangeStatus) + "_" + nameof(Waiting), typeof(Localization.Common.Enums))]
        Waiting = 0,

        /// <summary>
        /// MemberChangeStatus Approved Object
        /// </summary>
        [LocalizedDescription(nameof(MemberChangeStatus) + "_" + nameof(Approved), typeof(Localization.Common.Enums))]
        Approved = 1,

        /// <summary>
        /// MemberChangeStatus Rejected Object
        /// </summary>
        [LocalizedDescription(nameof(MemberChangeStatus) + "_" + nameof(Rejected), typeof(Localization.Common.Enums))]
        Rejected = 2
    }
}
