namespace MelsaTor.Core.Localization.Entities.Benefits;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class BenefitKind {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal BenefitKind() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Benefits.BenefitKind", typeof(BenefitKind).Assembly);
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

    internal static string AccountingCategoryId {
        get {
            return ResourceManager.GetString("AccountingCategoryId", resourceCulture);
        }
    }

    internal static string Active {
        get {
            return ResourceManager.GetString("Active", resourceCulture);
        }
    }

    internal static string Amount {
        get {
            return ResourceManager.GetString("Amount", resourceCulture);
        }
    }

    internal static string ApprovedThisYear {
        get {
            return ResourceManager.GetString("ApprovedThisYear", resourceCulture);
        }
    }

    internal static string Bands {
        get {
            return ResourceManager.GetString("Bands", resourceCulture);
        }
    }

    internal static string BudgetThisYear {
        get {
            return ResourceManager.GetString("BudgetThisYear", resourceCulture);
        }
    }

    internal static string Budgets {
        get {
            return ResourceManager.GetString("Budgets", resourceCulture);
        }
    }

    internal static string Documents {
        get {
            return ResourceManager.GetString("Documents", resourceCulture);
        }
    }

    internal static string DuesPaid {
        get {
            return ResourceManager.GetString("DuesPaid", resourceCulture);
        }
    }

    internal static string ForChild {
        get {
            return ResourceManager.GetString("ForChild", resourceCulture);
        }
    }

    internal static string GraceMonths {
        get {
            return ResourceManager.GetString("GraceMonths", resourceCulture);
        }
    }

    internal static string InKind {
        get {
            return ResourceManager.GetString("InKind", resourceCulture);
        }
    }

    internal static string Inactive {
        get {
            return ResourceManager.GetString("Inactive", resourceCulture);
        }
    }

    internal static string LeftThisYear {
        get {
            return ResourceManager.GetString("LeftThisYear", resourceCulture);
        }
    }

    internal static string Limit {
        get {
            return ResourceManager.GetString("Limit", resourceCulture);
        }
    }

    internal static string MinimumMonths {
        get {
            return ResourceManager.GetString("MinimumMonths", resourceCulture);
        }
    }

    internal static string Name {
        get {
            return ResourceManager.GetString("Name", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string PendingThisYear {
        get {
            return ResourceManager.GetString("PendingThisYear", resourceCulture);
        }
    }

    internal static string PortalApply {
        get {
            return ResourceManager.GetString("PortalApply", resourceCulture);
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
