namespace Framework.Localization.Entities.Automations {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AutomationDBItem {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AutomationDBItem() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Automations.AutomationDBItem", typeof(AutomationDBItem).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Αυτοματισμός.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Αυτοματισμοί.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to αυτοματισμού.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to αυτοματισμών.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Δεδομένα.
        /// </summary>
        internal static string Data => ResourceManager.GetString("Data", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Περιγραφή.
        /// </summary>
        internal static string Description => ResourceManager.GetString("Description", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ενεργός.
        /// </summary>
        internal static string Enabled => ResourceManager.GetString("Enabled", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα αρχείου.
        /// </summary>
        internal static string Filename => ResourceManager.GetString("Filename", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Σειρά.
        /// </summary>
        internal static string Index => ResourceManager.GetString("Index", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα.
        /// </summary>
        internal static string Name => ResourceManager.GetString("Name", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Θέση.
        /// </summary>
        internal static string Placement => ResourceManager.GetString("Placement", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τύπος προέλευσης.
        /// </summary>
        internal static string SourceType => ResourceManager.GetString("SourceType", resourceCulture);
    }
}
