namespace MelsaTor.Core.Localization.Entities.Messages;
using System.Reflection;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.CodeDom.Compiler;


[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[DebuggerNonUserCode()]
internal class PortalNotice {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal PortalNotice() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Messages.PortalNotice", typeof(PortalNotice).Assembly);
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

    internal static string Date {
        get {
            return ResourceManager.GetString("Date", resourceCulture);
        }
    }

    internal static string Pinned {
        get {
            return ResourceManager.GetString("Pinned", resourceCulture);
        }
    }

    internal static string Published {
        get {
            return ResourceManager.GetString("Published", resourceCulture);
        }
    }

    internal static string ShowUntil {
        get {
            return ResourceManager.GetString("ShowUntil", resourceCulture);
        }
    }

    internal static string Text {
        get {
            return ResourceManager.GetString("Text", resourceCulture);
        }
    }

    internal static string Title {
        get {
            return ResourceManager.GetString("Title", resourceCulture);
        }
    }
}
