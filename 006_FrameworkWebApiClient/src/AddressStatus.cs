namespace Framework.WebApi.Client;

/// <summary>Status values produced by the address check.</summary>
public static class AddressStatus
{
    /// <summary>Address is valid.</summary>
    public const string Valid = "Valid";

    /// <summary>Input is not a syntactically valid address.</summary>
    public const string InvalidSyntax = "InvalidSyntax";

    /// <summary>The domain / mailbox was not found.</summary>
    public const string NotFound = "NotFound";

    /// <summary>The check could not be completed.</summary>
    public const string Error = "Error";
}
