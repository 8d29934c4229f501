/*
 * Declares positional records for account, plan, invoice, sign-in, balance adjustment and top-up
 * data; only ClubAccount and LedgerEntry are public, and the rest stay internal to the assembly.
 */
namespace Framework.WebApi.Client
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Versioning;

    /// <summary>
    /// MaxMembers may be null, and both lists are stored by reference, so changing them later
    /// changes the record.
    /// </summary>
    internal sealed record class PlanRequest(string Name, decimal Price, int? MaxMembers, List<string> Modules, bool IsPublic, List<string> Accounts, bool IsActive, int SortOrder);

    internal sealed record class InvoiceRequest(string InvoiceNo);

    internal sealed record class AdminSignInRequest(string Login, string Password);

    internal sealed record class AdjustRequest(decimal Amount, string Reason);

    internal sealed record class AdjustResponse(decimal Balance);

    public sealed record class ClubAccount(string Account, decimal Balance, DateTimeOffset DateCreated, DateTimeOffset DateModified);

    public sealed record class LedgerEntry(long LedgerId, DateTimeOffset Date, decimal Amount, string Kind, string Reference);

    internal sealed record class TopupRequest(decimal Amount, string Description);
}
