using System;
using System.Threading.Tasks;

namespace RallaDex.FirmRegistryInfoClient
{
    /// <summary>
    /// Πελάτης της υπηρεσίας αναζήτησης στοιχείων ΑΦΜ
    /// </summary>
    public static class AadeAfmInfoClient
    {
        /// <summary>
        /// Δημιουργία πελάτη με τα διαπιστευτήρια του χρήστη. 
        /// </summary>
        /// <returns>IAadeAfmInfoClient</returns>
        public static IAadeAfmInfoClient Create(string username, string password)
        {
            // The concrete type stays internal; callers depend only on the interface and should
            // dispose it, since it owns a WCF channel.
            return new AfmInfoClientImplementation(username, password);
        }
    }

    /// <summary>
    /// Πελάτης αναζήτησης στοιχείων ΑΦΜ 
    /// </summary>
    public interface IAadeAfmInfoClient : IDisposable
    {
        /// <summary>
        /// Επιστρέφει τα στοιχεία του ζητούμενου ΑΦΜ (requestedAfm).
        /// Προαιρετικά δίνεται το ΑΦΜ για λογαριασμό του οποίου γίνεται η αναζήτηση (byAfm) και η ημερομηνία αναφοράς (as_on_date).
        /// </summary>
        /// <param name="requestedAfm">Το ζητούμενο ΑΦΜ</param>
        /// <param name="byAfm">ΑΦΜ για λογαριασμό του οποίου γίνεται η αναζήτηση (προαιρετικό)</param>
        /// <param name="as_on_date">προαιρετική ημερομηνία "κατά την ημερομηνία"</param>
        /// <returns>Στοιχεία ΑΦΜ</returns>
        Task<GetAfmInfoResponse> GetAfmInfo(string requestedAfm, string byAfm = null,
                                            DateTime? as_on_date = null);
    }
}
