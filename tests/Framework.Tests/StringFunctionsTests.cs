using Framework.Functions;
using Xunit;

namespace Framework.Tests;

public class StringFunctionsTests
{
    // Stored secrets (e-mail and SMS keys, passwords kept for offline use) go through this pair.
    [Fact]
    public void EncryptedTextDecryptsBack()
    {
        const string secret = "Κωδικός-123!";
        var encrypted = secret.EncryptString();

        Assert.NotEqual(secret, encrypted);
        Assert.Equal(secret, StringFunctions.DecryptString(encrypted));
    }

    [Fact]
    public void DecryptingTextNotEncryptedGivesEmpty()
    {
        Assert.Equal(string.Empty, StringFunctions.DecryptString("not base64 at all"));
    }
}
