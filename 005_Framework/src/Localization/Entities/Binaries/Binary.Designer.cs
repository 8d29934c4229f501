namespace Framework.Localization.Entities.Binaries {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Binary {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Binary() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Binaries.Binary", typeof(Binary).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Αρχείο.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Αρχεία.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to αρχείου.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to αρχείων.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα αρχείου.
        /// </summary>
        internal static string Filename => ResourceManager.GetString("Filename", resourceCulture);
    }
}
