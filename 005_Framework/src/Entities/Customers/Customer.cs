/*
 * Maps a customer record in dbo.tblCustomer through XPO. It holds the name and balance, email and
 * SMS provider credentials, AADE login, voucher rules and member-portal settings. The president
 * and secretary-general lookups to TransactorCore are each paired with non-persistent RowId and
 * Name properties, which PropertySettings names. Editors and grids can then bind to a plain key
 * and display text instead of the referenced object. Computed flags report whether enough
 * credentials exist to send email or SMS, and GetVoucherMaxAmount turns a payroll amount into a
 * capped voucher limit.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Entities.Custom;
using Framework.Entities.Transactors;
using Framework.Enums;
using Framework.Localization.Entities.Customers;
using Framework.XPO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using CustomerLocalization = Framework.Localization.Entities.Customers.Customer;

namespace Framework.Entities.Customers
{
    [Persistent("dbo.tblCustomer")]
    [ClassSettings(false, "", "Name")]
    [HelpPage("club-settings")]
    public class Customer : BaseDBItem
    {
        public Customer() : base()
        { }

        public Customer(Session session) : base(session)
        {
            // Defaults apply only to newly created objects; while XPO is loading a row, IsLoading
            // is true and the stored value is kept.
            if (!IsLoading)
            {
                this.VoucherReturnGraceDays = 30;
            }
        }

        [Key(true), MemberDesignTimeVisibility(false)]
        public int CustomerId { get => RecordId; set => RecordId = value; }

        [LocalizedDescription(nameof(Customer.Name), typeof(CustomerLocalization))]
        [PropertySettings(sortIndex: 0, sortOrder: ColumnSortOrder.Ascending)]
        public string Name { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.Balance), typeof(CustomerLocalization))]
        [PropertySettings(sortIndex: 0, sortOrder: ColumnSortOrder.None)]
        [DbType("decimal(18,6)")]
        public decimal Balance { get => GetPropertyValue<decimal>(); set => SetPropertyValue(value); }

        /// <summary>
        /// The lookup shows the transactor's Header, and XmlIgnore keeps the referenced object out
        /// of XML serialization. The attribute strings match those declared on PresidentRowId and
        /// PresidentName below.
        /// </summary>
        [Lookup(
              DisplayProperty = nameof(TransactorCore.Header),
              RowIdAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]",
              NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]"
              )]
        [XmlIgnore]
        [Association("FK_tblCustomer_tblTransactor_President")]
        [LocalizedDescription(nameof(Customer.PresidentId), typeof(CustomerLocalization))]
        [PropertySettings("PresidentRowId", "PresidentName", true)]
        public TransactorCore PresidentId { get => GetPropertyValue<TransactorCore>(); set => SetPropertyValue(value); }


        /// <summary>
        /// Same lookup pattern as the president, paired with SecretaryGeneralRowId and
        /// SecretaryGeneralName.
        /// </summary>
        [Lookup(
              DisplayProperty = nameof(TransactorCore.Header),
              RowIdAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]",
              NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]"
              )]
        [XmlIgnore]
        [Association("FK_tblCustomer_tblTransactor_SecretaryGeneral")]
        [LocalizedDescription(nameof(Customer.SecretaryGeneralId), typeof(CustomerLocalization))]
        [PropertySettings("SecretaryGeneralRowId", "SecretaryGeneralName", true)]
        public TransactorCore SecretaryGeneralId { get => GetPropertyValue<TransactorCore>(); set => SetPropertyValue(value); }

        /// <summary>
        /// CanSendEmails needs this key, EmailApiSecret and EmailName to be non-empty; EmailFrom is
        /// not part of that check.
        /// </summary>
        [LocalizedDescription(nameof(Customer.EmailApiKey), typeof(CustomerLocalization))]
        public string EmailApiKey { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.EmailApiSecret), typeof(CustomerLocalization))]
        public string EmailApiSecret { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.EmailFrom), typeof(CustomerLocalization))]
        public string EmailFrom { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.EmailName), typeof(CustomerLocalization))]
        public string EmailName { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        /// <summary>
        /// CanSendSMS needs this key and SMSName to be non-empty; SMSPrefix is not checked.
        /// </summary>
        [LocalizedDescription(nameof(Customer.SMSApiKey), typeof(CustomerLocalization))]
        public string SMSApiKey { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.SMSName), typeof(CustomerLocalization))]
        public string SMSName { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.SMSPrefix), typeof(CustomerLocalization))]
        public string SMSPrefix { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.AADEUsername), typeof(CustomerLocalization))]
        public string AADEUsername { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.AADEPassword), typeof(CustomerLocalization))]
        public string AADEPassword { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        /// <summary>
        /// Factor that GetVoucherMaxAmount applies to a payroll amount.
        /// </summary>
        [LocalizedDescription(nameof(Customer.VoucherPayrollMultiplier), typeof(CustomerLocalization))]
        public decimal VoucherPayrollMultiplier { get => GetPropertyValue<decimal>(); set => SetPropertyValue(value); }

        /// <summary>
        /// Upper cap in GetVoucherMaxAmount; with 0 here, every computed limit is at most 0.
        /// </summary>
        [LocalizedDescription(nameof(Customer.VoucherMaxAmount), typeof(CustomerLocalization))]
        public decimal VoucherMaxAmount { get => GetPropertyValue<decimal>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.VoucherMemberInstallmentStartMonth), typeof(CustomerLocalization))]
        public int VoucherMemberInstallmentStartMonth { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.VoucherTransactorInstallmentStartMonth), typeof(CustomerLocalization))]
        public int VoucherTransactorInstallmentStartMonth { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.VoucherExpireMonth), typeof(CustomerLocalization))]
        public int VoucherExpireMonth { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.VoucherOverspendPercent), typeof(CustomerLocalization))]
        public decimal VoucherOverspendPercent { get => GetPropertyValue<decimal>(); set => SetPropertyValue(value); }

        /// <summary>
        /// New customers get 30, set in the session constructor.
        /// </summary>
        [LocalizedDescription(nameof(Customer.VoucherReturnGraceDays), typeof(CustomerLocalization))]
        public int VoucherReturnGraceDays { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.MemberPortal), typeof(CustomerLocalization))]
        public bool MemberPortal { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.Website), typeof(CustomerLocalization))]
        [Size(200)]
        public string Website { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.PortalVoucherRequests), typeof(CustomerLocalization))]
        public bool PortalVoucherRequests { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Customer.PortalJoin), typeof(CustomerLocalization))]
        public bool PortalJoin { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

        /// <summary>
        /// Unlimited size maps to an unbounded text column, so consent text has no length limit.
        /// </summary>
        [LocalizedDescription(nameof(Customer.JoinConsent), typeof(CustomerLocalization))]
        [Size(SizeAttribute.Unlimited)]
        public string JoinConsent { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }


        /// <summary>
        /// Read-only; the cast yields null when no image binary exists or its content is not a
        /// Bitmap.
        /// </summary>
        [Delayed]
        public Bitmap Logo { get => (GetBinary(BinaryContentType.Image)?.GetContent() as Bitmap); }

        [NonPersistent]
        public bool CanSendEmails { get => !string.IsNullOrEmpty(EmailApiKey) && !string.IsNullOrEmpty(EmailApiSecret) && !string.IsNullOrEmpty(EmailName); }

        [NonPersistent]
        public bool CanSendSMS { get => !string.IsNullOrEmpty(SMSApiKey) && !string.IsNullOrEmpty(SMSName); }

        public override string Header => Name;

        /// <summary>
        /// Multiplies the payroll amount by VoucherPayrollMultiplier and caps it at
        /// VoucherMaxAmount; a null payroll gives 0. Example: a payroll of 1200 with multiplier 0.5
        /// gives 600, and with VoucherMaxAmount 500 the method returns 500.
        /// </summary>
        public decimal GetVoucherMaxAmount(decimal? payrollAmount)
        {

            decimal maxAmount = !payrollAmount.HasValue ? 0 : payrollAmount.Value * this.VoucherPayrollMultiplier;

            if (maxAmount > this.VoucherMaxAmount)
            {
                maxAmount = this.VoucherMaxAmount;
            }

            return maxAmount;
        }

        /// <summary>
        /// Uses no customer state; returns the CLR type of every persistent class XPOHelper
        /// reports.
        /// </summary>
        public List<Type> GetTypes()
        {
            return XPOHelper.GetPersistentTypes().Select(t => t.Type).ToList();
        }

        /// <summary>
        /// Key of the president transactor for binding. Setting it loads that TransactorCore from
        /// this object's Session, and a key with no matching row leaves PresidentId null.
        /// </summary>
        [NonPersistent, MemberDesignTimeVisibility(false)]
        [PropertySettings(sortIndex: 0, sortOrder: ColumnSortOrder.None, printWidth: 0, gridWidth: 0, lookUpFilterProperty: LookUpFilterPropertyType.All, filterIndex: 0, parent: 999, gridVisible: false)]
        public int? PresidentRowId
        {
            get => PresidentId?.TransactorId;
            set => PresidentId = Session.GetObjectByKey<TransactorCore>(value);
        }

        /// <summary>
        /// Display text for the president, null when none is set.
        /// </summary>
        [NonPersistent, MemberDesignTimeVisibility(false)]
        [PropertySettings(sortIndex: 0, sortOrder: ColumnSortOrder.None, printWidth: 0, gridWidth: 0, lookUpFilterProperty: LookUpFilterPropertyType.All, filterIndex: 0, parent: 999, gridVisible: false)]
        public string PresidentName
        {
            get => PresidentId?.Header;
        }


        /// <summary>
        /// Same binding pattern as PresidentRowId, for the secretary general.
        /// </summary>
        [NonPersistent, MemberDesignTimeVisibility(false)]
        [PropertySettings(sortIndex: 0, sortOrder: ColumnSortOrder.None, printWidth: 0, gridWidth: 0, lookUpFilterProperty: LookUpFilterPropertyType.All, filterIndex: 0, parent: 999, gridVisible: false)]
        public int? SecretaryGeneralRowId
        {
            get => SecretaryGeneralId?.TransactorId;
            set => SecretaryGeneralId = Session.GetObjectByKey<TransactorCore>(value);
        }

        [NonPersistent, MemberDesignTimeVisibility(false)]
        [PropertySettings(sortIndex: 0, sortOrder: ColumnSortOrder.None, printWidth: 0, gridWidth: 0, lookUpFilterProperty: LookUpFilterPropertyType.All, filterIndex: 0, parent: 999, gridVisible: false)]
        public string SecretaryGeneralName
        {
            get => SecretaryGeneralId?.Header;
        }
    }
}
