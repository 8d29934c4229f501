namespace Framework.Localization.Entities.Customers {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CustomerOrder {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal CustomerOrder() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Customers.CustomerOrder", typeof(CustomerOrder).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Παραγγελία.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Παραγγελίες.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to παραγγελίας.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to παραγγελιών.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ποσό.
        /// </summary>
        internal static string Amount => ResourceManager.GetString("Amount", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Ημερομηνία.
        /// </summary>
        internal static string Date => ResourceManager.GetString("Date", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Στοιχεία παραγγελίας.
        /// </summary>
        internal static string OrderJson => ResourceManager.GetString("OrderJson", resourceCulture);
    }
}
