namespace Framework.Localization.Entities.Custom {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CustomDBItemColumn {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal CustomDBItemColumn() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Custom.CustomDBItemColumn", typeof(CustomDBItemColumn).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Επιτρέπεται κενό.
        /// </summary>
        internal static string AllowNulls => ResourceManager.GetString("AllowNulls", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Κριτήρια.
        /// </summary>
        internal static string Criteria => ResourceManager.GetString("Criteria", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τύπος εγγραφής.
        /// </summary>
        internal static string DBItemType => ResourceManager.GetString("DBItemType", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τύπος εγγραφής.
        /// </summary>
        internal static string DBItemTypeTranslated => ResourceManager.GetString("DBItemTypeTranslated", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Προεπιλεγμένη τιμή.
        /// </summary>
        internal static string DefaultValue => ResourceManager.GetString("DefaultValue", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τίτλος.
        /// </summary>
        internal static string DisplayText => ResourceManager.GetString("DisplayText", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα.
        /// </summary>
        internal static string Name => ResourceManager.GetString("Name", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Κριτήρια εμφάνισης.
        /// </summary>
        internal static string VisibilityCriteria => ResourceManager.GetString("VisibilityCriteria", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Σειρά εμφάνισης.
        /// </summary>
        internal static string VisibilityIndex => ResourceManager.GetString("VisibilityIndex", resourceCulture);
    }
}
