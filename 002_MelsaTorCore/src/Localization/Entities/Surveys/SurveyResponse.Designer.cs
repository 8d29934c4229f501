namespace MelsaTor.Core.Localization.Entities.Surveys;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class SurveyResponse {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal SurveyResponse() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Surveys.SurveyResponse", typeof(SurveyResponse).Assembly);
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

    internal static string Answers {
        get {
            return ResourceManager.GetString("Answers", resourceCulture);
        }
    }

    internal static string AnswersText {
        get {
            return ResourceManager.GetString("AnswersText", resourceCulture);
        }
    }

    internal static string Date {
        get {
            return ResourceManager.GetString("Date", resourceCulture);
        }
    }

    internal static string SurveyId {
        get {
            return ResourceManager.GetString("SurveyId", resourceCulture);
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
