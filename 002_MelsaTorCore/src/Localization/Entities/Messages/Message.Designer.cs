namespace MelsaTor.Core.Localization.Entities.Messages;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
public class Message {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Message() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Messages.Message", typeof(Message).Assembly);
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }

    public static string Cost {
        get {
            return ResourceManager.GetString("Cost", resourceCulture);
        }
    }

    public static string DateSent {
        get {
            return ResourceManager.GetString("DateSent", resourceCulture);
        }
    }

    public static string Error_LowBalance {
        get {
            return ResourceManager.GetString("Error_LowBalance", resourceCulture);
        }
    }

    public static string ExternalId {
        get {
            return ResourceManager.GetString("ExternalId", resourceCulture);
        }
    }

    public static string LeftOutEmail {
        get {
            return ResourceManager.GetString("LeftOutEmail", resourceCulture);
        }
    }

    public static string LeftOutEmailCount {
        get {
            return ResourceManager.GetString("LeftOutEmailCount", resourceCulture);
        }
    }

    public static string LeftOutSms {
        get {
            return ResourceManager.GetString("LeftOutSms", resourceCulture);
        }
    }

    public static string LeftOutSmsCount {
        get {
            return ResourceManager.GetString("LeftOutSmsCount", resourceCulture);
        }
    }

    public static string MessageCost {
        get {
            return ResourceManager.GetString("MessageCost", resourceCulture);
        }
    }

    public static string NewBalance {
        get {
            return ResourceManager.GetString("NewBalance", resourceCulture);
        }
    }

    public static string Subject {
        get {
            return ResourceManager.GetString("Subject", resourceCulture);
        }
    }

    public static string CaptionType_Singular {
        get {
            return ResourceManager.GetString("CaptionType_Singular", resourceCulture);
        }
    }

    public static string CaptionType_Plural {
        get {
            return ResourceManager.GetString("CaptionType_Plural", resourceCulture);
        }
    }

    public static string CaptionType_GenitiveSingular {
        get {
            return ResourceManager.GetString("CaptionType_GenitiveSingular", resourceCulture);
        }
    }

    public static string CaptionType_GenitivePlural {
        get {
            return ResourceManager.GetString("CaptionType_GenitivePlural", resourceCulture);
        }
    }
}
