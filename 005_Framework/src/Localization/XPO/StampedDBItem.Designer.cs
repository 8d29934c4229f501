namespace Framework.Localization.XPO {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class StampedDBItem {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal StampedDBItem() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.XPO.StampedDBItem", typeof(StampedDBItem).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Ημερομηνία δημιουργίας.
        /// </summary>
        internal static string DateCreated => ResourceManager.GetString("DateCreated", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ημερομηνία τελευταίας αλλαγής.
        /// </summary>
        internal static string DateLastModified => ResourceManager.GetString("DateLastModified", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Χρήστης δημιουργίας.
        /// </summary>
        internal static string UserCreatedId => ResourceManager.GetString("UserCreatedId", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Χρήστης τελευταίας αλλαγής.
        /// </summary>
        internal static string UserLastModifiedId => ResourceManager.GetString("UserLastModifiedId", resourceCulture);
    }
}
