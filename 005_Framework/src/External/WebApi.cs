/*
 * Runs a blocking HTTP GET and returns the response body as text.
 */
using System.Net.Http.Headers;

namespace Framework.External;

public static class WebApi
{
    /// <param name="authenticationHeaderValue">Optional. Sets DefaultRequestHeaders.Authorization for this call only.</param>
    public static System.String GetString(System.String url, AuthenticationHeaderValue authenticationHeaderValue = null)
    {
        System.String response = System.String.Empty;
        using System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();
        if (authenticationHeaderValue is not null)
            httpClient.DefaultRequestHeaders.Authorization = authenticationHeaderValue;
        // .Result blocks until the body arrives, and failures come wrapped in an
        // AggregateException. Each call creates and disposes its own HttpClient.
        response = httpClient.GetStringAsync(url).Result;
        return response;
    }
}
