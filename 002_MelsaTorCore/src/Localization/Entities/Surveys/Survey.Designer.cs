namespace MelsaTor.Core.Localization.Entities.Surveys;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Survey {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Survey() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Surveys.Survey", typeof(Survey).Assembly);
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

    internal static string Anonymous {
        get {
            return ResourceManager.GetString("Anonymous", resourceCulture);
        }
    }

    internal static string Description {
        get {
            return ResourceManager.GetString("Description", resourceCulture);
        }
    }

    internal static string NoQuestions {
        get {
            return ResourceManager.GetString("NoQuestions", resourceCulture);
        }
    }

    internal static string NoTitle {
        get {
            return ResourceManager.GetString("NoTitle", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string OpenUntil {
        get {
            return ResourceManager.GetString("OpenUntil", resourceCulture);
        }
    }

    internal static string OptionWithoutText {
        get {
            return ResourceManager.GetString("OptionWithoutText", resourceCulture);
        }
    }

    internal static string QuestionWithoutOptions {
        get {
            return ResourceManager.GetString("QuestionWithoutOptions", resourceCulture);
        }
    }

    internal static string QuestionWithoutText {
        get {
            return ResourceManager.GetString("QuestionWithoutText", resourceCulture);
        }
    }

    internal static string Questions {
        get {
            return ResourceManager.GetString("Questions", resourceCulture);
        }
    }

    internal static string Responses {
        get {
            return ResourceManager.GetString("Responses", resourceCulture);
        }
    }

    internal static string ResponsesCount {
        get {
            return ResourceManager.GetString("ResponsesCount", resourceCulture);
        }
    }

    internal static string ResultsFileName {
        get {
            return ResourceManager.GetString("ResultsFileName", resourceCulture);
        }
    }

    internal static string ResultsMany {
        get {
            return ResourceManager.GetString("ResultsMany", resourceCulture);
        }
    }

    internal static string ResultsNoAnswers {
        get {
            return ResourceManager.GetString("ResultsNoAnswers", resourceCulture);
        }
    }

    internal static string ResultsOption {
        get {
            return ResourceManager.GetString("ResultsOption", resourceCulture);
        }
    }

    internal static string ResultsQuestionAnswered {
        get {
            return ResourceManager.GetString("ResultsQuestionAnswered", resourceCulture);
        }
    }

    internal static string ResultsShare {
        get {
            return ResourceManager.GetString("ResultsShare", resourceCulture);
        }
    }

    internal static string ResultsStatus {
        get {
            return ResourceManager.GetString("ResultsStatus", resourceCulture);
        }
    }

    internal static string ResultsSummary {
        get {
            return ResourceManager.GetString("ResultsSummary", resourceCulture);
        }
    }

    internal static string ResultsTitle {
        get {
            return ResourceManager.GetString("ResultsTitle", resourceCulture);
        }
    }

    internal static string ResultsVotes {
        get {
            return ResourceManager.GetString("ResultsVotes", resourceCulture);
        }
    }

    internal static string ResultsWords {
        get {
            return ResourceManager.GetString("ResultsWords", resourceCulture);
        }
    }

    internal static string ShowResults {
        get {
            return ResourceManager.GetString("ShowResults", resourceCulture);
        }
    }

    internal static string Status {
        get {
            return ResourceManager.GetString("Status", resourceCulture);
        }
    }

    internal static string Title {
        get {
            return ResourceManager.GetString("Title", resourceCulture);
        }
    }

    internal static string AlreadyAnswered {
        get {
            return ResourceManager.GetString("AlreadyAnswered", resourceCulture);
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
