/*
 * Explicitly numbered exit actions; the enum and each member are tied by attribute to a localized
 * description key in Localization.Enums.
 */
using Framework.Attributes;
using Framework.Win.Localization;

namespace Framework.Win.Enums;

[LocalizedDescription(nameof(ApplicationExitAction), typeof(Localization.Enums))]
public enum ApplicationExitAction
{
    [LocalizedDescription("ApplicationExitAction_ExitToWindowsNoDialog", typeof(Localization.Enums))]
    None = 0,

    [LocalizedDescription("ApplicationExitAction_ExitToWindows", typeof(Localization.Enums))]
    ExitOnly = 1,

    [LocalizedDescription("ApplicationExitAction_ShutdownComputer", typeof(Localization.Enums))]
    ShutdownComputer = 2,

    [LocalizedDescription("ApplicationExitAction_RestartApplication", typeof(Localization.Enums))]
    RestartComputer = 3,

    [LocalizedDescription("ApplicationExitAction_LockWorkstation", typeof(Localization.Enums))]
    LockComputer = 4,
}
