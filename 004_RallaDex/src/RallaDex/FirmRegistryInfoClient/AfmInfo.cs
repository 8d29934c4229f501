using System;
using System.Collections.ObjectModel;

namespace RallaDex.FirmRegistryInfoClient
{
    /// <summary>
    /// Κατηγορία Δραστηριότητας ΑΦΜ
    /// </summary>
    public class FirmActivity
    {
        /// <summary>
        /// Κωδικός 
        /// </summary>
        public decimal? Code { get; internal set; }

        /// <summary>
        /// Περιγραφή Δραστηριότητας
        /// </summary>
        public string Description { get; internal set; }

        /// <summary>
        /// True είναι ο κύριος, False οι υπόλοιποι.
        /// </summary>
        public bool Primary;
    }

    /// <summary>
    /// Τα στοιχέια των onomasia (επωνυμία), afm, που εμφανίζονται στις απαντήσεις.
    /// </summary>
    public class CommonAfmInfo
    {
        /// <summary>
        /// Αριθμός Φορολογικού Μητρώου
        /// </summary>
        public string Afm { get; internal set; }

        /// <summary>
        /// Η ονομασία (Επωνυμία)
        /// </summary>
        public string Name { get; internal set; }
    }

    /// <summary>
    /// Το afm του χειριστή και το όνομα του χειριστή. Και το όνομα χρήστη. 
    /// </summary>
    public class OperatorAfmInfo : CommonAfmInfo
    {
        /// <summary>
        /// To όνομα χρήστη
        /// </summary>
        public string Username { get; internal set; }
    }

    /// <summary>
    /// Το afm και το όνομα για λογαριασμό του οποίου γίνεται η κλήση. Και η ημερομηνία αναφοράς. 
    /// </summary>
    public class AfmApplicant : CommonAfmInfo
    {
        /// <summary>
        /// Ημερομηνία αναφοράς της αναζήτησης
        /// </summary>
        public DateTime? AsOnDate { get; internal set; }
    }

    /// <summary>
    /// Τα στοιχέια της ΔΟΥ του Φορολογουμένου
    /// </summary>
    public class DoyInfo
    {
        /// <summary>
        /// Kωδικός ΔΟΥ 
        /// </summary>
        public string Id { get; internal set; }

        /// <summary>
        /// Περιγραφή ΔΟΥ
        /// </summary>
        public string Description { get; internal set; }
    }

    /// <summary>
    /// Τα στοιχεία της έδρας της επιχείρησης
    /// </summary>
    public class BusinessAddressInfo
    {
        /// <summary>
        /// Διεύθυνση ταχυδρομείου της έδρας
        /// </summary>
        public string Street { get; internal set; }

        /// <summary>
        /// Αριθμός διεύθυνσης έδρας 
        /// </summary>
        public string Number { get; internal set; }

        /// <summary>
        /// Ταχυδρομικός Κώδικας έδρας
        /// </summary>
        public string ZipCode { get; internal set; }

        /// <summary>
        /// Περιοχή ταχυδρομικής διεύθυνσης έδρας 
        /// </summary>
        public string Area { get; internal set; }
    }

    /// <summary>
    /// Τα στοιχεία του ΑΦΜ 
    /// </summary>
    public class AfmInfo : CommonAfmInfo
    {
        /// <summary>
        /// Διακριτικός Τίτλος
        /// </summary>
        public string CommercialName { get; internal set; }

        /// <summary>
        /// Κατάσταση (Φυσικό/Νομικό) Πρόσωπο
        /// </summary>
        public AfmPersonType PersonType { get; internal set; }

        /// <summary>
        /// True : Ενεργό.
        /// </summary>
        public bool Active { get; internal set; }

        /// <summary>
        /// Έδρα ΑΦΜ
        /// </summary>
        public BusinessAddressInfo BusinessAddress { get; internal set; }

        /// <summary>
        /// Τα στοιχέια της ΔΟΥ του Φορολογουμένου
        /// </summary>
        public DoyInfo Doy { get; internal set; }

        /// <summary>
        /// Ημερομηνία Έναρξης Εργασιών
        /// </summary>
        public DateTime? RegistrationDate { get; internal set; }

        /// <summary>
        /// Ημερομηνία Διακοπής
        /// </summary>
        public DateTime? StopDate { get; internal set; }

        /// <summary>
        /// Νομική Κατάσταση
        /// </summary>
        public string LegalStatus { get; internal set; }

        /// <summary>
        /// Περιγραφή Επιπλέον Στοιχείων
        /// </summary>
        public string FirmFlag { get; internal set; }

        /// <summary>
        /// Κανονικό Καθεστώς ΦΠΑ;
        /// </summary>
        public bool? NormalVatSystem { get; internal set; }

        /// <summary>
        /// Κατηγορίες Δραστηριοτήτων
        /// </summary>
        public ReadOnlyCollection<FirmActivity> FirmActivities { get; internal set; }
    }

    /// <summary>
    /// Top-level result of one lookup. Setters are internal, so only the client fills these objects
    /// and callers see them as read-only.
    /// </summary>
    public class GetAfmInfoResponse
    {
        /// <summary>
        /// 	Id της κλήσης
        /// </summary>
        public decimal? Id { get; internal set; }


        /// <summary>
        /// Τα στοιχεία του χειριστή που καλεί την υπηρεσία 
        /// </summary>
        public OperatorAfmInfo Operator { get; internal set; }

        /// <summary>
        /// Τα στοιχεία του ΑΦΜ για λογαριασμό του οποίου γίνεται η κλήση  
        /// </summary>
        public AfmApplicant ApplicantInfo { get; internal set; }

        /// <summary>
        /// Τα στοιχέια του ΑΦΜ 
        /// </summary>
        public AfmInfo AfmInfo { get; internal set; }
    }
}
