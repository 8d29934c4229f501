/*
 * Internal enum naming three folder kinds: variables, validities, value assignments.
 */
namespace Framework.Win.Controls.Edit.Automations;

internal enum AutomationTreeFolderKind
{
    Variables,
    Validities,
    ValueAssignments
}
