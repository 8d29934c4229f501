using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Kind of Board Meeting
    /// </summary>
    [LocalizedDescription(nameof(BoardMeetingKind), typeof(Localization.Common.Enums))]
    public enum BoardMeetingKind
    {
        /// <summary>
        /// BoardMeetingKind Regular Object
        /// </summary>
        [LocalizedDescription(nameof(BoardMeetingKind) + "_" + nameof(Regular), typeof(Localization.Common.Enums))]
        Regular = 0,

        /// <summary>
        /// BoardMeetingKind Extraordinary Object
        /// </summary>
        [LocalizedDescription(nameof(BoardMeetingKind) + "_" + nameof(Extraordinary), typeof(Localization.Common.Enums))]
        Extraordinary = 1
    }
}
