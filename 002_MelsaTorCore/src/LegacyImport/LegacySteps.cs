/*
 * Builds, once, the ordered list of steps that copies tables from the old schema into the new one.
 * Each step names a source and a target table and carries column mappings: each mapping is a
 * function from a LegacyRow to the value written to one target column. The Map extension appends a
 * mapping to the step and returns the same step, so mappings chain. Later steps resolve foreign
 * keys with Ref, Resolve or ResolveAny against the names of earlier steps, so the list order is
 * also the dependency order. Some steps add hooks: After actions on the importer, a Rows function
 * that builds rows itself, and Filter with LegacyKey for a second pass over a shared source table.
 */
using Framework.Enums;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Requests;
using MelsaTor.Core.Entities.Transactors;
using System.Data;
using System.Text.Json;

namespace MelsaTor.Core.LegacyImport;

/// <summary>
/// Ο πίνακας μετάβασης από το παλιό σχήμα στο νέο. Η σειρά των βημάτων είναι
/// και η σειρά των εξαρτήσεων: κάθε βήμα επιλύει τις αντιστοιχίες που του
/// δίνει, συνεπώς πρέπει προηγούνται πάντα οι πίνακες στους οποίους αυτές
/// αναφέρονται.
/// </summary>
public static class LegacySteps
{
	/// <summary>
	/// Built in the static initialiser. ParentLinks and VoucherPacketRows look steps up in this
	/// list by name, and they do so only when the importer invokes them, after initialisation has
	/// finished.
	/// </summary>
	public static IReadOnlyList<LegacyStep> All { get; } = Build();

	/// <summary>
	/// The date and text of the earliest history item of a request. The Requests step uses it for
	/// its date and notes.
	/// </summary>
	private sealed record RequestItemInfo(DateTime? Date, string Text);

