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
internal class LawsuitApplication {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal LawsuitApplication() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Lawsuits.LawsuitApplication", typeof(LawsuitApplication).Assembly);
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

    internal static string ApplicationNumber {
        get {
            return ResourceManager.GetString("ApplicationNumber", resourceCulture);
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

    internal static string Date {
        get {
            return ResourceManager.GetString("Date", resourceCulture);
        }
    }

    internal static string HearingDate {
        get {
            return ResourceManager.GetString("HearingDate", resourceCulture);
        }
    }

    internal static string LawsuitId {
        get {
            return ResourceManager.GetString("LawsuitId", resourceCulture);
        }
    }

    internal static string LawyerDate {
        get {
            return ResourceManager.GetString("LawyerDate", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string Position {
        get {
            return ResourceManager.GetString("Position", resourceCulture);
        }
    }

    internal static string Result {
        get {
            return ResourceManager.GetString("Result", resourceCulture);
        }
    }

    internal static string TransactorId {
        get {
            return ResourceManager.GetString("TransactorId", resourceCulture);
        }
    }

    internal static string Waiting {
        get {
            return ResourceManager.GetString("Waiting", resourceCulture);
        }
    }
}
