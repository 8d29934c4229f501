namespace MelsaTor.Core.Localization.Entities.Transactors {
    /// <summary>
    ///   Μια κλάση δυνατών επιλογών για την επαναχρησιμοποίηση τοπικοποιημένης παραμέτρου.
    /// </summary>
    // Η διάβαση αυτής της κλάσης έχει δημιουργηθεί αυτόματα από μια κλάση StronglyTypedResourceBuilder
    // μέσω ενός εργαλείου όπως είναι το ResGen ή το Visual Studio.
    // Για να προσθέσετε ή να αφαιρέσετε ένα μέλος, επεξεργαστείτε το αρχείο .ResX και μετά τρέξετε εκ νέου το ResGen
    // με την επιλογή /str ή ξαναδημιουργήστε το έργο του VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MembershipApplication {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MembershipApplication() {
        }
        
        /// <summary>
        ///   Επιστρέφει το αποθηκευμένο στην κρυφή μνήμη στιγμιότυπο της ResourceManager που χρησιμοποιείται από αυτήν την κλάση.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelsaTor.Core.Localization.Entities.Transactors.MembershipApplication", typeof(MembershipApplication).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Παρακάμπτει την ιδιότητα CurrentUICulture του τρέχοντος νήματος για όλες
        ///   τις αναζητήσεις πόρων χρησιμοποιώντας αυτή την κατάσταση αναζήτησης.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        internal static string AlreadyDecided {
            get {
                return ResourceManager.GetString("AlreadyDecided", resourceCulture);
            }
        }
        
        internal static string AMKA {
            get {
                return ResourceManager.GetString("AMKA", resourceCulture);
            }
        }
        
        internal static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        
        internal static string CaptionType_GenitivePlural {
            get {
                return ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);
            }
        }
        
        internal static string CaptionType_GenitiveSingular {
            get {
                return ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);
            }
        }
        
        internal static string CaptionType_Plural {
            get {
                return ResourceManager.GetString("CaptionType_Plural", resourceCulture);
            }
        }
        
        internal static string CaptionType_Singular {
            get {
                return ResourceManager.GetString("CaptionType_Singular", resourceCulture);
            }
        }
        
        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        internal static string Consent {
            get {
                return ResourceManager.GetString("Consent", resourceCulture);
            }
        }
        
        internal static string ConsentText {
            get {
                return ResourceManager.GetString("ConsentText", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string DateDecided {
            get {
                return ResourceManager.GetString("DateDecided", resourceCulture);
            }
        }
        
        internal static string DateOfBirth {
            get {
                return ResourceManager.GetString("DateOfBirth", resourceCulture);
            }
        }
        
        internal static string DocumentApplicant {
            get {
                return ResourceManager.GetString("DocumentApplicant", resourceCulture);
            }
        }
        
        internal static string DocumentConsent {
            get {
                return ResourceManager.GetString("DocumentConsent", resourceCulture);
            }
        }
        
        internal static string DocumentConsentGiven {
            get {
                return ResourceManager.GetString("DocumentConsentGiven", resourceCulture);
            }
        }
        
        internal static string DocumentConsentNotGiven {
            get {
                return ResourceManager.GetString("DocumentConsentNotGiven", resourceCulture);
            }
        }
        
        internal static string DocumentContact {
            get {
                return ResourceManager.GetString("DocumentContact", resourceCulture);
            }
        }
        
        internal static string DocumentDate {
            get {
                return ResourceManager.GetString("DocumentDate", resourceCulture);
            }
        }
        
        internal static string DocumentNotes {
            get {
                return ResourceManager.GetString("DocumentNotes", resourceCulture);
            }
        }
        
        internal static string DocumentOnline {
            get {
                return ResourceManager.GetString("DocumentOnline", resourceCulture);
            }
        }
        
        internal static string DocumentPersonal {
            get {
                return ResourceManager.GetString("DocumentPersonal", resourceCulture);
            }
        }
        
        internal static string DocumentRequest {
            get {
                return ResourceManager.GetString("DocumentRequest", resourceCulture);
            }
        }
        
        internal static string DocumentTitle {
            get {
                return ResourceManager.GetString("DocumentTitle", resourceCulture);
            }
        }
        
        internal static string DocumentTo {
            get {
                return ResourceManager.GetString("DocumentTo", resourceCulture);
            }
        }
        
        internal static string DocumentWork {
            get {
                return ResourceManager.GetString("DocumentWork", resourceCulture);
            }
        }
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static string FatherName {
            get {
                return ResourceManager.GetString("FatherName", resourceCulture);
            }
        }
        
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        internal static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        internal static string IDNumber {
            get {
                return ResourceManager.GetString("IDNumber", resourceCulture);
            }
        }
        
        internal static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        internal static string MemberActive {
            get {
                return ResourceManager.GetString("MemberActive", resourceCulture);
            }
        }
        
        internal static string MemberLeft {
            get {
                return ResourceManager.GetString("MemberLeft", resourceCulture);
            }
        }
        
        internal static string MemberNotYet {
            get {
                return ResourceManager.GetString("MemberNotYet", resourceCulture);
            }
        }
        
        internal static string Mobile {
            get {
                return ResourceManager.GetString("Mobile", resourceCulture);
            }
        }
        
        internal static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        internal static string OtherWaiting {
            get {
                return ResourceManager.GetString("OtherWaiting", resourceCulture);
            }
        }
        
        internal static string PayrollCode {
            get {
                return ResourceManager.GetString("PayrollCode", resourceCulture);
            }
        }
        
        internal static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        internal static string PostCode {
            get {
                return ResourceManager.GetString("PostCode", resourceCulture);
            }
        }
        
        internal static string Reason {
            get {
                return ResourceManager.GetString("Reason", resourceCulture);
            }
        }
        
        internal static string RegistryId {
            get {
                return ResourceManager.GetString("RegistryId", resourceCulture);
            }
        }
        
        internal static string RegistrySubject {
            get {
                return ResourceManager.GetString("RegistrySubject", resourceCulture);
            }
        }
        
        internal static string SameAMKA {
            get {
                return ResourceManager.GetString("SameAMKA", resourceCulture);
            }
        }
        
        internal static string SameContact {
            get {
                return ResourceManager.GetString("SameContact", resourceCulture);
            }
        }
        
        internal static string SameName {
            get {
                return ResourceManager.GetString("SameName", resourceCulture);
            }
        }
        
        internal static string SameTaxNumber {
            get {
                return ResourceManager.GetString("SameTaxNumber", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        internal static string TaxNumber {
            get {
                return ResourceManager.GetString("TaxNumber", resourceCulture);
            }
        }
        
        internal static string TransactorId {
            get {
                return ResourceManager.GetString("TransactorId", resourceCulture);
            }
        }
        
        internal static string Waiting {
            get {
                return ResourceManager.GetString("Waiting", resourceCulture);
            }
        }
        
        internal static string RegCodeTaken {
            get {
                return ResourceManager.GetString("RegCodeTaken", resourceCulture);
            }
        }
    }
}
