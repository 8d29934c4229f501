namespace Framework.Localization.Entities.AppLogs {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AppLog {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AppLog() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.AppLogs.AppLog", typeof(AppLog).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Καταγραφή εφαρμογής.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Καταγραφές εφαρμογής.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to καταγραφής εφαρμογής.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to καταγραφών εφαρμογής.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ημερομηνία.
        /// </summary>
        internal static string Date => ResourceManager.GetString("Date", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τύπος.
        /// </summary>
        internal static string LogType => ResourceManager.GetString("LogType", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Μήνυμα.
        /// </summary>
        internal static string Message => ResourceManager.GetString("Message", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Προέλευση.
        /// </summary>
        internal static string Source => ResourceManager.GetString("Source", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ίχνος κλήσεων.
        /// </summary>
        internal static string StackTrace => ResourceManager.GetString("StackTrace", resourceCulture);
    }
}
