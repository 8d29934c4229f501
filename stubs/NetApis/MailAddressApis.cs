// Stand-in for MailAddress.TryCreate (.NET 5+), which net48 lacks and no served package gives.
using System.Net.Mail;

namespace System.Net.Mail;

public static class MailAddressApis
{
    extension(MailAddress)
    {
        public static bool TryCreate(string address, out MailAddress result)
        {
            result = null;
            if (string.IsNullOrWhiteSpace(address)) return false;
            try { result = new MailAddress(address); return true; }
            catch (FormatException) { return false; }
        }
    }
}
