/*
 * Club setup steps with no explicit values, so they number 0 to 3 in declaration order.
 */
namespace MelsaTor.Core.Services;

public enum ClubSetupStepKind
{
    Members,
    ClubDetails,
    Debts,
    Balance,
}
