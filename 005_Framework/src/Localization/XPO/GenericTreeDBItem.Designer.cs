namespace Framework.Localization.XPO {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class GenericTreeDBItem {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal GenericTreeDBItem() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get => resourceMan ??= new global::System.Resources.ResourceManager("Framework.Localization.XPO.GenericTreeDBItem", typeof(GenericTreeDBItem).Assembly);
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Τίτλος.
        /// </summary>
        internal static string Header => ResourceManager.GetString("Header", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Γονική εγγραφή.
        /// </summary>
        internal static string ParentId => ResourceManager.GetString("ParentId", resourceCulture);
    }
}
