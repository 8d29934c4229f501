/*
 * Licence data for an account, where a null module list means every module is allowed.
 */
namespace Framework.WebApi.Client;

public sealed record ClubLicence(string Account, List<string>? Modules, string? ModifiedBy, DateTimeOffset? DateModified)
{
    public bool IsLimited => Modules is not null;

    /// <summary>
    /// Matching ignores case, so a check for "Reports" finds "reports".
    /// </summary>
    public bool Has(string module) => Modules is null || Modules.Contains(module, StringComparer.OrdinalIgnoreCase);
}

internal sealed record SetLicenceRequest(List<string>? Modules);
