namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
public class Voucher {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Voucher() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.Voucher", typeof(Voucher).Assembly);
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }

    public static string AmountIssued {
        get {
            return ResourceManager.GetString("AmountIssued", resourceCulture);
        }
    }

    public static string AmountIssuedExceedsLimit {
        get {
            return ResourceManager.GetString("AmountIssuedExceedsLimit", resourceCulture);
        }
    }

    public static string AmountIssuedMustBePositive {
        get {
            return ResourceManager.GetString("AmountIssuedMustBePositive", resourceCulture);
        }
    }

    public static string AmountUsed {
        get {
            return ResourceManager.GetString("AmountUsed", resourceCulture);
        }
    }

    public static string AmountUsedExceedsLimit {
        get {
            return ResourceManager.GetString("AmountUsedExceedsLimit", resourceCulture);
        }
    }

    public static string AmountUsedMustBePositive {
        get {
            return ResourceManager.GetString("AmountUsedMustBePositive", resourceCulture);
        }
    }

    public static string ApprovalGSecretary {
        get {
            return ResourceManager.GetString("ApprovalGSecretary", resourceCulture);
        }
    }

    public static string ApprovalGSecretaryDate {
        get {
            return ResourceManager.GetString("ApprovalGSecretaryDate", resourceCulture);
        }
    }

    public static string ApprovalMember {
        get {
            return ResourceManager.GetString("ApprovalMember", resourceCulture);
        }
    }

    public static string ApprovalPresident {
        get {
            return ResourceManager.GetString("ApprovalPresident", resourceCulture);
        }
    }

    public static string ApprovalPresidentDate {
        get {
            return ResourceManager.GetString("ApprovalPresidentDate", resourceCulture);
        }
    }

    public static string CannotDeleteInstallmentsDueToPayment {
        get {
            return ResourceManager.GetString("CannotDeleteInstallmentsDueToPayment", resourceCulture);
        }
    }

    public static string DateIssued {
        get {
            return ResourceManager.GetString("DateIssued", resourceCulture);
        }
    }

    public static string DateUsed {
        get {
            return ResourceManager.GetString("DateUsed", resourceCulture);
        }
    }

    public static string DeletingInstallment {
        get {
            return ResourceManager.GetString("DeletingInstallment", resourceCulture);
        }
    }

    public static string ExpirationDate {
        get {
            return ResourceManager.GetString("ExpirationDate", resourceCulture);
        }
    }

    public static string InvoiceNo {
        get {
            return ResourceManager.GetString("InvoiceNo", resourceCulture);
        }
    }

    public static string MaxAmount {
        get {
            return ResourceManager.GetString("MaxAmount", resourceCulture);
        }
    }

    public static string MemberHasNoPayroll {
        get {
            return ResourceManager.GetString("MemberHasNoPayroll", resourceCulture);
        }
    }

    public static string MemberRequired {
        get {
            return ResourceManager.GetString("MemberRequired", resourceCulture);
        }
    }

    public static string PayrollAmount {
        get {
            return ResourceManager.GetString("PayrollAmount", resourceCulture);
        }
    }

    public static string Remain {
        get {
            return ResourceManager.GetString("Remain", resourceCulture);
        }
    }

    public static string Total {
        get {
            return ResourceManager.GetString("Total", resourceCulture);
        }
    }

    public static string Unused {
        get {
            return ResourceManager.GetString("Unused", resourceCulture);
        }
    }

    public static string VoucherHasInstallments {
        get {
            return ResourceManager.GetString("VoucherHasInstallments", resourceCulture);
        }
    }

    public static string VoucherNotPrinted {
        get {
            return ResourceManager.GetString("VoucherNotPrinted", resourceCulture);
        }
    }

    public static string VoucherPacketName {
        get {
            return ResourceManager.GetString("VoucherPacketName", resourceCulture);
        }
    }

    public static string VoucherUsedAfterExpiration {
        get {
            return ResourceManager.GetString("VoucherUsedAfterExpiration", resourceCulture);
        }
    }

    public static string VoucherUsedBeforeIssue {
        get {
            return ResourceManager.GetString("VoucherUsedBeforeIssue", resourceCulture);
        }
    }

    public static string ApprovalRefused {
        get {
            return ResourceManager.GetString("ApprovalRefused", resourceCulture);
        }
    }

    public static string CaptionType_Singular {
        get {
            return ResourceManager.GetString("CaptionType_Singular", resourceCulture);
        }
    }

    public static string CaptionType_Plural {
        get {
            return ResourceManager.GetString("CaptionType_Plural", resourceCulture);
        }
    }

    public static string CaptionType_GenitiveSingular {
        get {
            return ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);
        }
    }

    public static string CaptionType_GenitivePlural {
        get {
            return ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);
        }
    }
}
