namespace MelsaTor.Core.Localization.Common {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Enums {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Enums() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelsaTor.Core.Localization.Common.Enums", typeof(Enums).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AthleteCard {
            get {
                return ResourceManager.GetString("AthleteCard", resourceCulture);
            }
        }
        
        internal static string AthleteCard_Athlete {
            get {
                return ResourceManager.GetString("AthleteCard_Athlete", resourceCulture);
            }
        }
        
        internal static string AthleteCard_Athlete2 {
            get {
                return ResourceManager.GetString("AthleteCard_Athlete2", resourceCulture);
            }
        }
        
        internal static string AthleteCard_Athlete2Competitive {
            get {
                return ResourceManager.GetString("AthleteCard_Athlete2Competitive", resourceCulture);
            }
        }
        
        internal static string AthleteCard_Athlete2CompetitivePending {
            get {
                return ResourceManager.GetString("AthleteCard_Athlete2CompetitivePending", resourceCulture);
            }
        }
        
        internal static string AthleteCard_Athlete2Pending {
            get {
                return ResourceManager.GetString("AthleteCard_Athlete2Pending", resourceCulture);
            }
        }
        
        internal static string AthleteCard_AthletePending {
            get {
                return ResourceManager.GetString("AthleteCard_AthletePending", resourceCulture);
            }
        }
        
        internal static string AthleteCard_No {
            get {
                return ResourceManager.GetString("AthleteCard_No", resourceCulture);
            }
        }
        
        internal static string AthleteCard_Pending {
            get {
                return ResourceManager.GetString("AthleteCard_Pending", resourceCulture);
            }
        }
        
        internal static string AthleteCard_Transcription {
            get {
                return ResourceManager.GetString("AthleteCard_Transcription", resourceCulture);
            }
        }
        
        internal static string DoctorCertificate {
            get {
                return ResourceManager.GetString("DoctorCertificate", resourceCulture);
            }
        }
        
        internal static string DoctorCertificate_No {
            get {
                return ResourceManager.GetString("DoctorCertificate_No", resourceCulture);
            }
        }
        
        internal static string DoctorCertificate_Pending {
            get {
                return ResourceManager.GetString("DoctorCertificate_Pending", resourceCulture);
            }
        }
        
        internal static string DoctorCertificate_Yes {
            get {
                return ResourceManager.GetString("DoctorCertificate_Yes", resourceCulture);
            }
        }
        
        internal static string EquipmentMaintenanceStatus {
            get {
                return ResourceManager.GetString("EquipmentMaintenanceStatus", resourceCulture);
            }
        }
        
        internal static string EquipmentMaintenanceStatus_Canceled {
            get {
                return ResourceManager.GetString("EquipmentMaintenanceStatus_Canceled", resourceCulture);
            }
        }
        
        internal static string EquipmentMaintenanceStatus_Completed {
            get {
                return ResourceManager.GetString("EquipmentMaintenanceStatus_Completed", resourceCulture);
            }
        }
        
        internal static string EquipmentMaintenanceStatus_Pending {
            get {
                return ResourceManager.GetString("EquipmentMaintenanceStatus_Pending", resourceCulture);
            }
        }
        
        internal static string EquipmentMaintenanceStatus_Scheduled {
            get {
                return ResourceManager.GetString("EquipmentMaintenanceStatus_Scheduled", resourceCulture);
            }
        }
        
        internal static string GenericTableCategory {
            get {
                return ResourceManager.GetString("GenericTableCategory", resourceCulture);
            }
        }
        
        internal static string GenericTableCategory_Accounting {
            get {
                return ResourceManager.GetString("GenericTableCategory_Accounting", resourceCulture);
            }
        }
        
        internal static string GenericTableCategory_Equipment {
            get {
                return ResourceManager.GetString("GenericTableCategory_Equipment", resourceCulture);
            }
        }
        
