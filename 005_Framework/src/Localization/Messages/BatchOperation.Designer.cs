namespace Framework.Localization.Messages {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class BatchOperation {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal BatchOperation() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Messages.BatchOperation", typeof(BatchOperation).Assembly);
        }

        public static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Να διακοπεί η εκτέλεση και να κλείσει το παράθυρο;.
        /// </summary>
        public static string ClosingCaption => ResourceManager.GetString("ClosingCaption", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Χρόνος εκτέλεσης.
        /// </summary>
        public static string TimeElapsed => ResourceManager.GetString("TimeElapsed", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Η εκτέλεση ακυρώθηκε από τον χρήστη..
        /// </summary>
        public static string UserCancel => ResourceManager.GetString("UserCancel", resourceCulture);
    }
}
