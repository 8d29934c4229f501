/*
 * Tests whether a string is a bare email address by normalizing it and requiring MailAddress to
 * parse it back unchanged, with a dotted host.
 */
using System.Linq;
using System.Net.Mail;

namespace Framework.WebApi.Client;

public static class UserAddress
{
public static bool IsValid (string? email)
     {
      // Null becomes empty, so null input returns false without throwing; lowercasing lets
      // mixed-case input match the parsed address.
      email = (email??"")
             .Trim()
             .ToLowerInvariant();

      return email.Length > 0
         &&  email.Length <= 100
         &&  MailAddress.TryCreate (email, out MailAddress? parsed)
         &&  parsed.Address     == email
         &&  parsed.DisplayName.Length == 0
         &&  parsed.Host.Contains ('.')
         &&  !parsed.Host.StartsWith ('.')
         &&  !parsed.Host.EndsWith  ('.');
      }
}
