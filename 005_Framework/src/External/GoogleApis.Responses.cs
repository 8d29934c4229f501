/*
 * Plain classes that System.Text.Json fills from Google API replies; the lower-case property names
 * match the JSON fields.
 */
namespace Framework.External;

public class GoogleResponse {}

public class OAuthTokenResponse : GoogleResponse {
	public string access_token { get; set; }
	public int expires_in { get; set; }
	public string refresh_token { get; set; }
	public string scope { get; set; }
	public string token_type { get; set; }
	public string id_token { get; set; }
	public string error { get; set; }
	public string error_description { get; set; }

	/// <summary>
	/// A token reply counts as successful when error is null or empty.
	/// </summary>
	public bool IsSuccess => string.IsNullOrEmpty(error);
}

public class ApiProfileResponse : GoogleResponse {
	public string email { get; set; }
	public string name { get; set; }
	public string picture { get; set; }
	public ApiError error { get; set; }

	/// <summary>
	/// A profile reply carries an error object instead of a string, and succeeds when that object
	/// is absent.
	/// </summary>
	public bool IsSuccess => error == null;

	public class ApiError {
		public int code { get; set; }
		public string message { get; set; }
		public string status { get; set; }
	}
}
