/*
 * Declares immutable records for account data: internal request shapes for confirming codes,
 * changing passwords and adding users, and public records where ManagedUser nests a list of
 * ClubMembership entries; record equality compares that list by reference.
 */
using System;
using System.Collections.Generic;

namespace Framework.WebApi.Client {

    internal sealed record UserCodeConfirmation(string Email, string Code, string Password);

    /// <summary>
    /// Carries the current and the new password together with the email.
    /// </summary>
    internal sealed record UserPasswordChange(string Email, string Password, string NewPassword);

    internal sealed record AddUserRequest(string Email);

    /// <summary>
    /// Unlike AddUserRequest, this also names the Account to add the email under.
    /// </summary>
    internal sealed record AdminAddUserRequest(string Account, string Email);

    /// <summary>One club membership of the requested account.</summary>
    public sealed record ClubMembership(
        string Database,
        string Club,
        string Employee,
        int? EmployeeId,
        string Role,
        int? RoleId,
        bool Enabled,
        bool Allowed,
        string Link,
        bool HasAccount = true,
        string? Kind = null);

    /// <summary>Account details: lifecycle + sign-in facts.</summary>
    public sealed record ManagedUser(
        string Email,
        bool ValidAddress,
        string Status,
        bool EmailConfirmed,
        DateTimeOffset? LockedUntil,
        DateTimeOffset? LastSignIn,
        DateTimeOffset? PasswordChanged,
        List<ClubMembership> Clubs);
}
