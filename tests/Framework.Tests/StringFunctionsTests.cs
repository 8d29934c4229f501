using Framework.Functions;
using Framework.SqlParsing.Utils;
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

    // Search text matches Greek and Latin look-alikes: each sigma stands for σ, s and ς.
    [Theory]
    [InlineData("Σ")]
    [InlineData("σ")]
    [InlineData("ς")]
    [InlineData("s")]
    public void UnifiedSearchTextMatchesEverySigma(string letter)
    {
        Assert.Equal("[σsς]", UtilsCore.UnifiedCharacters(letter));
    }
}
