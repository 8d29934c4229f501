namespace MelsaTor.Core.Localization.Entities.Lawsuits;
using System.Reflection;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.CodeDom.Compiler;


[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[DebuggerNonUserCode()]
internal class Lawsuit {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Lawsuit() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Lawsuits.Lawsuit", typeof(Lawsuit).Assembly);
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

    internal static string ApplicationCount {
        get {
            return ResourceManager.GetString("ApplicationCount", resourceCulture);
        }
    }

    internal static string Applications {
        get {
            return ResourceManager.GetString("Applications", resourceCulture);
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

    internal static string FilingDate {
        get {
            return ResourceManager.GetString("FilingDate", resourceCulture);
        }
    }

    internal static string FilingNumber {
        get {
            return ResourceManager.GetString("FilingNumber", resourceCulture);
        }
    }

    internal static string HearingDate {
        get {
            return ResourceManager.GetString("HearingDate", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string WebCode {
        get {
            return ResourceManager.GetString("WebCode", resourceCulture);
        }
    }

    internal static string UpcomingHearings {
        get {
            return ResourceManager.GetString("UpcomingHearings", resourceCulture);
        }
    }
}
