namespace Framework.Localization.Entities.ChangeLogs {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ChangeLog {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ChangeLog() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.ChangeLogs.ChangeLog", typeof(ChangeLog).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Αλλαγή.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ιστορικό αλλαγών.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to αλλαγής.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to αλλαγών.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ημερομηνία αλλαγής.
        /// </summary>
        internal static string DateChanged => ResourceManager.GetString("DateChanged", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Αντικείμενο.
        /// </summary>
        internal static string Object => ResourceManager.GetString("Object", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Περιγραφή αντικειμένου.
        /// </summary>
        internal static string ObjectDescription => ResourceManager.GetString("ObjectDescription", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Κωδικός αντικειμένου.
        /// </summary>
        internal static string ObjectId => ResourceManager.GetString("ObjectId", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Χρήστης.
        /// </summary>
        internal static string UserId => ResourceManager.GetString("UserId", resourceCulture);
    }
}
