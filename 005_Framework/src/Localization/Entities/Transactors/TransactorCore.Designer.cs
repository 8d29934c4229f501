namespace Framework.Localization.Entities.Transactors {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TransactorCore {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal TransactorCore() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Transactors.TransactorCore", typeof(TransactorCore).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Συναλλασσόμενος.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Συναλλασσόμενοι.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to συναλλασσόμενου.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to συναλλασσόμενων.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        internal static string Email => ResourceManager.GetString("Email", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Σημειώσεις.
        /// </summary>
        internal static string Notes => ResourceManager.GetString("Notes", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to ΑΦΜ.
        /// </summary>
        internal static string TaxNumber => ResourceManager.GetString("TaxNumber", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to ΔΟΥ.
        /// </summary>
        internal static string TaxOffice => ResourceManager.GetString("TaxOffice", resourceCulture);
    }
}
