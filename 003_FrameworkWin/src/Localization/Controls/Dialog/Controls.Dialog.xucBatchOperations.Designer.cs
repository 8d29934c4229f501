namespace Framework.Win.Localization.Controls.Dialog {
    /// <summary>
    ///   Je třída pro vyhledávání místních prostředků s příslušnou kontrolou typů a tak dále.
    /// </summary>
    // Tato třída byla automaticky vytvořena třídou StronglyTypedResourceBuilder
    // pomocí programu, například ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a pak tento soubor protokolu spusťte znovu s parametrem /str
    // nebo obnovte sestavení projektu VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class xucBatchOperations {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal xucBatchOperations() {
        }
        
        /// <summary>
        ///   Vrací instanci ResourceManager uloženou v této třídě.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Framework.Win.Localization.Controls.Dialog.xucBatchOperations", typeof(xucBatchOperations).Assembly);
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
        ///   Vyhledá lokalizovaný řetězec podobný Do you want to cancel bacth procedure?.
        /// </summary>
        internal static string CancelExecutionQuestion {
            get {
                return ResourceManager.GetString("CancelExecutionQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný takových.
        /// </summary>
        internal static string CaptionType_GenitivePlural {
            get {
                return ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný takového.
        /// </summary>
        internal static string CaptionType_GenitiveSingular {
            get {
                return ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný takové.
        /// </summary>
        internal static string CaptionType_Plural {
            get {
                return ResourceManager.GetString("CaptionType_Plural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný takový.
        /// </summary>
        internal static string CaptionType_Singular {
            get {
                return ResourceManager.GetString("CaptionType_Singular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Elapsed time: .
        /// </summary>
        internal static string ExecutionTime {
            get {
                return ResourceManager.GetString("ExecutionTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Has been canceled by user!.
        /// </summary>
        internal static string UserCanceled {
            get {
                return ResourceManager.GetString("UserCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Set value form user ....
        /// </summary>
        internal static string VariableValueFromUser {
            get {
                return ResourceManager.GetString("VariableValueFromUser", resourceCulture);
            }
        }
    }
}
