namespace MelsaTor.Core.Localization.Entities.Customers;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class MemberVoucherInstallmentDefinition {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal MemberVoucherInstallmentDefinition() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Customers.MemberVoucherInstallmentDefinition", typeof(MemberVoucherInstallmentDefinition).Assembly);
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }

    internal static string Installments {
        get {
            return ResourceManager.GetString("Installments", resourceCulture);
        }
    }

    internal static string MaxAmount {
        get {
            return ResourceManager.GetString("MaxAmount", resourceCulture);
        }
    }

    internal static string MinAmount {
        get {
            return ResourceManager.GetString("MinAmount", resourceCulture);
        }
    }

    internal static string StartMonth {
        get {
            return ResourceManager.GetString("StartMonth", resourceCulture);
        }
    }

    internal static string CaptionType_Singular {
        get {
            return ResourceManager.GetString("CaptionType_Singular", resourceCulture);
        }
    }

    internal static string CaptionType_Plural {
        get {
            return ResourceManager.GetString("CaptionType_Plural", resourceCulture);
        }
    }

    internal static string CaptionType_GenitiveSingular {
        get {
            return ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);
        }
    }

    internal static string CaptionType_GenitivePlural {
        get {
            return ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);
        }
    }
}
