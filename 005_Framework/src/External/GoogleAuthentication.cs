/*
 * Carries the outcome of a Google sign-in as event data, with GoogleUser filled from a dictionary
 * of claims.
 */
namespace Framework.External;

public class GoogleAuthenticationResult : EventArgs {
	public bool Success { get; set; }
	public GoogleUser GoogleUser { get; set; } = new GoogleUser();
	public string Token { get; set; } = string.Empty;
	public string Error { get; set; } = string.Empty;
}

public class GoogleUser {
	public string ClientId { get; set; }
	public string DisplayName { get; set; }
	public string GivenName { get; set; }
	public string FamilyName { get; set; }
	public string ImageUrl { get; set; }

	/// <summary>
	/// Reads fixed keys; the indexer throws KeyNotFoundException if sub, name, given_name,
	/// family_name or picture is missing.
	/// </summary>
	public void Fill(Dictionary<string, string> response) {
		ClientId = response["sub"];
		DisplayName = response["name"];
		GivenName = response["given_name"];
		FamilyName = response["family_name"];
		ImageUrl = response["picture"];
	}
}
