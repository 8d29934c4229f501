namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class VoucherPacket {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal VoucherPacket() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket", typeof(VoucherPacket).Assembly);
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

    internal static string AmountToPay {
        get {
            return ResourceManager.GetString("AmountToPay", resourceCulture);
        }
    }

    internal static string CannotDeleteInstallmentsDueToPayment {
        get {
            return ResourceManager.GetString("CannotDeleteInstallmentsDueToPayment", resourceCulture);
        }
    }

    internal static string DateReturned {
        get {
            return ResourceManager.GetString("DateReturned", resourceCulture);
        }
    }

    internal static string DeletingInstallment {
        get {
            return ResourceManager.GetString("DeletingInstallment", resourceCulture);
        }
    }

    internal static string InstallmentAmount {
        get {
            return ResourceManager.GetString("InstallmentAmount", resourceCulture);
        }
    }

    internal static string InstallmentCount {
        get {
            return ResourceManager.GetString("InstallmentCount", resourceCulture);
        }
    }

    internal static string InstallmentCreated {
        get {
            return ResourceManager.GetString("InstallmentCreated", resourceCulture);
        }
    }

    internal static string InstallmentDefinitionNotFound {
        get {
            return ResourceManager.GetString("InstallmentDefinitionNotFound", resourceCulture);
        }
    }

    internal static string InstallmentTransactorDefinitionNotFound {
        get {
            return ResourceManager.GetString("InstallmentTransactorDefinitionNotFound", resourceCulture);
        }
    }

    internal static string PacketInstallmentCreated {
        get {
            return ResourceManager.GetString("PacketInstallmentCreated", resourceCulture);
        }
    }

    internal static string VoucherAlreadyHasInstallments {
        get {
            return ResourceManager.GetString("VoucherAlreadyHasInstallments", resourceCulture);
        }
    }

    internal static string VoucherAmountUsed {
        get {
            return ResourceManager.GetString("VoucherAmountUsed", resourceCulture);
        }
    }

    internal static string VoucherAmountUsedIsNull {
        get {
            return ResourceManager.GetString("VoucherAmountUsedIsNull", resourceCulture);
        }
    }

    internal static string VoucherCommission {
        get {
            return ResourceManager.GetString("VoucherCommission", resourceCulture);
        }
    }

    internal static string VoucherCount {
        get {
            return ResourceManager.GetString("VoucherCount", resourceCulture);
        }
    }

    internal static string VoucherPacketAlreadyHasInstallments {
        get {
            return ResourceManager.GetString("VoucherPacketAlreadyHasInstallments", resourceCulture);
        }
    }

    internal static string VoucherPacketHasNoVouchers {
        get {
            return ResourceManager.GetString("VoucherPacketHasNoVouchers", resourceCulture);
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
