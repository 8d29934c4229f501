namespace MelsaTor.Core.Localization.Entities.Benefits;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class BenefitBudget {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal BenefitBudget() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Benefits.BenefitBudget", typeof(BenefitBudget).Assembly);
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

    internal static string BenefitKindId {
        get {
            return ResourceManager.GetString("BenefitKindId", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string Year {
        get {
            return ResourceManager.GetString("Year", resourceCulture);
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
