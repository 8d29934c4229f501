/*
 * Sends a GET with a bearer token to a Google API URL fixed per instance, and deserializes the
 * JSON reply into the chosen GoogleResponse subtype.
 */
using System.Net.Http.Headers;
using System.Text.Json;

namespace Framework.External;

public class GoogleRequest<T> where T : GoogleResponse {

	private readonly string _url;
	private readonly string _token;

	public GoogleRequest(string url, string token) {
		_url = url;
		_token = token;
	}

	/// <summary>
	/// This will contact the api and return the results
	/// If there is any kind of error, it won't throw exception
	/// but instead it will return a response with error message
	/// and error details
	/// </summary>
	public T GetResult() {
		var req = WebApi.GetString(_url,new AuthenticationHeaderValue("Bearer", _token));
		// Matching is case-sensitive by default, so fields bind only to the exact lower-case
		// property names.
		return JsonSerializer.Deserialize<T>(req);

	}
}
