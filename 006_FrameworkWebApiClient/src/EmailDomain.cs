/*
 * Immutable record pairing an email domain's name and active flag with its DNS records.
 */
using System.Collections.Generic;

namespace Framework.WebApi.Client {

public sealed record EmailDomain (string Name, bool Active, List<EmailDnsRecord> Records);

}
