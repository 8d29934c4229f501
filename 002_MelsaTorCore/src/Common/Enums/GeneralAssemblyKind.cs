using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Kind of a General Assembly
    /// </summary>
    [LocalizedDescription(nameof(GeneralAssemblyKind), typeof(Localization.Common.Enums))]
    public enum GeneralAssemblyKind
    {
        /// <summary>
        /// GeneralAssemblyKind Ordinary Object
        /// </summary>
        [LocalizedDescription(nameof(GeneralAssemblyKind) + "_" + nameof(Ordinary), typeof(Localization.Common.Enums))]
        Ordinary = 0,

        /// <summary>
        /// GeneralAssemblyKind Extraordinary Object
        /// </summary>
        [LocalizedDescription(nameof(GeneralAssemblyKind) + "_" + nameof(Extraordinary), typeof(Localization.Common.Enums))]
        Extraordinary = 1,

        /// <summary>
        /// GeneralAssemblyKind Electoral Object
        /// </summary>
        [LocalizedDescription(nameof(GeneralAssemblyKind) + "_" + nameof(Electoral), typeof(Localization.Common.Enums))]
        Electoral = 2
    }
}
