/*
 * Sorts exceptions from the web API client into service failures and turns them into messages for
 * the user.
 */
using Framework.WebApi.Client;
using System.Net.Http;

namespace Framework.External;

public static class ServiceErrors
{
    /// <summary>
    /// A service failure is an API error, an HTTP transport error, or a cancelled task whose inner
    /// exception is a timeout; other cancellations don't count.
    /// </summary>
    public static bool IsServiceFailure(System.Exception exception)
        => exception is WebApiException
            || exception is HttpRequestException
            || exception is System.Threading.Tasks.TaskCanceledException { InnerException: System.TimeoutException };

    /// <summary>
    /// The arms are tried in order, so low balance wins over any status code and 502–504 wins over
    /// the general API case. The low-balance text shows amounts only when Needed has a value. Every
    /// cancelled task gets the connection message here, even one that IsServiceFailure rejects.
    /// </summary>
    public static string Describe(System.Exception exception) => exception switch
    {
        WebApiException { IsLowBalance: true } error => error.Needed.HasValue
            ? $"Το υπόλοιπο ({error.Balance:0.00} €) δεν φτάνει: χρειάζονται {error.Needed:0.00} €. Κάντε ανανέωση υπολοίπου."
            : "Το υπόλοιπο δεν φτάνει. Κάντε ανανέωση υπολοίπου.",

        WebApiException { StatusCode: 401 } => "Η υπηρεσία αποστολών δεν δέχτηκε τη σύνδεση της βάσης δεδομένων.",

        WebApiException { StatusCode: 429 } => "Πολλές προσπάθειες σύνδεσης στην υπηρεσία αποστολών. Δοκιμάστε ξανά σε ένα λεπτό.",

        WebApiException { StatusCode: >= 502 and <= 504 } error
            => $"Η υπηρεσία αποστολών δεν μπόρεσε να ολοκληρώσει την ενέργεια ({error.Message}). Δοκιμάστε ξανά αργότερα.",

        WebApiException error => $"Η υπηρεσία αποστολών απάντησε {error.StatusCode}: {error.Message}",

        HttpRequestException or System.Threading.Tasks.TaskCanceledException
            => "Δεν υπάρχει σύνδεση με την υπηρεσία αποστολών. Ελέγξτε τη σύνδεση στο διαδίκτυο και δοκιμάστε ξανά.",

        _ => exception.Message
    };
}
