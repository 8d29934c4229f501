namespace MelsaTor.Core.Localization.Entities.Equipment;
using System.Reflection;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.CodeDom.Compiler;


[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[DebuggerNonUserCode()]
internal class Equipment {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Equipment() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Equipment.Equipment", typeof(Equipment).Assembly);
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

    internal static string CaptionType_GenitivePlural {
        get {
            return ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);
        }
    }

    internal static string CaptionType_GenitiveSingular {
        get {
            return ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);
        }
    }

    internal static string CaptionType_Plural {
        get {
            return ResourceManager.GetString("CaptionType_Plural", resourceCulture);
        }
    }

    internal static string CaptionType_Singular {
        get {
            return ResourceManager.GetString("CaptionType_Singular", resourceCulture);
        }
    }

    internal static string Model {
        get {
            return ResourceManager.GetString("Model", resourceCulture);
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

    internal static string PurchaseAmount {
        get {
            return ResourceManager.GetString("PurchaseAmount", resourceCulture);
        }
    }

    internal static string PurchaseDate {
        get {
            return ResourceManager.GetString("PurchaseDate", resourceCulture);
        }
    }

    internal static string SerialNumber {
        get {
            return ResourceManager.GetString("SerialNumber", resourceCulture);
        }
    }

    internal static string WarrantyExpiryDate {
        get {
            return ResourceManager.GetString("WarrantyExpiryDate", resourceCulture);
        }
    }

    internal static string Holder {
        get {
            return ResourceManager.GetString("Holder", resourceCulture);
        }
    }

    internal static string NextMaintenanceDate {
        get {
            return ResourceManager.GetString("NextMaintenanceDate", resourceCulture);
        }
    }

    internal static string InUse {
        get {
            return ResourceManager.GetString("InUse", resourceCulture);
        }
    }

    internal static string NotInUse {
        get {
            return ResourceManager.GetString("NotInUse", resourceCulture);
        }
    }

    internal static string MaintenanceDue {
        get {
            return ResourceManager.GetString("MaintenanceDue", resourceCulture);
        }
    }

    internal static string WarrantyEnding {
        get {
            return ResourceManager.GetString("WarrantyEnding", resourceCulture);
        }
    }
}
