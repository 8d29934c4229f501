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
    internal class MemberCertificate {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MemberCertificate() {
        }
        
        /// <summary>
        ///   Επιστρέφει το αποθηκευμένο στην κρυφή μνήμη στιγμιότυπο της ResourceManager που χρησιμοποιείται από αυτήν την κλάση.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelsaTor.Core.Localization.Entities.Transactors.MemberCertificate", typeof(MemberCertificate).Assembly);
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
        
        internal static string CaptionType_Singular {
            get {
                return ResourceManager.GetString("CaptionType_Singular", resourceCulture);
            }
        }
        
        internal static string CaptionType_Plural {
            get {
                return ResourceManager.GetString("CaptionType_Plural", resourceCulture);
            }
        }
        
        internal static string CaptionType_GenitiveSingular {
            get {
                return ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);
            }
        }
        
        internal static string CaptionType_GenitivePlural {
            get {
                return ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string TransactorId {
            get {
                return ResourceManager.GetString("TransactorId", resourceCulture);
            }
        }
        
        internal static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        internal static string MemberSince {
            get {
                return ResourceManager.GetString("MemberSince", resourceCulture);
            }
        }
        
        internal static string PaidUp {
            get {
                return ResourceManager.GetString("PaidUp", resourceCulture);
            }
        }
        
        internal static string Purpose {
            get {
                return ResourceManager.GetString("Purpose", resourceCulture);
            }
        }
        
        internal static string FromPortal {
            get {
                return ResourceManager.GetString("FromPortal", resourceCulture);
            }
        }
        
        internal static string RegistryId {
            get {
                return ResourceManager.GetString("RegistryId", resourceCulture);
            }
        }
        
        internal static string DocumentTitle {
            get {
                return ResourceManager.GetString("DocumentTitle", resourceCulture);
            }
        }
        
        internal static string DocumentDate {
            get {
                return ResourceManager.GetString("DocumentDate", resourceCulture);
            }
        }
        
        internal static string DocumentWho {
            get {
                return ResourceManager.GetString("DocumentWho", resourceCulture);
            }
        }
        
        internal static string DocumentActive {
            get {
                return ResourceManager.GetString("DocumentActive", resourceCulture);
            }
        }
        
        internal static string DocumentActiveUndated {
            get {
                return ResourceManager.GetString("DocumentActiveUndated", resourceCulture);
            }
        }
        
        internal static string DocumentFormer {
            get {
                return ResourceManager.GetString("DocumentFormer", resourceCulture);
            }
        }
        
        internal static string DocumentFormerUndated {
            get {
                return ResourceManager.GetString("DocumentFormerUndated", resourceCulture);
            }
        }
        
        internal static string DocumentPaidUp {
            get {
                return ResourceManager.GetString("DocumentPaidUp", resourceCulture);
            }
        }
        
        internal static string DocumentPurpose {
            get {
                return ResourceManager.GetString("DocumentPurpose", resourceCulture);
            }
        }
        
        internal static string DocumentAnyUse {
            get {
                return ResourceManager.GetString("DocumentAnyUse", resourceCulture);
            }
        }
        
        internal static string DocumentCheck {
            get {
                return ResourceManager.GetString("DocumentCheck", resourceCulture);
            }
        }
        
        internal static string DocumentCheckHow {
            get {
                return ResourceManager.GetString("DocumentCheckHow", resourceCulture);
            }
        }
        
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        internal static string RegistrySubject {
            get {
                return ResourceManager.GetString("RegistrySubject", resourceCulture);
            }
        }
        
        internal static string NotFound {
            get {
                return ResourceManager.GetString("NotFound", resourceCulture);
            }
        }
        
        internal static string Owes {
            get {
                return ResourceManager.GetString("Owes", resourceCulture);
            }
        }
        
        internal static string NotMemberToday {
            get {
                return ResourceManager.GetString("NotMemberToday", resourceCulture);
            }
        }
        
        internal static string ArticleMale {
            get {
                return ResourceManager.GetString("ArticleMale", resourceCulture);
            }
        }
        
        internal static string ArticleFemale {
            get {
                return ResourceManager.GetString("ArticleFemale", resourceCulture);
            }
        }
        
        internal static string ArticleUnknown {
            get {
                return ResourceManager.GetString("ArticleUnknown", resourceCulture);
            }
        }
        
        internal static string OnlyFromMember {
            get {
                return ResourceManager.GetString("OnlyFromMember", resourceCulture);
            }
        }
    }
}
