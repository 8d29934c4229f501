namespace MelsaTor.Core.Localization.Entities.Events;
using System;
using System.Reflection;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.CodeDom.Compiler;


[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[DebuggerNonUserCode()]
internal class EventParticipant {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal EventParticipant() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Events.EventParticipant", typeof(EventParticipant).Assembly);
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

    internal static string Admitted {
        get {
            return ResourceManager.GetString("Admitted", resourceCulture);
        }
    }

    internal static string Completed {
        get {
            return ResourceManager.GetString("Completed", resourceCulture);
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

    internal static string Index {
        get {
            return ResourceManager.GetString("Index", resourceCulture);
        }
    }

    internal static string EventId {
        get {
            return ResourceManager.GetString("EventId", resourceCulture);
        }
    }

    internal static string TransactorId {
        get {
            return ResourceManager.GetString("TransactorId", resourceCulture);
        }
    }

    internal static string Seats {
        get {
            return ResourceManager.GetString("Seats", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string FromPortal {
        get {
            return ResourceManager.GetString("FromPortal", resourceCulture);
        }
    }

    internal static string SingleRooms {
        get {
            return ResourceManager.GetString("SingleRooms", resourceCulture);
        }
    }

    internal static string Amount {
        get {
            return ResourceManager.GetString("Amount", resourceCulture);
        }
    }

    internal static string Paid {
        get {
            return ResourceManager.GetString("Paid", resourceCulture);
        }
    }

    internal static string Remain {
        get {
            return ResourceManager.GetString("Remain", resourceCulture);
        }
    }
}
