namespace Framework.Localization.Entities.Users {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class UserRole {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal UserRole() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Users.UserRole", typeof(UserRole).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Ρόλος χρήστη.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ρόλοι χρηστών.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to ρόλου χρήστη.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to ρόλων χρηστών.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ενεργός.
        /// </summary>
        internal static string Enabled => ResourceManager.GetString("Enabled", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα.
        /// </summary>
        internal static string Name => ResourceManager.GetString("Name", resourceCulture);
    }
}
