namespace MelsaTor.Core.Localization.Entities.Messages;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class MessageRecipient {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal MessageRecipient() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Messages.MessageRecipient", typeof(MessageRecipient).Assembly);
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

    internal static string ExternalId {
        get {
            return ResourceManager.GetString("ExternalId", resourceCulture);
        }
    }

    internal static string Recipient {
        get {
            return ResourceManager.GetString("Recipient", resourceCulture);
        }
    }

    internal static string Result {
        get {
            return ResourceManager.GetString("Result", resourceCulture);
        }
    }

    internal static string ResultJson {
        get {
            return ResourceManager.GetString("ResultJson", resourceCulture);
        }
    }

    internal static string TransactorEmail {
        get {
            return ResourceManager.GetString("TransactorEmail", resourceCulture);
        }
    }

    internal static string TransactorMobile {
        get {
            return ResourceManager.GetString("TransactorMobile", resourceCulture);
        }
    }

    internal static string TransactorName {
        get {
            return ResourceManager.GetString("TransactorName", resourceCulture);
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
