namespace MelsaTor.Core.Localization.Entities.Registries;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Registry {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Registry() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Registries.Registry", typeof(Registry).Assembly);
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

    internal static string Date {
        get {
            return ResourceManager.GetString("Date", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string Overdue {
        get {
            return ResourceManager.GetString("Overdue", resourceCulture);
        }
    }

    internal static string Pending {
        get {
            return ResourceManager.GetString("Pending", resourceCulture);
        }
    }

    internal static string ProcessDateDue {
        get {
            return ResourceManager.GetString("ProcessDateDue", resourceCulture);
        }
    }

    internal static string RecipientTransactorId {
        get {
            return ResourceManager.GetString("RecipientTransactorId", resourceCulture);
        }
    }

    internal static string RelatedRegistry {
        get {
            return ResourceManager.GetString("RelatedRegistry", resourceCulture);
        }
    }

    internal static string ReplySubject {
        get {
            return ResourceManager.GetString("ReplySubject", resourceCulture);
        }
    }

    internal static string RequestId {
        get {
            return ResourceManager.GetString("RequestId", resourceCulture);
        }
    }

    internal static string SenderDate {
        get {
            return ResourceManager.GetString("SenderDate", resourceCulture);
        }
    }

    internal static string SenderRegCode {
        get {
            return ResourceManager.GetString("SenderRegCode", resourceCulture);
        }
    }

    internal static string SenderTransactorId {
        get {
            return ResourceManager.GetString("SenderTransactorId", resourceCulture);
        }
    }

    internal static string Subject {
        get {
            return ResourceManager.GetString("Subject", resourceCulture);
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
