namespace MelsaTor.Core.Localization.Entities.Accounting;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
internal class Budget {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Budget() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new ResourceManager("MelsaTor.Core.Localization.Entities.Accounting.Budget", typeof(Budget).Assembly);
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

    internal static string AccountsTitle {
        get {
            return ResourceManager.GetString("AccountsTitle", resourceCulture);
        }
    }

    internal static string ApprovedDate {
        get {
            return ResourceManager.GetString("ApprovedDate", resourceCulture);
        }
    }

    internal static string AssemblyItemId {
        get {
            return ResourceManager.GetString("AssemblyItemId", resourceCulture);
        }
    }

    internal static string AuditDate {
        get {
            return ResourceManager.GetString("AuditDate", resourceCulture);
        }
    }

    internal static string AuditFindings {
        get {
            return ResourceManager.GetString("AuditFindings", resourceCulture);
        }
    }

    internal static string AuditIntro {
        get {
            return ResourceManager.GetString("AuditIntro", resourceCulture);
        }
    }

    internal static string AuditMembers {
        get {
            return ResourceManager.GetString("AuditMembers", resourceCulture);
        }
    }

    internal static string AuditProposal {
        get {
            return ResourceManager.GetString("AuditProposal", resourceCulture);
        }
    }

    internal static string AuditSubtitle {
        get {
            return ResourceManager.GetString("AuditSubtitle", resourceCulture);
        }
    }

    internal static string AuditTitle {
        get {
            return ResourceManager.GetString("AuditTitle", resourceCulture);
        }
    }

    internal static string BenefitNotes {
        get {
            return ResourceManager.GetString("BenefitNotes", resourceCulture);
        }
    }

    internal static string BenefitNotesKind {
        get {
            return ResourceManager.GetString("BenefitNotesKind", resourceCulture);
        }
    }

    internal static string BodyAuditWord {
        get {
            return ResourceManager.GetString("BodyAuditWord", resourceCulture);
        }
    }

    internal static string BodyBoard {
        get {
            return ResourceManager.GetString("BodyBoard", resourceCulture);
        }
    }

    internal static string CheckBenefits {
        get {
            return ResourceManager.GetString("CheckBenefits", resourceCulture);
        }
    }

    internal static string CheckCashAccount {
        get {
            return ResourceManager.GetString("CheckCashAccount", resourceCulture);
        }
    }

    internal static string CheckTwice {
        get {
            return ResourceManager.GetString("CheckTwice", resourceCulture);
        }
    }

    internal static string ColumnAccount {
        get {
            return ResourceManager.GetString("ColumnAccount", resourceCulture);
        }
    }

    internal static string ColumnActual {
        get {
            return ResourceManager.GetString("ColumnActual", resourceCulture);
        }
    }

    internal static string ColumnActualYear {
        get {
            return ResourceManager.GetString("ColumnActualYear", resourceCulture);
        }
    }

    internal static string ColumnAmount {
        get {
            return ResourceManager.GetString("ColumnAmount", resourceCulture);
        }
    }

    internal static string ColumnBalanceOn {
        get {
            return ResourceManager.GetString("ColumnBalanceOn", resourceCulture);
        }
    }

    internal static string ColumnBudget {
        get {
            return ResourceManager.GetString("ColumnBudget", resourceCulture);
        }
    }

    internal static string ColumnBudgetYear {
        get {
            return ResourceManager.GetString("ColumnBudgetYear", resourceCulture);
        }
    }

    internal static string ColumnDifference {
        get {
            return ResourceManager.GetString("ColumnDifference", resourceCulture);
        }
    }

    internal static string ColumnFigure {
        get {
            return ResourceManager.GetString("ColumnFigure", resourceCulture);
        }
    }

    internal static string ColumnIn {
        get {
            return ResourceManager.GetString("ColumnIn", resourceCulture);
        }
    }

    internal static string ColumnNotes {
        get {
            return ResourceManager.GetString("ColumnNotes", resourceCulture);
        }
    }

    internal static string ColumnOut {
        get {
            return ResourceManager.GetString("ColumnOut", resourceCulture);
        }
    }

    internal static string Deficit {
        get {
            return ResourceManager.GetString("Deficit", resourceCulture);
        }
    }

    internal static string ExpenseTotal {
        get {
            return ResourceManager.GetString("ExpenseTotal", resourceCulture);
        }
    }

