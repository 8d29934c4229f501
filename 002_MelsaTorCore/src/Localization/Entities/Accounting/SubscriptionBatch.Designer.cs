namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class SubscriptionBatch {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal SubscriptionBatch() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.SubscriptionBatch", typeof(SubscriptionBatch).Assembly);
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

    internal static string DateDue {
        get {
            return ResourceManager.GetString("DateDue", resourceCulture);
        }
    }

    internal static string MemberInstallmentCreate {
        get {
            return ResourceManager.GetString("MemberInstallmentCreate", resourceCulture);
        }
    }

    internal static string MemberInstallmentDelete {
        get {
            return ResourceManager.GetString("MemberInstallmentDelete", resourceCulture);
        }
    }

    internal static string MemberInstallmentEdit {
        get {
            return ResourceManager.GetString("MemberInstallmentEdit", resourceCulture);
        }
    }

    internal static string MemberInstallmentHasPayments {
        get {
            return ResourceManager.GetString("MemberInstallmentHasPayments", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string Status {
        get {
            return ResourceManager.GetString("Status", resourceCulture);
        }
    }

    internal static string SubscriptionsCount {
        get {
            return ResourceManager.GetString("SubscriptionsCount", resourceCulture);
        }
    }

    internal static string SubscriptionsPaid {
        get {
            return ResourceManager.GetString("SubscriptionsPaid", resourceCulture);
        }
    }

    internal static string SubscriptionsRemain {
        get {
            return ResourceManager.GetString("SubscriptionsRemain", resourceCulture);
        }
    }

    internal static string SubscriptionsSum {
        get {
            return ResourceManager.GetString("SubscriptionsSum", resourceCulture);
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
