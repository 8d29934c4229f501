namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class BudgetLine {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal BudgetLine() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.BudgetLine", typeof(BudgetLine).Assembly);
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

    internal static string Amount {
        get {
            return ResourceManager.GetString("Amount", resourceCulture);
        }
    }

    internal static string BudgetId {
        get {
            return ResourceManager.GetString("BudgetId", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string Side {
        get {
            return ResourceManager.GetString("Side", resourceCulture);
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
