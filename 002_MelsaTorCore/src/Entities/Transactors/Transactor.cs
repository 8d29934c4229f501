/*
 * Models a business transactor: a firm or trader with registration data, names, status dates,
 * legal and VAT details, voucher settings and an optional parent transactor. Its columns live in
 * the parent class's table, as MapInheritance ParentTable requests. Firm activities are persisted
 * as one encoded string, and FirmActivitiesList decodes that string into a code-to-description
 * dictionary on each read. FullName prefers the commercial name, and Header builds on FullName by
 * adding the tax number.
 */
using Framework.Attributes;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Localization.Entities.Transactors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Texts = MelsaTor.Core.Localization.Entities.Transactors;

namespace MelsaTor.Core.Entities.Transactors
{
    [ClassSettings(false, "SvgImages/Business Objects/BO_Department.svg", nameof(TaxNumber))]
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class Transactor : TransactorBase
    {

        #region DBFields

        // Same column as a member's registration number (both map to the parent table).
        [LocalizedDescription(nameof(RegCode), typeof(Texts.Transactor))]
        public string RegCode
        {
            get => GetPropertyValue<string>(nameof(RegCode));
            set => SetPropertyValue<string>(nameof(RegCode), value);
        }

        /// <summary>
        /// Sorted ascending and placed after the lower-numbered columns in grid order.
        /// </summary>
        [LocalizedDescription(nameof(Name), typeof(Texts.Transactor))]
        [PropertySettings(GridColumnSortOrder = DevExpress.Data.ColumnSortOrder.Ascending, GridColumnOrder = 999)]
        public string Name
        {
            get => GetPropertyValue<string>(nameof(Name));
            set => SetPropertyValue<string>(nameof(Name), value);
        }

        [LocalizedDescription(nameof(CommercialName), typeof(Texts.Transactor))]
        public string CommercialName
        {
            get => GetPropertyValue<string>(nameof(CommercialName));
            set => SetPropertyValue<string>(nameof(CommercialName), value);
        }

        [LocalizedDescription(nameof(Active), typeof(Texts.Transactor))]
        public Boolean Active
        {
            get => GetPropertyValue<Boolean>(nameof(Active));
            set => SetPropertyValue<Boolean>(nameof(Active), value);
        }

        [LocalizedDescription(nameof(RegistrationDate), typeof(Texts.Transactor))]
        public DateTime? RegistrationDate
        {
            get => GetPropertyValue<DateTime?>(nameof(RegistrationDate));
            set => SetPropertyValue<DateTime?>(nameof(RegistrationDate), value);
        }

        [LocalizedDescription(nameof(StopDate), typeof(Texts.Transactor))]
        public DateTime? StopDate
        {
            get => GetPropertyValue<DateTime?>(nameof(StopDate));
            set => SetPropertyValue<DateTime?>(nameof(StopDate), value);
        }

        [LocalizedDescription(nameof(LegalStatus), typeof(Texts.Transactor))]
        public string LegalStatus
        {
            get => GetPropertyValue<string>(nameof(LegalStatus));
            set => SetPropertyValue<string>(nameof(LegalStatus), value);
        }

        [LocalizedDescription(nameof(FirmFlag), typeof(Texts.Transactor))]
        public string FirmFlag
        {
            get => GetPropertyValue<string>(nameof(FirmFlag));
            set => SetPropertyValue<string>(nameof(FirmFlag), value);
        }

        [LocalizedDescription(nameof(PersonType), typeof(Texts.Transactor))]
        public string PersonType
        {
            get => GetPropertyValue<string>(nameof(PersonType));
            set => SetPropertyValue<string>(nameof(PersonType), value);
        }

        [LocalizedDescription(nameof(NormalVatSystem), typeof(Texts.Transactor))]
        public bool NormalVatSystem
        {
            get => GetPropertyValue<bool>(nameof(NormalVatSystem));
            set => SetPropertyValue<bool>(nameof(NormalVatSystem), value);
        }

        [LocalizedDescription(nameof(FirmActivities), typeof(Texts.Transactor))]
        public string FirmActivities
        {
            get => GetPropertyValue<string>(nameof(FirmActivities));
            set => SetPropertyValue<string>(nameof(FirmActivities), value);
        }

        /// <summary>
        /// Not persisted and kept out of XML, so only the raw FirmActivities string is stored and
        /// serialized.
        /// </summary>
        [NonPersistent, XmlIgnore]
        [LocalizedDescription(nameof(FirmActivities), typeof(Texts.Transactor))]
        public Dictionary<string, string> FirmActivitiesList
        {
            // Decoded afresh from FirmActivities on every read, so changing the returned
            // dictionary does not alter FirmActivities. Entries are separated by '@', and each
            // entry is a code, '|', then a description. For example, "A1|Retail@B2|Repair" gives
            // A1 mapped to Retail and B2 mapped to Repair. A null or empty FirmActivities yields
            // an empty dictionary. An empty entry, such as the one between "@@", counts as a bare
            // description and sets the empty key to an empty string.
            get
            {
                var rtn = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(FirmActivities))
                {
                    var activities = FirmActivities.Split('@').ToList();
                    activities.ForEach(fa =>
                    {
                        var parts = fa.Split('|');
                        // A bare description is stored under the empty key. A second one, or a
                        // repeated code, replaces the earlier entry. Entries with more than one
                        // '|' are ignored.
                        if (parts.Length == 1) rtn[""] = parts[0];
                        else if (parts.Length == 2) rtn[parts[0]] = parts[1];
                    });
                }
                return rtn;
            }
        }