        internal static string GenericTableCategory_Lawsuits {
            get {
                return ResourceManager.GetString("GenericTableCategory_Lawsuits", resourceCulture);
            }
        }
        
        internal static string GenericTableCategory_Members {
            get {
                return ResourceManager.GetString("GenericTableCategory_Members", resourceCulture);
            }
        }
        
        internal static string GenericTableCategory_Registry {
            get {
                return ResourceManager.GetString("GenericTableCategory_Registry", resourceCulture);
            }
        }
        
        internal static string GenericTableCategory_Requests {
            get {
                return ResourceManager.GetString("GenericTableCategory_Requests", resourceCulture);
            }
        }
        
        internal static string HealthCard {
            get {
                return ResourceManager.GetString("HealthCard", resourceCulture);
            }
        }
        
        internal static string HealthCard_No {
            get {
                return ResourceManager.GetString("HealthCard_No", resourceCulture);
            }
        }
        
        internal static string HealthCard_Pending {
            get {
                return ResourceManager.GetString("HealthCard_Pending", resourceCulture);
            }
        }
        
        internal static string HealthCard_Yes {
            get {
                return ResourceManager.GetString("HealthCard_Yes", resourceCulture);
            }
        }
        
        internal static string ImportInput {
            get {
                return ResourceManager.GetString("ImportInput", resourceCulture);
            }
        }
        
        internal static string ImportInput_Database {
            get {
                return ResourceManager.GetString("ImportInput_Database", resourceCulture);
            }
        }
        
        internal static string ImportInput_File {
            get {
                return ResourceManager.GetString("ImportInput_File", resourceCulture);
            }
        }
        
        internal static string PaymentFrequency {
            get {
                return ResourceManager.GetString("PaymentFrequency", resourceCulture);
            }
        }
        
        internal static string PaymentFrequency_Month {
            get {
                return ResourceManager.GetString("PaymentFrequency_Month", resourceCulture);
            }
        }
        
        internal static string RegistryType {
            get {
                return ResourceManager.GetString("RegistryType", resourceCulture);
            }
        }
        
        internal static string RegistryType_Inbound {
            get {
                return ResourceManager.GetString("RegistryType_Inbound", resourceCulture);
            }
        }
        
        internal static string RegistryType_Outbound {
            get {
                return ResourceManager.GetString("RegistryType_Outbound", resourceCulture);
            }
        }
        
        internal static string LawsuitConcerns {
            get {
                return ResourceManager.GetString("LawsuitConcerns", resourceCulture);
            }
        }
        
        internal static string LawsuitConcerns_Self {
            get {
                return ResourceManager.GetString("LawsuitConcerns_Self", resourceCulture);
            }
        }
        
        internal static string LawsuitConcerns_Spouse {
            get {
                return ResourceManager.GetString("LawsuitConcerns_Spouse", resourceCulture);
            }
        }
        
        internal static string MemberChangeStatus {
            get {
                return ResourceManager.GetString("MemberChangeStatus", resourceCulture);
            }
        }
        
        internal static string MemberChangeStatus_Waiting {
            get {
                return ResourceManager.GetString("MemberChangeStatus_Waiting", resourceCulture);
            }
        }
        
        internal static string MemberChangeStatus_Approved {
            get {
                return ResourceManager.GetString("MemberChangeStatus_Approved", resourceCulture);
            }
        }
        
        internal static string MemberChangeStatus_Rejected {
            get {
                return ResourceManager.GetString("MemberChangeStatus_Rejected", resourceCulture);
            }
        }
        
        internal static string RequestStatusType {
            get {
                return ResourceManager.GetString("RequestStatusType", resourceCulture);
            }
        }
        
        internal static string RequestStatusType_Assigned {
            get {
                return ResourceManager.GetString("RequestStatusType_Assigned", resourceCulture);
            }
        }
        
        internal static string RequestStatusType_Completed {
            get {
                return ResourceManager.GetString("RequestStatusType_Completed", resourceCulture);
            }
        }
        
