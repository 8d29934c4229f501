using System.Security.Cryptography;
using System.Text;

namespace Framework.Security;

/// <summary>
/// An identifier of this machine: a hash of its name, operating system and processor count.
/// </summary>
public static class FingerPrint
{
    public static string Value()
    {
        var text = $"{Environment.MachineName}|{Environment.OSVersion}|{Environment.ProcessorCount}";
        using var sha = SHA256.Create();
        return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").Substring(0, 32);
    }
}
