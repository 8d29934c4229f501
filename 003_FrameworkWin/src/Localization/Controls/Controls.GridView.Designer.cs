namespace Framework.Win.Localization.Controls {
    /// <summary>
    ///   Je třída pro vyhledávání místních prostředků s příslušnou kontrolou typů a tak dále.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class GridView {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GridView() {
        }
        
        /// <summary>
        ///   Vrací instanci ResourceManager uloženou v této třídě.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Framework.Win.Localization.Controls.GridView", typeof(GridView).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledání prostředků, která používají tuto třídu silných typů.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Add in filter.
        /// </summary>
        internal static string AddAsFilter {
            get {
                return ResourceManager.GetString("AddAsFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Auto column width.
        /// </summary>
        internal static string AutoColumnWidth {
            get {
                return ResourceManager.GetString("AutoColumnWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Column chooser.
        /// </summary>
        internal static string ColumnChooser {
            get {
                return ResourceManager.GetString("ColumnChooser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Enable appearance even row.
        /// </summary>
        internal static string EnableAppearanceEvenRow {
            get {
                return ResourceManager.GetString("EnableAppearanceEvenRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Enable appearance odd row.
        /// </summary>
        internal static string EnableAppearanceOddRow {
            get {
                return ResourceManager.GetString("EnableAppearanceOddRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Remove from filter.
        /// </summary>
        internal static string RemoveFromFilter {
            get {
                return ResourceManager.GetString("RemoveFromFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Show auto filter row.
        /// </summary>
        internal static string ShowAutoFilterRow {
            get {
                return ResourceManager.GetString("ShowAutoFilterRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Show duplicates.
        /// </summary>
        internal static string ShowDuplicates {
            get {
                return ResourceManager.GetString("ShowDuplicates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Show find panel.
        /// </summary>
        internal static string ShowFindPanel {
            get {
                return ResourceManager.GetString("ShowFindPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Show footer.
        /// </summary>
        internal static string ShowFooter {
            get {
                return ResourceManager.GetString("ShowFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Show group by box.
        /// </summary>
        internal static string ShowGroupPanel {
            get {
                return ResourceManager.GetString("ShowGroupPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Show horizontal lines.
        /// </summary>
        internal static string ShowHorizontalLines {
            get {
                return ResourceManager.GetString("ShowHorizontalLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Show indicator.
        /// </summary>
        internal static string ShowIndicator {
            get {
                return ResourceManager.GetString("ShowIndicator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Show vertical lines.
        /// </summary>
        internal static string ShowVerticalLines {
            get {
                return ResourceManager.GetString("ShowVerticalLines", resourceCulture);
            }
        }
    }
}