        internal static string RequestStatusType_InProgress {
            get {
                return ResourceManager.GetString("RequestStatusType_InProgress", resourceCulture);
            }
        }
        
        internal static string RequestStatusType_Submitted {
            get {
                return ResourceManager.GetString("RequestStatusType_Submitted", resourceCulture);
            }
        }
        
        internal static string SubscriptionBatchStatus {
            get {
                return ResourceManager.GetString("SubscriptionBatchStatus", resourceCulture);
            }
        }
        
        internal static string SubscriptionBatchStatus_IncorrectCount {
            get {
                return ResourceManager.GetString("SubscriptionBatchStatus_IncorrectCount", resourceCulture);
            }
        }
        
        internal static string SubscriptionBatchStatus_InvalidSubscriptions {
            get {
                return ResourceManager.GetString("SubscriptionBatchStatus_InvalidSubscriptions", resourceCulture);
            }
        }
        
        internal static string SubscriptionBatchStatus_MissingMembers {
            get {
                return ResourceManager.GetString("SubscriptionBatchStatus_MissingMembers", resourceCulture);
            }
        }
        
        internal static string SubscriptionBatchStatus_Valid {
            get {
                return ResourceManager.GetString("SubscriptionBatchStatus_Valid", resourceCulture);
            }
        }
        
        internal static string TransactionType {
            get {
                return ResourceManager.GetString("TransactionType", resourceCulture);
            }
        }
        
        internal static string TransactionType_CashIn {
            get {
                return ResourceManager.GetString("TransactionType_CashIn", resourceCulture);
            }
        }
        
        internal static string TransactionType_CashOut {
            get {
                return ResourceManager.GetString("TransactionType_CashOut", resourceCulture);
            }
        }
        
        internal static string VoucherApprovalType {
            get {
                return ResourceManager.GetString("VoucherApprovalType", resourceCulture);
            }
        }

        internal static string VoucherPacketStatus {
            get {
                return ResourceManager.GetString("VoucherPacketStatus", resourceCulture);
            }
        }

        internal static string VoucherPacketStatus_InstallmentsCreated {
            get {
                return ResourceManager.GetString("VoucherPacketStatus_InstallmentsCreated", resourceCulture);
            }
        }

        internal static string VoucherPacketStatus_Returned {
            get {
                return ResourceManager.GetString("VoucherPacketStatus_Returned", resourceCulture);
            }
        }

        internal static string VoucherStatus {
            get {
                return ResourceManager.GetString("VoucherStatus", resourceCulture);
            }
        }
        
        internal static string VoucherStatus_Approved {
            get {
                return ResourceManager.GetString("VoucherStatus_Approved", resourceCulture);
            }
        }
        
        internal static string VoucherStatus_InstallmentsCreated {
            get {
                return ResourceManager.GetString("VoucherStatus_InstallmentsCreated", resourceCulture);
            }
        }
        
        internal static string VoucherStatus_Requested {
            get {
                return ResourceManager.GetString("VoucherStatus_Requested", resourceCulture);
            }
        }
        
        internal static string VoucherStatus_Issued {
            get {
                return ResourceManager.GetString("VoucherStatus_Issued", resourceCulture);
            }
        }
        
        internal static string VoucherStatus_Rejected {
            get {
                return ResourceManager.GetString("VoucherStatus_Rejected", resourceCulture);
            }
        }
        
        internal static string VoucherStatus_Used {
            get {
                return ResourceManager.GetString("VoucherStatus_Used", resourceCulture);
            }
        }

        internal static string AccountKind {
            get {
                return ResourceManager.GetString("AccountKind", resourceCulture);
            }
        }

        internal static string AccountKind_General {
            get {
                return ResourceManager.GetString("AccountKind_General", resourceCulture);
            }
        }

        internal static string AccountKind_Cash {
            get {
                return ResourceManager.GetString("AccountKind_Cash", resourceCulture);
            }
        }

