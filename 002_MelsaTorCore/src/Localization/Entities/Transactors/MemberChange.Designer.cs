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
    internal class MemberChange {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MemberChange() {
        }
        
        /// <summary>
        ///   Επιστρέφει το αποθηκευμένο στην κρυφή μνήμη στιγμιότυπο της ResourceManager που χρησιμοποιείται από αυτήν την κλάση.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelsaTor.Core.Localization.Entities.Transactors.MemberChange", typeof(MemberChange).Assembly);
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
        
        internal static string Changes {
            get {
                return ResourceManager.GetString("Changes", resourceCulture);
            }
        }
        
        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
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
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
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
        
        internal static string OldAddress {
            get {
                return ResourceManager.GetString("OldAddress", resourceCulture);
            }
        }
        
        internal static string OldArea {
            get {
                return ResourceManager.GetString("OldArea", resourceCulture);
            }
        }
        
        internal static string OldCity {
            get {
                return ResourceManager.GetString("OldCity", resourceCulture);
            }
        }
        
        internal static string OldEmail {
            get {
                return ResourceManager.GetString("OldEmail", resourceCulture);
            }
        }
        
        internal static string OldMobile {
            get {
                return ResourceManager.GetString("OldMobile", resourceCulture);
            }
        }
        
        internal static string OldPhone {
            get {
                return ResourceManager.GetString("OldPhone", resourceCulture);
            }
        }
        
        internal static string OldPostCode {
            get {
                return ResourceManager.GetString("OldPostCode", resourceCulture);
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
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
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
    }
}
