namespace MelsaTor.Core.Localization.Entities.Transactors;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Transactor {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Transactor() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Transactors.Transactor", typeof(Transactor).Assembly);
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

    internal static string Active {
        get {
            return ResourceManager.GetString("Active", resourceCulture);
        }
    }

    internal static string CommercialName {
        get {
            return ResourceManager.GetString("CommercialName", resourceCulture);
        }
    }

    internal static string FirmActivities {
        get {
            return ResourceManager.GetString("FirmActivities", resourceCulture);
        }
    }

    internal static string FirmFlag {
        get {
            return ResourceManager.GetString("FirmFlag", resourceCulture);
        }
    }

    internal static string LegalStatus {
        get {
            return ResourceManager.GetString("LegalStatus", resourceCulture);
        }
    }

    internal static string Name {
        get {
            return ResourceManager.GetString("Name", resourceCulture);
        }
    }

    internal static string NormalVatSystem {
        get {
            return ResourceManager.GetString("NormalVatSystem", resourceCulture);
        }
    }

    internal static string PersonType {
        get {
            return ResourceManager.GetString("PersonType", resourceCulture);
        }
    }

    internal static string RegistrationDate {
        get {
            return ResourceManager.GetString("RegistrationDate", resourceCulture);
        }
    }

    internal static string StopDate {
        get {
            return ResourceManager.GetString("StopDate", resourceCulture);
        }
    }

    internal static string VoucherCommission {
        get {
            return ResourceManager.GetString("VoucherCommission", resourceCulture);
        }
    }

    internal static string VoucherInstallments {
        get {
            return ResourceManager.GetString("VoucherInstallments", resourceCulture);
        }
    }

    internal static string VoucherInstallmentsStartMonth {
        get {
            return ResourceManager.GetString("VoucherInstallmentsStartMonth", resourceCulture);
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