        internal static string AccountKind_Bank {
            get {
                return ResourceManager.GetString("AccountKind_Bank", resourceCulture);
            }
        }

        internal static string AccountKind_Income {
            get {
                return ResourceManager.GetString("AccountKind_Income", resourceCulture);
            }
        }

        internal static string AccountKind_Expense {
            get {
                return ResourceManager.GetString("AccountKind_Expense", resourceCulture);
            }
        }

        internal static string InstallmentStatus {
            get {
                return ResourceManager.GetString("InstallmentStatus", resourceCulture);
            }
        }

        internal static string InstallmentStatus_Overdue {
            get {
                return ResourceManager.GetString("InstallmentStatus_Overdue", resourceCulture);
            }
        }

        internal static string InstallmentStatus_PartlyPaid {
            get {
                return ResourceManager.GetString("InstallmentStatus_PartlyPaid", resourceCulture);
            }
        }

        internal static string InstallmentStatus_Active {
            get {
                return ResourceManager.GetString("InstallmentStatus_Active", resourceCulture);
            }
        }

        internal static string InstallmentStatus_Paid {
            get {
                return ResourceManager.GetString("InstallmentStatus_Paid", resourceCulture);
            }
        }

        internal static string EventStatus {
            get {
                return ResourceManager.GetString("EventStatus", resourceCulture);
            }
        }

        internal static string EventStatus_Open {
            get {
                return ResourceManager.GetString("EventStatus_Open", resourceCulture);
            }
        }

        internal static string EventStatus_Confirmed {
            get {
                return ResourceManager.GetString("EventStatus_Confirmed", resourceCulture);
            }
        }

        internal static string EventStatus_Cancelled {
            get {
                return ResourceManager.GetString("EventStatus_Cancelled", resourceCulture);
            }
        }

        internal static string GeneralAssemblyKind {
            get {
                return ResourceManager.GetString("GeneralAssemblyKind", resourceCulture);
            }
        }

        internal static string GeneralAssemblyKind_Ordinary {
            get {
                return ResourceManager.GetString("GeneralAssemblyKind_Ordinary", resourceCulture);
            }
        }

        internal static string GeneralAssemblyKind_Extraordinary {
            get {
                return ResourceManager.GetString("GeneralAssemblyKind_Extraordinary", resourceCulture);
            }
        }

        internal static string GeneralAssemblyKind_Electoral {
            get {
                return ResourceManager.GetString("GeneralAssemblyKind_Electoral", resourceCulture);
            }
        }

        internal static string GeneralAssemblyStatus {
            get {
                return ResourceManager.GetString("GeneralAssemblyStatus", resourceCulture);
            }
        }

        internal static string GeneralAssemblyStatus_Preparing {
            get {
                return ResourceManager.GetString("GeneralAssemblyStatus_Preparing", resourceCulture);
            }
        }

        internal static string GeneralAssemblyStatus_RollClosed {
            get {
                return ResourceManager.GetString("GeneralAssemblyStatus_RollClosed", resourceCulture);
            }
        }

        internal static string GeneralAssemblyStatus_Finished {
            get {
                return ResourceManager.GetString("GeneralAssemblyStatus_Finished", resourceCulture);
            }
        }

        internal static string AssemblyItemResult {
            get {
                return ResourceManager.GetString("AssemblyItemResult", resourceCulture);
            }
        }

        internal static string AssemblyItemResult_None {
            get {
                return ResourceManager.GetString("AssemblyItemResult_None", resourceCulture);
            }
        }

        internal static string AssemblyItemResult_Approved {
            get {
                return ResourceManager.GetString("AssemblyItemResult_Approved", resourceCulture);
            }
        }

        internal static string AssemblyItemResult_Rejected {
            get {
                return ResourceManager.GetString("AssemblyItemResult_Rejected", resourceCulture);
            }
        }

        internal static string AssemblyItemResult_Postponed {
            get {
                return ResourceManager.GetString("AssemblyItemResult_Postponed", resourceCulture);
            }
        }

