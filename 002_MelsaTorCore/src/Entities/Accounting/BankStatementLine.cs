/*
 * Persists one imported bank statement line: its date, amount, description, payer, reference,
 * fingerprint and status, plus optional links to a bank, a transactor and a transaction. Each link
 * is stored as an object reference. Non-persistent companions expose that link as a nullable
 * integer key and a display name. Setting a companion key resolves the object through the line's
 * own Session, so the key members only work on a session-bound instance. Header combines date,
 * amount and description into one display string.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using System;
using System.Xml.Serialization;
using Texts = MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine;

namespace MelsaTor.Core.Entities.Accounting
{
    /// <summary>
    /// Maps to table dbo.tblBankStatementLine. Optimistic locking is off, so concurrent edits to
    /// the same row are not detected. Deferred deletion is off, so deleting a line removes the row
    /// itself.
    /// </summary>
    [Persistent("dbo.tblBankStatementLine")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, SvgImage, nameof(Header))]
    [HelpPage("transaction", "bank-import")]
    public class BankStatementLine : StampedDBItem
    {
        public const string SvgImage = "SvgImages/Icon Builder/Business_Money.svg";

        /// <summary>
        /// The key is an alias for the base RecordId, and Key(true) lets the database generate it;
        /// it is hidden from designers.
        /// </summary>
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int BankStatementLineId { get => this.RecordId; set => this.RecordId = value; }

        /// <summary>
        /// XmlIgnore keeps the object reference out of XML serialization. The first two
        /// PropertySettings arguments name the companion key and name members declared below.
        /// </summary>
        [XmlIgnore]
        [Lookup(DisplayProperty = nameof(Bank.Header))]
        [LocalizedDescription(nameof(BankId), typeof(Texts))]
        [PropertySettings(nameof(BankRowId), nameof(BankName), true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 0, false, false, false, false)]
        public Bank BankId { get => this.GetPropertyValue<Bank>(); set => this.SetPropertyValue(value); }

        /// <summary>
        /// Date is the only column here whose PropertySettings request descending sort.
        /// </summary>
        [LocalizedDescription(nameof(Date), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.Descending, 0, 0, false, false, 1, false, false, true, false)]
        public DateTime Date { get => this.GetPropertyValue<DateTime>(); set => this.SetPropertyValue(value); }

        [LocalizedDescription(nameof(Amount), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 2, false, false, false, false)]
        public decimal Amount { get => this.GetPropertyValue<decimal>(); set => this.SetPropertyValue(value); }

        [Size(500)]
        [LocalizedDescription(nameof(Description), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
        public string Description { get => this.GetPropertyValue<string>(); set => this.SetPropertyValue(value); }

        [Size(200)]
        [LocalizedDescription(nameof(Payer), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 4, false, false, false, false)]
        public string Payer { get => this.GetPropertyValue<string>(); set => this.SetPropertyValue(value); }

        [Size(200)]
        [LocalizedDescription(nameof(Reference), typeof(Texts))]
        [PropertySettings("", null, false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 5, false, false, false, false)]
        public string Reference { get => this.GetPropertyValue<string>(); set => this.SetPropertyValue(value); }

        /// <summary>
        /// Fingerprint holds up to 64 characters and is hidden from designers. Its PropertySettings
        /// carry false flags and order 999, unlike the visible columns. Nothing in this class
        /// assigns it.
        /// </summary>
        [Size(64)]
        [MemberDesignTimeVisibility(false)]
        [LocalizedDescription(nameof(Fingerprint), typeof(Texts))]
        [PropertySettings("", null, false, false, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string Fingerprint { get => this.GetPropertyValue<string>(); set => this.SetPropertyValue(value); }

        [LocalizedDescription(nameof(Status), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 6, false, false, false, false)]
        public BankLineStatus Status { get => this.GetPropertyValue<BankLineStatus>(); set => this.SetPropertyValue(value); }

        [XmlIgnore]
        [Lookup(DisplayProperty = nameof(TransactorBase.Header))]
        [LocalizedDescription(nameof(TransactorId), typeof(Texts))]
        [PropertySettings(nameof(TransactorRowId), nameof(TransactorName), true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 7, false, false, false, false)]
        public TransactorBase TransactorId { get => this.GetPropertyValue<TransactorBase>(); set => this.SetPropertyValue(value); }

        /// <summary>
        /// nameof(Header) evaluates to the string "Header", so the lookup shows the linked
        /// Transaction's own Header property.
        /// </summary>
        [XmlIgnore]
        [Lookup(DisplayProperty = nameof(Header))]
        [LocalizedDescription(nameof(TransactionId), typeof(Texts))]
        [PropertySettings(nameof(TransactionRowId), nameof(TransactionName), false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 8, false, false, false, false)]
        public Transaction TransactionId { get => this.GetPropertyValue<Transaction>(); set => this.SetPropertyValue(value); }

        /// <summary>
        /// Amount 1234.5 formats as "1,234.50" under the current culture's separators. Trim drops
        /// the trailing space when Description is null or empty.
        /// </summary>
        public override string Header => $"{Date:dd/MM/yyyy} {Amount:#,##0.00} {Description}".Trim();

        /// <summary>
        /// The parameterless constructor leaves Session unset, so the RowId setters below cannot
        /// resolve objects on such an instance.
        /// </summary>
        public BankStatementLine() { }
        public BankStatementLine(Session session) : base(session) { }

        /// <summary>
        /// The getter returns the linked Bank's key, or null when no bank is linked. The setter
        /// looks the Bank up in this line's Session by that key.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? BankRowId { get => this.BankId?.BankId; set => this.BankId = this.Session.GetObjectByKey<Bank>(value); }

        /// <summary>
        /// Returns null when no bank is linked.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string BankName => this.BankId?.Header;

        /// <summary>
        /// Works like BankRowId, but resolves a TransactorBase by key in the same Session.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? TransactorRowId { get => this.TransactorId?.TransactorId; set => this.TransactorId = this.Session.GetObjectByKey<TransactorBase>(value); }

        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string TransactorName => this.TransactorId?.Header;

        /// <summary>
        /// Works like BankRowId, but resolves a Transaction by key in the same Session.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? TransactionRowId { get => this.TransactionId?.TransactionId; set => this.TransactionId = this.Session.GetObjectByKey<Transaction>(value); }

        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string TransactionName => this.TransactionId?.Header;
    }
}
