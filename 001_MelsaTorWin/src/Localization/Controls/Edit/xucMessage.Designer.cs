namespace MelsaTor.Win.Localization.Controls.Edit {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class xucMessage {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal xucMessage() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelsaTor.Win.Localization.Controls.Edit.xucMessage", typeof(xucMessage).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string EmailParametersNotDefined {
            get {
                return ResourceManager.GetString("EmailParametersNotDefined", resourceCulture);
            }
        }
        
        internal static string MessageSend {
            get {
                return ResourceManager.GetString("MessageSend", resourceCulture);
            }
        }
        
        internal static string RefreshStatuses {
            get {
                return ResourceManager.GetString("RefreshStatuses", resourceCulture);
            }
        }
        
        internal static string Resend {
            get {
                return ResourceManager.GetString("Resend", resourceCulture);
            }
        }
        
        internal static string ResendQuestion {
            get {
                return ResourceManager.GetString("ResendQuestion", resourceCulture);
            }
        }
        
        internal static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        internal static string SMSParametersNotDefined {
            get {
                return ResourceManager.GetString("SMSParametersNotDefined", resourceCulture);
            }
        }
        
        internal static string EmptySms {
            get {
                return ResourceManager.GetString("EmptySms", resourceCulture);
            }
        }
        
        internal static string EmptyEmailSubject {
            get {
                return ResourceManager.GetString("EmptyEmailSubject", resourceCulture);
            }
        }
        
        internal static string EmptyEmailBody {
            get {
                return ResourceManager.GetString("EmptyEmailBody", resourceCulture);
            }
        }
        
        internal static string AddRecipient {
            get {
                return ResourceManager.GetString("AddRecipient", resourceCulture);
            }
        }
        
        internal static string RemoveRecipient {
            get {
                return ResourceManager.GetString("RemoveRecipient", resourceCulture);
            }
        }
        
        internal static string RecipientNoMobile {
            get {
                return ResourceManager.GetString("RecipientNoMobile", resourceCulture);
            }
        }
        
        internal static string RecipientNoEmail {
            get {
                return ResourceManager.GetString("RecipientNoEmail", resourceCulture);
            }
        }
        
        internal static string RecipientListed {
            get {
                return ResourceManager.GetString("RecipientListed", resourceCulture);
            }
        }
        
        internal static string NoRecipients {
            get {
                return ResourceManager.GetString("NoRecipients", resourceCulture);
            }
        }
        
        internal static string RecipientRefusesSms {
            get {
                return ResourceManager.GetString("RecipientRefusesSms", resourceCulture);
            }
        }
        
        internal static string RecipientRefusesEmail {
            get {
                return ResourceManager.GetString("RecipientRefusesEmail", resourceCulture);
            }
        }
    }
}