        internal static string ElectionMethod {
            get {
                return ResourceManager.GetString("ElectionMethod", resourceCulture);
            }
        }

        internal static string ElectionMethod_Majority {
            get {
                return ResourceManager.GetString("ElectionMethod_Majority", resourceCulture);
            }
        }

        internal static string ElectionMethod_List {
            get {
                return ResourceManager.GetString("ElectionMethod_List", resourceCulture);
            }
        }

        internal static string ElectionOutcome {
            get {
                return ResourceManager.GetString("ElectionOutcome", resourceCulture);
            }
        }

        internal static string ElectionOutcome_NotElected {
            get {
                return ResourceManager.GetString("ElectionOutcome_NotElected", resourceCulture);
            }
        }

        internal static string ElectionOutcome_Elected {
            get {
                return ResourceManager.GetString("ElectionOutcome_Elected", resourceCulture);
            }
        }

        internal static string ElectionOutcome_Alternate {
            get {
                return ResourceManager.GetString("ElectionOutcome_Alternate", resourceCulture);
            }
        }

        internal static string BoardRole {
            get {
                return ResourceManager.GetString("BoardRole", resourceCulture);
            }
        }

        internal static string BoardRole_President {
            get {
                return ResourceManager.GetString("BoardRole_President", resourceCulture);
            }
        }

        internal static string BoardRole_VicePresident {
            get {
                return ResourceManager.GetString("BoardRole_VicePresident", resourceCulture);
            }
        }

        internal static string BoardRole_SecretaryGeneral {
            get {
                return ResourceManager.GetString("BoardRole_SecretaryGeneral", resourceCulture);
            }
        }

        internal static string BoardRole_Treasurer {
            get {
                return ResourceManager.GetString("BoardRole_Treasurer", resourceCulture);
            }
        }

        internal static string BoardRole_Member {
            get {
                return ResourceManager.GetString("BoardRole_Member", resourceCulture);
            }
        }

        internal static string BoardRole_Alternate {
            get {
                return ResourceManager.GetString("BoardRole_Alternate", resourceCulture);
            }
        }

        internal static string BoardRole_Other {
            get {
                return ResourceManager.GetString("BoardRole_Other", resourceCulture);
            }
        }

        internal static string BenefitStatus {
            get {
                return ResourceManager.GetString("BenefitStatus", resourceCulture);
            }
        }

        internal static string BenefitStatus_Pending {
            get {
                return ResourceManager.GetString("BenefitStatus_Pending", resourceCulture);
            }
        }

        internal static string BenefitStatus_Approved {
            get {
                return ResourceManager.GetString("BenefitStatus_Approved", resourceCulture);
            }
        }

        internal static string BenefitStatus_Rejected {
            get {
                return ResourceManager.GetString("BenefitStatus_Rejected", resourceCulture);
            }
        }

        internal static string BenefitLimit {
            get {
                return ResourceManager.GetString("BenefitLimit", resourceCulture);
            }
        }

        internal static string BenefitLimit_None {
            get {
                return ResourceManager.GetString("BenefitLimit_None", resourceCulture);
            }
        }

        internal static string BenefitLimit_OncePerYear {
            get {
                return ResourceManager.GetString("BenefitLimit_OncePerYear", resourceCulture);
            }
        }

        internal static string BenefitLimit_Once {
            get {
                return ResourceManager.GetString("BenefitLimit_Once", resourceCulture);
            }
        }

        internal static string BoardMeetingKind {
            get {
                return ResourceManager.GetString("BoardMeetingKind", resourceCulture);
            }
        }

        internal static string BoardMeetingKind_Regular {
            get {
                return ResourceManager.GetString("BoardMeetingKind_Regular", resourceCulture);
            }
        }

        internal static string BoardMeetingKind_Extraordinary {
            get {
                return ResourceManager.GetString("BoardMeetingKind_Extraordinary", resourceCulture);
            }
        }

