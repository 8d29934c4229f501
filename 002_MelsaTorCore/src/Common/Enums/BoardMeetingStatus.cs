using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// State of a Board Meeting
    /// </summary>
    [LocalizedDescription(nameof(BoardMeetingStatus), typeof(Localization.Common.Enums))]
    public enum BoardMeetingStatus
    {
        /// <summary>
        /// BoardMeetingStatus Planned Object
        /// </summary>
        [LocalizedDescription(nameof(BoardMeetingStatus) + "_" + nameof(Planned), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Scheduling/Calendar.svg")]
        Planned = 0,

        /// <summary>
        /// BoardMeetingStatus Held Object
        /// </summary>
        [LocalizedDescription(nameof(BoardMeetingStatus) + "_" + nameof(Held), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Actions_CheckCircled.svg")]
        Held = 1,

        /// <summary>
        /// BoardMeetingStatus Cancelled Object
        /// </summary>
        [LocalizedDescription(nameof(BoardMeetingStatus) + "_" + nameof(Cancelled), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/Cancel.svg")]
        Cancelled = 2
    }
}