    internal static string FigureCashOn {
        get {
            return ResourceManager.GetString("FigureCashOn", resourceCulture);
        }
    }

    internal static string FigureExpense {
        get {
            return ResourceManager.GetString("FigureExpense", resourceCulture);
        }
    }

    internal static string FigureIncome {
        get {
            return ResourceManager.GetString("FigureIncome", resourceCulture);
        }
    }

    internal static string FigureResult {
        get {
            return ResourceManager.GetString("FigureResult", resourceCulture);
        }
    }

    internal static string FilterThisYear {
        get {
            return ResourceManager.GetString("FilterThisYear", resourceCulture);
        }
    }

    internal static string HeaderYear {
        get {
            return ResourceManager.GetString("HeaderYear", resourceCulture);
        }
    }

    internal static string IncomeTotal {
        get {
            return ResourceManager.GetString("IncomeTotal", resourceCulture);
        }
    }

    internal static string Lines {
        get {
            return ResourceManager.GetString("Lines", resourceCulture);
        }
    }

    internal static string NoCash {
        get {
            return ResourceManager.GetString("NoCash", resourceCulture);
        }
    }

    internal static string NotBudgeted {
        get {
            return ResourceManager.GetString("NotBudgeted", resourceCulture);
        }
    }

    internal static string NotFound {
        get {
            return ResourceManager.GetString("NotFound", resourceCulture);
        }
    }

    internal static string Notes {
        get {
            return ResourceManager.GetString("Notes", resourceCulture);
        }
    }

    internal static string PeriodClosed {
        get {
            return ResourceManager.GetString("PeriodClosed", resourceCulture);
        }
    }

    internal static string PeriodOpen {
        get {
            return ResourceManager.GetString("PeriodOpen", resourceCulture);
        }
    }

    internal static string ProposalApproved {
        get {
            return ResourceManager.GetString("ProposalApproved", resourceCulture);
        }
    }

    internal static string ProposalApprovedUndated {
        get {
            return ResourceManager.GetString("ProposalApprovedUndated", resourceCulture);
        }
    }

    internal static string ProposalDraft {
        get {
            return ResourceManager.GetString("ProposalDraft", resourceCulture);
        }
    }

    internal static string ProposalTitle {
        get {
            return ResourceManager.GetString("ProposalTitle", resourceCulture);
        }
    }

    internal static string Result {
        get {
            return ResourceManager.GetString("Result", resourceCulture);
        }
    }

    internal static string ResultBudgeted {
        get {
            return ResourceManager.GetString("ResultBudgeted", resourceCulture);
        }
    }

    internal static string ResultLine {
        get {
            return ResourceManager.GetString("ResultLine", resourceCulture);
        }
    }

    internal static string SectionCash {
        get {
            return ResourceManager.GetString("SectionCash", resourceCulture);
        }
    }

    internal static string SectionExpense {
        get {
            return ResourceManager.GetString("SectionExpense", resourceCulture);
        }
    }

    internal static string SectionIncome {
        get {
            return ResourceManager.GetString("SectionIncome", resourceCulture);
        }
    }

    internal static string SignPresident {
        get {
            return ResourceManager.GetString("SignPresident", resourceCulture);
        }
    }

    internal static string SignTreasurer {
        get {
            return ResourceManager.GetString("SignTreasurer", resourceCulture);
        }
    }

    internal static string Status {
        get {
            return ResourceManager.GetString("Status", resourceCulture);
        }
    }

    internal static string SubjectAccounts {
        get {
            return ResourceManager.GetString("SubjectAccounts", resourceCulture);
        }
    }

    internal static string SubjectAudit {
        get {
            return ResourceManager.GetString("SubjectAudit", resourceCulture);
        }
    }

    internal static string SubjectProposal {
        get {
            return ResourceManager.GetString("SubjectProposal", resourceCulture);
        }
    }

    internal static string Surplus {
        get {
            return ResourceManager.GetString("Surplus", resourceCulture);
        }
    }

    internal static string TotalCash {
        get {
            return ResourceManager.GetString("TotalCash", resourceCulture);
        }
    }

    internal static string TotalExpense {
        get {
            return ResourceManager.GetString("TotalExpense", resourceCulture);
        }
    }

    internal static string TotalIncome {
        get {
            return ResourceManager.GetString("TotalIncome", resourceCulture);
        }
    }

    internal static string Year {
        get {
            return ResourceManager.GetString("Year", resourceCulture);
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
