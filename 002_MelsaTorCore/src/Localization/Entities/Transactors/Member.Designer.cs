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
    internal class Member {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Member() {
        }
        
        /// <summary>
        ///   Επιστρέφει το αποθηκευμένο στην κρυφή μνήμη στιγμιότυπο της ResourceManager που χρησιμοποιείται από αυτήν την κλάση.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelsaTor.Core.Localization.Entities.Transactors.Member", typeof(Member).Assembly);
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
        
        internal static string AdjuvantCode {
            get {
                return ResourceManager.GetString("AdjuvantCode", resourceCulture);
            }
        }
        
        internal static string BankAccountNumber {
            get {
                return ResourceManager.GetString("BankAccountNumber", resourceCulture);
            }
        }
        
        internal static string BloodDonorCode {
            get {
                return ResourceManager.GetString("BloodDonorCode", resourceCulture);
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
        
        internal static string DIASCode {
            get {
                return ResourceManager.GetString("DIASCode", resourceCulture);
            }
        }
        
        internal static string IsBloodDonor {
            get {
                return ResourceManager.GetString("IsBloodDonor", resourceCulture);
            }
        }
        
        internal static string PayrollAmount {
            get {
                return ResourceManager.GetString("PayrollAmount", resourceCulture);
            }
        }
        
        internal static string PayrollCode {
            get {
                return ResourceManager.GetString("PayrollCode", resourceCulture);
            }
        }
        
        internal static string RegCode {
            get {
                return ResourceManager.GetString("RegCode", resourceCulture);
            }
        }
        
        internal static string RegisterDate {
            get {
                return ResourceManager.GetString("RegisterDate", resourceCulture);
            }
        }
        
        internal static string RetirementAgeReductionPerc {
            get {
                return ResourceManager.GetString("RetirementAgeReductionPerc", resourceCulture);
            }
        }
        
        internal static string RetirementAmount {
            get {
                return ResourceManager.GetString("RetirementAmount", resourceCulture);
            }
        }
        
        internal static string RetirementDate {
            get {
                return ResourceManager.GetString("RetirementDate", resourceCulture);
            }
        }
        
        internal static string RetirementDisabilityPerc {
            get {
                return ResourceManager.GetString("RetirementDisabilityPerc", resourceCulture);
            }
        }
        
        internal static string RetirementPensionN612 {
            get {
                return ResourceManager.GetString("RetirementPensionN612", resourceCulture);
            }
        }
        
        internal static string RetirementRulling {
            get {
                return ResourceManager.GetString("RetirementRulling", resourceCulture);
            }
        }
        
        internal static string RetirementYears {
            get {
                return ResourceManager.GetString("RetirementYears", resourceCulture);
            }
        }
        
        internal static string SpouseName {
            get {
                return ResourceManager.GetString("SpouseName", resourceCulture);
            }
        }
        
        internal static string UnRegisterDate {
            get {
                return ResourceManager.GetString("UnRegisterDate", resourceCulture);
            }
        }

        internal static string NoSms {
            get {
                return ResourceManager.GetString("NoSms", resourceCulture);
            }
        }

        internal static string NoEmail {
            get {
                return ResourceManager.GetString("NoEmail", resourceCulture);
            }
        }

        internal static string MessagePreferenceDate {
            get {
                return ResourceManager.GetString("MessagePreferenceDate", resourceCulture);
            }
        }

        internal static string MessagePreferenceSource {
            get {
                return ResourceManager.GetString("MessagePreferenceSource", resourceCulture);
            }
        }

        internal static string Anonymised {
            get {
                return ResourceManager.GetString("Anonymised", resourceCulture);
            }
        }

        internal static string AnonymousName {
            get {
                return ResourceManager.GetString("AnonymousName", resourceCulture);
            }
        }

        internal static string AnonymousChild {
            get {
                return ResourceManager.GetString("AnonymousChild", resourceCulture);
            }
        }

        internal static string AnonymiseHoldOwed {
            get {
                return ResourceManager.GetString("AnonymiseHoldOwed", resourceCulture);
            }
        }

        internal static string AnonymiseHoldLawsuit {
            get {
                return ResourceManager.GetString("AnonymiseHoldLawsuit", resourceCulture);
            }
        }

        internal static string AnonymiseHoldBenefit {
            get {
                return ResourceManager.GetString("AnonymiseHoldBenefit", resourceCulture);
            }
        }

        internal static string AnonymiseHoldRequest {
            get {
                return ResourceManager.GetString("AnonymiseHoldRequest", resourceCulture);
            }
        }

        internal static string FilterNoMessages {
            get {
                return ResourceManager.GetString("FilterNoMessages", resourceCulture);
            }
        }

        internal static string RecordNotFound {
            get {
                return ResourceManager.GetString("RecordNotFound", resourceCulture);
            }
        }

        internal static string RecordTitle {
            get {
                return ResourceManager.GetString("RecordTitle", resourceCulture);
            }
        }

        internal static string RecordIntro {
            get {
                return ResourceManager.GetString("RecordIntro", resourceCulture);
            }
        }

        internal static string RecordAnonymised {
            get {
                return ResourceManager.GetString("RecordAnonymised", resourceCulture);
            }
        }

        internal static string RecordDetails {
            get {
                return ResourceManager.GetString("RecordDetails", resourceCulture);
            }
        }

        internal static string RecordChild {
            get {
                return ResourceManager.GetString("RecordChild", resourceCulture);
            }
        }

        internal static string RecordField {
            get {
                return ResourceManager.GetString("RecordField", resourceCulture);
            }
        }

        internal static string RecordValue {
            get {
                return ResourceManager.GetString("RecordValue", resourceCulture);
            }
        }

        internal static string RecordMessages {
            get {
                return ResourceManager.GetString("RecordMessages", resourceCulture);
            }
        }

        internal static string RecordMessageKind {
            get {
                return ResourceManager.GetString("RecordMessageKind", resourceCulture);
            }
        }

        internal static string RecordPortal {
            get {
                return ResourceManager.GetString("RecordPortal", resourceCulture);
            }
        }

        internal static string RecordYes {
            get {
                return ResourceManager.GetString("RecordYes", resourceCulture);
            }
        }

        internal static string RecordNo {
            get {
                return ResourceManager.GetString("RecordNo", resourceCulture);
            }
        }

        internal static string RecordFileName {
            get {
                return ResourceManager.GetString("RecordFileName", resourceCulture);
            }
        }

        internal static string RecordSubject {
            get {
                return ResourceManager.GetString("RecordSubject", resourceCulture);
            }
        }
    }
}
