namespace MelsaTor.Core.Localization.Entities.Assemblies;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class AssemblyVoter {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal AssemblyVoter() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Assemblies.AssemblyVoter", typeof(AssemblyVoter).Assembly);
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

    internal static string CanVote {
        get {
            return ResourceManager.GetString("CanVote", resourceCulture);
        }
    }

    internal static string GeneralAssemblyId {
        get {
            return ResourceManager.GetString("GeneralAssemblyId", resourceCulture);
        }
    }

    internal static string NewMember {
        get {
            return ResourceManager.GetString("NewMember", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string Owed {
        get {
            return ResourceManager.GetString("Owed", resourceCulture);
        }
    }

    internal static string PresentFirstCall {
        get {
            return ResourceManager.GetString("PresentFirstCall", resourceCulture);
        }
    }

    internal static string PresentSecondCall {
        get {
            return ResourceManager.GetString("PresentSecondCall", resourceCulture);
        }
    }

    internal static string PresentThirdCall {
        get {
            return ResourceManager.GetString("PresentThirdCall", resourceCulture);
        }
    }

    internal static string Qualified {
        get {
            return ResourceManager.GetString("Qualified", resourceCulture);
        }
    }

    internal static string Reason {
        get {
            return ResourceManager.GetString("Reason", resourceCulture);
        }
    }

    internal static string ReasonDecided {
        get {
            return ResourceManager.GetString("ReasonDecided", resourceCulture);
        }
    }

    internal static string ReasonNewMember {
        get {
            return ResourceManager.GetString("ReasonNewMember", resourceCulture);
        }
    }

    internal static string ReasonOwed {
        get {
            return ResourceManager.GetString("ReasonOwed", resourceCulture);
        }
    }

    internal static string Section {
        get {
            return ResourceManager.GetString("Section", resourceCulture);
        }
    }

    internal static string TransactorId {
        get {
            return ResourceManager.GetString("TransactorId", resourceCulture);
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
