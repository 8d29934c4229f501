namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Voucher {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Voucher() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.Voucher", typeof(Voucher).Assembly);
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

    internal static string AmountIssued {
        get {
            return ResourceManager.GetString("AmountIssued", resourceCulture);
        }
    }

    internal static string AmountIssuedExceedsLimit {
        get {
            return ResourceManager.GetString("AmountIssuedExceedsLimit", resourceCulture);
        }
    }

    internal static string AmountIssuedMustBePositive {
        get {
            return ResourceManager.GetString("AmountIssuedMustBePositive", resourceCulture);
        }
    }

    internal static string AmountUsed {
        get {
            return ResourceManager.GetString("AmountUsed", resourceCulture);
        }
    }

    internal static string AmountUsedExceedsLimit {
        get {
            return ResourceManager.GetString("AmountUsedExceedsLimit", resourceCulture);
        }
    }

    internal static string AmountUsedMustBePositive {
        get {
            return ResourceManager.GetString("AmountUsedMustBePositive", resourceCulture);
        }
    }

    internal static string ApprovalGSecretary {
        get {
            return ResourceManager.GetString("ApprovalGSecretary", resourceCulture);
        }
    }

    internal static string ApprovalGSecretaryDate {
        get {
            return ResourceManager.GetString("ApprovalGSecretaryDate", resourceCulture);
        }
    }

    internal static string ApprovalMember {
        get {
            return ResourceManager.GetString("ApprovalMember", resourceCulture);
        }
    }

    internal static string ApprovalPresident {
        get {
            return ResourceManager.GetString("ApprovalPresident", resourceCulture);
        }
    }

    internal static string ApprovalPresidentDate {
        get {
            return ResourceManager.GetString("ApprovalPresidentDate", resourceCulture);
        }
    }

    internal static string CannotDeleteInstallmentsDueToPayment {
        get {
            return ResourceManager.GetString("CannotDeleteInstallmentsDueToPayment", resourceCulture);
        }
    }

    internal static string DateIssued {
        get {
            return ResourceManager.GetString("DateIssued", resourceCulture);
        }
    }

    internal static string DateUsed {
        get {
            return ResourceManager.GetString("DateUsed", resourceCulture);
        }
    }

    internal static string DeletingInstallment {
        get {
            return ResourceManager.GetString("DeletingInstallment", resourceCulture);
        }
    }

    internal static string ExpirationDate {
        get {
            return ResourceManager.GetString("ExpirationDate", resourceCulture);
        }
    }

    internal static string InvoiceNo {
        get {
            return ResourceManager.GetString("InvoiceNo", resourceCulture);
        }
    }

    internal static string MaxAmount {
        get {
            return ResourceManager.GetString("MaxAmount", resourceCulture);
        }
    }

    internal static string MemberHasNoPayroll {
        get {
            return ResourceManager.GetString("MemberHasNoPayroll", resourceCulture);
        }
    }

    internal static string MemberRequired {
        get {
            return ResourceManager.GetString("MemberRequired", resourceCulture);
        }
    }

    internal static string PayrollAmount {
        get {
            return ResourceManager.GetString("PayrollAmount", resourceCulture);
        }
    }

    internal static string Remain {
        get {
            return ResourceManager.GetString("Remain", resourceCulture);
        }
    }

    internal static string Total {
        get {
            return ResourceManager.GetString("Total", resourceCulture);
        }
    }

    internal static string Unused {
        get {
            return ResourceManager.GetString("Unused", resourceCulture);
        }
    }

    internal static string VoucherHasInstallments {
        get {
            return ResourceManager.GetString("VoucherHasInstallments", resourceCulture);
        }
    }

    internal static string VoucherNotPrinted {
        get {
            return ResourceManager.GetString("VoucherNotPrinted", resourceCulture);
        }
    }

    internal static string VoucherPacketName {
        get {
            return ResourceManager.GetString("VoucherPacketName", resourceCulture);
        }
    }

    internal static string VoucherUsedAfterExpiration {
        get {
            return ResourceManager.GetString("VoucherUsedAfterExpiration", resourceCulture);
        }
    }

    internal static string VoucherUsedBeforeIssue {
        get {
            return ResourceManager.GetString("VoucherUsedBeforeIssue", resourceCulture);
        }
    }

    internal static string ApprovalRefused {
        get {
            return ResourceManager.GetString("ApprovalRefused", resourceCulture);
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
