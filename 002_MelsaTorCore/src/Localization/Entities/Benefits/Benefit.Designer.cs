namespace MelsaTor.Core.Localization.Entities.Benefits;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Benefit {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Benefit() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Benefits.Benefit", typeof(Benefit).Assembly);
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

    internal static string Amount {
        get {
            return ResourceManager.GetString("Amount", resourceCulture);
        }
    }

    internal static string ApplicationDate {
        get {
            return ResourceManager.GetString("ApplicationDate", resourceCulture);
        }
    }

    internal static string BenefitKindId {
        get {
            return ResourceManager.GetString("BenefitKindId", resourceCulture);
        }
    }

    internal static string BoardDecisionId {
        get {
            return ResourceManager.GetString("BoardDecisionId", resourceCulture);
        }
    }

    internal static string CheckBudget {
        get {
            return ResourceManager.GetString("CheckBudget", resourceCulture);
        }
    }

    internal static string CheckDues {
        get {
            return ResourceManager.GetString("CheckDues", resourceCulture);
        }
    }

    internal static string CheckKindInactive {
        get {
            return ResourceManager.GetString("CheckKindInactive", resourceCulture);
        }
    }

    internal static string CheckLimitOnce {
        get {
            return ResourceManager.GetString("CheckLimitOnce", resourceCulture);
        }
    }

    internal static string CheckLimitYear {
        get {
            return ResourceManager.GetString("CheckLimitYear", resourceCulture);
        }
    }

    internal static string CheckMonths {
        get {
            return ResourceManager.GetString("CheckMonths", resourceCulture);
        }
    }

    internal static string CheckNoAmount {
        get {
            return ResourceManager.GetString("CheckNoAmount", resourceCulture);
        }
    }

    internal static string CheckNoBand {
        get {
            return ResourceManager.GetString("CheckNoBand", resourceCulture);
        }
    }

    internal static string CheckNoBirthDate {
        get {
            return ResourceManager.GetString("CheckNoBirthDate", resourceCulture);
        }
    }

    internal static string CheckNoChild {
        get {
            return ResourceManager.GetString("CheckNoChild", resourceCulture);
        }
    }

    internal static string CheckNotMember {
        get {
            return ResourceManager.GetString("CheckNotMember", resourceCulture);
        }
    }

    internal static string CheckNotTheirChild {
        get {
            return ResourceManager.GetString("CheckNotTheirChild", resourceCulture);
        }
    }

    internal static string ChildAge {
        get {
            return ResourceManager.GetString("ChildAge", resourceCulture);
        }
    }

    internal static string ChildId {
        get {
            return ResourceManager.GetString("ChildId", resourceCulture);
        }
    }

    internal static string Decision {
        get {
            return ResourceManager.GetString("Decision", resourceCulture);
        }
    }

    internal static string DecisionApproves {
        get {
            return ResourceManager.GetString("DecisionApproves", resourceCulture);
        }
    }

    internal static string DecisionBudget {
        get {
            return ResourceManager.GetString("DecisionBudget", resourceCulture);
        }
    }

    internal static string DecisionBudgetOver {
        get {
            return ResourceManager.GetString("DecisionBudgetOver", resourceCulture);
        }
    }

    internal static string DecisionDate {
        get {
            return ResourceManager.GetString("DecisionDate", resourceCulture);
        }
    }

    internal static string DecisionFileName {
        get {
            return ResourceManager.GetString("DecisionFileName", resourceCulture);
        }
    }

    internal static string DecisionGives {
        get {
            return ResourceManager.GetString("DecisionGives", resourceCulture);
        }
    }

    internal static string DecisionHandOver {
        get {
            return ResourceManager.GetString("DecisionHandOver", resourceCulture);
        }
    }

    internal static string DecisionIndex {
        get {
            return ResourceManager.GetString("DecisionIndex", resourceCulture);
        }
    }

    internal static string DecisionKindTotal {
        get {
            return ResourceManager.GetString("DecisionKindTotal", resourceCulture);
        }
    }

    internal static string DecisionKindTotalInKind {
        get {
            return ResourceManager.GetString("DecisionKindTotalInKind", resourceCulture);
        }
    }

    internal static string DecisionNumbered {
        get {
            return ResourceManager.GetString("DecisionNumbered", resourceCulture);
        }
    }

    internal static string DecisionOpening {
        get {
            return ResourceManager.GetString("DecisionOpening", resourceCulture);
        }
    }

    internal static string DecisionPayment {
        get {
            return ResourceManager.GetString("DecisionPayment", resourceCulture);
        }
    }

    internal static string DecisionPresident {
        get {
            return ResourceManager.GetString("DecisionPresident", resourceCulture);
        }
    }

    internal static string DecisionReason {
        get {
            return ResourceManager.GetString("DecisionReason", resourceCulture);
        }
    }

    internal static string DecisionRegistrySubject {
        get {
            return ResourceManager.GetString("DecisionRegistrySubject", resourceCulture);
        }
    }

    internal static string DecisionRejects {
        get {
            return ResourceManager.GetString("DecisionRejects", resourceCulture);
        }
    }

    internal static string DecisionSecretary {
        get {
            return ResourceManager.GetString("DecisionSecretary", resourceCulture);
        }
    }

    internal static string DecisionSubject {
        get {
            return ResourceManager.GetString("DecisionSubject", resourceCulture);
        }
    }

    internal static string DecisionTitle {
        get {
            return ResourceManager.GetString("DecisionTitle", resourceCulture);
        }
    }

    internal static string DecisionTotal {
        get {
            return ResourceManager.GetString("DecisionTotal", resourceCulture);
        }
    }

    internal static string DecisionUnnumbered {
        get {
            return ResourceManager.GetString("DecisionUnnumbered", resourceCulture);
        }
    }

    internal static string EventDate {
        get {
            return ResourceManager.GetString("EventDate", resourceCulture);
        }
    }

    internal static string FromPortal {
        get {
            return ResourceManager.GetString("FromPortal", resourceCulture);
        }
    }

    internal static string HandedOver {
        get {
            return ResourceManager.GetString("HandedOver", resourceCulture);
        }
    }

    internal static string HandedOverCannotReject {
        get {
            return ResourceManager.GetString("HandedOverCannotReject", resourceCulture);
        }
    }

    internal static string KindNotFound {
        get {
            return ResourceManager.GetString("KindNotFound", resourceCulture);
        }
    }

    internal static string MemberNotes {
        get {
            return ResourceManager.GetString("MemberNotes", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string Open {
        get {
            return ResourceManager.GetString("Open", resourceCulture);
        }
    }

    internal static string PaidCannotReject {
        get {
            return ResourceManager.GetString("PaidCannotReject", resourceCulture);
        }
    }

    internal static string PaidDate {
        get {
            return ResourceManager.GetString("PaidDate", resourceCulture);
        }
    }

    internal static string Pending {
        get {
            return ResourceManager.GetString("Pending", resourceCulture);
        }
    }

    internal static string Status {
        get {
            return ResourceManager.GetString("Status", resourceCulture);
        }
    }

    internal static string ThisYear {
        get {
            return ResourceManager.GetString("ThisYear", resourceCulture);
        }
    }

    internal static string ToHandOver {
        get {
            return ResourceManager.GetString("ToHandOver", resourceCulture);
        }
    }

    internal static string ToPay {
        get {
            return ResourceManager.GetString("ToPay", resourceCulture);
        }
    }

    internal static string TransactorId {
        get {
            return ResourceManager.GetString("TransactorId", resourceCulture);
        }
    }

    internal static string YearApproved {
        get {
            return ResourceManager.GetString("YearApproved", resourceCulture);
        }
    }

    internal static string YearBudget {
        get {
            return ResourceManager.GetString("YearBudget", resourceCulture);
        }
    }

    internal static string YearDrawnUp {
        get {
            return ResourceManager.GetString("YearDrawnUp", resourceCulture);
        }
    }

    internal static string YearFileName {
        get {
            return ResourceManager.GetString("YearFileName", resourceCulture);
        }
    }

    internal static string YearGiven {
        get {
            return ResourceManager.GetString("YearGiven", resourceCulture);
        }
    }

    internal static string YearKind {
        get {
            return ResourceManager.GetString("YearKind", resourceCulture);
        }
    }

    internal static string YearLeft {
        get {
            return ResourceManager.GetString("YearLeft", resourceCulture);
        }
    }

    internal static string YearOpening {
        get {
            return ResourceManager.GetString("YearOpening", resourceCulture);
        }
    }

    internal static string YearSummary {
        get {
            return ResourceManager.GetString("YearSummary", resourceCulture);
        }
    }

    internal static string YearSummaryBudget {
        get {
            return ResourceManager.GetString("YearSummaryBudget", resourceCulture);
        }
    }

    internal static string YearTitle {
        get {
            return ResourceManager.GetString("YearTitle", resourceCulture);
        }
    }

    internal static string YearTotal {
        get {
            return ResourceManager.GetString("YearTotal", resourceCulture);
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
