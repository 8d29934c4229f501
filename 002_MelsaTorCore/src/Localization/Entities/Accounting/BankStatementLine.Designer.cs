namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class BankStatementLine {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal BankStatementLine() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine", typeof(BankStatementLine).Assembly);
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

    internal static string Amount {
        get {
            return ResourceManager.GetString("Amount", resourceCulture);
        }
    }

    internal static string BankId {
        get {
            return ResourceManager.GetString("BankId", resourceCulture);
        }
    }

    internal static string BeforeAccount {
        get {
            return ResourceManager.GetString("BeforeAccount", resourceCulture);
        }
    }

    internal static string BeforeMember {
        get {
            return ResourceManager.GetString("BeforeMember", resourceCulture);
        }
    }

    internal static string BeforeSkipped {
        get {
            return ResourceManager.GetString("BeforeSkipped", resourceCulture);
        }
    }

    internal static string Date {
        get {
            return ResourceManager.GetString("Date", resourceCulture);
        }
    }

    internal static string Description {
        get {
            return ResourceManager.GetString("Description", resourceCulture);
        }
    }

    internal static string Fingerprint {
        get {
            return ResourceManager.GetString("Fingerprint", resourceCulture);
        }
    }

    internal static string NoBank {
        get {
            return ResourceManager.GetString("NoBank", resourceCulture);
        }
    }

    internal static string Payer {
        get {
            return ResourceManager.GetString("Payer", resourceCulture);
        }
    }

    internal static string ProblemNoAccount {
        get {
            return ResourceManager.GetString("ProblemNoAccount", resourceCulture);
        }
    }

    internal static string ProblemNoMember {
        get {
            return ResourceManager.GetString("ProblemNoMember", resourceCulture);
        }
    }

    internal static string ReasonDoubtful {
        get {
            return ResourceManager.GetString("ReasonDoubtful", resourceCulture);
        }
    }

    internal static string Reference {
        get {
            return ResourceManager.GetString("Reference", resourceCulture);
        }
    }

    internal static string Status {
        get {
            return ResourceManager.GetString("Status", resourceCulture);
        }
    }

    internal static string TransactionId {
        get {
            return ResourceManager.GetString("TransactionId", resourceCulture);
        }
    }

    internal static string TransactorId {
        get {
            return ResourceManager.GetString("TransactorId", resourceCulture);
        }
    }

    internal static string XlsNotSupported {
        get {
            return ResourceManager.GetString("XlsNotSupported", resourceCulture);
        }
    }

    internal static string Unrecognised {
        get {
            return ResourceManager.GetString("Unrecognised", resourceCulture);
        }
    }

    internal static string ReasonRegCode {
        get {
            return ResourceManager.GetString("ReasonRegCode", resourceCulture);
        }
    }

    internal static string ReasonTaxNumber {
        get {
            return ResourceManager.GetString("ReasonTaxNumber", resourceCulture);
        }
    }

    internal static string ReasonAccount {
        get {
            return ResourceManager.GetString("ReasonAccount", resourceCulture);
        }
    }

    internal static string ReasonName {
        get {
            return ResourceManager.GetString("ReasonName", resourceCulture);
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
