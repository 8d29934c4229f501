using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Role held by a member of the Board of Directors
    /// </summary>
    [LocalizedDescription(nameof(BoardRole), typeof(Localization.Common.Enums))]
    public enum BoardRole
    {
        /// <summary>
        /// BoardRole President Object
        /// </summary>
        [LocalizedDescription(nameof(BoardRole) + "_" + nameof(President), typeof(Localization.Common.Enums))]
        President = 0,

        /// <summary>
        /// BoardRole VicePresident Object
        /// </summary>
        [LocalizedDescription(nameof(BoardRole) + "_" + nameof(VicePresident), typeof(Localization.Common.Enums))]
        VicePresident = 1,

        /// <summary>
        /// BoardRole SecretaryGeneral Object
        /// </summary>
        [LocalizedDescription(nameof(BoardRole) + "_" + nameof(SecretaryGeneral), typeof(Localization.Common.Enums))]
        SecretaryGeneral = 2,

        /// <summary>
        /// BoardRole Treasurer Object
        /// </summary>
        [LocalizedDescription(nameof(BoardRole) + "_" + nameof(Treasurer), typeof(Localization.Common.Enums))]
        Treasurer = 3,

        /// <summary>
        /// BoardRole Member Object
        /// </summary>
        [LocalizedDescription(nameof(BoardRole) + "_" + nameof(Member), typeof(Localization.Common.Enums))]
        Member = 4,

        /// <summary>
        /// BoardRole Alternate Object
        /// </summary>
        [LocalizedDescription(nameof(BoardRole) + "_" + nameof(Alternate), typeof(Localization.Common.Enums))]
        Alternate = 5,

        /// <summary>
        /// BoardRole Other Object
        /// </summary>
        [LocalizedDescription(nameof(BoardRole) + "_" + nameof(Other), typeof(Localization.Common.Enums))]
        Other = 6
    }
}
