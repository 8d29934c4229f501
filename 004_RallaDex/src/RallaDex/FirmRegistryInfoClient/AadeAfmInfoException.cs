using System;

namespace RallaDex.FirmRegistryInfoClient
{
    /// <summary>
    /// Σφάλμα που επέστρεψε η υπηρεσία αναζήτησης στοιχείων ΑΦΜ (error_rec).
    /// </summary>
    public class AadeAfmInfoException : Exception
    {
        public AadeAfmInfoException(string error_code, string error_descr)
            : base($"{error_code}: {error_descr}")
        {
        }
    }
}
