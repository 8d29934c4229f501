namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Installment {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Installment() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.Installment", typeof(Installment).Assembly);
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

    internal static string BaseHeader {
        get {
            return ResourceManager.GetString("BaseHeader", resourceCulture);
        }
    }

    internal static string DateDue {
        get {
            return ResourceManager.GetString("DateDue", resourceCulture);
        }
    }

    internal static string Details {
        get {
            return ResourceManager.GetString("Details", resourceCulture);
        }
    }

    internal static string HasPayments {
        get {
            return ResourceManager.GetString("HasPayments", resourceCulture);
        }
    }

    internal static string LastPaymentDate {
        get {
            return ResourceManager.GetString("LastPaymentDate", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string Payments {
        get {
            return ResourceManager.GetString("Payments", resourceCulture);
        }
    }

    internal static string Remain {
        get {
            return ResourceManager.GetString("Remain", resourceCulture);
        }
    }

    internal static string Status {
        get {
            return ResourceManager.GetString("Status", resourceCulture);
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
