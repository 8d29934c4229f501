namespace Framework.Localization.Entities.Customers {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Customer {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Customer() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Customers.Customer", typeof(Customer).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Σύλλογος.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Σύλλογοι.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to συλλόγου.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to συλλόγων.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Κωδικός ΑΑΔΕ.
        /// </summary>
        internal static string AADEPassword => ResourceManager.GetString("AADEPassword", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα χρήστη ΑΑΔΕ.
        /// </summary>
        internal static string AADEUsername => ResourceManager.GetString("AADEUsername", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Υπόλοιπο.
        /// </summary>
        internal static string Balance => ResourceManager.GetString("Balance", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Κλειδί υπηρεσίας email.
        /// </summary>
        internal static string EmailApiKey => ResourceManager.GetString("EmailApiKey", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Μυστικό υπηρεσίας email.
        /// </summary>
        internal static string EmailApiSecret => ResourceManager.GetString("EmailApiSecret", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Διεύθυνση αποστολέα email.
        /// </summary>
        internal static string EmailFrom => ResourceManager.GetString("EmailFrom", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα αποστολέα email.
        /// </summary>
        internal static string EmailName => ResourceManager.GetString("EmailName", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Κείμενο συγκατάθεσης εγγραφής.
        /// </summary>
        internal static string JoinConsent => ResourceManager.GetString("JoinConsent", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Πύλη μελών.
        /// </summary>
        internal static string MemberPortal => ResourceManager.GetString("MemberPortal", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Επωνυμία.
        /// </summary>
        internal static string Name => ResourceManager.GetString("Name", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Αιτήσεις εγγραφής από την πύλη.
        /// </summary>
        internal static string PortalJoin => ResourceManager.GetString("PortalJoin", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Αιτήματα επιταγών από την πύλη.
        /// </summary>
        internal static string PortalVoucherRequests => ResourceManager.GetString("PortalVoucherRequests", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Πρόεδρος.
        /// </summary>
        internal static string PresidentId => ResourceManager.GetString("PresidentId", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Κλειδί υπηρεσίας SMS.
        /// </summary>
        internal static string SMSApiKey => ResourceManager.GetString("SMSApiKey", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα αποστολέα SMS.
        /// </summary>
        internal static string SMSName => ResourceManager.GetString("SMSName", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Πρόθεμα SMS.
        /// </summary>
        internal static string SMSPrefix => ResourceManager.GetString("SMSPrefix", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Γενικός γραμματέας.
        /// </summary>
        internal static string SecretaryGeneralId => ResourceManager.GetString("SecretaryGeneralId", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Μήνες ισχύος επιταγής.
        /// </summary>
        internal static string VoucherExpireMonth => ResourceManager.GetString("VoucherExpireMonth", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Μέγιστο ποσό επιταγής.
        /// </summary>
        internal static string VoucherMaxAmount => ResourceManager.GetString("VoucherMaxAmount", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Μήνας έναρξης δόσεων μέλους.
        /// </summary>
        internal static string VoucherMemberInstallmentStartMonth => ResourceManager.GetString("VoucherMemberInstallmentStartMonth", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ποσοστό υπέρβασης επιταγής.
        /// </summary>
        internal static string VoucherOverspendPercent => ResourceManager.GetString("VoucherOverspendPercent", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Πολλαπλασιαστής μισθοδοσίας επιταγής.
        /// </summary>
        internal static string VoucherPayrollMultiplier => ResourceManager.GetString("VoucherPayrollMultiplier", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ημέρες χάριτος επιστροφής επιταγών.
        /// </summary>
        internal static string VoucherReturnGraceDays => ResourceManager.GetString("VoucherReturnGraceDays", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Μήνας έναρξης δόσεων συναλλασσόμενου.
        /// </summary>
        internal static string VoucherTransactorInstallmentStartMonth => ResourceManager.GetString("VoucherTransactorInstallmentStartMonth", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ιστοσελίδα.
        /// </summary>
        internal static string Website => ResourceManager.GetString("Website", resourceCulture);
    }
}
