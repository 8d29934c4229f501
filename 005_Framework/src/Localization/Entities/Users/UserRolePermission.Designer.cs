namespace Framework.Localization.Entities.Users {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class UserRolePermission {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal UserRolePermission() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Users.UserRolePermission", typeof(UserRolePermission).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Δικαίωμα.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Δικαιώματα.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to δικαιώματος.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to δικαιωμάτων.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Δημιουργία.
        /// </summary>
        internal static string CanCreate => ResourceManager.GetString("CanCreate", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Διαγραφή.
        /// </summary>
        internal static string CanDelete => ResourceManager.GetString("CanDelete", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Επεξεργασία.
        /// </summary>
        internal static string CanEdit => ResourceManager.GetString("CanEdit", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Προβολή.
        /// </summary>
        internal static string CanView => ResourceManager.GetString("CanView", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τύπος.
        /// </summary>
        internal static string Type => ResourceManager.GetString("Type", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Εγγραφή.
        /// </summary>
        internal static string TypeDisplayName => ResourceManager.GetString("TypeDisplayName", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα τύπου.
        /// </summary>
        internal static string TypeName => ResourceManager.GetString("TypeName", resourceCulture);
    }
}
