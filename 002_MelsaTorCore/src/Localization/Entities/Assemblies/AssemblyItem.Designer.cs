namespace MelsaTor.Core.Localization.Entities.Assemblies;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class AssemblyItem {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal AssemblyItem() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Assemblies.AssemblyItem", typeof(AssemblyItem).Assembly);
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

    internal static string Decision {
        get {
            return ResourceManager.GetString("Decision", resourceCulture);
        }
    }

    internal static string GeneralAssemblyId {
        get {
            return ResourceManager.GetString("GeneralAssemblyId", resourceCulture);
        }
    }

    internal static string Index {
        get {
            return ResourceManager.GetString("Index", resourceCulture);
        }
    }

    internal static string Result {
        get {
            return ResourceManager.GetString("Result", resourceCulture);
        }
    }

    internal static string Title {
        get {
            return ResourceManager.GetString("Title", resourceCulture);
        }
    }

    internal static string VotesAgainst {
        get {
            return ResourceManager.GetString("VotesAgainst", resourceCulture);
        }
    }

    internal static string VotesBlank {
        get {
            return ResourceManager.GetString("VotesBlank", resourceCulture);
        }
    }

    internal static string VotesFor {
        get {
            return ResourceManager.GetString("VotesFor", resourceCulture);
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
