namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class InstallmentTransaction {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal InstallmentTransaction() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.InstallmentTransaction", typeof(InstallmentTransaction).Assembly);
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

    internal static string AllocatedAmount {
        get {
            return ResourceManager.GetString("AllocatedAmount", resourceCulture);
        }
    }

    internal static string InstallmentAmount {
        get {
            return ResourceManager.GetString("InstallmentAmount", resourceCulture);
        }
    }

    internal static string InstallmentDate {
        get {
            return ResourceManager.GetString("InstallmentDate", resourceCulture);
        }
    }

    internal static string InstallmentName {
        get {
            return ResourceManager.GetString("InstallmentName", resourceCulture);
        }
    }

    internal static string InstallmentTransactor {
        get {
            return ResourceManager.GetString("InstallmentTransactor", resourceCulture);
        }
    }

    internal static string TransactionAmount {
        get {
            return ResourceManager.GetString("TransactionAmount", resourceCulture);
        }
    }

    internal static string TransactionDate {
        get {
            return ResourceManager.GetString("TransactionDate", resourceCulture);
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