        internal static string BoardMeetingStatus {
            get {
                return ResourceManager.GetString("BoardMeetingStatus", resourceCulture);
            }
        }

        internal static string BoardMeetingStatus_Planned {
            get {
                return ResourceManager.GetString("BoardMeetingStatus_Planned", resourceCulture);
            }
        }

        internal static string BoardMeetingStatus_Held {
            get {
                return ResourceManager.GetString("BoardMeetingStatus_Held", resourceCulture);
            }
        }

        internal static string BoardMeetingStatus_Cancelled {
            get {
                return ResourceManager.GetString("BoardMeetingStatus_Cancelled", resourceCulture);
            }
        }

        internal static string MessagePreferenceSource {
            get {
                return ResourceManager.GetString("MessagePreferenceSource", resourceCulture);
            }
        }

        internal static string MessagePreferenceSource_Office {
            get {
                return ResourceManager.GetString("MessagePreferenceSource_Office", resourceCulture);
            }
        }

        internal static string MessagePreferenceSource_Portal {
            get {
                return ResourceManager.GetString("MessagePreferenceSource_Portal", resourceCulture);
            }
        }

        internal static string BudgetStatus {
            get {
                return ResourceManager.GetString("BudgetStatus", resourceCulture);
            }
        }

        internal static string BudgetStatus_Draft {
            get {
                return ResourceManager.GetString("BudgetStatus_Draft", resourceCulture);
            }
        }

        internal static string BudgetStatus_Approved {
            get {
                return ResourceManager.GetString("BudgetStatus_Approved", resourceCulture);
            }
        }

        internal static string BudgetSide {
            get {
                return ResourceManager.GetString("BudgetSide", resourceCulture);
            }
        }

        internal static string BudgetSide_Income {
            get {
                return ResourceManager.GetString("BudgetSide_Income", resourceCulture);
            }
        }

        internal static string BudgetSide_Expense {
            get {
                return ResourceManager.GetString("BudgetSide_Expense", resourceCulture);
            }
        }

        internal static string BankLineStatus {
            get {
                return ResourceManager.GetString("BankLineStatus", resourceCulture);
            }
        }

        internal static string BankLineStatus_MemberPayment {
            get {
                return ResourceManager.GetString("BankLineStatus_MemberPayment", resourceCulture);
            }
        }

        internal static string BankLineStatus_Account {
            get {
                return ResourceManager.GetString("BankLineStatus_Account", resourceCulture);
            }
        }

        internal static string BankLineStatus_Skipped {
            get {
                return ResourceManager.GetString("BankLineStatus_Skipped", resourceCulture);
            }
        }

        internal static string SurveyStatus {
            get {
                return ResourceManager.GetString("SurveyStatus", resourceCulture);
            }
        }

        internal static string SurveyStatus_Draft {
            get {
                return ResourceManager.GetString("SurveyStatus_Draft", resourceCulture);
            }
        }

        internal static string SurveyStatus_Open {
            get {
                return ResourceManager.GetString("SurveyStatus_Open", resourceCulture);
            }
        }

        internal static string SurveyStatus_Closed {
            get {
                return ResourceManager.GetString("SurveyStatus_Closed", resourceCulture);
            }
        }

        internal static string SurveyQuestionKind {
            get {
                return ResourceManager.GetString("SurveyQuestionKind", resourceCulture);
            }
        }

        internal static string SurveyQuestionKind_OneChoice {
            get {
                return ResourceManager.GetString("SurveyQuestionKind_OneChoice", resourceCulture);
            }
        }

        internal static string SurveyQuestionKind_ManyChoices {
            get {
                return ResourceManager.GetString("SurveyQuestionKind_ManyChoices", resourceCulture);
            }
        }

        internal static string SurveyQuestionKind_Words {
            get {
                return ResourceManager.GetString("SurveyQuestionKind_Words", resourceCulture);
            }
        }
    }
}