        /// <summary>
        /// Nullable, so an unset value is kept distinct from zero; the same holds for the two
        /// voucher fields below.
        /// </summary>
        [LocalizedDescription(nameof(VoucherInstallments), typeof(Texts.Transactor))]
        public int? VoucherInstallments
        {
            get => GetPropertyValue<int?>(nameof(VoucherInstallments));
            set => SetPropertyValue<int?>(nameof(VoucherInstallments), value);
        }

        [LocalizedDescription(nameof(VoucherInstallmentsStartMonth), typeof(Texts.Transactor))]
        public int? VoucherInstallmentsStartMonth
        {
            get => GetPropertyValue<int?>(nameof(VoucherInstallmentsStartMonth));
            set => SetPropertyValue<int?>(nameof(VoucherInstallmentsStartMonth), value);
        }


        [LocalizedDescription(nameof(VoucherCommission), typeof(Texts.Transactor))]
        public int? VoucherCommission
        {
            get => GetPropertyValue<int?>(nameof(VoucherCommission));
            set => SetPropertyValue<int?>(nameof(VoucherCommission), value);
        }

        /// <summary>
        /// Optional link to another Transactor; null means there is none.
        /// </summary>
        public Transactor ParentId
        {
            get => GetPropertyValue<Transactor>(nameof(ParentId));
            set => SetPropertyValue<Transactor>(nameof(ParentId), value);
        }

        #endregion

        #region Extra properties

        [NonPersistent]
        public override string FullName
        {
            get
            {
                // An empty CommercialName counts as missing, so the result falls back to Name,
                // which may itself be null.
                if (!string.IsNullOrEmpty(CommercialName)) return CommercialName;
                else return Name;
            }
        }

        [NonPersistent]
        public override string Header
        {
            get
            {
                var rtn = FullName;
                // Adds the tax number in brackets when one is present. For example, FullName
                // "Alpha" and TaxNumber "123" give "Alpha (123)". A null FullName gives just "
                // (123)", and with no tax number the result can be null.
                if (!string.IsNullOrEmpty(TaxNumber)) rtn += " (" + TaxNumber + ")";
                return rtn;
            }
        }

        #endregion

        #region Constructors

        public Transactor() : base() { }

        public Transactor(Session session) : base(session) { }

        #endregion

    }
}
