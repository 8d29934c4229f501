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
    internal class MembershipPeriod {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MembershipPeriod() {
        }
        
        /// <summary>
        ///   Επιστρέφει το αποθηκευμένο στην κρυφή μνήμη στιγμιότυπο της ResourceManager που χρησιμοποιείται από αυτήν την κλάση.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelsaTor.Core.Localization.Entities.Transactors.MembershipPeriod", typeof(MembershipPeriod).Assembly);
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
        
        internal static string DateFrom {
            get {
                return ResourceManager.GetString("DateFrom", resourceCulture);
            }
        }
        
        internal static string DateTo {
            get {
                return ResourceManager.GetString("DateTo", resourceCulture);
            }
        }
        
        internal static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        internal static string TransactorId {
            get {
                return ResourceManager.GetString("TransactorId", resourceCulture);
            }
        }
    }
}
