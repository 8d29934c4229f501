namespace MelsaTor.Core.Localization.Entities.Messages;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Email {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Email() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Messages.Email", typeof(Email).Assembly);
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

    internal static string Body {
        get {
            return ResourceManager.GetString("Body", resourceCulture);
        }
    }

    internal static string RetrievingStatus {
        get {
            return ResourceManager.GetString("RetrievingStatus", resourceCulture);
        }
    }

    internal static string Validated {
        get {
            return ResourceManager.GetString("Validated", resourceCulture);
        }
    }

    internal static string ValidatedTotal {
        get {
            return ResourceManager.GetString("ValidatedTotal", resourceCulture);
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
