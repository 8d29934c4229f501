namespace Framework.Localization.Entities.ChangeLogs {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ChangeLogDefinition {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ChangeLogDefinition() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.ChangeLogs.ChangeLogDefinition", typeof(ChangeLogDefinition).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Ορισμός καταγραφής αλλαγών.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ορισμοί καταγραφής αλλαγών.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to ορισμού καταγραφής αλλαγών.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to ορισμών καταγραφής αλλαγών.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ενεργός.
        /// </summary>
        internal static string Enabled => ResourceManager.GetString("Enabled", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Νέα τιμή.
        /// </summary>
        internal static string NewValue => ResourceManager.GetString("NewValue", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Περιγραφή αντικειμένου.
        /// </summary>
        internal static string ObjectDescription => ResourceManager.GetString("ObjectDescription", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Αντικείμενο.
        /// </summary>
        internal static string ObjectName => ResourceManager.GetString("ObjectName", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Παλιά τιμή.
        /// </summary>
        internal static string OldValue => ResourceManager.GetString("OldValue", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Περιγραφή πεδίου.
        /// </summary>
        internal static string PropertyDescription => ResourceManager.GetString("PropertyDescription", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Πεδίο.
        /// </summary>
        internal static string PropertyName => ResourceManager.GetString("PropertyName", resourceCulture);
    }
}
