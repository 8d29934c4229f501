namespace Framework.Localization.Entities.Custom {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CustomDBItem {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal CustomDBItem() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.Entities.Custom.CustomDBItem", typeof(CustomDBItem).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Προσαρμοσμένος πίνακας.
        /// </summary>
        internal static string CaptionType_Singular => ResourceManager.GetString("CaptionType_Singular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Προσαρμοσμένοι πίνακες.
        /// </summary>
        internal static string CaptionType_Plural => ResourceManager.GetString("CaptionType_Plural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to προσαρμοσμένου πίνακα.
        /// </summary>
        internal static string CaptionType_GenitiveSingular => ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to προσαρμοσμένων πινάκων.
        /// </summary>
        internal static string CaptionType_GenitivePlural => ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Βασικός τύπος.
        /// </summary>
        internal static string BaseType => ResourceManager.GetString("BaseType", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα βασικού τύπου.
        /// </summary>
        internal static string BaseTypeName => ResourceManager.GetString("BaseTypeName", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Βασικός τύπος.
        /// </summary>
        internal static string BaseTypeTranslated => ResourceManager.GetString("BaseTypeTranslated", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τίτλος (γενική πληθυντικού).
        /// </summary>
        internal static string CaptionGenitivePlural => ResourceManager.GetString("CaptionGenitivePlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τίτλος (γενική ενικού).
        /// </summary>
        internal static string CaptionGenitiveSingle => ResourceManager.GetString("CaptionGenitiveSingle", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τίτλος (πληθυντικός).
        /// </summary>
        internal static string CaptionPlural => ResourceManager.GetString("CaptionPlural", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Τίτλος (ενικός).
        /// </summary>
        internal static string CaptionSingle => ResourceManager.GetString("CaptionSingle", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Προσαρμοσμένα πεδία.
        /// </summary>
        internal static string CustomColumns => ResourceManager.GetString("CustomColumns", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Το πεδίο «{0}» δεν έχει τύπο εγγραφής..
        /// </summary>
        internal static string ErrorDBItemTypeMissing => ResourceManager.GetString("ErrorDBItemTypeMissing", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Το όνομα πεδίου «{0}» υπάρχει περισσότερες από μία φορές..
        /// </summary>
        internal static string ErrorNameDuplicate => ResourceManager.GetString("ErrorNameDuplicate", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Το όνομα πεδίου «{0}» δεν είναι έγκυρο..
        /// </summary>
        internal static string ErrorNameInvalid => ResourceManager.GetString("ErrorNameInvalid", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Υπάρχει πεδίο χωρίς όνομα..
        /// </summary>
        internal static string ErrorNameMissing => ResourceManager.GetString("ErrorNameMissing", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Το όνομα πεδίου «{0}» υπάρχει ήδη στον πίνακα «{1}»..
        /// </summary>
        internal static string ErrorNameTaken => ResourceManager.GetString("ErrorNameTaken", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Διάταξη φόρμας.
        /// </summary>
        internal static string FormLayoutXml => ResourceManager.GetString("FormLayoutXml", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Οι αλλαγές θα εφαρμοστούν μετά την επανεκκίνηση της εφαρμογής..
        /// </summary>
        internal static string RestartToApply => ResourceManager.GetString("RestartToApply", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Όνομα πίνακα.
        /// </summary>
        internal static string TableName => ResourceManager.GetString("TableName", resourceCulture);
    }
}
