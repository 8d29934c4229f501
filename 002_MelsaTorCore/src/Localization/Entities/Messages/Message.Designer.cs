namespace MelsaTor.Core.Localization.Entities.Messages;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Message {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Message() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Messages.Message", typeof(Message).Assembly);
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

    internal static string Cost {
        get {
            return ResourceManager.GetString("Cost", resourceCulture);
        }
    }

    internal static string DateSent {
        get {
            return ResourceManager.GetString("DateSent", resourceCulture);
        }
    }

    internal static string Error_LowBalance {
        get {
            return ResourceManager.GetString("Error_LowBalance", resourceCulture);
        }
    }

    internal static string ExternalId {
        get {
            return ResourceManager.GetString("ExternalId", resourceCulture);
        }
    }

    internal static string LeftOutEmail {
        get {
            return ResourceManager.GetString("LeftOutEmail", resourceCulture);
        }
    }

    internal static string LeftOutEmailCount {
        get {
            return ResourceManager.GetString("LeftOutEmailCount", resourceCulture);
        }
    }

    internal static string LeftOutSms {
        get {
            return ResourceManager.GetString("LeftOutSms", resourceCulture);
        }
    }

    internal static string LeftOutSmsCount {
        get {
            return ResourceManager.GetString("LeftOutSmsCount", resourceCulture);
        }
    }

    internal static string MessageCost {
        get {
            return ResourceManager.GetString("MessageCost", resourceCulture);
        }
    }

    internal static string NewBalance {
        get {
            return ResourceManager.GetString("NewBalance", resourceCulture);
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