	/// <summary>
	/// Steps are appended in dependency order. Every Ref("X", …) or Resolve("X", …) below needs
	/// step X to appear above the step that uses it.
	/// </summary>
	private static List<LegacyStep> Build()
	{
		var steps = new List<LegacyStep>();

		// Users are matched to existing tblUser rows by Email, taken from the legacy Username.
		// Password is marked not updatable through the LegacyColumn.Updatable flag.
		steps.Add(Map(Map(
			new LegacyStep { Name = "Logins", Caption = "Χρήστες", SourceTable = "Logins", TargetTable = "tblUser", MatchColumn = "Email", MatchValue = r => r.String("Username") },
			"Email", r => r.String("Username")),
			"Password", r => r.String("Password"), updatable: false));

		// ── Λογιστικά άρθρα ──────────────────────────────────────────────
		steps.Add(Lookup("AccountingArticlesTypes", "Τύποι λογιστικών άρθρων", "AccountingArticlesTypes", "tblAccountingArticleType"));

		// Categories form a tree. ParentLinks runs as the After action and sets ParentId on
		// tblAccountingCategory once the rows exist.
		steps.Add(Map(
			Lookup("AccountingCategories", "Κατηγορίες εσόδων/εξόδων", "AccountingCategories", "tblAccountingCategory", ParentLinks("AccountingCategories", "tblAccountingCategory", "AccountingCategoryId")),
			"Code", r => r.String("Code")));

		// ArticleNo copies the raw AA value without conversion. The article type resolves through
		// the AccountingArticlesTypes step, so that lookup must come first.
		steps.Add(Map(
			Map(Map(Map(Map(Map(Map(
				new LegacyStep { Name = "AccountingArticles", Caption = "Λογιστικά άρθρα", SourceTable = "AccountingArticles", TargetTable = "tblAccountingArticle" },
				"Date", r => r.Date("Date")),
				"ArticleNo", r => r["AA"]),
				"InvoiceNo", r => r.String("InvoiceNo")),
				"Description", r => r.String("Description")),
				"PurchaseDescription", r => r.String("DescriptionPurchase")),
				"AccountingArticleTypeId", r => r.Ref("AccountingArticlesTypes", "Type")),
				"Balance", r => r["Balance"]));

		steps.Add(Lookup("Banks", "Τράπεζες", "Banks", "tblBank"));

		// ── Επαγγελματικά στοιχεία ──────────────────────────────────────
		steps.Add(Lookup("EducationLevels", "Επίπεδα εκπαίδευσης", "EducationLevels", "tblEducationLevel"));

		// The legacy ID column is itself the name: it is both the match value and the Name.
		// Persons later resolves Ref("PaymentTypes", "PaymentType") through the keys this step
		// records.
		steps.Add(Map(
			new LegacyStep { Name = "PaymentTypes", Caption = "Τρόποι πληρωμής", SourceTable = "PaymentTypes", TargetTable = "tblPaymentType", MatchColumn = "Name", MatchValue = r => r.String("ID") },
			"Name", r => r.String("ID")));

		// Each Lookup step matches existing target rows by Name and writes only Name. A missing
		// name becomes the placeholder caption.
		steps.Add(Lookup("RetirementTypes", "Τύποι συνταξιοδότησης", "RetirementTypes", "tblRetirementType"));
		steps.Add(Lookup("RetirementIKATypes", "Τύποι ΙΚΑ", "RetirementIKATypes", "tblRetirementIKAType"));
		steps.Add(Lookup("RetirementIKAConfirmations", "Βεβαιώσεις ΙΚΑ", "RetirementIKAConfirmations", "tblRetirementIKAConfirmation"));
		steps.Add(Lookup("RetirementDurations", "Διάρκειες συνταξιοδότησης", "RetirementDurations", "tblRetirementDuration"));
		steps.Add(Lookup("RetirementCategories", "Κατηγορίες συνταξιοδότησης", "RetirementCategories", "tblRetirementCategory"));
		steps.Add(Lookup("RetirementRepositories", "Ταμεία συνταξιοδότησης", "RetirementRepositories", "tblRetirementRepository"));
		steps.Add(Lookup("WorkRelationships", "Εργασιακές σχέσεις", "WorkRelationships", "tblWorkRelationship"));
		steps.Add(Lookup("Sectors", "Τομείς", "Sectors", "tblSector"));

		// A null name is replaced so that Name is never null. Parent links are filled in
		// afterwards, as for accounting categories.
		steps.Add(Map(
			new LegacyStep { Name = "Locations", Caption = "Περιοχές", SourceTable = "Locations", TargetTable = "tblLocation", After = ParentLinks("Locations", "tblLocation", "LocationId") },
			"Name", r => r.String("Name") ?? "(χωρίς όνομα)"));

		// ── Συναλλασσόμενοι ─────────────────────────────────────────────
		steps.Add(Map(
			Map(
				MapAddress(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(
				new LegacyStep { Name = "LegalPersons", Caption = "Συναλλασσόμενοι (νομικά πρόσωπα)", SourceTable = "LegalPersons", TargetTable = "tblTransactor" },
				"ObjectType", r => r.Importer.ObjectTypeId(typeof(Transactor)), updatable: false),
				"Name", r => r.String("FullTitle") ?? r.String("CommercialTitle")),
				"CommercialName", r => r.String("CommercialTitle")),
				"TaxNumber", r => r.String("AFM")),
				"TaxOffice", r => r.String("DOY")),
				"LegalStatus", r => r.String("LegalStatus")),
				"FirmActivities", r => r.String("Activity")),
				"RegistrationDate", r => r.Date("CoopStartDate")),
				"StopDate", r => r.Date("CoopEndDate")),
				"Active", r => r.Date("CoopEndDate") is not { } end || end > DateTime.Today)),
				"VoucherInstallments", r => r.Int("VoucherInstallments")),
				"VoucherCommission", r => r.Int("VoucherCommission")));

		// Several steps write into tblTransactor. The ObjectType column tells the rows apart, and
		// it is set only on insert, since it is not updatable. Protocol entities also get a parent
		// hierarchy on TransactorId.
		steps.Add(Map(Map(
			new LegacyStep { Name = "ProtocolEntities", Caption = "Φορείς πρωτοκόλλου", SourceTable = "ProtocolEntities", TargetTable = "tblTransactor", After = ParentLinks("ProtocolEntities", "tblTransactor", "TransactorId") },
			"ObjectType", r => r.Importer.ObjectTypeId(typeof(Transactor)), updatable: false),
			"Name", r => r.String("Name") ?? "(χωρίς όνομα)"));

		// The member step is assembled in three chained pieces. Each Map returns the same
		// instance, so the persons variable keeps collecting columns until the step is added
		// below. Every Ref here depends on the lookup steps above.
		var persons = Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "Persons", Caption = "Μέλη", SourceTable = "Persons", TargetTable = "tblTransactor" },
			"ObjectType", r => r.Importer.ObjectTypeId(typeof(Member)), updatable: false),
			"RegCode", r => r.String("RegisterID")),
			"FirstName", r => r.String("Given")),
			"LastName", r => r.String("Family")),
			"FatherName", r => r.String("Father")),
			"MotherName", r => r.String("Mother")),
			"SpouseName", r => r.String("Spouse")),
			"SectorId", r => r.Ref("Sectors", "SectorID")),
			"LocationId", r => r.Ref("Locations", "LocationID")),
			"DateOfBirth", r => r.Date("BirthDate")),
			"RegisterDate", r => r.Date("RegisterDate")),
			"UnRegisterDate", r => r.Date("UnregisterDate")),
			"PaymentTypeId", r => r.Ref("PaymentTypes", "PaymentType")),
			"PayrollCode", r => r.String("PayrollID")),
			"PayrollAmount", r => r.Decimal("Payroll"));

		// Retirement fields. The seven Ref calls need the Retirement* lookup steps, which are all
		// added earlier.
		persons = Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(
			persons,
			"RetirementDate", r => r.Date("RetirementDate")),
			"RetirementTypeId", r => r.Ref("RetirementTypes", "RetirementTypeID")),
			"RetirementIKATypeId", r => r.Ref("RetirementIKATypes", "RetirementIKATypeID")),
			"RetirementIKAConfirmationId", r => r.Ref("RetirementIKAConfirmations", "RetirementIKAConfirmationID")),
			"RetirementDurationId", r => r.Ref("RetirementDurations", "RetirementDurationID")),
			"RetirementCategoryId", r => r.Ref("RetirementCategories", "RetirementCategoryID")),
			"RetirementRepositoryId", r => r.Ref("RetirementRepositories", "RetirementRepositoryID")),
			"RetirementRulling", r => r.String("RetirementRulling")),
			"RetirementAmount", r => r.Decimal("RetirementAmount")),
			"RetirementYears", r => r.Int("RetirementYears")),
			"RetirementPensionN612", r => r.Bool("RetirementPensionN612")),
			"RetirementAgeReductionPerc", r => r.Decimal("RetirementAgeReductionPerc")),
			"RetirementDisabilityPerc", r => r.Decimal("RetirementDisabilityPerc")),
			"IDNumber", r => r.String("IDNumber"));

		// MapAddress sits in the middle of the chain and adds its six address and phone columns
		// between Notes and EducationLevelId. The step is added to the list only here.
		steps.Add(Map(Map(Map(Map(Map(Map(Map(Map(Map(
			MapAddress(Map(Map(Map(Map(Map(
			persons,
			"TaxNumber", r => r.String("VATID")),
			"AMKA", r => r.String("AMKA")),
			"Mobile", r => r.String("MobilePhone")),
			"Email", r => r.String("Email")),
			"Notes", r => r.String("Notes"))),
			"EducationLevelId", r => r.Ref("EducationLevels", "EducationLevelID")),
			"IsBloodDonor", r => r.Bool("IsBloodDonor")),
			"BloodDonorCode", r => r.String("BloodDonorID")),
			"BloodType", r => BloodTypeOf(r)),
			"WorkRelationshipId", r => r.Ref("WorkRelationships", "WorkRelationshipID")),
			"DIASCode", r => r.String("AMDias")),
			"AdjuvantCode", r => r.String("AMEpikourikou")),
			"BirthPlace", r => r.String("BirthPlace")),
			"Card", r => r.Int("Card")));

		// Gender maps Sex 0 to 0 and 1 to 1. Any other value, null included, becomes null.
		// ParentId links the child to the member imported by the Persons step.
		steps.Add(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "PersonChildren", Caption = "Παιδιά μελών", SourceTable = "PersonChildren", TargetTable = "tblTransactor" },
			"ObjectType", r => r.Importer.ObjectTypeId(typeof(Child)), updatable: false),
			"ParentId", r => r.Ref("Persons", "PersonID")),
			"FirstName", r => r.String("Given")),
			"LastName", r => r.String("Family")),
			"Gender", r => r.Int("Sex") is 0 ? 0 : r.Int("Sex") is 1 ? 1 : null),
			"DateOfBirth", r => r.Date("BirthDate")));

		// ── Εκδηλώσεις ──────────────────────────────────────────────────
		steps.Add(Map(Map(Map(Map(
			new LegacyStep { Name = "Events", Caption = "Εκδηλώσεις", SourceTable = "Events", TargetTable = "tblEvent" },
			"Title", r => r.String("Title")),
			"DateStart", r => r.Date("DateStart")),
			"DateEnd", r => r.Date("DateEnd")),
			"Location", r => r.String("Location")));

		// Index falls back to 0 when AA is empty, so the column is never null.
		steps.Add(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "EventParticipants", Caption = "Συμμετέχοντες εκδηλώσεων", SourceTable = "EventParticipants", TargetTable = "tblEventParticipant" },
			"EventId", r => r.Ref("Events", "EventID")),
			"TransactorId", r => r.Ref("Persons", "PersonID")),
			"Index", r => r.Int("AA") ?? 0),
			"Admitted", r => r.Bool("Admitted")),
			"Completed", r => r.Bool("Completed")));

		// ── Μηνύματα ────────────────────────────────────────────────────
		steps.Add(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "Emails", Caption = "Email", SourceTable = "Emails", TargetTable = "tblMessage" },
			"ObjectType", r => r.Importer.ObjectTypeId(typeof(Email)), updatable: false),
			"DateSent", r => r.Date("TimeStamp")),
			"Subject", r => r.String("Subject") ?? "(χωρίς θέμα)"),
			"Body", r => r.String("Body")),
			"ExternalId", r => r.String("MailGunID")));

		// A missing address becomes an empty string rather than null. MessageId resolves through
		// the Emails step, so email messages must be imported first.
		steps.Add(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "EmailRecipients", Caption = "Παραλήπτες email", SourceTable = "EmailRecipients", TargetTable = "tblMessageRecipient" },
			"MessageId", r => r.Ref("Emails", "EmailID")),
			"TransactorId", r => r.Ref("Persons", "PersonID")),
			"Recipient", r => r.String("Email") ?? string.Empty),
			"ExternalId", r => r.String("MessageID")),
			"Result", r => r.String("Result")),
			"ResultJson", r => r.String("Message")));

		// The SMS text goes into Subject, with a placeholder when it is empty. The entity type is
		// written with its full namespace.
		steps.Add(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "SMS", Caption = "SMS", SourceTable = "SMS", TargetTable = "tblMessage" },
			"ObjectType", r => r.Importer.ObjectTypeId(typeof(MelsaTor.Core.Entities.Messages.SMS)), updatable: false),
			"DateSent", r => r.Date("TimeStamp")),
			"Subject", r => r.String("Message") ?? "(χωρίς κείμενο)"),
			"Cost", r => r.Decimal("Cost")),
			"ExternalId", r => r.String("ExternalID")));

		// ResultJson packs three legacy fields into one JSON object, for example
		// {"Status":"x","ErrorCode":null,"DateDone":null}. Null fields stay in the JSON.
		steps.Add(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "SMSRecipients", Caption = "Παραλήπτες SMS", SourceTable = "SMSRecipients", TargetTable = "tblMessageRecipient" },
			"MessageId", r => r.Ref("SMS", "SMSID")),
			"TransactorId", r => r.Ref("Persons", "PersonID")),
			"Recipient", r => r.String("MobilePhone") ?? string.Empty),
			"ExternalId", r => r.String("ExternalID")),
			"Result", r => r.String("Status")),
			"ResultJson", r => JsonSerializer.Serialize(new { Status = r.String("Status"), ErrorCode = r.String("ErrorCode"), DateDone = r.Date("DateDone") })));

		// ── Εισφορές και διατακτικές ────────────────────────────────────
		steps.Add(Map(Map(Map(
			new LegacyStep { Name = "VoucherInstallmentsTemplate", Caption = "Δόσεις διατακτικών ανά ποσό", SourceTable = "VoucherInstallmentsTemplate", TargetTable = "tblMemberVoucherInstallmentDefinition" },
			"MinAmount", r => r.Decimal("MinAmount")),
			"MaxAmount", r => r.Decimal("MaxAmount")),
			"Installments", r => r.Int("Installments")));

		// Δεν έχουν δική τους ταυτότητα στο παλιό· αντλούνται από τις γραμμές των
		// διατακτικών (βλ. VoucherPacketRows).
		steps.Add(Map(Map(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "VoucherPackets", Caption = "Πακέτα διατακτικών", SourceTable = "Vouchers", TargetTable = "tblVoucherPacket", Rows = VoucherPacketRows },
			"RegCode", r => Digits(r, "Packet")),
			"TransactorId", r => r.Ref("LegalPersons", "LegalPersonID")),
			"DateReturned", r => r.Date("DateReturned")),
			"Status", r => r.Int("InstallmentCount") > 0 ? (int)VoucherPacketStatus.InstallmentsCreated : (int)VoucherPacketStatus.Returned),
			"VoucherCount", r => r.Int("VoucherCount")),
			"VoucherAmountUsed", r => r.Decimal("VoucherAmountUsed")),
			"InstallmentCount", r => r.Int("InstallmentCount")),
			"InstallmentAmount", r => r.Decimal("InstallmentAmount")));

		// RegCode keeps only the digits of AA, through Digits. The five money columns default to
		// 0m. ExpirationDate adds Options.VoucherExpireMonths to DateIssued, and AddMonths clamps
		// to the last day of the resulting month. VoucherPacketId resolves by the same packet key
		// that VoucherPacketRows uses as each packet's ID, so VoucherPackets must come first.
		steps.Add(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "Vouchers", Caption = "Διατακτικές", SourceTable = "Vouchers", TargetTable = "tblVoucher" },
			"RegCode", r => Digits(r, "AA")),
			"TransactorId", r => r.Ref("Persons", "PersonID")),
			"PayrollAmount", r => r.Decimal("Payroll") ?? 0m),
			"MaxAmount", r => r.Decimal("MaxAmount") ?? 0m),
			"Remain", r => r.Decimal("Remain") ?? 0m),
			"Unused", r => r.Decimal("Unused") ?? 0m),
			"Total", r => r.Decimal("Total") ?? 0m),
			"DateIssued", r => r.Date("DateIssued")),
			"ExpirationDate", r => r.Date("DateIssued")?.AddMonths(r.Importer.Options.VoucherExpireMonths)),
			"AmountIssued", r => r.Decimal("AmountIssued")),
			"Status", r => r.Int("Status")),
			"ApprovalPresident", r => Approval(r, "ApprovalPresident")),
			"ApprovalPresidentDate", r => r.Date("ApprovalPresidentDate")),
			"ApprovalGSecretary", r => Approval(r, "ApprovalGSecretary")),
			"ApprovalGSecretaryDate", r => r.Date("ApprovalGSecretaryDate")),
			"ApprovalMember", r => Approval(r, "ApprovalPerson")),
			"DateUsed", r => r.Date("DateUsed")),
			"AmountUsed", r => r.Decimal("AmountUsed")),
			"InvoiceNo", r => r.String("InvoiceNo")),
			"VoucherPacketId", r => { var key = PacketKey(r); return key is null ? null : r.Importer.Resolve("VoucherPackets", key, "Vouchers.Packet"); }));

		// Δόσεις των πακέτων διατακτικών.
		steps.Add(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "InstallmentsLegalPersons", Caption = "Δόσεις πακέτων διατακτικών", SourceTable = "InstallmentsLegalPersons", TargetTable = "tblInstallment" },
			"ObjectType", r => r.Importer.ObjectTypeId(typeof(VoucherPacketInstallment)), updatable: false),
			"VoucherPacketId", r => { var key = PacketKey(r); return key is null ? null : r.Importer.Resolve("VoucherPackets", key, "InstallmentsLegalPersons.Packet"); }),
			"TransactorId", r => r.Ref("LegalPersons", "LegalPersonID")),
			"Amount", r => r.Decimal("Ammount")),
			"DateDue", r => r.Date("DateDue")),
			"Notes", r => r.String("Notes")));

		// The batch due date comes from the legacy MonthStart. The amount is read from the column
		// spelled "Ammount", as in the other installment tables.
		steps.Add(Map(Map(Map(
			new LegacyStep { Name = "InstallmentsBatch", Caption = "Πακέτα εισφορών", SourceTable = "InstallmentsBatch", TargetTable = "tblSubscriptionBatch" },
			"DateDue", r => r.Date("MonthStart")),
			"Amount", r => r.Decimal("Ammount")),
			"Notes", r => r.String("Notes")));

		// The ObjectType is chosen per row by InstallmentType and, unlike the other ObjectType
		// mappings, is left updatable. VoucherId is resolved only when the source has a VoucherID
		// column; otherwise it is null.
		steps.Add(Map(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "Installments", Caption = "Εισφορές μελών", SourceTable = "Installments", TargetTable = "tblInstallment" },
			"ObjectType", r => r.Importer.ObjectTypeId(InstallmentType(r))),
			"SubscriptionBatchId", r => r.Ref("InstallmentsBatch", "BatchID")),
			"VoucherId", r => r.Has("VoucherID") ? r.Ref("Vouchers", "VoucherID") : null),
			"TransactorId", r => r.Ref("Persons", "PersonID")),
			"Amount", r => r.Decimal("Ammount")),
			"DateDue", r => r.Date("DateDue")),
			"Notes", r => r.String("Notes")));

		// Έξοδα και πληρωμές γίνονται Συναλλαγές του αντίστοιχου είδους.
		steps.Add(Transactions("Expenses", "Έξοδα", TransactionType.CashOut));
		// Payments becomes a step name. PaymentInstallments later resolves Ref("Payments", "ID")
		// against it, so this step must come before it.
		steps.Add(Transactions("Payments", "Πληρωμές", TransactionType.CashIn));

		// Εξοφλήσεις εισφορών: μόνο όσες αφορούσαν εισφορά.
		steps.Add(Map(Map(
			new LegacyStep { Name = "PaymentInstallments", Caption = "Εξοφλήσεις εισφορών", SourceTable = "Payments", TargetTable = "tblInstallmentTransaction", LegacyKey = r => r.String("ID") is { } id ? $"LINK-{id}" : null, Filter = r => r.Has("InstallmentID") && r.Guid("InstallmentID") is not null },
			"InstallmentId", r => r.Ref("Installments", "InstallmentID")),
			"TransactionId", r => r.Ref("Payments", "ID")));

		// ── Πρωτόκολλο ───────────────────────────────────────────────────
		steps.Add(Lookup("ProtocolDocumentTypes", "Τύποι εγγράφων πρωτοκόλλου", "ProtocolDocumentTypes", "tblRegistryDocumentType"));
		steps.Add(Lookup("ProtocolFolders", "Φάκελοι πρωτοκόλλου", "ProtocolFolders", "tblRegistryFolder"));
		steps.Add(Lookup("ProtocolHandlingTypes", "Τρόποι διακίνησης πρωτοκόλλου", "ProtocolHandlingTypes", "tblRegistryHandlingType"));
		steps.Add(Lookup("ProtocolPhysicalFolders", "Φυσικοί φάκελοι πρωτοκόλλου", "ProtocolPhysicalFolders", "tblRegistryPhysicalFolder"));
		steps.Add(Lookup("ProtocolRequirementTypes", "Απαιτήσεις πρωτοκόλλου", "ProtocolRequirementTypes", "tblRegistryRequirementType"));
		// After the registry statuses are imported, MarkFinishedStatuses runs the stored procedure
		// if it exists.
		steps.Add(Lookup("ProtocolStatus", "Καταστάσεις πρωτοκόλλου", "ProtocolStatus", "tblRegistryStatus",
			MarkFinishedStatuses));

		// Type "I" in any case gives Inbound. Anything else, null included, gives Outbound. Sender
		// and recipient are resolved with ResolveAny, which is given ProtocolEntities,
		// LegalPersons and Persons in that order, because a legacy author ID can point into any of
		// the three.
		steps.Add(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "Protocol", Caption = "Πρωτόκολλο", SourceTable = "Protocol", TargetTable = "tblRegistry" },
			"RegistryType", r => string.Equals(r.String("Type"), "I", StringComparison.OrdinalIgnoreCase) ? (int)RegistryType.Inbound : (int)RegistryType.Outbound),
			"RegCode", r => r["ProtocolNumber"]),
			"Date", r => r.Date("Date")),
			"Subject", r => r.String("Subject") ?? "(χωρίς θέμα)"),
			"RegistryHandlingTypeId", r => r.Ref("ProtocolHandlingTypes", "HandlingTypeID")),
			"RegistryDocumentTypeId", r => r.Ref("ProtocolDocumentTypes", "DocumentTypeID")),
			"RegistryRequirementTypeId", r => r.Ref("ProtocolRequirementTypes", "RequirementTypeID")),
			"ProcessDateDue", r => r.Date("ProcessDue")),
			"RegistryStatusId", r => r.Ref("ProtocolStatus", "StatusID")),
			"RegistryFolderId", r => r.Ref("ProtocolFolders", "FolderID")),
			"RegistryPhysicalFolderId", r => r.Ref("ProtocolPhysicalFolders", "PhysicalFolderID")),
			"SenderTransactorId", r => r.Importer.ResolveAny(r["SenderAuthorID"], "Protocol.SenderAuthorID", "ProtocolEntities", "LegalPersons", "Persons")),
			"SenderRegCode", r => r.String("SenderProtocolNumber")),
			"SenderDate", r => r.Date("SenderDate")),
			"RecipientTransactorId", r => r.Importer.ResolveAny(r["RecipientAuthorID"], "Protocol.RecipientAuthorID", "ProtocolEntities", "LegalPersons", "Persons")),
			"Notes", r => r.String("Notes")));

		// This second pass over Protocol prefixes each key with "REL-", as PaymentInstallments
		// does with "LINK-", so its keys stay distinct from the plain IDs of the Protocol step.
		// Filter keeps only rows with a non-null RelevantID. Both ends resolve through the
		// Protocol step.
		steps.Add(Map(Map(
			new LegacyStep { Name = "ProtocolRelations", Caption = "Σχετικά πρωτόκολλα", SourceTable = "Protocol", TargetTable = "tblRegistryRelated", LegacyKey = r => r.String("ID") is { } id ? $"REL-{id}" : null, Filter = r => r.Has("RelevantID") && r.Guid("RelevantID") is not null },
			"RegistryId", r => r.Ref("Protocol", "ID")),
			"RelatedId", r => r.Ref("Protocol", "RelevantID")));

		// ── Αιτήματα ─────────────────────────────────────────────────────
		steps.Add(Lookup("RequestTypes", "Κατηγορίες αιτημάτων", "RequestTypes", "tblRequestCategory"));

		// Statuses are matched by Name. Only the last mapping, Type fixed to 0, is marked not
		// updatable, because the flag belongs to that single Map call. The finished-status
		// procedure runs again after this step.
		steps.Add(Map(Map(Map(
			new LegacyStep { Name = "RequestStatuses", Caption = "Καταστάσεις αιτημάτων", SourceTable = "RequestStatuses", TargetTable = "tblRequestStatus", MatchColumn = "Name", MatchValue = r => r.String("Name"), After = MarkFinishedStatuses },
			"Index", r => r.Int("Index") ?? 0),
			"Name", r => r.String("Name")),
			"Type", r => 0,
			updatable: false));

		// Date tries the earliest history item, then TimeStamp, then today, so it is never null.
		// Title is read from the legacy Index column. Date and Notes each call FirstRequestItem,
		// and both calls go through the importer cache.
		steps.Add(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "Requests", Caption = "Αιτήματα", SourceTable = "Requests", TargetTable = "tblRequest" },
			"TransactorId", r => r.Ref("Persons", "PersonID")),
			"RequestCategoryId", r => r.Ref("RequestTypes", "TypeID")),
			"Date", r => FirstRequestItem(r)?.Date ?? r.Date("TimeStamp") ?? DateTime.Today),
			"Title", r => r.String("Index")),
			"Notes", r => FirstRequestItem(r)?.Text));

		// A history item without its own person falls back to the person of its request, through
		// RequestPerson.
		steps.Add(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "RequestItems", Caption = "Ιστορικό αιτημάτων", SourceTable = "RequestItems", TargetTable = "tblRequestHistory" },
			"RequestId", r => r.Ref("Requests", "RequestID")),
			"TransactorId", r => r.Ref("Persons", "PersonID") ?? RequestPerson(r)),
			"Date", r => r.Date("Date")),
			"RequestStatusId", r => r.Ref("RequestStatuses", "StatusID")),
			"Notes", r => r.String("Request")));

		// ── Δίκες ───────────────────────────────────────────────────────
		steps.Add(Lookup("LawsuitTypes", "Είδη αγωγών", "LawsuitTypes", "tblLawsuitType"));
		steps.Add(Lookup("TrialResults", "Αποτελέσματα αγωγών", "TrialResults", "tblLawsuitResult"));
		// Courts and law firms get a phone and a one-line address from MapContact, on top of the
		// Name lookup.
		steps.Add(MapContact(Lookup("Courts", "Δικαστήρια", "Courts", "tblCourt")));
		steps.Add(MapContact(Lookup("LawFirms", "Δικηγορικά γραφεία", "LawFirms", "tblLawFirm")));

		steps.Add(Map(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "Lawsuits", Caption = "Αγωγές (δικόγραφα)", SourceTable = "Lawsuits", TargetTable = "tblLawsuit" },
			"FilingNumber", r => r.String("ApplicationAct")),
			"FilingDate", r => r.Date("ApplicationDate")),
			"CourtId", r => r.Ref("Courts", "CourtID")),
			"LawFirmId", r => r.Ref("LawFirms", "LawFirmID")),
			"HearingDate", r => r.Date("TrialDate")),
			"LawsuitResultId", r => r.Ref("TrialResults", "TrialResultID")),
			"WebCode", r => r.String("AA")));

		// Date falls back from DateReceived to LawyerDate to today. Concerns is Spouse only when
		// IsFor is true; false or null gives Self. Position is written only when the lawsuit
		// reference resolves; otherwise it is null.
		steps.Add(Map(Map(Map(Map(Map(Map(Map(Map(Map(Map(
			new LegacyStep { Name = "PersonLawsuits", Caption = "Αιτήματα αγωγών", SourceTable = "PersonLawsuits", TargetTable = "tblLawsuitApplication" },
			"TransactorId", r => r.Ref("Persons", "PersonID")),
			"Date", r => r.Date("DateReceived") ?? r.Date("LawyerDate") ?? DateTime.Today),
			"LawsuitTypeId", r => r.Ref("LawsuitTypes", "TypeID")),
			"ApplicationNumber", r => r.String("AA")),
			"Concerns", r => r.Bool("IsFor") == true ? (int)LawsuitConcerns.Spouse : (int)LawsuitConcerns.Self),
			"LawFirmId", r => r.Ref("LawFirms", "LawFirmID")),
			"LawyerDate", r => r.Date("LawyerDate")),
			"LawsuitId", r => r.Ref("Lawsuits", "LawsuitID")),
			"Position", r => r.Ref("Lawsuits", "LawsuitID") is not null ? r.Int("ApplicationIndex") : null),
			"Notes", r => r.String("Notes")));

		return steps;
	}

	/// <summary>
	/// Προσθέτει στο βήμα μία αντιστοίχιση στήλης. Επιστρέφει το ίδιο βήμα ώστε η
	/// αρχικοποίηση να καταγράφει το κύριο μέρος του πίνακα χωρίς επαναλήψεις.
	/// </summary>
	private static LegacyStep Map(this LegacyStep step, string column, Func<LegacyRow, object?> value, bool updatable = true)
	{
		// Columns is a list, so mappings keep the order in which they are chained. The step is
		// changed in place and returned.
		step.Columns.Add(new LegacyColumn { Column = column, Value = value, Updatable = updatable });
		return step;
	}

	/// <summary>
	/// Απλός κατάλογος με τίτλο, όπως οι πίνακες που αποτελούν παραμέτρους (τύποι αγωγών,
	/// αιτήσεων, ταμείων κ.ά.). Ταυτίζεται με εγγραφή υπάρχουσα στον προορισμό.
	/// </summary>
	private static LegacyStep Lookup(string name, string caption, string sourceTable, string targetTable,
		Action<LegacyImporter>? after = null) =>
		new LegacyStep { Name = name, Caption = caption, SourceTable = sourceTable, TargetTable = targetTable,
			MatchColumn = "Name", MatchValue = r => r.String("Name"), After = after }
			.Map("Name", r => r.String("Name") ?? "(χωρίς όνομα)");

	/// <summary>
	/// Μεταφέρει τη διεύθυνση και τα τηλέφωνα από τα αναλυμένα πεδία. Αν λείπουν
	/// οδός και αριθμός, κρατιέται η αυτούσια διεύθυνση.
	/// </summary>
	private static LegacyStep MapAddress(this LegacyStep step)
	{
		// Joins Route and StreetNumber with a space and skips only nulls. For example, Route
		// "Main" with a null number gives "Main". When both are null the join is empty and the
		// whole Address column is used instead.
		static string? Street(LegacyRow row)
		{
			var value = string.Join(" ", new[] { row.String("Route"), row.String("StreetNumber") }.Where(s => s is not null));
			return value.Length > 0 ? value : row.String("Address");
		}

		// Each call appends one column to the same step. Phone comes from PersonalPhone; WorkPhone
		// comes from WorkPhone.
		return step
			.Map("Address", r => Street(r))
			.Map("Area", r => r.String("Locality"))
			.Map("City", r => r.String("AdministrativeAreaLevel2"))
			.Map("PostCode", r => r.String("PostalCode"))
			.Map("Phone", r => r.String("PersonalPhone"))
			.Map("WorkPhone", r => r.String("WorkPhone"));
	}

	/// <summary>
	/// Ίδιο με τη <see cref="MapAddress"/>, αλλά για φορέα (δικαστήριο,
	/// δικηγορικό γραφείο), του οποίου η διεύθυνση αποθηκεύεται ενιαία σε μία γραμμή.
	/// </summary>
	private static LegacyStep MapContact(this LegacyStep step) =>
		step.Map("Phone", r => r.String("WorkPhone"))
			.Map("Address", r =>
			{
				// Street is built from route and number, the second line from postcode and
				// locality, each part dropping nulls.
				var street = string.Join(" ", new[] { r.String("Route"), r.String("StreetNumber") }.Where(s => s is not null));
				var postCode = string.Join(" ", new[] { r.String("PostalCode"), r.String("Locality") }.Where(s => s is not null));
				var city = r.String("AdministrativeAreaLevel2");
				// The city is dropped when it equals the locality. For example, street "Main 5",
				// postcode "12345", locality "X" and city "X" give "Main 5, 12345 X". Empty parts
				// are removed, and the result is null when nothing remains.
				var lines = new[] { street, postCode, city == r.String("Locality") ? null : city }
					.Where(s => !string.IsNullOrEmpty(s)).ToList();
				return lines.Count > 0 ? string.Join(", ", lines) : null;
			});

	/// <summary>
	/// TransactorId first tries the PersonID reference, when that column exists. If that fails, it
	/// looks up a tblTransactor row whose TaxNumber equals AFM. The date falls back from DatePaid
	/// to TimeStamp, and InvoiceNo falls back to RealID.
	/// </summary>
	private static LegacyStep Transactions(string name, string caption, TransactionType type) =>
		new LegacyStep { Name = name, Caption = caption, SourceTable = name, TargetTable = "tblTransaction" }
			.Map("ObjectType", r => r.Importer.ObjectTypeId(typeof(Transaction)), updatable: false)
			.Map("TransactionType", r => (int)type, updatable: false)
			.Map("TransactorId", r => (r.Has("PersonID") ? r.Ref("Persons", "PersonID") : null) ?? r.Importer.Lookup("tblTransactor", "TransactorId", "TaxNumber", r.String("AFM")))
			.Map("AccountingCategoryId", r => r.Ref("AccountingCategories", "AccountingCategoryID"))
			.Map("AccountingArticleId", r => r.Ref("AccountingArticles", "AccountingArticleID"))
			.Map("BankId", r => r.Ref("Banks", "BankID"))
			.Map("Amount", r => r.Decimal("Ammount"))
			.Map("TransactionDate", r => r.Date("DatePaid") ?? r.Date("TimeStamp"))
			.Map("InvoiceNo", r => r.String("InvoiceNo") ?? r.String("RealID"))
			.Map("Notes", r => TransactionNotes(r));

	/// <summary>
	/// Εγγραφή με όνομα αλλά χωρίς συναλλασσόμενο: το όνομα (και το ΑΦΜ)
	/// προστίθεται στις σημειώσεις.
	/// </summary>
	private static string? TransactionNotes(LegacyRow r)
	{
		// The notes are kept unchanged when there is no Name column, when PersonID holds a GUID,
		// or when the AFM lookup finds a transactor. The && binds tighter than ||, so the PersonID
		// test only applies when the column exists.
		var notes = r.String("Notes");
		if (!r.Has("Name") || r.Has("PersonID") && r.Guid("PersonID") is not null ||
			r.Importer.Lookup("tblTransactor", "TransactorId", "TaxNumber", r.String("AFM")) is not null)
			return notes;

		// Name and "(ΑΦΜ …)" are joined, skipping nulls. For example, name "X", AFM "1" and notes
		// "n" give "n - X (ΑΦΜ 1)".
		var name = string.Join(" ", new[] { r.String("Name"), r.String("AFM") is { } afm ? $"(ΑΦΜ {afm})" : null }.Where(s => s is not null));
		// Both parts are null, so there is nothing to append.
		if (name.Length == 0)
			return notes;

		return string.IsNullOrEmpty(notes) ? name : $"{notes} - {name}";
	}

	/// <summary>
	/// Σημαίνει τις ολοκληρωμένες καταστάσεις μέσω της αποθηκευμένης διαδικασίας
	/// MarkFinishedStatuses, εφόσον αυτή υπάρχει.
	/// </summary>
	private static void MarkFinishedStatuses(LegacyImporter importer) =>
		importer.Execute("IF OBJECT_ID('dbo.MarkFinishedStatuses') IS NOT NULL EXEC [dbo].[MarkFinishedStatuses]");

	/// <summary>
	/// Μετά την εισαγωγή, συνδέει κάθε εγγραφή με τη γονική της (ParentID), αγνοώντας
	/// όσες αναφέρονται στον εαυτό τους.
	/// </summary>
	private static Action<LegacyImporter> ParentLinks(string stepName, string targetTable, string keyColumn) =>
		importer =>
		{
			// Finds the step by name to read its source table. This runs only when the importer
			// invokes the action, after All exists.
			var step = LegacySteps.All.First(s => s.Name == stepName);
			var data = importer.GetSourceTable(step.SourceTable);
			// A source without a ParentID column has no hierarchy to link.
			if (!data.Columns.Contains("ParentID"))
				return;

			var links = new List<(int Key, int Parent)>();

			foreach (DataRow row in data.Rows)
			{
				if (row["ParentID"] == DBNull.Value)
					continue;

				// Both the row and its parent resolve through the keys of the same step. Pairs
				// where either is unresolved, or where a row points to itself, are dropped.
				var key = importer.Resolve(stepName, row["ID"], stepName + ".ID");
				var parent = importer.Resolve(stepName, row["ParentID"], stepName + ".ParentID");
				if (key is not null && parent is not null && key != parent)
					links.Add((key.Value, parent.Value));
			}

			// All collected pairs are sent to UpdateLinks in one call, keyed by keyColumn and
			// setting ParentId.
			importer.UpdateLinks(targetTable, keyColumn, "ParentId", links);
		};

	/// <summary>
	/// Η ομάδα αίματος αντιστοιχίζεται μέσω του ονόματός της στον πίνακα BloodTypes·
	/// όποια δεν αναγνωρίζεται μένει κενή, με προειδοποίηση στο ημερολόγιο.
	/// </summary>
	private static object? BloodTypeOf(LegacyRow r)
	{
		// A null BloodTypeID gives null without a warning.
		var id = r.Int("BloodTypeID");
		if (id is null)
			return null;

		// A map from ID to name, with all spaces removed from the name, so "0 +" becomes "0+".
		// Rows with a null ID are skipped, and a repeated ID keeps the last name.
		var names = r.Importer.Cache("BloodTypes", () =>
		{
			var dictionary = new Dictionary<int, string?>();
			foreach (DataRow row in r.Importer.GetSourceTable("BloodTypes").Rows)
				if (row["ID"] != DBNull.Value)
					dictionary[Convert.ToInt32(row["ID"])] = row["Name"]?.ToString()?.Replace(" ", string.Empty);
			return dictionary;
		});

		// An ID that is not in BloodTypes gives null with no warning.
		if (!names.TryGetValue(id.Value, out var name))
			return null;

		// The name is compared exactly, with ordinal equality, so it must contain the same
		// characters as the cases below. Any other name falls to null.
		var type = name switch
		{
			"ΑΓΝ" => (BloodType?)BloodType.None,
			"0+" => BloodType.OPlus,
			"0-" => BloodType.OMinus,
			"Α" => BloodType.A,
			"Α1+" => BloodType.A1Plus,
			"Α1-" => BloodType.A1Minus,
			"Α1Β+" => BloodType.A1BPlus,
			"Α1Β-" => BloodType.A1BMinus,
			"Α2+" => BloodType.A2Plus,
			"Α2-" => BloodType.A2Minus,
			"Α2Β+" => BloodType.A2BPlus,
			"Α2Β-" => BloodType.A2BMinus,
			"ΑΒ" => BloodType.AB,
			"Β" => BloodType.B,
			"Β+" => BloodType.BPlus,
			"Β-" => BloodType.BMinus,
			_ => (BloodType?)null,
		};

		// Only names that are found but not recognised are logged, through Count with a null first
		// argument.
		if (type is null)
			r.Importer.Count(null, $"Persons.BloodTypeID: άγνωστη ομάδα αίματος «{name}», κενή");

		// The enum is stored as its integer value.
		return type is null ? null : (int)type;
	}

	/// <summary>
	/// Η έγκριση στο παλιό είναι ακέραιος: κενό ή 0 σημαίνει ότι δεν έχει δοθεί
	/// απάντηση, 1 έγκριση και κάθε άλλη τιμή μη έγκριση.
	/// </summary>
	private static object? Approval(LegacyRow r, string column) =>
		r.Int(column) switch { 0 or null => null, 1 => true, _ => false };

	/// <summary>
	/// Κρατά μόνο τα ψηφία της τιμής (τα τελευταία εννέα, ώστε να χωρούν σε ακέραιο)·
	/// αν δεν προκύπτει αριθμός, καταγράφεται προειδοποίηση και επιστρέφεται 0.
	/// </summary>
	private static int Digits(LegacyRow r, string column)
	{
		// Keeps the ASCII digits only. For example, "AB-0012" gives "0012", which is 12.
		var value = r.String(column);
		var digits = new string((value ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
		if (digits.Length > 0)
		{
			// Keeps at most the last nine digits, because nine digits always fit in an int:
			// 999,999,999 is below 2,147,483,647. For example, "12345678901" gives 345678901.
			var ending = digits.Length > 9 ? digits[^9..] : digits;
			if (int.TryParse(ending, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var number))
				return number;
		}

		// Reached only when there are no digits, including a null value. The result is 0, with a
		// warning.
		r.Importer.Count(null, $"{column}: «{value}» δεν είναι αριθμός, 0");
		return 0;
	}

	/// <summary>
	/// Η δόση που προέρχεται από πακέτο έγινε Συνδρομή, αυτή με διατακτικό και χωρίς
	/// πακέτο Εισφορά διατακτικού, όσες μένουν Εισφορά μέλους.
	/// </summary>
	private static Type InstallmentType(LegacyRow r)
	{
		// A row in a batch is a Subscription, whatever its voucher.
		if (r.Guid("BatchID") is not null)
			return typeof(Subscription);

		// A row whose voucher was imported by the Vouchers step is a VoucherInstallment. Anything
		// else, including a voucher that is missing or was not imported, is a plain Installment.
		// Vouchers must therefore run before Installments.
		return r.Has("VoucherID") && r.Importer.IsImported("Vouchers", r["VoucherID"])
			? typeof(VoucherInstallment)
			: typeof(Installment);
	}

	/// <summary>
	/// Το κλειδί ενός πακέτου διατακτικών: νομικό πρόσωπο και κωδικός πακέτου· κενό
	/// αν λείπει κάποιο από τα δύο.
	/// </summary>
	private static string? PacketKey(LegacyRow r)
	{
		// The key is the GUID in "D" format, a "|" and the packet text, for example "<guid>|P7".
		// It is null when either part is missing, and such rows get no packet.
		var legalPerson = r.Guid("LegalPersonID");
		var packet = r.String("Packet");
		return legalPerson is not null && packet is not null ? $"{legalPerson:D}|{packet}" : null;
	}

	/// <summary>
	/// Παράγει μία γραμμή για κάθε πακέτο διατακτικών, δηλαδή για κάθε διαφορετικό
	/// ζεύγος (Νομικό πρόσωπο, Πακέτο) των διατακτικών, με τα σύνολα των διατακτικών
	/// και των δόσεών του.
	/// </summary>
	private static List<LegacyRow> VoucherPacketRows(LegacyImporter importer, DataTable vouchers)
	{
		// The step and its source table are needed only to wrap DataRows as LegacyRow objects.
		var step = LegacySteps.All.First(s => s.Name == "VoucherPackets");
		var installmentTable = importer.GetSourceTable("InstallmentsLegalPersons");
		// Groups installment rows by packet key, ignoring case. When either column is missing, the
		// dictionary is empty and every packet gets an InstallmentCount of 0.
		var installmentsByPacket = installmentTable.Columns.Contains("Packet") &&
			installmentTable.Columns.Contains("LegalPersonID")
			? installmentTable.Rows.Cast<DataRow>()
				.Select(row => new LegacyRow(importer, step, row))
				.Where(row => PacketKey(row) is not null)
				.GroupBy(PacketKey, StringComparer.OrdinalIgnoreCase)
				.ToDictionary(g => g.Key!, g => g.ToList(), StringComparer.OrdinalIgnoreCase)
			: new Dictionary<string, List<LegacyRow>>(StringComparer.OrdinalIgnoreCase);

		// Without these columns there are no packets at all, so the step imports nothing.
		if (!vouchers.Columns.Contains("Packet") || !vouchers.Columns.Contains("LegalPersonID"))
			return new List<LegacyRow>();

		// One row per distinct packet key, ignoring case, so "P7" and "p7" for the same legal
		// person merge into one packet.
		return vouchers.Rows.Cast<DataRow>()
			.Select(row => new LegacyRow(importer, step, row))
			.Where(row => PacketKey(row) is not null)
			.GroupBy(PacketKey, StringComparer.OrdinalIgnoreCase)
			.Select(group =>
			{
				// The first voucher of the group supplies Packet and LegalPersonID.
				var first = group.First();
				installmentsByPacket.TryGetValue(group.Key!, out var installments);

				// ID is the packet key, which Vouchers and InstallmentsLegalPersons later pass to
				// Resolve. VoucherAmountUsed sums nulls as 0, so amounts 10, null and 5 give 15,
				// with VoucherCount 3. InstallmentAmount is the largest installment, not the sum,
				// and null when there is none.
				return new LegacyRow(importer, step, new Dictionary<string, object?>
				{
					["ID"] = group.Key,
					["Packet"] = first.String("Packet"),
					["LegalPersonID"] = first.Guid("LegalPersonID"),
					["DateReturned"] = group.Max(v => v.Has("DateReturned") ? v.Date("DateReturned") : null),
					["VoucherCount"] = group.Count(),
					["VoucherAmountUsed"] = group.Sum(v => v.Decimal("AmountUsed") ?? 0m),
					["InstallmentCount"] = installments?.Count ?? 0,
					["InstallmentAmount"] = installments?.Max(i => i.Decimal("Ammount")),
				});
			})
			.ToList();
	}

	/// <summary>
	/// Η παλαιότερη εγγραφή του ιστορικού κάθε αιτήματος, με την ημερομηνία και το
	/// κείμενό της.
	/// </summary>
	private static RequestItemInfo? FirstRequestItem(LegacyRow r)
	{
		// Builds, once per cache key, a map from request ID to its earliest history item. It
		// returns an empty map when RequestID or Date is missing.
		var info = r.Importer.Cache("FirstRequestItems", () =>
		{
			var items = r.Importer.GetSourceTable("RequestItems");
			if (!items.Columns.Contains("RequestID") || !items.Columns.Contains("Date"))
				return new Dictionary<Guid, RequestItemInfo>();

			return items.Rows.Cast<DataRow>()
				.Where(row => row["RequestID"] is Guid)
				.GroupBy(row => (Guid)row["RequestID"])
				.ToDictionary(g => g.Key, g =>
				{
					// Items without a date sort last, as DateTime.MaxValue. OrderBy is stable, so
					// ties keep table order. The Date is null only when no item has one.
					var first = g.OrderBy(row => row["Date"] as DateTime? ?? DateTime.MaxValue).First();
					// Text is read only when a Request column exists and holds a string.
					return new RequestItemInfo(first["Date"] as DateTime?, items.Columns.Contains("Request") ? first["Request"] as string : null);
				});
		});

		// Requests whose ID is not a GUID, or that have no items, get null.
		return r.Guid("ID") is { } id && info.TryGetValue(id, out var data) ? data : null;
	}

	/// <summary>
	/// Ο συναλλασσόμενος του αιτήματος, για τις εγγραφές του ιστορικού που δεν έχουν
	/// δικό τους.
	/// </summary>
	private static int? RequestPerson(LegacyRow r)
	{
		// Maps each request ID to its raw PersonID value. ToDictionary requires request IDs to be
		// unique.
		var persons = r.Importer.Cache("RequestPersons", () =>
		{
			var requests = r.Importer.GetSourceTable("Requests");
			if (!requests.Columns.Contains("PersonID"))
				return new Dictionary<Guid, object?>();

			return requests.Rows.Cast<DataRow>()
				.Where(row => row["ID"] is Guid)
				.ToDictionary(row => (Guid)row["ID"], row => row["PersonID"]);
		});

		// The person value resolves through the Persons step. An unknown request gives null.
		return r.Guid("RequestID") is { } id && persons.TryGetValue(id, out var person)
			? r.Importer.Resolve("Persons", person, "RequestItems.PersonID")
			: null;
	}
}
