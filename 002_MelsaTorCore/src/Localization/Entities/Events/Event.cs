namespace MelsaTor.Core.Localization.Entities.Events;
using System.Reflection;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.CodeDom.Compiler;


[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[DebuggerNonUserCode()]
internal class Event {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Event() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Events.Event", typeof(Event).Assembly);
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

    internal static string DateEnd {
        get {
            return ResourceManager.GetString("DateEnd", resourceCulture);
        }
    }

    internal static string DateStart {
        get {
            return ResourceManager.GetString("DateStart", resourceCulture);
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

    internal static string EventParticipantsCount {
        get {
            return ResourceManager.GetString("EventParticipantsCount", resourceCulture);
        }
    }

    internal static string Location {
        get {
            return ResourceManager.GetString("Location", resourceCulture);
        }
    }

    internal static string Title {
        get {
            return ResourceManager.GetString("Title", resourceCulture);
        }
    }

    internal static string Status {
        get {
            return ResourceManager.GetString("Status", resourceCulture);
        }
    }

    internal static string SeatsTaken {
        get {
            return ResourceManager.GetString("SeatsTaken", resourceCulture);
        }
    }

    internal static string Seats {
        get {
            return ResourceManager.GetString("Seats", resourceCulture);
        }
    }

    internal static string MinimumSeats {
        get {
            return ResourceManager.GetString("MinimumSeats", resourceCulture);
        }
    }

    internal static string PortalSignUp {
        get {
            return ResourceManager.GetString("PortalSignUp", resourceCulture);
        }
    }

    internal static string SignUpUntil {
        get {
            return ResourceManager.GetString("SignUpUntil", resourceCulture);
        }
    }

    internal static string SeatsPerMember {
        get {
            return ResourceManager.GetString("SeatsPerMember", resourceCulture);
        }
    }

    internal static string Description {
        get {
            return ResourceManager.GetString("Description", resourceCulture);
        }
    }

    internal static string EventParticipants {
        get {
            return ResourceManager.GetString("EventParticipants", resourceCulture);
        }
    }

    internal static string Answering {
        get {
            return ResourceManager.GetString("Answering", resourceCulture);
        }
    }

    internal static string Upcoming {
        get {
            return ResourceManager.GetString("Upcoming", resourceCulture);
        }
    }

    internal static string MemberPrice {
        get {
            return ResourceManager.GetString("MemberPrice", resourceCulture);
        }
    }

    internal static string GuestPrice {
        get {
            return ResourceManager.GetString("GuestPrice", resourceCulture);
        }
    }

    internal static string SingleRoomSupplement {
        get {
            return ResourceManager.GetString("SingleRoomSupplement", resourceCulture);
        }
    }

    internal static string AccountingCategoryId {
        get {
            return ResourceManager.GetString("AccountingCategoryId", resourceCulture);
        }
    }
}
